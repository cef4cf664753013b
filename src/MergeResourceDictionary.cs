using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;

namespace NationalInstruments.VeriStand.CommonUI
{
    /// <summary>
    /// this class contains the logic to merge Resource Dictionaries
    /// </summary>
    public static class MergeResourceDictionary
    {
        /// <summary>
        /// loads and merges the resource dictionary at the given path into the given collections of resource dictionaries
        /// </summary>
        /// <param name="filePath">path to the resource dictionary xml file</param>
        /// <param name="resourceDictionaries">collection of resource dictionaries</param>
        /// <returns>true -> successfully loaded and added dictionary</returns>
        public static bool LoadAndMergeResourceDictionary(string filePath, Collection<ResourceDictionary> resourceDictionaries)
        {
            // Returns false without touching the collection when the file is missing or the
            // collection is null.
            if (File.Exists(filePath) && resourceDictionaries != null)
            {
                ResourceDictionary merge = new ResourceDictionary();
                // An absolute URI is required, so a relative path throws here rather than
                // returning false.
                merge.Source = new Uri(filePath, UriKind.Absolute);
                resourceDictionaries.Add(merge);
                return true;
            }

            return false;
        }
    }
}
