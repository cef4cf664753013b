namespace NationalInstruments.VeriStand.CommonUI
{
    using System.Windows;

    /// <summary>
    /// Handles a drop on an element
    /// </summary>
    /// <param name="dropObject">the element dropped on</param>
    /// <param name="data">the data being dropped</param>
    /// <param name="dropEffect">the drop effect</param>
    public delegate void DoDropHandler(FrameworkElement dropObject, IDataObject data, DropEffects dropEffect);
}
