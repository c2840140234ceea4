/*
 * Holds app-wide state in static properties and drives the Xamarin.Forms lifecycle. The
 * constructor gives most shared lists and models empty instances, so pages can read them before
 * any data arrives. Only when a network connection exists does it pick the service address and
 * push-notification app id from the beta setting, create the shared service manager and show the
 * main category page. OnStart then uses that service manager to load the user profile, language
 * list and product names in async calls that are not awaited, each replacing its static value once
 * the service answers. OnSleep and OnResume save and restore the main page through the Page
 * property.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Com.OneSignal;
using Plugin.Connectivity;
using Zalvaren.Dratalio.Mobile.App.HelperPlugin;
using Zalvaren.Dratalio.Mobile.App.Models;
using Zalvaren.Dratalio.Mobile.App.Views;
using Newtonsoft.Json;
using Zalvaren.Dratalio.Mobile.App.Language;
using Plugin.Geolocator.Abstractions;
using Xamarin.Essentials;

namespace Zalvaren.Dratalio.Mobile.App
{
    public partial class App : Xamarin.Forms.Application
    {
        /// <summary>
        /// Shared service client used by GetUser, GetListProductName and GetListDiller; only the
        /// constructor's connected branch creates it.
        /// </summary>
        public static Helper.ServiceManager _ServiceManager { get; set; }

        public static Xamarin.Forms.ContentPage OldPageCP { get; set; }
        /// <summary>
        /// Instance property, unlike its neighbours, holding the main page that OnSleep saves for
        /// OnResume to restore.
        /// </summary>
        public Xamarin.Forms.Page Page { get; set; }
        public static List<mbLanguage> ListLanguage { get; set; }
        public static List<mbFasterProductHelper> ListOppProduct { get; set; }
        public static List<mbFasterProductHelper> ListBestSellingProduct { get; set; }
        public static List<mbFasterProductHelper> ListPosetCanta { get; set; }
        public static List<mbFasterProductHelper> BasketFasterProduct { get; set; }
        public static List<mbFasterProductHelper> BasketFasterProductSfm { get; set; }
        public static List<mbFasterProductCategory> ListCategory { get; set; }
        public static mbBasketCardModel BasketOrderCard { get; set; }
        public static mbFasterUser User { get; set; }
        public static mbFirma DefaultFirma { get; set; }
        public static List<mbFasterPaymentType> ListPaymentType { get; set; }
        public static Position DefaultPosition { get; set; }
        public static List<string> ListProductName { get; set; }
        public static mbFirmProductName ListProductNameWithFirm { get; set; }
        public static List<mbFasterAnnouncement> ListAnnouncementForMapPage { get; set; }
        public static List<mbFasterOpportunity> ListOpportunityForMapPage { get; set; }
        public static List<mbSiparisTeslimat> ListSiparisTeslimatZamani { get; set; }
        public static List<mbAddress> ListUserAddress { get; set; }
        public static mbFasterFirmCategory DefaultFirmCategory { get; set; }
        public static Helper.DeviceHelper ScreenSize { get; set; }
        public static mbSiparisTeslimat DefaultSiparisTeslimatZamani { get; set; }
        public static bool IsBusy { get; set; }
        public static string MasaNo { get; set; }

        public App()
        {
            IsBusy = false;
            InitializeComponent();

            // Resolves the platform implementation of the device helper through DependencyService
            // and keeps its result as ScreenSize.
            ScreenSize = Xamarin.Forms.DependencyService.Get<Helper.IDeviceHelper>().GetDevice();

            ListOppProduct = new List<mbFasterProductHelper>();
            ListBestSellingProduct = new List<mbFasterProductHelper>();
            ListPosetCanta = new List<mbFasterProductHelper>();
            ListCategory = new List<mbFasterProductCategory>();
            ListPaymentType = new List<mbFasterPaymentType>();
            ListLanguage = new List<mbLanguage>();
            ListSiparisTeslimatZamani = new List<mbSiparisTeslimat>();
            ListUserAddress = new List<mbAddress>();

            BasketFasterProduct = new List<mbFasterProductHelper>();
            BasketFasterProductSfm = new List<mbFasterProductHelper>();

            BasketOrderCard = new mbBasketCardModel();
            // Gives the basket card a non-null bag item from the start.
            BasketOrderCard.PosetCanta = new mbFasterProductHelper();

            User = new mbFasterUser();
            DefaultFirma = new mbFirma();
            DefaultFirmCategory = new mbFasterFirmCategory();

            Page = new Xamarin.Forms.Page();


            OldPageCP = new Xamarin.Forms.ContentPage();
            ListProductName = new List<string>();
            // Starts with FirmaID 0 and an empty name list until firm-specific names are loaded.
            ListProductNameWithFirm = new mbFirmProductName { FirmaID = 0, ListProductName = new List<string>() };
            ListAnnouncementForMapPage = new List<mbFasterAnnouncement>();
            ListOpportunityForMapPage = new List<mbFasterOpportunity>();
            // Coordinates 0,0 stand until a real location is assigned.
            DefaultPosition = new Position { Latitude = 0, Longitude = 0 };
            DefaultSiparisTeslimatZamani = new mbSiparisTeslimat();
            MasaNo = string.Empty;

            if (CrossConnectivity.Current.IsConnected)
            {
                // The beta setting chooses both the server address and the OneSignal app id, so
                // live and beta never mix.
                if (!Helper.Settings.IsBeta)
                {
                    Helper.Settings.Server = "https://www.service.example/MobileServiceLive/";
                    OneSignal.Current.StartInit("YOUR_ONESIGNAL_LIVE_APP_ID").EndInit();
                }
                else
                {
                    Helper.Settings.Server = "http://demo.service.example/MobileServiceBeta";
                    OneSignal.Current.StartInit("YOUR_ONESIGNAL_BETA_APP_ID").EndInit();
                }

                _ServiceManager = new Helper.ServiceManager();

                // MainPage is set only on this branch; without a connection the app just shows the
                // toast below.
                MainPage = new MainCategoryPage();
            }
            else
            {
                XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
            }
        }

        protected override void OnStart()
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                if (!string.IsNullOrEmpty(Helper.Settings.Server))
                {
                    // Requires a stored token that has not expired and an authenticated flag, and
                    // then fetches the profile only if User is missing or has ID 0.
                    if (!string.IsNullOrEmpty(Helper.Settings.Token) && Helper.Settings.TokenExpiresDate > DateTime.Now && Helper.Settings.IsAuthenticated)
                    {
                        if (User == null || User.ID == 0)
                        {
                            GetUser();

                        }
                    }

                    // These loaders are async void and not awaited, so OnStart returns before
                    // their data arrives and each one fills its list later.
                    GetListDiller();
                    GetListProductName();
                }
                else
                {
                    XFToast.LongMessage(ApplicationResource.lang_service_baglanilamadi);
                }

                // Resets the password-reset allowance once per day: a control date of yesterday
                // 23:00 checked at 08:00 today sets the count back to 3, while any earlier time
                // today leaves it untouched.
                if (Helper.Settings.ForgetPasswordControlDate.Date < DateTime.Now.Date)
                {
                    Helper.Settings.ForgetPasswordControlDate = DateTime.Now;
                    Helper.Settings.ForgetPasswordControlCount = 3;
                }

                // Without a stored language code the resource culture is left as it is.
                if (!string.IsNullOrEmpty(Helper.Settings.LanguageCode))
                    ApplicationResource.Culture = new CultureInfo(Helper.Settings.LanguageCode);
            }
            else
            {
                XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
            }
        }
        protected override void OnSleep()
        {
            // Keeps the current main page so OnResume can put it back.
            Page = this.MainPage;
            if (!CrossConnectivity.Current.IsConnected)
            {
                XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
            }
        }
        protected override void OnResume()
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                // Restores the page that OnSleep saved.
                MainPage = Page;
            }
            else
            {
                XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
            }
        }

        /// <summary>
        /// Replaces User only when the call succeeds, returns an object, deserializes to non-null
        /// and has an ID above 0; in every other case the existing User stays.
        /// </summary>
        async void GetUser()
        {
            var result = await _ServiceManager.GetProfile();
            if (result.result_BOOL && result.result_OBJECT != null)
            {
                var res = JsonConvert.DeserializeObject<mbFasterUser>(result.result_OBJECT.ToString());

                if (res != null)
                {
                    if (res.ID > 0)
                    {
                        User = res;
                        // Builds the push external id as the user ID, an underscore and the
                        // upper-cased stored user name, so ID 42 with name "abc" gives "42_ABC".
                        var userId = res.ID + "_" + Helper.Settings.UserName.ToUpper();
                        OneSignal.Current.SetExternalUserId(userId);
                    }
                }
            }
        }

        async void GetListProductName()
        {
            // Loads only while the list is empty, so a later OnStart repeats the request if an
            // earlier one failed or returned nothing.
            if (ListProductName.Count == 0)
            {
                var result = await _ServiceManager.GetListProductName();
                if (result.result_BOOL && result.result_OBJECT != null)
                {
                    ListProductName = JsonConvert.DeserializeObject<List<string>>(result.result_OBJECT.ToString());
                }
            }
        }

        async void GetListDiller()
        {
            if (ListLanguage.Count == 0)
            {
                var result = await _ServiceManager.GetListLanguage();
                if (result.result_BOOL && result.result_OBJECT != null)
                {
                    var list = JsonConvert.DeserializeObject<List<mbLanguage>>(result.result_OBJECT.ToString());

                    // An empty response keeps the earlier list, so the count stays 0 and the next
                    // OnStart tries again.
                    if (list.Count > 0)
                    {
                        ListLanguage = list;
                    }
                }
            }
        }
    }
}
