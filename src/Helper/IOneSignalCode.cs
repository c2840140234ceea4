namespace Zalvaren.Dratalio.Mobile.App.Helper
{
    /// <summary>Starts push notifications again with another app id; implemented by the platform.</summary>
    public interface IOneSignalCode
    {
        void SetOneSignalCode(string appId);
    }
}
