using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using System.Linq;
using NationalInstruments.VeriStand.Internal;

namespace NationalInstruments.VeriStand.CommonUI
{
    /// <summary>Represents a palette folder (drag/drop view of loadable objects)</summary>
    public class PaletteFolder : AbstractPaletteBase
    {
        /// <summary>
        /// Resolved once per type in the static constructor and shared by every folder that has no
        /// glyph of its own.
        /// </summary>
        private static Uri standardPaletteFolderGlyph;
        /// <summary>
        /// This is the only mutable list of children. Every change goes through InsertAt, RemoveAt
        /// and Clear so that each child's Parent stays in step with membership.
        /// </summary>
        private ObservableCollection<AbstractPaletteBase> children;

        static PaletteFolder()
        {
            standardPaletteFolderGlyph = UIUtilities.Uri_Glyph_Palette_Folder();
        }

        #region Constructors and Destructor

        /// <summary>Constructs an empty palette folder, without name or description</summary>
        public
        PaletteFolder()
            : this(String.Empty)
        {
        }

        /// <summary>Constructs a palette folder, with name, without description</summary>
        /// <param name="name">The name of the palette folder</param>
        public
        PaletteFolder(string name)
            : this(name, name, null, null)
        {
        }

        /// <summary>Constructs a palette folder, with name and description</summary>
        /// <param name="name">The name of the palette folder</param>
        /// <param name="description">The description of the palette folder</param>
        public
        PaletteFolder(string name, string description)
            : this(name, description, null, null)
        {
        }

        /// <summary>Constructs a palette folder, with name and description and an associated object</summary>
        /// <param name="name">The name of the palette folder</param>
        /// <param name="description">The description of the palette folder</param>
        /// <param name="item">The associated object</param>
        public
        PaletteFolder(string name, string description, object item)
            : this(name, description, null, item)
        {
        }

        /// <summary>Constructs a palette folder, with name and description and an associated glyph</summary>
        /// <param name="name">The name of the palette folder</param>
        /// <param name="description">The description of the palette folder</param>
        /// <param name="uriGlyph">The uri path to the image icon used in the palette.</param>
        public
        PaletteFolder(string name, string description, string uriGlyph)
            : this(name, description, uriGlyph, null)
        {
        }

        /// <summary>Constructs a palette folder, with name and description, an associated glyph and an associated object</summary>
        /// <param name="name">The name of the palette folder</param>
        /// <param name="description">The description of the palette folder</param>
        /// <param name="uriGlyph">The uri path to the image icon used in the palette.</param>
        /// <param name="item">The associated object</param>
        public
        PaletteFolder(string name, string description, string uriGlyph, object item)
            : base(name, description)
        {
            children = new ObservableCollection<AbstractPaletteBase>();
            // Outside code can watch for changes through this wrapper, but it cannot add or remove
            // entries and so cannot bypass the parent checks.
            Children = new ReadOnlyObservableCollection<AbstractPaletteBase>(children);
            // A null or empty glyph string falls back to the standard folder glyph. A non-empty
            // one must be an absolute URI, or new Uri throws.
            if (!String.IsNullOrEmpty(uriGlyph))
            {
                Glyph = new Uri(uriGlyph);
            }
            else
            {
                Glyph = standardPaletteFolderGlyph;
            }
            Item = item;
        }

        /// <summary>
        /// Construcs a palette folder that is a deep copy of the source folder.
        /// </summary>
        /// <param name="folder">The source folder</param>
        public 
        PaletteFolder(PaletteFolder folder)
            : base(folder)
        {
            children = new ObservableCollection<AbstractPaletteBase>();
            Children = new ReadOnlyObservableCollection<AbstractPaletteBase>(children);
            // The copy always shows the standard folder glyph, even when the source had its own.
            Glyph = standardPaletteFolderGlyph;

            foreach (AbstractPaletteBase childItem in folder.Children)
            {
                // Children are cloned rather than moved, so the source folder keeps its entries.
                // Append requires each clone to have no parent yet.
                Append((AbstractPaletteBase) childItem.Clone());
            }
        }

        #endregion

        /// <summary>
        /// XmlSerializer reads and writes the children through this array. Each child is written as
        /// a PaletteFolder or a PaletteItem element.
        /// </summary>
        [XmlElement(typeof (PaletteFolder))]
        [XmlElement(typeof (PaletteItem))]
        public
        virtual
        AbstractPaletteBase[] Content
        {
            get
            {
                // Returns a snapshot, so changing the array does not change the folder.
                return children.ToArray();
            }

            set
            {
                // Setting replaces every child, and the previous ones are released first. Each new
                // entry must have no parent, or Append throws. The serializer hands null for a
                // folder without children.
                Clear();
                foreach (AbstractPaletteBase item in value ?? new AbstractPaletteBase[0])
                {
                    Append(item);
                }
            }
        }

        [XmlIgnore]
        public
        ReadOnlyObservableCollection<AbstractPaletteBase> Children
        {
            get;
            protected set;
        }

        /// <summary>
        /// Readonly property that gets all the items in this folder
        /// </summary>
        [XmlIgnore]
        public
        IEnumerable<PaletteItem> Items
        {
            get
            {
                // Covers direct children only, and is filtered again each time it is enumerated.
                return children.OfType<PaletteItem>();
            }
        }

        /// <summary>
        /// Readonly property that gets all the folders in this folder
        /// </summary>
        [XmlIgnore]
        public
        IEnumerable<PaletteFolder> Folders
        {
            get
            {
                return children.OfType<PaletteFolder>();
            }
        }

        public
        void
        InsertAt(int index, AbstractPaletteBase item)
        {
            // An entry belongs to at most one folder, so take it out of its old folder before
            // adding it here.
            if (item.Parent != null)
            {
                throw new InvalidOperationException("Can not add an item that already has a parent");
            }
            // Inserted before the parent is set, so an index below 0 or above Count throws while
            // the item is still parentless.
            children.Insert(index, item);
            SetItemParentToSelf(item);
        }

        public
        void
        Append(AbstractPaletteBase item)
        {
            // Inserting at Count adds the entry at the end.
            InsertAt(children.Count, item);
        }

        public
        AbstractPaletteBase
        RemoveAt(int index)
        {
            AbstractPaletteBase item = children[index];
            children.RemoveAt(index);
            // Released only after removal, so the returned entry can be appended elsewhere.
            ReleaseItemFromSelf(item);
            return item;
        }

        public
        void
        Clear()
        {
            // Each child is released while the list still holds it; after children.Clear it could
            // no longer be reached.
            foreach (AbstractPaletteBase paletteItem in children)
            {
                ReleaseItemFromSelf(paletteItem);
            }
            children.Clear();
        }

        public
        int
        IndexOf(AbstractPaletteBase item)
        {
            // Returns -1 when the entry is not a direct child of this folder.
            var list = Children.ToList();
            return list.IndexOf(item);
        }

        public
        PaletteItem
        AddItem(string name, string uid, object child)
        {
            var newItem = new PaletteItem(name, uid, child);
            Append(newItem);
            return newItem;
        }

        public
        PaletteItem
        AddItem(string name, string uid, object child, Uri uriGlyph)
        {
            var newItem = new PaletteItem(name, uid, child, uriGlyph);
            Append(newItem);
            return newItem;

        }
        public
        PaletteItem
        AddItem(PaletteItem item)
        {
            Append(item);
            return item;
        }

        public
        PaletteFolder
        AddFolder(string name, string description)
        {
            return AddFolder(name, description, null);
        }

        /// <summary>Add a palette folder to this palette folder.</summary>
        /// <param name="name">The name of the new palette folder.</param>
        /// <param name="description">The description of the palette folder</param>
        /// <param name="item">The object associated with this palette folder.</param>
        /// <returns>A new palette folder</returns>
        public
        PaletteFolder
        AddFolder(string name, string description, object item)
        {
            var newFolder = new PaletteFolder(name, description, item);
            Append(newFolder);
            return newFolder;
        }

        #region Folder GetChildItems

        public  
        AbstractPaletteBase
        GetChildItem(string[] path)
        {
            // A null or empty path, or one whose only segment is empty, means this folder itself.
            if ((path == null) ||
                (path.Length == 0) ||
                ((path.Length == 1) && (String.IsNullOrEmpty(path[0]))))
            {
                return this;
            }
            PaletteFolder folder = this;
            AbstractPaletteBase newItem = null;
            // Each segment names a direct child of the previous one. For example, {"A","B"}
            // returns child B of child folder A. A segment below an item, like one that names no
            // child, throws InvalidOperationException.
            foreach (string folderName in path)
            {
                if (folder == null)
                {
                    throw new InvalidOperationException("'" + folderName + "' can not be below an item");
                }
                newItem = folder.GetChildItem(folderName);
                folder = newItem as PaletteFolder; // folder will be null if newItem is not a folder
            }

            return newItem;
        }
  
        /// <summarize>Get a child item or first child folder that has matching name.</summary>
        /// <remarks>This does not return grand children.</remarks>
        public
        AbstractPaletteBase
        GetChildItem(string name)
        {
            // First throws InvalidOperationException when no direct child has this name. If
            // several match, the earliest wins.
            return Children.First(testItem => testItem.DisplayName == name);
        }

        #endregion
    }
}
