/*
 * Base view model for items shown in a palette tree. It holds a display name, an identifier, a
 * glyph, a busy flag, a validity flag and the wrapped data item, and raises PropertyChanged as
 * they change. Items link upward through Parent, which only derived code can set:
 * SetItemParentToSelf attaches an item to a PaletteFolder and ReleaseItemFromSelf detaches it.
 * Remove and GetAbsolutePathFromItem walk that link, the first to drop the item from its parent's
 * children and the second to join the string Items of the item and all its ancestors into a path.
 * Clone needs each concrete type to have a public constructor that accepts an instance, such as
 * the copy constructor here.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace NationalInstruments.VeriStand.CommonUI
{
    /// <summary>
    /// Abstract base class for classes that serve as the view of a Stimulus Profile or Step
    /// </summary>
    [Serializable]
    public abstract class AbstractPaletteBase: INotifyPropertyChanged, ICloneable, IContextHelpData
    {
        private bool runBusyAnimation = false;
        private object item = null;
        private System.Uri glyph = null;
        private PaletteFolder parent = null;

        private string displayName;
        private string uid;
        private bool isValid = true;
        
        public AbstractPaletteBase()
        {
        }

        /// <summary>
        /// Chains to the two-argument constructor with a null Uid.
        /// </summary>
        public AbstractPaletteBase(string name)
            : this(name, null)
        {
        }

        public AbstractPaletteBase(string name, string uid)
        {
            // Going through the DisplayName setter raises PropertyChanged, though no handler can
            // be attached yet during construction.
            this.DisplayName = name;
            this.Uid = uid;
        }

        /// <summary>
        /// Copies only DisplayName and Uid; Glyph, Item, Parent, IsValid and RunBusyAnimation keep
        /// their defaults, so a copy starts detached from any folder.
        /// </summary>
        public AbstractPaletteBase(AbstractPaletteBase palette)
        {
            this.DisplayName = palette.DisplayName;
            this.Uid = palette.Uid;
        }

        #region Xml related

        /// <summary>
        /// Indicates if the frame is valid and can be displayed. If it's not valid we can't display it and won't
        /// be able to use it
        /// </summary>
        [XmlIgnore]
        public bool IsValid
        {
            get
            {
                return isValid;
            }
            set
            {
                // Unlike DisplayName, this notifies on every assignment, even when the value is
                // unchanged.
                isValid = value;
                this.NotifyPropertyChanged("IsValid");
            }
        }
        #endregion

        #region Common AbstractPaletteBase Properties

        /// <summary>
        /// Serialized as the Name attribute rather than under the property's own name.
        /// </summary>
        [XmlAttribute("Name")]
        public string DisplayName
        {
            get { return displayName; }
            set
            {
                if (displayName != value)
                {
                    displayName = value;
                    this.NotifyPropertyChanged("DisplayName");
                }
            }
        }


        public virtual string Uid
        {
            get { return uid; }
            // Setting Uid raises no PropertyChanged, so bound views are not told when it changes.
            set
            {
                uid = value;
            }
        }

        public virtual string Description
        {
            get
            {
                // Always empty here; derived types override it to supply text.
                return String.Empty;
            }
        }

        [XmlIgnore]
        public System.Uri Glyph
        {
            get { return glyph; }
            set
            {
                if (glyph != value)
                {
                    glyph = value;
                    this.NotifyPropertyChanged("Glyph");
                }
            }
        }

        [XmlIgnore] // Used to display the busy animation
        public bool RunBusyAnimation
        {
            get { return runBusyAnimation; }
            set
            {
                runBusyAnimation = value;
                this.NotifyPropertyChanged("RunBusyAnimation");
            }
        }

        /// <summary>
        /// The data item represented by this view model
        /// </summary>
        public object Item
        {
            get { return this.item; }
            set
            {
                // Both operands are typed object, so this is reference comparison: two equal but
                // distinct string instances still count as a change and raise the event.
                if (item != value)
                {
                    item = value;
                    this.NotifyPropertyChanged("Item");
                }
            }
        }

        [XmlIgnore]
        public PaletteFolder Parent
        {
            get { return parent; }
            // Only derived types can reassign the parent; the two helpers below are the shown way
            // to do it.
            protected set
            {
                if (parent != value)
                {
                    parent = value;
                    this.NotifyPropertyChanged("Parent");
                }
            }
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        #endregion

        /// <summary>
        /// Establishes the specified item to have its parent set to this instance.
        /// </summary>
        /// <param name="item">The item whose parent to set.</param>
        protected void SetItemParentToSelf(AbstractPaletteBase item)
        {
            // The cast means the caller must be a PaletteFolder; on any other subclass it throws
            // InvalidCastException.
            item.Parent = (PaletteFolder)this;
        }

        /// <summary>
        /// Removes the item from self.
        /// </summary>
        /// <param name="item">The item to remove.</param>
        protected void ReleaseItemFromSelf(AbstractPaletteBase item)
        {
            // Refuses to detach an item owned by another folder or by none, leaving its Parent
            // untouched.
            if (item.Parent != this)
            {
                throw new System.InvalidOperationException("Parent reference of item must be self.  Can not clear node that is not owned by this node");
            }
            item.Parent = null;
        }

        public void Remove()
        {
            if (this.Parent == null)
            {
                throw new InvalidOperationException("Can not remove item that does not have a parent.");
            }

            // Finds this item's position among its siblings and removes it through the parent's
            // RemoveAt by index, rather than clearing Parent here.
            int index = this.Parent.Children.ToList().IndexOf(this);
            this.Parent.RemoveAt(index);
        }

        public string GetAbsolutePathFromItem()
        {
            string result = null;
            // Returns null unless Item is a string.
            if (this.Item is string)
            {
                List<string> pathItems = new List<string>();
                pathItems.Add((string)this.Item);

                PaletteFolder currentParent;
                if (this.Parent != null)
                {
                    currentParent = this.Parent;
                    // Prepends each ancestor's Item, so the root ends up first; an ancestor whose
                    // Item is a non-string object makes the cast throw.
                    do
                    {
                        pathItems.Insert(0, (string)currentParent.Item);
                        currentParent = currentParent.Parent;
                    }
                    while (currentParent != null);
                }

                // Example: Item "a.txt" under a parent whose Item is "Sub", itself under "Root",
                // gives "Root\Sub\a.txt" where the separator is a backslash.
                result = String.Join(Path.DirectorySeparatorChar.ToString(), pathItems.ToArray());
            }

            return result;
        }

        public object Clone()
        {
            // Passes this to a constructor of the runtime type, so a subclass with no public
            // constructor accepting this instance makes Activator throw MissingMethodException.
            return Activator.CreateInstance(this.GetType(), this);
        }
    }
}
