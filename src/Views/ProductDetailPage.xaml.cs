/*
 * Shows one product, lets the user add it to the shared App.BasketFasterProduct list and change
 * its quantity, lists similar products from the service with their own basket buttons, toggles
 * App.DefaultFirma as a favorite, and opens map directions to it. The constructor matches the
 * given product against the basket, gives that instance to the add, up and down buttons, then
 * calls SetScreen and GetSimilarProducts. Handlers for the main product use named controls, while
 * the handlers ending in 2 work on list rows by walking Parent and Children indexes. Every basket
 * change sends "BasketCountProductDetail" with the basket's line count, and back navigation puts
 * _oldPage in App.Current.MainPage.
 */
using Plugin.Connectivity;
using Zalvaren.Dratalio.Mobile.App.Helper;
using Zalvaren.Dratalio.Mobile.App.HelperPlugin;
using Zalvaren.Dratalio.Mobile.App.Models;
using Zalvaren.Dratalio.Mobile.App.Views;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using Zalvaren.Dratalio.Mobile.App.Language;
using Zalvaren.Dratalio.Mobile.App.Views.PopupPage;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Entry = Xamarin.Forms.Entry;
using Xamarin.Forms.Xaml;

namespace Zalvaren.Dratalio.Mobile.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductDetailPage : ContentPage
    {
        List<Models.ImageSource> Items = new List<Models.ImageSource>();
        /// <summary>
        /// Replaced in the constructor by the product actually shown, which may be the basket's
        /// instance; TapGestureRecognizer_Tapped_Detail rebuilds this page from it.
        /// </summary>
        mbFasterProductHelper _product = new mbFasterProductHelper();
        // The page that opened this one. App.OldPageCP is set to this page when the search, the
        // login or the directions are opened, so back needs its own target.
        ContentPage _oldPage;
        public ProductDetailPage(mbFasterProductHelper mbProduct)
        {
            InitializeComponent();
            // Read first, because App.OldPageCP is one shared value that this page's own handlers
            // and the pages it opens overwrite later.
            _oldPage = App.OldPageCP;
            // Keeps the iOS layout out of the notch and home-indicator areas.
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);

            // Both panels start hidden, and SetScreen makes exactly one of them visible.
            slEmptylistMessage.IsVisible = false;
            slProduct.IsVisible = false;

            // The firm name and favorite star are set only for a firm with a positive ID;
            // otherwise both keep their XAML state.
            if (App.DefaultFirma.ID > 0)
            {
                lblFirmaName.Text = App.DefaultFirma.Adi;
                // A logged-in user whose favorite list is null or empty reaches neither branch, so
                // slFavorite keeps its XAML state.
                if (App.User != null && App.User.ID > 0)
                {
                    if (App.User.ListFavoriteFirm != null && App.User.ListFavoriteFirm.Count > 0)
                    {
                        slFavorite.IsVisible = true;
                        slFavorite.IsEnabled = true;
                        // The star image shows whether App.DefaultFirma.ID appears among the
                        // user's favorite firms.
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

            // One PopAsync is started for each popup open when the page is built. The calls are
            // not awaited, so the constructor continues while they close.
            var popuplist = PopupNavigation.Instance.PopupStack;
            if (popuplist.Count > 0)
            {
                for (int i = 0; i < popuplist.Count; i++)
                {
                    PopupNavigation.Instance.PopAsync();
                }
            }

            // A product already in the basket is shown through the basket's own line, and adding
            // puts this instance in the basket. All three buttons carry it, so Count and
            // ToplamTutar changed by up/down are the basket entry's values.
            mbProduct = App.BasketFasterProduct.FirstOrDefault(x => x.ID == mbProduct?.ID) ?? mbProduct;
            btnAddBasket.CommandParameter = mbProduct;
            btnUp.CommandParameter = mbProduct;
            btnDown.CommandParameter = mbProduct;

            // GetSimilarProducts is async void and returns at its first await, so the constructor
            // finishes before the similar list arrives.
            SetScreen(mbProduct);
            GetSimilarProducts(mbProduct);

            _product = mbProduct;
        }

        /// <summary>
        /// Fills the product panel, or shows the not-found message. A product counts as found only
        /// when it is non-null and its ID is above zero, so an ID of 0 shows the message.
        /// </summary>
        private void SetScreen(mbFasterProductHelper mbProduct)
        {
            if (mbProduct != null && mbProduct.ID > 0)
            {
                lblProductDetail.Text = mbProduct.UrunAciklama;
                lblProductBirim.Text = mbProduct.Birim;
                lblProductTitle.Text = mbProduct.UrunAdi;
                lblProductSubTitle.Text = mbProduct.UrunKodu + " - " + mbProduct.UrunAdi;
                imgProduct.Source = mbProduct.ImageUrl;

                // For a product already in the basket, the add button gives way to the quantity
                // panel showing its current Count. For any other product, both keep their XAML
                // visibility.
                if (App.BasketFasterProduct.Where(x => x.ID == mbProduct.ID).Count() > 0)
                {
                    btnAddBasket.IsVisible = false;
                    slAddedBasketScreen.IsVisible = true;
                    txtCount.Text = mbProduct.Count.ToString();
                }

                // With a discount, lblProductBalanceDiscount shows SatisFiyati and the main label
                // shows the discounted price. For example, SatisFiyati 12.5 and
                // IndirimliSatisFiyati 9.99 give "12.50" and "9.99". The decimal separator follows
                // the current culture.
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
                // Unlike the other messages, this text is a fixed literal and is not taken from
                // ApplicationResource.
                lblEmptylistMessage.Text = "Marketimizde belirtilen barkoda ait ürün bulunamadı";
            }
        }

        /// <summary>
        /// The basket holds products of one firm only. oldFirmID is the FirmaID of the basket's
        /// first distinct firm. With an empty basket the Count check skips the comparison. Example:
        /// basket items of firm 7 plus a product of firm 9 raise the alert, and nothing is added.
        /// </summary>
        private void BtnAddBasket_Clicked(object sender, EventArgs e)
        {
            try
            {
                var btn = (Button)sender;
                var getValue = (mbFasterProductHelper)btn.CommandParameter;

                var oldFirmID = App.BasketFasterProduct.Select(x => x.FirmaID).Distinct().FirstOrDefault();
                if (App.BasketFasterProduct.Count > 0 && oldFirmID != getValue.FirmaID)
                {
                    // DisplayAlert is not awaited, so the handler returns while the alert is still
                    // open.
                    DisplayAlert(ApplicationResource.lang_uyari, ApplicationResource.lang_sepetinizde_baska_magazalara_ait_urun_var, "OK");
                    return;
                }
                else
                {
                    // Adding always starts at quantity 1, whatever Count held before, so
                    // ToplamTutar equals SatisFiyati.
                    getValue.Count = 1;
                    getValue.ToplamTutar = getValue.Count * getValue.SatisFiyati;

                    // The same instance btnUp and btnDown carry enters the basket, so their later
                    // changes apply to the basket entry.
                    App.BasketFasterProduct.Add(getValue);

                    // This expects the quantity panel at Children[1] of the button's parent
                    // StackLayout. A different layout makes the cast or the index throw, and the
                    // catch below only logs it.
                    StackLayout stack = (StackLayout)btn.Parent;
                    btn.IsVisible = false;
                    stack.Children[1].IsVisible = true;

                    txtCount.Text = getValue.Count.ToString();
                    // Subscribers receive the number of basket lines, not the summed quantities.
                    MessagingCenter.Send(this, "BasketCountProductDetail", App.BasketFasterProduct.Count);

                }

            }
            catch (Exception exp)
            {
                LogException.Log(exp);
            }
        }

        private void BtnRemoveBasket_Clicked(object sender, EventArgs e)
        {
            try
            {
                var btn = (Button)sender;
                var getValue = (mbFasterProductHelper)btn.CommandParameter;
                // Count drops to 0 before removal, so the instance leaves the basket with a zero
                // total.
                getValue.Count = 0;
                getValue.ToplamTutar = getValue.Count * getValue.SatisFiyati;

                // List.Remove drops only the first element equal to getValue; the other handlers
                // remove by ID.
                App.BasketFasterProduct.Remove(getValue);

                StackLayout stack = (StackLayout)btn.Parent;
                btn.IsVisible = false;
                stack.Children[0].IsVisible = true;

                MessagingCenter.Send(this, "BasketCountProductDetail", App.BasketFasterProduct.Count);

            }
            catch (Exception exp)
            {
                LogException.Log(exp);
            }
        }

        /// <summary>
        /// Trace: Count 3 gives val 2, ToplamTutar 2 × SatisFiyati and Count 2. Count 1 gives val
        /// 0, which removes the product and sets Count back to 1. A Count of 0 or below is first
        /// raised to 1, so it also ends in removal.
        /// </summary>
        private void btnDown_Click(object sender, EventArgs e)
        {
            var btn = (Button)sender;
            var product = (mbFasterProductHelper)btn.CommandParameter;
            if (product.Count <= 1)
            {
                product.Count = 1;
            }
            int val = product.Count - 1;
            // Set before the branch, and overwritten in the val == 0 branch.
            product.ToplamTutar = val * product.SatisFiyati;

            if (val == 0)
            {
                product.Count = 1;
                product.ToplamTutar = product.Count * product.SatisFiyati;
                // Filtering by ID builds a new list and assigns it, so any code still holding the
                // old list reference keeps the removed product.
                App.BasketFasterProduct = App.BasketFasterProduct.Where(x => x.ID != product.ID).ToList();

                btnAddBasket.IsVisible = true;
                slAddedBasketScreen.IsVisible = false;
            }
            else
            {
                product.Count = val;
            }
            txtCount.Text = product.Count.ToString();
            MessagingCenter.Send(this, "BasketCountProductDetail", App.BasketFasterProduct.Count);
        }

        /// <summary>
        /// There is no upper limit. For example, Count 2 becomes 3 and ToplamTutar becomes 3 ×
        /// SatisFiyati. The message repeats the unchanged basket line count.
        /// </summary>
        private void btnUp_Click(object sender, EventArgs e)
        {
            var btn = (Button)sender;
            var product = (mbFasterProductHelper)btn.CommandParameter;
            var val = product.Count + 1;
            product.ToplamTutar = val * product.SatisFiyati;
            txtCount.Text = val.ToString();
            product.Count = val;
            MessagingCenter.Send(this, "BasketCountProductDetail", App.BasketFasterProduct.Count);
        }

        protected async void GetSimilarProducts(mbFasterProductHelper product)
        {
            // A product that was not found (SetScreen shows the message) has no similar
            // products.
            if (product == null)
                return;
            if (CrossConnectivity.Current.IsConnected)
            {
                try
                {
                    List<mbFasterProductHelper> list = new List<mbFasterProductHelper>();
                    // The request uses the default firm's ID, the product's UrunKodu and the app
                    // language. result_OBJECT is turned back into JSON text by ToString and
                    // deserialized into products.
                    var getValue = await App._ServiceManager.GetListSimilarProduct(App.DefaultFirma.ID, product.UrunKodu, Settings.LanguageCode);

                    if (getValue.result_BOOL && getValue.result_OBJECT != null)
                    {
                        list = Newtonsoft.Json.JsonConvert.DeserializeObject<List<mbFasterProductHelper>>(getValue.result_OBJECT.ToString());
                        // Select runs only because ToList forces it. Its result is discarded, and
                        // the lambda changes the list's own objects to the add-button state with a
                        // grey border.
                        list.Select(c =>
                        {
                            c.IsShowAddButton = true;
                            c.IsShowUpDownButton = false;
                            c.BorderColor = Color.FromHex("#e5e5e5");
                            return c;
                        }).ToList();

                        if (list.Count > 0)
                        {
                            // Every basket item is set to the up/down state with a blue border,
                            // including items not in this list. A list entry with the same ID is
                            // then replaced by the basket instance, so its row edits the basket's
                            // quantity.
                            if (App.BasketFasterProduct.Count > 0)
                            {
                                foreach (var basketOpp in App.BasketFasterProduct)
                                {
                                    basketOpp.IsShowAddButton = false;
                                    basketOpp.IsShowUpDownButton = true;
                                    basketOpp.BorderColor = Color.FromHex("#2e3092");
                                    var isBasket = list.FirstOrDefault(x => x.ID == basketOpp.ID);
                                    if (isBasket != null)
                                    {
                                        var index = list.FindIndex(x => x.ID == basketOpp.ID);
                                        list[index] = basketOpp;

                                    }
                                }
                            }
                        }

                        // Assigned only when the service reports success with an object; otherwise
                        // the previous ItemsSource stays.
                        lvSimilarProduct.ItemsSource = list;
                    }

                }
                catch (Exception)
                {
                    // The request failed or its answer could not be read: the list keeps its
                    // previous ItemsSource and the connection message shows.
                    Zalvaren.Dratalio.Mobile.App.HelperPlugin.XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
                }
                finally
                {
                    // Runs after success, failure or exception alike. This method never sets
                    // App.IsBusy to true.
                    App.IsBusy = false;
                }
            }
            else
            {
                Zalvaren.Dratalio.Mobile.App.HelperPlugin.XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
            }
        }

        /// <summary>
        /// This is the row version of BtnAddBasket_Clicked, with the same one-firm rule. A non-zero
        /// Count is kept rather than reset, so a row at Count 2 enters the basket with ToplamTutar
        /// 2 × SatisFiyati.
        /// </summary>
        public void ClickAddBasketProduct2(object sender, EventArgs e)
        {
            try
            {
                var btn = (Button)sender;
                var getValue = (mbFasterProductHelper)btn.CommandParameter;

                var oldFirmID = App.BasketFasterProduct.Select(x => x.FirmaID).Distinct().FirstOrDefault();
                if (App.BasketFasterProduct.Count > 0 && oldFirmID != getValue.FirmaID)
                {
                    DisplayAlert(ApplicationResource.lang_uyari, ApplicationResource.lang_sepetinizde_baska_magazalara_ait_urun_var, "OK");
                    return;
                }
                else
                {
                    if (getValue.Count == 0)
                    {
                        getValue.Count = 1;
                    }
                    getValue.ToplamTutar = getValue.Count * getValue.SatisFiyati;
                    App.BasketFasterProduct.Add(getValue);

                    StackLayout stack = (StackLayout)btn.Parent;
                    btn.IsVisible = false;
                    // The row's Frame sits two StackLayouts above the button, and its border turns
                    // blue for a basketed item.
                    stack.Children[1].IsVisible = true;
                    ((Frame)((StackLayout)stack.Parent).Parent).BorderColor = Color.FromHex("#2e3092");

                    MessagingCenter.Send(this, "BasketCountProductDetail", App.BasketFasterProduct.Count);

                }
            }
            catch (Exception exp)
            {
                LogException.Log(exp);

            }
        }

        /// <summary>
        /// Removes every basket line with this ID by building a new list. Count, ToplamTutar and
        /// the row border are left as they were.
        /// </summary>
        private void ClickRemoveBasketProduct(object sender, EventArgs e)
        {
            try
            {
                var btn = (Button)sender;
                var _mbProduct = (mbFasterProductHelper)btn.CommandParameter;
                App.BasketFasterProduct = App.BasketFasterProduct.Where(x => x.ID != _mbProduct.ID).ToList();


                StackLayout stack = (StackLayout)btn.Parent;
                btn.IsVisible = false;
                stack.Children[0].IsVisible = true;

                MessagingCenter.Send(this, "BasketCountProductDetail", App.BasketFasterProduct.Count);
            }
            catch (Exception exp)
            {
                LogException.Log(exp);

            }
        }

        /// <summary>
        /// The quantity Entry is the sibling at Children[1] of the button's StackLayout. It counts
        /// down like btnDown_Click.
        /// </summary>
        private void btnDown_Click2(object sender, EventArgs e)
        {
            try
            {
                var btn = (Button)sender;
                StackLayout stack = (StackLayout)btn.Parent;
                var txtQuantity = (Entry)stack.Children[1];
                var product = (mbFasterProductHelper)btn.CommandParameter;
                if (product.Count <= 1)
                {
                    product.Count = 1;
                }
                int val = product.Count - 1;
                product.ToplamTutar = val * product.SatisFiyati;

                if (val == 0)
                {
                    product.Count = 1;
                    product.ToplamTutar = product.Count * product.SatisFiyati;
                    App.BasketFasterProduct = App.BasketFasterProduct.Where(x => x.ID != product.ID).ToList();

                    // On removal the row goes back to its add state. In the grandparent layout the
                    // up/down panel at Children[1] hides, the add button at Children[0] shows, and
                    // the Frame border returns to grey.
                    StackLayout stack2 = (StackLayout)stack.Parent;
                    stack2.Children[1].IsVisible = false;
                    stack2.Children[0].IsVisible = true;
                    ((Frame)((StackLayout)stack2.Parent).Parent).BorderColor = Color.FromHex("#e5e5e5");
                }
                else
                {
                    product.Count = val;
                }
                txtQuantity.Text = product.Count.ToString();
                MessagingCenter.Send(this, "BasketCountProductDetail", App.BasketFasterProduct.Count);
            }
            catch (Exception exp)
            {
                LogException.Log(exp);
            }
        }

        /// <summary>
        /// Same counting as btnUp_Click, but it writes to the row's own quantity Entry.
        /// </summary>
        private void btnUp_Click2(object sender, EventArgs e)
        {
            try
            {
                var btn = (Button)sender;
                StackLayout stack = (StackLayout)btn.Parent;
                var txtQuantity = (Entry)stack.Children[1];
                var product = (mbFasterProductHelper)btn.CommandParameter;
                var val = product.Count + 1;
                product.ToplamTutar = val * product.SatisFiyati;
                txtQuantity.Text = val.ToString();
                product.Count = val;
                MessagingCenter.Send(this, "BasketCountProductDetail", App.BasketFasterProduct.Count);
            }
            catch (Exception exp)
            {
                LogException.Log(exp);
            }
        }

        private void TapGestureRecognizer_Tapped_Detail(object sender, EventArgs e)
        {
            // This must come before the new page is built, since that constructor copies
            // App.OldPageCP into its _oldPage. Back from the similar product then shows a fresh
            // copy of this page, rebuilt from _product against the current basket.
            App.OldPageCP = new ProductDetailPage(_product);
            var product = (mbFasterProductHelper)((TappedEventArgs)e).Parameter;
            var detailPage = new ProductDetailPage(product);
            // Pushed modally, while back on the new page replaces MainPage with the copy rather
            // than popping the modal stack.
            Navigation.PushModalAsync(detailPage);
        }

        protected override bool OnBackButtonPressed()
        {
            var popuplist = PopupNavigation.Instance.PopupStack;
            if (popuplist.Count > 0)
            {
                // Not awaited, so MainPage is replaced while the popup is still closing.
                PopupNavigation.Instance.PopAsync();
            }
            // Returning true stops the platform's own back handling; the page that opened this one
            // comes back by replacing MainPage. Only the top popup is closed.
            App.Current.MainPage = _oldPage;
            return true;
        }

        async void AddRemoveFavori_Tapped(System.Object sender, System.EventArgs e)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                // A favorite call needs a non-empty token that has not expired and IsAuthenticated
                // set. Otherwise the login popup opens, with App.OldPageCP pointing back here.
                if (!string.IsNullOrEmpty(Settings.Token) && Settings.TokenExpiresDate > DateTime.Now && Settings.IsAuthenticated)
                {
                    var result = await App._ServiceManager.SetFavoriteFirm(App.DefaultFirma.ID);
                    if (result.result_BOOL && result.result_OBJECT != null)
                    {
                        // The service answer carries the firm's new state. IsFavorite true means
                        // it was added, and false means it was removed.
                        var response = Newtonsoft.Json.JsonConvert.DeserializeObject<mbFasterUserFavoriteFirm>(result.result_OBJECT.ToString());
                        if (response != null)
                        {
                            if (response.IsFavorite)
                            {
                                EditListFirm(response);
                                imgFavorite.Source = "star_active.png";
                                XFToast.ShortMessage(ApplicationResource.lang_magaza_favorilere_eklendi);
                            }
                            else
                            {
                                // Removes the first favorite entry for the default firm. Remove
                                // does nothing when no entry matches and FirstOrDefault gives
                                // null.
                                App.User.ListFavoriteFirm.Remove(App.User.ListFavoriteFirm.Where(x => x.FirmaID == App.DefaultFirma.ID).FirstOrDefault());
                                imgFavorite.Source = "icon_favori.png";
                                XFToast.ShortMessage(ApplicationResource.lang_magaza_favorilere_cikarildi);
                            }
                        }
                        else
                        {
                            // An answer that deserializes to null, like a failed call, shows the
                            // not-added message and the inactive star.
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
                    App.OldPageCP = this;
                    await PopupNavigation.Instance.PushAsync(new LoginPopupPage(), true);
                }
            }
            else
            {
                XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
            }
        }

        async void ImgSearch_Tapped(System.Object sender, System.EventArgs e)
        {
            App.OldPageCP = this;
            await PopupNavigation.Instance.PushAsync(new SearchPage(), true);
        }

        async void BtnBack_Clicked(System.Object sender, System.EventArgs e)
        {
            // The image grows to 1.2 over 200 ms before navigating and shrinks back afterwards.
            // Here, unlike OnBackButtonPressed, the popup close is awaited.
            await btnBackImage.ScaleTo(1.2, 200, Easing.Linear);

            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                await PopupNavigation.Instance.PopAsync();
            }
            App.Current.MainPage = _oldPage;

            await btnBackImage.ScaleTo(1.0, 200, Easing.Linear);
        }

        /// <summary>
        /// Replaces the first stored entry for App.DefaultFirma with the server's record, or
        /// appends it if none exists. When offline, the list is left unchanged and only the
        /// connection message shows.
        /// </summary>
        private void EditListFirm(mbFasterUserFavoriteFirm firm)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                var list = App.User.ListFavoriteFirm.Where(x => x.FirmaID == App.DefaultFirma.ID).FirstOrDefault();
                if (list != null)
                {
                    App.User.ListFavoriteFirm.Remove(list);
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
                // Set before opening the external directions, so the shared App.OldPageCP points
                // back here.
                App.OldPageCP = this;
                Device.OnPlatform(iOS: () =>
                {
                    Device.OpenUri(new Uri("http://maps.apple.com/maps/dir/?api=1&origin=" + App.DefaultPosition.Latitude.ToString().Replace(",", ".") + "," + App.DefaultPosition.Longitude.ToString().Replace(",", ".") + "&destination=" + Convert.ToDouble(App.DefaultFirma.Latitude).ToString().Replace(",", ".") + "," + Convert.ToDouble(App.DefaultFirma.Longitude).ToString().Replace(",", ".") + "&key=YOUR_GOOGLE_MAPS_API_KEY"));
                },
                Android: () =>
                {
                    // Same query as the iOS branch, opened in Google Maps on Android instead of
                    // Apple Maps.
                    Device.OpenUri(new Uri("https://www.google.com/maps/dir/?api=1&origin=" + App.DefaultPosition.Latitude.ToString().Replace(",", ".") + "," + App.DefaultPosition.Longitude.ToString().Replace(",", ".") + "&destination=" + Convert.ToDouble(App.DefaultFirma.Latitude).ToString().Replace(",", ".") + "," + Convert.ToDouble(App.DefaultFirma.Longitude).ToString().Replace(",", ".") + "&key=YOUR_GOOGLE_MAPS_API_KEY"));
                });
            }
            else
            {
                XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
            }
        }
    }
}
