using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using NationalInstruments.VeriStand.Internal;

namespace NationalInstruments.VeriStand.CommonUI
{
    /// <summary>
    /// Options class that contains all the setting of the Stimulus Profile Editor. This is a singleton class.
    /// Options are saved in an INI File
    /// </summary>
    public class SPEOptions : INotifyPropertyChanged
    {

        /// <summary>
        /// Settings are read from and written to this INI file under the single section named
        /// below.
        /// </summary>
        private string iniPath = UIUtilities.INIFilePath;
        private string _kSection = "StimulusProfileEditor";

        #region Private fields
        /// <summary>
        /// Created lazily by Instance and loaded from the INI file on first access.
        /// </summary>
        private static SPEOptions instance = null;

        /// <summary>
        /// Guards LoadAttributesFromINI so later calls do not overwrite values already held in
        /// memory.
        /// </summary>
        private bool loadedAlready = false;
        private bool busyCursor = false;

        //Common
        private bool showCodeLineNumbers = false;
        private bool showVariableLineNumbers = false;
        private bool showReferenceLineNumbers = false;
        private int numberInlineItemsContextMenu = 0;
        private int autoPopulatingFolderDeepness = 0;
        private bool showAtmlResult = false;
        private bool showUUTDialog = false;
        private string mostRecentFiles;
        private string mostRecentStimulusProfileTemplateFolder;
        private string mostRecentSequenceTemplateFolder;
        private string gateway;
        private string sdf;
        private string uutName;

        private const string K_Common = "Common";
        private string cultureInfo = "en";

        private Rect windowBoundariesRect;

        #endregion

        /// <summary>
        /// Constructor to avoid the use of the object itself
        /// </summary>
        private SPEOptions()
        {

        }

        /// <summary>
        /// Returns the only instance of the Options
        /// </summary>
        [IsInternalOnly(true)]
        public static SPEOptions Instance
        {
            get
            {
                // No locking is done here, so first access is expected to come from a single
                // thread.
                if (instance == null)
                {
                    instance = new SPEOptions();
                    instance.LoadAttributesFromINI();
                    // Set only after loading, because LoadAttributesFromINI does nothing once this
                    // flag is true.
                    instance.loadedAlready = true;
                }

                return instance;
            }
        }

        #region Private Properties, not visible in the Property Grid

        /// <summary>
        /// Flag indicating if we should show the busy cursor
        /// </summary>
        [IsInternalOnly(true)]
        [DefaultValue(false)]
        public bool BusyCursor
        {
            get
            {
                return busyCursor;
            }
            set
            {
                busyCursor = value;
                this.NotifyPropertyChanged("BusyCursor");
                // Pumps pending dispatcher work so the cursor change shows before a long operation
                // blocks the thread.
                ScreenDispatcher.DoEvents();
            }
        }

        /// <summary>
        /// Keeps track of the Window boundaries
        /// </summary>
        [IsInternalOnly(true)]
        public Rect WindowBoundariesRect
        {
            get { return windowBoundariesRect; }
            set { windowBoundariesRect = value; }
        }

        /// <summary>
        /// Property to drive visibility of those properties we don't want to make visible in the browser
        /// </summary>
        [DefaultValue(false)]
        [IsInternalOnly(true)]
        public bool ShowInternalProperties { get; set; }

        /// <summary>
        /// Property to determine if Debug should write to file or order screen
        /// </summary>
        [DefaultValue(false)]
        [IsInternalOnly(true)]
        public bool DebugToFile { get; set; }

        #endregion

        #region General Properties
        public CultureInfo MostRecentCultureInfo
        {
            get
            {
                try
                {
                    // An unknown or invalid culture name falls back to "en" and does not throw.
                    return new CultureInfo(this.cultureInfo);
                }
                catch
                {
                    return new CultureInfo("en");
                }
            }

            set
            {
                this.cultureInfo = value.Name;
                this.NotifyPropertyChanged("MostRecentCultureInfo");
            }
        }

        /// <summary>
        /// Gets or sets the most recent folder
        /// </summary>
        [DefaultValue("")]
        public string MostRecentFolder { get; set; }

        [DefaultValue("")]
        public string MostRecentSequenceTemplateFolder
        {
            get { return mostRecentSequenceTemplateFolder; }
            set
            {
                mostRecentSequenceTemplateFolder = value;
                NotifyPropertyChanged("MostRecentSequenceTemplateFolder");
            }
        }

        [DefaultValue("")]
        public string MostRecentStimulusProfileTemplateFolder
        {
            get { return mostRecentStimulusProfileTemplateFolder; }
            set
            {
                mostRecentStimulusProfileTemplateFolder = value;
                NotifyPropertyChanged("MostRecentStimulusProfileTemplateFolder");
            }
        }

        [DefaultValue("")]
        public string WindowBoundaries
        {
            get
            {
                // Written as "left,top,width,height"; the setter reads the same order back, for
                // example "10,20,800,600", with invariant numbers so a decimal comma cannot add parts.
                return String.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", windowBoundariesRect.Left, windowBoundariesRect.Top, windowBoundariesRect.Width, windowBoundariesRect.Height);
            }
            set
            {
                string[] values = value.Split(',');
                if (values.Length == 4)
                {
                    windowBoundariesRect.X = Convert.ToDouble(values[0], CultureInfo.InvariantCulture);
                    windowBoundariesRect.Y = Convert.ToDouble(values[1], CultureInfo.InvariantCulture);
                    windowBoundariesRect.Width = Convert.ToDouble(values[2], CultureInfo.InvariantCulture);
                    windowBoundariesRect.Height = Convert.ToDouble(values[3], CultureInfo.InvariantCulture);

                    this.NotifyPropertyChanged("WindowBoundaries");
                }
            }
        }
        #endregion

        #region Visible Properties in the Property Grid
        /// <summary>
        /// Gets or sets the comma separated list of the most recent files
        /// </summary>
        [DefaultValue("")]
        public string MostRecentFiles
        {
            get
            {
                return mostRecentFiles;
            }
            set
            {
                mostRecentFiles = value;
                this.NotifyPropertyChanged("MostRecentFiles");
            }
        }

        [Category(K_Common)]
        [DefaultValue(true)]
        public bool ShowCodeLineNumbers
        {
            get
            {
                return this.showCodeLineNumbers;
            }
            set
            {
                this.showCodeLineNumbers = value;
                NotifyPropertyChanged("ShowCodeLineNumbers");
            }
        }

        [Category(K_Common)]
        [DefaultValue(false)]
        public bool ShowVariableLineNumbers
        {
            get
            {
                return this.showVariableLineNumbers;
            }
            set
            {
                showVariableLineNumbers = value;
                NotifyPropertyChanged("ShowVariableLineNumbers");
            }
        }

        [Category(K_Common)]
        [DefaultValue(false)]
        public bool ShowReferenceLineNumbers
        {
            get { return showReferenceLineNumbers; }
            set
            {
                showReferenceLineNumbers = value;
                NotifyPropertyChanged("ShowReferenceLineNumbers");
            }
        }

        /// <summary>
        /// Read and written as an int through the INI load and save, like the other int options.
        /// </summary>
        [Category(K_Common)]
        [DefaultValue(3)]
        public int MagicNumberSubItemsInlineContextMenu
        {
            get
            {
                return numberInlineItemsContextMenu;
            }
            set
            {
                numberInlineItemsContextMenu = value;
                NotifyPropertyChanged("MagicNumberSubItemsInlineContextMenu");
            }
        }

        [Category(K_Common)]
        [DefaultValue(1)]
        public int AutoPopulatingFolderDeepness
        {
            get
            {
                return autoPopulatingFolderDeepness;
            }
            set
            {
                autoPopulatingFolderDeepness = value;
                NotifyPropertyChanged("AutoPopulatingFolderDeepness");
            }
        }

        [Category(K_Common)]
        [DefaultValue(false)]
        public bool AutoPopulatingFolderAsynchronously { get; set; }

        // Show the Atml document in the results window
        [Category(K_Common)]
        [DefaultValue(true)]
        public bool ShowAtmlResults
        {
            get
            {
                return showAtmlResult;
            }
            set
            {
                showAtmlResult = value;
                NotifyPropertyChanged("ShowAtmlResults");
            }
        }

        [Category(K_Common)]
        [DefaultValue(true)]
        public bool EnableOnTheFlyCompiling { get; set; }

        [Category(K_Common)]
        [DefaultValue(true)]
        public bool ShowWarningsAndMessages { get; set; }

        /// <summary>
        /// Show UUT window when execution profile is executed
        /// </summary>
        [Category(K_Common)]
        [DefaultValue(true)]
        public bool ShowUUTDialog
        {
            get
            {
                return showUUTDialog;
            }
            set
            {
                showUUTDialog = value;
                NotifyPropertyChanged("ShowUUTDialog");
            }
        }

        [Category(K_Common)]
        [DefaultValue("")]
        public string UUTName
        {
            get { return uutName; }
            set
            {
                uutName = value;
                this.NotifyPropertyChanged("UUTName");
            }
        }

        [Category(K_Common)]
        [DefaultValue("localhost")]
        public string GatewayIP
        {
            get
            {
                return gateway;
            }
            set
            {
                gateway = value;
                this.NotifyPropertyChanged("GatewayIP");
            }
        }

        [Category(K_Common)]
        [DefaultValue("")]
        public string MostRecentProjectOrSdfFile
        {
            get
            {
                return sdf;
            }
            set
            {
                sdf = value;
                this.NotifyPropertyChanged("MostRecentProjectOrSdfFile");
            }
        }

        /// <summary>
        /// Limit for AddItemToMostRecentFileList, which trims at most one entry per call.
        /// </summary>
        [Category(K_Common)]
        [DefaultValue(20)]
        public int NumberOfMostRecentFiles { get; set; }

        [Category(K_Common)]
        [DefaultValue(false)]
        public bool ShowVSenseOnFocus { get; set; }

        [Category(K_Common)]
        [DefaultValue(true)]
        public bool EnableSpellChecking { get; set; }
        #endregion

        #region INI File Management
        /// <summary>
        /// Saves all the options in the INI file
        /// </summary>
        public void SaveAttributesToINI()
        {
            Debugging.Print2Screen("Save Properties to INI File");

            //Create an empty file if the file doesn't exist
            if (!File.Exists(UIUtilities.INIFilePath))
            {
                using (File.Create(UIUtilities.INIFilePath))
                {
                }
            }

            // Reflects over every public property, so a new public property is persisted
            // automatically unless it is tagged IsInternalOnly(true).
            PropertyInfo[] propertyInfo = instance.GetType().GetProperties();
            foreach (PropertyInfo propInfo in propertyInfo)
            {
                // This flag is cleared only when IsInternalOnly(true) is present, so an
                // IsInternalOnly(false) property is still saved.
                bool saveToIni = true;
                foreach (object attributeObject in propInfo.GetCustomAttributes(true))
                {
                    if (attributeObject is IsInternalOnly)
                    {
                        if ((attributeObject as IsInternalOnly).InternalOnly == true)
                        {
                            saveToIni = false;
                        }
                        break;  //We don't need to get any other attribute from this property, so exit the inner loop, we already found the one we need
                    }
                }

                if (saveToIni)
                {
                    string value;
                    //Save value to ini file
                    try 
                    {
                        // A null value makes ToString throw, and an empty string is then written
                        // in its place.
                        value = propInfo.GetValue(instance, null).ToString();
                    }
                    catch 
                    {
                        value = string.Empty;
                    }
                    
                    INI.Write(_kSection, propInfo.Name, value, iniPath);
                }
            }
        }

        /// <summary>
        /// Loads the Attributes from the INI File. If the values don't exist, then we load the default value from 
        /// the Default Attribute
        /// </summary>
        public void LoadAttributesFromINI()
        {
            Debugging.Print2Screen("Load Properties from INI File");

            //Create an empty file if the file doesn't exist
            if (!File.Exists(UIUtilities.INIFilePath))
            {
                using (File.Create(UIUtilities.INIFilePath))
                {
                }
            }

            // Load from the file on disk if we aren't already loaded in memory
            if (!loadedAlready)
            {
                PropertyInfo[] propertyInfo = instance.GetType().GetProperties();
                foreach (PropertyInfo propInfo in propertyInfo)
                {
                    // Reads up to 10000 characters per value, which limits how long the
                    // recent-files list can get.
                    string readValue = INI.Read(_kSection, propInfo.Name, iniPath, 10000);
                    // An empty value counts as missing, so an empty saved string reloads as its
                    // DefaultValue.
                    if (!String.IsNullOrEmpty(readValue))
                    {
                        if (propInfo.PropertyType == typeof(string))
                        {
                            propInfo.SetValue(instance, readValue, null);
                        }
                        else if (propInfo.PropertyType == typeof(bool))
                        {
                            propInfo.SetValue(instance, Convert.ToBoolean(readValue), null);
                        }
                        else if (propInfo.PropertyType == typeof(int))
                        {
                            propInfo.SetValue(instance, Convert.ToInt32(readValue), null);
                        }
                        else if (propInfo.PropertyType == typeof(CultureInfo))
                        {
                            propInfo.SetValue(instance, new CultureInfo(readValue), null);
                        }
                        else
                        {
                            // Properties of other types are neither parsed nor defaulted here.
                            Debugging.Print2Screen(String.Format("The value of the following property {0} could not be resolved.\nUnhandled type: {1}", propInfo.Name, propInfo.PropertyType.ToString()));
                        }
                    }
                    else
                    {
                        //No value though, look if we have a default value
                        foreach (object attributeObject in propInfo.GetCustomAttributes(true))
                        {
                            if (attributeObject is DefaultValueAttribute)
                            {
                                // The default object is passed straight to SetValue, so its type
                                // must match the property type or this throws.
                                propInfo.SetValue(instance, (attributeObject as DefaultValueAttribute).Value, null);
                            }
                            else if (!(attributeObject is IsInternalOnly))
                            {
                                Debugging.Print2Screen(String.Format("The following property {0} doesn't have a value", propInfo.Name));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds the specified path to the MostRecentFiles in the INI file
        /// </summary>
        /// <param name="path"></param>
        public void AddItemToMostRecentFileList(string path)
        {
            //Store MostRecentFiles in a list
            List<string> tempMostRecentFiles = new List<string>();
            if (!String.IsNullOrEmpty(this.MostRecentFiles))
            {
                // Paths are stored comma-joined, so a path that contains a comma splits into two
                // entries when read back.
                tempMostRecentFiles = new List<string>(this.MostRecentFiles.Split(','));
            }

            if (tempMostRecentFiles.Contains(path))
            {
                // Move to the beginning of the list if it isn't already there
                if (tempMostRecentFiles.IndexOf(path) != 0)
                {
                    tempMostRecentFiles.Remove(path);
                    tempMostRecentFiles.Insert(0, path);
                }
            }
            else
            {
                //Add the new project at the beginning of the list and remove the last one if it goes beyond the number of maximum projects
                tempMostRecentFiles.Insert(0, path);
            }

            if (tempMostRecentFiles.Count > this.NumberOfMostRecentFiles)
            {
                // Only one entry is dropped. A list already longer than the limit, for example
                // after the limit was lowered, stays too long.
                tempMostRecentFiles.RemoveAt(this.NumberOfMostRecentFiles);
            }

            this.MostRecentFiles = String.Join(",", tempMostRecentFiles.ToArray());
        }

        /// <summary>
        /// Removes the specified path from the MostRecentFiles in the INI File
        /// </summary>
        /// <param name="path"></param>
        public bool RemoveItemFromMostRecentFileList(string path)
        {
            // Returns true only when the path was found and removed; the list is written back
            // through MostRecentFiles.
            if (!String.IsNullOrEmpty(this.MostRecentFiles))
            {
                List<string> tempMostRecentFiles = new List<string>(this.MostRecentFiles.Split(','));

                if (tempMostRecentFiles.Contains(path))
                {
                    tempMostRecentFiles.Remove(path);
                    this.MostRecentFiles = String.Join(",", tempMostRecentFiles.ToArray());
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Resets the INI file
        /// </summary>
        public void ResetINIFile()
        {
            if (File.Exists(iniPath))
            {
                // The flag is cleared so the reload runs. With the file gone, every property takes
                // its DefaultValue, and the file is then recreated empty.
                File.Delete(iniPath);

                loadedAlready = false;
                this.LoadAttributesFromINI();
                loadedAlready = true;
            }
        }
        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        #endregion
    }
}
