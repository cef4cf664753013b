/*
 * Drop indicator for tree view items. For an expanded item with children it outlines a narrow band
 * left of the children when the drop effect is Below, then defers to DropAdorner's drawing,
 * passing the header height when a header is found.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace NationalInstruments.VeriStand.CommonUI
{
    class TreeViewDropAdorner : DropAdorner
    {
        private RectangleGeometry rectangle;
        private Pen renderPen;

        public TreeViewDropAdorner(UIElement adornedElemnt)
            : base(adornedElemnt)
        {
            rectangle = new RectangleGeometry();
            renderPen = new Pen(new SolidColorBrush(Colors.Gray), 1.5);
        }

        public static TreeViewDropAdorner Factory(UIElement adornedElement)
        {
            return new TreeViewDropAdorner(adornedElement);
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            TreeViewItem item = AdornedElement as TreeViewItem;

            // Collapsed or childless items, and elements that are not TreeViewItems, get the base
            // drawing unchanged.
            if (item != null && item.IsExpanded && item.Items.Count > 0)
            {
                ContentPresenter headerBlock = TreeViewHelper.FindTreeViewHeader(item);

                DropEffects effect = DropEffect;
                if (effect == DropEffects.Below)
                {
                    //Render an horizontal line to drop the data below the item
                    if (headerBlock != null)
                    {
                        // The band is 18 wide and runs from the header's bottom to the item's
                        // bottom; for example margin top 2, header 20 and item height 100 give
                        // Rect(0, 22, 18, 78).
                        rectangle.Rect = new Rect(0, item.Margin.Top + headerBlock.ActualHeight, 18, item.ActualHeight - item.Margin.Top - headerBlock.ActualHeight);
                    }
                    else
                    {
                        // Without a header, 14 is used as the header height.
                        rectangle.Rect = new Rect(0, item.Margin.Top + 14, 18, item.ActualHeight - item.Margin.Top - 14);
                    }

                    drawingContext.DrawGeometry(null, renderPen, rectangle);
                }

                if (headerBlock != null)
                {
                    // Base-class overload that takes the header height.
                    OnRender(drawingContext, headerBlock.ActualHeight);
                }
                else
                {
                    base.OnRender(drawingContext);
                }
            }
            else
            {
                base.OnRender(drawingContext);
            }
        }
    }
}
