namespace NationalInstruments.VeriStand.CommonUI
{
    /// <summary>
    /// This is the interface for supporing drop adorners
    /// </summary>
    public interface IDropAdorner
    {
        /// <summary>
        /// Gets or sets the drop effect the adorner displays
        /// </summary>
        DropEffects DropEffect { get; set; }

        /// <summary>
        /// Tells the adorner to display itself
        /// </summary>
        void Show();

        /// <summary>
        /// Tells the adorner to remove itself from the display
        /// </summary>
        void Remove();
    }
}
