// Stand-in for the phone platform (stubs/Phone): the phone's UI ("main") thread. Everything that
// Xamarin.Forms or the app posts to the main thread (BeginInvokeOnMainThread, timer ticks, await
// continuations) waits in one queue here, and whoever drives the phone (the console loop or a test)
// runs it; the thread that last entered PhoneHost counts as the main thread.
using System;
using System.Collections.Generic;
using System.Threading;

namespace SELROZA.BendCalc.Phone
{
    public sealed class MainThread : SynchronizationContext
    {
        readonly Queue<Action> _queue = new Queue<Action>();
        int _threadId = Environment.CurrentManagedThreadId;
        int _outstandingOperations;

        public bool IsMainThread => Environment.CurrentManagedThreadId == _threadId;

        /// <summary>Items waiting in the queue.</summary>
        public int Pending { get { lock (_queue) return _queue.Count; } }

        /// <summary>`async void` methods started on the main thread that have not finished yet.</summary>
        public int OutstandingOperations => Volatile.Read(ref _outstandingOperations);

        /// <summary>Makes the calling thread the main thread, with this context, until the scope is disposed.</summary>
        public IDisposable Enter()
        {
            _threadId = Environment.CurrentManagedThreadId;
            var scope = new Scope { Previous = Current };
            SetSynchronizationContext(this);
            return scope;
        }

        sealed class Scope : IDisposable
        {
            public SynchronizationContext Previous;
            public void Dispose() => SetSynchronizationContext(Previous);
        }

        public void Post(Action action)
        {
            lock (_queue)
            {
                _queue.Enqueue(action);
                Monitor.PulseAll(_queue);
            }
        }

        /// <summary>Runs the queued items and those they queue until the queue is empty. Returns how many ran.</summary>
        public int RunPending()
        {
            int ran = 0;
            while (true)
            {
                Action action;
                lock (_queue)
                {
                    if (_queue.Count == 0) return ran;
                    action = _queue.Dequeue();
                }
                ran++;
                try { action(); }
                catch (Exception ex) { PhoneHost.Error("unhandled exception on the main thread", ex); }
            }
        }

        /// <summary>Waits up to <paramref name="timeout"/> for an item, then runs the queue. Returns how many ran.</summary>
        public int WaitAndRun(TimeSpan timeout)
        {
            lock (_queue)
            {
                if (_queue.Count == 0 && timeout > TimeSpan.Zero) Monitor.Wait(_queue, timeout);
            }
            return RunPending();
        }

        public override void Post(SendOrPostCallback d, object state) => Post(() => d(state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsMainThread)
            {
                d(state);
                return;
            }
            using (var done = new ManualResetEventSlim())
            {
                Post(() => { try { d(state); } finally { done.Set(); } });
                done.Wait();
            }
        }

        public override void OperationStarted() => Interlocked.Increment(ref _outstandingOperations);
        public override void OperationCompleted() => Interlocked.Decrement(ref _outstandingOperations);
        public override SynchronizationContext CreateCopy() => this;
    }
}
