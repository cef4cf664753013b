using System;
using System.Windows;
using System.Windows.Controls;

namespace NationalInstruments.VeriStand.CommonUI
{
    /// <summary>
    /// This class is a special implementation for Drop
    /// </summary>
    public class TreeViewDragDropHandler : BaseDragDropHandler
    {
        /// <summary>
        /// Creates a TreeViewDragDropHandler with no specified handled object, and no enabled drag/drop functionality.
        /// </summary>
        public TreeViewDragDropHandler() : this(null) { }

        /// <summary>
        /// Creates a TreeViewDragDropHandler with the specified handled object, and no enabled drag/drop functionality.
        /// </summary>
        /// <param name="handledObject">The object to set up drag drop handlers for.</param>
        public TreeViewDragDropHandler(FrameworkElement handledObject) 
            : base(handledObject, new DropAdornerFactoryDelegate(TreeViewDropAdorner.Factory))
        {
            // This runs after the base constructor has already called HandleObject, so a
            // non-TreeView is registered before this throws. Null is allowed and leaves nothing
            // handled.
            if (!(handledObject is TreeView) && handledObject != null)
            {
                throw new ArgumentException("TreviewDragDropHandler requires that handledObject is a TreeView");
            }
        }

        /// <summary>
        /// Overrides the base class to select a TreeViewItem.
        /// </summary>
        /// <param name="Sender">The sender of this event</param>
        /// <param name="feSource">The source element from the event.</param>
        /// <param name="pointRelativeToSource">The location where the event occurred.</param>
        /// <returns>The UI element to treat as the drag source.</returns>
        protected override FrameworkElement SelectItem(System.Windows.DependencyObject Sender, System.Windows.FrameworkElement feSource, System.Windows.Point pointRelativeToSource)
        {
            // Elements added later through HandleObject are not checked. For a sender that is not
            // a TreeView, nothing is selected.
            TreeView tv = Sender as TreeView;
            if (tv == null)
                return null;

            // The point is converted from the hit element's coordinates into the tree view's
            // before the item lookup. The base then receives the original point, and the base
            // ignores it.
            feSource = TreeViewHelper.GetTreeViewItemAtPosition(tv, tv,
                feSource.TranslatePoint(pointRelativeToSource, tv));

            return base.SelectItem(Sender, feSource, pointRelativeToSource);
        }

        /// <summary>
        /// Overrides the base class's determination of what type of drop item to use.  This uses the ContentPresenter from the TreeViewItem.
        /// </summary>
        /// <param name="dropEffect">The determined drop type.</param>
        /// <param name="item">The element where the drop is being considered to occur.</param>
        /// <param name="e">The object that contains state information related to the current state of the drag/drop event.</param>
        /// <returns></returns>
        protected override DropEffects DetermineDropEffect(DropEffects dropEffect, System.Windows.FrameworkElement item, System.Windows.DragEventArgs e)
        {
            // Edge zones are measured on the item's header presenter, not on the whole
            // TreeViewItem, whose height includes its expanded children. When no header is found,
            // the item itself is used.
            ContentPresenter header = TreeViewHelper.FindTreeViewHeader(item);
            if (header != null)
                return base.DetermineDropEffect(dropEffect, header, e);

            return base.DetermineDropEffect(dropEffect, item, e);
        }
    }
}
