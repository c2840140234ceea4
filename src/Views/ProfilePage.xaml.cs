/*
 * Shows the signed-in user's profile and acts as a menu to the order, address, password and
 * favourite screens. The constructor saves App.OldPageCP as the back target and starts the
 * location lookup. It then broadcasts a toolbar-style message and calls ProfileInfo, which fills
 * the labels from App.User or from the service. Most menu taps record this page in App.OldPageCP
 * and then replace MainPage; the favourites open as popups instead. Exit clears the cached basket,
 * categories, user, token and stored credentials, then returns to ProfileLoginPage.
 */
using Com.OneSignal;
using Plugin.Connectivity;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Zalvaren.Dratalio.Mobile.App.Enums;
using Zalvaren.Dratalio.Mobile.App.Helper;
using Zalvaren.Dratalio.Mobile.App.HelperPlugin;
using Zalvaren.Dratalio.Mobile.App.Language;
using Zalvaren.Dratalio.Mobile.App.Models;
using Zalvaren.Dratalio.Mobile.App.Views.PopupPage;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using Application = Xamarin.Forms.Application;

namespace Zalvaren.Dratalio.Mobile.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfilePage : ContentPage
    {
        // The page that opened this one; App.OldPageCP is set to this page while a page opened
        // from here is shown, so back needs its own target.
        ContentPage _oldPage;

        public ProfilePage()
        {
            InitializeComponent();
            // Read before anything opened from this page overwrites App.OldPageCP with this page.
            _oldPage = App.OldPageCP;
            On<iOS>().SetUseSafeArea(true);

            GetPosition();

            // Subscribers that listen for this message name with sender type ProfilePage receive
            // Enums.Page.ProfilePage.
            MessagingCenter.Send(this, "ToolbarMenuStyle_ProfilePage", Enums.Page.ProfilePage);

            // Async void, so the labels may fill after the constructor has returned.
            ProfileInfo();

            slMainContent.HeightRequest = App.ScreenSize.ScreenHeight;

            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync(true);
            }
        }
        void BtnImageMapPageEvent_Clicked(object sender, EventArgs e)
        {

            // This uses the same shared App.IsBusy guard as the login page; ProfileInfo clears it.
            if (App.IsBusy)
            {
                return;
            }
            App.IsBusy = true;



            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync(true);
            }
            var pos = new Plugin.Geolocator.Abstractions.Position() { Latitude = App.DefaultPosition.Latitude, Longitude = App.DefaultPosition.Longitude };
            Application.Current.MainPage = new MapMainPage(pos, App.DefaultFirmCategory);
        }
        void BtnImageLangPageEvent_Clicked(object sender, EventArgs e)
        {

            btnImageLangPage.ScaleTo(1.2, 200, Easing.Linear);

            // Unlike the login page, no open popup is closed first, so the language popup can
            // stack on top of one.
            PopupNavigation.Instance.PushAsync(new Views.PopupPage.LanguagePopupPage(new ProfilePage()), true);


            btnImageLangPage.ScaleTo(1, 200, Easing.Linear);
        }
        /// <summary>
        /// Uses the cached App.User when its ID is positive. Otherwise it resets App.User to an
        /// empty object and fetches the profile from the service. The finally block clears
        /// App.IsBusy on every exit, including the early returns and the catch.
        /// </summary>
        private async void ProfileInfo()
        {
            try
            {
                mbFasterUser profile = App.User;
                if (profile != null && profile.ID > 0)
                {
                    // The surname is upper-cased, for example Ad "a" and Soyad "b" give "a B". A
                    // null Soyad throws here, and the catch below ends the method quietly.
                    lblProfileName.Text = profile.Ad + " " + profile.Soyad.ToUpper();
                    lblProfileMail.Text = profile.MailAdres;
                    lblProfilePhone.Text = profile.Telefon;
                    lblProfileUserName.Text = profile.KullaniciAdi;
                    return;
                }

                App.User = new mbFasterUser();
                if (CrossConnectivity.Current.IsConnected)
                {
                    mbActionResult result = await App._ServiceManager.GetProfile();
                    if (result.result_BOOL && result.result_OBJECT != null)
                    {
                        mbFasterUser profileNew = Newtonsoft.Json.JsonConvert.DeserializeObject<mbFasterUser>(result.result_OBJECT.ToString());
                        if (profileNew != null && profileNew.ID > 0)
                        {
                            lblProfileName.Text = profileNew.Ad + " " + profileNew.Soyad.ToUpper();
                            lblProfileMail.Text = profileNew.MailAdres;
                            lblProfilePhone.Text = profileNew.Telefon;
                            lblProfileUserName.Text = profileNew.KullaniciAdi;
                        }
                    }
                    // After a fetch, this returns whether or not the labels were filled.
                    return;
                }

                XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
                return;
            }
            catch (Exception ex)
            {
                // Exceptions are swallowed, so the labels keep their XAML values.
                return;
            }
            finally
            {
                App.IsBusy = false;
            }
        }

        private void TapGestureRecognizer_Tapped_MyAddress(object sender, EventArgs e)
        {
            App.OldPageCP = this;
            Application.Current.MainPage = new MyAddressPage();
        }

        private void TapGestureRecognizer_Tapped_History(object sender, EventArgs e)
        {
            App.OldPageCP = this;
            Application.Current.MainPage = new HistoryPage();
        }

        private void TapGestureRecognizer_Tapped_PendingOrder(object sender, EventArgs e)
        {
            App.OldPageCP = this;
            Application.Current.MainPage = new PendingOrderPage(false);
        }

        private void TapGestureRecognizer_Tapped_TableOrder(object sender, EventArgs e)
        {
            App.OldPageCP = this;
            Application.Current.MainPage = new PendingOrderTablePage(false);
        }

        private void TapGestureRecognizer_Tapped_CanceledOrder(object sender, EventArgs e)
        {
            App.OldPageCP = this;
            Application.Current.MainPage = new CanceledOrderPage();
        }

        private void TapGestureRecognizer_Tapped_ChangePassword(object sender, EventArgs e)
        {
            App.OldPageCP = this;
            Application.Current.MainPage = new ChangePasswordPage();
        }

        private void TapGestureRecognizer_Tapped_Exit(object sender, EventArgs e)
        {
            // The basket and category lists are replaced with new empty lists.
            App.BasketFasterProduct = new System.Collections.Generic.List<mbFasterProductHelper>();
            App.ListCategory = new System.Collections.Generic.List<mbFasterProductCategory>();
            App.User = new mbFasterUser();
            Zalvaren.Dratalio.Mobile.App.Helper.Settings.DeviceName = "";
            Zalvaren.Dratalio.Mobile.App.Helper.Settings.IsAuthenticated = false;
            Zalvaren.Dratalio.Mobile.App.Helper.Settings.RememberMe = false;
            Zalvaren.Dratalio.Mobile.App.Helper.Settings.Token = "";
            // Set ten minutes in the past, so any comparison of this date with the current time
            // sees it as already gone.
            Zalvaren.Dratalio.Mobile.App.Helper.Settings.TokenExpiresDate = DateTime.Now.AddMinutes(-10);
            Zalvaren.Dratalio.Mobile.App.Helper.Settings.UserName = "";
            Zalvaren.Dratalio.Mobile.App.Helper.Settings.UserPassword = "";
            // With RememberMe false and the name empty, the new login page's constructor skips
            // auto-login.
            Application.Current.MainPage = new ProfileLoginPage();
        }

        private void TapGestureRecognizer_Tapped_FavoriteFirm(object sender, EventArgs e)
        {
            // Position may still be its default value if the location lookup has not finished or
            // has failed.
            PopupNavigation.Instance.PushAsync(new FavoriteFirmList(Position), true);
        }

        private void TapGestureRecognizer_Tapped_FavoriteProduct(object sender, EventArgs e)
        {
            PopupNavigation.Instance.PushAsync(new FavoriteProductList(), true);
        }
        Position Position { get; set; }
        /// <summary>
        /// Starts and forgets the lookup; any location error leaves Position at its default value.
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
        /// Returning true keeps the platform's default back action from running.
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


        private async void BtnBack_Clicked(object sender, EventArgs e)
        {
            await btnBackImage.ScaleTo(1.2, 200, Easing.Linear);

            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                await PopupNavigation.Instance.PopAsync(true);
            }
            Application.Current.MainPage = _oldPage;

            // Sent only from this button, not from OnBackButtonPressed, after MainPage has already
            // been replaced.
            MessagingCenter.Send(this, "HideToplamTutarProfile", true);


            await btnBackImage.ScaleTo(1, 200, Easing.Linear);
        }
    }
}
