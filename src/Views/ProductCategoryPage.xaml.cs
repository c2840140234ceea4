/*
 * Shows the category tree of the current firm (App.DefaultFirma) and lets the user toggle that
 * firm as a favourite, search, or open directions to it. The constructor records the opening page,
 * sets up the header and favourite star, subscribes to the four category levels' filter messages,
 * then starts an async load. The load reuses App.ListCategory when it already belongs to this
 * firm, otherwise fetches it, and adds one CategoryLevel1 view per root category. Every action
 * that leaves this page writes itself into App.OldPageCP first, so the next page can come back
 * here.
 */
using Plugin.Connectivity;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using Zalvaren.Dratalio.Mobile.App.Enums;
using Zalvaren.Dratalio.Mobile.App.Helper;
using Zalvaren.Dratalio.Mobile.App.HelperPlugin;
using Zalvaren.Dratalio.Mobile.App.Language;
using Zalvaren.Dratalio.Mobile.App.Models;
using Zalvaren.Dratalio.Mobile.App.Views.Category;
using Zalvaren.Dratalio.Mobile.App.Views.PopupPage;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page;

namespace Zalvaren.Dratalio.Mobile.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductCategoryPage : ContentPage
    {
        // The page that opened this one. App.OldPageCP is set to this page when a category, the
        // search, the login or the directions are opened, so back needs its own target.
        ContentPage _oldPage;

        public ProductCategoryPage()
        {
            // Read before anything else, because the handlers below overwrite App.OldPageCP with
            // this page.
            _oldPage = App.OldPageCP;

            InitializeComponent();
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
            // Tells subscribers which page is now showing, by the key and the ProductMenuPage
            // value.
            MessagingCenter.Send<ProductCategoryPage, Enums.Page>(this, "ToolbarMenuStyle_ProductMenuPage", Enums.Page.ProductMenuPage);

            // With no firm (ID 0 or below) the name label and favourite controls keep their XAML
            // state.
            if (App.DefaultFirma.ID > 0)
            {
                lblFirmaName.Text = App.DefaultFirma.Adi;

                if (App.User != null && App.User.ID > 0)
                {
                    // A logged-in user with a null or empty favourites list falls through both
                    // branches, so slFavorite keeps its XAML visibility.
                    if (App.User.ListFavoriteFirm != null && App.User.ListFavoriteFirm.Count > 0)
                    {
                        slFavorite.IsVisible = true;
                        slFavorite.IsEnabled = true;
                        // Active star only when the current firm's ID is among the user's
                        // favourites.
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

            #region MessagingCenter
            // Each of the four category levels sends its own message, and each is handled the same
            // way. The chosen category goes to a new ProductPage2, which replaces MainPage. This
            // page is recorded as the opener first.
            MessagingCenter.Subscribe<Category.CategoryLevel1, mbFasterProductCategory>(this, "FilterCategory1", (page, filter) =>
            {
                App.OldPageCP = this;
                Application.Current.MainPage = new Views.ProductPage2(filter);
            });
            MessagingCenter.Subscribe<CategoryLevel2, mbFasterProductCategory>(this, "FilterCategory2", (page, filter) =>
            {
                App.OldPageCP = this;
                Application.Current.MainPage = new Views.ProductPage2(filter);
            });
            MessagingCenter.Subscribe<CategoryLevel3, mbFasterProductCategory>(this, "FilterCategory3", (page, filter) =>
            {
                App.OldPageCP = this;
                Application.Current.MainPage = new Views.ProductPage2(filter);
            });
            MessagingCenter.Subscribe<CategoryLevel4, mbFasterProductCategory>(this, "FilterCategory4", (page, filter) =>
            {
                App.OldPageCP = this;
                Application.Current.MainPage = new Views.ProductPage2(filter);
            });
            #endregion MessagingCenter

            // Offline, no categories are loaded; the page shows only the connection message.
            if (CrossConnectivity.Current.IsConnected)
            {
                LoadingMenu();
            }
            else
            {
                XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
            }
        }

        private async void LoadingMenu()
        {
            // Cleared in the finally block, so it drops on both success and failure.
            App.IsBusy = true;
            try
            {
                await PopupNavigation.Instance.PushAsync(new LoadingPage());

                var listData = new List<mbFasterProductCategory>();

                // The cache is refetched when it is null, empty, or built for another firm, judged
                // by its first entry's FirmaID. Example: a cache built for firm 5 while firm 7 is
                // the default is replaced by a fetch for firm 7.
                if (App.ListCategory == null || (App.ListCategory.Count == 0 || App.ListCategory.Select(x => x.FirmaID).Take(1).FirstOrDefault() != App.DefaultFirma.ID))
                {
                    var result = await App._ServiceManager.GetListProductCategory(App.DefaultFirma.ID, Settings.LanguageCode);

                    // On a failed answer App.ListCategory keeps its previous value. If that is
                    // still null, the Where below throws and the catch handles it.
                    if (result.result_BOOL && result.result_OBJECT != null)
                    {
                        App.ListCategory = Newtonsoft.Json.JsonConvert.DeserializeObject<List<mbFasterProductCategory>>(result.result_OBJECT.ToString());
                    }
                }

                listData = App.ListCategory;

                // Root categories are those with ParentID 0, kept in list order.
                var ParentList = listData.Where(x => x.ParentID == 0).Select(x => x.ID).ToList();

                foreach (var item in ParentList)
                {
                    // Looked up again by ID; with duplicate IDs the first match is shown.
                    var fPC = listData.Where(x => x.ID == item).FirstOrDefault();
                    xDetail.Children.Add(new CategoryLevel1(fPC));
                }

                // Pops the loading popup pushed at the start.
                await PopupNavigation.Instance.PopAsync();
            }
            catch (Exception)
            {
                // The request failed or its answer could not be read: the loading popup goes and
                // the connection message shows.
                await PopupNavigation.Instance.PopAsync();
                XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
            }
            finally
            {
                App.IsBusy = false;
            }
        }

        protected override bool OnBackButtonPressed()
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync(true);
            }

            // Back navigation swaps MainPage for the page that opened this one. Returning true
            // stops the platform from closing the app. An open popup is popped first without
            // awaiting.
            Application.Current.MainPage = _oldPage;
            return true;
        }

        private async void AddRemoveFavori_Tapped(object sender, EventArgs e)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                // The server call is made only with a non-empty token that has not expired and an
                // authenticated flag. Otherwise the login popup opens instead.
                if (!string.IsNullOrEmpty(Settings.Token) && Settings.TokenExpiresDate > DateTime.Now && Settings.IsAuthenticated)
                {
                    // The server toggles the favourite. The IsFavorite flag it returns is the new
                    // state, so the UI follows the answer rather than the old icon.
                    var firmaResult = await App._ServiceManager.SetFavoriteFirm(App.DefaultFirma.ID);

                    if (firmaResult.result_BOOL && firmaResult.result_OBJECT != null)
                    {
                        var favoriteFirms = Newtonsoft.Json.JsonConvert.DeserializeObject<mbFasterUserFavoriteFirm>(firmaResult.result_OBJECT.ToString());

                        if (favoriteFirms != null)
                        {
                            if (favoriteFirms.IsFavorite)
                            {
                                // Stores the returned record in the user's favourites before the
                                // star changes.
                                EditListFirm(favoriteFirms);
                                imgFavorite.Source = "star_active.png";
                                XFToast.ShortMessage(ApplicationResource.lang_magaza_favorilere_eklendi);
                            }
                            else
                            {
                                // Drops the local entry for this firm so the star computed in the
                                // constructor matches next time.
                                App.User.ListFavoriteFirm.Remove(App.User.ListFavoriteFirm.Where(x => x.FirmaID == App.DefaultFirma.ID).FirstOrDefault());
                                imgFavorite.Source = "icon_favori.png";
                                XFToast.ShortMessage(ApplicationResource.lang_magaza_favorilere_cikarildi);
                            }
                        }
                        else
                        {
                            // Any failed or unreadable answer shows the empty star, whatever the
                            // state was before.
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
                    // Recorded so the login flow can return to this page.
                    App.OldPageCP = this;
                    await PopupNavigation.Instance.PushAsync(new LoginPopupPage());
                    return;
                }
            }
            else
            {
                XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
            }
        }

        private async void ImgSearch_Tapped(object sender, EventArgs e)
        {
            // The search popup can use this as the page to come back to.
            App.OldPageCP = this;
            await PopupNavigation.Instance.PushAsync(new SearchPage());
        }

        private void EditListFirm(mbFasterUserFavoriteFirm firm)
        {
            // Offline, the list is left as is and only the message shows. The caller still
            // switches the star to active.
            if (CrossConnectivity.Current.IsConnected)
            {
                // Any existing entry for the firm is replaced, so this path keeps at most one
                // entry per FirmaID.
                var item = App.User.ListFavoriteFirm.Where(x => x.FirmaID == App.DefaultFirma.ID).FirstOrDefault();

                if (item != null)
                {
                    App.User.ListFavoriteFirm.Remove(item);
                }

                App.User.ListFavoriteFirm.Add(firm);
            }
            else
            {
                XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
            }
        }

        private void gridMapLocation_Tapped(object sender, EventArgs e)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                App.OldPageCP = this;
                // Device.OnPlatform runs the first action on iOS (Apple Maps) and the second on
                // Android (Google Maps). Both ask for directions from the device's position to the
                // firm. Coordinates are formatted in the current culture, so a comma decimal
                // separator is turned into a dot, e.g. 41,0082 becomes 41.0082. That leaves the
                // comma free to separate latitude from longitude.
                Device.OnPlatform(
                     () => Device.OpenUri(new Uri("http://maps.apple.com/maps/dir/?api=1&" +
                         "origin=" +
                         App.DefaultPosition.Latitude.ToString().Replace(",", ".") + "," + App.DefaultPosition.Longitude.ToString().Replace(",", ".") +
                         "&destination=" +
                         Convert.ToDouble(App.DefaultFirma.Latitude).ToString().Replace(",", ".") + "," + Convert.ToDouble(App.DefaultFirma.Longitude).ToString().Replace(",", ".") +
                         "&key=YOUR_GOOGLE_MAPS_API_KEY")),
                     () => Device.OpenUri(new Uri("https://www.google.com/maps/dir/?api=1&" +
                         "origin=" +
                         App.DefaultPosition.Latitude.ToString().Replace(",", ".") + "," + App.DefaultPosition.Longitude.ToString().Replace(",", ".") +
                         "&destination=" +
                         Convert.ToDouble(App.DefaultFirma.Latitude).ToString().Replace(",", ".") + "," + Convert.ToDouble(App.DefaultFirma.Longitude).ToString().Replace(",", ".") +
                         "&key=YOUR_GOOGLE_MAPS_API_KEY")));
            }
            else
            {
                XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
            }
        }

    }
}
