namespace NationalInstruments.VeriStand.CommonUI
{
    /// <summary>
    /// Different message dialog results the user can click that we should handle
    /// </summary>
    public enum MsgDialogResults
    {
        /// <summary>
        /// The leftmost button was clicked
        /// </summary>
        Left,

        /// <summary>
        /// the middle button was selected
        /// </summary>
        Middle,

        /// <summary>
        /// The rightmost button was clicked
        /// </summary>
        Right,

        /// <summary>
        /// the user closed the form without selecting anything
        /// </summary>
        Close
    }
}
