/*
 * Wraps a tree of UsiImportFileDialogBase elements in view-model nodes for a checkable, expandable
 * tree in an import dialog. Constructing a root recursively wraps every descendant, using the
 * channel subclass for channel elements. Setting IsChecked pushes a definite value down through
 * the subtree, then recomputes each ancestor as true, false or null when its children disagree.
 * Expanding a node also expands every ancestor, and the two collection methods walk the tree
 * depth-first to gather leaves or checked leaves.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace NationalInstruments.VeriStand.CommonUI
{
    public class UsiImportFileDialogViewModelBase : INotifyPropertyChanged
    {
        #region Fields

        private string displayName;
        private string pathName;
        private UsiImportFileDialogViewModelBase parent;
        private ObservableCollection<UsiImportFileDialogViewModelBase> children;
        private UsiImportFileDialogBase element;

        private bool isExpanded;
        private bool isSelected;
        private bool? isChecked = false;
        #endregion

        #region Constructors

        /// <summary>
        /// Leaves every field at its default, so Children is null on a node built this way.
        /// </summary>
        public UsiImportFileDialogViewModelBase()
        {
        }

        public UsiImportFileDialogViewModelBase(UsiImportFileDialogBase element) : this(element, null)
        {
        }

        /// <summary>
        /// The whole subtree is built before this returns, because PopulateChildren calls back into
        /// this constructor for each child. Only channel nodes get a PathName, from the parent
        /// element's name and their own: parent "Group1" and channel "Speed" give "Group1/Speed";
        /// other nodes keep a null PathName.
        /// </summary>
        internal UsiImportFileDialogViewModelBase(UsiImportFileDialogBase element, UsiImportFileDialogViewModelBase parent)
        {
            this.element = element;
            this.parent = parent;

            displayName = element.Name;

            children = new ObservableCollection<UsiImportFileDialogViewModelBase>((from child in this.element.Children
                                                                                   select PopulateChildren(child, this)).ToList<UsiImportFileDialogViewModelBase>());
            if (this.element is UsiImportFileDialogChannel)
                pathName = this.element.Parent.Name + "/" + this.element.Name;
        }

        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Properties

        public string PathName
        {
            get { return pathName; }
        }

        public string DisplayName
        {
            get { return this.displayName; }
        }

        public ObservableCollection<UsiImportFileDialogViewModelBase> Children
        {
            get { return this.children; }
        }

        public UsiImportFileDialogViewModelBase Parent
        {
            get { return this.parent; }
        }

        public UsiImportFileDialogBase Element
        {
            get { return this.element; }
        }

        public bool IsExpanded
        {
            get { return this.isExpanded; }
            // Setting true expands this node and, through the recursive setter, each ancestor up
            // to the root, even if this node was already expanded. Setting false collapses only
            // this node.
            set
            {
                if (value != this.isExpanded)
                {
                    this.isExpanded = value;
                    this.OnPropertyChanged("IsExpanded");
                }

                if (this.isExpanded && this.parent != null)
                {
                    this.parent.IsExpanded = true;
                }
            }
        }

        public bool IsSelected
        {
            get
            {
                return this.isSelected;
            }
            set
            {
                if (value != isSelected)
                {
                    this.isSelected = value;
                    this.OnPropertyChanged("IsSelected");
                }
            }
        }

        public bool? IsChecked
        {
            get { return this.isChecked; }
            // Outside callers always propagate both down to the children and up to the parent.
            set { this.SetIsChecked(value, true, true); }
        }

        #endregion

        #region Methods

        public void OnPropertyChanged(string property)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        /// <summary>
        /// Adds only leaves, in depth-first order; called on a leaf, it adds that leaf itself.
        /// </summary>
        internal void GetChildChannels(ref Collection<UsiImportFileDialogViewModelBase> childItems)
        {
            if (0 == this.Children.Count)
            {
                childItems.Add(this);
            }
            else
            {
                foreach (UsiImportFileDialogViewModelBase child in this.Children)
                {
                    child.GetChildChannels(ref childItems);
                }
            }
        }

        /// <summary>
        /// A false node prunes its whole subtree, while a null (partly checked) node is still
        /// descended into. Only leaves whose state is exactly true are added.
        /// </summary>
        internal void GetCheckedItems(ref Collection<UsiImportFileDialogViewModelBase> checkedItems)
        {
            
            if (false == this.isChecked)
            {
                return;
            }

            if (0 == Children.Count)
            {
                if (true == this.isChecked)
                {
                    checkedItems.Add(this);
                }
            }
            else
            {
                foreach (UsiImportFileDialogViewModelBase item in Children)
                {
                    item.GetCheckedItems(ref checkedItems);
                }
            }
        }

        private static UsiImportFileDialogViewModelBase PopulateChildren(UsiImportFileDialogBase element, UsiImportFileDialogViewModelBase parent)
        {
            if (element is UsiImportFileDialogChannel)
                return new UsiImportFileDialogViewModelBaseChannel(element, parent);
            return new UsiImportFileDialogViewModelBase(element, parent);
        }

        /// <summary>
        /// The early return on an unchanged value ends the upward and downward recursion. Children
        /// are updated with updateParent false so the parent is re-verified once, after the loop,
        /// not once per child. A null value is never pushed down, so children keep their own
        /// states. The event fires after propagation, so handlers see the subtree already updated.
        /// </summary>
        private void SetIsChecked(bool? value, bool updateChildren, bool updateParent)
        {
            if (value == this.isChecked)
            {
                return;
            }

            this.isChecked = value;

            if (updateChildren && this.isChecked.HasValue)
            {
                foreach (UsiImportFileDialogViewModelBase child in this.Children)
                {
                    child.SetIsChecked(this.isChecked, true, false);
                }
            }

            if (updateParent && this.parent != null)
            {
                this.parent.VerifyCheckState();
            }

            this.OnPropertyChanged("IsChecked");
        }

        /// <summary>
        /// The state starts from the first child and becomes null at the first child that differs:
        /// children true, true give true; true, false, true give null. With no children it stays
        /// null. The result goes through SetIsChecked, which keeps climbing until an ancestor's
        /// state does not change.
        /// </summary>
        private void VerifyCheckState()
        {
            bool? state = null;
            for (int i = 0; i < Children.Count; i++)
            {
                bool? current = Children[i].IsChecked;
                if (i == 0)
                {
                    state = current;
                }
                else if (state != current)
                {
                    state = null;
                    break;
                }
            }
            this.SetIsChecked(state, false, true);
        }

        #endregion
    }

    /// <summary>
    /// Adds sample-count display text for channel leaves, read from the element's DataCount.
    /// </summary>
    public class UsiImportFileDialogViewModelBaseChannel : UsiImportFileDialogViewModelBase
    {
        public UsiImportFileDialogViewModelBaseChannel(UsiImportFileDialogBase element, UsiImportFileDialogViewModelBase parent) : base(element,parent)
        {
        }

        public string ChannelDisplayNameAndDataCount
        {
            // Name "Speed" with DataCount 100 gives "Speed (100 samples)".
            get { return this.DisplayName + " (" + this.Element.DataCount + " samples)"; }
        }

        public string ChannelDataCount
        {
            // Gives the same suffix as ChannelDisplayNameAndDataCount without the name, keeping
            // its leading space.
            get { return " (" + this.Element.DataCount + " samples)"; }
        }
    }
}
