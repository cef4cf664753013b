using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace NationalInstruments.VeriStand.CommonUI
{
    /// <summary>
    /// This is a helper class for the base logic of doing drag and drop interactions between different parts of the same application.
    /// It does not contain any specific knowledge of the objects being dragged or dropped, but has a number
    /// of hooks for doing so.
    /// </summary>
    public class BaseDragDropHandler
    {
        /// <summary>
        /// Private variable for the DragEnabled property.
        /// </summary>
        private bool dragEnabled;

        /// <summary>
        /// Private variable for the DropEnabled property.
        /// </summary>
        private bool dropEnabled;

        /// <summary>
        /// The object currently being considered for dragging.
        /// </summary>
        private FrameworkElement dragSourceObject = null;

        /// <summary>
        /// The object that was set to PreviewMouseLeftButtonDown for the drag.
        /// This is stored to the use when removing the event handler on mouse up
        /// to avoid mismatching the event handlers.
        /// </summary>
        private object dragSourceSenderObject = null;

        /// <summary>
        /// Private variable for the point where mouse down occurred.
        /// </summary>
        private Point dragMouseDownPosition;

        /// <summary>
        /// Private variable for the window that is currently being watched for PreviewMouseLeftButtonUp and PreviewMouseMove.
        /// </summary>
        private Window dragSourceWindow = null;

        /// <summary>
        /// Indicates when we're actually doing a drag.
        /// </summary>
        bool dragIsActive;

        /// <summary>
        /// The last item that a drop as occurred on.
        /// </summary>
        private FrameworkElement lastDropItem = null;

        /// <summary>
        /// A drop adorner for the item previously selected by the mouse as a drop candidate.
        /// </summary>
        private IDropAdorner dropAdorner;

        // The items that are being handled.
        private List<FrameworkElement> handledObjects = new List<FrameworkElement>();

        /// <summary>
        /// Creates a new DragDropHandler, does not enable drag or drop, does not handle any object.
        /// </summary>
        public BaseDragDropHandler()
            : this(null, new DropAdornerFactoryDelegate(DropAdorner.Factory))
        {
        }

        /// <summary>
        /// Creates a new DragDropHandler with the given object handled.  This does not enable drag or drop.
        /// </summary>
        /// <param name="handledObject"></param>
        public BaseDragDropHandler(FrameworkElement handledObject) : 
            this(handledObject, new DropAdornerFactoryDelegate(DropAdorner.Factory)) { }

        /// <summary>
        /// Creates a new DragDropHandler that uses the specified DropAdorner to highlight drag and drop options.
        /// </summary>
        /// <param name="handledObject">The UI element which we would like to handle drag and drop interactions with.</param>
        /// <param name="adornerFactory">The delegate to the factory object responsible for creating </param>
        protected BaseDragDropHandler(FrameworkElement handledObject, DropAdornerFactoryDelegate adornerFactory)
        {
            // The adorner factory is stored first so every drop target gets an adorner from it.
            // Derived handlers pass their own factory; the public constructors use
            // DropAdorner.Factory.
            AdornerFactory = adornerFactory;
            // EdgeTolerance is measured in device-independent units from each edge of a drop item.
            // With the default 4 and a zero top margin, a pointer at Y = 3 over an item that
            // allows Item and Above resolves to Above.
            EdgeTolerance = 4;
            // Drag and drop both start disabled, so HandleObject here only records the element. No
            // event handler is attached until SpecifyDrag or SpecifyDrop enables them.
            if (handledObject != null)
            {
                HandleObject(handledObject);
            }
        }

      /// <summary>
      /// Gets or sets whether the item is draggable, the length of the gesture to initiate a drag and drop operation is
      /// determined by the user's system settings.  
      /// </summary>
      public bool DragEnabled
        {
            get
            {
                return dragEnabled;
            }
            set
            {
                // Subscriptions change only on a real change of value. Without this check, setting
                // true twice would attach the handler twice to each element, and it would then run
                // twice per mouse press.
                if (dragEnabled != value)
                {
                    // The check applies to disabling as well, so ClearDrag must set DragEnabled to
                    // false before it clears AddDataHandler, or this throws.
                    if (AddDataHandler == null)
                    {
                        throw new InvalidOperationException("Must use SpecifyDrag before enabling or disabling drag.");
                    }
                    dragEnabled = value;
                    if (value)
                    {
                        // Only elements already handled are subscribed here. Elements added later
                        // are subscribed by HandleObject according to the current flag.
                        handledObjects.ForEach(item => EnableDraggingForItem(item));

                    }
                    else
                    {
                        handledObjects.ForEach(item => DisableDraggingForItem(item));
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the item is a drop item.
        /// </summary>
        public bool DropEnabled
        {
            get
            {
                return dropEnabled;
            }
            set
            {
                if (dropEnabled != value)
                {
                    // Disabling is checked too, so ClearDrop must turn drop off while
                    // DoDropHandler is still set.
                    if (DoDropHandler == null)
                    {
                        throw new InvalidOperationException("Must use SpecifyDrop before enabling or disabling drop.");
                    }
                    dropEnabled = value;
                    if (value)
                    {
                        handledObjects.ForEach(item => EnableDroppingForItem(item));
                    }
                    else
                    {
                        handledObjects.ForEach(item => DisableDroppingForItem(item));
                    }
                }
             }
         }

        /// <summary>
        /// Gets or sets the edge tolerance for whether drop-target effects.
        /// </summary>
        public int EdgeTolerance { get; set; }

        /// <summary>
        /// Gets or sets the delegate for the factory method to create drop adorner.
        /// </summary>
        protected DropAdornerFactoryDelegate AdornerFactory { get; set; }

        /// <summary>
        /// Gets or sets a delegate for whether an item is draggable.
        /// </summary>
        private TestDependencyObjectHandler TestIsDraggable { get; set; }

        /// <summary>
        /// Gets or sets the delegate for AddDataHandler.
        /// </summary>
        private DragDataHandler AddDataHandler { get; set; }

        /// <summary>
        /// Gets or sets the delegate for DragIsMove.
        /// </summary>
        private DependencyObjectHandler DragIsMoveHandler { get; set; }

        /// <summary>
        /// Gets or sets the delegate for TestIsDroppable.
        /// </summary>
        private IsDropAllowedHandler TestIsDroppable { get; set; }

        /// <summary>
        /// Gets or sets the delegate for DoDrop.
        /// </summary>
        private DoDropHandler DoDropHandler { get; set; }

        /// <summary>
        /// Gets or sets the delegate to handle the move from internal drag operations.
        /// </summary>
        public InternalMoveHandler InternalMoveHandler { get; set; }

        /// <summary>
        /// Specifies the delegate to invoke when the drag event starts to get the data to drag.
        /// The signature for the delegate is:
        /// DependencyObject sender, DataObject dataObject, Boolean sourceIsMoved
        /// </summary>
        /// <param name="addDragDataHandler">Drag handler</param>
        public void SpecifyDrag(DragDataHandler addDragDataHandler)
        {
            SpecifyDrag(addDragDataHandler, null, null);
        }

        /// <summary>
        /// Specifies the delegates to invoke when the drag event starts to get the data to drag and test whether
        /// a source item is draggable, and what to do when an object is dragged.
        /// </summary>
        /// <param name="addDragDataHandler">This gets the string to drag.</param>
        /// <param name="testDraggableHandler">This determines whether drag can be used for a particular position
        /// in a draggable object</param>
        /// <param name="movedHandler">This performs the move operation for a single object.</param>
        public void SpecifyDrag(DragDataHandler addDragDataHandler, TestDependencyObjectHandler testDraggableHandler,
            DependencyObjectHandler movedHandler)
        {
            if (addDragDataHandler == null)
                throw new ArgumentNullException("addDragDataHandler");

            // The data handler must be in place before DragEnabled is set to true below, because
            // the setter throws while it is null.
            AddDataHandler = addDragDataHandler;

            // Null arguments keep any previously specified delegates instead of clearing them;
            // ClearDrag is the only way to remove them.
            if (testDraggableHandler != null)
                TestIsDraggable = testDraggableHandler;
            if (movedHandler != null)
                DragIsMoveHandler = movedHandler;

            // Effectively enables it.
            DragEnabled = true;
        }

        /// <summary>
        /// Clears the drag handlers and disables drag state.
        /// </summary>
        public void ClearDrag()
        {
            // Drag is disabled while AddDataHandler is still set. Reversing these steps would
            // throw from the DragEnabled setter.
            DragEnabled = false;
            AddDataHandler = null;
            TestIsDraggable = null;
            DragIsMoveHandler = null;
        }

        /// <summary>
        /// Specifies the delegate to invoke when a drop occurs on this item.
        /// </summary>
        /// <param name="dropHandler"></param>
        /// <remarks>If a drop handler is not specified before setting DropEnabled to true, an exception will
        /// be thrown when turning on the drop.
        /// </remarks>
        public void SpecifyDrop(DoDropHandler dropHandler)
        {
            SpecifyDrop(dropHandler, null);
        }

        /// <summary>
        /// Specifies the delegate to invoke to determine whether a drop is allowed and the delegate to
        /// invoke when a drop occurs on this item.
        /// </summary>
        /// <param name="dropHandler">The delegate to invoke when a drop occurs.  This is required.</param>
        /// <param name="isDropAllowed">The delegate to invoke to determine whether a drop is really allowed.</param>
        public void SpecifyDrop(DoDropHandler dropHandler, IsDropAllowedHandler isDropAllowed)
        {
            if (dropHandler == null)
                throw new ArgumentNullException("dropHandler");

            DoDropHandler = dropHandler;
            // A null test keeps any earlier drop test. Without any test, every selected item
            // accepts only a drop onto itself.
            if (isDropAllowed != null)
                TestIsDroppable = isDropAllowed;
            // If drop was already enabled, no subscriptions change; only the delegates are
            // replaced.
            DropEnabled = true;
        }

        /// <summary>
        /// Clears the drop handlers and disables drop state.
        /// </summary>
        public void ClearDrop()
        {
            // Drop is disabled while DoDropHandler is still set, because the setter throws on a
            // change while it is null.
            DropEnabled = false;
            DoDropHandler = null;
            TestIsDroppable = null;
        }

        /// <summary>
        /// Adds the specified object to the items that listen for drag and drop events.
        /// </summary>
        /// <param name="dragSource">The object for which to request drag and drop events.</param>
        /// <returns>True if a subscription was made, false otherwise</returns>
        public bool HandleObject(FrameworkElement dragSource)
        {
            // A duplicate element is ignored and false is returned, so each element holds at most
            // one set of subscriptions.
            if (!handledObjects.Contains(dragSource))
            {
                if (DragEnabled)
                    EnableDraggingForItem(dragSource);
                if (DropEnabled)
                    EnableDroppingForItem(dragSource);

                handledObjects.Add(dragSource);

                return true;
            }
            return false;
        }

        /// <summary>
        /// Removes the specified object from the list of items listening for drag and drop events.
        /// </summary>
        /// <param name="source">The object to remove from the subscription</param>
        /// <returns>Remove the specified object from the events.</returns>
        public bool UnhandleObject(FrameworkElement source)
        {
            if (handledObjects.Contains(source))
            {
                // The subscriptions of a handled element always follow the two flags, so removing
                // by the current flags detaches exactly what was attached.
                if (DragEnabled)
                    DisableDraggingForItem(source);
                if (DropEnabled)
                    DisableDroppingForItem(source);

                handledObjects.Remove(source);

                return true;
            }
            return false;
        }

        /// <summary>
        /// Sets drag and drop subscriptions for the drag source.
        /// </summary>
        /// <param name="dragSource">The source element to set drag subscriptions for.</param>
        private void EnableDraggingForItem(FrameworkElement dragSource)
        {
            dragSource.PreviewMouseLeftButtonDown += Draggable_PreviewMouseLeftButtonDown;
        }

        /// <summary>
        /// Remove drag subscriptions from the drag source.
        /// </summary>
        /// <param name="dragSource">The drag source to remove drag event handlers from.</param>
        private void DisableDraggingForItem(FrameworkElement dragSource)
        {
            dragSource.PreviewMouseLeftButtonDown -= Draggable_PreviewMouseLeftButtonDown;
        }

        /// <summary>
        /// Sets drag and drop subscriptions for the drop target.
        /// </summary>
        /// <param name="dropTarget">The drop target to set.</param>
        private void EnableDroppingForItem(FrameworkElement dropTarget)
        {
            dropTarget.DragEnter += DropHandler_Drag;
            dropTarget.DragOver += DropHandler_Drag;
            dropTarget.DragLeave += DropHandler_DragLeave;
            dropTarget.Drop += DropHandler_Drop;
            // AllowDrop must be true or WPF raises no DragEnter, DragOver, DragLeave or Drop on
            // the element.
            dropTarget.AllowDrop = true;
        }

        /// <summary>
        /// Removes drag and drop subscriptions for the drop target.
        /// </summary>
        /// <param name="dropTarget">The drop target to stop handling drag and drop events from.</param>
        private void DisableDroppingForItem(FrameworkElement dropTarget)
        {
            dropTarget.DragEnter -= DropHandler_Drag;
            dropTarget.DragOver -= DropHandler_Drag;
            dropTarget.DragLeave -= DropHandler_DragLeave;
            dropTarget.Drop -= DropHandler_Drop;
            dropTarget.AllowDrop = false;
        }

        /// <summary>
        /// Virtual method for selecting a more specific UI element than what would be reflected in the source object as the drag
        /// source or drop target.
        /// </summary>
        /// <param name="sender">The sender of the mouse event.</param>
        /// <param name="source">The original UI element receiving the mouse event.</param>
        /// <param name="pointRelativeToSource">The location where the mouse event occurred.</param>
        /// <returns>The UI element to treat as the source element.</returns>
        protected virtual FrameworkElement SelectItem(DependencyObject sender, FrameworkElement source,
            Point pointRelativeToSource)
        {
            // The base uses the hit element itself. Overrides return null to mean that this point
            // is neither a drag source nor a drop target.
            return source;
        }

        /// <summary>
        /// Stops drag start monitoring.
        /// </summary>
        private void StopDragStartMonitoring()
        {
            // Does nothing when no window is being watched, so it can be called at the start of
            // each press and after every drag attempt.
            if (dragSourceWindow != null)
            {
                dragSourceWindow.PreviewMouseLeftButtonUp -= Draggable_PreviewMouseLeftButtonUp;
                dragSourceWindow.PreviewMouseMove -= Draggable_PreviewMouseMove;
                dragSourceWindow = null;
                dragSourceSenderObject = null;
            }
        }
        /// <summary>
        /// Starts subscriptions to mouse-up and mouse-move events in order to initiate drag gestures if the conditions are met.
        /// </summary>
        /// <param name="sender">The sender of this event.</param>
        /// <param name="e">The arguments object that contains where this occurred.</param>
        private void Draggable_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DependencyObject dependencySender = sender as DependencyObject;
            FrameworkElement source = e.OriginalSource as FrameworkElement;
            // A press on a part templated by a ToggleButton never starts a drag, so the toggle
            // keeps its own click.
            if (source != null && dependencySender != null &&
                !(source.TemplatedParent is System.Windows.Controls.Primitives.ToggleButton))
            {
                // Determine what item to use if the type of control in the original source doesn't
                // matter.
                dragSourceObject = SelectItem(dependencySender, source, e.GetPosition(source));
                if (dragSourceObject != null && IsDragAllowed(dragSourceObject))
                {
                    // The press position is taken relative to the drag source, and later moves are
                    // measured against the same element.
                    dragMouseDownPosition = e.GetPosition(dragSourceObject);

                    // Any earlier window subscription is removed first, so at most one window is
                    // watched and its handlers are never doubled.
                    StopDragStartMonitoring();
                    // Release and move are watched on the whole window, not the element, so the
                    // gesture is still tracked after the pointer leaves the element.
                    dragSourceWindow = Window.GetWindow(dependencySender);
                    dragSourceWindow.PreviewMouseLeftButtonUp += Draggable_PreviewMouseLeftButtonUp;
                    dragSourceWindow.PreviewMouseMove += Draggable_PreviewMouseMove;
                    // The sender is kept so that the drop handler can recognise a drop onto the
                    // same handled element the drag started from.
                    dragSourceSenderObject = sender;
                    return;
                }
            }

            dragSourceObject = null;
        }

        /// <summary>
        /// Clears up the drag source object.
        /// </summary>
        /// <param name="sender">The sender of this event</param>
        /// <param name="e">The arguments object that contains where this occurred.</param>
        private void Draggable_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Releasing before the move threshold is reached ends the pending drag without
            // building any data.
            dragSourceObject = null;
            StopDragStartMonitoring();
        }

        /// <summary>
        /// Handles the logic for starting the drag/drop manager.
        /// </summary>
        /// <param name="sender">The sender that originated the mouse move event.</param>
        /// <param name="e">Event arguments.</param>
        private void Draggable_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // Initiate drag only if the mouse point is dragged past the default gesture size.
            if (e.LeftButton == MouseButtonState.Pressed && dragSourceObject != null)
            {
                // The threshold applies per axis, from the system settings. With a minimum of 4 on
                // both axes, a move of (3, 5) starts a drag because 5 exceeds 4 on Y.
                Vector movedSize = dragMouseDownPosition - e.GetPosition(dragSourceObject);

                if (Math.Abs(movedSize.X) > SystemParameters.MinimumHorizontalDragDistance ||
                    Math.Abs(movedSize.Y) > SystemParameters.MinimumVerticalDragDistance)
                {
                    DataObject dragData = new DataObject();
                    DragDropEffects effectsAllowed = AddDragData(dragSourceObject, dragData);
                    if (effectsAllowed != DragDropEffects.None && dragData.GetFormats().Length != 0)
                    {
                        // DoDragDrop blocks until the drop ends or is cancelled. dragIsActive
                        // stays true for that whole time, and the drop handler uses it to detect
                        // an internal move.
                        dragIsActive = true;

                        DragDropEffects effectsResult = DragDrop.DoDragDrop(dragSourceObject,
                            dragData, effectsAllowed);
                        dragIsActive = false;

                        // Only a result of exactly Move calls the move handler. A Copy result,
                        // including the one forced by an internal move, leaves the source alone.
                        if (effectsResult == DragDropEffects.Move)
                            DragResultIsMoved(dragSourceObject);
                    }
                    // The pending drag is cleared whether or not a drag ran, so one press starts
                    // at most one drag.
                    dragSourceObject = null;
                    StopDragStartMonitoring();
                }
            }
            else
            {
                // Moving without the left button, or without a candidate source, ends monitoring
                // for this press.
                StopDragStartMonitoring();
            }
        }

        /// <summary>
        /// Determines if it's okay to drag the selected item.
        /// </summary>
        /// <param name="dragObject">The object to test for drag eligibility.</param>
        /// <returns>True if the drag should occur.</returns>
        private bool IsDragAllowed(DependencyObject dragObject)
        {
            // With no draggable test, every selected item can be dragged.
            return TestIsDraggable == null || TestIsDraggable(dragObject);
        }

        /// <summary>
        /// Adds the data associated with this drag to the dataObject as well as the effects that the drag will have.
        /// </summary>
        /// <param name="dragSource">The source for the drag gesture (determined to be valid).</param>
        /// <param name="dragDataObject">The object where the data will be added to the drag and drop operation.</param>
        /// <returns>All of the drag effects that could result from this drag gesture.</returns>
        private DragDropEffects AddDragData(DependencyObject dragSource, DataObject dragDataObject)
        {
            if (AddDataHandler != null)
            {
                bool isMove;
                // The handler fills dragDataObject and reports through isMove whether the source
                // may be moved.
                AddDataHandler(dragSource, dragDataObject, out isMove);

                // Only return if the item type registered successfully
                if (dragDataObject.GetFormats().Length != 0)
                {
                    // Move only works when move is allowed through dragging an existing element.
                    if (isMove && DragIsMoveHandler != null)
                        return DragDropEffects.Copy | DragDropEffects.Move;

                    // Otherwise we just clone the item.
                    return DragDropEffects.Copy;
                }
            }

            // With no handler, or no data format added, no drag effect is offered.
            return DragDropEffects.None;
        }

        /// <summary>
        /// Takes appropriate action after the drag is deemed to have been a move.
        /// </summary>
        /// <param name="dragSource">The UI element of the drag source.</param>
        private void DragResultIsMoved(DependencyObject dragSource)
        {
            if (DragIsMoveHandler != null)
            {
                DragIsMoveHandler(dragSource);
            }
        }
        /// <summary>
        /// Handles Drag and Drag Over events on an item.
        /// </summary>
        /// <param name="sender">The item of this event</param>
        /// <param name="e">The arguments object that contains where this occurred.</param>
        private void DropHandler_Drag(object sender, DragEventArgs e)
        {
            DropEffects effects;
            DragDropEffects preferedDropEffect;
            // Resolves the target element and, from the drop test, the effects it allows and the
            // effect it prefers.
            FrameworkElement dropItem = DetermineDropItem(sender, e.OriginalSource, e.Data, out effects, out preferedDropEffect, e);

            if (dropItem != null)
            {
                // Sets e.Effects from the allowed effects, the modifier keys and the preferred
                // effect.
                DetermineDragEffects(ref e, preferedDropEffect);

                // The adorner is rebuilt only when the target element changes. Over the same
                // element only its DropEffect is updated, and that redraws only when the value
                // differs.
                if (dropItem != lastDropItem)
                {
                    ClearOldDropTarget();
                    // The created adorner is kept so that ClearOldDropTarget removes exactly the
                    // one that was shown.
                    dropAdorner = AdornerFactory(dropItem);
                    dropAdorner.Show();
                    lastDropItem = dropItem;
                }

                // The test may allow a combination of effects. Here it is narrowed to one side or
                // to the item, which the adorner needs because it throws on combinations when
                // drawing.
                effects = DetermineDropEffect(effects, dropItem, e);
                dropAdorner.DropEffect = effects;
            }
            else
            {
                // With no valid target, the cursor shows no drop, and any highlight from a
                // previous target is removed.
                e.Effects = DragDropEffects.None;
                ClearOldDropTarget();
            }
            // The event is marked handled even when the drop is refused, so handlers further along
            // the route do not replace this result.
            e.Handled = true;
        }

        /// <summary>
        /// Removes the lastDropItem and its adorner.
        /// </summary>
        /// <param name="sender">The sender of this event</param>
        /// <param name="e">The arguments object that contains where this occurred.</param>
        private void DropHandler_DragLeave(object sender, DragEventArgs e)
        {
            // The highlight is removed on leaving; the next DragEnter or DragOver on a target
            // shows it again.
            ClearOldDropTarget();
        }

        /// <summary>
        /// Handles the drop logic.
        /// </summary>
        /// <param name="sender">The sender of this event</param>
        /// <param name="e">The arguments object that contains where this occurred.</param>
        private void DropHandler_Drop(object sender, DragEventArgs e)
        {
            DropEffects effects;
            DragDropEffects preferedDropEffect;
            FrameworkElement dropItem = DetermineDropItem(sender, e.OriginalSource, e.Data, out effects, out preferedDropEffect, e);

            if (dropItem != null)
            {
                effects = DetermineDropEffect(effects, dropItem, e);

                DetermineDragEffects(ref e, preferedDropEffect);

                // If this is an internal move, handle it specially since we don't want to confuse clone functionality.
                if ((e.Effects == DragDropEffects.Move) &&
                    (InternalMoveHandler != null) &&
                    dragIsActive &&
                    (dragSourceSenderObject == sender))
                {
                    // Internal move: Move was chosen, this handler's own drag is in progress, and
                    // the drop lands on the same handled element the drag started from. The
                    // handler receives the original source and the resolved target.
                    InternalMoveHandler(dragSourceObject, dropItem, e.Data, effects);

                    // set this to copy to block the DragSource_DragDrop function in DragEnabledManager
                    // from attempting to remove the items as well.  Only the InternalMoveHandler should
                    // handle deletion in this case.
                    e.Effects = DragDropEffects.Copy;
                }
                else
                {
                    // All other drops go to DoDropHandler, including moves between different
                    // elements. For those moves, the source's move handler runs after DoDragDrop
                    // returns Move.
                    DoDrop(dropItem, e.Data, effects);
                }

                e.Handled = true;
            }
            // The highlight is removed even when no target was found.
            ClearOldDropTarget();
        }

        /// <summary>
        /// Invokes the DoDrop Handler.
        /// </summary>
        /// <param name="dropObject">The UI element where the drop occurred/</param>
        /// <param name="data">The data object for this drop.</param>
        /// <param name="dropEffect">The type of drop that did or will occur.</param>
        private void DoDrop(FrameworkElement dropObject, IDataObject data, DropEffects dropEffect)
        {
            if (DoDropHandler != null)
            {
                DoDropHandler(dropObject, data, dropEffect);
            }
        }

        /// <summary>
        /// Determines the type of drop based on the mouse pointer position relative to the drop item.
        /// </summary>
        /// <param name="dropEffect">Whether a drop is possible.</param>
        /// <param name="item">The drop item.</param>
        /// <param name="e">Arguments for this drag-drop event.</param>
        /// <returns></returns>
        protected virtual DropEffects DetermineDropEffect(DropEffects dropEffect, FrameworkElement item, DragEventArgs e)
        {
            // The top and left margins are added so the edge test covers the item's layout slot.
            // With Margin.Top 2 and EdgeTolerance 4, a pointer at Y = 1 inside the item becomes 3
            // and counts as Above.
            Point mouseOverPoint = e.GetPosition(item) + new Vector(item.Margin.Left, item.Margin.Top);
            switch (dropEffect)
            {
                // A single effect is returned unchanged, whatever the pointer position.
                case DropEffects.Item:
                case DropEffects.Above:
                case DropEffects.Below:
                case DropEffects.Left:
                case DropEffects.Right:
                    return dropEffect;
                default:
                    // When Item is allowed, the edges are tested in the fixed order Above, Below,
                    // Left, Right. In a corner within tolerance, Above or Below wins; anywhere
                    // else is a drop onto the item.
                    if (dropEffect.HasFlags(DropEffects.Item))
                    {
                        if (mouseOverPoint.Y < EdgeTolerance && dropEffect.HasFlags(DropEffects.Above))
                        {
                            return DropEffects.Above;
                        }
                        else if ((item.ActualHeight - mouseOverPoint.Y) < EdgeTolerance && dropEffect.HasFlags(DropEffects.Below))
                        {
                            return DropEffects.Below;
                        }
                        else if (mouseOverPoint.X < EdgeTolerance && dropEffect.HasFlags(DropEffects.Left))
                        {
                            return DropEffects.Left;
                        }
                        else if ((item.ActualWidth - mouseOverPoint.X) < EdgeTolerance && dropEffect.HasFlags(DropEffects.Right))
                        {
                            return DropEffects.Right;
                        }
                        return DropEffects.Item;
                    }
                    else if (dropEffect == (DropEffects.Above | DropEffects.Below | DropEffects.Left | DropEffects.Right))
                    {
                        throw new NotImplementedException("DropEffects with all four sides allowed, but not Item itself has not been implemented yet");
                    }
                    else if (dropEffect.HasFlags(DropEffects.AboveOrBelow))
                    {
                        // Without Item, the item is split at half height: with ActualHeight 20, an
                        // adjusted Y of 9.9 is Above and 10 or more is Below.
                        if (mouseOverPoint.Y < item.ActualHeight / 2)
                        {
                            return DropEffects.Above;
                        }
                        return DropEffects.Below;
                    }
                    else if (dropEffect.HasFlags(DropEffects.LeftOrRight))
                    {
                        // The same split by width: with ActualWidth 100, an adjusted X below 50 is
                        // Left, otherwise Right.
                        if (mouseOverPoint.X < item.ActualWidth / 2)
                        {
                            return DropEffects.Left;
                        }
                        return DropEffects.Right;
                    }
                    break;
            }

            throw new NotImplementedException("DropEffects with this combination has not been implemented yet");
        }

        /// <summary>
        /// Clears the old drop target and its adorner.
        /// </summary>
        private void ClearOldDropTarget()
        {
            // lastDropItem and dropAdorner are always set and cleared together, so a recorded item
            // always has an adorner to remove.
            if (lastDropItem != null)
            {
                dropAdorner.Remove();
                dropAdorner = null;

                lastDropItem = null;
            }
        }

        /// <summary>
        /// Finds the drop destination to update the drop events and adorner.
        /// </summary>
        /// <param name="sender">The sender of this event</param>
        /// <param name="source">The source object</param>
        /// <param name="data">The dataObject corresponding to the item being pulled to this drop target</param>
        /// <param name="dropEffects">The determined drop effects.</param>
        /// <param name="preferedDragEffect">The prefered drag effect.</param>
        /// <param name="e">The arguments for the drag-drop event.</param>
        /// <returns></returns>
        private FrameworkElement DetermineDropItem(object sender, object source, IDataObject data,
            out DropEffects dropEffects, out DragDropEffects preferedDragEffect, DragEventArgs e)
        {
            FrameworkElement sourceElement = source as FrameworkElement;
            DependencyObject dependencySender = sender as DependencyObject;
            FrameworkElement dropItem = null;
            dropEffects = DropEffects.None;
            // Copy is preferred unless the drop test supplies another effect.
            preferedDragEffect = DragDropEffects.Copy;
            if (sourceElement != null && dependencySender != null)
            {
                // Determine what item to use as the drop target.
                dropItem = SelectItem(dependencySender, sourceElement, e.GetPosition(sourceElement));
                if (dropItem != null)
                {
                    if (TestIsDroppable != null)
                    {
                        dropEffects = TestIsDroppable(dropItem, data, out preferedDragEffect);
                    }
                    else
                    {
                        dropEffects = DropEffects.Item;
                    }
                }
            }

            // A None result from the drop test rejects the target, and null is returned.
            if (dropEffects == DropEffects.None) return null;
            if (dropItem == null)
                dropEffects = DropEffects.None;
            return dropItem;
        }
        
        /// <summary>
        /// Determines which type of drag and drop operations are applicable for this operation.
        /// </summary>
        /// <param name="e">The arguments object containing state for this drag drop operation.</param>
        /// <param name="preferedDragEffect">The prefered drag drop effect.</param>
        private void DetermineDragEffects(ref DragEventArgs e, DragDropEffects preferedDragEffect)
        {
            // With both Move and Copy allowed, Shift forces Move and Control forces Copy, and
            // Shift wins when both are held. With neither key, the target's preferred effect is
            // used.
            if (e.AllowedEffects.HasFlags(DragDropEffects.Move))
            {
                if (e.AllowedEffects.HasFlags(DragDropEffects.Copy))
                {
                    if ((e.KeyStates & DragDropKeyStates.ShiftKey) == DragDropKeyStates.ShiftKey)
                    {
                        e.Effects = DragDropEffects.Move;
                    }
                    else if ((e.KeyStates & DragDropKeyStates.ControlKey) == DragDropKeyStates.ControlKey)
                    {
                        e.Effects = DragDropEffects.Copy;
                    }
                    else
                    {
                        e.Effects = preferedDragEffect;
                    }
                }
                else
                {
                    // Only Move is allowed, so the keys are ignored.
                    e.Effects = DragDropEffects.Move;
                }
            }
            else if (e.Effects.HasFlags(DragDropEffects.Copy))
            {
                e.Effects = DragDropEffects.Copy;
            }
            else
            {
                e.Effects = DragDropEffects.None;
            }
        }
    }
    /// <summary>
    /// This class provides an Adorner class that decorates drop items in a type-specific way.
    /// </summary>
    internal class DropAdorner : System.Windows.Documents.Adorner, IDropAdorner
    {
        private System.Windows.Media.RectangleGeometry rectangleDropZone;
        private System.Windows.Media.RectangleGeometry rectangleDropItem;
        private System.Windows.Media.SolidColorBrush renderBrush;
        private System.Windows.Media.Pen renderPen;
        private DropEffects dropEffect;

        public DropAdorner(System.Windows.UIElement adornedElement) : base(adornedElement)
        {
            rectangleDropZone = new System.Windows.Media.RectangleGeometry();
            rectangleDropItem = new System.Windows.Media.RectangleGeometry();
            // A green fill at opacity 0.1 tints the item, and a navy outline of width 1.5 marks
            // the drop zone.
            renderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Green);
            renderBrush.Opacity = 0.1;
            renderPen = new System.Windows.Media.Pen(new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Navy), 1.5);
            // Not hit-testable, so the adorner never becomes the drop target and never takes drag
            // events from the element under it.
            IsHitTestVisible = false;

            // Sets the drop effect fully which invalidates the render as well.
            DropEffect = DropEffects.Item;
        }

        public DropEffects DropEffect
        {
            get { return dropEffect; }
            set
            {
                if (dropEffect != value)
                {
                    dropEffect = value;
                    InvalidateVisual();
                }
            }
        }

        /// <summary>
        /// Constructs a DropAdorner.
        /// </summary>
        /// <param name="adornedElement"></param>
        /// <returns></returns>
        public static DropAdorner Factory(System.Windows.UIElement adornedElement)
        {
            return new DropAdorner(adornedElement);
        }

        /// <summary>
        /// Adds it to the adorner layer.
        /// </summary>
        public void Show()
        {
            // GetAdornerLayer returns null when no adorner layer exists above the element, so the
            // element must be in a visual tree that provides one.
            System.Windows.Documents.AdornerLayer.GetAdornerLayer(AdornedElement).Add(this);
        }

        /// <summary>
        /// Removes the adorner from the adorner layer.
        /// </summary>
        public void Remove()
        {
            System.Windows.Documents.AdornerLayer.GetAdornerLayer(AdornedElement).Remove(this);
        }

        /// <summary>
        /// itemHeight sets the height of the filled area and of the Item outline; the standard
        /// OnRender passes the full render height.
        /// </summary>
        protected void OnRender(System.Windows.Media.DrawingContext drawingContext, double itemHeight)
        {
            System.Windows.Rect dropRect = new System.Windows.Rect(AdornedElement.RenderSize);
            Thickness itemMargin = new Thickness(0);
            FrameworkElement element = AdornedElement as FrameworkElement;
            if (element != null)
            {
                itemMargin = element.Margin;
                // For framework elements the actual size is used, and the edge zones are drawn in
                // the element's margins.
                dropRect = new System.Windows.Rect(0, 0, element.ActualWidth, element.ActualHeight);
            }

            System.Windows.Rect itemRect = dropRect;
            itemRect.Height = itemHeight;

            switch (DropEffect)
            {
                case DropEffects.Item:
                    dropRect.Height = itemHeight;
                    break;
                case DropEffects.Above:
                    // Above is drawn in the top margin outside the element: with Margin.Top 4, it
                    // is a 4-unit strip just above the top edge. With a zero margin, the outline
                    // has no height.
                    dropRect.Location -= new Vector(0, itemMargin.Top);
                    dropRect.Height = itemMargin.Top;
                    break;
                case DropEffects.Left:
                    dropRect.Location -= new Vector(itemMargin.Left, 0);
                    dropRect.Width = itemMargin.Left;
                    break;
                case DropEffects.Below:
                    // Below starts at the element's bottom edge and spans the bottom margin.
                    dropRect.Location += new Vector(0, dropRect.Height);
                    dropRect.Height = itemMargin.Bottom;
                    break;
                case DropEffects.Right:
                    dropRect.Location += new Vector(dropRect.Width, 0);
                    dropRect.Width = itemMargin.Right;
                    break;
                default:
                    // Combined flags cannot be drawn, so the handler narrows them through
                    // DetermineDropEffect before assigning DropEffect.
                    throw new InvalidOperationException("Drop Effect must be set to a specific type");
            }

            rectangleDropZone.Rect = dropRect;
            drawingContext.DrawGeometry(null, renderPen, rectangleDropZone);

            rectangleDropItem.Rect = itemRect;
            drawingContext.DrawGeometry(renderBrush, null, rectangleDropItem);

            base.OnRender(drawingContext);
        }

        protected override void OnRender(System.Windows.Media.DrawingContext drawingContext)
        {
            OnRender(drawingContext, AdornedElement.RenderSize.Height);
        }
    }

    static class EnumHelper
    {
        /// <summary>
        /// Determines whether or not a set of bit flags has a bit flag set.
        /// </summary>
        /// <param name="effects">The set to perform the has on.</param>
        /// <param name="flags">The flags to test for.</param>
        /// <returns>True if the flags are set on the test object.</returns>
        public static bool HasFlags(this DropEffects effects, DropEffects flags)
        {
            // Every bit of flags must be set. With flags equal to zero, this is always true.
            return ((effects & flags) == flags);
        }

        /// <summary>
        /// Determines whether or not a set of drag-drop-effects has been set on the object.
        /// </summary>
        /// <param name="effects">The object to test for the flags.</param>
        /// <param name="flags">The flags to test for</param>
        /// <returns>True if the flags are set on the object.</returns>
        public static bool HasFlags(this System.Windows.DragDropEffects effects, System.Windows.DragDropEffects flags)
        {
            return ((effects & flags) == flags);
        }
    }
}
