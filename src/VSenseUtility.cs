namespace NationalInstruments.VeriStand.CommonUI
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Contains functinoality that is common between all VSenses
    /// </summary>
    public static class VSenseUtility
    {
        /// <summary>
        /// This is what handles taking the return data from the user and putting it in the text box passed to it
        /// </summary>
        /// <param name="sender">window sending us this</param>
        /// <param name="e">the overwrite indices and added string</param>
        /// <param name="element">the element to write to</param>
        /// <returns>Whether or not to declare the method handled</returns>
        public static bool AddTheVSenseResponseToTheTextBox(object sender, VSenseTokenEventArgs e, TextBox element)
        {
            // When the start and end differ, the text in that range is replaced by the name. For
            // example, with start 4 and end 7, three characters are removed, the name is inserted
            // at 4, and the caret lands just after it.
            if (e.StartIndex >= 0 && e.EndIndex >= 0 && e.StartIndex != e.EndIndex)
            {
                element.Text = element.Text.Remove(e.StartIndex, e.EndIndex - e.StartIndex);
                element.Text = element.Text.Insert(e.StartIndex, e.VSenseData.Name);
                element.SelectionStart = e.StartIndex + e.VSenseData.Name.Length;
            }
            else if (e.StartIndex >= 0)
            {
                // When only a start index is given, the name is inserted after that character, not
                // at it, so the caret goes to start + 1 + the name's length.
                element.Text = element.Text.Insert(e.StartIndex + 1, e.VSenseData.Name);
                element.SelectionStart = e.VSenseData.Name.Length + e.StartIndex + 1;
            }
            else
            {
                // Setting Text puts the caret at the start, so its place is kept beforehand.
                int caretIndex = element.SelectionStart;
                element.Text = element.Text.Insert(caretIndex, e.VSenseData.Name);
                element.SelectionStart = caretIndex + e.VSenseData.Name.Length;
            }

            // This always returns false, so the caller never marks the event as handled.
            return false;
        }

        /// <summary>
        /// Based on the rectangle calculated earlier, we update the position for the vsense so that it will not end up off a screen
        /// </summary>
        /// <param name="relativePosition">rectangle to move via the update</param>
        /// <param name="desiredWidth">The width of the VSense as determined by the desired Width property</param>
        /// <param name="desiredHeight">The height of the VSense as determined by the desired Height property</param>
        /// <param name="absolutePointTopLeft">The top left corner of the rectangle we're showing the VSense data in</param>
        /// <param name="yOffset">The offset underneath the textbox </param>
        /// <returns>A new rectangle in absolute coordinates that is on our monitor completely</returns>
        public static Rect DetermineThePositionOfTheVSense(Rect relativePosition, double desiredWidth, double desiredHeight, Point absolutePointTopLeft, int yOffset)
        {
            bool showHigher = false;
            // A desired width and height must both be positive before the rectangle is resized or
            // checked against the monitor; otherwise it is only moved down by yOffset.
            if (desiredHeight > 0 && desiredWidth > 0)
            {
                //it's all about where you are in terms of your y position and your current height
                relativePosition.Width = desiredWidth;
                relativePosition.Height = desiredHeight;
                Rect monitorSafeArea = UIUtilities.GetOwningMonitorBoundaries(absolutePointTopLeft);
                // The fit test uses the absolute point, but the shift is applied to the relative
                // Y. If the help would run past the monitor bottom, it is placed above the point
                // instead, moving it up by the height plus yOffset.
                if ((absolutePointTopLeft.Y + yOffset + relativePosition.Height) > monitorSafeArea.Bottom)
                {
                    showHigher = true;
                }

                if (showHigher)
                {
                    // we are showing the help top left, but we need it at the top, so we have to subtract the height from the Y position
                    relativePosition.Y -= (relativePosition.Height + yOffset);
                }
                else 
                {
                    relativePosition.Y += yOffset;
                }
            }
            else
            {
                relativePosition.Y += yOffset;
            }

            return relativePosition;
        }
    }
}
