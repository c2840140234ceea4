// Stand-in for the OneSignal SDK's entry point (Com.OneSignal.OneSignal): no push service here; it takes the app id and external user id it is given and keeps neither.
using Com.OneSignal.Abstractions;

namespace Com.OneSignal
{
    public static class OneSignal
    {
        public static OneSignalClient Current { get; } = new OneSignalClient();
    }
}
