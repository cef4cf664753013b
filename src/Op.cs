namespace NationalInstruments.VeriStand.CommonUI
{
    /// <summary>
    /// Data types recognized by our parsers
    /// </summary>
    public enum Op
    {
        /// <summary>
        /// A recognized VeriStand variable (uses double underscore __)
        /// </summary>
        Variable,

        /// <summary>
        /// A recognized VeriStand input variable (uses single uppersore with curly open {)
        /// </summary>
        InputVariable,

        /// <summary>
        /// A recognized VeriStand local variable (uses double uppersore with parentheses open ()
        /// </summary>
        LocalVariable,

        /// <summary>
        /// A recognized VeriStand return variable (uses double uppersore with brackets open [)
        /// </summary>
        ReturnVariable,

        /// <summary>
        /// A recognized VeriStand Math or Utility Method (uses camel case beginning with lower case)
        /// </summary>
        Method,

        /// <summary>
        /// what we define as unidentified (default)
        /// </summary>
        Unidentified,

        /// <summary>
        /// A recognized channel reference (uses - or >)
        /// </summary>
        ChannelReference
    }
}
