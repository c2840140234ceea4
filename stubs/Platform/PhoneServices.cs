// Stand-in for the phone's platform: the platform side of the app's DependencyService hooks (system resources, toast, device, exit, settings, push id).
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Zalvaren.Dratalio.Mobile.App.Helper;
using Zalvaren.Dratalio.Mobile.App.HelperPlugin;

namespace Platform
{
    /// <summary>Theme resources of the platform (the Device.Styles keys); Application's constructor asks for them.</summary>
    sealed class PhoneSystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            // Application's constructor calls this right after it became Application.Current: the host attaches here.
            PhonePlatform.AttachApplication(Application.Current);
            var resources = new ResourceDictionary();
            resources[Device.Styles.TitleStyleKey] = LabelStyle(NamedSize.Title);
            resources[Device.Styles.SubtitleStyleKey] = LabelStyle(NamedSize.Subtitle);
            resources[Device.Styles.BodyStyleKey] = LabelStyle(NamedSize.Body);
            resources[Device.Styles.CaptionStyleKey] = LabelStyle(NamedSize.Caption);
            resources[Device.Styles.ListItemTextStyleKey] = LabelStyle(NamedSize.Default);
            resources[Device.Styles.ListItemDetailTextStyleKey] = LabelStyle(NamedSize.Small);
            return resources;
        }

        static Style LabelStyle(NamedSize size)
        {
            var style = new Style(typeof(Label));
            style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(size, typeof(Label)) });
            return style;
        }
    }

    /// <summary>The native toast: printed as "toast: ...".</summary>
    public sealed class PhoneToast : IToastMessage
    {
        public void LongAlert(string message) => PhonePlatform.RecordToast(message);
        public void ShortAlert(string message) => PhonePlatform.RecordToast(message);
    }

    /// <summary>Screen metrics of the phone.</summary>
    public sealed class PhoneDeviceHelper : IDeviceHelper
    {
        public DeviceHelper GetDevice() => new DeviceHelper { ScreenHeight = PhonePlatform.ScreenHeight };
    }

    /// <summary>Closing the app: recorded and printed; the process goes on (the runner decides).</summary>
    public sealed class PhoneCloseAppHelper : ICloseAppHelper
    {
        public void Exit() => PhonePlatform.RecordExit("exit");
    }

    /// <summary>The system's settings screen for this app: printed.</summary>
    public sealed class PhoneDeviceLocationSettings : IDeviceLocationSettings
    {
        public void OpenAppSettings() => PhonePlatform.RecordAppSettings();
    }

    /// <summary>Push registration: no push service here, the app id the app switches to goes nowhere.</summary>
    public sealed class PhoneOneSignalCode : IOneSignalCode
    {
        public void SetOneSignalCode(string appId) { }
    }
}
