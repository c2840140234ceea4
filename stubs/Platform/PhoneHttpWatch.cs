// Stand-in for the phone's platform: lets the main loop know that HTTP requests are still on their way (the app is busy).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Platform
{
    /// <summary>Counts HttpClient requests in flight through the runtime's "HttpHandlerDiagnosticListener" events.</summary>
    sealed class PhoneHttpWatch : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
    {
        const string RequestEvent = "System.Net.Http.Request";
        const string ResponseEvent = "System.Net.Http.Response";
        int _inFlight;
        readonly List<IDisposable> _subscriptions = new List<IDisposable>();

        public int InFlight => Volatile.Read(ref _inFlight);

        public event Action Changed;

        public void Start() => _subscriptions.Add(DiagnosticListener.AllListeners.Subscribe(this));

        void IObserver<DiagnosticListener>.OnNext(DiagnosticListener listener)
        {
            if (listener.Name == "HttpHandlerDiagnosticListener")
                lock (_subscriptions)
                    _subscriptions.Add(listener.Subscribe(this, name => name == RequestEvent || name == ResponseEvent));
        }

        void IObserver<KeyValuePair<string, object>>.OnNext(KeyValuePair<string, object> e)
        {
            lock (_subscriptions)
            {
                if (e.Key == RequestEvent)
                    _inFlight++;
                else if (e.Key == ResponseEvent && _inFlight > 0)
                    _inFlight--;
            }
            Changed?.Invoke();
        }

        void IObserver<DiagnosticListener>.OnCompleted() { }
        void IObserver<DiagnosticListener>.OnError(Exception error) { }
        void IObserver<KeyValuePair<string, object>>.OnCompleted() { }
        void IObserver<KeyValuePair<string, object>>.OnError(Exception error) { }
    }
}
