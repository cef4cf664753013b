namespace NationalInstruments.VeriStand.CommonUI
{
    using System.Windows;

    /// <summary>
    /// Handles moving an element within the same container
    /// </summary>
    /// <param name="dragSourceObject">the element being dragged</param>
    /// <param name="dropObject">the element dropped on</param>
    /// <param name="data">the data being dropped</param>
    /// <param name="dropEffect">the drop effect</param>
    public delegate void InternalMoveHandler(FrameworkElement dragSourceObject, FrameworkElement dropObject, IDataObject data, DropEffects dropEffect);
}
