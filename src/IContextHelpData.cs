namespace NationalInstruments.VeriStand.CommonUI
{
    /// <summary>
    /// This interface sets forth what the system expects a ViewModel to provide for a context help.
    /// </summary>
    public interface IContextHelpData
    {
        /// <summary>
        /// the ID that goes with this data - 
        /// for the TOC this represents the main header
        /// for the topics in the resource this represents the additional header after the main header
        /// The identifier for an item, when defined in the TOC this is what the topic should use for the main header.
        /// </summary>
        string Uid { get; }

        /// <summary>
        /// the middle description in the resource file, this represents the section after main header and additional header
        /// for the TOC this is a general description about the topics within the main header
        /// </summary>
        string Description { get; }
    }
}
