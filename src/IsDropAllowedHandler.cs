namespace NationalInstruments.VeriStand.CommonUI
{
    using System.Windows;

    /// <summary>
    /// Determines which drop effects are allowed on an object
    /// </summary>
    /// <param name="dropObject">the object dropped on</param>
    /// <param name="data">the data being dropped</param>
    /// <param name="preferedDragEffect">the preferred drag effect</param>
    /// <returns>the allowed drop effects</returns>
    public delegate DropEffects IsDropAllowedHandler(DependencyObject dropObject, IDataObject data, out DragDropEffects preferedDragEffect);
}
