/*
 * Runs actions on workers handed out by one shared static helper, either returning at once or
 * blocking the caller until that worker is done. Each action records its running thread with the
 * helper and keeps the returned index, so the same slot is reset once the action returns.
 */
using System;
using System.Threading;

namespace Core.Utils
{
    public static class AsyncUtil
    {
        public static bool DisabledWaittingBox = false;

        private static BgHelper _workersHelper = new BgHelper(10, true);

        /// <summary>
        /// Blocks on the shared helper's workers, so work queued by RunAsync can be awaited here.
        /// </summary>
        public static void Wait()
        {
            _workersHelper.WaitForWorkers();
        }

        public static void RunAsync(Action callback)
        {
            var worker = _workersHelper.GetNextWorker();
            worker.DoWork += (send, e) =>
            {
                var index = _workersHelper.AddWorkerThread(Thread.CurrentThread);
                callback();
                _workersHelper.ResetWorkerThread(index);
            };
            worker.RunWorkerAsync();
        }

        public static void RunSync(Action callback, int costTime)
        {
            var worker = _workersHelper.GetNextWorker();
            // Integer seconds are compared with costTime: a 30500 ms timeout gives 30, so costTime
            // 45 raises it to 90 seconds. It is never lowered here.
            if (_workersHelper.WaitTimeoutInMilliSeconds / 1000 < costTime)
            {
                _workersHelper.SetTimeout_Seconds(costTime * 2);
            }
            worker.DoWork += (send, e) =>
            {
                var index = _workersHelper.AddWorkerThread(Thread.CurrentThread);
                callback();
                _workersHelper.ResetWorkerThread(index);
            };
            worker.WorkerReportsProgress = true;
            worker.RunWorkerAsync();
            _workersHelper.WaitForWorker(worker);
        }

        public static void RunSync(Action callback)
        {
            var worker = _workersHelper.GetNextWorker();
            worker.DoWork += (send, e) =>
            {
                var index = _workersHelper.AddWorkerThread(Thread.CurrentThread);
                callback();
                _workersHelper.ResetWorkerThread(index);
            };
            worker.RunWorkerAsync();
            _workersHelper.WaitForWorker(worker);
        }


    }
}
