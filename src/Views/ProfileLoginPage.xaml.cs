/*
 * Runs the login screen and the silent re-login that uses stored credentials. Both paths share the
 * same steps: check connectivity, validate the name and password with
 * App._ServiceManager.GetLoginStatus, fetch the profile as JSON, and keep it in App.User only if
 * its ID is positive. They then tag the OneSignal subscription with an external user ID and
 * replace Application.Current.MainPage with a new ProfilePage. Screens are switched by replacing
 * MainPage instead of pushing them, so the back target travels through App.OldPageCP. The
 * constructor copies App.OldPageCP into _oldPage, and the handlers that open another screen set
 * App.OldPageCP to this page first.
 */
using Com.OneSignal;
using Plugin.Connectivity;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Rg.Plugins.Popup.Services;
using System;
using Zalvaren.Dratalio.Mobile.App.Helper;
using Zalvaren.Dratalio.Mobile.App.HelperPlugin;
using Zalvaren.Dratalio.Mobile.App.Language;
using Zalvaren.Dratalio.Mobile.App.Models;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using Application = Xamarin.Forms.Application;

namespace Zalvaren.Dratalio.Mobile.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfileLoginPage : ContentPage
    {
        // The page that opened this one; App.OldPageCP is set to this page while a page opened
        // from here is shown, so back needs its own target.
        ContentPage _oldPage;

        public ProfileLoginPage()
        {

            // Auto-login runs only when RememberMe is set and both the stored name and password
            // are non-empty. PassRemember is async void, so the constructor does not wait for it:
            // the page is built and shown, and MainPage may be replaced later when the login
            // succeeds.
            if (Zalvaren.Dratalio.Mobile.App.Helper.Settings.RememberMe && !string.IsNullOrEmpty(Zalvaren.Dratalio.Mobile.App.Helper.Settings.UserName) && !string.IsNullOrEmpty(Zalvaren.Dratalio.Mobile.App.Helper.Settings.UserPassword))
            {
                PassRemember();
            }
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);
            slMainContent.HeightRequest = App.ScreenSize.ScreenHeight;
            // Captured now because the handlers below overwrite App.OldPageCP with this page
            // before they open another screen.
            _oldPage = App.OldPageCP;
            GetPosition();
            // A popup left open by the previous screen is closed. A constructor cannot await, so
            // the pop finishes on its own.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync(true);
            }
        }

        void BtnImageMapPageEvent_Clicked(object sender, EventArgs e)
        {
            // App.IsBusy is a flag shared across pages that stops repeated taps. It is cleared
            // elsewhere, for example in the finally block of ProfilePage.ProfileInfo.
            if (App.IsBusy)
            {
                return;
            }
            App.IsBusy = true;

            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync(true);
            }

            // The map opens at App.DefaultPosition with App.DefaultFirmCategory, not at the device
            // position. The values are copied into a Geolocator Position because MapMainPage takes
            // that type.
            var pos = new Plugin.Geolocator.Abstractions.Position() { Latitude = App.DefaultPosition.Latitude, Longitude = App.DefaultPosition.Longitude };
            Application.Current.MainPage = new MapMainPage(pos, App.DefaultFirmCategory);
        }



        void BtnImageLangPageEvent_Clicked(object sender, EventArgs e)
        {

            btnImageLangPage.ScaleTo(1.2, 200, Easing.Linear);

            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync(true);
            }
            // Building the new ProfilePage here runs its constructor at once, including its
            // location lookup and profile loading, before the popup is shown.
            PopupNavigation.Instance.PushAsync(new Zalvaren.Dratalio.Mobile.App.Views.PopupPage.LanguagePopupPage(new ProfilePage()), true);


            btnImageLangPage.ScaleTo(1, 200, Easing.Linear);
        }

        Position Position { get; set; }
        /// <summary>
        /// Starts and forgets the location lookup, so Position keeps its default value until a fix
        /// arrives. DesiredAccuracy is given in metres.
        /// </summary>
        public async void GetPosition()
        {
            // Location off, denied or timed out: the page works on without a position.
            try
            {
                var locator = CrossGeolocator.Current;
                locator.DesiredAccuracy = 50;

                Position = await locator.GetPositionAsync();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returning true marks the hardware back press as handled, so the platform does not run
        /// its own back action. The previous page is restored by setting it as MainPage.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync(true);
            }
            Application.Current.MainPage = _oldPage;
            return true;
        }



        /// <summary>
        /// Unlike OnBackButtonPressed, this handler awaits the popup removal before it swaps
        /// MainPage.
        /// </summary>
        private async void BtnBack_Clicked(object sender, EventArgs e)
        {

            await btnBackImage.ScaleTo(1.2, 200, Easing.Linear);

            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                await PopupNavigation.Instance.PopAsync(true);
            }
            Application.Current.MainPage = _oldPage;

            await btnBackImage.ScaleTo(1, 200, Easing.Linear);
        }

        private async void xBtnLogin_Clicked(object sender, EventArgs e)
        {
            // When offline, only a toast is shown and no service call is made.
            if (CrossConnectivity.Current.IsConnected)
            {
                xActivity.IsVisible = true;
                xActivity.IsRunning = true;
                try
                {
                    if (string.IsNullOrEmpty(xUserName.Text) || string.IsNullOrEmpty(xPassword.Text))
                    {
                        await DisplayAlert(ApplicationResource.lang_dogrulama, ApplicationResource.lang_kullanizi_adi_sifre_alani_bos_birakilamaz, ApplicationResource.lang_tamam);
                        xActivity.IsVisible = false;
                        return;
                    }

                    // On success, the name and password are written to Settings, which is where
                    // the constructor reads them for auto-login. RememberMe is only ever set to
                    // true here; turning it off goes through xRememberMe_Toggled.
                    if (await App._ServiceManager.GetLoginStatus(xUserName.Text, xPassword.Text))
                    {
                        Zalvaren.Dratalio.Mobile.App.Helper.Settings.IsAuthenticated = true;
                        Zalvaren.Dratalio.Mobile.App.Helper.Settings.UserName = xUserName.Text;
                        Zalvaren.Dratalio.Mobile.App.Helper.Settings.UserPassword = xPassword.Text;
                        if (xRememberMe.IsToggled)
                        {
                            Zalvaren.Dratalio.Mobile.App.Helper.Settings.RememberMe = true;
                        }
                        // The service returns an mbActionResult whose result_OBJECT is turned back
                        // into a string and deserialized. The success flag and a non-null object
                        // are both required.
                        mbActionResult res = await App._ServiceManager.GetProfile();
                        if (res.result_BOOL && res.result_OBJECT != null)
                        {
                            mbFasterUser profile = Newtonsoft.Json.JsonConvert.DeserializeObject<mbFasterUser>(res.result_OBJECT.ToString());
                            // A positive ID is what marks a real user. A profile that deserializes
                            // with ID 0 falls through to the wrong-user alert.
                            if (profile != null && profile.ID > 0)
                            {
                                App.User = profile;

                                // The ID is combined with the upper-cased stored name, for example
                                // ID 42 and name "user1" give "42_USER1".
                                string external_user_Id = profile.ID.ToString() + "_" + Zalvaren.Dratalio.Mobile.App.Helper.Settings.UserName.ToUpper();
                                OneSignal.Current.SetExternalUserId(external_user_Id);

                                // This must be set before ProfilePage is constructed, because its
                                // constructor reads App.OldPageCP into its own back target.
                                App.OldPageCP = this;
                                Application.Current.MainPage = new ProfilePage();
                                xActivity.IsVisible = false;
                                xActivity.IsRunning = false;
                                return;

                            }
                        }
                        // The profile request failed or gave no valid user.
                        await DisplayAlert(ApplicationResource.lang_uyari, ApplicationResource.lang_hatali_kullanici, ApplicationResource.lang_tamam);
                        xActivity.IsVisible = false;
                        xActivity.IsRunning = false;
                    }
                    else
                    {
                        // A rejected login clears IsAuthenticated but leaves any stored name and
                        // password in place.
                        Zalvaren.Dratalio.Mobile.App.Helper.Settings.IsAuthenticated = false;
                        await DisplayAlert(ApplicationResource.lang_uyari, ApplicationResource.lang_hatali_kullanici, ApplicationResource.lang_tamam);
                        xActivity.IsVisible = false;
                        xActivity.IsRunning = false;
                        return;

                    }
                }
                catch (Exception ex)
                {
                    // Any exception, whether from the network, the service or deserialization,
                    // produces the same alert as a rejected login.
                    await DisplayAlert(ApplicationResource.lang_uyari, ApplicationResource.lang_hatali_kullanici, ApplicationResource.lang_tamam);
                    xActivity.IsVisible = false;
                    xActivity.IsRunning = false;

                }
            }
            else
            {
                XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
            }
        }

        /// <summary>
        /// Each toggle is saved at once, whether or not a login follows.
        /// </summary>
        private void xRememberMe_Toggled(object sender, ToggledEventArgs e)
        {

            Zalvaren.Dratalio.Mobile.App.Helper.Settings.RememberMe = xRememberMe.IsToggled;
        }

        private async void BtnSettings_Clicked(object sender, EventArgs e)
        {
            // Settings is pushed modally through Navigation, while the other screens replace
            // MainPage.
            await Navigation.PushModalAsync(new SettingsPage());
        }


        /// <summary>
        /// App.User is reset to an empty mbFasterUser before the request. While the request runs,
        /// and if it fails, App.User has ID 0, which ProfilePage.ProfileInfo treats as "not
        /// loaded".
        /// </summary>
        public async void GetProfile()
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                App.User = new mbFasterUser();
                mbActionResult result = await App._ServiceManager.GetProfile();
                if (result.result_BOOL && result.result_OBJECT != null)
                {
                    mbFasterUser profile = Newtonsoft.Json.JsonConvert.DeserializeObject<mbFasterUser>(result.result_OBJECT.ToString());
                    if (profile != null && profile.ID > 0)
                    {
                        App.User = profile;

                    }
                }
            }
            else
            {
                XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
            }
        }

        private void XBtnNewUser_Clicked(object sender, EventArgs e)
        {
            // The same handoff as the other screen changes: this page is recorded as the back
            // target before MainPage is replaced.
            App.OldPageCP = this;
            Application.Current.MainPage = new NewUser();
        }

        async void ForgetPassword_Tapped(object sender, EventArgs e)
        {


            // Any open popup is closed first so the forgot-password popup is not stacked on top of
            // it.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                await PopupNavigation.Instance.PopAsync(true);
            }
            await PopupNavigation.Instance.PushAsync(new Views.PopupPage.ForgotPasswordSMS(), true);
        }



        /// <summary>
        /// Follows the same success path as xBtnLogin_Clicked but uses the stored Settings and
        /// shows nothing on failure, so the login page simply stays. App.OldPageCP is not set here,
        /// so the ProfilePage takes whatever page was recorded before.
        /// </summary>
        public async void PassRemember()
        {

            if (CrossConnectivity.Current.IsConnected)
            {
                if (await App._ServiceManager.GetLoginStatus(Zalvaren.Dratalio.Mobile.App.Helper.Settings.UserName, Zalvaren.Dratalio.Mobile.App.Helper.Settings.UserPassword))
                {
                    Zalvaren.Dratalio.Mobile.App.Helper.Settings.IsAuthenticated = true;
                    mbActionResult res = await App._ServiceManager.GetProfile();
                    if (res.result_BOOL && res.result_OBJECT != null)
                    {
                        mbFasterUser profile = Newtonsoft.Json.JsonConvert.DeserializeObject<mbFasterUser>(res.result_OBJECT.ToString());
                        if (profile != null && profile.ID > 0)
                        {
                            App.User = profile;

                            string external_user_Id = profile.ID.ToString() + "_" + Zalvaren.Dratalio.Mobile.App.Helper.Settings.UserName.ToUpper();
                            OneSignal.Current.SetExternalUserId(external_user_Id);

                            Application.Current.MainPage = new ProfilePage();
                        }
                    }
                }
            }
            else
            {
                // This can appear at app start, because the constructor calls this method when
                // credentials are remembered.
                XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
            }
        }
    }
}
