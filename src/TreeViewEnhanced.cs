using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace NationalInstruments.VeriStand.CommonUI
{
    /// <summary>
    /// Represents a tree view with enhanced selection support.
    /// </summary>
    public class TreeViewEnhanced : TreeView
    {
        /// <summary>
        /// Indicates if the item can support multi-selection.
        /// </summary>
        public static readonly DependencyProperty AllowMultiSelectionProperty =
            DependencyProperty.Register("AllowMultiSelection", typeof(bool), typeof(TreeViewEnhanced),
            new UIPropertyMetadata(false));

        /// <summary>
        /// Indicates is the <c>TreeViewEnhanced</c> will show the line number of the instruction.
        /// </summary>
        public static readonly DependencyProperty ShowInstructionLineNumberProperty =
            DependencyProperty.Register("ShowInstructionLineNumber", typeof(bool), typeof(TreeViewEnhanced),
            new UIPropertyMetadata(false));

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeViewEnhanced"/> class.
        /// </summary>
        public TreeViewEnhanced()
        {
        }

        /// <summary>
        /// Represents Event that is fired when a new item is added to the treeview.
        /// </summary>
        /// <param name="sender">Object that sent the event.</param>
        /// <param name="e">The args for the event.</param>
        public delegate void TreeViewItemEnhancedAddedEventHandler(object sender, TreeViewEnhancedChangedEventArgs e);

        /// <summary>
        /// Represents the event that is fired when any <see cref="TreeViewItemEnhanced"/> is selected.
        /// </summary>
        /// <param name="sender">Object that sent the event.</param>
        /// <param name="e">The args for the event.</param>
        public delegate void TreeViewMouseDownEventHandler(object sender, TreeViewEnhancedChangedEventArgs e);

        /// <summary>
        /// Occurs when a new item is added to the treeview.
        /// </summary>
        public event TreeViewItemEnhancedAddedEventHandler TreeViewItemEnhancedAdded;

        /// <summary>
        /// Occurs when an item is selected.
        /// </summary>
        public event TreeViewMouseDownEventHandler TreeViewItemMouseDown;

        /// <summary>
        /// Gets or sets a value that defines if the treeview allows multi selection.
        /// </summary>
        public bool AllowMultiSelection
        {
            get { return (bool)GetValue(AllowMultiSelectionProperty); }
            set { SetValue(AllowMultiSelectionProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that defines if the treeview will show the line number of the step.
        /// </summary>
        public bool ShowInstructionLineNumber
        {
            get { return (bool)GetValue(ShowInstructionLineNumberProperty); }
            set { SetValue(ShowInstructionLineNumberProperty, value); }
        }

        /// <summary>
        /// Gets the item found by following the given indices down the tree.
        /// </summary>
        /// <param name="indices">List that represents the indices of each item in the tree.</param>
        /// <returns>The TreeViewItemEnhanced object.</returns>
        public TreeViewItemEnhanced GetTreeViewItemEnhancedByIndex(List<int> indices)
        {
            // Throws only for null; an empty list fails at the indexer below. The list is
            // consumed, since its first entry is removed, so callers that reuse it must pass a
            // copy.
            if (indices == null) 
                throw new ArgumentNullException("indices");

            var node = Items[indices[0]] as TreeViewItemEnhanced;
            indices.RemoveAt(0);
            // Each further index picks a child of the previous node. For example, [1, 0, 2] takes
            // root item 1, then its child 0, then that child's child 2. A node that is not a
            // TreeViewItemEnhanced becomes null, and the next step throws.
            foreach (var index in indices)
            {
                node = node.Items[index] as TreeViewItemEnhanced;
            }

            return node;
        }

        /// <summary>
        /// Mouse down over the tree.
        /// </summary>
        /// <param name="item">Item that will change its selection.</param>
        /// <param name="e">Event args.</param>
        public void MouseDownTreeViewItemEnhanced(TreeViewItemEnhanced item, MouseButtonEventArgs e)
        {
            var mode = Key.None;
            TreeViewEnhancedAction action = TreeViewEnhancedAction.NotSpecified;
           
            // The left button wins when both are pressed. With neither pressed, the action stays
            // NotSpecified.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                action = TreeViewEnhancedAction.LeftMouseDown;
            }
            else if (e.RightButton == MouseButtonState.Pressed)
            {
                action = TreeViewEnhancedAction.RightMouseDown;
            }

            // Modifier keys are read only in multi-selection mode; otherwise mode stays Key.None.
            // Ctrl wins over Shift, and the left key wins over the right one.
            if (AllowMultiSelection)
            {
                if (Keyboard.IsKeyDown(Key.LeftCtrl))
                {
                    mode = Key.LeftCtrl;
                }
                else if (Keyboard.IsKeyDown(Key.RightCtrl))
                {
                    mode = Key.RightCtrl;
                }
                else if (Keyboard.IsKeyDown(Key.LeftShift))
                {
                    mode = Key.LeftShift;
                }
                else if (Keyboard.IsKeyDown(Key.RightShift))
                {
                    mode = Key.RightShift;
                }
            }

            if (TreeViewItemMouseDown != null)
            {
                TreeViewItemMouseDown(this, new TreeViewEnhancedChangedEventArgs(action, e, item, mode));
            }
        }

        /// <summary>
        /// Fire the TreeViewItemEnhancedAdded event.
        /// </summary>
        /// <param name="item">Item that was added.</param>
        internal void FireNewItemsAddedEvent(TreeViewItemEnhanced item)
        {
            if (TreeViewItemEnhancedAdded != null)
            {
                TreeViewItemEnhancedAdded(this, new TreeViewEnhancedChangedEventArgs(TreeViewEnhancedAction.ItemsAdded, item));
            }
        }

        /// <summary>
        /// Determines whether a specified item is (or is eligible to be) its own container.
        /// </summary>
        /// <param name="item">The item to check.</param>
        /// <returns>It returns <c>true</c> if the item is (or is eligible to be) its own container; otherwise, <c>false</c>.</returns>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            // Items already of this type are used as their own containers. Anything else gets a
            // new container from GetContainerForItemOverride.
            return item is TreeViewItemEnhanced;
        }

        /// <summary>
        /// Creates or identifies the element that is used to display the given item.
        /// </summary>
        /// <returns>It returns the element that is used to display the given item.</returns>
        protected override DependencyObject GetContainerForItemOverride()
        {
            // Top-level containers carry this tree as owner and have no parent item, which
            // GetDepth and the focus checks rely on.
            return new TreeViewItemEnhanced(this, null);
        }

        /// <summary>
        /// Keep the selection after an item in the treeview is deleted.
        /// </summary>
        /// <param name="e">Event args.</param>
        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (var oldItem in e.OldItems)
                {
                    // Only the first removed item that was selected is handled; the break skips
                    // any later ones.
                    if (SelectedItem == oldItem)
                    {
                        // Nothing is left to select once the tree is empty.
                        if (Items.Count == 0)
                        {
                            break;
                        }

                        TreeViewItemEnhanced item;
                        // Prefer the item that moved into the removed slot, or the one before it
                        // if the last item was removed. For example, removing index 2 of three
                        // items leaves two, so index 1 is selected.
                        if (Items.Count > e.OldStartingIndex)
                        {
                            item = ItemContainerGenerator.ContainerFromIndex(e.OldStartingIndex) as TreeViewItemEnhanced;
                        }
                        else
                        {
                            item = ItemContainerGenerator.ContainerFromIndex(e.OldStartingIndex - 1) as TreeViewItemEnhanced;
                        }

                        // A neighbour without a generated container (virtualized) cannot take
                        // the selection.
                        if (item == null)
                        {
                            break;
                        }
   
                        //focus item
                        item.IsSelectedCustom = true;
                        TreeViewItemEnhanced focusedElem = FocusManager.GetFocusedElement(FocusManager.GetFocusScope(this)) as TreeViewItemEnhanced;
                        // Focus moves to the new item only when it was on a top-level item of this
                        // tree, so focus elsewhere is left alone.
                        if (focusedElem != null && focusedElem.ParentTreeViewItemEnhanced == null && focusedElem.OwningTreeViewEnhanced == this)
                        {
                            FocusManager.SetFocusedElement(FocusManager.GetFocusScope(this), item);
                        }
                        break;
                    }               
                }

            }

            // Base handling runs after the selection has been moved.
            base.OnItemsChanged(e);
        }
    }
}
