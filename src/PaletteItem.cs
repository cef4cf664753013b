/*
 * A palette leaf that holds an associated object and an icon URI, using the shared default item
 * glyph when no URI is given. The copy constructor clones the associated object when it supports
 * ICloneable and otherwise shares the same reference.
 */
using System;
using System.Xml.Serialization;

namespace NationalInstruments.VeriStand.CommonUI
{
    /// <summary>Represents a palette item node</summary>
    public class PaletteItem : AbstractPaletteBase
    {
        /// <summary>
        /// Loaded once by the static constructor and shared by every item that gets no glyph of its
        /// own.
        /// </summary>
        private static Uri standardItemGlyph;

        static PaletteItem()
        {
            standardItemGlyph = UIUtilities.Uri_Glyph_Palette_Item();
        }

        #region Constructors and Destructor

        public
        PaletteItem()
            : this(String.Empty, null)
        {
        }

        public
        PaletteItem(string name, string uid)
            : this(name, uid, null)
        {
        }

        public
        PaletteItem(string name, string uid, object item)
            : this(name, uid, item, null)
        {
        }
        
        public
        PaletteItem(string name, string uid, object item, Uri uriGlyph)
            : base(name, uid)
        {
            Item = item;
            if (uriGlyph != null)
            {
                Glyph = uriGlyph;
            }
            else
            {
                Glyph = standardItemGlyph;
            }
        }

        /// <summary>
        /// Both branches reset Glyph to the default item glyph, so a custom glyph on the source is
        /// not kept in the copy.
        /// </summary>
        public
        PaletteItem(PaletteItem item)
            : base(item)
        {
            var cloneItem = item.Item as ICloneable;
            if (cloneItem != null)
            {
                Item = cloneItem.Clone();
                Glyph = standardItemGlyph;
            }
            else
            {
                Item = item.Item;
                Glyph = standardItemGlyph;
            }
        }

        #endregion
    }
}
