using NationalInstruments.VeriStand.CommonUI;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace NationalInstruments.VeriStand.CommonUI
{
    /// <summary>
    /// This class implements support for dragging and dropping on a type-specific basis.  It handles the class
    /// heirarchy by using VisualTreeHelper.GetParent.
    /// </summary>
    /// <typeparam name="T">The type of class to treat as a drag/drop items.</typeparam>
    public class ItemTypeDragDropHandler<T> : BaseDragDropHandler where T : System.Windows.FrameworkElement
    {
        /// <summary>
        /// Creates a ItemTypeDragDropHandler object with no defined drag or drop capabilities, and no
        /// specified handled objects.
        /// </summary>
        public ItemTypeDragDropHandler() : this(null) { }

        /// <summary>
        /// Creates a ItemTypeDragDropHandlerObject with the given object handled.  This does not enable drag or drop.
        /// </summary>
        /// <param name="handledObject">The UI element to handle drag drop events events for.</param>
        public ItemTypeDragDropHandler(FrameworkElement handledObject) : base(handledObject) { }

        /// <summary>
        /// Determines what item to use as the source or destination for drag and drop operations.
        /// </summary>
        /// <param name="Sender">The sender of this event.</param>
        /// <param name="feSource">The original source element.</param>
        /// <param name="pointRelativeToSource">The location where the event occurred.</param>
        /// <returns></returns>
        protected override FrameworkElement SelectItem(DependencyObject Sender, FrameworkElement feSource, Point pointRelativeToSource)
        {
            // Walks up the visual tree from the hit element. It stops at an element whose type is
            // exactly T, at the handled sender, or at the root. Types derived from T never match,
            // because the types are compared for equality.
            DependencyObject doSource = feSource;
            while (doSource != null && doSource.GetType() != typeof(T) && doSource != Sender)
            {
                doSource = VisualTreeHelper.GetParent(doSource);
            }

            feSource = doSource as FrameworkElement;
            // Elements outside the sender are never selected. If the walk stops at a sender that
            // is not exactly T, null is returned, and nothing is dragged or dropped.
            if (feSource == null || feSource.GetType() != typeof(T))
            {
                return null;
            }

            return base.SelectItem(Sender, feSource, pointRelativeToSource);
        }
    }
}
