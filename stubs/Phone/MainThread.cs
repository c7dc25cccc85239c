// Stand-in for the phone platform (stubs/Phone): the phone's UI ("main") thread. Everything that
// Xamarin.Forms or the app posts to the main thread (BeginInvokeOnMainThread, timer ticks, await
// continuations through the SynchronizationContext) waits in one queue here, and the host's loop
// runs it on the thread that called PhoneHost.Init.
using System;
using System.Collections.Generic;
using System.Threading;

namespace SELROZA.BendCalc.Phone
{
    /// <summary>
    /// The main-thread queue. Thread-safe to post to. Whoever drives the phone (the console loop, or a
    /// test) runs it; the thread that last entered PhoneHost counts as the main thread.
    /// </summary>
    public sealed class MainThread
    {
        readonly object _lock = new object();
        readonly Queue<Action> _queue = new Queue<Action>();
        int _outstandingOperations;

        public MainThread()
        {
            ThreadId = Environment.CurrentManagedThreadId;
            Context = new MainThreadSynchronizationContext(this);
        }

        /// <summary>Managed id of the thread that plays the phone's UI thread.</summary>
        public int ThreadId { get; private set; }

        public MainThreadSynchronizationContext Context { get; }

        public bool IsMainThread => Environment.CurrentManagedThreadId == ThreadId;

        /// <summary>Items waiting in the queue.</summary>
        public int Pending { get { lock (_lock) return _queue.Count; } }

        /// <summary>`async void` methods started on the main thread that have not finished yet.</summary>
        public int OutstandingOperations => Volatile.Read(ref _outstandingOperations);

        /// <summary>Called with each exception that a queued item throws (the item is dropped).</summary>
        public event Action<Exception> UnhandledException;

        /// <summary>Makes the calling thread the main thread (IsInvokeRequired is false on it).</summary>
        public void AdoptCurrentThread()
        {
            ThreadId = Environment.CurrentManagedThreadId;
        }

        /// <summary>
        /// Makes the calling thread the main thread and installs this SynchronizationContext on it
        /// until the returned scope is disposed (then the caller's context, e.g. a test runner's, is back).
        /// </summary>
        public IDisposable Enter()
        {
            AdoptCurrentThread();
            var previous = SynchronizationContext.Current;
            if (previous == Context) return NoScope.Instance;
            SynchronizationContext.SetSynchronizationContext(Context);
            return new ContextScope(previous);
        }

        sealed class ContextScope : IDisposable
        {
            readonly SynchronizationContext _previous;
            bool _done;
            public ContextScope(SynchronizationContext previous) { _previous = previous; }
            public void Dispose()
            {
                if (_done) return;
                _done = true;
                SynchronizationContext.SetSynchronizationContext(_previous);
            }
        }

        sealed class NoScope : IDisposable
        {
            public static readonly NoScope Instance = new NoScope();
            public void Dispose() { }
        }

        public void Post(Action action)
        {
            if (action == null) return;
            lock (_lock)
            {
                _queue.Enqueue(action);
                Monitor.PulseAll(_lock);
            }
        }

        /// <summary>Runs the items queued now and those they queue, until the queue is empty. Returns how many ran.</summary>
        public int RunPending()
        {
            int ran = 0;
            while (TryDequeue(out var action))
            {
                Run(action);
                ran++;
            }
            return ran;
        }

        /// <summary>Waits up to <paramref name="timeout"/> for an item, runs it and any that follow it. Returns how many ran.</summary>
        public int WaitAndRun(TimeSpan timeout)
        {
            lock (_lock)
            {
                if (_queue.Count == 0 && timeout > TimeSpan.Zero)
                    Monitor.Wait(_lock, timeout);
            }
            return RunPending();
        }

        bool TryDequeue(out Action action)
        {
            lock (_lock)
            {
                if (_queue.Count > 0)
                {
                    action = _queue.Dequeue();
                    return true;
                }
            }
            action = null;
            return false;
        }

        void Run(Action action)
        {
            var previous = SynchronizationContext.Current;
            if (previous != Context)
                SynchronizationContext.SetSynchronizationContext(Context);
            try
            {
                action();
            }
            catch (Exception ex)
            {
                UnhandledException?.Invoke(ex);
            }
            finally
            {
                if (previous != Context)
                    SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        internal void OperationStarted() => Interlocked.Increment(ref _outstandingOperations);
        internal void OperationCompleted() => Interlocked.Decrement(ref _outstandingOperations);
    }

    /// <summary>
    /// Sends `await` continuations and `async void` bookkeeping of code that ran on the main thread
    /// back to the main-thread queue, as a phone's UI thread does.
    /// </summary>
    public sealed class MainThreadSynchronizationContext : SynchronizationContext
    {
        readonly MainThread _thread;

        internal MainThreadSynchronizationContext(MainThread thread) { _thread = thread; }

        public override void Post(SendOrPostCallback d, object state) => _thread.Post(() => d(state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (_thread.IsMainThread)
            {
                d(state);
                return;
            }
            using (var done = new ManualResetEventSlim(false))
            {
                Exception error = null;
                _thread.Post(() =>
                {
                    try { d(state); }
                    catch (Exception ex) { error = ex; }
                    finally { done.Set(); }
                });
                done.Wait();
                if (error != null)
                    throw new InvalidOperationException("A callback sent to the main thread failed.", error);
            }
        }

        public override void OperationStarted() => _thread.OperationStarted();
        public override void OperationCompleted() => _thread.OperationCompleted();
        public override SynchronizationContext CreateCopy() => this;
    }
}
