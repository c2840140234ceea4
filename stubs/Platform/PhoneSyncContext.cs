// Stand-in for the phone's platform: the main (UI) thread's message loop, pumped by the caller until the app is idle.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace Platform
{
    /// <summary>
    /// The main thread's loop: work posted here (await continuations, BeginInvokeOnMainThread, the rethrow of an
    /// exception leaving an async void method) runs in order on the thread that calls <see cref="RunUntilIdle"/>.
    /// </summary>
    public sealed class PhoneSyncContext : SynchronizationContext
    {
        readonly object _lock = new object();
        readonly Queue<KeyValuePair<SendOrPostCallback, object>> _queue = new Queue<KeyValuePair<SendOrPostCallback, object>>();
        readonly Stopwatch _clock = Stopwatch.StartNew();
        long _lastActivityMs;
        int _operations;
        Thread _thread;

        /// <summary>Called with every exception that escapes posted work (e.g. thrown out of an async void method).</summary>
        public event Action<Exception> UnhandledException;

        /// <summary>Called when the queue is empty, before deciding the app is idle (may post more work).</summary>
        public event Action Idling;

        /// <summary>Extra condition that keeps the app busy (e.g. HTTP requests in flight).</summary>
        public Func<bool> IsBusy { get; set; }

        /// <summary>Quiet time (ms) with an empty queue after which the app counts as idle.</summary>
        public int QuietMs { get; set; } = 50;

        /// <summary>Quiet time (ms) required instead while async void methods are still running (awaiting something).</summary>
        public int PendingQuietMs { get; set; } = 500;

        /// <summary>Async void methods started under this context and not finished yet.</summary>
        public int PendingOperations => Volatile.Read(ref _operations);

        public int QueuedCount
        {
            get { lock (_lock) return _queue.Count; }
        }

        /// <summary>Makes the calling thread the main thread and installs this context on it.</summary>
        public void Attach()
        {
            _thread = Thread.CurrentThread;
            SetSynchronizationContext(this);
        }

        public override SynchronizationContext CreateCopy() => this;

        public override void Post(SendOrPostCallback d, object state)
        {
            lock (_lock)
            {
                _queue.Enqueue(new KeyValuePair<SendOrPostCallback, object>(d, state));
                Touch();
                Monitor.PulseAll(_lock);
            }
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (_thread == null || Thread.CurrentThread == _thread)
            {
                d(state);
                return;
            }
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(_ =>
                {
                    try { d(state); }
                    catch (Exception e) { error = e; }
                    finally { done.Set(); }
                }, null);
                done.Wait();
            }
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        public override void OperationStarted() => Interlocked.Increment(ref _operations);

        public override void OperationCompleted()
        {
            Interlocked.Decrement(ref _operations);
            Touch();
        }

        /// <summary>Marks activity now (restarts the quiet period).</summary>
        public void Touch() => Interlocked.Exchange(ref _lastActivityMs, _clock.ElapsedMilliseconds);

        /// <summary>
        /// Runs queued work on the calling thread until the app is idle: queue empty, nothing busy (HTTP in flight) and
        /// no new work for <see cref="QuietMs"/> (<see cref="PendingQuietMs"/> while async void methods are still
        /// awaiting). Returns false if the app is still busy after <paramref name="timeoutMs"/>.
        /// </summary>
        public bool RunUntilIdle(int timeoutMs = 15000)
        {
            Attach();
            var start = _clock.ElapsedMilliseconds;
            while (true)
            {
                if (RunOne())
                    continue;
                Idling?.Invoke();
                if (QueuedCount > 0)
                    continue;
                var now = _clock.ElapsedMilliseconds;
                var quiet = now - Interlocked.Read(ref _lastActivityMs);
                var busy = IsBusy != null && IsBusy();
                if (busy)
                    Touch();
                else if (quiet >= (PendingOperations > 0 ? PendingQuietMs : QuietMs))
                    return true;
                if (now - start >= timeoutMs)
                    return false;
                lock (_lock)
                {
                    if (_queue.Count == 0)
                        Monitor.Wait(_lock, 5);
                }
            }
        }

        bool RunOne()
        {
            KeyValuePair<SendOrPostCallback, object> item;
            lock (_lock)
            {
                if (_queue.Count == 0)
                    return false;
                item = _queue.Dequeue();
            }
            try
            {
                item.Key(item.Value);
            }
            catch (Exception e)
            {
                UnhandledException?.Invoke(e);
            }
            Touch();
            return true;
        }
    }
}
