namespace NationalInstruments.VeriStand.CommonUI
{
    using System;

    /// <summary>
    /// This is the event args class. This lightly packages the vsense data and the overwrite indices.
    /// </summary>
    public class VSenseTokenEventArgs : EventArgs
    {
        /// <summary>
        /// The start index of the text to overwrite
        /// </summary>
        private int overwriteStartIndex;

        /// <summary>
        /// The end index of the text to overwrite
        /// </summary>
        private int overwriteEndIndex;

        /// <summary>
        /// any data we want to hold on to
        /// </summary>
        private VSenseData vSenseData;

        /// <summary>
        /// data member for passing on any information about the current active parameter to the caller - default is -1
        /// </summary>
        private int activeParameter;

        /// <summary>
        /// Initializes a new instance of the <see cref="VSenseTokenEventArgs"/> class.
        /// </summary>
        /// <param name="vSenseData">The VSense data to be wrapped up</param>
        /// <param name="startIndex">The start token</param>
        /// <param name="endIndex">The end token</param>
        /// <param name="activeParameter">The active parameter.</param>
        public VSenseTokenEventArgs(
            VSenseData vSenseData,
            int startIndex,
            int endIndex,
            int activeParameter)
            : base()
        {
            // Both indices default to -1 through the shorter constructors, meaning "no overwrite
            // range"; VSenseUtility then inserts the text at the caret.
            this.vSenseData = vSenseData;
            this.overwriteStartIndex = startIndex;
            this.overwriteEndIndex = endIndex;
            this.activeParameter = activeParameter;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VSenseTokenEventArgs"/> class.
        /// </summary>
        /// <param name="vSenseData">The VSense data to be wrapped up</param>
        public VSenseTokenEventArgs(VSenseData vSenseData)
            : this(vSenseData, -1, -1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VSenseTokenEventArgs"/> class.
        /// </summary>
        /// <param name="vSenseData">The VSense data to be wrapped up</param>
        /// <param name="startIndex">The start token</param>
        /// <param name="endIndex">The end token</param>
        public VSenseTokenEventArgs(
            VSenseData vSenseData,
            int startIndex,
            int endIndex)
            : this(vSenseData, startIndex, endIndex, -1)
        {
        }

        /// <summary>
        /// Gets the VSense data
        /// </summary>
        public VSenseData VSenseData
        {
            get
            {
                return this.vSenseData;
            }
        }

        /// <summary>
        /// Gets the start index
        /// </summary>
        public int StartIndex
        {
            get
            {
                return this.overwriteStartIndex;
            }
        }

        /// <summary>
        /// Gets the end index
        /// </summary>
        public int EndIndex
        {
            get
            {
                return this.overwriteEndIndex;
            }
        }
    }
}
