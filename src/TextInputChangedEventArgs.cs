using System;

namespace NationalInstruments.VeriStand.CommonUI
{
    /// <summary>
    /// Arguments for the changed text of a search input.
    /// </summary>
    public class TextInputChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TextInputChangedEventArgs"/> class.
        /// </summary>
        /// <param name="newKeyword">The keyword after the change.</param>
        /// <param name="oldKeyword">The keyword before the change.</param>
        public TextInputChangedEventArgs(string newKeyword, string oldKeyword)
        {
            this.NewKeyword = newKeyword;
            this.OldKeyword = oldKeyword;
        }

        /// <summary>
        /// Gets the keyword after the change.
        /// </summary>
        public string NewKeyword { get; private set; }

        /// <summary>
        /// Gets the keyword before the change.
        /// </summary>
        public string OldKeyword { get; private set; }
    }
}
