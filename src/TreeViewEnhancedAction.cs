namespace NationalInstruments.VeriStand.CommonUI
{
    /// <summary>
    /// The actions reported by an enhanced tree view
    /// </summary>
    public enum TreeViewEnhancedAction
    {
        /// <summary>
        /// no action specified
        /// </summary>
        NotSpecified = 0,

        /// <summary>
        /// items were added
        /// </summary>
        ItemsAdded = 1,

        /// <summary>
        /// the left mouse button was pressed
        /// </summary>
        LeftMouseDown = 2,

        /// <summary>
        /// the right mouse button was pressed
        /// </summary>
        RightMouseDown = 3
    }
}
