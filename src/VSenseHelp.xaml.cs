using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using NationalInstruments.VeriStand.Data;
using NationalInstruments.VeriStand.Internal;
using NationalInstruments.VeriStand.ResXResourceManager;

namespace NationalInstruments.VeriStand.CommonUI
{
    /// <summary>
    /// Interaction logic for VSenseHelp.xaml
    /// </summary>
    public partial class VSenseHelp : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// the bbcode text to display in the help
        /// </summary>
        private string bbCodeText;

        /// <summary>
        /// Gets or sets the ResXResourceManager for the control via DynamicResource.
        /// </summary>
        public ResXResourceManager.ResXResourceManager ResXResourceManager
        {
            get
            {
                // The manager is built lazily on first read, so a value assigned through the
                // setter before then is kept and no default is created.
                if (this.resXResourceManager == null)
                {
                    var files = new List<ResXFileInfo>();
                    files.Add(new ResXFileInfo("Static_Common"));
                    this.resXResourceManager = UIUtilities.CreateResXResourceManager(files, true);
                }

                return this.resXResourceManager;
            }

            set
            {
                this.resXResourceManager = value;
            }
        }

        /// <summary>
        /// the resource manager used for the localized texts
        /// </summary>
        private ResXResourceManager.ResXResourceManager resXResourceManager;

        /// <summary>
        /// the text to display in the index status textblock
        /// </summary>
        public string IndexText
        {
            get
            {
                // CurrentIndex is zero-based, so one is added for display; with three overloads on
                // the second one, the arguments are 2 and 3.
                return string.Format(ResXResourceManager[ResXKeys.VSenseHelpFormat], this.CurrentIndex + 1, this.TotalNumber);
            }
        }

        /// <summary>
        /// our current index
        /// </summary>
        private int currentIndex = 0;

        /// <summary>
        /// The current index your data should pull information from in the method, i.e. the current overload
        /// </summary>
        public int CurrentIndex
        {
            get
            {
                return this.currentIndex;
            }

            set
            {
                // The field is stored before UpdateText runs, because UpdateText reads
                // CurrentIndex to pick the overload's parameter and return types.
                this.currentIndex = value;
                try
                {
                    // Any exception from building the text is swallowed, so the index change and
                    // both notifications still go out even if the text is left stale.
                    this.UpdateText();
                }
                catch
                {
                    //intentional empty catch, because the text will be inconsistent
                    //during the update, but eventually it will update correctly
                }

                // IndexText is computed from CurrentIndex, so it has to be raised as well or the
                // index label would keep showing the old number.
                this.NotifyPropertyChanged("CurrentIndex");
                this.NotifyPropertyChanged("IndexText");
            }
        }

        /// <summary>
        /// Returns string version of the VSense that is defined by the data
        /// </summary>
        /// <returns>vsense string</returns>
        public string BBCodeText
        {
            get
            {
                return this.bbCodeText;
            }

            set
            {
                this.bbCodeText = value;
                // Assigning the text rebuilds the TextBlock inlines right away, so every
                // assignment redraws the help, including one with the same text.
                this.UpdateBBCodeText();
                NotifyPropertyChanged("BBCodeText");
            }
        }

        /// <summary>
        /// stores the total number of overloads
        /// </summary>
        private int totalNumber = 0;

        /// <summary>
        /// Gets the total number of overloads for the item
        /// </summary>
        public int TotalNumber
        {
            get
            {
                return this.totalNumber;
            }

            private set
            {
                // The previous and next controls are hidden unless there are at least two
                // overloads, since stepping through zero or one has nothing to show.
                if (value < 2)
                {
                    UI_ControlGrid.Visibility = Visibility.Collapsed;
                }
                else
                {
                    UI_ControlGrid.Visibility = Visibility.Visible;
                }

                this.totalNumber = value;
                // IndexText depends on TotalNumber, so both notifications are raised here too.
                NotifyPropertyChanged("CurrentIndex");
                NotifyPropertyChanged("IndexText");
            }
        }

        /// <summary>
        /// The DependencyProperty for initializing the help.
        /// </summary>
        public static readonly DependencyProperty VSenseHelpDataProperty =
            DependencyProperty.Register(
            "VSenseHelpData",
            typeof(VSenseData),
            typeof(VSenseHelp),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnVSenseHelpDataChanged));

        /// <summary>
        /// this is the data that contains all our information about what to display
        /// </summary>
        public VSenseData VSenseHelpData
        {
            get
            {
                return (VSenseData)GetValue(VSenseHelpDataProperty);
            }

            set
            {
                SetValue(VSenseHelpDataProperty, value);
            }
        }

        /// <summary>
        /// called when active VSense Help Data changes
        /// </summary>
        /// <param name="d">the item that changed</param>
        /// <param name="e">the event args</param>
        private static void OnVSenseHelpDataChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            VSenseHelp help = d as VSenseHelp;
            // Cleared data leaves the help as it is, since there is nothing to count or draw.
            if (help != null && help.VSenseHelpData != null)
            {
                // The overload count is taken from the return-value array, else from the first
                // parameter's types, not from the parameter count; every parameter's
                // ParameterDataTypes is indexed with the same CurrentIndex, so the arrays are
                // expected to have matching lengths. With neither there is one overload.
                if (help.VSenseHelpData.ReturnValue != null)
                {
                    help.TotalNumber = help.VSenseHelpData.ReturnValue.Length;
                }
                else if (help.VSenseHelpData.Parameters != null && help.VSenseHelpData.Parameters.Count > 0)
                {
                    help.TotalNumber = help.VSenseHelpData.Parameters[0].ParameterDataTypes.Length;
                }
                else
                {
                    help.TotalNumber = 1;
                }

                // Setting CurrentIndex runs UpdateText, so new data is always redrawn from the
                // first overload; this runs after TotalNumber so the index label shows the new
                // total.
                help.CurrentIndex = 0;
            }
        }

        /// <summary>
        /// The DependencyProperty for the index of the active parameter.
        /// </summary>
        public static readonly DependencyProperty ActiveParameterIndexProperty =
            DependencyProperty.Register(
            "ActiveParameterIndex",
            typeof(int),
            typeof(VSenseHelp),
            new FrameworkPropertyMetadata(-1, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnActiveParameterIndexChanged));

        /// <summary>
        /// Gets or sets the index of the active parameter
        /// </summary>
        public int ActiveParameterIndex
        {
            get
            {
                return (int)GetValue(ActiveParameterIndexProperty);
            }

            set
            {
                SetValue(ActiveParameterIndexProperty, value);
            }
        }


        /// <summary>
        /// called when the active parameter index changes
        /// </summary>
        /// <param name="d">the item that changed</param>
        /// <param name="e">the event args</param>
        private static void OnActiveParameterIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            VSenseHelp help = d as VSenseHelp;
            if (help != null)
            {
                if (help.VSenseHelpData != null)
                {
                    // The help is redrawn only when data is present, because UpdateText reads
                    // VSenseHelpData without a null check; the default index of -1 highlights no
                    // parameter.
                    help.UpdateText();
                }
            }
        }

        /// <summary>
        /// initializes the vsense help
        /// </summary>
        public VSenseHelp()
        {
            InitializeComponent();
            // The DataContext is set on the grid, not the control itself, so the IndexText binding
            // resolves against this control, and a DataContext set on the control from outside is
            // left untouched.
            UI_Grid.DataContext = this;
        }

        /// <summary>
        /// Event that is fired when a property on this class changes
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        ///wraper around the propery changed event - Invokes PropertyChanged if its not null
        /// </summary>
        /// <param name="info">the name of the property that changed</param>
        private void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        /// <summary>
        /// handles the previous button getting clicked
        /// </summary>
        /// <param name="sender">who sent the event</param>
        /// <param name="e">mouse button down event</param>
        private void PreviousMatch(object sender, MouseButtonEventArgs e)
        {
            this.UpdateCurrentIndex(-1);
            // The event is marked handled so the click does not travel on to the surrounding
            // editor.
            e.Handled = true;
        }

        /// <summary>
        /// handles next part of the vsense
        /// </summary>
        /// <param name="sender">who sent it</param>
        /// <param name="e">button down args</param>
        private void NextMatch(object sender, MouseButtonEventArgs e)
        {
            this.UpdateCurrentIndex(1);
            e.Handled = true;
        }

        /// <summary>
        /// updates the display text
        /// </summary>
        private void UpdateBBCodeText()
        {
            UI_BBCode.Inlines.Clear();
            BBCodeVisualizer.AddBBCodeFormattedText(this.UI_BBCode, this.BBCodeText);
        }

        /// <summary>
        /// converts the data type into a string
        /// </summary>
        /// <param name="dataType">the type to convert</param>
        /// <returns>a string</returns>
        private string GetPrettyDataType(string dataType)
        {
            // This keeps the text after the last dot and before the first "Value"; for example
            // "X.Y.DoubleValue" gives "Double". A type name without "Value" makes IndexOf return
            // -1, and Substring then throws.
            string type = dataType.Substring(dataType.LastIndexOf(".") + 1);
            return type.Substring(0, type.IndexOf("Value"));
        }

        /// <summary>
        /// handles the task of updating our textbox display based on the data and current index
        /// </summary>
        private void UpdateText()
        {
            #region full name - name

            string name = this.VSenseHelpData.Name;

            #endregion

            #region description of selected item

            string description = this.VSenseHelpData.Description;

            #endregion

            #region description of selected parameter

            string parameterDescription = string.Empty;

            #endregion

            #region return type

            string returnType = string.Empty;

            #endregion

            #region list of types of currently selected parameters

            string parameters = string.Empty;

            #endregion

            #region construct parameter list (with types of the parameter the user hovers over listed in brackets)

            if (VSenseHelpData.Parameters != null)
            {
                int count = this.VSenseHelpData.Parameters.Count;
                string[] strings = new string[count];
                for (int parameterIndex = 0; parameterIndex < count; parameterIndex++)
                {
                    // Only the parameter at ActiveParameterIndex is shown in bold with a coloured
                    // type, and only its description is added below the signature.
                    if (parameterIndex == ActiveParameterIndex)
                    {
                        string activeDescription = VSenseHelpData.Parameters[parameterIndex].Description;
                        if (string.IsNullOrEmpty(activeDescription))
                        {
                            // An empty description is replaced by a localized placeholder, so the
                            // active parameter always gets a description line.
                            activeDescription = this.ResXResourceManager[ResXKeys.NoDescriptionAvailableVSense];
                        }

                        strings[parameterIndex] =
                             string.Format(
                                CultureInfo.InvariantCulture,
                                "<b>{1} {0}</b>",
                                VSenseHelpData.Parameters[parameterIndex].Name,
                                ColorDataType(
                                    GetPrettyDataType(VSenseHelpData.Parameters[parameterIndex].ParameterDataTypes[this.CurrentIndex].GetType().ToString()),
                                    VSenseHelpData.Parameters[parameterIndex].ParameterDataTypes[this.CurrentIndex].Type));

                        parameterDescription =
                            string.Format(
                                CultureInfo.InvariantCulture,
                                "<i> {0}:</i> {1}",
                                VSenseHelpData.Parameters[parameterIndex].Name,
                                activeDescription);
                    }
                    else
                    {
                        strings[parameterIndex] = string.Format(
                            CultureInfo.InvariantCulture,
                            "{1} {0}",
                            VSenseHelpData.Parameters[parameterIndex].Name,
                            GetPrettyDataType(VSenseHelpData.Parameters[parameterIndex].ParameterDataTypes[this.CurrentIndex].GetType().ToString()));
                    }
                }

                parameters = string.Join(", ", strings);
            }

            #endregion

            #region set up parameter return value list (return value of this parameter, and types as need)

            // With no return values the return type stays empty, and the signature then begins
            // with a space.
            if (VSenseHelpData.ReturnValue != null && VSenseHelpData.ReturnValue.Length > 0)
            {
                returnType = ColorDataType(
                    GetPrettyDataType(VSenseHelpData.ReturnValue[CurrentIndex].GetType().ToString()),
                    VSenseHelpData.ReturnValue[CurrentIndex].Type);
            }

            #endregion

            #region construct the text string

            string text;
            // Variables and channel references are shown by name only; any other identifier gets
            // the full signature of the form "returnType name(params)".
            switch (VSenseHelpData.Identifier)
            {
                case Op.Variable:
                case Op.InputVariable:
                case Op.LocalVariable:
                case Op.ReturnVariable:
                case Op.ChannelReference:
                    text = name;
                    break;
                case Op.Method:
                case Op.Unidentified:
                default:
                    text = returnType + " " + name + "(" + parameters + ")";
                    break;
            }

            if (!string.IsNullOrEmpty(description))
            {
                text = text + "\n" + description;
            }

            if (!string.IsNullOrEmpty(parameterDescription))
            {
                text = text + "\n" + parameterDescription;
            }

            this.BBCodeText = text;

            #endregion
        }

        /// <summary>
        /// Adds bbcode colors via DataType
        /// </summary>
        /// <param name="text">The DataType as a string</param>
        /// <param name="value">The DataType</param>
        /// <returns>A colorized (bbcode) string</returns>
        private string ColorDataType(string text, DataType value)
        {
            string color = string.Empty;
            switch (value)
            {
                case DataType.Clust:
                    color = "DarkGreen";
                    break;
                case DataType.String:
                    color = "DarkOrange";
                    break;
                case DataType.None:
                    color = "Gray";
                    break;
                default:
                    color = "Blue";
                    break;
            }

            return string.
                   Format(
                   CultureInfo.InvariantCulture,
                   "<color:{0}>{1}</color>",
                   color,
                   text);
        }

        /// <summary>
        /// updates the current index
        /// </summary>
        /// <param name="number">negative for number to decrement, positive for number to increment  </param>
        private void UpdateCurrentIndex(int number)
        {
            // This only prints a debug message; the step is still applied afterwards.
            if (Math.Abs(number) >= this.TotalNumber)
            {
                Debugging.Print2Screen("step width can't be wider than the max number");
            }

            this.CurrentIndex += number;
            // The index wraps around at both ends. With three overloads, stepping back from 0
            // gives 3 + (-1) = 2, and stepping forward from 2 gives 3 - 3 = 0. Each assignment
            // here sets CurrentIndex, which redraws the help text.
            if (this.CurrentIndex < 0)
            {
                this.CurrentIndex = this.TotalNumber + this.CurrentIndex;
            }
            else if (this.CurrentIndex >= this.TotalNumber)
            {
                this.CurrentIndex -= this.TotalNumber;
            }
        }
    }
}
