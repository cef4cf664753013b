using System.Windows;
using System.Windows.Media;
using NationalInstruments.VeriStand.Internal;

namespace NationalInstruments.VeriStand.CommonUI
{
    /// <summary>
    /// Class of static tools for traversing the visual tree.
    /// </summary>
    public static class VisualTreeHelperUtil
    {
        /// <summary>
        /// Checks if the data context of a WPF object is of a certain type, if so it returns the object as that type.
        /// </summary>
        /// <typeparam name="T">Type of the interface you are looking for.</typeparam>
        /// <param name="dependencyObject">The current object in the visual tree.</param>
        /// <param name="identifiedObject">The result, which is the object's data context cast as T.</param>
        public static void IdentifyObjectOfSpecificType<T>(DependencyObject dependencyObject, ref T identifiedObject)
        {
            // The object must be a FrameworkElement. When the data context is not a T, or is null,
            // identifiedObject keeps the value it had, so callers can pass a default in.
            object dataContext = (dependencyObject as FrameworkElement).DataContext;
            if (dataContext is T)
            {
                identifiedObject = (T)dataContext;
                Debugging.Print2Screen("Visual tree Interface found: " + dataContext.ToString() + " Type: " + dataContext.GetType());
            }
        }

        /// <summary>
        /// Finds a child in the visual tree.
        /// </summary>
        /// <typeparam name="childItem">Type of the child you are looking for.</typeparam>
        /// <param name="obj"> The current object in the visual tree.</param>
        /// <returns>Returns the first child encountered of the type childItem. Null if the child does not exist.</returns>
        public static childItem FindVisualChild<childItem>(DependencyObject obj) where childItem : DependencyObject
        {
            // Depth-first search: each child is tested before its own subtree, and a whole subtree
            // is searched before the next sibling, so a match deep under the first child wins over
            // a later direct child.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is childItem)
                    return (childItem)child;

                childItem childOfChild = FindVisualChild<childItem>(child);

                if (childOfChild != null)
                    return childOfChild;
            }
            return null;
        }

        /// <summary>
        /// Finds a parent in the visual tree.
        /// </summary>
        /// <typeparam name="parentItem">Type of the parent you are looking for.</typeparam>
        /// <param name="obj"> The current object in the visual tree.</param>
        /// <returns>Returns the first parent encountered of the type parentItem. Null if the parent does not exist.</returns>
        public static parentItem FindVisualParent<parentItem>(DependencyObject obj)
            where parentItem : DependencyObject
        {
            // Only ancestors are tested, never obj itself; null comes back for a null obj or when
            // the root is reached without a match.
            if (obj != null)
            {
                DependencyObject parent = VisualTreeHelper.GetParent(obj);
                if (parent != null && parent is parentItem)
                    return (parentItem)parent;
                if (parent != null)
                    return FindVisualParent<parentItem>(parent);
            }
            return null;
        }
    }
}
