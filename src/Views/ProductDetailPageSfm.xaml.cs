/*
 * Shows one product with its prices, its quantity in the basket and the favorite state of the
 * store, and lists similar products fetched from the service. The constructor fills the labels
 * through SetScreen and starts the similar-product request. It also keeps the product in _product
 * and as the add button's CommandParameter, so the add, plus and minus handlers all act on the
 * same item. The basket is the shared App.BasketFasterProduct list: add and plus append
 * one-portion copies, minus removes the last matching line, and each change is sent out with the
 * total line count. Opening search, login or directions records this page in App.OldPageCP, while
 * back restores the page captured at construction.
 */
using Newtonsoft.Json;
using Plugin.Connectivity;
using Zalvaren.Dratalio.Mobile.App.CustomElement;
using Zalvaren.Dratalio.Mobile.App.Helper;
using Zalvaren.Dratalio.Mobile.App.HelperPlugin;
using Zalvaren.Dratalio.Mobile.App.Language;
using Zalvaren.Dratalio.Mobile.App.Models;
using Zalvaren.Dratalio.Mobile.App.ViewModels;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalvaren.Dratalio.Mobile.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductDetailPageSfm : ContentPage
    {
        public ICommand CommandPlusClick
        {
            get; set;
        }
        List<Models.ImageSource> Items = new List<Models.ImageSource>();
        /// <summary>
        /// The product this page shows, set at the end of the constructor. BtnDown_Clicked uses its
        /// ID to find and count basket lines.
        /// </summary>
        mbFasterProductHelper _product = new mbFasterProductHelper();
        // The page that opened this one. App.OldPageCP is set to this page when the search, the
        // login or the directions are opened, so back needs its own target.
        ContentPage _oldPage;

        public ProductDetailPageSfm(mbFasterProductHelper mbProduct)
        {
            InitializeComponent();
            _oldPage = App.OldPageCP;
            BindingContext = new ProductDetailSfmViewModel(mbProduct);

            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);

            slEmptylistMessage.IsVisible = false;
            slProduct.IsVisible = false;

            // The favorite star is handled only when a store is selected. A logged-in user with a
            // non-empty favorite list sees the star, filled if this store is in the list. A
            // logged-out user has it hidden and disabled. A logged-in user with an empty list
            // leaves the star as it already is.
            if (App.DefaultFirma.ID > 0)
            {
                lblFirmaName.Text = App.DefaultFirma.Adi;
                if (App.User != null && App.User.ID > 0)
                {
                    if (App.User.ListFavoriteFirm != null && App.User.ListFavoriteFirm.Count > 0)
                    {
                        slFavorite.IsVisible = true;
                        slFavorite.IsEnabled = true;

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

            // One pop request is made for each popup counted on the stack, so popups still open
            // over the app are closed when this page appears.
            var pages = PopupNavigation.Instance.PopupStack;
            if (pages.Count > 0)
            {
                for (int i = 0; i < pages.Count; i++)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            // Add and plus both read the product from this parameter, so it must be set before any
            // tap can reach BtnAddBasket_Clicked.
            btnAddBasket.CommandParameter = mbProduct;

            SetScreen(mbProduct);

            // GetSimilarProducts is async void. It runs up to its first await and then returns, so
            // _product is assigned while the request may still be pending.
            GetSimilarProducts(mbProduct);
            _product = mbProduct;
        }

        void SetScreen(mbFasterProductHelper mbProduct)
        {
            // An ID of zero or below is treated like a missing product and shows the empty message
            // instead of the product panel.
            if (mbProduct != null && mbProduct.ID > 0)
            {
                lblProductDetail.Text = mbProduct.UrunAciklama;
                lblProductBirim.Text = mbProduct.Birim;
                lblProductTitle.Text = mbProduct.UrunAdi;
                lblProductSubTitle.Text = mbProduct.UrunKodu + " - " + mbProduct.UrunAdi;
                imgProduct.Source = mbProduct.ImageUrl;

                // If the product is already in the basket, the quantity panel appears with the
                // number of its basket lines.
                if (App.BasketFasterProduct.Where(x => x.ID == mbProduct.ID).Count() > 0)
                {
                    slAddedBasketScreen.IsVisible = true;
                    txtCount.Text = App.BasketFasterProduct.Count(x => x.ID == mbProduct.ID).ToString();
                }

                // When there is a discount, the discounted price is written to the large price
                // label, and the discount row shows the sale price.
                if (mbProduct.IndirimliSatisFiyati > 0)
                {
                    slDiscount.IsVisible = true;
                    // The "0.00" format gives two decimals, so a sale price of 12.5 shows as
                    // 12.50.
                    lblProductBalanceDiscount.Text = string.Format("{0:0.00}", mbProduct.SatisFiyati);
                    lblProductBalance.Text = string.Format("{0:0.00}", mbProduct.IndirimliSatisFiyati);
                }
                else
                {
                    slDiscount.IsVisible = false;
                    lblProductBalance.Text = string.Format("{0:0.00}", mbProduct.SatisFiyati);
                }

                slProduct.IsVisible = true;
                slEmptylistMessage.IsVisible = false;
            }
            else
            {
                // Both the null case and the non-positive ID case end here, with the product panel
                // hidden.
                slProduct.IsVisible = false;
                slEmptylistMessage.IsVisible = true;
                lblEmptylistMessage.Text = "Marketimizde belirtilen barkoda ait ürün bulunamadı";
            }
        }

        protected async void GetSimilarProducts(mbFasterProductHelper product)
        {
            // A product that was not found (SetScreen shows the message) has no similar products.
            if (product == null)
                return;
            if (CrossConnectivity.Current.IsConnected)
            {
                try
                {

                    // This local list hides the page's Items field, and only this list is bound to
                    // lvSimilarProduct.
                    List<mbFasterProductHelper> Items = new List<mbFasterProductHelper>();

                    // The request is keyed by the selected store, the product code and the app
                    // language. The answer is read only when result_BOOL is true and result_OBJECT
                    // is present, and otherwise the list is left unchanged.
                    var data = await App._ServiceManager.GetListSimilarProduct(App.DefaultFirma.ID, product.UrunKodu, Zalvaren.Dratalio.Mobile.App.Helper.Settings.LanguageCode);

                    if (data.result_BOOL && data.result_OBJECT != null)
                    {

                        // result_OBJECT is turned back into text and parsed as a JSON array of
                        // products.
                        Items = JsonConvert.DeserializeObject<List<mbFasterProductHelper>>(data.result_OBJECT.ToString());

                        // Select is lazy, and the ToList call forces the lambda to run on every
                        // item: each starts with the add button and a grey border.
                        Items.Select(c =>
                        {
                            c.IsShowAddButton = true;
                            c.IsShowUpDownButton = false;
                            c.BorderColor = Color.FromHex("#e5e5e5");
                            return c;
                        }
                        ).ToList();

                        // Similar products already in the basket are swapped for their basket
                        // objects, which get the up/down buttons and a dark border. For example,
                        // with similar IDs [4, 8, 15] and ID 8 in the basket, Items[1] becomes
                        // that basket object. If the basket holds several lines with ID 8, the
                        // last one in basket order stays.
                        if (Items.Count > 0 && App.BasketFasterProduct.Count > 0)
                        {
                            foreach (var basketOpp in App.BasketFasterProduct)
                            {

                                // These flags are set on every basket entry, whether or not it
                                // matches a similar product.
                                basketOpp.IsShowAddButton = false;
                                basketOpp.IsShowUpDownButton = true;
                                basketOpp.BorderColor = Color.FromHex("#2e3092");

                                if (Items.FirstOrDefault(x => x.ID == basketOpp.ID) != null)
                                {
                                    int index = Items.FindIndex(x => x.ID == basketOpp.ID);
                                    Items[index] = basketOpp;
                                }
                            }
                        }

                        // Binding happens only after the basket swap, so the list shows the basket
                        // state from its first draw.
                        lvSimilarProduct.ItemsSource = Items;
                    }
                }
                catch (Exception)
                {
                    // The request failed or its answer could not be read: the list stays empty and
                    // the connection message shows.
                    XFToast.LongMessage(Zalvaren.Dratalio.Mobile.App.Language.ApplicationResource
                        .lang_internet_baglantinizi_kontrol_ediniz);
                }
                finally
                {
                    // IsBusy is reset even when the service call or deserialization throws.
                    Zalvaren.Dratalio.Mobile.App.App.IsBusy = false;
                }
            }
            else
            {
                XFToast.LongMessage(Zalvaren.Dratalio.Mobile.App.Language.ApplicationResource
                    .lang_internet_baglantinizi_kontrol_ediniz);
            }
        }

        void BtnAddBasket_Clicked(object sender, EventArgs e)
        {
            var btnClicked = (Button)sender;

            mbFasterProductHelper TempBasket = btnClicked.CommandParameter as mbFasterProductHelper;

            // A basket may hold products of one store only. The first distinct FirmaID stands for
            // the whole basket; for example, a basket from store 7 rejects a product of store 9
            // with a warning and adds nothing.
            List<int> FirmaIDs = App.BasketFasterProduct.Select(x => x.FirmaID).Distinct().ToList();


            int FirstFirmaID = FirmaIDs.FirstOrDefault();

            if ((App.BasketFasterProduct.Count > 0) &&
                FirstFirmaID != TempBasket.FirmaID)
            {
                DisplayAlert(ApplicationResource.lang_uyari, ApplicationResource.lang_sepetinizde_baska_magazalara_ait_urun_var, "OK");
                return;
            }

            // Each tap builds a new basket line with Count 1 instead of raising a count on a
            // shared object, so every portion keeps its own choices. Options is copied through a
            // JSON round trip, so its collection and Option objects are separate from the source
            // product's.
            mbFasterProductHelper TempProduct = new mbFasterProductHelper
            {
                AnaBirimID = (btnClicked.CommandParameter as mbFasterProductHelper).AnaBirimID,
                Barcode = (btnClicked.CommandParameter as mbFasterProductHelper).Barcode,
                Birim = (btnClicked.CommandParameter as mbFasterProductHelper).Birim,
                BorderColor = (btnClicked.CommandParameter as mbFasterProductHelper).BorderColor,
                FavoriteIcon = (btnClicked.CommandParameter as mbFasterProductHelper).FavoriteIcon,
                Firma = (btnClicked.CommandParameter as mbFasterProductHelper).Firma,
                ImageUrl = (btnClicked.CommandParameter as mbFasterProductHelper).ImageUrl,
                IndirimFiyati = (btnClicked.CommandParameter as mbFasterProductHelper).IndirimFiyati,
                IndirimliSatisFiyati = (btnClicked.CommandParameter as mbFasterProductHelper).IndirimliSatisFiyati,
                IsShowAddButton = (btnClicked.CommandParameter as mbFasterProductHelper).IsShowAddButton,
                IsShowSatisFiyati = (btnClicked.CommandParameter as mbFasterProductHelper).IsShowSatisFiyati,
                IsShowUpDownButton = (btnClicked.CommandParameter as mbFasterProductHelper).IsShowUpDownButton,
                IsTempSatisPlusEkFiyat = (btnClicked.CommandParameter as mbFasterProductHelper).IsTempSatisPlusEkFiyat,
                KalanGun = (btnClicked.CommandParameter as mbFasterProductHelper).KalanGun,
                Choice1 = (btnClicked.CommandParameter as mbFasterProductHelper).Choice1,
                Choice2 = (btnClicked.CommandParameter as mbFasterProductHelper).Choice2,
                Options = JsonConvert.DeserializeObject<System.Collections.ObjectModel.ObservableCollection<Option>>(JsonConvert.SerializeObject((btnClicked.CommandParameter as mbFasterProductHelper).Options)),
                Count = 1,
                EkTutar = (btnClicked.CommandParameter as mbFasterProductHelper).EkTutar,
                FirmaID = (btnClicked.CommandParameter as mbFasterProductHelper).FirmaID,
                KategoriID = (btnClicked.CommandParameter as mbFasterProductHelper).KategoriID,
                SatisYili = (btnClicked.CommandParameter as mbFasterProductHelper).SatisYili,
                SellCount = (btnClicked.CommandParameter as mbFasterProductHelper).SellCount,
                UrunAciklama = (btnClicked.CommandParameter as mbFasterProductHelper).UrunAciklama,
                UrunAdi = (btnClicked.CommandParameter as mbFasterProductHelper).UrunAdi,
                UrunKodu = (btnClicked.CommandParameter as mbFasterProductHelper).UrunKodu,
                UrunResmiPath = (btnClicked.CommandParameter as mbFasterProductHelper).UrunResmiPath,
                ID = (btnClicked.CommandParameter as mbFasterProductHelper).ID,
                SatisFiyati = (btnClicked.CommandParameter as mbFasterProductHelper).SatisFiyati,
                TempSatisFiyati = (btnClicked.CommandParameter as mbFasterProductHelper).TempSatisFiyati,
                ToplamTutar = (btnClicked.CommandParameter as mbFasterProductHelper).ToplamTutar,
                IsSefim = true
            };
            // The copied total is replaced by one portion at the sale price; for example, 1 ×
            // 12.50 gives 12.50.
            TempProduct.ToplamTutar = TempProduct.Count * TempProduct.SatisFiyati;

            // The choice summary is built from Choice1's title, then " + " and Choice2's title,
            // then " + " and each option title. Choice1 "Large", Choice2 "Spicy" and option
            // "Cheese" give "Large + Spicy + Cheese". The titles are appended to whatever
            // SefimChoicesOptions already holds, and Choice1 and Choice2 must be set.
            if (!string.IsNullOrEmpty(TempProduct.Choice1.Name))
            {
                TempProduct.SefimChoicesOptions += TempProduct.Choice1.Title;
            }
            if (!string.IsNullOrEmpty(TempProduct.Choice2.Name))
            {
                TempProduct.SefimChoicesOptions = TempProduct.SefimChoicesOptions + " + " + TempProduct.Choice2.Title;
            }
            foreach (Option option in TempProduct.Options)
            {
                TempProduct.SefimChoicesOptions = TempProduct.SefimChoicesOptions + " + " + option.Title;
            }

            // The new line goes into the shared basket that other pages read.
            App.BasketFasterProduct.Add(TempProduct);

            // The counter shows the number of basket lines of this product (one portion each).
            txtCount.Text = App.BasketFasterProduct.Count(x => x.ID == TempBasket.ID).ToString();
            // Subscribers get the total number of basket lines for all products, not the count of
            // this product.
            MessagingCenter.Send(this, "BasketCountProductDetail", App.BasketFasterProduct.Count);
        }

        // The counter's + adds one more line with the current choices; − takes the last line of
        // this product back out.
        void BtnUp_Clicked(object sender, EventArgs e) => BtnAddBasket_Clicked(btnAddBasket, e);

        void BtnDown_Clicked(object sender, EventArgs e)
        {
            // LastOrDefault picks the most recently added line of this product, so the newest
            // portion and its choices are removed first.
            App.BasketFasterProduct.Remove(App.BasketFasterProduct.LastOrDefault(x => x.ID == _product.ID));
            // The counter is recounted from the basket instead of decremented, so it always
            // matches the lines actually present.
            txtCount.Text = App.BasketFasterProduct.Count(x => x.ID == _product.ID).ToString();
            MessagingCenter.Send(this, "BasketCountProductDetail", App.BasketFasterProduct.Count);
        }

        async void AddRemoveFavori_Tapped(object sender, EventArgs e)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                // The favorite call needs a non-empty token that has not expired and an
                // authenticated flag. If any of these fails, the login popup opens instead.
                if (!string.IsNullOrEmpty(Zalvaren.Dratalio.Mobile.App.Helper.Settings.Token) &&
                    Zalvaren.Dratalio.Mobile.App.Helper.Settings.TokenExpiresDate > DateTime.Now &&
                    Zalvaren.Dratalio.Mobile.App.Helper.Settings.IsAuthenticated)
                {
                    // The service's answer decides the new state: IsFavorite true adds the store
                    // to the local list, and false removes it.
                    var data = await App._ServiceManager.SetFavoriteFirm(App.DefaultFirma.ID);
                    if (data.result_BOOL && data.result_OBJECT != null)
                    {
                        var Item = JsonConvert.DeserializeObject<mbFasterUserFavoriteFirm>(data.result_OBJECT.ToString());

                        if (Item != null)
                        {
                            if (Item.IsFavorite)
                            {
                                // EditListFirm replaces any existing entry for this store, so the
                                // local list never holds two entries for it.
                                EditListFirm(Item);
                                imgFavorite.Source = "star_active.png";
                                XFToast.ShortMessage(ApplicationResource.lang_magaza_favorilere_eklendi);
                            }
                            else
                            {
                                // Removal uses the first entry whose FirmaID matches the selected
                                // store.
                                App.User.ListFavoriteFirm.Remove(App.User.ListFavoriteFirm.Where(x => x.FirmaID == App.DefaultFirma.ID).FirstOrDefault());
                                imgFavorite.Source = "icon_favori.png";
                                XFToast.ShortMessage(ApplicationResource.lang_magaza_favorilere_cikarildi);
                            }
                        }
                        else
                        {
                            // A null answer object and a failed call both end with the plain star
                            // and the failure message.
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
                    // OldPageCP is set before the login popup opens, so navigation that reads it
                    // later can come back here.
                    App.OldPageCP = this;
                    await PopupNavigation.Instance.PushAsync(new Zalvaren.Dratalio.Mobile.App.Views.PopupPage.LoginPopupPage(), true);
                }
            }
            else
            {
                XFToast.LongMessage(Zalvaren.Dratalio.Mobile.App.Language.ApplicationResource
                    .lang_internet_baglantinizi_kontrol_ediniz);
            }
        }

        async void ImgSearch_Tapped(object sender, EventArgs e)
        {
            // The search popup can find this page through OldPageCP.
            App.OldPageCP = this;
            await PopupNavigation.Instance.PushAsync(new Zalvaren.Dratalio.Mobile.App.Views.PopupPage.SearchPage(), true);
        }

        async void BtnBack_Clicked(object sender, EventArgs e)
        {
            // The back icon grows to 1.2 over 200 ms before navigation and shrinks back to 1.0
            // afterwards.
            await btnBackImage.ScaleTo(1.2, 200, Easing.Linear);

            // Only the topmost popup is closed before MainPage is swapped.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                await PopupNavigation.Instance.PopAsync(true);
            }

            // Going back swaps the app's MainPage for the page saved in App.OldPageCP when this
            // page was built, not a navigation pop. Any page that opens this one must set
            // OldPageCP first.
            Application.Current.MainPage = _oldPage;
            await btnBackImage.ScaleTo(1.0, 200, Easing.Linear);
        }

        void EditListFirm(mbFasterUserFavoriteFirm firm)
        {
            // The local favorite list changes only while connected. Offline, the star set by the
            // caller stays changed and only the connection message shows.
            if (CrossConnectivity.Current.IsConnected)
            {
                // An existing entry for the selected store is removed first, so the new entry from
                // the service takes its place.
                var FirmaItem = App.User.ListFavoriteFirm.Where(x => x.FirmaID == App.DefaultFirma.ID).FirstOrDefault();
                if (FirmaItem != null)
                {
                    App.User.ListFavoriteFirm.Remove(FirmaItem);
                }
                App.User.ListFavoriteFirm.Add(firm);
            }
            else
            {
                XFToast.LongMessage(Zalvaren.Dratalio.Mobile.App.Language.ApplicationResource
                    .lang_internet_baglantinizi_kontrol_ediniz);
            }
        }

        private void gridMapLocation_Tapped(object sender, EventArgs e)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                App.OldPageCP = this;
                // OnPlatform runs the first action on iOS (Apple Maps) and the second on Android
                // (Google Maps), with no actions for other platforms. Both open directions from
                // App.DefaultPosition to the store's coordinates. Commas are replaced with points
                // so cultures with a decimal comma still produce valid numbers; for example,
                // 41,0082 becomes 41.0082.
                Device.OnPlatform(() => { Device.OpenUri(new Uri("http://maps.apple.com/maps/dir/?api=1&origin=" + App.DefaultPosition.Latitude.ToString().Replace(",", ".") + "," + App.DefaultPosition.Longitude.ToString().Replace(",", ".") + "&destination=" + Convert.ToDouble(App.DefaultFirma.Latitude).ToString().Replace(",", ".") + "," + Convert.ToDouble(App.DefaultFirma.Longitude).ToString().Replace(",", ".") + "&key=YOUR_GOOGLE_MAPS_API_KEY")); }, () => { Device.OpenUri(new Uri("https://www.google.com/maps/dir/?api=1&origin=" + App.DefaultPosition.Latitude.ToString().Replace(",", ".") + "," + App.DefaultPosition.Longitude.ToString().Replace(",", ".") + "&destination=" + Convert.ToDouble(App.DefaultFirma.Latitude).ToString().Replace(",", ".") + "," + Convert.ToDouble(App.DefaultFirma.Longitude).ToString().Replace(",", ".") + "&key=YOUR_GOOGLE_MAPS_API_KEY")); }, null, null);

            }
            else
            {
                XFToast.LongMessage(Zalvaren.Dratalio.Mobile.App.Language.ApplicationResource
                    .lang_internet_baglantinizi_kontrol_ediniz);
            }
        }
    }
}
