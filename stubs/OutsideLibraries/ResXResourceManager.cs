// Stands in for the outside namespace NationalInstruments.VeriStand.ResXResourceManager: a string
// table read from real .resx XML files laid out as <ResX>\<culture>\<name>.<culture>.resx.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using NationalInstruments.VeriStand.Internal;

namespace NationalInstruments.VeriStand.ResXResourceManager
{
    /// <summary>
    /// Names one .resx file: a bare name such as "Static_Common" until
    /// <see cref="ResXResourceManagerUtility.PolishResXFileInfo(ResXFileInfo, CultureInfo, List{CultureInfo}, string)"/>
    /// completes it, or a path ending in ".resx".
    /// </summary>
    public class ResXFileInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ResXFileInfo"/> class for a file that must exist.
        /// </summary>
        /// <param name="name">The file's name or path.</param>
        public ResXFileInfo(string name)
            : this(name, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ResXFileInfo"/> class.
        /// </summary>
        /// <param name="name">The file's name or path.</param>
        /// <param name="weakLoad">True if the file is optional: a missing file is skipped instead of throwing.</param>
        public ResXFileInfo(string name, bool weakLoad)
        {
            this.FileName = name;
            this.WeakLoad = weakLoad;
        }

        internal string FileName { get; set; }

        internal bool WeakLoad { get; }
    }

    /// <summary>
    /// Data of the <see cref="ResXResourceManager.ObjectDisposed"/> event.
    /// </summary>
    public class DisposeEventArgs : EventArgs
    {
        internal DisposeEventArgs(object item)
        {
            this.Item = item;
        }

        /// <summary>
        /// Gets the disposed object.
        /// </summary>
        public object Item { get; }
    }

    /// <summary>
    /// The strings of one or more .resx files; a key in a later file replaces the same key in an earlier one.
    /// </summary>
    public class ResXResourceManager : IDisposable
    {
        private readonly Dictionary<string, string> strings = new Dictionary<string, string>();

        /// <summary>
        /// Initializes a new instance of the <see cref="ResXResourceManager"/> class.
        /// </summary>
        /// <param name="files">The files; each must be a path by now.</param>
        /// <param name="allowCultureMix">False if all files must be of one culture (else ArgumentException).</param>
        public ResXResourceManager(List<ResXFileInfo> files, bool allowCultureMix)
        {
            string firstCulture = null;
            foreach (ResXFileInfo file in files)
            {
                string path = PathUtilities.ToLocal(file.FileName);
                if (!File.Exists(path))
                {
                    if (file.WeakLoad)
                    {
                        continue;
                    }

                    throw new FileNotFoundException("The resource file can't be found.", path);
                }

                string culture;
                ResXResourceManagerUtility.SplitName(path, out culture);
                firstCulture = firstCulture ?? culture;
                if (!allowCultureMix && !string.Equals(culture, firstCulture, StringComparison.OrdinalIgnoreCase))
                {
                    throw new ArgumentException("The resource files are of more than one culture: " + firstCulture + ", " + culture, nameof(files));
                }

                foreach (XElement data in XDocument.Load(path).Root.Elements("data"))
                {
                    this.strings[(string)data.Attribute("name")] = (string)data.Element("value") ?? string.Empty;
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ResXResourceManager"/> class from file paths
        /// that must exist.
        /// </summary>
        /// <param name="files">The paths of the files.</param>
        /// <param name="allowCultureMix">False if all files must be of one culture.</param>
        public ResXResourceManager(string[] files, bool allowCultureMix)
            : this(files.Select(file => new ResXFileInfo(file)).ToList(), allowCultureMix)
        {
        }

        /// <summary>
        /// Raised by <see cref="Dispose"/>.
        /// </summary>
        public event EventHandler<DisposeEventArgs> ObjectDisposed;

        /// <summary>
        /// Gets the string of a key; null when the key is missing.
        /// </summary>
        /// <param name="key">The key.</param>
        public string this[string key]
        {
            get
            {
                string value;
                return key != null && this.strings.TryGetValue(key, out value) ? value : null;
            }
        }

        /// <summary>
        /// Checks whether a key exists.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>True if one of the files holds the key.</returns>
        public bool DoesKeyExist(string key)
        {
            return key != null && this.strings.ContainsKey(key);
        }

        /// <summary>
        /// Drops the strings and raises <see cref="ObjectDisposed"/>.
        /// </summary>
        public void Dispose()
        {
            this.strings.Clear();
            if (this.ObjectDisposed != null)
            {
                this.ObjectDisposed(this, new DisposeEventArgs(this));
            }
        }
    }

    /// <summary>
    /// Finds the .resx files and cultures on disk.
    /// </summary>
    public static class ResXResourceManagerUtility
    {
        /// <summary>
        /// Gets the cultures that have a folder under the ResX folder.
        /// </summary>
        /// <param name="resXDirectory">The ResX folder.</param>
        /// <returns>The cultures, in the order of their folder names; empty when there are none.</returns>
        public static List<CultureInfo> AvailableCulturesOnDisk(string resXDirectory)
        {
            List<CultureInfo> cultures = new List<CultureInfo>();
            string directory = PathUtilities.ToLocal(resXDirectory);
            if (Directory.Exists(directory))
            {
                foreach (string folder in Directory.GetDirectories(directory).OrderBy(folder => folder, StringComparer.Ordinal))
                {
                    try
                    {
                        cultures.Add(CultureInfo.GetCultureInfo(Path.GetFileName(folder)));
                    }
                    catch (CultureNotFoundException)
                    {
                    }
                }
            }

            return cultures;
        }

        /// <summary>
        /// Gets the available culture closest to the wanted one: the same culture, else the first of the same language.
        /// </summary>
        /// <param name="availableCultures">The available cultures.</param>
        /// <param name="culture">The wanted culture.</param>
        /// <returns>The closest culture; null when none fits.</returns>
        public static CultureInfo GetClosestInstalledCultureInfo(IEnumerable<CultureInfo> availableCultures, CultureInfo culture)
        {
            if (availableCultures == null || culture == null)
            {
                return null;
            }

            List<CultureInfo> cultures = availableCultures.ToList();
            return cultures.FirstOrDefault(available => string.Equals(available.Name, culture.Name, StringComparison.OrdinalIgnoreCase))
                ?? cultures.FirstOrDefault(available => available.TwoLetterISOLanguageName == culture.TwoLetterISOLanguageName);
        }

        /// <summary>
        /// Puts a culture into a .resx file name: "Static_Common.en.resx" becomes "Static_Common.de.resx".
        /// </summary>
        /// <param name="fileName">The file name.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>The file name for that culture.</returns>
        public static string UpdateResXFileNameCulture(string fileName, CultureInfo culture)
        {
            string oldCulture;
            return SplitName(fileName, out oldCulture) + "." + culture.Name + ".resx";
        }

        /// <summary>
        /// Completes each bare name to <c>resXDirectory\culture\name.culture.resx</c>
        /// (see <see cref="PolishResXFileInfo(ResXFileInfo, CultureInfo, List{CultureInfo}, string)"/>).
        /// </summary>
        /// <param name="files">The files.</param>
        /// <param name="activeCulture">The culture wanted.</param>
        /// <param name="availableCultures">The cultures on disk, tried in turn where the active one lacks the file.</param>
        /// <param name="resXDirectory">The ResX folder.</param>
        /// <returns>The same list.</returns>
        public static List<ResXFileInfo> PolishResXFileInfo(List<ResXFileInfo> files, CultureInfo activeCulture, List<CultureInfo> availableCultures, string resXDirectory)
        {
            foreach (ResXFileInfo file in files)
            {
                PolishResXFileInfo(file, activeCulture, availableCultures, resXDirectory);
            }

            return files;
        }

        /// <summary>
        /// Completes a bare name to <c>resXDirectory\culture\name.culture.resx</c> for the first of the
        /// active culture and the available cultures whose file exists (else for the active culture).
        /// A name ending in ".resx" is left as it is.
        /// </summary>
        /// <param name="file">The file, changed in place.</param>
        /// <param name="activeCulture">The culture wanted.</param>
        /// <param name="availableCultures">The cultures on disk.</param>
        /// <param name="resXDirectory">The ResX folder.</param>
        public static void PolishResXFileInfo(ResXFileInfo file, CultureInfo activeCulture, List<CultureInfo> availableCultures, string resXDirectory)
        {
            if (file.FileName.EndsWith(".resx", StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            string first = null;
            foreach (CultureInfo culture in new[] { activeCulture }.Concat(availableCultures).Where(culture => culture != null))
            {
                string path = resXDirectory + @"\" + culture.Name + @"\" + file.FileName + "." + culture.Name + ".resx";
                first = first ?? path;
                if (File.Exists(PathUtilities.ToLocal(path)))
                {
                    first = path;
                    break;
                }
            }

            file.FileName = first ?? file.FileName;
        }

        /// <summary>
        /// Finds the .resx files of all culture folders whose name matches a pattern.
        /// </summary>
        /// <param name="resXDirectory">The ResX folder.</param>
        /// <param name="fileNamePattern">The name pattern, without culture and extension, e.g. "Static_ContextHelp*".</param>
        /// <param name="weakLoad">The <c>weakLoad</c> of each result (true: optional file).</param>
        /// <param name="fullPaths">True for the paths found; false for bare names (once each), to be completed for the active culture.</param>
        /// <returns>The files found; empty when none.</returns>
        public static List<ResXFileInfo> GetAllAssociatedFilesFromFileNamePattern(string resXDirectory, string fileNamePattern, bool weakLoad, bool fullPaths)
        {
            List<ResXFileInfo> files = new List<ResXFileInfo>();
            string directory = PathUtilities.ToLocal(resXDirectory);
            if (Directory.Exists(directory))
            {
                foreach (string path in Directory.GetFiles(directory, fileNamePattern + ".resx", SearchOption.AllDirectories).OrderBy(path => path, StringComparer.Ordinal))
                {
                    string culture;
                    string name = fullPaths ? path : SplitName(Path.GetFileName(path), out culture);
                    if (!files.Any(file => file.FileName == name))
                    {
                        files.Add(new ResXFileInfo(name, weakLoad));
                    }
                }
            }

            return files;
        }

        /// <summary>
        /// Splits "name.culture.resx" into "name" and "culture" (culture "" where there is none).
        /// </summary>
        internal static string SplitName(string fileName, out string culture)
        {
            culture = string.Empty;
            if (!fileName.EndsWith(".resx", StringComparison.OrdinalIgnoreCase))
            {
                return fileName;
            }

            string name = fileName.Substring(0, fileName.Length - ".resx".Length);
            int dot = name.LastIndexOfAny(new[] { '.', '\\', '/' });
            if (dot < 0 || name[dot] != '.')
            {
                return name;
            }

            culture = name.Substring(dot + 1);
            return name.Substring(0, dot);
        }
    }
}
