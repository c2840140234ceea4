/*
 * Code-behind for the category start page: it loads the firm categories from the service into the
 * flow list, tries to find the device position in the background, and sends a tapped category or
 * the QR button to a new root page. The constructor starts both loads without awaiting them, so
 * the list and App.DefaultPosition can fill in after the page shows. A category tap reads
 * App.DefaultPosition at that moment, so a tap before the position arrives passes whatever value
 * it held before. Back presses are taken over to ask before closing the app.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Rg.Plugins.Popup.Services;
using Zalvaren.Dratalio.Mobile.App.Helper;
using Zalvaren.Dratalio.Mobile.App.Models;
using Zalvaren.Dratalio.Mobile.App.Views.QRCode;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Page = Xamarin.Forms.Page;

namespace Zalvaren.Dratalio.Mobile.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainCategoryPage : ContentPage
    {
        public MainCategoryPage()
        {
            InitializeComponent();

            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page
             .SetUseSafeArea(On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);

            flvCategory.HeightRequest = App.ScreenSize.ScreenHeight;
            App.OldPageCP = this;

            // Closes the topmost open popup, if any; PopAsync is not awaited, so construction goes
            // on while it closes.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync();
            }

            GetPosition();

            // The page is its own binding context, so bindings in the XAML resolve against this
            // page's properties, such as CommandCategory.
            BindingContext = this;
            GetFirmCategory();
        }

        /// <summary>
        /// A category tile: the firms of that category around the user, on the map page.
        /// </summary>
        public ICommand CommandCategory { get; } = new Command<mbFasterFirmCategory>(category =>
        {
            App.DefaultFirmCategory = category;
            // Replaces the root page rather than pushing, so there is no back stack to this page;
            // the map gets the position known at tap time.
            Xamarin.Forms.Application.Current.MainPage = new MapMainPage(App.DefaultPosition, category);
        });

        private async void GetFirmCategory()
        {
            // The category list is asked for in the current language; the payload arrives as an
            // object and is turned back into JSON text by ToString before being deserialized. On
            // failure or a null payload the list keeps its previous items.
            var result = await App._ServiceManager.GetListCompanyCategory(Settings.LanguageCode);
            if (result.result_BOOL && result.result_OBJECT != null)
                flvCategory.FlowItemsSource = Newtonsoft.Json.JsonConvert.DeserializeObject<List<mbFasterFirmCategory>>(result.result_OBJECT.ToString());
        }

        protected override bool OnBackButtonPressed()
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync();
            }

            // The dialog is awaited on the main thread after this method has already returned
            // true, so the back press is always consumed and the page only closes through the Yes
            // branch.
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (await DisplayAlert(Language.ApplicationResource.lang_dratalio,
                    Language.ApplicationResource.lang_drataliodan_cikmak_istiyormusunuz,
                    Language.ApplicationResource.lang_evet,
                    Language.ApplicationResource.lang_hayir))
                {
                    var closeAppHelper = DependencyService.Get<ICloseAppHelper>();

                    // Exit is called only where a platform has registered ICloseAppHelper; the
                    // base call follows either way.
                    if (closeAppHelper != null)
                    {
                        closeAppHelper.Exit();
                    }

                    base.OnBackButtonPressed();
                }
            });

            return true;
        }

        /// <summary>
        /// Async void: the constructor cannot await it, so every exception is caught here, and the
        /// position may be set after the page is shown.
        /// </summary>
        private async void GetPosition()
        {
            // Without location permission the method stops and App.DefaultPosition keeps its
            // previous value.
            var locationPermission = await CheckAndRequestPermissionAsync(new Permissions.LocationWhenInUse());

            if (locationPermission != PermissionStatus.Granted)
            {
                return;
            }

            try
            {
                // Tries three sources in order: the cached last fix, a fresh medium-accuracy fix,
                // then the Geolocator plugin; each later one runs only when the one before gave
                // null.
                var lastKnownLocation = await Geolocation.GetLastKnownLocationAsync();

                if (lastKnownLocation != null)
                {
                    App.DefaultPosition = new Plugin.Geolocator.Abstractions.Position
                    {
                        Latitude = lastKnownLocation.Latitude,
                        Longitude = lastKnownLocation.Longitude
                    };

                    // The last position is saved to Settings only when both coordinates are
                    // positive: 41.0, 29.0 is saved, while 41.0, -74.0 still sets
                    // App.DefaultPosition but leaves Settings as they were.
                    if (lastKnownLocation.Latitude > 0 && lastKnownLocation.Longitude > 0)
                    {
                        Settings.LastLatitude = lastKnownLocation.Latitude;
                        Settings.LastLongitude = lastKnownLocation.Longitude;
                    }
                }
                else
                {
                    var location = await Geolocation.GetLocationAsync(new GeolocationRequest(GeolocationAccuracy.Medium));

                    if (location != null)
                    {
                        App.DefaultPosition = new Plugin.Geolocator.Abstractions.Position
                        {
                            Latitude = location.Latitude,
                            Longitude = location.Longitude
                        };

                        if (location.Latitude > 0 && location.Longitude > 0)
                        {
                            Settings.LastLatitude = location.Latitude;
                            Settings.LastLongitude = location.Longitude;
                        }
                    }
                    else
                    {
                        var locator = Plugin.Geolocator.CrossGeolocator.Current;
                        // Desired accuracy for the plugin request, in metres.
                        locator.DesiredAccuracy = 50;

                        var newLocation = await locator.GetPositionAsync(null, null, false);

                        App.DefaultPosition = new Plugin.Geolocator.Abstractions.Position
                        {
                            Latitude = newLocation.Latitude,
                            Longitude = newLocation.Longitude
                        };

                        if (newLocation.Latitude > 0 && newLocation.Longitude > 0)
                        {
                            Settings.LastLatitude = newLocation.Latitude;
                            Settings.LastLongitude = newLocation.Longitude;
                        }
                    }
                }
            }
            catch (FeatureNotEnabledException fneEx)
            {
                // Opens the app's settings page through the platform service, then retries once
                // with the plugin.
                DependencyService.Get<IDeviceLocationSettings>().OpenAppSettings();

                // With location services still off this request fails too; the page then goes on
                // without a position, as the catches below do.
                try
                {
                    var locator = Plugin.Geolocator.CrossGeolocator.Current;
                    locator.DesiredAccuracy = 50;

                    var newLocation = await locator.GetPositionAsync(null, null, false);

                    App.DefaultPosition = new Plugin.Geolocator.Abstractions.Position
                    {
                        Latitude = newLocation.Latitude,
                        Longitude = newLocation.Longitude
                    };

                    if (newLocation.Latitude > 0 && newLocation.Longitude > 0)
                    {
                        Settings.LastLatitude = newLocation.Latitude;
                        Settings.LastLongitude = newLocation.Longitude;
                    }
                }
                catch (Exception)
                {
                }
            }
            catch (PermissionException pEx)
            {
            }
            catch (Exception)
            {
            }
        }

        private async System.Threading.Tasks.Task<PermissionStatus> CheckAndRequestPermissionAsync<T>(T permission)
            where T : Xamarin.Essentials.Permissions.BasePermission
        {
            // Requests only when the current status is not Granted; the returned status is the
            // request's answer, so a refusal comes back as not Granted.
            var status = await permission.CheckStatusAsync();
            if (status != PermissionStatus.Granted)
                status = await permission.RequestAsync();

            return status;
        }



        private void btnReadQR_Clicked(object sender, EventArgs e)
        {
            // Swaps the root page for the QR reader, as the category tap does for the map.
            Xamarin.Forms.Application.Current.MainPage = new QRCodeReaderPage();
        }
    }
}
