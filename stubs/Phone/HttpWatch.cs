// Stand-in for the phone platform (stubs/Phone): counts the app's HTTP requests that are under way
// (through .NET's HttpClient diagnostics), so the host can wait for the service's answers before it
// takes the next piped command.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace SELROZA.BendCalc.Phone
{
    public sealed class HttpWatch : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
    {
        static int _inFlight;
        static int _started;

        /// <summary>HTTP requests sent and not yet answered.</summary>
        public static int InFlight => Volatile.Read(ref _inFlight);

        /// <summary>Starts counting (once per process).</summary>
        public static void Start()
        {
            if (Interlocked.Exchange(ref _started, 1) == 0) DiagnosticListener.AllListeners.Subscribe(new HttpWatch());
        }

        void IObserver<DiagnosticListener>.OnNext(DiagnosticListener listener)
        {
            if (listener.Name == "HttpHandlerDiagnosticListener") listener.Subscribe(this);
        }

        void IObserver<KeyValuePair<string, object>>.OnNext(KeyValuePair<string, object> e)
        {
            if (e.Key == "System.Net.Http.HttpRequestOut.Start") Interlocked.Increment(ref _inFlight);
            else if (e.Key == "System.Net.Http.HttpRequestOut.Stop") Interlocked.Decrement(ref _inFlight);
        }

        void IObserver<DiagnosticListener>.OnCompleted() { }
        void IObserver<DiagnosticListener>.OnError(Exception error) { }
        void IObserver<KeyValuePair<string, object>>.OnCompleted() { }
        void IObserver<KeyValuePair<string, object>>.OnError(Exception error) { }
    }
}
