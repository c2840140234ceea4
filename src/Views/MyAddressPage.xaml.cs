/*
 * Shows the user's saved addresses in a list and lets each one be opened on a map, edited or
 * deleted, and new ones added. The constructor loads the list from App._ServiceManager behind a
 * loading popup. The empty-list message starts visible and is hidden only when a non-empty list
 * arrives. Navigation replaces Application.Current.MainPage directly, with App.OldPageCP naming
 * the page to return to. App.IsBusy blocks repeated map taps and is cleared when a list load ends.
 */
using Plugin.Connectivity;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Globalization;
using Zalvaren.Dratalio.Mobile.App.HelperPlugin;
using Zalvaren.Dratalio.Mobile.App.Language;
using Zalvaren.Dratalio.Mobile.App.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using Application = Xamarin.Forms.Application;

namespace Zalvaren.Dratalio.Mobile.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyAddressPage : ContentPage
    {
        public MyAddressPage()
        {
            InitializeComponent();

            On<iOS>().SetUseSafeArea(true);

            slEmptylistMessage.IsVisible = true;
            // Pops the top popup if one is still open, before the list load pushes its own loading
            // popup.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
                PopupNavigation.Instance.PopAsync();
            // GetListAddress is async void, so the constructor returns before the list arrives.
            GetListAddress();
        }

        protected override bool OnBackButtonPressed()
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
                PopupNavigation.Instance.PopAsync();

            // Back replaces the main page with App.OldPageCP instead of popping a navigation
            // stack. Returning true stops the platform's default back handling.
            Application.Current.MainPage = App.OldPageCP;

            return true;
        }

        protected async void GetListAddress()
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                try
                {
                    await PopupNavigation.Instance.PushAsync(new PopupPage.LoadingPage());

                    mbActionResult result = await App._ServiceManager.GetListAddress();

                    // result_OBJECT carries JSON text. The list is filled only when the success
                    // flag is set and a payload is present.
                    if (result.result_BOOL && result.result_OBJECT != null)
                    {
                        List<mbAddress> _viewModelResult = Newtonsoft.Json.JsonConvert.DeserializeObject<List<mbAddress>>(result.result_OBJECT.ToString());
                        // An empty array leaves the message visible and ItemsSource unchanged.
                        if (_viewModelResult.Count > 0)
                        {
                            lvAddressList.ItemsSource = _viewModelResult;
                            slEmptylistMessage.IsVisible = false;
                        }
                    }

                    // On success the loading popup is popped unconditionally. The catch block pops
                    // only if the stack is non-empty.
                    await PopupNavigation.Instance.PopAsync();
                }
                catch (Exception)
                {
                    slEmptylistMessage.IsVisible = true;
                    if (PopupNavigation.Instance.PopupStack.Count > 0)
                        await PopupNavigation.Instance.PopAsync();
                }
                finally
                {
                    // Clears App.IsBusy whether the load succeeded or failed. BtnAddressMap_Tapped
                    // checks and sets this flag.
                    App.IsBusy = false;
                }
            }
            else
            {
                XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
            }
        }

        private void BtnAddressMap_Tapped(object sender, EventArgs e)
        {
            // Ignores taps while App.IsBusy is set, so a double tap opens only one map page.
            if (App.IsBusy)
                return;

            App.IsBusy = true;

            mbAddress address = (mbAddress)((TappedEventArgs)e).Parameter;

            // Coordinates are stored as strings and parsed with invariant culture, so "41.01"
            // reads as 41.01 even on a device whose locale uses a comma decimal separator.
            // double.Parse throws on null or malformed text.
            double Latitude = double.Parse(address.Latitude, CultureInfo.InvariantCulture);
            double Longitude = double.Parse(address.Longitude, CultureInfo.InvariantCulture);

            // Records this instance in App.OldPageCP before the map page replaces it as main page.
            App.OldPageCP = this;

            Application.Current.MainPage = new MapMainPage(new Position()
            {
                Latitude = Latitude,
                Longitude = Longitude
            }, App.DefaultFirmCategory);
        }

        private async void BtnAddressDelete_Tapped(object sender, EventArgs e)
        {
            // DisplayAlert returns true for the lang_evet button and false for lang_hayir.
            var isAnswer = await DisplayAlert(ApplicationResource.lang_uyari, ApplicationResource.lang_adresi_silmek_istediginizden_eminmisiniz, ApplicationResource.lang_evet, ApplicationResource.lang_hayir);

            if (isAnswer)
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    mbAddress _address = (mbAddress)((TappedEventArgs)e).Parameter;
                    mbActionResult result = await App._ServiceManager
                    .DeleteAddressForUser(_address, Helper.Settings.LanguageCode);

                    if (result.result_BOOL && result.result_OBJECT != null)
                    {
                        await DisplayAlert(ApplicationResource.lang_bilgilendirme, result.result_STR, ApplicationResource.lang_tamam);
                        // Building a new MyAddressPage reloads the list from the service. A failed
                        // delete shows no message.
                        Application.Current.MainPage = new MyAddressPage();
                    }
                }
                else
                {
                    XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
                }
            }
        }

        private async void BtnAddAddress_Clicked(object sender, EventArgs e)
        {
            // Pulses the button to 1.2x over 300 ms, then back to 1 after the action.
            await this.btnAddAddress.ScaleTo(1.2, 300, Easing.Linear);
            // Adding requires a non-empty token, an expiry later than now and the authenticated
            // flag. Otherwise the login page replaces the main page.
            if (((!string.IsNullOrEmpty(Helper.Settings.Token)) && Helper.Settings.TokenExpiresDate > DateTime.Now) && Helper.Settings.IsAuthenticated)
            {
                // Passes null here, while Tapped_UpdateAddress passes the tapped address to the
                // same popup.
                await PopupNavigation.Instance.PushAsync(new PopupPage.AddAddress(null));
            }
            else
            {
                Application.Current.MainPage = new LoginPage();
            }
            await this.btnAddAddress.ScaleTo(1, 300, Easing.Linear);
        }

        private async void GetAddress()
        {
            var locator = CrossGeolocator.Current;
            // Sets a desired accuracy of 50 metres on the shared geolocator, then requests a
            // single position fix.
            locator.DesiredAccuracy = 50;

            await locator.GetPositionAsync();
        }

        private async void Tapped_UpdateAddress(object sender, EventArgs e)
        {
            var tappedArg = ((Xamarin.Forms.TappedEventArgs)e);
            // Taps with no bound parameter are ignored.
            if (tappedArg.Parameter != null)
            {
                mbAddress updateAdres = (mbAddress)tappedArg.Parameter;
                await PopupNavigation.Instance.PushAsync(new PopupPage.AddAddress(updateAdres));
            }
        }
    }
}
