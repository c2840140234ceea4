// Stand-in for the OneSignal SDK's client and init builder (Com.OneSignal.Abstractions): records the registration instead of talking to the push service.
namespace Com.OneSignal.Abstractions
{
    public sealed class OneSignalClient
    {
        internal OneSignalClient() { }

        /// <summary>App id the device was last registered with (EndInit); null before.</summary>
        public string AppId { get; private set; }

        /// <summary>Id the logged-in user was last bound with; null before.</summary>
        public string ExternalUserId { get; private set; }

        /// <summary>Starts registering the device for push with <paramref name="appId"/>; EndInit completes it.</summary>
        public OneSignalBuilder StartInit(string appId) => new OneSignalBuilder(this, appId);

        public void SetExternalUserId(string externalId) => ExternalUserId = externalId;

        internal void Register(string appId) => AppId = appId;
    }

    public sealed class OneSignalBuilder
    {
        readonly OneSignalClient _client;
        readonly string _appId;

        internal OneSignalBuilder(OneSignalClient client, string appId)
        {
            _client = client;
            _appId = appId;
        }

        public void EndInit() => _client.Register(_appId);
    }
}
