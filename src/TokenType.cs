namespace NationalInstruments.VeriStand.CommonUI
{
    /// <summary>
    /// The kinds of tokens found in a text
    /// </summary>
    public enum TokenType
    {
        /// <summary>
        /// the token is not identified
        /// </summary>
        Unidentified = 0,

        /// <summary>
        /// a method or a variable
        /// </summary>
        Method_Variable = 1,

        /// <summary>
        /// a parameter
        /// </summary>
        Parameter = 2
    }
}
