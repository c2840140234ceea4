/*
 * Shows one product that was looked up by barcode, lists similar products fetched from the
 * service, and lets the user put the product in the shared App.BasketFasterProduct basket. The
 * constructor fills the screen through SetScreen and then starts GetSimilarProducts without
 * waiting for it, so the similar list fills in after the page is shown. The add button carries the
 * product as its CommandParameter, and BtnAddBasket_Clicked adds a separate copy to the basket
 * each time. The back button rebuilds the category page from the stored category.
 */
using Plugin.Connectivity;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Zalvaren.Dratalio.Mobile.App.HelperPlugin;
using Zalvaren.Dratalio.Mobile.App.Language;
using Zalvaren.Dratalio.Mobile.App.Models;
using Zalvaren.Dratalio.Mobile.App.Views.PopupPage;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using Zalvaren.Dratalio.Mobile.App.CustomElement;

namespace Zalvaren.Dratalio.Mobile.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductDetailQRPage : ContentPage
    {
        ICommand commandPlusClick;
        public ICommand CommandPlusClick
        {
            get => commandPlusClick;
            set => commandPlusClick = value;
        }
        /// <summary>
        /// Kept so that BtnBack_Clicked can rebuild the category page for the same category.
        /// </summary>
        public mbFasterProductCategory _category { get; set; }
        List<Models.ImageSource> Items = new List<Models.ImageSource>();
        mbFasterProductHelper _product = new mbFasterProductHelper();
        public ProductDetailQRPage(mbFasterProductHelper mbProduct, mbFasterProductCategory category)
        {
            // Must run first, because the steps below set properties on named elements that are
            // created here.
            InitializeComponent();
            _category = category;
            BindingContext = new ViewModels.ProductDetailQRViewModel(mbProduct);
            On<iOS>().SetUseSafeArea(true);
            // Both panels start hidden, and SetScreen then shows exactly one of them.
            slEmptylistMessage.IsVisible = false;
            slProduct.IsVisible = false;
            lblMasaNo.Text = "Masa No= " + App.MasaNo;
            lblFirmaName.Text = App.DefaultFirma.Adi;
            // Asks the popup service to close popups that are open when this page is built, so
            // none is left covering it.
            var popupPages = PopupNavigation.Instance.PopupStack;
            if (popupPages.Count > 0)
            {
                for (int i = 0; i < popupPages.Count; i++)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            // The click handler reads the product back from this parameter, not from a field.
            btnAddBasket.CommandParameter = mbProduct;
            SetScreen(mbProduct);
            // async void, so the constructor carries on at the first await and _product is set
            // before the similar list arrives.
            GetSimilarProducts(mbProduct);
            _product = mbProduct;
        }
        private void SetScreen(mbFasterProductHelper mbProduct)
        {
            // A null product or one with ID 0 or below counts as not found and shows the message
            // panel instead.
            if (mbProduct != null && mbProduct.ID > 0)
            {
                lblProductDetail.Text = mbProduct.UrunAciklama;
                lblProductBirim.Text = mbProduct.Birim;
                lblProductTitle.Text = mbProduct.UrunAdi;
                lblProductSubTitle.Text = mbProduct.UrunKodu + " - " + mbProduct.UrunAdi;
                imgProduct.Source = mbProduct.ImageUrl;
                // Each add makes a new basket line, so the counter is the number of lines with
                // this ID. For example, two lines with ID 42 give "2". With none,
                // slAddedBasketScreen keeps its XAML visibility.
                if (App.BasketFasterProduct.Where(x => x.ID == mbProduct.ID).Count() > 0)
                {
                    slAddedBasketScreen.IsVisible = true;
                    txtCount.Text = App.BasketFasterProduct.Count(x => x.ID == mbProduct.ID).ToString();
                }

                // With a discount, the regular price goes to the discount label and the discounted
                // price to the main price label. Formatting uses the current culture, so 12.5
                // shows as "12.50" or "12,50".
                if (mbProduct.IndirimliSatisFiyati > 0)
                {
                    slDiscount.IsVisible = true;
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
            // When offline, only the toast shows and the list keeps its current items.
            if (CrossConnectivity.Current.IsConnected)
            {
                try
                {
                    //# Benzer Ürünleri Getiriyor
                    List<mbFasterProductHelper> lstProducts = new List<mbFasterProductHelper>();
                    // The request is made with the default firm's ID, this product's code and the
                    // app language setting.
                    var actionResult = await App._ServiceManager.GetListSimilarProduct(App.DefaultFirma.ID, product.UrunKodu, Zalvaren.Dratalio.Mobile.App.Helper.Settings.LanguageCode);
                    // If the service reports failure or returns no object, nothing is bound and no
                    // message is shown.
                    if (actionResult.result_BOOL == true && actionResult.result_OBJECT != null)
                    {
                        // The returned object is turned into its string form and parsed as a JSON
                        // list of products.
                        lstProducts = Newtonsoft.Json.JsonConvert.DeserializeObject<List<mbFasterProductHelper>>(actionResult.result_OBJECT.ToString());

                        // Select is lazy, so ToList is what actually runs the lambda. Without it,
                        // no item would get the add-button state or the grey border.
                        lstProducts.Select(c => { c.IsShowAddButton = true; c.IsShowUpDownButton = false; c.BorderColor = Color.FromHex("#e5e5e5"); return c; }).ToList();

                        //#Sepetteki Ürünlere Göre Ekle Butonu İndirme Butonunu Görünüyor Yada Gizliyor
                        if (lstProducts.Count > 0 && App.BasketFasterProduct.Count > 0)
                        {
                            // Every basket item is switched to the up/down state with the blue
                            // border, including items that are not in the similar list. Where a
                            // similar item has the same ID, the basket object takes its place. For
                            // example, similar IDs [5, 7, 9] and a basket item with ID 7 puts that
                            // basket object at index 1. Several basket lines with one ID all
                            // target the same first index, and the last one wins.
                            foreach (var basketOpp in App.BasketFasterProduct)
                            {
                                basketOpp.IsShowAddButton = false;
                                basketOpp.IsShowUpDownButton = true;
                                basketOpp.BorderColor = Color.FromHex("#2e3092");

                                if (lstProducts.FirstOrDefault(x => x.ID == basketOpp.ID) != null)
                                {
                                    var index = lstProducts.FindIndex(x => x.ID == basketOpp.ID);
                                    lstProducts[index] = basketOpp;
                                }
                            }

                        }

                        lvSimilarProduct.ItemsSource = lstProducts;
                    }

                }
                catch (Exception)
                {
                    // The request failed or its answer could not be read: the list stays empty and
                    // the connection message shows.
                    XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
                }
                finally
                {
                    // App.IsBusy is cleared even when the call or deserialisation throws.
                    App.IsBusy = false;
                }
            }
            else
            {
                XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
            }
        }
        private async void BtnAddBasket_Clicked(object sender, EventArgs e)
        {
            var btn = (Button)sender;
            var _mbProduct = btn.CommandParameter as mbFasterProductHelper;
            //Sepetin firmaı ile seçilen fırma aynı değilse
            var basketFirmID = App.BasketFasterProduct.Select(x => x.FirmaID).Distinct().FirstOrDefault();
            // The basket is treated as belonging to one firm. For example, a basket from firm 3
            // and a product from firm 4 shows the warning and adds nothing. With an empty basket,
            // the Count test sends control to the add branch.
            if (App.BasketFasterProduct.Count > 0 && basketFirmID != _mbProduct.FirmaID)
            {
                await DisplayAlert(ApplicationResource.lang_uyari, ApplicationResource.lang_sepetinizde_baska_magazalara_ait_urun_var, "OK");
            }
            else
            {
                // A new object is built, so each basket line is independent of the product on
                // screen. Options goes through a JSON round trip, which gives the line its own
                // collection. Count starts at 1 and IsSefim is set.
                var mb = new mbFasterProductHelper()
                {
                    AnaBirimID = (btn.CommandParameter as mbFasterProductHelper).AnaBirimID,
                    Barcode = (btn.CommandParameter as mbFasterProductHelper).Barcode,
                    Birim = (btn.CommandParameter as mbFasterProductHelper).Birim,
                    BorderColor = (btn.CommandParameter as mbFasterProductHelper).BorderColor,
                    FavoriteIcon = (btn.CommandParameter as mbFasterProductHelper).FavoriteIcon,
                    Firma = (btn.CommandParameter as mbFasterProductHelper).Firma,
                    ImageUrl = (btn.CommandParameter as mbFasterProductHelper).ImageUrl,
                    IndirimFiyati = (btn.CommandParameter as mbFasterProductHelper).IndirimFiyati,
                    IndirimliSatisFiyati = (btn.CommandParameter as mbFasterProductHelper).IndirimliSatisFiyati,
                    IsShowAddButton = (btn.CommandParameter as mbFasterProductHelper).IsShowAddButton,
                    IsShowSatisFiyati = (btn.CommandParameter as mbFasterProductHelper).IsShowSatisFiyati,
                    IsShowUpDownButton = (btn.CommandParameter as mbFasterProductHelper).IsShowUpDownButton,
                    IsTempSatisPlusEkFiyat = (btn.CommandParameter as mbFasterProductHelper).IsTempSatisPlusEkFiyat,
                    KalanGun = (btn.CommandParameter as mbFasterProductHelper).KalanGun,
                    Choice1 = (btn.CommandParameter as mbFasterProductHelper).Choice1,
                    Choice2 = (btn.CommandParameter as mbFasterProductHelper).Choice2,
                    Options = Newtonsoft.Json.JsonConvert.DeserializeObject<System.Collections.ObjectModel.ObservableCollection<Option>>(Newtonsoft.Json.JsonConvert.SerializeObject((btn.CommandParameter as mbFasterProductHelper).Options)),
                    Count = 1,                  
                    EkTutar = (btn.CommandParameter as mbFasterProductHelper).EkTutar,
                    FirmaID = (btn.CommandParameter as mbFasterProductHelper).FirmaID,
                    KategoriID = (btn.CommandParameter as mbFasterProductHelper).KategoriID,
                    SatisYili = (btn.CommandParameter as mbFasterProductHelper).SatisYili,
                    SellCount = (btn.CommandParameter as mbFasterProductHelper).SellCount,
                    UrunAciklama = (btn.CommandParameter as mbFasterProductHelper).UrunAciklama,
                    UrunAdi = (btn.CommandParameter as mbFasterProductHelper).UrunAdi,
                    UrunKodu = (btn.CommandParameter as mbFasterProductHelper).UrunKodu,
                    UrunResmiPath = (btn.CommandParameter as mbFasterProductHelper).UrunResmiPath,
                    ID = (btn.CommandParameter as mbFasterProductHelper).ID,
                    SatisFiyati = (btn.CommandParameter as mbFasterProductHelper).SatisFiyati,
                    TempSatisFiyati = (btn.CommandParameter as mbFasterProductHelper).TempSatisFiyati,
                    ToplamTutar = (btn.CommandParameter as mbFasterProductHelper).ToplamTutar,
                    IsSefim = true,
                };

                // If the product is already in the basket, the user must confirm. Answering
                // "Hayır" adds nothing.
                if (App.BasketFasterProduct.Where(x => x.ID == mb.ID).Count() > 0)
                {
                    var isReAdd = await DisplayAlert("Bilgilendirme", "Seçiminiz tekrardan sepete eklensin mi?", "Evet", "Hayır");
                    if (isReAdd)
                    {
                        // The total uses SatisFiyati times Count, so a 12.50 price with Count 1
                        // gives 12.50.
                        mb.ToplamTutar = mb.Count * (mb.SatisFiyati);
                        // SefimChoicesOptions starts unset on the new object and is built up as
                        // text. For example, Choice1 titled "Large", an unnamed Choice2 and one
                        // option "Cheese" give "Large + Cheese".
                        if (!string.IsNullOrEmpty(mb.Choice1.Name))
                        {
                            mb.SefimChoicesOptions += mb.Choice1.Title;
                        }
                        if (!string.IsNullOrEmpty(mb.Choice2.Name))
                        {
                            mb.SefimChoicesOptions += " + " +  mb.Choice2.Title;
                        }
                        foreach (var option in mb.Options)
                        {
                            mb.SefimChoicesOptions += " + " + option.Title;
                        }
                        App.BasketFasterProduct.Add(mb);

                        // The counter shows the number of basket lines of this product.
                        txtCount.Text = App.BasketFasterProduct.Count(x => x.ID == _mbProduct.ID).ToString();
                        // Subscribers to this message receive the total number of basket lines,
                        // not just the lines for this product.
                        MessagingCenter.Send(this, "BasketCountProductDetailQR", App.BasketFasterProduct.Count);
                        // The confirmation toast is shown only on this re-add path.
                        XFToast.ShortMessage("Seçim sepete eklendi.");
                    }
                }
                else
                {
                    // Same steps as the re-add path, without the question or the toast.
                    mb.ToplamTutar = mb.Count * (mb.SatisFiyati);
                    if (!string.IsNullOrEmpty(mb.Choice1.Name))
                    {
                        mb.SefimChoicesOptions += mb.Choice1.Title;
                    }
                    if (!string.IsNullOrEmpty(mb.Choice2.Name))
                    {
                        mb.SefimChoicesOptions += " + " + mb.Choice2.Title;
                    }
                    foreach (var option in mb.Options)
                    {
                        mb.SefimChoicesOptions += " + " + option.Title;
                    }
                    App.BasketFasterProduct.Add(mb);

                    txtCount.Text = App.BasketFasterProduct.Count(x => x.ID == _mbProduct.ID).ToString();
                    MessagingCenter.Send(this, "BasketCountProductDetailQR", App.BasketFasterProduct.Count);
                }
            }
        }
        private async void ImgSearch_Tapped(object sender, EventArgs e)
        {
            // This page is stored in App.OldPageCP before the search popup opens.
            App.OldPageCP = this;
            await PopupNavigation.Instance.PushAsync(new SearchPage());
        }

        /// <summary>
        /// Plays a small press animation, closes the top popup if one is open, and replaces
        /// MainPage with a new category page. Because MainPage is replaced, no navigation back
        /// stack is kept.
        /// </summary>
        private async void BtnBack_Clicked(object sender, EventArgs e)
        {
            await btnBackImage.ScaleTo(1.2, 200, Easing.Linear);
            var popupPages = PopupNavigation.Instance.PopupStack;
            if (popupPages.Count > 0)
            {
                await PopupNavigation.Instance.PopAsync(true);
            }

            App.Current.MainPage = new ProductQRPage(_category);
            // Runs on this page after MainPage has already been replaced.
            await btnBackImage.ScaleTo(1, 200, Easing.Linear);
        }
    }
}
