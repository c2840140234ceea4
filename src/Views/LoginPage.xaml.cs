/*
 * Signs a user in against the app's service manager, loads their profile into App.User and
 * replaces the application's main page with MainCategoryPage when both steps succeed. The login
 * button, the constructor's remembered-credential path and GetProfile all repeat the same
 * sequence: check connectivity, call the service, deserialize result_OBJECT as JSON into
 * mbFasterUser and accept it only when its ID is positive. Settings holds the shared state
 * (authentication flag, stored credentials, remember-me choice). App.OldPageCP is the page that
 * the back button restores.
 */
using Com.OneSignal;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Services;
using System;
using Zalvaren.Dratalio.Mobile.App.Helper;
using Zalvaren.Dratalio.Mobile.App.HelperPlugin;
using Zalvaren.Dratalio.Mobile.App.Models;
using Zalvaren.Dratalio.Mobile.App.ViewModels;
using Zalvaren.Dratalio.Mobile.App.Language;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Mobile;

namespace Zalvaren.Dratalio.Mobile.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        public LoginPage()
        {

            // Auto-login runs only when remember-me is on and both stored credentials are
            // non-empty. PassRemember is async void, so the constructor carries on once it reaches
            // its first await, and the page change happens later.
            if (Settings.RememberMe && !string.IsNullOrEmpty(Settings.UserName) && !string.IsNullOrEmpty(Settings.UserPassword))
            {
                PassRemember();
            }

            InitializeComponent();
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);

            // A popup left open from earlier navigation is closed when this page is built. The pop
            // is not awaited.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync(true);
            }
        }

        /// <summary>
        /// When the device is offline, only a toast is shown and the activity indicator is never
        /// turned on. Any exception thrown during login or profile loading shows the same
        /// invalid-user alert as a rejected login.
        /// </summary>
        private async void xBtnLogin_Clicked(object sender, EventArgs e)
        {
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
                    else
                    {
                        // The credentials are saved to Settings only after the service accepts
                        // them. The profile is fetched with a separate call after that.
                        if (await App._ServiceManager.GetLoginStatus(xUserName.Text, xPassword.Text))
                        {
                            Settings.IsAuthenticated = true;
                            Settings.UserName = xUserName.Text;
                            Settings.UserPassword = xPassword.Text;
                            // This only ever sets RememberMe to true. Turning it off is handled by
                            // xRememberMe_Toggled.
                            if (xRememberMe.IsToggled)
                            {
                                Settings.RememberMe = true;
                            }
                            mbActionResult ActionResult = await App._ServiceManager.GetProfile();

                            if (ActionResult.result_BOOL && ActionResult.result_OBJECT != null)
                            {
                                // result_OBJECT is turned back into text and parsed as JSON. A
                                // user counts as valid only if the result is non-null and its ID
                                // is greater than zero.
                                mbFasterUser Usr = JsonConvert.DeserializeObject<mbFasterUser>(ActionResult.result_OBJECT.ToString());

                                if (Usr != null && Usr.ID > 0)
                                {
                                    App.User = Usr;
                                    // The push-notification external id joins the user ID and the
                                    // upper-cased user name, so ID 42 with user name "ali" gives
                                    // "42_ALI".
                                    string external_user_Id = Usr.ID.ToString() + "_" + Settings.UserName.ToUpper();
                                    OneSignal.Current.SetExternalUserId(external_user_Id);
                                    // Recording this page lets OnBackButtonPressed on other pages
                                    // that read App.OldPageCP return here.
                                    App.OldPageCP = this;
                                    Application.Current.MainPage = new MainCategoryPage();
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
                            Settings.IsAuthenticated = false;
                            await DisplayAlert(ApplicationResource.lang_uyari, ApplicationResource.lang_hatali_kullanici, ApplicationResource.lang_tamam);
                            xActivity.IsVisible = false;
                            xActivity.IsRunning = false;
                        }
                    }
                }
                catch (Exception ex)
                {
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
        /// Keeps Settings.RememberMe in step with the switch every time it changes, in either
        /// direction.
        /// </summary>
        private void xRememberMe_Toggled(object sender, ToggledEventArgs e)
        {
            Settings.RememberMe = xRememberMe.IsToggled;
        }

        private async void BtnSettings_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushModalAsync(new SettingsPage());
        }

        /// <summary>
        /// App.User is reset to an empty mbFasterUser before the request. If the profile call fails
        /// or returns ID 0, App.User stays empty and does not keep the previous user.
        /// </summary>
        public async void GetProfile()
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                App.User = new mbFasterUser();
                mbActionResult ActionResult = await App._ServiceManager.GetProfile();
                if (ActionResult.result_BOOL && ActionResult.result_OBJECT != null)
                {
                    mbFasterUser Kullanici = JsonConvert.DeserializeObject<mbFasterUser>(ActionResult.result_OBJECT.ToString());
                    if (Kullanici != null && Kullanici.ID > 0)
                    {
                        App.User = Kullanici;
                    }
                }
            }
            else
            {
                XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
            }
        }


        /// <summary>
        /// Replaces the whole main page rather than pushing onto the navigation stack, so this page
        /// is saved first as the back target.
        /// </summary>
        private void XBtnNewUser_Clicked(object sender, EventArgs e)
        {
            App.OldPageCP = this;
            Application.Current.MainPage = new NewUser();
        }

        private async void ForgetPassword_Tapped(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PushAsync(new PopupPage.ForgotPasswordSMS(), true);
        }

        /// <summary>
        /// Repeats the login-button success path using stored credentials, but shows no alert when
        /// it fails. In that case the login page simply stays in place. Unlike the button path, it
        /// does not set App.OldPageCP.
        /// </summary>
        public async void PassRemember()
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                if (await App._ServiceManager.GetLoginStatus(Settings.UserName, Settings.UserPassword))
                {
                    Settings.IsAuthenticated = true;
                    mbActionResult ActionResult = await App._ServiceManager.GetProfile();

                    if (ActionResult.result_BOOL && ActionResult.result_OBJECT != null)
                    {
                        mbFasterUser Usr = JsonConvert.DeserializeObject<mbFasterUser>(ActionResult.result_OBJECT.ToString());

                        if (Usr != null && Usr.ID > 0)
                        {
                            App.User = Usr;
                            //bildirimler için user idsi ve table adı verilir
                            string external_user_Id = Usr.ID.ToString() + "_" + Settings.UserName.ToUpper();
                            OneSignal.Current.SetExternalUserId(external_user_Id);
                            Application.Current.MainPage = new MainCategoryPage();

                        }
                    }
                }
            }
            else
            {
                XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
            }



        }

        /// <summary>
        /// Returning true consumes the hardware back press. Instead of the default navigation, the
        /// main page is switched to whatever App.OldPageCP holds, after closing any open popup.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync(true);
            }
            Application.Current.MainPage = App.OldPageCP;

            return true;
        }
    }
}
