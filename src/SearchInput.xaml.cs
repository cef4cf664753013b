using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.ComponentModel;
using System.Collections.Generic;
using NationalInstruments.VeriStand.ResXResourceManager;
using NationalInstruments.VeriStand.Internal;

namespace NationalInstruments.VeriStand.CommonUI
{
    /// <summary>
    /// Interaction logic for SearchInput.xaml
    /// </summary>
    public partial class SearchInput : UserControl, INotifyPropertyChanged
    {
        #region private data
        private ResXResourceManager.ResXResourceManager resXResourceManager;
        /// <summary>
        /// False while the placeholder text is shown, so the TextChanged raised by writing the
        /// placeholder is ignored.
        /// </summary>
        private bool validSearchInput = false;
        /// <summary>
        /// The last keyword reported. It is null until the first report, so for example the first
        /// reset sends an old keyword of null.
        /// </summary>
        private string oldValue = null;
        #endregion

        #region public data
        /// <summary>
        /// Attached with an empty default. When it is set on the search TextBox,
        /// OnSearchTextChanged copies the value into its Text.
        /// </summary>
        public static readonly DependencyProperty SearchTextProperty = DependencyProperty.RegisterAttached("SearchText", typeof(string), typeof(SearchInput),
            new UIPropertyMetadata(string.Empty, OnSearchTextChanged));

        #endregion

        #region private methods
        protected event TextChanged searchTextChanged;

        #endregion

        #region public methods

        public delegate void TextChanged(object sender, TextInputChangedEventArgs e);

        // Special property used by the Trace Search control Editor
        public ResXResourceManager.ResXResourceManager ResXResourceManager
        {
            get
            {
                // Created on first use from the Static_Common resources.
                if (resXResourceManager == null)
                {
                    List<ResXFileInfo> resXFileList = new List<ResXFileInfo>();
                    resXFileList.Add(new ResXFileInfo("Static_Common", false));
                    resXResourceManager = UIUtilities.CreateResXResourceManager(resXFileList, true);
                }
                return resXResourceManager;
            }
            set
            {
                if (resXResourceManager != null)
                {
                    // The replaced manager is disposed, so the setter takes ownership of the new
                    // one and nothing else may keep using the old one.
                    resXResourceManager.Dispose();
                }
                resXResourceManager = value;
            }
        }

        
        public static string GetSearchText(DependencyObject obj)
        {
            return (string)obj.GetValue(SearchTextProperty);
        }

         public static void SetSearchText(DependencyObject obj, string value)
        {
            obj.SetValue(SearchTextProperty, value);
        }
        public event PropertyChangedEventHandler PropertyChanged;

        protected bool CheckPropertyChanged<T>(string propertyName, ref T oldValue, ref T newValue)
        {
            // Two nulls count as unchanged.
            if (oldValue == null && newValue == null)
            {
                return false;
            }
            //if oldValue == null, and newValue != null, then the obvious answer is that they differ
            //if oldValue != null, then call oldvalue.Equals, which might actually return true
            if ((oldValue == null && newValue != null) || !oldValue.Equals(newValue))
            {
                // Through ref, the caller's field is updated before listeners are notified.
                oldValue = newValue;
                FirePropertyChanged(propertyName);
                return true;
            }
            return false;
        }

        protected void FirePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(
                    this,
                    new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region public constructors
        public SearchInput()
        {
            InitializeComponent();

            UI_Button_ResetSearch.Background = new ImageBrush(new System.Windows.Media.Imaging.BitmapImage(UIUtilities.Uri_Glyph_ResetSearch()));
            UI_Ribbon_Search.Background = new ImageBrush(new System.Windows.Media.Imaging.BitmapImage(UIUtilities.Uri_Glyph_Search()));
        }
        #endregion

        #region Event methods
        /// <summary>
        /// If the control has focus, we clear the search input.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UI_TextBox_Search_GotFocus(object sender, RoutedEventArgs e)
        {
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                var dimmedColor = (System.Windows.Media.Brush)Application.Current.FindResource("UI_RD_DimmedText_Color");

                // Brushes are compared by reference. The dimmed foreground, which marks the
                // placeholder, is recognised only while it holds the same resource instance.
                if (UI_TextBox_Search.Foreground == dimmedColor)
                {
                    // Set before clearing the text so the clear goes through TextChanged and
                    // reports an empty keyword. The foreground is still dimmed at that point, so
                    // the reported value stays empty.
                    validSearchInput = true;
                    UI_TextBox_Search.Text = String.Empty;
                    UI_TextBox_Search.Foreground = (System.Windows.Media.Brush)Application.Current.FindResource("UI_RD_Text_Color");
                }
            }
        }     

        /// <summary>
        /// If the text input is empty, we invoke the reset search function.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UI_TextBox_Search_LostFocus(object sender, RoutedEventArgs e)
        {
            // Leaving the box empty restores the placeholder.
            if (String.IsNullOrEmpty(this.UI_TextBox_Search.Text))
            {
                UI_Ribbon_Button_ResetSearch_Click(sender, e);
            }
        }

        /// <summary>
        /// Clears the search input when the "x" button is clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UI_Ribbon_Button_ResetSearch_Click(object sender, RoutedEventArgs e)
        {
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                // Dimming first marks the text that follows as placeholder.
                this.UI_TextBox_Search.Foreground = (System.Windows.Media.Brush)Application.Current.FindResource("UI_RD_DimmedText_Color");
            }

            FirePropertyChanged("SearchInput");
            this.OnSearchInputTextChanged(String.Empty, oldValue);
            oldValue = String.Empty;
            // Cleared before the placeholder is written, so the resulting TextChanged is ignored
            // and the placeholder is never reported as a keyword.
            this.validSearchInput = false;
            this.UI_TextBox_Search.Text = ResXResourceManager[ResXKeys.Search];
            // The mark takes no focus, so a box that keeps it gets no GotFocus; clear it here.
            if (this.UI_TextBox_Search.IsKeyboardFocused)
            {
                UI_TextBox_Search_GotFocus(sender, e);
            }
            // Stops the event from reaching the parents.
            e.Handled = true;
        }

        /// <summary>
        /// A method that will be executed when the Search Text box is changed.
        /// This will fire the SearchTextHasChanged and the PropertyChanged event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UI_TextBox_Search_TextChanged(object sender, TextChangedEventArgs e)
        {
            DependencyObject obj = sender as DependencyObject;
            string newValue = String.Empty;

            if (this.validSearchInput)
            {
                // Writes the same string back through SearchText. Since Text already holds it, no
                // further TextChanged follows.
                obj.SetValue(SearchTextProperty, this.UI_TextBox_Search.Text);
                FirePropertyChanged("SearchInput");

                if (!DesignerProperties.GetIsInDesignMode(this))
                {
                    var dimmedColor = (System.Windows.Media.Brush)Application.Current.FindResource("UI_RD_DimmedText_Color");

                    // Dimmed text is placeholder and is reported as an empty keyword.
                    if (UI_TextBox_Search.Foreground != dimmedColor)
                    {
                        newValue = this.UI_TextBox_Search.Text;
                    }
                }

                // For example, typing "ab" after "a" reports new "ab" and old "a".
                this.OnSearchInputTextChanged(newValue, oldValue);
                oldValue = newValue;
            }

            e.Handled = true;
        }

        /// <summary>
        /// Method that will be called when the SearchText dependency property is changed.
        /// This will change the search input value when the property is externally changed.
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnSearchTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TextBox obj = d as TextBox;
            // Expects the property to be attached to a TextBox; external changes are written
            // straight into its Text.
            obj.Text = (string)e.NewValue; 
        }
        #endregion

        #region SearchInput_Specific Events
        public event TextChanged SearchTextHasChanged
        {
            // Forwards to the protected event, which only this class and its subclasses can raise.
            add { this.searchTextChanged += value; }
            remove { this.searchTextChanged -= value; }
        }
        public virtual void OnSearchInputTextChanged(string newKeyword, string oldKeyword)
        {
            TextInputChangedEventArgs args = new TextInputChangedEventArgs(newKeyword, oldKeyword);
            // With no subscribers, nothing is raised.
            if (this.searchTextChanged != null)
            {
                this.searchTextChanged(this, args);
            }
        }
        #endregion
    } 
}
