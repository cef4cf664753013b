namespace NationalInstruments.VeriStand.CommonUI
{
    using System;

    /// <summary>
    /// This is the event args class. It packages whether to show the vsense, the cursor index and the desired size.
    /// </summary>
    public class VSenseVisibilityEventArgs : EventArgs
    {
        /// <summary>
        /// whether or not to show the data
        /// </summary>
        private bool showVSense;

        /// <summary>
        /// the selection index to show
        /// </summary>
        private int index;

        /// <summary>
        /// the height
        /// </summary>
        private double desiredHeight;

        /// <summary>
        /// the width
        /// </summary>
        private double desiredWidth;

        /// <summary>
        /// Initializes a new instance of the <see cref="VSenseVisibilityEventArgs"/> class.
        /// </summary>
        /// <param name="showVSense">whether or not to show the data</param>
        /// <param name="index">the selection index to show</param>
        /// <param name="desiredHeight">the height</param>
        /// <param name="desiredWidth">the width</param>
        public VSenseVisibilityEventArgs(bool showVSense, int index, double desiredHeight, double desiredWidth)
            : base()
        {
            this.showVSense = showVSense;
            this.desiredHeight = desiredHeight;
            this.desiredWidth = desiredWidth;
            this.index = index;
        }

        /// <summary>
        /// Gets or sets a value indicating whether to ShowVSense.
        /// </summary>
        public bool ShowVSense
        {
            get
            {
                return this.showVSense;
            }

            set
            {
                this.showVSense = value;
                // Hiding the help also clears the cursor index to -1, so a later reader does not
                // act on a position left over from when it was shown.
                if (value == false)
                {
                    this.index = -1;
                }
            }
        }

        /// <summary>
        /// Gets or sets the selection index
        /// </summary>
        public int CursorIndex
        {
            get
            {
                return this.index;
            }

            set
            {
                this.index = value;
            }
        }

        /// <summary>
        /// Gets or sets the desired height
        /// </summary>
        public double DesiredHeight
        {
            get
            {
                return this.desiredHeight;
            }

            set
            {
                this.desiredHeight = value;
            }
        }

        /// <summary>
        /// Gets or sets the desired width
        /// </summary>
        public double DesiredWidth
        {
            get
            {
                return this.desiredWidth;
            }

            set
            {
                this.desiredWidth = value;
            }
        }
    }
}
