using System.Windows.Controls;
using System.Windows.Input;

namespace NationalInstruments.VeriStand.CommonUI
{
    /// <summary>
    /// A class to mask System.Windows.Controls.ScrollViewer by enhancing its scroll functions ability when scrolling with the mouse wheel
    /// </summary>
    public class ScrollViewerEnhanced : System.Windows.Controls.ScrollViewer
    {
        #region Constructors

        /// <summary>
        /// ScrollViewerEnhanced
        /// </summary>
        public ScrollViewerEnhanced()
        {
            // The tunnelling preview event runs before the base ScrollViewer's own wheel handling.
            this.PreviewMouseWheel += this.ScrollViewer_PreviewMouseWheel;
        }

        #endregion

        #region event handlers

        /// <summary>
        /// When viewer is scrolled with mousewheel, scroll by line up or down.
        /// </summary>
        /// <param name="sender">sender of the event</param>
        /// <param name="e">data of the event</param>
        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer scrollViewer = sender as ScrollViewer;
            if (scrollViewer != null)
            {
                // Scrolls one line per event, whatever the size of Delta, and a Delta of zero does
                // nothing. The event is not marked handled, so the base wheel scrolling still runs
                // afterwards.
                if (e.Delta > 0)
                {
                    scrollViewer.LineUp();
                }
                else if (e.Delta < 0)
                {
                    scrollViewer.LineDown();
                }
            }
        }

        #endregion
    }
}
