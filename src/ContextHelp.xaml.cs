using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.XPath;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using NationalInstruments.VeriStand.ResXResourceManager;
using NationalInstruments.VeriStand.Internal;

namespace NationalInstruments.VeriStand.CommonUI
{
    /// <summary>
    /// A control for displaying Context Help for the UI user controls
    /// </summary>
    /// <remarks>A UI element will be registered to ContextHelp with the "AttachToContextHelp" dependency property changed (to True or False)</remarks>
    public partial class ContextHelp : System.Windows.Controls.UserControl
    {
        #region Constant Variables

        //Chm file info
        private static string _kDefaultHelpPage = "using_stimulus_profile_editor.html";
        /// <summary>
        /// Built once, when the type is first used, by appending the relative help path to the
        /// installation directory. Later changes to that directory are not picked up.
        /// </summary>
        private static string _kChmFile = DirectoryUtilities.InstallationDirectory + @"\Help\veristand.chm";
       
        #endregion Constant Variables

        #region Dependency Properties

        /// <summary>
        /// Dependency property for the text displayed in the ContextHelp
        /// </summary>
        public static readonly DependencyProperty ContextHelpTextProperty = DependencyProperty.Register("ContextHelpText", typeof(string), typeof(ContextHelp),
                new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// Attached property that registers (True) or unregisters (False) an element for Context Help
        /// </summary>
        public static readonly DependencyProperty AttachToContextHelpProperty = DependencyProperty.RegisterAttached("AttachToContextHelp", typeof(bool), typeof(ContextHelp),
                new UIPropertyMetadata(false, AttachToContextHelpChanged));

        #endregion Dependency Properties

        #region Properties

        /// <summary>
        /// GetAttachToContextHelp
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static bool GetAttachToContextHelp(DependencyObject obj)
        {
            // Throws if the value stored for this property is not a bool, which the registration
            // above only allows as the default false or a set value.
            return (bool)obj.GetValue(AttachToContextHelpProperty);
        }

        /// <summary>
        /// Sets AttachToContextHelp
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="value"></param>
        public static void SetAttachToContextHelp(DependencyObject obj, bool value)
        {
            obj.SetValue(AttachToContextHelpProperty, value);
        }

        /// <summary>
        /// ContextHelp Text - text displayed in ContextHelp User Control
        /// </summary>
        public string ContextHelpText
        {
            get { return (string)GetValue(ContextHelpTextProperty); }
            set { SetValue(ContextHelpTextProperty, value); }
        }

        /// <summary>
        /// Show Help Text - Indicates that more information is available
        /// </summary>
        public static string ShowHelpText
        {
            get
            {
                return resXResourceManager[Internal.ResXKeys.ContextHelpShowHelpText];
            }
        }
        
        #endregion Properties

        #region Initialization

        /// <summary>
        /// ContextHelpChangedEventHandler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public delegate void ContextHelpChangedEventHandler(object sender, ContextHelpObjectChangedEventArgs e);

        /// <summary>
        /// Occurs when a registered user control's MouseEnter event occurs
        /// </summary>
        public static event ContextHelpChangedEventHandler ContextHelpRequested;

        /// <summary>
        /// Instance
        /// </summary>
        public static ContextHelp Instance
        {
            // The constructor is private, so this getter is the only place an instance is made.
            // The first call builds the control, its timer and the shared resource manager.
            get
            {
                if (contextHelpInstance == null)
                    contextHelpInstance = new ContextHelp();

                return contextHelpInstance;
            }
        }
                
        /// <summary>
        /// ContextHelp
        /// </summary>
        private ContextHelp()
        {
            // InitializeComponent must run first, because UI_Stack and UI_ShowHelpText used below
            // are created by it. InitializeTimer replaces the static timer from the field
            // initializer and attaches this instance's tick handler to it.
            InitializeComponent();
            InitializeTimer();

            //setup the ResX Resource Manager
            List<ResXFileInfo> resXFileInfoList = ResXResourceManagerUtility.GetAllAssociatedFilesFromFileNamePattern(UIUtilities.ResX_Directory, "Static_ContextHelp*", true, false);
            // The resource manager gets every file matching the pattern plus this one extra entry.
            resXFileInfoList.Add(new ResXFileInfo("ContextHelp_Stimulus Profile Editor UI", true));
            // Stored in a static field, so every lookup from any caller goes through this manager.
            // It must be set before ShowHelpText is read below.
            resXResourceManager = UIUtilities.CreateResXResourceManager(resXFileInfoList, true);

            //bind the data for the Show_HelpText and ContextHelp for UI.
            UI_Stack.DataContext = this;
            UI_ShowHelpText.Text = ShowHelpText;
        }

        /// <summary>
        /// Registers or unregisters UI elements according to the dependency property AttachToContextHelp.
        /// </summary>
        /// <param name="d">dependency object</param>
        /// <param name="e">parameters of the dependency object</param>
        static private void AttachToContextHelpChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only FrameworkElements can be registered. Setting the attached property on any other
            // DependencyObject throws, whether the new value is true or false.
            FrameworkElement frameworkElement = d as FrameworkElement;
            if (frameworkElement != null)
            {
                // The callback runs only when the value actually changes. Setting false on an
                // element that was never set to true does not unregister anything.
                bool isAttached = (bool)e.NewValue;

                if (isAttached)
                {
                    RegisterUIElement(frameworkElement);
                }
                else
                {
                    UnRegisterUIElement(frameworkElement);
                }

            }
            else
            {
                throw new Exception(string.Format(@"The requested registration to the Context Help for this element failed: {0}", d.GetType()));
            }

        }

        /// <summary>
        /// Changes the ContextHelpText to the UIElement's description value when the mouse enters
        /// </summary>
        /// <remarks>Invokes the enter event, launches a Timer to populate the ContextHelp; a user has to hover over the element for a certain time to populate the ConextHelp Text</remarks>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void ContextHelpMouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Records the UID and element of the last element entered. The tick runs on the same
            // dispatcher thread, so it cannot run before both assignments finish.
            StartTimer((sender as System.Windows.UIElement).Uid);
            element = (System.Windows.UIElement)sender;
        }

        /// <summary>
        /// Stops Timer
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <remarks>Invokes the Exit event, calls function to stop the timer</remarks>
        public static void ContextHelpMouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Cancels only a pending tick. Help text already shown stays until another element has
            // been hovered for a full interval.
            StopTimer();
        }

        /// <summary>
        /// Unregisters a UIElement from handling the basic operations of the Context Help
        /// </summary>
        /// <param name="uiElement">a UIElement, for example: UserControl, Window</param>
        public static void UnRegisterUIElement(UIElement uiElement)
        {
            // Removing a handler that was never added does nothing, so unregistering an element
            // that is not registered is harmless.
            uiElement.MouseEnter -= ContextHelpMouseEnter;
            uiElement.MouseLeave -= ContextHelpMouseLeave;
        }

        /// <summary>
        /// Registers a UIElement to have its description shown in the ContextHelp 
        /// </summary>
        /// <param name="uiElement">must not have null UID (Identifier)</param>
        public static void RegisterUIElement(UIElement uiElement)
        {
            // Registering the same element twice adds the handlers twice, and it must then be
            // unregistered twice to detach completely.
            uiElement.MouseEnter += ContextHelpMouseEnter;
            uiElement.MouseLeave += ContextHelpMouseLeave;

            string desc;
            elementUID = QualifyUIDAndDescription(uiElement, out desc);
        }

        #endregion Initialization

        #region DispatchTimer handling

        #region Private Variables

        /// <summary>
        /// Shared by every caller: elementUID and element always describe the last element the
        /// mouse entered.
        /// </summary>
        static string elementUID = string.Empty;
        static UIElement element = null;
        /// <summary>
        /// timer used for "hover" time over an UI element (control)
        /// </summary>
        private static DispatcherTimer timer = new DispatcherTimer();
        private static ResXResourceManager.ResXResourceManager resXResourceManager = null;
        private static ContextHelp contextHelpInstance;
        private static UIElement contextHelpPopulatedElement;
        #endregion Private Variables

        /// <summary>
        /// starts the DispatchTimer required for populating the contexthelp only when the mouse hovers over the element for several seconds
        /// </summary>
        /// <param name="uid">a uid in the list of uid's to provide context help for</param>
        public static void StartTimer(string uid)
        {
            elementUID = uid;
            timer.Start();
        }

        /// <summary>
        /// stops the DispatchTimer required for populating the contexthelp only when the mouse hovers over the element for several seconds
        /// </summary>
        public static void StopTimer()
        {
            timer.Stop();
        }

        #endregion DispatchTimer handling

        #region Register/Unregister

        /// <summary>
        /// Registers several UI element for Context Help
        /// </summary>
        /// <param name="elements"></param>
        public void RegisterUIElement(IEnumerable<UIElement> elements)
        {
            foreach (var element in elements)
            {
                RegisterUIElement(element);
            }
        }

        /// <summary>
        /// Unregisters several UI elements for Context Help
        /// </summary>
        /// <param name="elements"></param>
        public void UnRegisterUIElement(System.Collections.Generic.List<UIElement> elements)
        {
            foreach (var element in elements)
            {
                UnRegisterUIElement(element);
            }
        }

        #endregion Register/Unregister

        #region Timer

        /// <summary>
        /// Adds the timer to Context help for delay when populating Context Help. Enables the user to move freely around the application without populating the Context Help.  
        /// Populates generic Context Help Text if no text is found for the element.
        /// </summary>
        public void InitializeTimer()
        {
            // One second of hovering is needed before the help changes. Moving across elements
            // faster than that never updates the text.
            timer = new DispatcherTimer();
            timer.Tick += new EventHandler(Timer_Elapsed);
            timer.Interval = new TimeSpan(0,0,1);
        }

        /// <summary>
        /// Timer elapsed reached, check if context help was activated for the element, if not, then populate it with default help
        /// </summary>
        /// <remarks>Invokes the populating of the text if the event is unhandled.
        /// <br/>Also, stops the Timer</remarks>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Timer_Elapsed(object sender, EventArgs e)
        {
            // If anything subscribes to ContextHelpRequested, the default content is skipped
            // entirely, and the subscriber must set the text itself. Stopping the timer makes each
            // hover produce one update.
            if (!OnContextHelpRequested(element))
                PopulateContextHelpWithDefaultContent(); //no external context help provided 
            timer.Stop();
            contextHelpPopulatedElement = element;
        }
        
        #endregion Timer
        
        #region Customization
        
        /// <summary>
        /// Populates the ContextHelpText with default UID Text. Attempts to find description from the resx file, based on the UID.
        /// Otherwise, attempts to extract data from the element's context help data.
        /// </summary>
        public void PopulateContextHelpWithDefaultContent()
        {
            // Builds the text from the resource description for the UID, followed by the element's
            // own documentation. For description "A" and documentation "B" the result is "A", a
            // blank line, the header, then "B" on the next line.
            string documentation =  string.Empty;
            string contextHelpDesc = string.Empty;

            //In case of a Resource Manager, attempt to find resource info based on the UID
            elementUID = QualifyUIDAndDescription(element, out documentation);

            if (resXResourceManager != null)
            {
                if (resXResourceManager.DoesKeyExist(elementUID))
                {
                    contextHelpDesc = resXResourceManager[elementUID];
                }
                else if (SPEOptions.Instance.ShowInternalProperties && !resXResourceManager.DoesKeyExist(elementUID) && !string.IsNullOrEmpty(elementUID))
                {
                    //if the key was not found, suggest that the UID is returned along with an unknown key message in red.
                    contextHelpDesc = @"<color:#FF0000>" + string.Format(resXResourceManager[Internal.ResXKeys.ContextHelpNotFound] + "</color>",elementUID );
                }
                
                //Add the documentation header when documentation is available for the element.
                if (!string.IsNullOrEmpty(documentation))
                {
                    // A blank line separates the header from a preceding description. With no
                    // description, the header starts the text.
                    if (!string.IsNullOrEmpty(contextHelpDesc))
                    {
                        documentation = Environment.NewLine + Environment.NewLine + resXResourceManager[Internal.ResXKeys.UserDocumentationHeader] + Environment.NewLine + documentation;
                    }
                    else
                    {
                        documentation = resXResourceManager[Internal.ResXKeys.UserDocumentationHeader] + Environment.NewLine + documentation;
                    }

                }
                // The text is assigned even when empty, so an element with no help clears what was
                // shown before.
                if (SPEOptions.Instance.ShowInternalProperties && string.IsNullOrEmpty(contextHelpDesc) && string.IsNullOrEmpty(documentation))
                {
                    ContextHelpText = "<color:#FF0000>The element doesn't have a UID</color>";
                }
                else
                {
                    ContextHelpText = contextHelpDesc + documentation;   
                }
            }
            else
            {
                // Reached only when the resource manager is null.
                ContextHelpText = "<color:#FF0000>Resource Manager is not activated for the Context Help</color>";
            }
        }

        /// <summary>
        /// Populates the ContextHelp with a custom text
        /// </summary>
        /// <param name="text"></param>
        public void PopulateContextHelpWithCustomContent(string text)
        {
            // Null or empty text is ignored and the current text stays. To clear it, set
            // ContextHelpText directly.
            if (!string.IsNullOrEmpty(text))
                ContextHelpText = text;
        }
        
        #endregion Customization

        #region Description

        /// <summary>
        /// Returns the UID of the UIElement, or of the context help data found in its visual tree
        /// </summary>
        /// <param name="uiElement">UIElement to extract UID and Description from (via IContextHelpData)</param>
        /// <param name="description">Description provided by the element's context help data</param>
        /// <returns>The UID, if one is found</returns>
        public static string QualifyUIDAndDescription(System.Windows.UIElement uiElement, out string description)
        {
            // Always assigned, so callers receive an empty description when no context-help data
            // is used.
            description = string.Empty;

            if (uiElement != null)
            {
                // The element's own Uid wins. In that case the description stays empty even if its
                // visual tree holds context-help data.
                if (!string.IsNullOrEmpty(uiElement.Uid))
                {
                    return uiElement.Uid; 
                }
                else
                {
                    IContextHelpData tip = null;
                    VisualTreeHelperUtil.IdentifyObjectOfSpecificType<IContextHelpData>(uiElement, ref tip);

                    if (tip != null)
                    {
                        description = tip.Description;
                        return tip.Uid; 
                    }
                }
            }


            return string.Empty;
        }


        #endregion Description

        #region EventManipulation

        /// <summary>
        /// OnContextHelpRequested
        /// </summary>
        /// <param name="item">item for Contect Help</param>
        public static bool OnContextHelpRequested(object item)
        {
            // Returns true whenever at least one handler is subscribed, whether or not a handler
            // changes the text. The sender is the shared instance, and the element travels in the
            // event arguments.
            if (ContextHelpRequested != null)
            {
                ContextHelpRequested(ContextHelp.Instance, new ContextHelpObjectChangedEventArgs(item));
                return true;
            }

            return false;
        }

        /// <summary>
        /// Opens the default help page of the help file.
        /// </summary>
        /// <param name="sender">The source of the help event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.ExecutedRoutedEventArgs"/> instance containing 
        /// event data.</param>
        private void HelpCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Always opens the same default topic, whichever element is hovered or focused.
            System.Windows.Forms.Help.ShowHelp(null, _kChmFile, _kDefaultHelpPage);
            // Marks the Help command handled so outer command bindings do not also respond to it.
            e.Handled = true;
        }

        #endregion EventManipulation

    }
}
