/*
 * Completion is tracked in two separate ways. A Worker from GetNextWorker sets its own Done event
 * after DoWork, and WaitForWorker blocks on that single event. Running callbacks also register in
 * the shared _threads slot list, and WaitForWorkers sleeps on that list's monitor until
 * ResetWorkerThread has freed every slot. A callback must pair AddWorkerThread with
 * ResetWorkerThread on the index it got back, or WaitForWorkers waits until it times out.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;

namespace Core.Utils
{
    /// <summary>
    /// Hands out background workers and waits for them. A worker's callback takes a slot with
    /// AddWorkerThread while it runs; WaitForWorkers waits until every slot is free again. A wait longer
    /// than the timeout throws BgHelperTimeoutException when throwOnTimeout is set, else it gives up.
    /// </summary>
    public class BgHelper
    {
        /// <summary>
        /// WaitForWorker casts to this type, so passing a BackgroundWorker that GetNextWorker did
        /// not create throws InvalidCastException.
        /// </summary>
        private class Worker : BackgroundWorker
        {
            public readonly ManualResetEvent Done = new ManualResetEvent(false);

            protected override void OnDoWork(DoWorkEventArgs e)
            {
                try
                {
                    base.OnDoWork(e);
                }
                finally
                {
                    // Done is set in finally, so a handler that throws still releases the waiter
                    // instead of leaving it to run out the timeout.
                    Done.Set();
                }
            }
        }

        /// <summary>
        /// A null element marks a free slot. The list is also the lock and monitor object that Wait
        /// and PulseAll use.
        /// </summary>
        private readonly List<Thread> _threads = new List<Thread>();
        private readonly bool _throwOnTimeout;

        public BgHelper(int timeoutSeconds, bool throwOnTimeout)
        {
            SetTimeout_Seconds(timeoutSeconds);
            _throwOnTimeout = throwOnTimeout;
        }

        public int WaitTimeoutInMilliSeconds { get; private set; }

        public void SetTimeout_Seconds(int seconds)
        {
            // For example, 30 seconds becomes 30000 ms, and this value is used for each single
            // wait.
            WaitTimeoutInMilliSeconds = seconds * 1000;
        }

        public BackgroundWorker GetNextWorker()
        {
            return new Worker();
        }

        public int AddWorkerThread(Thread thread)
        {
            lock (_threads)
            {
                // A freed slot is reused first. With slots [t0, null, t2] the thread gets index 1,
                // and with no free slot it is appended at the end.
                int index = _threads.IndexOf(null);
                if (index < 0)
                {
                    _threads.Add(thread);
                    return _threads.Count - 1;
                }
                _threads[index] = thread;
                return index;
            }
        }

        public void ResetWorkerThread(int index)
        {
            lock (_threads)
            {
                _threads[index] = null;
                // PulseAll wakes WaitForWorkers so it can check the slots again.
                Monitor.PulseAll(_threads);
            }
        }

        public void WaitForWorker(BackgroundWorker worker)
        {
            if (!((Worker)worker).Done.WaitOne(WaitTimeoutInMilliSeconds))
            {
                TimedOut();
            }
        }

        public void WaitForWorkers()
        {
            lock (_threads)
            {
                // The condition is rechecked after every wake-up, because a single pulse may free
                // only one of several slots.
                while (_threads.Exists(t => t != null))
                {
                    // Monitor.Wait releases the lock while waiting. The timeout applies per wait,
                    // so every pulse starts it over.
                    if (!Monitor.Wait(_threads, WaitTimeoutInMilliSeconds))
                    {
                        TimedOut();
                        return;
                    }
                }
            }
        }

        private void TimedOut()
        {
            // Without throwOnTimeout this simply returns, and the caller goes on as if the workers
            // had finished.
            if (_throwOnTimeout)
            {
                throw new BgHelperTimeoutException("后台任务等待超时：" + WaitTimeoutInMilliSeconds + "ms");
            }
        }
    }
}
