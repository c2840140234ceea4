/*
 * Shows a popup of favorite products for the current language and keeps each card's buttons,
 * border, star and totals in step with the shared basket App.BasketFasterProduct and the cached
 * favorites App.User.ListFavoriteProduct. The constructor starts the load, and GetProduct merges
 * server data with basket and favorite state. The add, remove, up and down handlers change product
 * objects that the basket list shares, then broadcast the basket size as "BasketCount_Favorite"
 * through MessagingCenter. Tapping a card opens one of two detail pages, picked by its firm, and
 * tapping the star toggles the favorite on the server.
 */
using DLToolkit.Forms.Controls;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using Zalvaren.Dratalio.Mobile.App.HelperPlugin;
using Zalvaren.Dratalio.Mobile.App.Helper;
using Zalvaren.Dratalio.Mobile.App.Language;
using Zalvaren.Dratalio.Mobile.App.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalvaren.Dratalio.Mobile.App.Views.PopupPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FavoriteProductList : Rg.Plugins.Popup.Pages.PopupPage
    {
        public FavoriteProductList()
        {
            InitializeComponent();
            // Sizes the main layout to the full screen height taken from App.ScreenSize.
            slMainContent.HeightRequest = App.ScreenSize.ScreenHeight;
            // GetProduct is async void and is not awaited, so the list fills in only after the
            // service call returns.
            GetProduct();
        }

        private async void BtnClosePopup_Clicked(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync();
        }

        protected async void GetProduct()
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                // The response wrapper reports success in result_BOOL, and the string form of
                // result_OBJECT is parsed as JSON below.
                var responseResult = await App._ServiceManager.GetListFavoriteProductWithUser(Settings.LanguageCode);

                if (responseResult.result_BOOL && responseResult.result_OBJECT != null)
                {
                    var productDeserialize = JsonConvert.DeserializeObject<List<mbFasterProductHelper>>(responseResult.result_OBJECT.ToString());
                    // The lambda changes the objects in productDeserialize in place, and ToList is
                    // what runs it. Every product starts in the "not in basket" state: add button
                    // shown, passive star, grey border.
                    var productSource = productDeserialize.Select(c =>
                    {
                        c.IsShowAddButton = true;
                        c.IsShowUpDownButton = false;
                        c.FavoriteIcon = "star_passive.png";
                        c.BorderColor = Color.FromHex("#e5e5e5");
                        return c;
                    }).ToList();

                    if (App.BasketFasterProduct.Count > 0)
                    {
                        // Every basket item is styled as "in basket", even one that is not in this
                        // list. For items that are not IsSefim, the matching card (same ID and
                        // FirmaID) is replaced by the basket instance itself, so its Count and
                        // ToplamTutar show up and later edits reach the basket too.
                        foreach (var basketItem in App.BasketFasterProduct)
                        {
                            basketItem.IsShowAddButton = false;
                            basketItem.IsShowUpDownButton = true;
                            basketItem.BorderColor = Color.FromHex("#2e3092");

                            if (basketItem.IsSefim == false)
                            {
                                if (productDeserialize.FirstOrDefault(x => x.ID == basketItem.ID && x.FirmaID == basketItem.FirmaID) != null)
                                {
                                    var indexVal = productDeserialize.FindIndex(x => x.ID == basketItem.ID && x.FirmaID == basketItem.FirmaID);
                                    productDeserialize[indexVal] = basketItem;
                                }
                            }
                        }
                    }

                    // Runs only when there are products and cached favorites to apply; favorites
                    // are matched on UrunID against the product ID plus FirmaID.
                    if (productDeserialize.Count > 0 && App.User != null && App.User.ListFavoriteProduct != null && App.User.ListFavoriteProduct.Count > 0)
                    {
                        foreach (var favProduct in App.User.ListFavoriteProduct)
                        {
                            var product = productDeserialize.FirstOrDefault(x => x.ID == favProduct.UrunID && x.FirmaID == favProduct.FirmaID);

                            if (product != null)
                            {
                                // For IsSefim products both basket controls are hidden and the
                                // temporary price is shown instead of the sale price.
                                if (product.IsSefim)
                                {
                                    product.IsShowAddButton = false;
                                    product.IsShowUpDownButton = false;
                                    product.IsTempSatisPlusEkFiyat = true;
                                    product.IsShowSatisFiyati = false;
                                }
                                else
                                    product.IsShowSatisFiyati = true;

                                // The star turns active only when the cached entry is flagged
                                // IsFavorite; otherwise the passive star set above stays.
                                if (favProduct.IsFavorite)
                                    product.FavoriteIcon = "star_active.png";

                                var indexVal = productDeserialize.FindIndex(x => x.ID == favProduct.UrunID && x.FirmaID == favProduct.FirmaID);
                                productDeserialize[indexVal] = product;
                            }
                        }
                    }
                    // A new ObservableCollection is bound. btnDown_Click later casts
                    // FlowItemsSource back to this type.
                    flvProduct.FlowItemsSource = new System.Collections.ObjectModel.ObservableCollection<mbFasterProductHelper>(productDeserialize);

                }
            }
            else
                XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);

        }

        public void ClickAddBasketProduct(object sender, EventArgs e)
        {
            // The product comes from the button's CommandParameter and is located by reference in
            // the bound list.
            var _mbProduct = ((Button)sender).CommandParameter as mbFasterProductHelper;
            var sourceFav = flvProduct.FlowItemsSource as IList<mbFasterProductHelper>;
            int index = sourceFav.IndexOf(_mbProduct);

            // The basket may hold products of one firm only. With firm 5 in the basket, adding a
            // firm 7 product shows the warning and stops. An empty basket skips the check because
            // Count > 0 fails first.
            var fmrId = App.BasketFasterProduct.Select(x => x.FirmaID).Distinct().FirstOrDefault();
            if (App.BasketFasterProduct.Count > 0 && fmrId != _mbProduct.FirmaID)
            {
                DisplayAlert(ApplicationResource.lang_uyari, ApplicationResource.lang_sepetinizde_baska_magazalara_ait_urun_var, "OK");
                return;
            }
            // A fresh product has Count 0 and is raised to 1, so a price of 12.5 gives a
            // ToplamTutar of 12.5.
            if(_mbProduct.Count == 0)            
                _mbProduct.Count = 1;
            _mbProduct.ToplamTutar = _mbProduct.Count * _mbProduct.SatisFiyati;
            _mbProduct.IsShowAddButton = false;
            _mbProduct.IsShowUpDownButton = true;
            _mbProduct.BorderColor = Color.FromHex("#2e3092");
            // The same instance goes into the basket, so later up or down changes on this card
            // also change the basket entry.
            App.BasketFasterProduct.Add(_mbProduct);
            // The item is swapped back in at its own index and the source is reset to a new
            // collection, so the list rebuilds the card with the changed button flags.
            sourceFav.RemoveAt(index);
            sourceFav.Insert(index, _mbProduct);
            flvProduct.FlowItemsSource = new System.Collections.ObjectModel.ObservableCollection<mbFasterProductHelper>(sourceFav);
            // Listeners receive the new basket size as the message payload.
            MessagingCenter.Send(this, "BasketCount_Favorite", App.BasketFasterProduct.Count);
        }

        private void ClickRemoveBasketProduct(object sender, EventArgs e)
        {
            var s = (Button)sender;
            var _mbProduct = s.CommandParameter as mbFasterProductHelper;
            // Removes every basket entry with this ID, whatever its FirmaID.
            App.BasketFasterProduct = App.BasketFasterProduct.Where(x => x.ID != _mbProduct.ID).ToList();
            // Button visibility is switched directly on the views: the tapped button is hidden and
            // the first child of its parent layout is shown. This depends on the XAML child order,
            // and the product's flags are left as they were.
            StackLayout sL = (StackLayout)s.Parent;
            s.IsVisible = false;
            sL.Children[0].IsVisible = true;
            MessagingCenter.Send(this, "BasketCount_Favorite", App.BasketFasterProduct.Count);
        }

        private void btnDown_Click(object sender, EventArgs e)
        {
            var s = (Button)sender;
            // The quantity Entry is assumed to be the second child of the buttons' parent layout.
            var entry = (Entry)((StackLayout)s.Parent).Children[1];
            var product = s.CommandParameter as mbFasterProductHelper;
            var cItems = flvProduct.FlowItemsSource as System.Collections.ObjectModel.ObservableCollection<mbFasterProductHelper>;
            int index = cItems.IndexOf(product);

            // A Count below 1 is clamped to 1 before it is decremented.
            if(product.Count <= 1)            
                product.Count = 1;

            // For example, Count 3 gives d = 2, ToplamTutar = 2 × price, and Count becomes 2.
            // Count 1 gives d = 0 and drops into the removal branch.
            var d = product.Count - 1;
            product.ToplamTutar = d * product.SatisFiyati;
            if (d == 0)
            {
                // At zero the product returns to a single unit priced once, its add button comes
                // back, and it leaves the basket by ID.
                product.Count = 1;
                product.ToplamTutar = product.Count * product.SatisFiyati;
                product.IsShowAddButton = true;
                product.IsShowUpDownButton = false;
                product.BorderColor = Color.FromHex("#e5e5e5");
                App.BasketFasterProduct = App.BasketFasterProduct.Where(x => x.ID != product.ID).ToList();

                // The remove and insert at the same index raise collection change events so the
                // card redraws with the restored add button.
                cItems.RemoveAt(index);
                cItems.Insert(index, product);

                flvProduct.FlowItemsSource = cItems;
            }
            else
                product.Count = d;

            // Shows 1 after a removal, because Count is reset instead of being set to 0.
            entry.Text = product.Count.ToString();
            MessagingCenter.Send(this, "BasketCount_Favorite", App.BasketFasterProduct.Count);
        }

        private void btnUp_Click(object sender, EventArgs e)
        {
            var s = (Button)sender;
            var entry = (Entry)((StackLayout)s.Parent).Children[1];
            var product = s.CommandParameter as mbFasterProductHelper;
            // There is no upper limit. For example, Count 4 at price 10 becomes 5 with ToplamTutar
            // 50.
            var count = product.Count + 1;
            product.ToplamTutar = count * product.SatisFiyati;
            entry.Text = count.ToString();
            product.Count = count;
            // The basket size does not change here, but the same message is still sent.
            MessagingCenter.Send(this, "BasketCount_Favorite", App.BasketFasterProduct.Count);
        }

        private async void TapGestureRecognizer_Tapped_Detail(object sender, EventArgs e)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                var frm = (Frame)sender;
                // The tapped Frame's BindingContext is the card's product.
                var mbProduct = (mbFasterProductHelper)frm.BindingContext;

                var responseResultFirma = await App._ServiceManager.GetSingleCompanyWithFirmNo(mbProduct.FirmaID);
                if (responseResultFirma.result_BOOL && responseResultFirma.result_OBJECT != null)
                {
                    // The fetched firm is stored globally in App.DefaultFirma, replacing any
                    // previous value. When the response fails, nothing is shown and no page opens.
                    App.DefaultFirma = JsonConvert.DeserializeObject<mbFirma>(responseResultFirma.result_OBJECT.ToString());

                    // IsSefim firms open ProductDetailPageSfm, and all other firms open
                    // ProductDetailPage.
                    if (App.DefaultFirma.IsSefim)
                    {
                        await Navigation.PushModalAsync(new ProductDetailPageSfm(mbProduct));
                    }
                    else
                        await Navigation.PushModalAsync(new ProductDetailPage(mbProduct));
                }
            }
            else
                XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
        }

        private async void FavoriteProduct_Tapped(object sender, EventArgs e)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                // Toggling needs a non-empty token that has not expired and an authenticated flag;
                // otherwise the login popup opens instead.
                if (!string.IsNullOrEmpty(Settings.Token) && Settings.TokenExpiresDate > DateTime.Now && Settings.IsAuthenticated)
                {
                    var product = (mbFasterProductHelper)((TappedEventArgs)e).Parameter;
                    // The server toggles the favorite and returns the resulting state, which
                    // decides the branch below.
                    var responseResult = await App._ServiceManager.SetFavoriteProduct(product.FirmaID, product.ID);
                    if (responseResult.result_BOOL && responseResult.result_OBJECT != null)
                    {
                        var mbResponse = JsonConvert.DeserializeObject<mbFasterUserFavoriteProduct>(responseResult.result_OBJECT.ToString());
                        if (mbResponse != null)
                        {
                            // The star image must be the first child of the tapped StackLayout.
                            var imgStar = (Image)((StackLayout)sender).Children[0];

                            if (mbResponse.IsFavorite)
                            {
                                // If a cached entry already exists it is removed and appended
                                // again at the end of the list. Otherwise the server's entry is
                                // added.
                                var existChange = App.User.ListFavoriteProduct.Where(x => x.FirmaID == product.FirmaID && x.UrunID == product.ID).FirstOrDefault();
                                if (existChange != null)
                                {
                                    App.User.ListFavoriteProduct = App.User.ListFavoriteProduct.Where(x => !(x.FirmaID == product.FirmaID && x.UrunID == product.ID)).ToList();
                                    App.User.ListFavoriteProduct.Add(existChange);
                                }
                                else
                                    App.User.ListFavoriteProduct.Add(mbResponse);

                                imgStar.Source = "star_active.png";
                                await DisplayAlert(ApplicationResource.lang_bilgilendirme, ApplicationResource.lang_urun_favorilere_eklenmistir, "OK");
                            }
                            else
                            {
                                // Drops every cached entry for this firm and product pair.
                                App.User.ListFavoriteProduct = App.User.ListFavoriteProduct.Where(x => !(x.FirmaID == product.FirmaID && x.UrunID == product.ID)).ToList();
                                imgStar.Source = "star_passive.png";
                                await DisplayAlert(ApplicationResource.lang_bilgilendirme, ApplicationResource.lang_urun_favorilerden_cikarildi, "OK");
                            }
                        }
                        else
                        {
                            // A null parsed response resets the star to passive and leaves the
                            // cache unchanged.
                            var imgStar = (Image)((StackLayout)sender).Children[0];
                            imgStar.Source = "star_passive.png";
                        }
                    }
                }
                else
                    await PopupNavigation.Instance.PushAsync(new LoginPopupPage());
            }
            else
                XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
        }
    }
}
