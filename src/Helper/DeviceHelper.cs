/*
 * Carries the device's screen height, returned by IDeviceHelper.GetDevice.
 */
namespace Zalvaren.Dratalio.Mobile.App.Helper
{
    public class DeviceHelper
    {
        public double ScreenHeight { get; set; }
    }
}
