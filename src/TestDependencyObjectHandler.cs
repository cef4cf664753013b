namespace NationalInstruments.VeriStand.CommonUI
{
    using System.Windows;

    /// <summary>
    /// Tests a dependency object against a condition
    /// </summary>
    /// <param name="item">the item to test</param>
    /// <returns>whether the item passes the test</returns>
    public delegate bool TestDependencyObjectHandler(DependencyObject item);
}
