/*
 * Lets the dispatcher run queued work: DoEvents pushes a nested frame that a Background-priority
 * callback ends, so pending higher-priority work runs before it returns.
 */
using System;
using System.Security.Permissions;
using System.Windows.Threading;

namespace FenbeTor.Views
{
    public class EventPump
    {
        public static void DoEvents()
        {
            DispatcherFrame frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background,
                new DispatcherOperationCallback(ExitFrame), frame);
            Dispatcher.PushFrame(frame);
        }

        private static Object ExitFrame(Object frame)
        {
            ((DispatcherFrame) frame).Continue = false;
            return null;
        }
    }
}
