/*
 * Builds the home screen for one firm: the firm header, an announcement list and two product lists
 * (opportunity and best-selling) fetched from App._ServiceManager, plus a favourite-firm toggle,
 * search, directions and back navigation. The constructor sets item templates, fills the header
 * from App.DefaultFirma and starts BindDataAsync without awaiting it, so the lists fill in later
 * behind a loading popup. Each fetched product's buttons, border, counts and star icon come from
 * App.BasketFasterProduct and the user's favourite products. Several app-wide caches on App
 * (bag/packaging products, product-name suggestions, the user's favourite firms) are read and
 * refreshed here, each keyed by firm ID.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Rg.Plugins.Popup.Services;
using Newtonsoft.Json;
using Zalvaren.Dratalio.Mobile.App.Enums;
using Zalvaren.Dratalio.Mobile.App.HelperPlugin;
using Zalvaren.Dratalio.Mobile.App.Language;
using Zalvaren.Dratalio.Mobile.App.Models;
using Zalvaren.Dratalio.Mobile.App.ViewModels;
using Zalvaren.Dratalio.Mobile.App.Views.PopupPage;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Application = Xamarin.Forms.Application;

namespace Zalvaren.Dratalio.Mobile.App.Views
{
    public partial class HomePage : ContentPage
    {
        /// <summary>
        /// View model set as BindingContext; it is only created when the device is online.
        /// </summary>
        HomePageViewModel hm;

        /// <summary>
        /// Backing collection for lvOppProduct; BindDataAsync appends to it without clearing it
        /// first.
        /// </summary>
        ObservableCollection<mbFasterProductHelper> ListFirsatlar = new ObservableCollection<mbFasterProductHelper>();
        /// <summary>
        /// Backing collection for lvBestSellingProduct; BindDataAsync clears it before refilling.
        /// </summary>
        ObservableCollection<mbFasterProductHelper> ListCokSatanlar = new ObservableCollection<mbFasterProductHelper>();
        /// <summary>
        /// Firm this page was opened for; the constructor replaces this default instance with the
        /// argument.
        /// </summary>
        mbFirma _firma = new mbFirma();
        public HomePage(mbFirma mbFirma)
        {
            // Item templates are set right after InitializeComponent so they are in place before
            // BindDataAsync assigns any ItemsSource.
            InitializeComponent();
            hlAnnouncement.ItemTemplate = CreateAnnouncementTemplate();
            lvOppProduct.ItemTemplate = lvBestSellingProduct.ItemTemplate = CreateProductItemTemplate();
            On<iOS>().SetUseSafeArea(true);
            MessagingCenter.Send(this, "ToolbarMenuStyle_DashboardPage", Enums.Page.DashboardPage);
            _firma = mbFirma;
            // Offline, only a toast is shown: no BindingContext, header text, lists or cache
            // refresh is set up, and nothing retries when the connection returns.
            if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                // Not awaited: the constructor continues while the loading popup and the three
                // service calls run, so the view model and header below are set before any list
                // data arrives.
                BindDataAsync(_firma);
                hm = new HomePageViewModel(mbFirma);
                BindingContext = hm;

                // The header uses App.DefaultFirma, while product queries use the constructor
                // argument; the two are assumed to be the same firm.
                if (App.DefaultFirma.ID > 0)
                {
                    lblFirmaName.Text = App.DefaultFirma.Adi;
                    // The "0.##" format keeps at most two decimals, so 30 shows as "30" and 25.5
                    // as "25.5" in a dot-decimal culture, followed by the currency text.
                    lblMinSiparisTutari.Text = App.DefaultFirma.MinSiparisTutari.ToString("0.##") + ApplicationResource.lang_para_birimi;
                    lblMinteslimatSuresi.Text = App.DefaultFirma.MinTeslimatSuresi.ToString() + "dk";

                    if (App.User != null && App.User.ID > 0)
                    {
                        // A logged-in user with no favourite firms gets no change to slFavorite
                        // here, so its XAML default applies.
                        if (App.User.ListFavoriteFirm != null && App.User.ListFavoriteFirm.Count > 0)
                        {
                            slFavorite.IsVisible = true;
                            slFavorite.IsEnabled = true;
                            // The star is active when any favourite entry has this firm's ID.
                            if (App.User.ListFavoriteFirm.Where(x => x.FirmaID == App.DefaultFirma.ID).FirstOrDefault() != null)
                            {
                                imgFavorite.Source = "star_active.png";
                            }
                            else
                            {
                                imgFavorite.Source = "icon_favori.png";
                            }
                        }
                    }
                    else
                    {
                        slFavorite.IsVisible = false;
                        slFavorite.IsEnabled = false;
                    }

                }

                // Recorded so popups opened later can refer back to this page.
                App.OldPageCP = this;

                GetPosetCanta(mbFirma.ID);

                GetListProductNameForFirm();
            }
            else
            {
                XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        /// <summary>
        /// Shows LoadingPage, then makes three service calls in turn (announcements, opportunity
        /// products, best-selling products); a call whose result_BOOL is false or result_OBJECT is
        /// null leaves its list unchanged. There is no catch, so an exception skips the popup close
        /// below but still clears App.IsBusy in the finally block.
        /// </summary>
        public async void BindDataAsync(mbFirma mbFirma)
        {
            try
            {
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new LoadingPage(), true);
                // Announcements are fetched for App.DefaultFirma, not for the mbFirma argument
                // used by the product calls.
                var lstAnnouncement = await App._ServiceManager.GetListAnnouncement(App.DefaultFirma.ID.ToString());
                if (lstAnnouncement.result_BOOL && lstAnnouncement.result_OBJECT != null)
                    hlAnnouncement.ItemsSource = JsonConvert.DeserializeObject<ObservableCollection<mbFasterAnnouncement>>(lstAnnouncement.result_OBJECT.ToString());

                var lstProductOpp = await App._ServiceManager.GetListProductForOpp(new mbFasterProductHelper() { FirmaID = mbFirma.ID }, Helper.Settings.LanguageCode);
                if (lstProductOpp.result_BOOL && lstProductOpp.result_OBJECT != null)
                {
                    foreach (var item in JsonConvert.DeserializeObject<ObservableCollection<mbFasterProductHelper>>(lstProductOpp.result_OBJECT.ToString()))
                    {
                        // Price is shown by default; the IsSefim block further down may turn it
                        // off.
                        item.IsShowSatisFiyati = true;
                        // A product already in the basket shows the up/down counter with the dark
                        // border and takes Count, SatisFiyati and ToplamTutar from the basket
                        // entry, so the list matches the basket; for example a basket entry with
                        // Count 3 makes this row show 3.
                        var tempBasket = App.BasketFasterProduct.FirstOrDefault(x => x.ID == item.ID);
                        if (tempBasket != null && tempBasket.ID > 0)
                        {
                            item.IsShowAddButton = false;
                            item.IsShowUpDownButton = true;
                            item.BorderColor = Color.FromHex("#2e3092");
                            item.Count = tempBasket.Count;
                            item.SatisFiyati = tempBasket.SatisFiyati;
                            item.ToplamTutar = tempBasket.ToplamTutar;
                        }
                        else
                        {
                            item.IsShowAddButton = true;
                            item.IsShowUpDownButton = false;
                            item.BorderColor = Color.FromHex("#e5e5e5");
                        }

                        // With no logged-in user or an empty favourite list every star is passive;
                        // otherwise only a matching entry with IsFavorite true makes it active.
                        if (App.User != null && App.User.ListFavoriteProduct != null && App.User.ListFavoriteProduct.Count > 0)
                        {
                            var fUser = App.User.ListFavoriteProduct.FirstOrDefault(x => x.UrunID == item.ID);
                            if (fUser != null && fUser.IsFavorite == true)
                            {
                                item.FavoriteIcon = "star_active.png";
                            }
                            else
                            {
                                item.FavoriteIcon = "star_passive.png";
                            }
                        }
                        else
                        {
                            item.FavoriteIcon = "star_passive.png";
                        }



                        // Runs after the basket branch so it overrides it: for such firms both the
                        // add and up/down buttons are hidden and the sale price is swapped for the
                        // IsTempSatisPlusEkFiyat display, even for products already in the basket.
                        if (App.DefaultFirma.IsSefim == true)
                        {
                            item.IsShowAddButton = false;
                            item.IsShowUpDownButton = false;
                            item.IsTempSatisPlusEkFiyat = true;
                            item.IsShowSatisFiyati = false;
                        }
                        ListFirsatlar.Add(item);

                    }
                    // Assigned once after the loop; items are added to the collection before it is
                    // bound.
                    lvOppProduct.ItemsSource = ListFirsatlar;
                }


                ListCokSatanlar.Clear();
                // Same per-item rules as the opportunity list above, applied to the best-selling
                // response.
                var lstProductBestSelling = await App._ServiceManager.GetListProductForBestSelling(new mbFasterProductHelper() { FirmaID = mbFirma.ID }, Helper.Settings.LanguageCode);
                if (lstProductBestSelling.result_BOOL && lstProductBestSelling.result_OBJECT != null)
                {
                    foreach (var item in JsonConvert.DeserializeObject<ObservableCollection<mbFasterProductHelper>>(lstProductBestSelling.result_OBJECT.ToString()))
                    {
                        item.IsShowSatisFiyati = true;
                        var tempBasket = App.BasketFasterProduct.FirstOrDefault(x => x.ID == item.ID);
                        if (tempBasket != null && tempBasket.ID > 0)
                        {
                            item.IsShowAddButton = false;
                            item.IsShowUpDownButton = true;
                            item.BorderColor = Color.FromHex("#2e3092");
                            item.Count = tempBasket.Count;
                            item.SatisFiyati = tempBasket.SatisFiyati;
                            item.ToplamTutar = tempBasket.ToplamTutar;
                        }
                        else
                        {
                            item.IsShowAddButton = true;
                            item.IsShowUpDownButton = false;
                            item.BorderColor = Color.FromHex("#e5e5e5");
                        }

                        if (App.User != null && App.User.ListFavoriteProduct != null && App.User.ListFavoriteProduct.Count > 0)
                        {
                            var fUser = App.User.ListFavoriteProduct.FirstOrDefault(x => x.UrunID == item.ID);
                            if (fUser != null && fUser.IsFavorite == true)
                            {
                                item.FavoriteIcon = "star_active.png";
                            }
                            else
                            {
                                item.FavoriteIcon = "star_passive.png";
                            }
                        }
                        else
                        {
                            item.FavoriteIcon = "star_passive.png";
                        }


                        if (App.DefaultFirma.IsSefim == true)
                        {
                            item.IsShowAddButton = false;
                            item.IsShowUpDownButton = false;
                            item.IsTempSatisPlusEkFiyat = true;
                            item.IsShowSatisFiyati = false;
                        }
                        ListCokSatanlar.Add(item);

                    }
                    lvBestSellingProduct.ItemsSource = ListCokSatanlar;

                }
                // Back may already have closed the loading popup.
                if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
                }
            }
            finally
            {
                // Reset whether the calls succeeded or threw.
                App.IsBusy = false;
            }
        }

        /// <summary>
        /// Refreshes App.ListPosetCanta only when the cache is empty or belongs to another firm,
        /// judged by the FirmaID of its first element; for example a cache for firm 5 is refetched
        /// when firm 7 opens, but kept when firm 5 reopens.
        /// </summary>
        async void GetPosetCanta(int FirmaID)
        {
            if (App.ListPosetCanta.Count == 0 || App.ListPosetCanta.Select(x => x.FirmaID).FirstOrDefault() != FirmaID)
            {
                // Cleared before the await, so a failed call leaves an empty list, and the
                // empty-list check makes the next visit fetch again.
                App.ListPosetCanta = new List<mbFasterProductHelper>();
                var ListPosetCanta = await App._ServiceManager.GetListCantaPoset(FirmaID, Helper.Settings.LanguageCode);
                if (ListPosetCanta.result_BOOL && ListPosetCanta.result_OBJECT != null)
                {
                    App.ListPosetCanta = JsonConvert.DeserializeObject<List<mbFasterProductHelper>>(ListPosetCanta.result_OBJECT.ToString());
                }
            }
        }

        /// <summary>
        /// Returning true consumes the back press; instead the page closes any open popup without
        /// awaiting it, empties the basket and makes MapMainPage the new root at a zero latitude
        /// and longitude with App.DefaultFirmCategory.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
            {
                Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
            }
            App.BasketFasterProduct = new List<mbFasterProductHelper>();
            var position = new Plugin.Geolocator.Abstractions.Position() { Latitude = 0, Longitude = 0 };
            Application.Current.MainPage = new MapMainPage(position, App.DefaultFirmCategory);
            return true;
        }

        /// <summary>
        /// Loads product-name suggestions for App.DefaultFirma only when the cache holds another
        /// firm's names.
        /// </summary>
        async void GetListProductNameForFirm()
        {
            if (App.DefaultFirma != null && App.DefaultFirma.ID > 0 && App.ListProductNameWithFirm.FirmaID != App.DefaultFirma.ID)
            {
                var actAutoSuggest = await App._ServiceManager.GetListProductNameWithFirm(App.DefaultFirma.ID);
                if (actAutoSuggest.result_BOOL && actAutoSuggest.result_OBJECT != null)
                {
                    // FirmaID is stored only together with a successful list, so a failed call
                    // keeps the old firm ID and the next call retries.
                    App.ListProductNameWithFirm.FirmaID = App.DefaultFirma.ID;
                    App.ListProductNameWithFirm.ListProductName = JsonConvert.DeserializeObject<List<string>>(actAutoSuggest.result_OBJECT.ToString());
                }
            }
        }

        /// <summary>
        /// Toggles the current firm as a favourite. The login check needs a non-empty token, an
        /// expiry later than now and IsAuthenticated; failing any of these opens LoginPopupPage
        /// instead of calling the service.
        /// </summary>
        async void AddRemoveFavori_Tapped(object sender, EventArgs e)
        {
            if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                if (!string.IsNullOrEmpty(Helper.Settings.Token) && Helper.Settings.TokenExpiresDate > DateTime.Now && Helper.Settings.IsAuthenticated == true)
                {
                    var retVal = await App._ServiceManager.SetFavoriteFirm(App.DefaultFirma.ID);
                    if (retVal.result_BOOL && retVal.result_OBJECT != null)
                    {
                        var mb = JsonConvert.DeserializeObject<mbFasterUserFavoriteFirm>(retVal.result_OBJECT.ToString());
                        if (mb != null)
                        {
                            // The service returns the new favourite state, and the user's local
                            // favourite list follows it.
                            if (mb.IsFavorite)
                            {
                                EditListFirm(mb);
                                imgFavorite.Source = "star_active.png";
                                XFToast.ShortMessage(ApplicationResource.lang_magaza_favorilere_eklendi);
                            }
                            else
                            {
                                // Removes the entry with this firm's ID; when none is found
                                // FirstOrDefault passes null to Remove.
                                App.User.ListFavoriteFirm.Remove(App.User.ListFavoriteFirm.Where(x => x.FirmaID == App.DefaultFirma.ID).FirstOrDefault());
                                imgFavorite.Source = "icon_favori.png";
                                XFToast.ShortMessage(ApplicationResource.lang_magaza_favorilere_cikarildi);
                            }
                        }
                        else
                        {
                            // A response that deserialises to null is reported as a failed add and
                            // resets the icon to the inactive one.
                            imgFavorite.Source = "icon_favori.png";
                            XFToast.ShortMessage(ApplicationResource.lang_magaza_favorilere_eklenemedi);
                        }
                    }
                    else
                    {
                        imgFavorite.Source = "icon_favori.png";
                        XFToast.ShortMessage(ApplicationResource.lang_magaza_favorilere_eklenemedi);
                    }
                }
                else
                {
                    // Set before the login popup opens so it can refer back to this page.
                    App.OldPageCP = this;
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new LoginPopupPage(), true);
                }
            }
            else
            {
                XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
            }
        }

        /// <summary>
        /// Opens SearchPage as a popup, recording this page in App.OldPageCP first.
        /// </summary>
        async void ImgSearch_Tapped(object sender, EventArgs e)
        {
            App.OldPageCP = this;
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new SearchPage(), true);
        }

        /// <summary>
        /// Replaces the user's favourite entry for App.DefaultFirma with the service's returned
        /// entry, so at most one entry per firm stays in the list. The lookup uses
        /// App.DefaultFirma.ID, not firm.FirmaID.
        /// </summary>
        void EditListFirm(mbFasterUserFavoriteFirm firm)
        {
            if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                var old = App.User.ListFavoriteFirm.Where(x => x.FirmaID == App.DefaultFirma.ID).FirstOrDefault();
                if (old != null)
                {
                    App.User.ListFavoriteFirm.Remove(old);
                }
                App.User.ListFavoriteFirm.Add(firm);
            }
            else
            {
                XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
            }
        }

        /// <summary>
        /// Opens turn-by-turn directions from App.DefaultPosition to the firm in the platform's
        /// maps app.
        /// </summary>
        void gridMapLocation_Tapped(object sender, EventArgs e)
        {
            if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                Device.OnPlatform(
                    iOS: () =>
                    {
                        Device.OpenUri(new Uri("http://maps.apple.com/maps/dir/?api=1&origin=" + App.DefaultPosition.Latitude.ToString().Replace(",", ".") + "," + App.DefaultPosition.Longitude.ToString().Replace(",", ".") + "&destination=" + Convert.ToDouble(App.DefaultFirma.Latitude).ToString().Replace(",", ".") + "," + Convert.ToDouble(App.DefaultFirma.Longitude).ToString().Replace(",", ".") + "&key=YOUR_GOOGLE_MAPS_API_KEY"));
                    },
                    Android: () =>
                    {
                        Device.OpenUri(new Uri("https://www.google.com/maps/dir/?api=1&origin=" + App.DefaultPosition.Latitude.ToString().Replace(",", ".") + "," + App.DefaultPosition.Longitude.ToString().Replace(",", ".") + "&destination=" + Convert.ToDouble(App.DefaultFirma.Latitude).ToString().Replace(",", ".") + "," + Convert.ToDouble(App.DefaultFirma.Longitude).ToString().Replace(",", ".") + "&key=YOUR_GOOGLE_MAPS_API_KEY"));
                    }
                );
            }
            else
            {
                XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
            }
        }
    }
}
