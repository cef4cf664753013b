using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace NationalInstruments.VeriStand.CommonUI
{
    /// <summary>
    /// Formats the left margin of a tree view item by its depth in the tree.
    /// </summary>
    public class TreeViewItemMarginValueConverterTreeView : IValueConverter
    {
        /// <summary>
        /// The distance in pixels the nodes should be from one another.
        /// </summary>
        public double Multiplier
        {
            // Defaults to 0, which puts every item at the left edge until set.
            get;
            set;
        }

        /// <summary>
        /// Sets the left margin of a TreeViewItem based upon it's depth in the tree.
        /// </summary>
        /// <param name="value"> A TreeViewItemEnhanced </param>
        /// <param name="targetType">(Not used)</param>
        /// <param name="parameter">(Not used)</param>
        /// <param name="culture">(Not used)</param>
        /// <returns>Returns a thickness for the left margin at different depths.</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Tested first, so an item of this type takes its depth from GetDepth rather than from
            // the visual-tree count below.
            if (value is TreeViewItemEnhanced)
            {
                TreeViewItemEnhanced item = value as TreeViewItemEnhanced;

                return new Thickness(Multiplier * item.GetDepth(), 1, 0, 1);

            }
            else if (value is TreeViewItem)
            {
                // Starts at -1 because the loop also counts the item itself: an item with no
                // TreeViewItem ancestor gets depth 0, one nested in two gets 2, so with Multiplier
                // 19 its left margin is 38.
                int depth = -1;
                TreeViewItem currentItem = value as TreeViewItem;
                while (currentItem != null)
                {
                    currentItem = VisualTreeHelperUtil.FindVisualParent<TreeViewItem>(currentItem);
                    depth++;
                }
                return new Thickness(Multiplier * depth, 1, 0, 1);

            }
            else
            {
                    // Any other value, including null, gets no margin.
                    return new Thickness(0);
            }
        }

        /// <summary>
        /// Not implemented; returns null.
        /// </summary>
        /// <param name="value">Not implemented.</param>
        /// <param name="targetType">Not implemented.</param>
        /// <param name="parameter">Not implemented.</param>
        /// <param name="culture">Not implemented.</param>
        /// <returns>Not implemented; returns null.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
