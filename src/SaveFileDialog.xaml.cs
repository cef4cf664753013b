using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using NationalInstruments.VeriStand.Internal;
using NationalInstruments.VeriStand.ResXResourceManager;
using System.IO;

namespace NationalInstruments.VeriStand.CommonUI
{
    /// <summary>
    /// This control displays the SaveFileDialog
    /// Provide the last directory path if it's a valid path, else get user profile path.
    /// </summary>
    public partial class SaveFileDialog : System.Windows.Controls.UserControl, INotifyPropertyChanged
    {
        #region constants

        private const string KFilterFormatString = "{0} ({1})|{1}";
        private const string KDefaultFileTypeName = "File";
        private const string KDefaultDotExtension = ".*";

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
        /// The title of the dialog window
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Verify that the file exists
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
        public static readonly DependencyProperty FileDotExtensionProperty = DependencyProperty.Register("FileDotExtension", typeof(string), typeof(SaveFileDialog),
                new UIPropertyMetadata(KDefaultDotExtension));

        /// <summary>
        /// The type of file being saved.
        /// </summary>
        public static readonly DependencyProperty FileTypeNameProperty = DependencyProperty.Register("FileTypeName", typeof(string), typeof(SaveFileDialog),
                            new UIPropertyMetadata(KDefaultFileTypeName));

        /// <summary>
        /// Depenency property for the file name.
        /// </summary>
        public static readonly DependencyProperty FileNameProperty = DependencyProperty.Register("FileName", typeof(string), typeof(SaveFileDialog),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, FileNameChanged));

        /// <summary>
        /// Depenency property for the read-only state of the text box.
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(SaveFileDialog),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        #endregion //end Dependency Properties

        #region CLR Properties

        /// <summary>
        /// The default file extension.
        /// </summary>
        public string FileDotExtension
        {
            // When VerifyExtension is on, this must be a dot extension such as ".csv", because it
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
        /// The name of the file to save.
        /// </summary>
        public string FileName
        {
            get { return (string)GetValue(FileNameProperty); }
            set { SetValue(FileNameProperty, value); }
        }

        /// <summary>
        /// Is the Control Read Only
        /// </summary>
        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

       #endregion //end CLR Properties

        #region member data
        /// <summary>
        /// Initializes a new instance of the <see cref="SaveFileDialog"/> class.
        /// </summary>
        public SaveFileDialog()
        {
            InitializeComponent();
            // Bindings inside the panel resolve to this control, while the control's own
            // DataContext stays inherited from its parent.
            this.UI_FileBrowserPanel.DataContext = this;
        }
        
        #endregion //end member data
        #region Dependency Property Callbacks
        /// <summary>
        /// Callback method that handles a change to the FileName dependency property
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void FileNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Validation happens here by throwing. With ValidatesOnExceptions on the TextBox
            // binding, the message shows as a validation error. The binding uses the default
            // trigger for TextBox.Text, so the check runs when the box loses focus.
            SaveFileDialog uiSaveFileDialog = (SaveFileDialog)d;

            // The callback runs after the new value is stored, so a valid previous name is put
            // back before throwing. A caller that sets an invalid FileName in code receives the
            // exception.
            if (!uiSaveFileDialog.VerifyFile((string)e.NewValue))
            {
                if (uiSaveFileDialog.VerifyFile((string)e.OldValue))
                    uiSaveFileDialog.SetCurrentValue(FileNameProperty, e.OldValue);
                throw new InvalidOperationException(uiSaveFileDialog.ResXResourceManager[ResXKeys.InvalidFileName]);
            }

        }
        #endregion //end Dependency Property Callbacks
        #region Event Handlers

        /// <summary>
        /// Verifies the existance of a file and folder
        /// </summary>
        /// <param name="fileName">fileName to verify</param>
        /// <returns>result whether the file is verified</returns>
        private bool VerifyFile(string fileName)
        {
            // Null or empty names always pass. The extension test ignores case, so "a.CSV"
            // passes against ".csv".
            if (!string.IsNullOrEmpty(fileName))
            {
                // Verify the extension and existance of the file
                if (VerifyExtension && !string.Equals(Path.GetExtension(fileName), FileDotExtension, StringComparison.OrdinalIgnoreCase))
                    return false;

                // With VerifyExists on, a save target must already exist on disk. File.Exists
                // returns false for directories and malformed paths.
                if (VerifyExists && !File.Exists(fileName))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Handles the Browse button being clicked, and opens file dialog
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BrowseButtonClicked(object sender, RoutedEventArgs e)
        {
            // A bare extension gets a leading star. For ".csv" and FileTypeName "Data" the filter
            // becomes "Data (*.csv)|*.csv".
            string extensionFileType = FileDotExtension;
            if (!extensionFileType.Contains('*'))
            {
                extensionFileType = "*" + FileDotExtension;
            }

            // The Windows Forms dialog is disposed when the block ends.
            using (System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog())
            {
                saveFileDialog.CheckFileExists = VerifyExists;
                saveFileDialog.DefaultExt = FileDotExtension;
                saveFileDialog.Filter = string.Format(KFilterFormatString, FileTypeName, extensionFileType);

                // The current name is prefilled only when it passes the path check. Otherwise the
                // dialog opens with an empty name.
                if (PathUtilities.IsValidPath(FileName, true))
                    saveFileDialog.FileName = FileName;
                if (!string.IsNullOrEmpty(Title))
                    saveFileDialog.Title = Title;

                if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Goes through the text box's binding, so a chosen name that fails VerifyFile
                    // shows as its validation error, as a typed one does.
                    this.UI_FileNameTextBox.Text = saveFileDialog.FileName;
                    this.UI_FileNameTextBox.GetBindingExpression(TextBox.TextProperty).UpdateSource();
                }
            }
        }
        #endregion //Event Handlers

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notifies the property changed.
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
    }
}
