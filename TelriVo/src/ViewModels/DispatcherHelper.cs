/*
 * Lets code running on the WPF UI thread pump the dispatcher's pending queued work, such as input
 * and rendering, and then carry on.
 */
using System;
using System.Security.Permissions;
using System.Windows.Threading;

namespace TelriVo.ViewModels
{
    public static class DispatcherHelper
    {
        [SecurityPermissionAttribute(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static void DoEvents()
        {
            DispatcherFrame frame = new DispatcherFrame();
            // ExitFrames is queued at Background priority, below input and rendering, so the
            // nested frame runs that work first and then ends itself.
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background,
                new DispatcherOperationCallback(ExitFrames), frame);
            try { Dispatcher.PushFrame(frame); }
            catch (InvalidOperationException) { }
        }

        private static object ExitFrames(object frame)
        {
            ((DispatcherFrame)frame).Continue = false;

            return null;
        }
    }
}
