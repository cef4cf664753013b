/*
 * Hit-testing and template lookups for WPF tree views. GetTreeViewItemAtPosition starts from a
 * container and descends through its realized child containers, returning the deepest one whose
 * bounds hold a point given in tree coordinates. It falls back to FindVisualChild when a template
 * part cannot be found by name. FindTreeViewHeader does the same kind of lookup for an item's
 * header, which TreeViewDropAdorner uses to size its drawing.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

namespace NationalInstruments.VeriStand.CommonUI
{
    internal class TreeViewHelper
    {
        internal static ItemsControl GetTreeViewItemAtPosition(TreeView tree, ItemsControl container, Point point)
        {
            if (container != null)
            {
                // The point is re-expressed relative to this container, then shifted by the left
                // and top margins so the margin area counts as inside.
                Point mousePosition = tree.TranslatePoint(point, container);
                mousePosition.X = mousePosition.X + container.Margin.Left;
                mousePosition.Y = mousePosition.Y + container.Margin.Top;

                // Only the lower bound of X is checked. Example: margins 2 top and 2 bottom with
                // ActualHeight 20: a translated Y from -2 to 22 becomes 0 to 24 and passes.
                if (mousePosition.X >= 0 && mousePosition.Y >= 0 && mousePosition.Y <= (container.ActualHeight + container.Margin.Top + container.Margin.Bottom))
                {
                    //If the TreeViewItem is collapsed we consider to add the data in
                    if (container is TreeViewItem && ((TreeViewItem)container).IsExpanded == false)
                    {
                        // A collapsed item hides its children, so the point is taken as being in
                        // the item itself.
                        return container;
                    }
                    else
                    {
                        //Finding ItemsPresenter to access childrens
                        container.ApplyTemplate();

                        // Looks up the items host by template name first, then by visual search,
                        // forcing a layout pass if the template has not built it yet.
                        ItemsPresenter itemsPresenter = (ItemsPresenter)container.Template.FindName("ItemsHost", container);
                        if (itemsPresenter != null)
                        {
                            itemsPresenter.ApplyTemplate();
                        }
                        else
                        {
                            itemsPresenter = TreeViewHelper.FindVisualChild<ItemsPresenter>(container);
                            if (itemsPresenter == null)
                            {
                                container.UpdateLayout();
                                itemsPresenter = TreeViewHelper.FindVisualChild<ItemsPresenter>(container);
                            }
                        }

                        Panel panel = (Panel)VisualTreeHelper.GetChild(itemsPresenter, 0);
                        UIElementCollection children = panel.Children;

                        //Check if the point belongs to one of the children
                        for (int i = 0, count = container.Items.Count; i < count; i++)
                        {
                            // ContainerFromIndex returns null for items whose containers have not
                            // been generated, such as virtualized ones, and those are skipped.
                            TreeViewItem childContainer = (TreeViewItem)container.ItemContainerGenerator.ContainerFromIndex(i);
                            if (childContainer != null)
                            {
                                mousePosition = tree.TranslatePoint(point, childContainer);
                                mousePosition.X = mousePosition.X + childContainer.Margin.Left;
                                mousePosition.Y = mousePosition.Y + childContainer.Margin.Top;

                                // Same margin-inclusive test as above, now against this child; the
                                // first child that passes and yields a result wins.
                                if (mousePosition.X >= 0 && mousePosition.Y >= 0 && mousePosition.Y <= (childContainer.ActualHeight + childContainer.Margin.Top + childContainer.Margin.Bottom))
                                {
                                    //It's in this child
                                    ItemsControl childFound = GetTreeViewItemAtPosition(tree, childContainer, point);
                                    if (childFound != null)
                                    {
                                        return childFound;
                                    }
                                }
                            }
                        }

                        //The point doesn't belong to any child
                        return container;
                    }
                }
            }

            // Null means no container was given or the point lies outside it.
            return null;
        }

        internal static T FindVisualChild<T>(Visual visual) where T : Visual
        {
            // Depth-first, checking each child before its descendants, so the first match in
            // visual-tree order is returned; null when there is none.
            for (int i=0; i<VisualTreeHelper.GetChildrenCount(visual); i++)
            {
                Visual child = VisualTreeHelper.GetChild(visual, i) as Visual;
                if (child != null)
                {
                    T correctlyTyped = child as T;
                    if (correctlyTyped != null)
                    {
                        return correctlyTyped;
                    }

                    T descendent = FindVisualChild<T>(child);
                    if (descendent != null)
                    {
                        return descendent;
                    }
                }
            }

            return null;
        }

        internal static ContentPresenter FindTreeViewHeader(FrameworkElement item)
        {
            // The cast requires any element named PART_Header in this name scope to be a
            // ContentPresenter.
            ContentPresenter headerBlock = (ContentPresenter)item.FindName("PART_Header");
            if (headerBlock != null)
            {
                headerBlock.ApplyTemplate();
            }
            else
            {
                // The fallback returns the first ContentPresenter found depth-first, which need
                // not be the header.
                headerBlock = TreeViewHelper.FindVisualChild<ContentPresenter>(item);
                if (headerBlock == null)
                {
                    // UpdateLayout lets a template that has not been applied build its visuals
                    // before the single retry.
                    item.UpdateLayout();
                    headerBlock = TreeViewHelper.FindVisualChild<ContentPresenter>(item);
                }
            }

            return headerBlock;
        }
    }
}
