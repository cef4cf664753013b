namespace NationalInstruments.VeriStand.CommonUI
{
    using System.Windows;

    /// <summary>
    /// Creates a drop adorner for an element
    /// </summary>
    /// <param name="item">the element to adorn</param>
    /// <returns>the drop adorner</returns>
    public delegate IDropAdorner DropAdornerFactoryDelegate(UIElement item);
}
