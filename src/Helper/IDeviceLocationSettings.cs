namespace Zalvaren.Dratalio.Mobile.App.Helper
{
    /// <summary>Opens the device's location settings; implemented by the platform.</summary>
    public interface IDeviceLocationSettings
    {
        void OpenAppSettings();
    }
}
