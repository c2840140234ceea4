/*
 * Shows a login popup that checks credentials with the service, loads the user's profile and
 * closes on success. A successful login writes IsAuthenticated, the user name and the password to
 * Settings before the profile is requested. A profile with a positive ID becomes App.User and is
 * sent to OneSignal as an external user id. When remember-me is on and both credentials are
 * stored, the constructor starts PassRemember, which signs in silently and replaces the main page.
 * The other handlers open the settings, new-user and forgot-password screens or close the popup.
 */
using System;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Services;
using Zalvaren.Dratalio.Mobile.App.Helper;
using Zalvaren.Dratalio.Mobile.App.HelperPlugin;
using Zalvaren.Dratalio.Mobile.App.Language;
using Zalvaren.Dratalio.Mobile.App.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalvaren.Dratalio.Mobile.App.Views.PopupPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPopupPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        public LoginPopupPage()
        {
            InitializeComponent();
            // The content is sized 40 units narrower than the current main page, so it reads that
            // page's Width at construction time.
            fContent.WidthRequest = Xamarin.Forms.Application.Current.MainPage.Width - 40;
            // Auto-login needs all three: the remember flag, a stored user name and a stored
            // password.
            if (Settings.RememberMe && !string.IsNullOrEmpty(Settings.UserName) && !string.IsNullOrEmpty(Settings.UserPassword))
            {
                PassRemember();
            }
        }
        /// <summary>
        /// Connectivity is checked here and again inside the try block, which is why there are two
        /// offline toast branches. The activity indicator is hidden in every branch that returns or
        /// finishes.
        /// </summary>
        private async void xBtnLogin_Clicked(object sender, EventArgs e)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                xActivity.IsVisible = true;
                xActivity.IsRunning = true;
                try
                {
                    // An empty user name or password stops before any network call.
                    if (string.IsNullOrEmpty(xUserName.Text) || string.IsNullOrEmpty(xPassword.Text))
                    {
                        await DisplayAlert(ApplicationResource.lang_dogrulama, ApplicationResource.lang_kullanizi_adi_sifre_alani_bos_birakilamaz, ApplicationResource.lang_tamam);
                        xActivity.IsVisible = false;
                        return;
                    }
                    if (CrossConnectivity.Current.IsConnected)
                    {
                        if (await App._ServiceManager.GetLoginStatus(xUserName.Text, xPassword.Text))
                        {
                            // These values are saved as soon as the login call succeeds, so they
                            // stay stored even if the profile request below fails. RememberMe is
                            // only ever set to true here; the toggle handler is what sets it back
                            // to false.
                            Settings.IsAuthenticated = true;
                            Settings.UserName = xUserName.Text;
                            Settings.UserPassword = xPassword.Text;
                            if (xRememberMe.IsToggled)
                            {
                                Settings.RememberMe = true;
                            }

                            mbActionResult actionGetProfile = await App._ServiceManager.GetProfile();

                            if (actionGetProfile.result_BOOL && actionGetProfile.result_OBJECT != null)
                            {
                                mbFasterUser user = Newtonsoft.Json.JsonConvert.DeserializeObject<mbFasterUser>(actionGetProfile.result_OBJECT.ToString());

                                // A user whose ID is zero or negative counts as invalid and falls
                                // through to the wrong-user alert.
                                if (user != null && user.ID > 0)
                                {
                                    App.User = user;
                                    // The external id is the user ID, an underscore, then the
                                    // upper-cased user name; for example ID 42 with user name
                                    // "demo" gives "42_DEMO".
                                    var external_user_Id = user.ID.ToString() + "_" + Settings.UserName.ToUpper();
                                    // ext_id send
                                    Com.OneSignal.OneSignal.Current.SetExternalUserId(external_user_Id);

                                    // The popup is closed before the indicator is hidden, and the
                                    // return skips the failure alert below.
                                    await PopupNavigation.Instance.PopAsync(true);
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
                            // A rejected login clears IsAuthenticated, so an earlier authenticated
                            // state does not survive a failed attempt.
                            Settings.IsAuthenticated = false;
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
                catch (Exception ex)
                {
                    // Any exception from the service calls or from deserialization shows the same
                    // alert as a rejected login.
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
        /// The switch writes to Settings immediately, so turning it off clears the flag even if no
        /// login follows.
        /// </summary>
        private void xRememberMe_Toggled(object sender, ToggledEventArgs e)
        {
            Settings.RememberMe = xRememberMe.IsToggled;
        }

        #region DonanimKapat

        private async void BtnSettings_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushModalAsync(new SettingsPage());
        }
        #endregion
        /// <summary>
        /// Returning true stops the platform's own back handling, and a popup is removed only when
        /// the stack has one.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync(true);
            }
            return true;
        }
        private async void BtnClosePopup_Clicked(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync(true);
        }
        private void XBtnNewUser_Clicked(object sender, EventArgs e)
        {
            Navigation.PushModalAsync(new NewUser());
        }

        private async void ForgetPassword_Tapped(object sender, EventArgs e)
        {
            // The forgot-password screen is pushed as another popup on top of this one rather than
            // replacing it.
            await PopupNavigation.Instance.PushAsync(new ForgotPasswordSMS(), true);
        }
        /// <summary>
        /// Uses the stored credentials instead of the text fields and repeats the login and profile
        /// steps of the login button. A rejected login or an invalid profile produces no message,
        /// and IsAuthenticated is not cleared on rejection. On success it replaces the whole main
        /// page with MainCategoryPage instead of closing the popup. Only the offline case gives
        /// feedback.
        /// </summary>
        public async void PassRemember()
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                if (await App._ServiceManager.GetLoginStatus(Settings.UserName, Settings.UserPassword))
                {
                    Settings.IsAuthenticated = true;
                    mbActionResult actionGetProfile = await App._ServiceManager.GetProfile();

                    if (actionGetProfile.result_BOOL && actionGetProfile.result_OBJECT != null)
                    {
                        mbFasterUser user = Newtonsoft.Json.JsonConvert.DeserializeObject<mbFasterUser>(actionGetProfile.result_OBJECT.ToString());

                        if (user != null && user.ID > 0)
                        {
                            App.User = user;
                            var external_user_Id = user.ID.ToString() + "_" + Settings.UserName.ToUpper();
                            // ext_id send
                            Com.OneSignal.OneSignal.Current.SetExternalUserId(external_user_Id);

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
    }
}
