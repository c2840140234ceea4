/*
 * Header toolbar that moves the app between its main pages by replacing
 * Application.Current.MainPage, with a demo-mode toggle hidden behind repeated taps on the logo.
 * Each navigation handler first closes the top popup if one is open. It then grows its button,
 * swaps the root page and shrinks the button back, tinting the button's container while this runs.
 * The logo handler counts ClickForDemo down; at zero it clears the session and the shared static
 * App state, flips Settings.IsBeta, reconfigures push notifications and refills two lists through
 * GetListProductName and GetListDiller before opening the category page.
 */
using System;
using Xamarin.Forms;
using Newtonsoft.Json;   
using System.Collections.Generic;
using Xamarin.Forms.Xaml;

using Rg.Plugins.Popup.Services;

using Zalvaren.Dratalio.Mobile.App.Models;
using Zalvaren.Dratalio.Mobile.App.Helper;
using Zalvaren.Dratalio.Mobile.App.Language;
using Zalvaren.Dratalio.Mobile.App.HelperPlugin;
using Zalvaren.Dratalio.Mobile.App.Views.PopupPage;
using Plugin.Connectivity;

namespace Zalvaren.Dratalio.Mobile.App.Views.ToolBarView
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ToolbarHeaderMenu : ContentView
    {
        int PageNo { get; set; }
        /// <summary>
        /// Logo taps left before the toggle fires. It starts at 5 and is reset to 5 after a toggle,
        /// so taps one to five take it 5→4→3→2→1→0 and the sixth tap toggles. It is a per-instance
        /// field, so a new toolbar instance starts counting again.
        /// </summary>
        int ClickForDemo;

        public ToolbarHeaderMenu()
        {
            InitializeComponent();
            ClickForDemo = 5;
            
            // The logo image is chosen once, from the persisted flag, when the view is built; the
            // toggle below does not change it in this class.
            if (Settings.IsBeta)
                btnImageTabbedLogo.Source = "logo_faster_demo.png";
            else
                btnImageTabbedLogo.Source = "logo_faster.png";
            
            MessagingCenter.Subscribe<ProductDetailPage, bool>(this, "IsBackButton_ProductDetailPage", (page, val) =>
            {
            });
        }
        /// <summary>
        /// The press tint (#fafafa) is put back to white only after the shrink animation finishes,
        /// so it stays visible through both 200 ms scales.
        /// </summary>
        private async void BtnImageTabbedProfile_Clicked(object sender, EventArgs e)
        {
            slImageProfile.BackgroundColor = Color.FromHex("#fafafa");
            // PopAsync removes only the top popup, so if several are stacked, the ones below stay
            // open.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
                await PopupNavigation.Instance.PopAsync(true);

            await btnImageTabbedProfile.ScaleTo(1.2, 200, Easing.Linear);
            // All three checks must pass for ProfilePage: a non-empty token, an expiry later than
            // now, and the authenticated flag. If any one fails, the login page opens.
            if (!string.IsNullOrEmpty(Settings.Token) && Settings.TokenExpiresDate > DateTime.Now && Settings.IsAuthenticated)
                Application.Current.MainPage = new ProfilePage();
            else
                Application.Current.MainPage = new ProfileLoginPage();
            await btnImageTabbedProfile.ScaleTo(1, 200, Easing.Linear);
            slImageProfile.BackgroundColor = Color.FromHex("#ffffff");
        }
        private async void BtnImageMapPageEvent_Clicked(object sender, EventArgs e)
        {
            slMapButton.BackgroundColor = Color.FromHex("#fafafa");
            if (PopupNavigation.Instance.PopupStack.Count > 0)
                await PopupNavigation.Instance.PopAsync(true);


            await btnImageMapPage.ScaleTo(1.2, 200, Easing.Linear);
            // The map opens at the stored App.DefaultPosition, copied into a Geolocator Position,
            // rather than at a fresh device location, and uses the shared default firm category.
            var position = new Plugin.Geolocator.Abstractions.Position
            {
                Latitude = App.DefaultPosition.Latitude,
                Longitude = App.DefaultPosition.Longitude
            };
            Application.Current.MainPage = new MapMainPage(position, App.DefaultFirmCategory);
            
             await btnImageMapPage.ScaleTo(1, 200, Easing.Linear);

            slMapButton.BackgroundColor = Color.FromHex("#ffffff");
        }
        /// <summary>
        /// Pressing search here only closes an open popup and does nothing else.
        /// </summary>
        private async void SearchBar_SearchButtonPressed(object sender, EventArgs e)
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
                await PopupNavigation.Instance.PopAsync(true);
        }
        private void BtnImageLogoEvent_Clicked(object sender, EventArgs e)
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
                PopupNavigation.Instance.PopAsync(true);

            // The zero check runs before the decrement, which is why six taps are needed.
            if (ClickForDemo == 0)
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    // The expiry is one minute ahead, but the token is empty and the flag is
                    // false. The profile check above therefore fails, and the user is treated as
                    // logged out.
                    Settings.Token = string.Empty;
                    Settings.TokenExpiresDate = DateTime.Now.AddMinutes(1);
                    Settings.IsAuthenticated = false;

                    // The shared lists, basket, user and defaults on App are replaced with fresh
                    // empty instances so that nothing loaded under the previous mode carries over.
                    // ScreenSize is read again from the device service.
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
                    App.BasketFasterProductSfm= new List<mbFasterProductHelper>();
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
                    // From here App.User is null, not the instance assigned above, so later
                    // readers must cope with null.
                    App.User = null;
                    // Leaving demo starts OneSignal again with one app id. Entering demo passes
                    // the other id through the IOneSignalCode platform service.
                    if (Settings.IsBeta)
                    {
                        Settings.IsBeta = false;
                        Com.OneSignal.OneSignal.Current.StartInit("YOUR_ONESIGNAL_APP_ID").EndInit();                        
                        XFToast.LongMessage("Demo modundan çıkılmıştır...");

                    }
                    else
                    {
                        Settings.IsBeta = true;
                        DependencyService.Get<IOneSignalCode>().SetOneSignalCode("YOUR_ONESIGNAL_DEMO_APP_ID");
                        XFToast.LongMessage("Demo moduna geçilmiştir...");
                    }
                    // Both fetches are async void and not awaited. They start after the flag has
                    // flipped, so they go to the backend of the new mode, and each one assigns its
                    // App list after the reset lines above have cleared it.
                    GetListProductName();
                    GetListDiller();

                    // After a completed toggle, another six taps are needed to switch back.
                    ClickForDemo = 5;

                    Application.Current.MainPage = new MainCategoryPage();
                }
                else
                {
                    // With no connection nothing is reset and the counter stays at zero, so the
                    // next logo tap tries the toggle again straight away.
                    XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
                }
            }
            else
                ClickForDemo--;

        }
        private async void BtnImageCategoryEvent_Clicked(object sender, EventArgs e)
        {

            slImageCategory.BackgroundColor = Color.FromHex("#fafafa");
            if (PopupNavigation.Instance.PopupStack.Count > 0)
                await PopupNavigation.Instance.PopAsync(true);
            await slImageCategory.ScaleTo(1.2, 200, Easing.Linear);
            Application.Current.MainPage = new MainCategoryPage();
            await slImageCategory.ScaleTo(1, 200, Easing.Linear);
            
            slImageCategory.BackgroundColor = Color.FromHex("#ffffff");
        }
        /// <summary>
        /// Replaces App.ListProductName only when the call reports success and returns an object.
        /// That object is turned into text with ToString and then deserialized as a JSON string
        /// list. On failure the list keeps its value, which right after a toggle is the empty list
        /// from the reset.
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
                    // An empty language list from the server is ignored, so App.ListLanguage keeps
                    // its current value: after a toggle, the empty list.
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
