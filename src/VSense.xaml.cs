using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using NationalInstruments.VeriStand.Internal;
using System.Collections.ObjectModel;
using System.Linq;

namespace NationalInstruments.VeriStand.CommonUI
{
    /// <summary>
    /// VSense that is a native looking auto complete feature that uses database
    /// from VeriStand UI. VSense is designed to handle all types of data that would 
    /// normally be contained within a TextBox control.
    /// </summary>
    public partial class VSense : UserControl, INotifyPropertyChanged
    {
        #region Private Variables
        //BindingGroups and properties
        private bool itemSelected;
        /// <summary>
        /// Zero-based index of the argument under the caret. It is counted from commas at the same
        /// nesting depth and set only while the caret is inside a call's argument list.
        /// </summary>
        private int activeParameterIndex;

        // Grouping & Sorting
        private SortingGrouping sortingGrouping = new SortingGrouping();

        // Display Data
        private int maxNumberVisibleLines = 8;

        private VSenseTokenData parsingData = new VSenseTokenData();

        // Help popup members
        private VSenseData currentVSenseHelpData;
        /// <summary>
        /// Token under the caret, rebuilt on every ParsingData assignment. Its MethodName chooses
        /// which entry feeds the help popup.
        /// </summary>
        private Token currentlyActiveToken;
        /// <summary>
        /// One-shot delay timer. It restarts on every selection change and stops itself after its
        /// first tick.
        /// </summary>
        private DispatcherTimer helpPopUpTimer;

        // Collection to hold trigger tokens?
        private string[] triggerVSenseTokens = { "lparen", "comma" };

        // key values
        private bool showPopUpToolTip;
        /// <summary>
        /// Bound to the help Popup's IsOpen in the XAML.
        /// </summary>
        private bool showPopUpHelp;

        // keyword values
        private string oldlowerCaseKeyword = null, lowerCaseKeyword;
        /// <summary>
        /// Character offset where the token under the caret starts, or -1 when the caret is in no
        /// token. A value of 0 or more is what makes the Keyword setter ask for the list to be
        /// shown.
        /// </summary>
        private int startIndex;
        /// <summary>
        /// Offset just past that token. It stays -1 for a whitespace-only, "(" or "," token.
        /// Example: tokens "abs", "(", "x" with CursorIndex 5 give startIndex 4 and endIndex 5.
        /// </summary>
        private int endIndex;
        #endregion

        #region Delegates and Events

        /// <summary>
        /// Handler for changes of the VSense visibility
        /// </summary>
        /// <param name="sender">Owner</param>
        /// <param name="e">Visibility event arguments</param>
        public delegate void ShowVSense(object sender, VSenseVisibilityEventArgs e);

        /// <summary>
        /// Handler for a selected token
        /// </summary>
        /// <param name="sender">Owner</param>
        /// <param name="e">Token event arguments</param>
        public delegate void TokenChangedHandler(object sender, VSenseTokenEventArgs e);

        /// <summary>
        /// Raised when the VSense visibility changes
        /// </summary>
        protected event ShowVSense showVSenseChanged;

        /// <summary>
        /// Raised when a token has been chosen from the list
        /// </summary>
        public event TokenChangedHandler TokenChanged;

        /// <summary>
        /// Raised when a property value changes
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Subscribes to or unsubscribes from VSense visibility changes
        /// </summary>
        public event ShowVSense ShowVSenseHasChanged
        {
            add
            {
                showVSenseChanged += value;
            }
            remove
            {
                showVSenseChanged -= value;
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Property to set the active parameter index
        /// </summary>
        public int ActiveParameterIndex
        {
            get
            {
                // Raises PropertyChanged so bindings on this control follow the argument being
                // typed.
                return activeParameterIndex;
            }
            set
            {
                activeParameterIndex = value;
                NotifyPropertyChanged("ActiveParameterIndex");
            }
        }

        /// <summary>
        /// Represents VSense data for currently active VSense method
        /// </summary>
        public VSenseData CurrentVSenseHelpData
        {
            get
            {
                return currentVSenseHelpData;
            }
            set
            {
                currentVSenseHelpData = value;
                NotifyPropertyChanged("CurrentVSenseHelpData");
            }
        }

        /// <summary>
        /// Enables and disables help popup. 
        /// </summary>
        public bool ShowPopUpHelp
        {
            get
            {
                return showPopUpHelp;
            }
            set
            {
                showPopUpHelp = value;
                NotifyPropertyChanged("ShowPopUpHelp");
            }
        }

        /// <summary>
        /// Property to get the tool tip text
        /// </summary>
        public string PopupToolTipText
        {
            get
            {
                // Read from the current selection on every get. HelpPopUpTimer_Elapsed raises the
                // change notification so bindings pick up the new text.
                VSenseData item = GetSelectedItem(UI_List);

                if (item != null)
                {
                    if (!string.IsNullOrEmpty(item.Description))
                        return item.Description;

                    else
                        return string.Format("The help for {0} is not available", item.Name);
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Enables and disables help popup. 
        /// </summary>
        public bool ShowPopUpToolTip
        {
            get
            {
                return false;
            }
            set
            {
                showPopUpToolTip = value;
                NotifyPropertyChanged("ShowPopUpToolTip");
            }
        }

        /// <summary>
        /// Gets the listbox desired size
        /// </summary>
        public Size DesiredSize
        {
            get
            {
                // Reports the list's measured size rather than the whole control's.
                return UI_List.DesiredSize;
            }
        }

        /// <summary>
        /// Sets VSense keyword 
        /// </summary>
        public string Keyword
        {
            set
            {
                // A null or empty keyword only clears the filter, which shows every item.
                // Selection and the visibility event are left alone.
                if (!string.IsNullOrEmpty(value))
                {
                    Debugging.Print2Screen(string.Format("VSense keyword: {0}", value));
                    // Lets ApplyVisualFilter pick the first prefix match again for the new
                    // keyword.
                    itemSelected = false;
                    ShutdownHelpPopUp();

                    lowerCaseKeyword = value.ToLower();

                    // Assigning Filter re-runs ApplyVisualFilter over every item. That pass also
                    // moves the selection as a side effect.
                    sortingGrouping.View.Filter = ApplyVisualFilter;
                    sortingGrouping.CreateSortDescription("Name", -1);
                    
                    //If visual filter return something fire changed event
                    if (UI_List.Items.Count > 0)
                        oldlowerCaseKeyword = lowerCaseKeyword;                    // maintains keyword after applying visual filter
                    
                    else if ((UI_List.Items.Count == 0) && !string.IsNullOrEmpty(oldlowerCaseKeyword) && lowerCaseKeyword != "(")
                    {
                        // When the new keyword matches nothing, the last keyword that did match is
                        // applied again, so the list keeps its entries. A bare "(" is excepted and
                        // shows the whole list.
                        lowerCaseKeyword = oldlowerCaseKeyword;
                        sortingGrouping.View.Filter = ApplyVisualFilter;
                    }
                    else
                        sortingGrouping.View.Filter = null;

                    // Shown only when GetCurrentToken found a token under the caret.
                    OnShowVSenseChanged(startIndex >= 0, startIndex);
                    
                    //Set the item to be visible
                    EnsureThatItemIsVisible(false, false);
                }
                else
                    sortingGrouping.View.Filter = null;
            }
        }

        /// <summary>
        /// Set how may listbox items are visible
        /// </summary>
        public int MaxNumberVisibleLines
        {
            get
            {
                return maxNumberVisibleLines;
            }
            set
            {
                if (maxNumberVisibleLines != value)
                {
                    // Only the stored count changes. The list MaxHeight computed in the
                    // constructor stays as it was.
                    maxNumberVisibleLines = value;
                }
            }
        }

        /// <summary>
        /// Property to hold whole of tokens
        /// </summary>
        public VSenseTokenData ParsingData
        {
            get { return parsingData; }

            set
            {
                parsingData = value;
                // Must run before Keyword. It sets startIndex and endIndex and may clear the
                // remembered keyword, and the Keyword setter relies on both.
                currentlyActiveToken = GetCurrentToken(value.Tokens, value.CursorIndex);
                // If no token holds the caret, Text stays null and the setter just clears the
                // filter.
                Keyword = currentlyActiveToken.Text;

                // Open only when the caret is in an argument list and the method name matches an
                // item, ignoring case.
                ShowPopUpHelp = EvaluateAndUpdateVSenseHelpData();
            }
        }

        /// <summary>
        /// Gets or sets the items
        /// </summary>      
        public IEnumerable<VSenseData> VSenseItemsList
        {
            get { return (IEnumerable<VSenseData>)this.GetValue(VSenseItemsListProperty); }

            set { this.SetValue(VSenseItemsListProperty, value); }
        }

        /// <summary>
        /// Dependency property that holds the VSense items
        /// </summary>
        public static readonly DependencyProperty VSenseItemsListProperty =
            DependencyProperty.Register("VSenseItemsList", typeof(IEnumerable<VSenseData>), typeof(VSense),
            new FrameworkPropertyMetadata(new ObservableCollection<VSenseData>(), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, VSenseItemsListChanged));
        #endregion

        #region Constructors

        /// <summary>
        ///  Default Constructor
        /// </summary>
        public VSense()
        {
            InitializeComponent();

            // ToolTipPlacement
            // http://msdn.microsoft.com/en-us/library/ms590287.aspx
            // Use help popup that is displayed after a certain time lived. Keeps the pop up better visible in the 
            // platform panels.
            helpPopUpTimer = new DispatcherTimer();
            helpPopUpTimer.Tick += HelpPopUpTimer_Elapsed;
            // The tooltip text refreshes 400 ms after the last selection change.
            helpPopUpTimer.Interval = new TimeSpan(0, 0, 0, 0, 400);

            // set listbox's items source and its databinding to the actual class. Enables binding to defendency properties from inside the class
            UI_List.ItemsSource = VSenseItemsList;
            // Lets the XAML bindings such as ShowPopUpHelp resolve against this control.
            UI_Grid.DataContext = this;

            // The default view is the one the ListBox shows for the same collection, so filtering
            // and sorting it changes the display.
            sortingGrouping.View = CollectionViewSource.GetDefaultView(VSenseItemsList);
            sortingGrouping.CreateSortDescription("Name", -1);

            // Base MaxHeight on font family and font size
            using (System.Drawing.Font listFont = new System.Drawing.Font(UI_List.FontFamily.Source, Convert.ToSingle(UI_List.FontSize)))
            {
                // List height is text line height times the visible line count, 8 by default.
                UI_List.MaxHeight = UIUtilities.IdentifyTextHeight(listFont) * maxNumberVisibleLines;
            }
        }

        #endregion

        #region Dependency Property Handlers

        /// <summary>
        /// On change of the VSenseItempList update the grouping and sorting column
        /// </summary>
        /// <param name="d">Parent object</param>
        /// <param name="e">Event Arguments</param>
        private static void VSenseItemsListChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            VSense vsv = d as VSense;

            // Replacing the collection gives a new default view, so the earlier filter and sort no
            // longer apply.
            if (vsv != null)
            {
                //ItemSource tells the UI control to display that source on refreshing.
                vsv.UI_List.ItemsSource = vsv.VSenseItemsList;
                //By default (e.g adding another datapoint), tells it to use the dependency property as the view source
                //Will later assign the default view to sort and filter on the dependency property, But sort and filter
                //will reset on adding another datapoint. (View is lost and have to start again)
                vsv.sortingGrouping.View = CollectionViewSource.GetDefaultView(vsv.VSenseItemsList);
            }
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Handles the event when the selection has changed. Upon selection change open a help popup with a time delay.
        /// </summary>
        /// <param name="sender">Current List Box</param>
        /// <param name="e">Selection event</param>
        private void UI_List_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Stop before Start restarts the interval, so only the last of several quick changes
            // triggers the tooltip.
            helpPopUpTimer.Stop();
            helpPopUpTimer.Start();
        }

        /// <summary>
        /// Initialize some UI components to default on visble property is changed
        /// </summary>
        /// <param name="sender">Current List Box</param>
        /// <param name="e">Selection event</param>
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // On hide, drop the selection and the fallback keyword so the next session starts
            // unfiltered.
            if (!(bool)e.NewValue)
            {
                UI_List.SelectedItem = null;
                oldlowerCaseKeyword = null;               
            }

            ShutdownHelpPopUp();
        }

        /// <summary>
        /// Event handle when mouse is clicked
        /// </summary>
        /// <param name="sender">Current List Box</param>
        /// <param name="e">Mouse button event</param>
        private void UI_List_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // A single click selects the clicked entry. A double click commits whatever is
            // selected.
            if (e.ClickCount == 1)
            {
                // Originalsource only works if items are scrollable and so can step out
                if (e.OriginalSource is TextBlock)
                {
                    VSenseData item = new VSenseData();
                    // item is passed by reference for the helper to fill in from the visual tree
                    // of the clicked text.
                    VisualTreeHelperUtil.IdentifyObjectOfSpecificType<VSenseData>(e.OriginalSource as TextBlock, ref item);
                    UI_List.SelectedItem = item;
                }
            }
            else if (e.ClickCount > 1)
            {
                // Mouse double click
                FireTokenChangedEvent(UI_List.SelectedItem as VSenseData);
                // After a commit the old keyword must not act as a fallback for the next word.
                oldlowerCaseKeyword = null;
            }

            // Do not bubble up to parent as this is handled locally
            e.Handled = true;
        }

        /// <summary>
        /// Event handle when key is pressed in the preview stage (before actual event)
        /// </summary>
        /// <param name="sender">Current List Box</param>
        /// <param name="e">Key pressed event</param>
        private void UI_List_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // properly handle Enter Key
            // Enter or Escape - Change Node Name
            if (e.Key == Key.Enter || e.Key == Key.Return)
            {
                FireTokenChangedEvent(UI_List.SelectedItem as VSenseData);
                oldlowerCaseKeyword = null;
            }
        }

        /// <summary>
        /// Handles the event when the list looses focus
        /// </summary>
        /// <param name="sender">Current List Box</param>
        /// <param name="e">Routed event</param>
        private void UI_List_LostFocus(object sender, RoutedEventArgs e)
        {
            ShutdownHelpPopUp();
        }

        /// <summary>
        /// Event handler for preview on key down or from key pad on tab layouts, can be called externally
        /// from a tab layout
        /// </summary>
        /// <param name="sender">Current List Box</param>
        /// <param name="e">Keyboard event</param>
        public void ExternalEvent_PreviewOnKeyDownEvent(object sender, KeyEventArgs e)
        {
            // With an empty list every key passes through unhandled.
            if (UI_List.Items.Count > 0)
            {
                if (e.Key == Key.Down)
                {
                    // Down goes to the first item from no selection or from the last item. Up also
                    // goes to the first item from no selection and wraps from the first item to
                    // the last.
                    if ((UI_List.SelectedIndex == -1) || (UI_List.SelectedIndex == UI_List.Items.Count - 1))
                    {
                        // Set it to the first item in the list
                        UI_List.SelectedIndex = 0;
                    }
                    else
                        UI_List.SelectedIndex += 1;

                    // Marked handled so the caller does not also act on the arrow key.
                    e.Handled = true;

                    EnsureThatItemIsVisible(false, true);
                }
                else if (e.Key == Key.Up)
                {
                    if (UI_List.SelectedIndex == -1)
                    {
                        // Set it to the first item in the list
                        UI_List.SelectedIndex = 0;
                    }
                    else if (UI_List.SelectedIndex == 0)
                    {
                        UI_List.SelectedIndex = UI_List.Items.Count - 1;
                    }
                    else
                        UI_List.SelectedIndex -= 1;

                    e.Handled = true;

                    EnsureThatItemIsVisible(true, true);
                }
                else if (e.Key == Key.Enter || e.Key == Key.Tab)
                {
                    // Enter or Tab with nothing selected stays unhandled, so the caller processes
                    // it normally.
                    if (UI_List.SelectedIndex >= 0)
                    {
                        // The index refers to the filtered and sorted view, not the source
                        // collection.
                        FireTokenChangedEvent(UI_List.Items[UI_List.SelectedIndex] as VSenseData);
                        e.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Event handler for preview on key down or from key pad on tab layouts, can be called externally
        /// from a tab layout
        /// </summary>
        /// <param name="sender">Current List Box</param>
        /// <param name="e">Mouse Wheel event</param>
        public void ExternalEvent_PreviewOnMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // A positive wheel delta moves up, a negative one moves down, and zero does nothing.
            if (e.Delta > 0)
            {
                UIUtilities.MoveUpByOne(UI_List);

                e.Handled = true;

                EnsureThatItemIsVisible(true, true);
            }
            else if (e.Delta < 0)
            {
                UIUtilities.MoveDownByOne(UI_List);

                e.Handled = true;

                EnsureThatItemIsVisible(false, true);
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Clears the remembered keyword
        /// </summary>
        public void ResetOldKeyword()
        {
            // The next keyword that matches nothing will clear the filter instead of restoring the
            // last match.
            oldlowerCaseKeyword = null;
        }

        /// <summary>
        /// Informs listeners that the VSense should be shown or hidden
        /// </summary>
        /// <param name="show">True to show the VSense</param>
        /// <param name="index">Start index of the current token</param>
        public virtual void OnShowVSenseChanged(bool show, int index)
        {
            // Carries the list's measured size so the host can place and size the drop-down.
            VSenseVisibilityEventArgs args = new VSenseVisibilityEventArgs(show, index, UI_List.DesiredSize.Height, UI_List.DesiredSize.Width);

            if (showVSenseChanged != null)
                showVSenseChanged(this, args);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Raises the property changed event
        /// </summary>
        /// <param name="info">Name of the changed property</param>
        private void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(info));
        }

        /// <summary>
        /// Filters the list by the current keyword and selects the best matching item
        /// </summary>
        /// <param name="node">List item</param>
        /// <returns>True if the item contains the keyword</returns>
        private bool ApplyVisualFilter(object node)
        {
            // Runs once per item each time Filter is assigned. An exact name match always takes
            // the selection. A prefix match takes it only if none was taken yet for this keyword.
            VSenseData item = node as VSenseData;

            if (item != null)
            {
                string lowerCaseName = item.Name.ToLower();

                if (lowerCaseName == lowerCaseKeyword)
                {
                    UI_List.SelectedItem = item;
                    itemSelected = true;
                }
                else if (lowerCaseName.StartsWith(lowerCaseKeyword) && !itemSelected)
                {
                    UI_List.SelectedItem = item;
                    itemSelected = true;
                }

                // Keeps any name that contains the keyword. Example: "ab" keeps both "Abs" and
                // "Tab", and selects "Abs" as the prefix match.
                return item.Name.ToLower().Contains(lowerCaseKeyword);
            }

            return false;
        }

        /// <summary>
        /// Fire the event to inform users that selected data has been changed.
        /// </summary>
        /// <param name="data">Click item</param>
        private bool FireTokenChangedEvent(VSenseData data)
        {
            // Null or nameless entries are ignored, so committing with nothing selected does
            // nothing.
            if (data != null && !string.IsNullOrEmpty(data.Name))
            {
                // startIndex and endIndex give the text range the chosen entry replaces.
                TokenChanged(this, new VSenseTokenEventArgs(data, startIndex, endIndex));
                ShutdownHelpPopUp();

                return true;
            }

            return false;
        }
        
        /// <summary>
        /// Ensures that visible item are associated with selected items
        /// </summary>
        /// <param name="direction">True if direction is upwards, False if direction is downwards</param>
        private void EnsureThatItemIsVisible(bool direction, bool navigationKeysUsed)
        {
            //Ensure that items size greater than 0, also scroll into visble view
            if (UI_List.Items != null && UI_List.Items.Count > 0)
            {
                int selectedIndex = UI_List.SelectedIndex;
                int count = UI_List.Items.Count;
                int offsetValue = 1; //1 if you want middile items, 0 if you want top

                // Positioning matters only when the list holds more items than fit. Otherwise the
                // view is scrolled to the top.
                if (selectedIndex >= 0 && (count > MaxNumberVisibleLines))
                {
                    if (selectedIndex == 0 || selectedIndex == count - 1)
                    {
                        UI_List.ScrollIntoView(UI_List.Items[selectedIndex]);
                    }
                    else if ((count - selectedIndex) < maxNumberVisibleLines && !navigationKeysUsed)
                    {
                        // Near the end, scrolls up so the window stays full. Example: 20 items, 8
                        // lines, selection 15 brings item 12 into view.
                        UI_List.ScrollIntoView(UI_List.Items[selectedIndex - (maxNumberVisibleLines - (count - selectedIndex))]);
                    }
                    else if (!direction && ((selectedIndex + offsetValue) < count))
                    {
                        // Scrolling one item beyond the selection in the travel direction keeps
                        // the next item visible too.
                        UI_List.ScrollIntoView(UI_List.Items[selectedIndex + offsetValue]);
                    }
                    else if (direction && selectedIndex > 0)
                    {
                        UI_List.ScrollIntoView(UI_List.Items[selectedIndex - offsetValue]);
                    }
                }
                else
                {
                    UI_List.ScrollIntoView(UI_List.Items[0]);
                }
            }
        }

        /// <summary>
        /// Based on the current active token, evaluate and update VSenesData. This new VSenseData is
        /// further used to set the help popup.
        /// </summary>
        /// <returns></returns>
        private bool EvaluateAndUpdateVSenseHelpData()
        {
            // MethodName is null unless the caret is inside an argument list. The first item with
            // the same name, ignoring case, is used.
            if (currentlyActiveToken.MethodName != null)
            {
                foreach (VSenseData data in VSenseItemsList)
                {
                    if (data.Name.ToLower() == currentlyActiveToken.MethodName.ToLower())
                    {
                        CurrentVSenseHelpData = data;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Helper method to shutdown help popup
        /// </summary>
        private void ShutdownHelpPopUp()
        {
            // Stopping the timer keeps a pending tick from reopening the tooltip after the
            // shutdown.
            helpPopUpTimer.Stop();
            ShowPopUpToolTip = false;
        }

        /// <summary>
        /// Gets selected item
        /// </summary>
        /// <param name="node">Listbox</param>
        /// <returns>Selected item</returns>
        private VSenseData GetSelectedItem(object node)
        {
            ListBox listBox = node as ListBox;

            if (listBox != null)
                return listBox.SelectedItem as VSenseData;

            return null;
        }

        /// <summary>
        /// Set or resets help popup. If tooltip is disabled then leave it
        /// otherwise toggle the popup open/close flag and let it appear with a certain delay time.
        /// </summary>
        /// <param name="sender">Possibly owner</param>
        /// <param name="e">General event arguments</param>
        private void HelpPopUpTimer_Elapsed(object sender, EventArgs e)
        {
            // there must be an item selected in the list
            if (UI_List.SelectedIndex != -1)
            {
                // Tell bindings to re-read the description of the newly selected item.
                NotifyPropertyChanged("PopupToolTipText");
                ShowPopUpToolTip = true;
            }

            // tick only once
            helpPopUpTimer.Stop();
        }
        #endregion


        /// <summary>
        /// Finds the current token of the string
        /// </summary>
        /// <param name="tokenStream">Full token stream</param>
        /// <param name="cursorPosition">Cursor Index</param>
        /// <returns></returns>
        private Token GetCurrentToken(List<ExpressionTokenPair> tokenStream, int cursorPosition)
        {
            // Walks the tokens and sums their lengths as character offsets. It needs the tokens to
            // cover the text in order.
            int currentIndex = 0;
            int currentTokenIndex = 0;
            // Reset so that a caret outside every token leaves both offsets at -1.
            startIndex = -1;
            endIndex = -1;

            // The caret sits after the character just typed, so that character is inspected.
            // Example: "abs(" with caret 4 looks at 3, the "(" token. Caret 0 becomes -1 and
            // matches nothing.
            cursorPosition--;
            Token selectedToken = new Token();

            foreach (var tokenData in tokenStream)
            {
                // Get the general token type
                if (cursorPosition >= currentIndex && cursorPosition < (currentIndex + tokenData.Expression.Length))
                {
                    // Although the token type might be identified wrong fo example lparentwith specific type, use only the token text.
                    selectedToken.Text = tokenData.Expression.Trim();

                    startIndex = currentIndex;
                    // For a whitespace token endIndex stays -1 and the fallback keyword is
                    // dropped.
                    if (!string.IsNullOrEmpty(selectedToken.Text))
                        endIndex = currentIndex + tokenData.Expression.Length;
                    else
                        oldlowerCaseKeyword = null;

                    switch (tokenData.Type)
                    {
                        case "ws":
                        case "lparen":
                        case "rparen":
                        case "id":
                        case "keyword":
                        case "comma":
                            // "(" and "," start a new argument, so the list is shown at once.
                            if (Array.IndexOf(triggerVSenseTokens, tokenData.Type) != -1) // if index is present in trigger tokens
                            {
                                // A chosen entry goes after the "(" or "," instead of replacing it.
                                endIndex = -1;
                                OnShowVSenseChanged(true, startIndex);
                            }
                            selectedToken.TokenType = TokenType.Method_Variable;
                            // May turn the token into a Parameter carrying its method name and
                            // argument index.
                            TryToGetTokenDetails(tokenStream, currentTokenIndex, selectedToken);
                            break;
                        default:
                            // Any other token type yields empty text, so the Keyword setter clears
                            // the filter.
                            selectedToken.TokenType = TokenType.Unidentified;
                            selectedToken.Text = string.Empty;
                            break;
                    }

                    // Only the first token holding the caret is used.
                    break;
                }

                currentTokenIndex++;
                currentIndex += tokenData.Expression.Length;
            }

            return selectedToken;
        }
        /// <summary>
        /// Based on the token stream and current token index try to evaluate the token information
        /// such as parameter index, method name or type, token name etc.
        /// </summary>
        /// <param name="tokenStream">Full token stream</param>
        /// <param name="tokenIndex">Current token index</param>
        /// <param name="token">Gets output token</param>
        private bool TryToGetTokenDetails(List<ExpressionTokenPair> tokenStream, int tokenIndex, Token token)
        {
            // Walks backward from the caret's token. A closing paren raises the nesting depth and
            // an opening paren lowers it. The first unmatched "(" marks the enclosing call, and
            // the id or keyword before it is the method.
            int parameterIndex = 0;
            int nestingDepth = 0;

            bool areParametersActive = false;

            // The loop starts at the caret's own token, so a "(" or "," under the caret counts.
            for (int i = tokenIndex; i >= 0; i--)
            {
                var tokenData = tokenStream[i];

                switch (tokenData.Type)
                {
                    case "rparen":
                        nestingDepth++;
                        areParametersActive = false;
                        break;

                    case "lparen":
                        if (nestingDepth == 0)
                            areParametersActive = true;
                        else
                            nestingDepth--;

                        break;

                    case "comma":
                        // Example: in "f(a, g(b, c)," with the caret on the last comma, the result
                        // is f with index 2. The comma inside g is skipped because the depth is 1
                        // there.
                        if (nestingDepth == 0)
                            parameterIndex++;
                        
                        break;

                    case "keyword":
                    case "id":
                        if (areParametersActive)
                        {
                            token.ParameterIndex = parameterIndex;
                            token.MethodName = tokenData.Expression;
                            token.TokenType = TokenType.Parameter;
                            Debugging.Print2Screen("Parameter details: [MethodName:]" + token.MethodName + "[ParamIndex:]" + token.ParameterIndex + "[Text:]" + token.Text);
                            ActiveParameterIndex = parameterIndex;
                            return true;
                        }
                        else if (i == tokenIndex)
                        {
                            token.Text = tokenData.Expression;
                            token.TokenType = TokenType.Method_Variable;

                            return true;
                        }
                        break;

                    default:
                        // Passing any other token type, such as whitespace, blanks Text, so no
                        // keyword filter applies.
                        token.Text = string.Empty;
                        break;
                }
            }

            // Reached when no enclosing call is found. MethodName stays null and no help is shown.
            return false;
        }
    }
}
