/*
 * Runs an action on the thread pool and logs any exception's message as a warning instead of
 * letting it fault the returned task.
 */
using System;

namespace Core.Utils
{
    public static class GTasker
    {
        public static System.Threading.Tasks.Task Run(Action action, bool isshow = true)
        {
            return System.Threading.Tasks.Task.Run(new Action(() =>
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    Log.Warn(ex.Message);
                }
            }));
        }
    }
}
