/*
 * Wraps a palette item as a WPF menu item, taking its header from DisplayName and its icon from
 * Glyph, and exposes the palette item and its data item as read-only properties.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Controls;

namespace NationalInstruments.VeriStand.CommonUI
{
    /// <summary>
    /// A MenuItem representing an abstractPaletteBase
    /// </summary>
    public class AbstractPaletteBaseMenuItem : MenuItem, INotifyPropertyChanged
    {
        public AbstractPaletteBaseMenuItem(AbstractPaletteBase item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(string.Format(CultureInfo.InvariantCulture, "The argument item should not be Null"));
            }
            // Header and Icon are copied once here, so later changes to DisplayName or Glyph on
            // the palette item do not update this menu item.
            this.PaletteItem = item;
            this.ContainedPaletteItemBaseNodeType = item.Item;
            this.Header = item.DisplayName;
            Icon = UIUtilities.GetImageFromUri(item.Glyph);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public AbstractPaletteBase PaletteItem { get; private set; }
        public object ContainedPaletteItemBaseNodeType { get; private set; }

        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

    }
}
