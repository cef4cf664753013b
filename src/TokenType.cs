namespace NationalInstruments.VeriStand.CommonUI
{
    /// <summary>
    /// The kinds of tokens found in a text
    /// </summary>
    public enum TokenType
    {
        /// <summary>
        /// Any token the drop-down does not complete. It is also the type given by the single-text
        /// constructor.
        /// </summary>
        Unidentified = 0,

        /// <summary>
        /// A name being typed, to be completed from the list.
        /// </summary>
        Method_Variable = 1,

        /// <summary>
        /// A position inside a call's argument list. MethodName and ParameterIndex are filled in
        /// for this type.
        /// </summary>
        Parameter = 2
    }
}
