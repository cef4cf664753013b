namespace NationalInstruments.VeriStand.CommonUI
{
    /// <summary>
    /// The BBCodes that can be recognized in a text
    /// </summary>
    public enum BBCode
    {
        /// <summary>
        /// no bbcode
        /// </summary>
        none = 0,

        /// <summary>
        /// italic text
        /// </summary>
        i = 1,

        /// <summary>
        /// underlined text
        /// </summary>
        u = 2,

        /// <summary>
        /// bold text
        /// </summary>
        b = 3,

        /// <summary>
        /// a link
        /// </summary>
        url = 4,

        /// <summary>
        /// colored text
        /// </summary>
        color = 5,

        /// <summary>
        /// a font size
        /// </summary>
        fontsize = 6,

        /// <summary>
        /// a font family
        /// </summary>
        fontfamily = 7,

        /// <summary>
        /// a line break
        /// </summary>
        br = 8
    }
}
