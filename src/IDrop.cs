namespace NationalInstruments.VeriStand.CommonUI
{
    using System.Windows;

    /// <summary>
    /// The selectors inside a drop container need to support this interface
    /// </summary>
    public interface IDrop
    {
        /// <summary>
        /// Checks whether a drop is allowed for the internal item
        /// </summary>
        /// <param name="data">the data being dragged</param>
        /// <param name="dropEffects">The drop effects where the effects can be further refined based on the data being  dragged</param>
        /// <returns>True or False based on certain criterion</returns>
        bool IsDropAllowed(IDataObject data, ref DropEffects dropEffects);

        /// <summary>
        /// Handles the drop for the internal item
        /// </summary>
        /// <param name="data">the data being dragged</param>
        /// <param name="dragDropEffect">The additional drag effects that are allowable</param>
        /// <param name="dropEffect">The drop effects where the effects can be further refined based on the data being  dragged</param>
        void DoDrop(IDataObject data, DragDropEffects dragDropEffect, DropEffects dropEffect);
    }
}
