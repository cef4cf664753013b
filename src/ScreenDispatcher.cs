using System;
using System.Windows.Threading;
using System.Security.Permissions;
using System.Security;
using NationalInstruments.VeriStand.Internal;

namespace NationalInstruments.VeriStand.CommonUI
{
	/// <summary>
	/// Since Dispatcher doesn't maintain message pump functionality inside the C# SDK,
	///	we need an easy way to do this so that way the changes can be updated on screen.
	/// </summary>
	public class ScreenDispatcher
	{

        /// <summary>
        /// Allows the screen to redraw. Timing isn't always perfect if the screen changes more than once.
        /// Extremely helpful for command line progress logging windows.
        /// </summary>
        [SecurityPermissionAttribute(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static void DoEvents()
        {
            DispatcherFrame frame = new DispatcherFrame();
            // Background priority runs after pending rendering and input, so ExitFrames ends the
            // nested loop only once those are done.
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(ExitFrames), frame);
            try
            {
                // Blocks in a nested message loop until ExitFrames clears Continue.
                Dispatcher.PushFrame(frame);
            }
            catch (InvalidOperationException e)
            {
                // Throws when the dispatcher is suspended; the failure is only logged and the
                // redraw skipped.
                Debugging.Print2Screen("DoEvents Dispatcher failed: " + e.Message);
            }
            return;
        }

        private static object ExitFrames(object frame)
        {
            ((DispatcherFrame)frame).Continue = false;

            return null;
        }
    }
}
