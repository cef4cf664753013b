//------------------------------------------------------------------------------
// PaletteViewer.xaml.cs
//------------------------------------------------------------------------------
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using NationalInstruments.VeriStand.Internal;

namespace NationalInstruments.VeriStand.CommonUI
{
    /// <summary>Shows a palette tree and handles drag/drop and editing requests.</summary>
    public partial class PaletteViewer : UserControl
    {
        #region Private Data

        private const string KNewFolder   = "New Folder";
        private const string KNewItem     = "New Item";
        private const string KNewDescription = "Description";

        private BaseDragDropHandler dragHandler;
        private bool           editable = false;

        #endregion

        #region Constructor / Destructor

        /// <summary>Constructs an instance</summary>
        public PaletteViewer()
        {
            InitializeComponent();

            dragHandler = new TreeViewDragDropHandler(UI_Palette_PaletteTree);

            // Specify the drag event-related actions that will differ depending upon the source element
            dragHandler.SpecifyDrag
            (
                AddDragData,
                TestDraggable,
                DragIsMove
            );

            // Specify the drop event-related delegates that will differ depending upon the drop element
            dragHandler.SpecifyDrop
            (
                DoDrop,
                IsDropAllowed
            );

            // If editable this will be turned on in the Editable property set method           
            dragHandler.DropEnabled = false;
            
            // Nothing is shown until PaletteRoot is assigned.
            UI_Palette_PaletteTree.DataContext = null;
         }

        #endregion

        #region Public Properties

        /// <summary>This function is invoked when a palette item is dragged. It is given the drag data object and
        /// the object associated with the palette item, and adds the drag data. If it is not set, the associated
        /// object is added to the data object directly.</summary>
        public
        Action<DataObject, object> AddDragDataHandler
        {
            get;
            set;
        }

        /// <summary>This function is invoked when one of the items is double clicked.  Will be invoked with the object
        /// that was double clicked.
        /// </summary>
        public
        Action<Object> ItemDoubleClicked
        {
            get;
            set;
        }

        /// <summary>Gets (sets) the root item corresponding to this viewer</summary>
        public
        PaletteRoot PaletteRoot
        {
            get 
            {
                // Throws InvalidCastException if the DataContext holds another type; a null
                // DataContext returns null.
                return (PaletteRoot) UI_Palette_PaletteTree.DataContext;
            }
            set 
            {
                UI_Palette_PaletteTree.DataContext = value;
            }
        }

        public
        bool Editable
        {
            get 
            {
                return editable;
            }

            set 
            {
                if (editable != value)
                {
                    editable = value;
                    // Only dropping follows this flag. Folder dragging and moving are decided from
                    // Editable at the moment a drag starts.
                    dragHandler.DropEnabled = value;
                }
            }

        }

        #endregion

        #region Private Methods

        private
        bool
        TestDraggable(System.Windows.DependencyObject dependencyObjectPotentialDragSource)
        {
            FrameworkElement dragSource = (FrameworkElement)dependencyObjectPotentialDragSource;
            // The drag source's DataContext must be a palette entry, or the cast throws.
            return IsDraggable((AbstractPaletteBase)dragSource.DataContext);
        }

        private
        void
        AddDragData(System.Windows.DependencyObject dependencyObjectDragSource, 
                    System.Windows.DataObject dragDataObject,
                    out bool allowMove)
        {
            FrameworkElement dragSource = (FrameworkElement)dependencyObjectDragSource;
            AddDataToDataObject((AbstractPaletteBase)dragSource.DataContext, dragDataObject);
            // Only in edit mode may a drag remove its source; DragIsMove then takes it out of its
            // folder.
            allowMove = Editable;
        }

        private
        void
        DragIsMove(System.Windows.DependencyObject dependencyObjectDragSource)
        {
            AbstractPaletteBase item = (AbstractPaletteBase) ((FrameworkElement) dependencyObjectDragSource).DataContext;
            // The drop has already inserted a clone, so removing the original completes the move.
            item.Remove();
        }

        private
        DropEffects 
        IsDropAllowed(System.Windows.DependencyObject source, 
                      System.Windows.IDataObject data,
                      out System.Windows.DragDropEffects preferedDragEffect)
        {
            FrameworkElement      draggedTo           = source as FrameworkElement;
            // Copy is always the preferred effect. Where the entry lands is given by the returned
            // DropEffects.
            preferedDragEffect = System.Windows.DragDropEffects.Copy;
            return IsAddAllowed((AbstractPaletteBase)(draggedTo.DataContext), data);
        }

        private
        void
        DoDrop(FrameworkElement dropObject, System.Windows.IDataObject data, DropEffects dropEffect)
        {
            AbstractPaletteBase paletteNode = (AbstractPaletteBase) dropObject.DataContext;
            DoAdd(paletteNode, data, dropEffect);
        }
        private
        void ItemKeyDownEventHandler(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (Editable)
            {
                AbstractPaletteBase paletteNode = (e.OriginalSource as FrameworkElement).DataContext as AbstractPaletteBase;
                if (paletteNode != null)
                {
                    switch (e.Key)
                    {
                        case Key.Insert:
                            // Insert only acts on a folder. The new folder is appended only if the
                            // dialog is confirmed.
                            if (paletteNode is PaletteFolder)
                            {
                                PaletteFolder folder = paletteNode as PaletteFolder;
                                PaletteFolder newFolder = new PaletteFolder(KNewFolder, KNewDescription);
                                if (EditPaletteItemDlg.ShowEditDialog(newFolder, this))
                                {
                                    folder.Append(newFolder);
                                }
                            }
                            break;
                        case Key.Delete:
                            // No confirmation is asked before removal.
                            paletteNode.Remove();
                            break;
                        case Key.F2:
                            // Edits the entry in place; the dialog's result is not used.
                            EditPaletteItemDlg.ShowEditDialog(paletteNode, this);
                            break;
                    }
                }
            }
        }

        private
        void OnItemDoubleClicked(object sender, MouseButtonEventArgs e)
        {
            PaletteItem paletteNode = (PaletteItem)((FrameworkElement)sender).DataContext;
            if (ItemDoubleClicked != null)
            {
                // Receives the associated object, not the palette entry.
                ItemDoubleClicked(paletteNode.Item);
            }
        }

        /// <summarize>Drag is allowed if node is a valid item or if in editing mode.</summary>
        private
        bool
        IsDraggable(AbstractPaletteBase paletteNode)
        {
            // Items need IsValid to be dragged, and folders can be dragged only in edit mode. A
            // null node is never draggable.
            if (paletteNode is PaletteItem 
                && paletteNode.IsValid)
            {
                return true;
            }
            // Folders are only draggable in editable mode
            if (Editable && (paletteNode is PaletteFolder))
            {
                return true;
            }
            return false;
        }

        private 
        void
        AddDataToDataObject(AbstractPaletteBase paletteNode, System.Windows.DataObject dragDataObject)
        {
            // Must be done first since setting the data in the data object already sets the data as two different types.  Then we 
            // can set the item as well. (It is already typed as a PaletteItem so that needn't be explicitly typed. It will also 
            // fail the next condition because a PaletteItem is not a PaletteFolder.
            PaletteItem item = paletteNode as PaletteItem;
            if (item != null)
            {
                if (AddDragDataHandler != null)
                {
                    // The handler decides which formats carry the payload.
                    AddDragDataHandler(dragDataObject, item.Item);
                }
                else 
                {
                    // Without a handler, the object is stored under its own runtime type.
                    dragDataObject.SetData(item.Item);
                }

                // If the palette items can be edited then the palette item itself should be passed
                // to preserve its data.
                if (Editable)
                {
                    // Also carries the palette entry, so a drop inside a palette can copy its
                    // name, glyph and object rather than the object alone.
                    dragDataObject.SetData(typeof(PaletteItem), item);
                }
                return;
            }

            // Folder types just use the folder data object
            PaletteFolder folder = paletteNode as PaletteFolder;
            if (folder != null)
            {
                // Folders are offered only in the PaletteFolder format, so they can only be
                // dropped onto a palette.
                dragDataObject.SetData(typeof(PaletteFolder), folder);
                return;
            }
        }
   
        private
        DropEffects
        IsAddAllowed(AbstractPaletteBase paletteNode, System.Windows.IDataObject data)
        {
            DropEffects allowedDropEffects = DropEffects.None;
            
            bool isValid = false;
            // Palette entries are always accepted. Other data is accepted only if it matches one
            // of the root's allowed types.
            if (data.GetDataPresent(typeof(PaletteFolder)) ||
                data.GetDataPresent(typeof(PaletteItem)))
            {
                isValid = true;
            }         
            else 
            {
                // Check for the allowed pallete types
                foreach (Type allowedType in PaletteRoot.AllowedPaletteTypes)
                {
                    if (data.GetDataPresent(allowedType))
                    {
                        isValid = true;
                        break;
                    }
                }
            }

            if (isValid)
            {
                // Above and Below need a parent to insert into. So the root accepts drops only
                // into itself, an item accepts them only beside it, and a parentless item accepts
                // none. A dragged folder lands only beside itself and nowhere inside itself, since
                // a move would then remove the copy with the original.
                PaletteFolder draggedFolder = null;
                try
                {
                    draggedFolder = data.GetData(typeof(PaletteFolder)) as PaletteFolder;
                }
                catch (Exception)
                {
                    // Folder data that can not be read is refused by DoAdd on the drop.
                }
                PaletteFolder folder = paletteNode as PaletteFolder;
                if (folder != null)
                {
                    if (folder.Parent != null)
                    {
                        allowedDropEffects = (folder == draggedFolder) ? DropEffects.AboveOrBelow : DropEffects.AboveOrBelowOrItem;
                    }
                    else
                    {
                        allowedDropEffects = DropEffects.Item;
                    }
                }
                else
                {
                    PaletteItem item = paletteNode as PaletteItem;
                    if (item != null)
                    {
                        if (item.Parent != null)
                        {
                            allowedDropEffects = DropEffects.AboveOrBelow;
                        }
                        else 
                        {
                            allowedDropEffects = DropEffects.None;
                        }
                    }
                }
                for (AbstractPaletteBase node = paletteNode; node != null && draggedFolder != null; node = node.Parent)
                {
                    if (node.Parent == draggedFolder)
                    {
                        allowedDropEffects = DropEffects.None;
                    }
                }
            }
            return allowedDropEffects;
        }

        private
        void
        DoAdd(AbstractPaletteBase paletteNode, System.Windows.IDataObject data, DropEffects dropEffect)
        {
            AbstractPaletteBase newItem = null;

            try
            {
                // An exception while reading folder data aborts the whole drop and only prints its
                // message.
                newItem = (AbstractPaletteBase) data.GetData(typeof (PaletteFolder));
            }
            catch (Exception ex)
            {
                Debugging.Print2Screen(ex.Message);
                return;
            }

            if (newItem != null)
            {
                // Dropped entries are cloned so the new one has no parent and the source can still
                // be removed by a move.
                newItem = (AbstractPaletteBase) newItem.Clone();
            }
            else
            {
                newItem = (AbstractPaletteBase) data.GetData(typeof (PaletteItem));
                if (newItem != null)
                {
                    newItem = (AbstractPaletteBase) newItem.Clone();
                }
                else
                {
                    object item = null;
                    // The first allowed type present in the data wins, in the order of
                    // AllowedPaletteTypes.
                    foreach (Type allowedType in PaletteRoot.AllowedPaletteTypes)
                    {
                        item = data.GetData(allowedType);
                        if (item != null)
                        {
                            break;
                        }
                    }
                    if (item != null)
                    {
                        PaletteItem newPaletteItem = new PaletteItem(KNewItem, KNewDescription);
                        // Foreign data becomes an item only once the user confirms it in the
                        // dialog; cancelling drops nothing.
                        if (EditPaletteItemDlg.ShowEditDialog(newPaletteItem, this))
                        {
                            ICloneable cloneItem = item as ICloneable;
                            if (cloneItem != null)
                            {
                                // Cloneable objects are copied so the palette does not share them
                                // with the drag source.
                                newPaletteItem.Item = cloneItem.Clone();
                            }
                            else
                            {
                                newPaletteItem.Item = item;
                            }
                            newItem = newPaletteItem;
                        }
                    }
                }
            }

            // Drop the new item relative to the palette node
            if (newItem != null)
            {
                // Any other effect value adds nothing.
                switch (dropEffect)
                {
                    case DropEffects.Item:
                    {
                        
                        PaletteFolder folder = paletteNode as PaletteFolder;
                        // Item is only offered for folders, so paletteNode is a folder here.
                        folder.Append(newItem);
                    }
                    break;

                    case DropEffects.Above:
                    {
                        int newIndex = paletteNode.Parent.IndexOf(paletteNode);
                        // Inserting at the node's own index puts the new entry before it and
                        // shifts the node down by one.
                        paletteNode.Parent.InsertAt(newIndex, newItem);
                    }
                    break;

                    case DropEffects.Below:
                    {
                        int newIndex = paletteNode.Parent.IndexOf(paletteNode);
                        // One past the node's index places the new entry right after it.
                        paletteNode.Parent.InsertAt(newIndex+1, newItem);
                    }
                    break;
                }
            }
        }
            
        #endregion
    }
}
