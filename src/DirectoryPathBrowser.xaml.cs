using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using NationalInstruments.VeriStand.ResXResourceManager;

namespace NationalInstruments.VeriStand.CommonUI
{
    /// <summary>
    /// Used to pick a directory path
    /// </summary>
    public partial class DirectoryPathBrowser : System.Windows.Controls.UserControl, INotifyPropertyChanged
    {
        #region member data

        private const string KFilterFormatString = "{0} (*{1})|*{1}";
        private const string KDefaultFileTypeName = "File";
        private const string KDefaultDotExtension = ".*";

        private ResXResourceManager.ResXResourceManager resXResourceManager;

        #endregion //end member data

        #region properties
        /// <summary>
        /// The default resource manager
        /// </summary>
        public ResXResourceManager.ResXResourceManager ResXResourceManager
        {
            get
            { 
                    // Built lazily on first read from the path-browser resource file. A manager
                    // assigned through the setter is used instead, and assigning null makes the
                    // next read build the default again.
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

        #endregion //end properties

        #region Dependency Properties

        /// <summary>
        /// Depenency property for the path.
        /// </summary>
        public static readonly DependencyProperty DirectoryPathProperty = DependencyProperty.Register("DirectoryPath", typeof(string), typeof(DirectoryPathBrowser),
                new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// Depenency property for the read-only state of the text box.
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(DirectoryPathBrowser),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        #endregion //end Dependency Properties
        #region CLR Properties

        /// <summary>
        /// The directory path
        /// </summary>
        public string DirectoryPath
        {
            get { return (string)GetValue(DirectoryPathProperty); }
            set { SetValue(DirectoryPathProperty, value); }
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

        /// <summary>
        /// Initializes a new instance of the <see cref="DirectoryPathBrowser"/> class.
        /// </summary>
        public DirectoryPathBrowser()
        {
            InitializeComponent();
            // Setting the DataContext on the inner panel, not on the control, lets the inner
            // bindings reach this control. The control's own DataContext is still inherited, so
            // outer bindings to DirectoryPath keep working.
            UI_FileBrowserPanel.DataContext = this;
        }

        /// <summary>
        /// Handles the Browse button being clicked, and opens folder dialog
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BrowseButtonClicked(object sender, System.Windows.RoutedEventArgs e)
        {
            // The Windows Forms dialog is disposed after use. Cancelling leaves DirectoryPath
            // unchanged, and an empty Title keeps the dialog's own description.
            using (System.Windows.Forms.FolderBrowserDialog folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                if (!string.IsNullOrEmpty(this.Title))
                {
                    folderBrowserDialog.Description = this.Title;
                }
                if (folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Goes through the dependency property, so a two-way bound source receives the
                    // chosen folder.
                    this.DirectoryPath = folderBrowserDialog.SelectedPath;
                }
            }
        }

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notifies the property changed.
        /// </summary>
        /// <param name="info">The info.</param>
        private void NotifyPropertyChanged(String info)
        {
            // Does nothing when there are no subscribers.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        #endregion INotifyPropertyChanged Members
    }
}
