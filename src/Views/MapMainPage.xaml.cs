/*
 * Hosts a tab strip whose content area switches between a firm list, an opportunities view and a
 * notification list. The constructor sets the shared App.DefaultPosition, either from the passed
 * position when both coordinates are positive or by starting a location lookup. It then shows the
 * firm list for the given category and, on a "MsgHizmetDisi" message from FirmListView, shows an
 * alert. Each tab handler sets App.IsBusy before swapping content and ignores taps while the flag
 * is set. The back button replaces the main page with MainCategoryPage.
 */
using System;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Rg.Plugins.Popup.Services;
using Zalvaren.Dratalio.Mobile.App.Helper;
using Zalvaren.Dratalio.Mobile.App.Language;
using Zalvaren.Dratalio.Mobile.App.Models;
using Zalvaren.Dratalio.Mobile.App.Views.Maps;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Application = Xamarin.Forms.Application;
using Xamarin.Forms.Xaml;
using Location = Xamarin.Essentials.Location;

namespace Zalvaren.Dratalio.Mobile.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MapMainPage : ContentPage
    {
        mbFasterFirmCategory _firmaCategory = new mbFasterFirmCategory();

        public MapMainPage(Position _position, mbFasterFirmCategory firmaCategory)
        {
            InitializeComponent();
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
            // A position with a zero or negative latitude or longitude counts as unset, so (41.0,
            // -8.6) goes to ControlLocation. The accepted branch writes into the existing
            // App.DefaultPosition object, while ControlLocation assigns a new Position object.
            if (_position != null && _position.Latitude > 0 && _position.Longitude > 0)
            {
                App.DefaultPosition.Latitude = _position.Latitude;
                App.DefaultPosition.Longitude = _position.Longitude;
            }
            else
            {
                ControlLocation();
            }

            _firmaCategory = firmaCategory;
            // ControlLocation is async void and is not awaited. It returns at its first await, so
            // this view receives whatever App.DefaultPosition holds before the lookup finishes.
            viewTabbed.Content = new FirmListView(_firmaCategory, App.DefaultPosition, this);
            MessagingCenter.Subscribe<FirmListView, string>(this, "MsgHizmetDisi", (page, filter) =>
            {
                DisplayAlert(ApplicationResource.lang_uyari, filter + ApplicationResource.lang_magaza_hizmet_disi, "OK");
            });
            App.OldPageCP = this;
            // One PopAsync request is issued per counted popup. The calls are not awaited, so the
            // constructor goes on before the popups have closed.
            var popupStack = PopupNavigation.Instance.PopupStack;
            if (popupStack.Count > 0)
            {
                for (int p = 0; p < popupStack.Count; p++)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
        }
        /// <summary>
        /// Returns true so the platform's default back handling does not run. Instead, the top
        /// popup is closed if one is open, and the main page is swapped to MainCategoryPage on the
        /// main thread. The result of base.OnBackButtonPressed is discarded.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync(true);
            }
            Device.BeginInvokeOnMainThread(async () =>
            {
                Application.Current.MainPage = new MainCategoryPage();
                base.OnBackButtonPressed();
            });
            return true;
        }

        /// <summary>
        /// The three tab handlers follow one pattern: the selected tab's label turns bold and black
        /// (#000), the other two turn normal and grey (#999), and a new view instance replaces the
        /// content, so the previous view's state is not reused.
        /// </summary>
        private void SlMenuFirm_Tapped(object sender, EventArgs e)
        {
            if (App.IsBusy) { return; }
            App.IsBusy = true;
            lblMenuFirm.FontAttributes = FontAttributes.Bold;lblMenuFirm.TextColor = Color.FromHex("#000");
            lblMenuNoti.FontAttributes = FontAttributes.None;lblMenuNoti.TextColor = Color.FromHex("#999");
            lblMenuOpport.FontAttributes = FontAttributes.None;lblMenuOpport.TextColor = Color.FromHex("#999");
            viewTabbed.Content = new FirmListView(_firmaCategory, App.DefaultPosition, this);
        }
        private void SlMenuOpport_Tapped(object sender, EventArgs e)
        {
            if (App.IsBusy) { return; }
            App.IsBusy = true;
            lblMenuFirm.FontAttributes = FontAttributes.None;lblMenuFirm.TextColor = Color.FromHex("#999");
            lblMenuNoti.FontAttributes = FontAttributes.None;lblMenuNoti.TextColor = Color.FromHex("#999");
            lblMenuOpport.FontAttributes = FontAttributes.Bold;lblMenuOpport.TextColor = Color.FromHex("#000");
            viewTabbed.Content = new OpportView(this);
        }
        private void SlMenuNoti_Tapped(object sender, EventArgs e)
        {
            if (App.IsBusy) { return; }
            App.IsBusy = true;
            lblMenuFirm.FontAttributes = FontAttributes.None;lblMenuFirm.TextColor = Color.FromHex("#999");
            lblMenuNoti.FontAttributes = FontAttributes.Bold;lblMenuNoti.TextColor = Color.FromHex("#000");
            lblMenuOpport.FontAttributes = FontAttributes.None;lblMenuOpport.TextColor = Color.FromHex("#999");
            viewTabbed.Content = new NotiListView(this);
        }

        /// <summary>
        /// async void, so no caller can await it or see its exceptions, which is why every failure
        /// is handled here. It tries the cached last known location first, then a fresh
        /// medium-accuracy fix, then Plugin.Geolocator with a desired accuracy of 50. Any position
        /// found becomes App.DefaultPosition, but it is saved to Settings only when both
        /// coordinates are positive. For example, (-33.9, 18.4) is used for this session but not
        /// stored.
        /// </summary>
        async void ControlLocation()
        {
            try
            {
                var lastKnown = await Geolocation.GetLastKnownLocationAsync();
                if (lastKnown != null)
                {
                    App.DefaultPosition = new Position() { Latitude = lastKnown.Latitude, Longitude = lastKnown.Longitude };
                    if (lastKnown.Latitude > 0 && lastKnown.Longitude > 0)
                    {
                        Zalvaren.Dratalio.Mobile.App.Helper.Settings.LastLatitude = lastKnown.Latitude;
                        Zalvaren.Dratalio.Mobile.App.Helper.Settings.LastLongitude = lastKnown.Longitude;
                    }
                }
                else
                {
                    // Reached only when no last known location exists; this asks the device for a
                    // new fix.
                    var location = await Geolocation.GetLocationAsync(new GeolocationRequest(GeolocationAccuracy.Medium));
                    if (location != null)
                    {
                        App.DefaultPosition = new Position() { Latitude = location.Latitude, Longitude = location.Longitude };
                        if (location.Latitude > 0 && location.Longitude > 0)
                        {
                            Zalvaren.Dratalio.Mobile.App.Helper.Settings.LastLatitude = location.Latitude;
                            Zalvaren.Dratalio.Mobile.App.Helper.Settings.LastLongitude = location.Longitude;
                        }
                    }
                    else
                    {
                        // Reached only when GetLocationAsync returned null. The awaited
                        // GetPositionAsync result is used without a null check, and any exception
                        // it raises falls to the catches below.
                        var locator = CrossGeolocator.Current;
                        locator.DesiredAccuracy = 50;
                        var position = await locator.GetPositionAsync();
                        App.DefaultPosition = new Position() { Latitude = position.Latitude, Longitude = position.Longitude };
                        if (position.Latitude > 0 && position.Longitude > 0)
                        {
                            Zalvaren.Dratalio.Mobile.App.Helper.Settings.LastLatitude = position.Latitude;
                            Zalvaren.Dratalio.Mobile.App.Helper.Settings.LastLongitude = position.Longitude;
                        }
                    }
                }
            }
            catch (FeatureNotEnabledException ex)
            {
                // Location services are off: open the app settings, then still try
                // Plugin.Geolocator for a position; if that fails too, say so as below.
                DependencyService.Get<IDeviceLocationSettings>().OpenAppSettings();

                try
                {
                    // Runs after the settings screen has been requested, so it may find a position
                    // if location is enabled in time.
                    var locator = CrossGeolocator.Current;
                    locator.DesiredAccuracy = 50;
                    var position = await locator.GetPositionAsync();
                    App.DefaultPosition = new Position() { Latitude = position.Latitude, Longitude = position.Longitude };
                    if (position.Latitude > 0 && position.Longitude > 0)
                    {
                        Zalvaren.Dratalio.Mobile.App.Helper.Settings.LastLatitude = position.Latitude;
                        Zalvaren.Dratalio.Mobile.App.Helper.Settings.LastLongitude = position.Longitude;
                    }
                }
                catch (Exception)
                {
                    await DisplayAlert(ApplicationResource.lang_konum_bilgisi, ApplicationResource.lang_mevcut_konuma_ulasilamadi, ApplicationResource.lang_tamam);
                }
            }
            catch (PermissionException ex)
            {
            }
            catch (Exception ex)
            {
                // Any other failure shows the same alert as the fallback branch. A
                // PermissionException, caught just above, ends the method with no message and
                // leaves App.DefaultPosition as it was.
                await DisplayAlert(ApplicationResource.lang_konum_bilgisi, ApplicationResource.lang_mevcut_konuma_ulasilamadi, ApplicationResource.lang_tamam);
            }
        }
    }
}
