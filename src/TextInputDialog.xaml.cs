/*
 * Asks the user for one line or block of text in a window with a label, a text box and OK and
 * Cancel buttons. Each edit of the box is copied into the value that Text returns and decides
 * whether OK is enabled. OK and Cancel set DialogResult to true or false and close the window, so
 * a caller reads Text once the dialog ends with true.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace NationalInstruments.VeriStand.CommonUI
{
    /// <summary>
    /// Interaction logic for TextInputDialog.xaml
    /// 
    /// Dialog that asks the user to enter a text.
    /// </summary>
    public partial class TextInputDialog : Window
    {
        string label;
        /// <summary>
        /// Holds the latest text from the box, so Text returns what the user typed, not only the
        /// value last assigned.
        /// </summary>
        string newValue;
        private Predicate<string> inputValidation;

        public TextInputDialog()
            : base()
        {
            this.InitializeComponent();
            IsVisibleChanged += TextInputDialog_IsVisibleChanged;
            UI_Button_Cancel.IsEnabled = false;
            UI_Text.AcceptsReturn = false;
            UI_Text.AcceptsTab = false;
        }

        public TextInputDialog(string label, string text, bool acceptsReturn, bool acceptsTab, bool buttonEnabled)
            : base()
        {
            this.InitializeComponent();
            Label = label;
            Text = text;
            AcceptsReturn = acceptsReturn;
            AcceptsTab = acceptsTab;
            // The OK state given here holds only until the first text change, which recomputes it
            // from InputValidation or from whether the text is empty.
            UI_Button_OK.IsEnabled = buttonEnabled;
            IsVisibleChanged += TextInputDialog_IsVisibleChanged;
        }

        public string Label
        {
            get { return label; }
            set
            {
                this.label = value;
                UI_Label.Content = value;
            }
        }

        public string Text
        {
            get
            {
                return this.newValue;
            }
            set
            {
                this.newValue = value;
                UI_Text.Text = value;
            }
        }

        /// <summary>
        /// Only callers can set it. When it is null, any non-empty text enables OK. Otherwise OK is
        /// enabled exactly when the predicate accepts the current text; for example, a predicate
        /// that rejects spaces disables OK for "a b".
        /// </summary>
        public Predicate<string> InputValidation
        {
            private get
            {
                return inputValidation;
            }
            set
            {
                inputValidation = value;
            }
        }

        public bool AcceptsReturn
        {
            get { return UI_Text.AcceptsReturn; }
            set { UI_Text.AcceptsReturn = value; }
        }

        public bool AcceptsTab
        {
            get { return UI_Text.AcceptsTab; }
            set { UI_Text.AcceptsTab = value; }
        }

        private bool OKButtonState
        {
            set
            {
                this.UI_Button_OK.IsEnabled = value;
            }
        }

        private void TextInputDialog_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Runs on each show and hide, so the window is moved back inside the visible screen
            // area.
            UIUtilities.WindowHelper_IsVisibleChanged_EnsurePopUpWindowIsWithinVisibleBoundaries(this);
        }

        private void UI_Button_OK_Click(object sender, RoutedEventArgs e)
        {
            // WPF allows DialogResult to be set only while the window is shown with ShowDialog and
            // throws otherwise.
            DialogResult = true;
            this.Close();
        }

        private void UI_Text_TextChanged(object sender, TextChangedEventArgs e)
        {
            newValue = this.UI_Text.Text;
            if (InputValidation != null)
            {
                OKButtonState = (InputValidation(newValue));
            }
            else
            {
                OKButtonState = !String.IsNullOrEmpty(newValue);
            }
        }

        private void UI_Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            this.Close();
        }
    }
}
