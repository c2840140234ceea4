namespace Zalvaren.Dratalio.Mobile.App.Helper
{
    /// <summary>Screen metrics of the device; the platform registers the implementation in DependencyService.</summary>
    public interface IDeviceHelper
    {
        DeviceHelper GetDevice();
    }
}
