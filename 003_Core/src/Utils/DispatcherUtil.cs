/*
 * Pumps the calling thread's WPF dispatcher, once or repeatedly for a given time, so queued UI
 * work runs while the caller keeps that thread.
 */
using System;
using System.Windows;
using System.Windows.Threading;

namespace Core.Utils
{
 public   class DispatcherUtil
    {
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
        public static void DoEvents()
        {
            DispatcherFrame frame = new DispatcherFrame();
            // The Background-priority callback runs only after higher-priority queued work, and it
            // then ends the nested frame that PushFrame started.
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(ExitFrames), frame);
            try
            {
                Dispatcher.PushFrame(frame);
            }
            catch (InvalidOperationException) { }
        }

        private static object ExitFrames(object frame)
        {
            ((DispatcherFrame)frame).Continue = false;
            return null;
        }

        public static void Delay(int mm)
        {
            //延时
            DateTime current = DateTime.Now;
            // Busy-waits mm milliseconds and pumps on each pass; an mm of 0 or less returns at
            // once.
            while (current.AddMilliseconds(mm) > DateTime.Now)
            {
                DoEvents();
            }
            return;
        }
    }
}
