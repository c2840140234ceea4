// Stand-in for the OneSignal SDK's client and init builder (Com.OneSignal.Abstractions): takes the registration and keeps nothing, there is no push service here.
namespace Com.OneSignal.Abstractions
{
    public sealed class OneSignalClient
    {
        internal OneSignalClient() { }

        /// <summary>Registering the device for push with <paramref name="appId"/> (EndInit): nothing to register with here.</summary>
        public OneSignalBuilder StartInit(string appId) => new OneSignalBuilder();

        public void SetExternalUserId(string externalId) { }
    }

    public sealed class OneSignalBuilder
    {
        internal OneSignalBuilder() { }

        public void EndInit() { }
    }
}
