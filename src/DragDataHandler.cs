namespace NationalInstruments.VeriStand.CommonUI
{
    using System.Windows;

    /// <summary>
    /// Fills the data object for a drag
    /// </summary>
    /// <param name="item">the item being dragged</param>
    /// <param name="dragDataObject">the data object to fill</param>
    /// <param name="allowMove">whether the item may be moved</param>
    public delegate void DragDataHandler(DependencyObject item, DataObject dragDataObject, out bool allowMove);
}
