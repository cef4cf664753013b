using System;
using System.Collections.Generic;
using System.Windows;

namespace NationalInstruments.VeriStand.CommonUI
{
    /// <summary>
    /// this class contains utility methods for interacting with the LogicalTreeHelper
    /// </summary>
    public static class LogicalTreeHelperUtil
    {
        /// <summary>
        /// iterates through the given dependency object and returns all the UIElements with a non empty uid recursively.
        /// </summary>
        /// <param name="dependencyObject">the initial dependency object to traverse</param>
        /// <param name="elements">the list containing the elements with a non empty uid</param>
        public static void IdentifyStaticUIdTagElementsRecursively(DependencyObject dependencyObject, List<UIElement> elements)
        {
            // Only the logical tree is walked, so elements created by templates are not found.
            foreach (object childObject in LogicalTreeHelper.GetChildren(dependencyObject))
            {
                if (childObject is DependencyObject)
                {
                    // The recursion comes first, so descendants come before their parent in the
                    // list, deepest first.
                    IdentifyStaticUIdTagElementsRecursively((DependencyObject)childObject, elements);
                    UIElement ele = childObject as UIElement;
                    if (ele != null && !string.IsNullOrEmpty(ele.Uid))
                    {
                        elements.Add(ele);                        
                    }
                }
            }
        }

        /// <summary>
        /// Returns a list of classes that implement the provided Interface.
        /// </summary>
        /// <typeparam name="T">An interface to search for</typeparam>
        /// <param name="dependencyObject">The Dependency Object to traverse</param>
        /// <param name="classes">outgoing list of classes within the dependency object which implement the interface.</param>
        public static void IndentifyClassesWithASpecificInterface<T>(DependencyObject dependencyObject, List<T> classes)
        {
            // Children that are not dependency objects, such as plain strings, are still checked
            // against T but not walked into.
            foreach (object childObject in LogicalTreeHelper.GetChildren(dependencyObject))
            {
                if (childObject is DependencyObject)
                {
                    IndentifyClassesWithASpecificInterface<T>((DependencyObject)childObject, classes);
                }
                // Matches by type test, so T may be a class as well as an interface.
                if (childObject is T)
                {
                    classes.Add((T)childObject);
                }
            }
        }        
    }
}
