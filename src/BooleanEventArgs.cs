using System;

namespace NationalInstruments.VeriStand.CommonUI
{
    /// <summary>
    /// Arguments for the boolean property changed event.
    /// </summary>
    public class BooleanEventArgs : EventArgs
    {
        private bool value;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="BooleanEventArgs"/> class.
        /// </summary>
        /// <param name="value">Boolean value that changed.</param>
        public BooleanEventArgs(bool value)
        {
            Value = value;
        }

        /// <summary>
        /// Gets the value of the boolean.
        /// </summary>
        public bool Value
        {
            get { return value; }
            // The value can change after construction, so later handlers see whatever an earlier
            // handler stored.
            set { this.value = value; }
        }
    }
}
