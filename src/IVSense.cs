namespace NationalInstruments.VeriStand.CommonUI
{
    using System.Collections.ObjectModel;

    /// <summary>
    /// This needs to be implemented on anything that can catch VSense's event messages. This provides the VSense Items for the VSense generator
    /// The VSenseItems property does not need to implement PropertyChange
    /// </summary>
    public interface IVSense
    {
        /// <summary>
        /// Gets or sets the items that the VSense holds and displays
        /// </summary>
        ObservableCollection<VSenseData> VSenseItems { get; set; }
    }
}
