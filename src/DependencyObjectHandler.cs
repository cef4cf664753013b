namespace NationalInstruments.VeriStand.CommonUI
{
    using System.Windows;

    /// <summary>
    /// Handles an action on a dependency object
    /// </summary>
    /// <param name="item">the item to handle</param>
    public delegate void DependencyObjectHandler(DependencyObject item);
}
