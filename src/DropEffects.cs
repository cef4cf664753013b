namespace NationalInstruments.VeriStand.CommonUI
{
    using System;

    /// <summary>
    /// DropEffects used for drag and drop indicators
    /// </summary>
    [Flags]
    public enum DropEffects
    {
        /// <summary>
        /// this drag effect isn't allowed
        /// </summary>
        None = 0x00,

        /// <summary>
        /// the drag object can be inserted before or after this drag object
        /// </summary>
        Item = 0x01,

        /// <summary>
        /// the drag object can be inserted above this drag object
        /// </summary>
        Above = 0x02,

        /// <summary>
        /// the drag object can be inserted below this drag object
        /// </summary>
        Below = 0x04,

        /// <summary>
        /// the drag object can be inserted on the left of this drag object
        /// </summary>
        Left = 0x08,

        /// <summary>
        /// the drag object can be inserted on the right of this drag object
        /// </summary>
        Right = 0x10,

        /// <summary>
        /// the drag object can be inserted above or below
        /// </summary>
        AboveOrBelow = Above | Below,

        /// <summary>
        /// the drag object can be inserted left or right
        /// </summary>
        LeftOrRight = Left | Right,

        /// <summary>
        /// the drag object can be inserted above or below this item
        /// </summary>
        AboveOrBelowOrItem = AboveOrBelow | Item,

        /// <summary>
        /// the drag object can be inserted left or right of this item
        /// </summary>
        LeftOrRightOrItem = LeftOrRight | Item,

        /// <summary>
        /// this drag effect is allowed
        /// </summary>
        All = AboveOrBelowOrItem | LeftOrRightOrItem
    }
}
