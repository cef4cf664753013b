using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;

namespace NationalInstruments.VeriStand.CommonUI
{
    /// <summary>
    /// This class wraps all the TreeViewEnhanced Events into a single event manager
    /// </summary>
    public class TreeViewEnhancedChangedEventArgs : EventArgs, INotifyPropertyChanged
    {
        /// <summary>
        /// Fired when a property changes in one of the event managers
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// TreeViewItems associated with this event manager.
        /// 
        /// Not all fields in the event manager will return a valid list of items.  
        /// (For instance the shift+click action doesn't accept a mouse event arg)
        /// In those events there is always a context item in the list.
        /// </summary>
        public IList<TreeViewItemEnhanced> Items
        {
            get { return items; }
        }
        private IList<TreeViewItemEnhanced> items;

        private bool handled = false;
        /// <summary>
        /// Returns the EventArgs information of the mouse.  This is null unless a mouse button event occurs.
        /// </summary>
        public MouseButtonEventArgs MouseInfo
        {
            get { return mouseEventArgs; }
        }

        /// <summary>
        /// This represents the System key that was held when a mouse click occurred on the TreeViewEnhanced.
        /// </summary>
        public Key SystemKey
        {
            get { return systemKey; }
        }        
        private Key systemKey = Key.None;

        /// <summary>
        /// the left mouse button state, Button.Pressed indicates the left mouse button is still pressed down
        /// </summary>
        public MouseButtonState LeftButton
        {
            get { return leftButton; }
        }
        private MouseButtonState leftButton = MouseButtonState.Released;

        /// <summary>
        /// the right mouse button state, Button.Pressed indicates the right mouse button is still pressed down
        /// </summary>
        public MouseButtonState RightButton
        {
            get { return rightButton; }
        }
        private MouseButtonState rightButton = MouseButtonState.Released;

        /// <summary>
        /// the action which is the cause of the event
        /// </summary>
        public TreeViewEnhancedAction Action
        {
            get { return action; }
        }
        private TreeViewEnhancedAction action;

        /// <summary>
        /// Handled is true if an event manager has actually taken care of the event.
        /// </summary>
        public bool Handled
        {
            get
            {
                return handled;
            }
            set
            {
                handled = value;
                // Raised on every set, even when the value is the same.
                NotifyPropertyChanged("Handled");
            }
        }

        private MouseButtonEventArgs mouseEventArgs; //field for the mouse event args

        /// <summary>
        /// the constructor for an event of a specific action type and a context item for which the event is valid
        /// </summary>
        /// <param name="action">the action type for which the event was thrown.</param>
        /// <param name="item">the contextual item for which the event is valid.</param>
        public TreeViewEnhancedChangedEventArgs(TreeViewEnhancedAction action, TreeViewItemEnhanced item)
        {
            // A single item becomes a list of one; a null item still gives a list of one holding
            // null.
            items = new List<TreeViewItemEnhanced>(1);
            items.Add(item);
            this.action = action;
        }

        /// <summary>
        /// the constructor for an event of a specific action type and a 
        /// list of items which map a single node to many TreeViewEnhanced nodes
        /// </summary>
        /// <param name="action">the action type for which the event was thrown.</param>
        /// <param name="items">a list of optional items which map a single node to many TreeViewEnhanced nodes</param>
        public TreeViewEnhancedChangedEventArgs(TreeViewEnhancedAction action, IEnumerable<TreeViewItemEnhanced> items)
        {
            // The items are copied, so later changes to the source do not affect the event; null
            // throws.
            this.items = new List<TreeViewItemEnhanced>(items);
            this.action = action;
        }

        /// <summary>
        /// the constructor for an event that contains mouse information
        /// </summary>
        /// <param name="action">the action type for which the event was thrown.</param>
        /// <param name="e">the mouse event args</param>
        /// <param name="item">the context item for which the event is valid</param>
        /// <param name="systemKey">the system key that was held when the event was thrown</param>
        public TreeViewEnhancedChangedEventArgs(TreeViewEnhancedAction action, 
                                                MouseButtonEventArgs e, 
                                                TreeViewItemEnhanced item,
                                                Key systemKey)
        {
            this.action = action;
            
            items = new List<TreeViewItemEnhanced>(1);
            items.Add(item);

            // Button states are taken from the mouse args at construction, and only this
            // constructor sets MouseInfo.
            leftButton = e.LeftButton;
            rightButton = e.RightButton;
            mouseEventArgs = e;
            this.systemKey = systemKey;            
        }

        /// <summary>
        /// the constructor for an event that receives left/right mouse button key information
        /// </summary>
        /// <param name="action">the action type for which the event was thrown.</param>
        /// <param name="leftButton">the left mouse button's state.</param>
        /// <param name="rightButton">the right mouse button's state</param>
        /// <param name="item">the context item for which the event is valid</param>
        /// <param name="systemKey">the system key that was held when the event was thrown</param>
        public TreeViewEnhancedChangedEventArgs(TreeViewEnhancedAction action, MouseButtonState leftButton, MouseButtonState rightButton, TreeViewItemEnhanced item, Key systemKey)
        {
            this.action = action;
            items = new List<TreeViewItemEnhanced>(1);
            items.Add(item);
            this.leftButton = leftButton;
            this.rightButton = rightButton;
            this.systemKey = systemKey;
        }

        /// <summary>
        /// the constructor for an event that receives left/right mouse button key information
        /// </summary>
        /// <param name="action">the action type for which the event was thrown.</param>
        /// <param name="leftButton">the left mouse button's state.</param>
        /// <param name="rightButton">the right mouse button's state</param>
        /// <param name="item">the context item for which the event is valid</param>
        public TreeViewEnhancedChangedEventArgs(TreeViewEnhancedAction action, MouseButtonState leftButton, MouseButtonState rightButton, TreeViewItemEnhanced item)
            : this(action, leftButton, rightButton, item, Key.None)
        { }

        /// <summary>
        /// Method for notifying the framework that a PropertyChanged event has occurred.
        /// </summary>
        /// <param name="info">a descriptive string with regards to the nature of the change.</param>
        private void NotifyPropertyChanged(String info)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
    }
}
