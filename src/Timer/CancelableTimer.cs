/*
 * Repeats a callback every timespan on the Xamarin.Forms timer until Stop is called.
 */
using System;
using System.Threading;
using Xamarin.Forms;

namespace SELROZA.BendCalc.Timer
{
    public class CancelableTimer
    {
        private readonly TimeSpan timespan;
        private readonly Action callback;
        private CancellationTokenSource cancel;

        public CancelableTimer(TimeSpan timespan, Action callback)
        {
            this.timespan = timespan;
            this.callback = callback;
            this.cancel = new CancellationTokenSource();
        }

        public void Start()
        {
            // Each Start binds to the token source current at that moment. Stop swaps in a fresh
            // source and cancels the old one, so every timer started earlier ends at its next tick
            // without running the callback, while later Starts are unaffected.
            var clone = cancel;
            Device.StartTimer(timespan, () =>
            {
                if (clone.IsCancellationRequested)
                    return false;

                callback.Invoke();

                return true;
            });
        }

        public void Stop()
        {
            Interlocked.Exchange(ref cancel, new CancellationTokenSource()).Cancel();
        }

        public void Dispose()
        {
        }
    }
}
