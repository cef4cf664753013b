using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using NationalInstruments.VeriStand.Internal;
using NationalInstruments.VeriStand.ResXResourceManager;

namespace NationalInstruments.VeriStand.CommonUI
{

    /// <summary>
    /// Interaction logic for SplashScreen.xaml
    /// 
    /// Splash screen shows up while a application is loading
    /// </summary>
    public partial class SplashScreen : Window, INotifyPropertyChanged, ISplashScreen, IDisposable
    {
        /// <summary>
        /// Created on first access through Singleton and cleared again by Dispose, so a later
        /// access builds a fresh window.
        /// </summary>
        private static SplashScreen _singleton;
        private string _status;
        private NationalInstruments.VeriStand.ResXResourceManager.ResXResourceManager _resXResourceManager;

        /// <summary>
        /// Gets/sets the ResXResource manager for the splash screen
        /// </summary>
        public NationalInstruments.VeriStand.ResXResourceManager.ResXResourceManager ResXResourceManager
        {
            get
            {
                // Built lazily so a resource manager assigned through the setter before first use
                // replaces the default one.
                if (_resXResourceManager == null)
                {
                    List<ResXFileInfo> resXFiles = new List<ResXFileInfo>();
                    resXFiles.Add(new ResXFileInfo("Static_SplashAbout", false));
                    _resXResourceManager = UIUtilities.CreateResXResourceManager(resXFiles, true);
                }

                return _resXResourceManager;
            }
            set
            {
                _resXResourceManager = value;
            }
        }

        /// <summary>
        /// Returns the currently loaded splash screen.
        /// </summary>
        public static SplashScreen Singleton
        {
            get
            {
                // Not locked; creating a window must happen on the UI thread anyway, so only that
                // thread is expected to get here.
                if (_singleton == null)
                {
                    _singleton = new SplashScreen();
                }
                return _singleton;
            }
        }
        /// <summary>
        /// Gets and sets the current progress status
        /// </summary>
        public string Status
        {
            get
            {
                return _status;
            }
            set
            {
                _status = value;
                this.NotifyPropertyChanged("Status"); // tell the data control it changed
                // Pumps the dispatcher so the new text is drawn even while the caller keeps the UI
                // thread busy loading.
                ScreenDispatcher.DoEvents(); //force a redraw of the gui
            }
        }

        public string Version
        {
            get { return ProductVersion.Name; }
        }

        private SplashScreen() : base()
        {
            this.InitializeComponent();
            // Binding goes through the grid, so Version and Status resolve against this window.
            this.UI_Grid.DataContext = this;
            // Setting Status here already runs DoEvents during construction, before the window is
            // shown.
            this.Status = this.ResXResourceManager[ResXKeys.LoadingApplication];
        }

        /// <summary>
        /// Releases the singleton and the resource manager of the splash screen
        /// </summary>
        public void Dispose()
        {
            // Clearing the field lets Singleton create a new splash screen afterwards.
            _singleton = null;
            // The getter is bypassed here, so this is only reached with a manager when one was
            // created or assigned before.
            _resXResourceManager.Dispose();
        }

        /// <summary>
        /// Loading progress has reached 100% so shut the progress bar down.
        /// </summary>
        public void LoadComplete()
        {
            this.Close();
        }

        /// <summary>
        /// Update the progress status to something new
        /// </summary>
        /// <param name="resXKey">Resource key of the new status to display</param>
        public void UpdateStatus(string resXKey)
        {
            string text = ResXResourceManager[resXKey];
            // A missing key shows a readable message naming the key instead of a blank status
            // line.
            if (String.IsNullOrEmpty(text))
                text = string.Format("Requested key {0} couldn't be found", resXKey);
            Status = text;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
    }
}
