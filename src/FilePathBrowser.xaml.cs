using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using NationalInstruments.VeriStand.Internal;
using NationalInstruments.VeriStand.ResXResourceManager;

namespace NationalInstruments.VeriStand.CommonUI
{
    /// <summary>
    /// Used to pick a file path
    /// </summary>
    public partial class FilePathBrowser : UserControl, INotifyPropertyChanged, IDataErrorInfo
    {
        #region constants

        private const string KFilterFormatString = "{0} ({1})|{1}";
        private const string KDefaultFileTypeName = "File";
        private const string KDefaultDotExtension = "*.*";

        #endregion //end constants

        #region properties

        private ResXResourceManager.ResXResourceManager resXResourceManager;

        /// <summary>
        /// The default resource manager
        /// </summary>
        public ResXResourceManager.ResXResourceManager ResXResourceManager
        {
            get
            {
                // Built lazily on first read. A manager assigned through the setter takes
                // precedence, and null restores the default on the next read.
                if (resXResourceManager == null)
                {
                    List<ResXFileInfo> resXFileInfoList = new List<ResXFileInfo>();
                    resXFileInfoList.Add(new ResXFileInfo("Static_PathBrowser", false));
                    resXResourceManager = UIUtilities.CreateResXResourceManager(resXFileInfoList, true);
                }

                return resXResourceManager;
            }
            set
            {
                resXResourceManager = value;
            }
        }

        /// <summary>
        /// The Title of the dialog window
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// verify that the file exists on existance
        /// </summary>
        public bool VerifyExists { get; set; }
        /// <summary>
        /// Verify that the file extension is correct
        /// </summary>
        public bool VerifyExtension { get; set; }

        #endregion //end properties

        #region Dependency Properties

        /// <summary>
        /// The default file extension.
        /// </summary>
        public static readonly DependencyProperty FileDotExtensionProperty = DependencyProperty.Register("FileDotExtension", typeof(string), typeof(FilePathBrowser),
                new UIPropertyMetadata(KDefaultDotExtension));

        /// <summary>
        /// The default file type name
        /// </summary>
        public static readonly DependencyProperty FileTypeNameProperty = DependencyProperty.Register("FileTypeName", typeof(string), typeof(FilePathBrowser),
                            new UIPropertyMetadata(KDefaultFileTypeName));

        /// <summary>
        /// Depenency property for the Read-Only state of the text box.
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(FilePathBrowser),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// Depenency property for the file name.
        /// </summary>
        public static readonly DependencyProperty FileNameProperty = DependencyProperty.Register("FileName", typeof(string), typeof(FilePathBrowser),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        #endregion //end Dependency Properties

        #region CLR Properties

        /// <summary>
        /// The default file extension.
        /// </summary>
        public string FileDotExtension
        {
            // When VerifyExtension is on, this must be a dot extension such as ".txt", because it
            // is compared with Path.GetExtension of the file name.
            get { return (string)GetValue(FileDotExtensionProperty); }
            set { SetValue(FileDotExtensionProperty, value); }
        }

        /// <summary>
        /// Type name of the file
        /// </summary>
        public string FileTypeName
        {
            get { return (string)GetValue(FileTypeNameProperty); }
            set { SetValue(FileTypeNameProperty, value); }
        }

        /// <summary>
        /// The name of the file to browse.
        /// </summary>
        public string FileName
        {
            get { return (string)GetValue(FileNameProperty); }
            set { SetValue(FileNameProperty, value); }
        }

        /// <summary>
        /// Is the Control Read-Only
        /// </summary>
        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        #endregion //end CLR Properties

        #region member data
        /// <summary>
        /// Initializes a new instance of the <see cref="FilePathBrowser"/> class.
        /// </summary>
        public FilePathBrowser()
        {
            InitializeComponent();
            // Bindings inside the panel resolve to this control, while the control's own
            // DataContext stays inherited from its parent.
            UI_FileBrowserPanel.DataContext = this;
        }

        #endregion //end member data

        #region IDataErrorInfo Members

        /// <summary>
        /// This indexer validates the name of the file to save to have a possibility to inherit from Data Error Validation Rule
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                string result = null;
                // Only FileName is validated, and null means no error. The TextBox updates on
                // every keystroke with ValidatesOnDataErrors, so this runs for each change typed.
                if (columnName == "FileName")
                {
                    if (!VerifyFile(FileName))
                        result = this.ResXResourceManager[ResXKeys.InvalidFileName];
                }
                return result;
            }
        }

        /// <summary>
        /// Gets an error message indicating what is wrong with this object.
        /// </summary>
        public string Error
        {
            get { return null; }
        }

        #endregion IDataErrorInfo Members

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notify the property has some changes 
        /// </summary>
        /// <param name="info"></param>
        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        #endregion INotifyPropertyChanged Members

        #region Helper Methods

        /// <summary>
        /// Verifies the existance of a file and folder
        /// </summary>
        /// <param name="fileName">fileName to verify</param>
        /// <returns>result whether the file is verified</returns>
        private bool VerifyFile(string fileName)
        {
            // Null or empty names always pass. The extension test uses ordinal equality, so
            // "a.TXT" fails against ".txt".
            if (!string.IsNullOrEmpty(fileName))
            {
                // Verify the extension and existance of the file
                if (VerifyExtension && Path.GetExtension(fileName) != FileDotExtension)
                    return false;

                // File.Exists returns false for directories and malformed paths instead of
                // throwing, so both fail verification here.
                if (VerifyExists && !File.Exists(fileName))
                    return false;
            }

            return true;
        }

        #endregion //end Helper Methods

        #region Event Handler's
        
        /// <summary>
        /// Handles the Browse button being clicked, and opens file dialog
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BrowseButtonClicked(object sender, RoutedEventArgs e)
        {
            string extensionFileType = FileDotExtension;
            // A bare extension gets a leading star. For ".xml" and FileTypeName "Config" the
            // filter becomes "Config (*.xml)|*.xml". Values that already contain '*', such as
            // "*.*", are used as they are.
            if (!extensionFileType.Contains('*'))
            {
                extensionFileType = "*" + FileDotExtension;
            }

            var openFileDialog = new OpenFileDialog();
            // Mirrors VerifyExists so the dialog itself refuses a file that does not exist.
            openFileDialog.CheckFileExists = VerifyExists;
            openFileDialog.DefaultExt = FileDotExtension;
            openFileDialog.Filter = string.Format(KFilterFormatString, FileTypeName, extensionFileType);

            // The current name is prefilled only when it passes the path check. Otherwise the
            // dialog opens with an empty name.
            if (PathUtilities.IsValidPath(FileName, true))
                openFileDialog.FileName = FileName;
            if (!string.IsNullOrEmpty(Title))
                openFileDialog.Title = Title;
            
            // ShowDialog returns a nullable bool, and only true counts. Cancel leaves FileName
            // unchanged.
            if (openFileDialog.ShowDialog() == true)
            {
                FileName = openFileDialog.FileName;
            }
        }
        #endregion //end Event Handler's
    }
}
