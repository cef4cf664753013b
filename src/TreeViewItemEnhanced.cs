using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace NationalInstruments.VeriStand.CommonUI
{
    /// <summary>
    /// Represents and item of the <c>TreeViewEnhanced</c>.
    /// </summary>
    public class TreeViewItemEnhanced : TreeViewItem, INotifyPropertyChanged
    {
        /// <summary>
        /// It represents if the item is selected or not.
        /// </summary>
        public static readonly DependencyProperty IsSelectedCustomProperty =
            DependencyProperty.Register("IsSelectedCustom", typeof(bool), typeof(TreeViewItemEnhanced),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary> 
        /// Owner of the selected item.
        /// </summary>
        private TreeViewEnhanced m_owningTree;

        /// <summary>
        /// Item that contains this item.
        /// </summary>
        private TreeViewItemEnhanced m_parentItem;

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeViewItemEnhanced"/> class.
        /// </summary>
        /// <param name="tree">Tree that belongs the new item.</param>
        /// <param name="itemParent">Item that belongs to the item.</param>
        public TreeViewItemEnhanced(TreeViewEnhanced tree, TreeViewItemEnhanced itemParent)
        {
            // The owning tree must not be null, because the Initialized handler and OnMouseDown
            // call into it.
            m_owningTree = tree;
            m_parentItem = itemParent;
            Initialized += TreeViewItemEnhanced_Initialized;
        }

        /// <inheritdoc/>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets a value indicating whether the item is selected.
        /// </summary>
        public bool IsSelectedCustom
        {
            get { return (bool)GetValue(IsSelectedCustomProperty); }
            set { SetValue(IsSelectedCustomProperty, value); }
        }

        /// <summary>
        /// Gets the item that contains current item.
        /// </summary>
        public TreeViewItemEnhanced ParentTreeViewItemEnhanced
        {
            get { return m_parentItem; }
        }

        /// <summary>
        /// Gets the tree that contains the item.
        /// </summary>
        public TreeViewEnhanced OwningTreeViewEnhanced
        {
            get { return m_owningTree; }
        }

        /// <summary>
        /// Selects this item and its child items recursively, unless this item is the recent selected item.
        /// </summary>
        /// <param name="lastSelectedItem">Reference to the recent selected item.</param>
        public void SelectTreeViewItemEnhancedRecursively(TreeViewItemEnhanced lastSelectedItem)
        {
            // The stop item and its whole subtree are left unchanged. Every child must be a
            // TreeViewItemEnhanced, or the foreach cast throws.
            if (this != lastSelectedItem)
            {
                IsSelectedCustom = true;
                foreach (TreeViewItemEnhanced item in Items)
                {
                    item.SelectTreeViewItemEnhancedRecursively(lastSelectedItem);
                }
            }
        }

        /// <summary>
        /// Gets the depth in the <c>ItemsControl</c> tree.
        /// </summary>
        /// <returns>It returns the depth.</returns>
        public int GetDepth()
        {
            // Counts parent items up to the top: a top-level item is 0, its child 1, a grandchild
            // 2.
            if (ParentTreeViewItemEnhanced != null)
            {
                return ParentTreeViewItemEnhanced.GetDepth() + 1;
            }

            return 0;
        }

        /// <summary>
        /// Raises the <see cref="MouseDown"/>.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnMouseDown(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            // Only a pure left press reaches the tree; a press with the right button also down is
            // not forwarded.
            if (e.LeftButton == MouseButtonState.Pressed && e.RightButton != MouseButtonState.Pressed)
            {
                OwningTreeViewEnhanced.MouseDownTreeViewItemEnhanced(this, e);
            }

            // Left unhandled so the event keeps routing to parent items and the tree.
            e.Handled = false;
        }

        /// <summary>
        /// Determines whether a specified item is (or is eligible to be) its own container.
        /// </summary>
        /// <param name="item">The item to check.</param>
        /// <returns>It returns <c>true</c> if the item is (or is eligible to be) its own container; otherwise, <c>false</c>.</returns>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is TreeViewItemEnhanced;
        }

        /// <summary>
        /// Creates or identifies the element that is used to display the given item.
        /// </summary>
        /// <returns>It returns the element that is used to display the given item.</returns>
        protected override DependencyObject GetContainerForItemOverride()
        {
            // Nested containers share the tree's owner and record this item as their parent.
            return new TreeViewItemEnhanced(OwningTreeViewEnhanced, this);
        }

        /// <summary>
        /// Reorganize the selection when an item is removed from the treeView.
        /// </summary>
        /// <param name="e">Event args.</param>
        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (var oldItem in e.OldItems)
                {
                    // The tree-wide selected item is checked, not this item's own state.
                    if (OwningTreeViewEnhanced.SelectedItem == oldItem)
                    {
                        // If our items count is now at 0 then there's nothing we can do to keep the selection
                        // between other selctable items so we need to select ourself in order to keep the 
                        // selection in the same hierarchy level.
                        if (Items.Count >= 1)
                        {
                            TreeViewItemEnhanced item;
                            // Same slot rule as the tree: take the item that moved into the
                            // removed index, or the one before it when the last child was removed.
                            if (Items.Count > e.OldStartingIndex)
                            {
                                item = ItemContainerGenerator.ContainerFromIndex(e.OldStartingIndex) as TreeViewItemEnhanced;
                            }
                            else
                            {
                                item = ItemContainerGenerator.ContainerFromIndex(e.OldStartingIndex - 1) as TreeViewItemEnhanced;
                            }

                            // A neighbour without a generated container (virtualized or
                            // collapsed) cannot take the selection, so this item takes it.
                            if (item == null)
                            {
                                item = this;
                            }

                            if (item.m_parentItem != null)
                            {
                                item.m_parentItem.Focus();
                            }

                            // Both flags are set: IsSelected for the built-in selection and
                            // IsSelectedCustom for bindings on the custom property.
                            item.IsSelected = true;
                            item.IsSelectedCustom = true;
                            TreeViewItemEnhanced focusedElem = FocusManager.GetFocusedElement(FocusManager.GetFocusScope(this)) as TreeViewItemEnhanced;
                            // Focus moves only if it was on one of this item's children.
                            if (focusedElem != null && focusedElem.ParentTreeViewItemEnhanced == this)
                            {
                                FocusManager.SetFocusedElement(FocusManager.GetFocusScope(this), item);
                            }
                        }
                        else
                        {
                            if (m_parentItem != null)
                            {
                                m_parentItem.Focus();
                            }

                            // With no children left, this item takes the selection so it stays on
                            // the same branch.
                            IsSelectedCustom = true;
                        }
                    }
                    else if (oldItem is TreeViewItemEnhanced && ((TreeViewItemEnhanced)oldItem).IsSelectedCustom)
                    {
                        // A removed child that was marked selected, though not the tree's
                        // selected item, passes its mark to this item.
                        if (m_parentItem != null)
                        {
                            m_parentItem.Focus();
                        }

                        IsSelectedCustom = true;
                    }
                    
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Add)
            {
                // Only nested items shift focus on add, first to the parent and then to this item.
                if (m_parentItem != null)
                {
                    m_parentItem.Focus();
                    Focus();
                }
            }

            base.OnItemsChanged(e);
        }

        /// <summary>
        /// Fires when the item was initialized.
        /// </summary>
        /// <param name="sender">Item that sent the event.</param>
        /// <param name="e">Event args.</param>
        private void TreeViewItemEnhanced_Initialized(object sender, EventArgs e)
        {
            m_owningTree.FireNewItemsAddedEvent(this);
            HorizontalAlignment = HorizontalAlignment.Stretch;
            HorizontalContentAlignment = HorizontalAlignment.Stretch;
            // Unsubscribed after the first run, so the added event fires once per item.
            Initialized -= TreeViewItemEnhanced_Initialized;
        }

        /// <summary>
        /// Fires the INotifyPropertyChanged event.
        /// </summary>
        /// <param name="info">Property name.</param>
        private void NotifyPropertyChangedPrivate(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
    }
}
