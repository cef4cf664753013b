// Stands in for the outside namespace NationalInstruments.VeriStand.Internal (all but INI, which is
// in INI.cs): the helpers that the CommonUI library calls, each doing its work with .NET alone.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;

namespace NationalInstruments.VeriStand.Internal
{
    /// <summary>
    /// Debug output.
    /// </summary>
    public static class Debugging
    {
        /// <summary>
        /// Writes a message to the debug trace.
        /// </summary>
        /// <param name="message">The message to write.</param>
        public static void Print2Screen(string message)
        {
            Trace.WriteLine(message);
        }
    }

    /// <summary>
    /// The folders the library builds its paths from.
    /// </summary>
    public static class DirectoryUtilities
    {
        /// <summary>
        /// Gets the folder of the running program.
        /// </summary>
        public static string InstallationDirectory
        {
            get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/'); }
        }

        /// <summary>
        /// Gets the folder that holds the built assemblies, so that its "User Interface" subfolder
        /// is the data folder shipped next to the library.
        /// </summary>
        public static string CommonApplicationData
        {
            get
            {
                string location = typeof(DirectoryUtilities).Assembly.Location;
                return string.IsNullOrEmpty(location) ? InstallationDirectory : Path.GetDirectoryName(location);
            }
        }

        /// <summary>
        /// Gets the public documents folder; else the user's documents folder; else the user's home folder.
        /// </summary>
        public static string CommmonDocuments
        {
            get
            {
                return new[] { Environment.SpecialFolder.CommonDocuments, Environment.SpecialFolder.MyDocuments, Environment.SpecialFolder.UserProfile }
                    .Select(Environment.GetFolderPath).FirstOrDefault(folder => !string.IsNullOrEmpty(folder));
            }
        }
    }

    /// <summary>
    /// Reads the program's command line.
    /// </summary>
    public static class EnvironmentUtilities
    {
        /// <summary>
        /// Gets the value given on the command line as <c>key=value</c> (the key in any case).
        /// </summary>
        /// <param name="key">The key to look for.</param>
        /// <returns>The value of the first argument with that key; null when there is none.</returns>
        public static string GetCommandLineArgumentValueFromKey(string key)
        {
            string prefix = key + "=";
            foreach (string argument in Environment.GetCommandLineArgs())
            {
                if (argument.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                {
                    return argument.Substring(prefix.Length);
                }
            }

            return null;
        }
    }

    /// <summary>
    /// Path helpers that take '\' as a separator on every system.
    /// </summary>
    public static class PathUtilities
    {
        /// <summary>
        /// Combines two paths.
        /// </summary>
        /// <param name="first">The first path.</param>
        /// <param name="second">The path to append.</param>
        /// <returns>The combined path, with the system's separators.</returns>
        public static string Combine(string first, string second)
        {
            return Path.Combine(ToLocal(first), ToLocal(second));
        }

        /// <summary>
        /// Checks whether a text is a well formed path.
        /// </summary>
        /// <param name="path">The path to check.</param>
        /// <param name="mustBeAbsolute">True if only a rooted path counts as valid.</param>
        /// <returns>True if the path is not empty, holds no invalid character and is rooted where asked.</returns>
        public static bool IsValidPath(string path, bool mustBeAbsolute)
        {
            if (string.IsNullOrWhiteSpace(path) || path.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
            {
                return false;
            }

            string local = ToLocal(path);
            return Path.GetFileName(local).IndexOfAny(Path.GetInvalidFileNameChars()) < 0 && (!mustBeAbsolute || Path.IsPathRooted(local));
        }

        /// <summary>
        /// Turns '\' into the system's separator where that is '/'.
        /// </summary>
        internal static string ToLocal(string path)
        {
            return path == null || Path.DirectorySeparatorChar == '\\' ? path : path.Replace('\\', Path.DirectorySeparatorChar);
        }
    }

    /// <summary>
    /// Enum helpers.
    /// </summary>
    public static class EnumUtils
    {
        /// <summary>
        /// Gets the enum member of the given name.
        /// </summary>
        /// <param name="name">The member's name (case-sensitive).</param>
        /// <param name="enumType">The enum type.</param>
        /// <param name="defaultValue">The value returned when there is no member of that name.</param>
        /// <returns>The member, boxed; else the default value.</returns>
        public static object EnumValueOf(string name, Type enumType, object defaultValue)
        {
            return name != null && Enum.IsDefined(enumType, name) ? Enum.Parse(enumType, name) : defaultValue;
        }
    }

    /// <summary>
    /// The running program's version.
    /// </summary>
    public static class ProductVersion
    {
        /// <summary>
        /// Gets the running program's version text (its informational version, else its assembly version).
        /// </summary>
        public static string Name
        {
            get
            {
                Assembly program = Assembly.GetEntryAssembly() ?? typeof(ProductVersion).Assembly;
                AssemblyInformationalVersionAttribute version = program.GetCustomAttribute<AssemblyInformationalVersionAttribute>();
                return version != null ? version.InformationalVersion : program.GetName().Version.ToString();
            }
        }
    }

    /// <summary>
    /// Licensing of the graph component.
    /// </summary>
    public static class LicenseUtilities
    {
        /// <summary>
        /// Makes no key: returns the text unchanged.
        /// </summary>
        /// <param name="key">The key text.</param>
        /// <returns>The same text.</returns>
        public static string ObfuscateInternalKey(string key)
        {
            return key;
        }
    }

    /// <summary>
    /// The keys of the strings in the shipped .resx files.
    /// </summary>
    public static class ResXKeys
    {
        /// <summary>Key of the context help's "show help" text.</summary>
        public const string ContextHelpShowHelpText = "ContextHelpShowHelpText";

        /// <summary>Key of the text shown when no context help is found.</summary>
        public const string ContextHelpNotFound = "ContextHelpNotFound";

        /// <summary>Key of the user documentation header.</summary>
        public const string UserDocumentationHeader = "UserDocumentationHeader";

        /// <summary>Key of the invalid file name message.</summary>
        public const string InvalidFileName = "InvalidFileName";

        /// <summary>Key of the search box's prompt.</summary>
        public const string Search = "Search";

        /// <summary>Key of the splash screen's loading status.</summary>
        public const string LoadingApplication = "LoadingApplication";

        /// <summary>Key of the text shown for a method without description.</summary>
        public const string NoDescriptionAvailableVSense = "NoDescriptionAvailableVSense";

        /// <summary>Key of the method help's "n of m" format.</summary>
        public const string VSenseHelpFormat = "VSenseHelpFormat";

        /// <summary>Key of the placeholder for an item without properties.</summary>
        public const string VisualBrush_HasNoProperties = "VisualBrush_HasNoProperties";

        /// <summary>Key of the placeholder for no selected item.</summary>
        public const string VisualBrush_NoItemSelected = "VisualBrush_NoItemSelected";

        /// <summary>Key of the placeholder for several selected items.</summary>
        public const string VisualBrush_MultipleItemsSelected = "VisualBrush_MultipleItemsSelected";

        /// <summary>Key of the placeholder for no selected document.</summary>
        public const string VisualBrush_NoDocumentSelected = "VisualBrush_NoDocumentSelected";

        /// <summary>Key of the placeholder for a search without match.</summary>
        public const string VisualBrush_NoItemMatchSearch = "VisualBrush_NoItemMatchSearch";

        /// <summary>Key of the placeholder for no errors or warnings.</summary>
        public const string VisualBrush_ErrorWarning_NoErrorsOrWarnings = "VisualBrush_ErrorWarning_NoErrorsOrWarnings";

        /// <summary>Key of the placeholder for a document not compiled yet.</summary>
        public const string VisualBrush_ErrorWaning_NotCompiledYet = "VisualBrush_ErrorWaning_NotCompiledYet";
    }
}
