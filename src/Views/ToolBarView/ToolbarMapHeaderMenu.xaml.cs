/*
 * Header toolbar for the map screen. Its handlers switch Application.Current.MainPage to the
 * category, map or profile pages, open a product search popup, and hide a demo-mode toggle behind
 * repeated taps on the logo. Navigation handlers tint their container and grow the button, then
 * swap the page or popup and shrink it back. The logo countdown in ClickForDemo works as in the
 * main header, and it also swaps the logo image to match the new mode. The profile button is
 * guarded by the shared App.IsBusy flag instead of closing popups first.
 */
using System;
using Xamarin.Forms;
using Newtonsoft.Json;
using Xamarin.Forms.Xaml;
using System.Collections.Generic;

using Zalvaren.Dratalio.Mobile.App.Models;
using Zalvaren.Dratalio.Mobile.App.Helper;
using Zalvaren.Dratalio.Mobile.App.Language;
using Rg.Plugins.Popup.Services;
using Zalvaren.Dratalio.Mobile.App.Views.PopupPage;
using Zalvaren.Dratalio.Mobile.App.HelperPlugin;
using Plugin.Connectivity;

namespace Zalvaren.Dratalio.Mobile.App.Views.ToolBarView
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ToolbarMapHeaderMenu : ContentView
    {
        /// <summary>
        /// Taps left before the toggle: 5 at start and after each toggle, so the sixth tap switches
        /// mode.
        /// </summary>
        int ClickForDemo;
        public ToolbarMapHeaderMenu()
        {
            InitializeComponent();
            ClickForDemo = 5;
           
            // Sets the starting image from the persisted flag; the toggle below updates it when
            // the mode changes.
            if (Settings.IsBeta)
                btnImageTabbedLogo.Source = "logo_faster_demo.png";
            else
                btnImageTabbedLogo.Source = "logo_faster.png";

        }

        private void BtnImageLogoEvent_Clicked(object sender, EventArgs e)
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
                PopupNavigation.Instance.PopAsync(true);

            // The check comes before the decrement: taps one to five count 5 down to 0, and the
            // sixth finds zero.
            if (ClickForDemo == 0)
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    // An empty token together with a false authenticated flag makes the profile
                    // check fail, even though the expiry lies a minute ahead.
                    Settings.Token = string.Empty;
                    Settings.TokenExpiresDate = DateTime.Now.AddMinutes(1);
                    Settings.IsAuthenticated = false;

                    // Clears the shared App state so that the new mode starts without lists,
                    // basket, user or default firm from the old one.
                    App.DefaultFirma = new mbFirma();
                    App.IsBusy = false;
                    App.ScreenSize = DependencyService.Get<IDeviceHelper>().GetDevice();
                    App.ListOppProduct = new List<mbFasterProductHelper>();
                    App.ListBestSellingProduct = new List<mbFasterProductHelper>();
                    App.ListPosetCanta = new List<mbFasterProductHelper>();
                    App.ListCategory = new List<mbFasterProductCategory>();
                    App.ListPaymentType = new List<mbFasterPaymentType>();
                    App.ListLanguage = new List<mbLanguage>();
                    App.ListSiparisTeslimatZamani = new List<mbSiparisTeslimat>();
                    App.ListUserAddress = new List<mbAddress>();
                    App.BasketFasterProduct = new List<mbFasterProductHelper>();
                    App.BasketFasterProductSfm = new List<mbFasterProductHelper>();
                    App.BasketOrderCard = new mbBasketCardModel();
                    App.BasketOrderCard.PosetCanta = new mbFasterProductHelper();
                    App.User = new mbFasterUser();
                    App.DefaultFirma = new mbFirma();
                    App.DefaultFirmCategory = new mbFasterFirmCategory();
                    App.OldPageCP = new ContentPage();
                    App.ListProductName = new List<string>();
                    App.ListProductNameWithFirm = new mbFirmProductName
                    {
                        FirmaID = 0,
                        ListProductName = new List<string>()
                    };
                    App.ListAnnouncementForMapPage = new List<mbFasterAnnouncement>();
                    App.ListOpportunityForMapPage = new List<mbFasterOpportunity>();
                    App.DefaultSiparisTeslimatZamani = new mbSiparisTeslimat();
                    // App.User ends up null, overriding the instance created above.
                    App.User = null;
                    if(Settings.IsBeta)
                    {
                        // The image changes at the same moment as the flag, so the logo shows the
                        // new mode before the page is replaced.
                        btnImageTabbedLogo.Source = "logo_faster.png";
                        Settings.IsBeta = false;
                        // Leaving demo restarts OneSignal with one app id; entering demo passes
                        // the other id to the IOneSignalCode platform service.
                        Com.OneSignal.OneSignal.Current.StartInit("YOUR_ONESIGNAL_APP_ID").EndInit();
                        XFToast.LongMessage("Demo modundan çıkılmıştır...");
                    }
                    else
                    {
                        btnImageTabbedLogo.Source = "logo_faster_demo.png";
                        Settings.IsBeta = true;
                        DependencyService.Get<IOneSignalCode>().SetOneSignalCode("YOUR_ONESIGNAL_DEMO_APP_ID");
                        XFToast.LongMessage("Demo moduna geçilmiştir...");
                    }
                    // Not awaited, and started after the flag has flipped, so they go to the
                    // backend of the new mode. Each fetch assigns its list after the reset above.
                    GetListProductName();
                    GetListDiller();

                    ClickForDemo = 5;
                    Application.Current.MainPage = new MainCategoryPage();
                }
                else
                {
                    // Without a connection the counter stays at zero, so one more tap retries the
                    // toggle.
                    XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);

                }
            }
            else
                ClickForDemo--;

        }
        private async void BtnImageMapPageEvent_Clicked(object sender, EventArgs e)
        {
            slMapButton.BackgroundColor = Color.FromHex("#fafafa");
            if (PopupNavigation.Instance.PopupStack.Count > 0)
                await PopupNavigation.Instance.PopAsync(true);


            // Opens the map at the stored App.DefaultPosition with the shared default firm
            // category, rather than a live device location.
            await btnImageMapPage.ScaleTo(1.2, 200, Easing.Linear);
            var position = new Plugin.Geolocator.Abstractions.Position
            {
                Latitude = App.DefaultPosition.Latitude,
                Longitude = App.DefaultPosition.Longitude
            };
            Application.Current.MainPage = new MapMainPage(position, App.DefaultFirmCategory);

            await btnImageMapPage.ScaleTo(1, 200, Easing.Linear);

            slMapButton.BackgroundColor = Color.FromHex("#ffffff");
        }
        private async void BtnImageTabbedProfile_Clicked(object sender, EventArgs e)
        {
            slImageProfile.BackgroundColor = Color.FromHex("#fafafa");
            // While App.IsBusy is set, profile taps do nothing. This handler sets it only on the
            // ProfilePage path. In these two views only the demo toggle clears it.
            if (App.IsBusy)
                return;

            await btnImageTabbedProfile.ScaleTo(1.2, 200, Easing.Linear);
            // ProfilePage needs a non-empty token, an unexpired expiry date and the authenticated
            // flag; otherwise the login page opens.
            if (!string.IsNullOrEmpty(Settings.Token) && Settings.TokenExpiresDate > DateTime.Now && Settings.IsAuthenticated)
            {
                App.IsBusy = true;
                Application.Current.MainPage = new ProfilePage();
            }
            else
                Application.Current.MainPage = new ProfileLoginPage();
            await btnImageTabbedProfile.ScaleTo(1, 200, Easing.Linear);

            slImageProfile.BackgroundColor = Color.FromHex("#ffffff");
        }
        private async void BtnImageTabbedSearch_Tapped(object sender, EventArgs e)
        {

            slImageSearch.BackgroundColor = Color.FromHex("#fafafa");

            await btnImageTabbedSearch.ScaleTo(1.2, 200, Easing.Linear);
            // The top popup is popped before the push, so tapping search again replaces a search
            // popup on top instead of stacking a second one.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
                await PopupNavigation.Instance.PopAsync(true);
            await PopupNavigation.Instance.PushAsync(new SearchProductPopupPage(), true);
            await btnImageTabbedSearch.ScaleTo(1, 200, Easing.Linear);
            
            slImageSearch.BackgroundColor = Color.FromHex("#ffffff");
        }
        private async void BtnImageCategoryEvent_Clicked(object sender, EventArgs e)
        {
            slImageCategory.BackgroundColor = Color.FromHex("#fafafa");
            if (PopupNavigation.Instance.PopupStack.Count > 0)
                await PopupNavigation.Instance.PopAsync(true);
            // The button grows here, while the category handler in the main header scales the
            // whole container.
            await btnImageCategory.ScaleTo(1.2, 200, Easing.Linear);
            Application.Current.MainPage = new MainCategoryPage();
            await btnImageCategory.ScaleTo(1, 200, Easing.Linear);
            

            slImageCategory.BackgroundColor = Color.FromHex("#ffffff");
        }
        /// <summary>
        /// Sets App.ListProductName only on a successful call with a non-null result; the result is
        /// serialized with ToString and parsed as a JSON string list. Otherwise the list is left as
        /// it is.
        /// </summary>
        private async void GetListProductName()
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                var resultService = await App._ServiceManager.GetListProductName();
                if (resultService.result_BOOL && resultService.result_OBJECT != null)
                {
                    App.ListProductName = JsonConvert.DeserializeObject<List<string>>(resultService.result_OBJECT.ToString());
                }
            }
            else
            {
                XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
            }
        }
        private async void GetListDiller()
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                var resultService = await App._ServiceManager.GetListLanguage();
                if (resultService.result_BOOL && resultService.result_OBJECT != null)
                {
                    var list = JsonConvert.DeserializeObject<List<mbLanguage>>(resultService.result_OBJECT.ToString());
                    // An empty language list leaves App.ListLanguage unchanged, which after a
                    // toggle means the empty list from the reset.
                    if (list.Count > 0)
                        App.ListLanguage = list;

                }
            }
            else
            {
                XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
            }
        }


    }
}
