using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace NationalInstruments.VeriStand.CommonUI
{
	/// <summary>
	/// Interaction logic for MsgDialog.xaml
	/// 
	/// MessageBox dialog with up to three buttons and an icon.
	/// </summary>
    partial class MsgDialog : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Bound width hint; it mixes character counts of the texts with the button panel width in
        /// device-independent units.
        /// </summary>
        private double mainWidth;
        private IconTypeEnum iconType;

        /// <summary>
        /// Creates the dialog with the default buttons.
        /// </summary>
        public MsgDialog()
        {
            InitializeComponent();
            this.DataContext = this;
            // Centering on the owner only applies when MessageDialog managed to set one.
            base.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            //initialize the buttons array
            buttons = new Button[] { OKButton, CancelButton, HelpButton};
            //set the default button names array
            defaultButtonNames = new string[] { "_OK", "_Cancel", "_Help" };

            this.ContentRendered += new EventHandler(MsgDialog_ContentRendered);
        }

        private Button[] buttons { get; set; }
        private string[] defaultButtonNames { get; set; }

        /// <summary>
        /// Property changed event handler
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Helper method to notify that a property has changed
        /// </summary>
        /// <param name="prop">the property name</param>
        private void Notify(string prop)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(prop));
            }
        }

        private string windowTitle = string.Empty;

        /// <summary>
        /// Bound property for the window title
        /// </summary>
        public string WindowTitle
        {
            get { return windowTitle; }
            set
            {
                windowTitle = value;
                Notify("WindowTitle");
            }
        }

        private string mainText = "No Message";

        /// <summary>
        /// Bound property for the Header Text
        /// </summary>
        public string MainText
        {
            get { return mainText; }
            set
            {
                mainText = value;
                Notify("MainText");
                CalculateWidth();
            }
        }

        private string detailText = string.Empty;

        /// <summary>
        /// Bound property for the details text
        /// </summary>
        public string DetailText
        {
            get { return detailText; }
            set
            {
                detailText = value;
                Notify("DetailText");
                CalculateWidth();
                // Hides the details box for null or empty details; it starts out visible.
                HasDetails = value != null && value.CompareTo(string.Empty) != 0;
            }
        }

        /// <summary>
        /// Bound Property for the max width required by the text in the window
        /// </summary>
        public double MainWidth
        {
            get { return mainWidth; }
            private set
            {
                mainWidth = value;
                Notify("MainWidth");
            }
        }

        /// <summary>
        /// Bound property for the IconType to display
        /// </summary>
        public IconTypeEnum IconType
        {
            get { return this.iconType; }
            set
            {
                // Every assignment loads the image, so the field's default (Error) gets its icon too.
                this.iconType = value;
                Notify("IconType");
                SetIconType(value);
            }
        }

        private bool hasDetails = true;
        /// <summary>
        /// Bound property for if the message box has any details
        /// </summary>
        public bool HasDetails
        {
            get { return hasDetails; }
            private set
            {
                hasDetails = value;
                Notify("HasDetails");
            }
        }

        /// <summary>
        /// Defines the option that got selected
        /// </summary>
        public MsgDialogResults Selection = MsgDialogResults.Close;

        private void MsgDialog_ContentRendered(object sender, EventArgs e)
        {
            UIUtilities.WindowHelper_IsVisibleChanged_EnsurePopUpWindowIsWithinVisibleBoundaries(this);
        }

        /// <summary>
        /// Calculate the max size required by all the text that will show up on the popup.
        /// </summary>
        private void CalculateWidth()
        {
            double size;
            // A null text counts as empty.
            int mainLength = this.MainText == null ? 0 : this.MainText.Length;
            int detailLength = this.DetailText == null ? 0 : this.DetailText.Length;
            if (mainLength > detailLength)
            {
                size = mainLength;
            }
            else
            {
                size = detailLength;
            }

            //calculate width of the buttons first
            this.ButtonPanel.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            double buttonSize = this.ButtonPanel.DesiredSize.Width + this.ButtonPanel.Margin.Left + this.ButtonPanel.Margin.Right;
            // For example texts of 40 and 120 characters and a panel of 260 wide give 260.
            if (buttonSize > size)
            {
                size = buttonSize;
            }

            this.MainWidth = size;
        }

        /// <summary>
        /// Use a simple number to set up buttons, all you need to do is pass in an int of the number of buttons desired.
        /// </summary>
        /// <param name="number">the number of buttons the dialog is going to have</param>
        internal void SetButtons(int number)
        {
            // Values below 1 become 1 and above 3 become 3, for example 0 gives one OK button and
            // 5 gives three.
            if (number < 1)
            {
                number = 1;
            }
            else if (number > 3)
            {
                number = 3;
            }

            string[] buttonStrings = new string[number];
            for(int i = 0; i < number; i++)
            {
                buttonStrings[i] = this.defaultButtonNames[i];
            }

            SetButtons(buttonStrings);
        }

        /// <summary>
        /// Pass in a the text you want for each button, with a minimum of 1 array element is required,
        /// maximum of 3.
        /// </summary>
        /// <param name="names">An array of strings indicating which buttons to display</param>
        internal void SetButtons(string[] names)
        {
            if (names == null)
            {
                throw new ArgumentNullException("names");
            }
            if (names.Length == 0)
            {
                throw new ArgumentException("names must not be zero length", "names");
            }

            //Must first clear out the dock panel that houses the buttons
            ButtonPanel.Children.Clear();

            for (int i = 0; i < names.Length; i++)
            {
                // Names beyond the third are ignored, since only three buttons exist.
                if (i < this.buttons.Length)
                {
                    AccessText buttonText = new AccessText();

                    buttonText.Text = names[i];
                    //Add the buttons to the dock panel
                    ButtonPanel.Children.Add(this.buttons[i]);
                    //Make the Button Content == AccessText so that the "_" can be used for windows access strings
                    buttons[i].Content = buttonText;
                }
            }

            if (names.Length == 1)
            { //center the single button
                ButtonPanel.HorizontalAlignment = HorizontalAlignment.Center;
            }
            else
            {
                ButtonPanel.HorizontalAlignment = HorizontalAlignment.Right;
            }
        }

        /// <summary>
        /// Set the appropriate icon type according to the IconType enum
        /// </summary>
        /// <param name="iconType">The icon type to use</param>
        internal void SetIconType(IconTypeEnum iconType)
        {
            // A missing image, as in a host with no WPF application to hold the merged
            // dictionary, leaves the icon empty instead of stopping the dialog.
            switch (iconType)
            {
                case IconTypeEnum.Error:
                    IconImage.Source = (System.Windows.Media.ImageSource)TryFindResource("errorImage");
                    break;

                case IconTypeEnum.Help:
                    IconImage.Source = (System.Windows.Media.ImageSource)TryFindResource("helpImage");
                    break;

                case IconTypeEnum.Information:
                    IconImage.Source = (System.Windows.Media.ImageSource)TryFindResource("informationImage");
                    break;

                // Warning and any unknown value share the warning image.
                default:
                    IconImage.Source = (System.Windows.Media.ImageSource)TryFindResource("warningImage");
                    break;
            }
        }

        /// <summary>
        /// Click event handler for the OK button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OK_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult already closes a window shown with ShowDialog.
            this.DialogResult = true;
            this.Selection = MsgDialogResults.Left;
            this.Close();
        }

        /// <summary>
        /// Click event handler for the cancel button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Selection = MsgDialogResults.Middle;
            this.Close();
        }

        /// <summary>
        /// Click event handler for the Help button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Help_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Selection = MsgDialogResults.Right;
            this.Close();
        }

        /// <summary>
        /// Closes the dialog when the user presses the Escape key
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Escape:
                    // Escape reports Close, the same as closing the window any other way.
                    this.DialogResult = false;
                    this.Selection = MsgDialogResults.Close;
                    this.Close();
                    break;
            }
        }
    }
}
