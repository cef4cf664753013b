using System;
using System.ComponentModel;
using System.Windows;
using NationalInstruments.VeriStand.Internal;

namespace NationalInstruments.VeriStand.CommonUI
{
    /// <summary>
    /// Interaction logic for UsiImportFileDialogWindow.
    /// </summary>
    public partial class UsiImportFileDialogWindow : Window, INotifyPropertyChanged, IDisposable
    {
        private static string defaultHelpPage = "import_from_usi_db.html";
        /// <summary>
        /// Built once, when the type is first used, from the installation directory.
        /// </summary>
        private static string chmFile = PathUtilities.Combine(DirectoryUtilities.InstallationDirectory, @"Help\veristand.chm");

        private string usiFileName;
        private bool channelsValid;
        private ChannelDataReplayObject result;

        /// <summary>
        /// Initializes a new instance of the <see cref="UsiImportFileDialogWindow"/> class.
        /// </summary>
        public UsiImportFileDialogWindow()
        {
            InitializeComponent();

            // Bindings in the window resolve against its own properties, such as ChannelsValid.
            DataContext = this;
            // These subscriptions are removed again in Dispose.
            UI_USIImportFileControl.ViewModel.BooleanPropertyChanged += ViewModel_BooleanPropertyChanged;
            UI_USIImportFileControl.PropertyChanged += UI_USIImportFileControl_PropertyChanged;
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="UsiImportFileDialogWindow"/> class.
        /// </summary>
        ~UsiImportFileDialogWindow()
        {
            Dispose(false);
        }

        /// <summary>
        /// Indicates if the file is invalid.
        /// </summary>
        public bool IsInvalidFile { get; set; }

        /// <summary>
        /// Announces when a property changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets result of the dialog
        /// </summary>
        public ChannelDataReplayObject Result
        {
            get
            {
                return result;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the selected channels are valid.
        /// </summary>
        public bool ChannelsValid
        {
            get
            {
                return channelsValid;
            }

            set
            {
                // Raises only on an actual change, so setting an equal value causes no
                // notification.
                if (value != channelsValid)
                {
                    channelsValid = value;
                    OnPropertyChanged("ChannelsValid");
                }
            }
        }

        /// <summary>
        /// Gets or sets the path of the usi file.
        /// </summary>
        public string UsiFileName
        {
            get
            {
                return usiFileName;
            }
            set
            {
                if (value != usiFileName)
                {
                    usiFileName = value;
                    // The child control gets the path before listeners are notified.
                    this.UI_USIImportFileControl.UsiFileName = value;
                    OnPropertyChanged("UsiFileName");
                }
            }
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Alerts the system that a property changed.
        /// </summary>
        /// <param name="name">Property name.</param>
        protected virtual void OnPropertyChanged(string name)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <inheritdoc/>
        protected virtual void Dispose(bool disposing)
        {
            // Only explicit disposal touches the control; the finalizer path does nothing.
            // Clearing the field makes a second Dispose a no-op.
            if (disposing && this.UI_USIImportFileControl != null)
            {
                this.UI_USIImportFileControl.ViewModel.BooleanPropertyChanged -= ViewModel_BooleanPropertyChanged;
                this.UI_USIImportFileControl.PropertyChanged -= UI_USIImportFileControl_PropertyChanged;
                UI_USIImportFileControl.Dispose();
                UI_USIImportFileControl = null;
            }
        }

        private void UI_USIImportFileControl_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // Only this property is mirrored. IsInvalidFile raises no notification of its own.
                case "IsInvalidFile":
                    if (sender != null)
                    {
                        IsInvalidFile = (sender as UsiImportFileDialog).IsInvalidFile;
                    }
                    break;
            }
        }

        /// <summary>
        /// Closes the dialog on cancel.
        /// </summary>
        /// <param name="sender">Object that sent this event.</param>
        /// <param name="e">Event arguments.</param>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            // The result is captured before DialogResult is set, because setting it closes a modal
            // window.
            result = UI_USIImportFileControl.ViewModel.GetDataReplayObject();
            DialogResult = true;
        }

        private void Help_Click(object sender, RoutedEventArgs e)
        {
            // With a null parent, the help viewer opens the given page of the compiled help file.
            System.Windows.Forms.Help.ShowHelp(null, chmFile, defaultHelpPage);
            e.Handled = true;
        }

        private void ViewModel_BooleanPropertyChanged(object sender, BooleanEventArgs e)
        {
            ChannelsValid = e.Value;
        }
    }
}
