using System;
using System.IO;
using System.Windows;
using System.Linq;

namespace NationalInstruments.VeriStand.CommonUI
{
	/// <summary>
	/// Generic MessageDialog which can show to up a three button style dialog
	/// </summary>
    public class MessageDialog
    {
        /// <summary>
        /// Fixed English text for exception dialogs; used as the title whenever no title is passed.
        /// </summary>
        const string KExceptionMainText = "An error occurred:";
        const string KExceptionWindowTitle = "An error occurred";

        /// <summary>
        /// Creates a new message dialog of a given type
        /// Make a change to the dialog by setting the appropriate properties on this object
        /// and the dialog will update itself
        /// </summary>
        public MessageDialog()
        {
            this.MainText = string.Empty;
            this.DetailsText = string.Empty;
            this.IconType = IconTypeEnum.Warning;
            // Default title is the application domain name without extension, for example
            // "Workbench.exe" becomes "Workbench".
            this.WindowTitle = Path.GetFileNameWithoutExtension(AppDomain.CurrentDomain.FriendlyName);
        }

        /// <summary>
        /// The bold header text before the break.
        /// </summary>
        public string MainText { get; set; }

        /// <summary>
        /// The farther text that wont display until the break.
        /// </summary>
        public string DetailsText { get; set; }

        /// <summary>
        /// Setting the iconType shows up icon in the upper left
        /// </summary>
        public IconTypeEnum IconType { get; set; }

        /// <summary>
        /// Display text of the dialog
        /// </summary>
        public string WindowTitle { get; set; }

        /// <summary>
        /// Shows a message box with a certain number of built in buttons (1,2,3), with the window attached to
        /// the given window. This will be set to modal (meaning it will disable everything else)
        /// </summary>
        /// <param name="numButtons">The number of buttons that the dialog will have</param>
        /// <param name="owner">The window to which this message box will associate as it's owner</param>
        /// <returns>an int describing the button that the user used</returns>
        public MsgDialogResults Show(int numButtons, Window owner)
        {
            MsgDialog DialogWindow = new MsgDialog()
            {
                MainText = this.MainText,
                DetailText = this.DetailsText,
                IconType = this.IconType
            };
            // A null owner leaves the dialog unowned and centered by the window defaults.
            if (owner != null)
            {
                try
                {
                    // Setting the owner throws when that window is closing; the dialog is then
                    // shown without an owner.
                    DialogWindow.Owner = owner;
                }
                catch (System.InvalidOperationException)
                {
                    //suppress this exception that happens when opening it up during a window closing operation
                }
            }

            // The count is clamped to 1..3 by SetButtons.
            DialogWindow.SetButtons(numButtons);
            DialogWindow.WindowTitle = WindowTitle;
            DialogWindow.ShowDialog();

            // Stays Close when the dialog is dismissed by Escape or the title bar close button.
            return DialogWindow.Selection;
        }

        /// <summary>
        /// Shows a message box with a certain number of built in buttons (1,2,3). This will be set to
        /// modal (meaning it will disable everything else)
        /// </summary>
        /// <param name="numButtons">The number of buttons that the dialog will have</param>
        /// <returns>an int describing the button that the user used</returns>
        public MsgDialogResults Show(int numButtons)
        {
            //originally it had no "owner", we need to set it to the main window
            //otherwise the window will lose focus when VeriStand is deploying or idle
            return this.Show(numButtons, MessageDialog.GetCurrentActiveWindow());
        }

        /// <summary>
        /// Shows a message box with a the designated string in the buttons. This will be set to modal and will be attached to
        /// the given window (meaning it will disable everything else)
        /// </summary>
        /// <param name="buttonStrings">The text to display in the buttons</param>
        /// <param name="owner">The window this windows attached</param>
        /// <returns>an int describing the button that the user used</returns>
        public MsgDialogResults Show(string[] buttonStrings, Window owner)
        {
            MsgDialog DialogWindow = new MsgDialog();
            if (owner != null)
            {
                try
                {
                    DialogWindow.Owner = owner;
                }
                catch (System.InvalidOperationException)
                {
                    //suppress this exception that happens when opening it up during a window closing operation
                }
            }
            DialogWindow.MainText = this.MainText;
            DialogWindow.DetailText = this.DetailsText;
            DialogWindow.IconType = this.IconType;
            // A null array falls back to the three default buttons; an empty array makes
            // SetButtons throw.
            if (buttonStrings != null)
            {
                DialogWindow.SetButtons(buttonStrings);
            }
            else
            {
                DialogWindow.SetButtons(3); //default to three so the user doesn't shoot themselves in the foot
            }
            DialogWindow.WindowTitle = WindowTitle;
            DialogWindow.ShowDialog();

            return DialogWindow.Selection;
        }

        /// <summary>
        /// Shows a message box with a the designated string in the buttons. This will be set to modal
        /// (meaning it will disable everything else)
        /// </summary>
        /// <param name="buttonStrings">The text to display in the buttons</param>
        /// <returns>an int describing the button that the user used</returns>
        public MsgDialogResults Show(string[] buttonStrings)
        {
            //originally it had no "owner", we need to set it to the main window
            //otherwise the window will lose focus when VeriStand is deploying or idle
            return this.Show(buttonStrings, MessageDialog.GetCurrentActiveWindow());
        }

        /// <summary>
        /// Shows a dialog for an exception, requires the exception uses ex.ToString() as it's details text.
        /// </summary>
        /// <param name="e">The exception this dialog is displaying</param>
        /// <param name="windowTitle">The text to display in the window, Pass in the current assembly text if you don't want to specify it</param>
        /// <param name="owner">The window that owns this message box</param>
        public static void ShowException(Exception e, string windowTitle, Window owner)
        {
            MessageDialog exceptionDialog = new MessageDialog();

            // The message sits under the fixed heading after a blank line; the full ToString
            // output with stack trace goes into the details.
            exceptionDialog.MainText = KExceptionMainText + "\n\n" + e.Message;
            exceptionDialog.DetailsText = e.ToString();
            exceptionDialog.IconType = IconTypeEnum.Error;
            if (String.IsNullOrEmpty(windowTitle))
            {
                exceptionDialog.WindowTitle = KExceptionWindowTitle;
            }
            else
            { 
                exceptionDialog.WindowTitle = windowTitle;
            }
            // A single OK button, since the result is ignored.
            exceptionDialog.Show(1, owner);
        }

        /// <summary>
        /// Shows a dialog for an exception, requires the exception uses ex.ToString() as it's details text.
        /// This is modal and owned by the currently active window
        /// </summary>
        /// <param name="e">The exception this dialog is displaying</param>
        /// <param name="windowTitle">The text to display in the window, Pass in the current assembly text if you don't want to specify it</param>
        public static void ShowException(Exception e, string windowTitle)
        {
            //originally it had no "owner", we need to set it to the main window
            //otherwise the window will lose focus when VeriStand is deploying or idle
            ShowException(e, windowTitle, MessageDialog.GetCurrentActiveWindow());
        }

        /// <summary>
        /// Returns the first active window, else the first open window, else null.
        /// </summary>
        private static Window GetCurrentActiveWindow()
        {
            try
            {
                //get any window that is opened and is active
                return (from Window P in Application.Current.Windows
                        where P.IsActive == true
                        select P).First();
            }
            catch
            {
                // First throws when no window is active, and Current is null in a host with no
                // WPF application; both lead here.
                if (Application.Current != null && Application.Current.Windows.Count >= 1)
                {
                    return Application.Current.Windows[0];
                }
                return null;
            }
        }
    }
}
