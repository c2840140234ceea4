// Stand-in for the phone's platform: lets the main loop know that HTTP requests are still on their way (the app is busy).
using System;
using System.Diagnostics.Tracing;
using System.Threading;

namespace Platform
{
    /// <summary>Counts HttpClient requests in flight through the runtime's "System.Net.Http" RequestStart/RequestStop events.</summary>
    sealed class PhoneHttpWatch : EventListener
    {
        int _inFlight;

        public int InFlight => Volatile.Read(ref _inFlight);

        public event Action Changed;

        protected override void OnEventSourceCreated(EventSource source)
        {
            if (source.Name == "System.Net.Http")
                EnableEvents(source, EventLevel.Informational);
        }

        protected override void OnEventWritten(EventWrittenEventArgs e)
        {
            if (e.EventName == "RequestStart")
                Interlocked.Increment(ref _inFlight);
            else if (e.EventName == "RequestStop" && Interlocked.Decrement(ref _inFlight) < 0)
                Interlocked.Exchange(ref _inFlight, 0);
            else
                return;
            Changed?.Invoke();
        }
    }
}
