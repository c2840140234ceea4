using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Services;
using Zalvaren.Dratalio.Mobile.App.Helper;
using Zalvaren.Dratalio.Mobile.App.HelperPlugin;
using Zalvaren.Dratalio.Mobile.App.Language;
using Zalvaren.Dratalio.Mobile.App.Models;
using Zalvaren.Dratalio.Mobile.App.Views;
using Zalvaren.Dratalio.Mobile.App.Views.PopupPage;
using Xamarin.Forms;

namespace Zalvaren.Dratalio.Mobile.App.ViewModels
{
    /// <summary>
    /// Product cards of ProductPage2 (the products of a category of App.DefaultFirma, or of a
    /// search text when only KategoriAdi is set) and of ProductListWithBarcodePage (products
    /// given by the page). Adding and +/− are ProductCardViewModel's: one firm per basket, the
    /// basket holds the card's own instance.
    /// </summary>
    public class ProductPageViewModel : ProductCardViewModel
    {
        #region Binding Members

        string _firmName;
        public string FirmName
        {
            get { return _firmName; }
            set { _firmName = value; OnPropertyChanged("FirmName"); }
        }

        string _title;
        public string Title
        {
            get { return _title; }
            set { _title = value; OnPropertyChanged("Title"); }
        }

        ObservableCollection<mbFasterProductHelper> _listProduct = new ObservableCollection<mbFasterProductHelper>();
        public ObservableCollection<mbFasterProductHelper> ListProduct
        {
            get { return _listProduct; }
            set { _listProduct = value; OnPropertyChanged("ListProduct"); }
        }

        bool _isVisibleList;
        public bool IsVisibleList
        {
            get { return _isVisibleList; }
            set { _isVisibleList = value; OnPropertyChanged("IsVisibleList"); }
        }

        bool _isVisibleEmptyList;
        public bool IsVisibleEmptyList
        {
            get { return _isVisibleEmptyList; }
            set { _isVisibleEmptyList = value; OnPropertyChanged("IsVisibleEmptyList"); }
        }

        string _msgEmptyMessage;
        public string MsgEmptyMessage
        {
            get { return _msgEmptyMessage; }
            set { _msgEmptyMessage = value; OnPropertyChanged("MsgEmptyMessage"); }
        }

        #endregion

        protected ContentPage _page;
        protected mbFasterProductCategory _category;

        /// <summary>
        /// Loads the products of the category; a category with ID 0 carries a search text in
        /// KategoriAdi (SearchPage).
        /// </summary>
        public ProductPageViewModel(mbFasterProductCategory category, ContentPage page) : this(page)
        {
            _category = category;
            Title = category.KategoriAdi;
            GetProduct();
        }

        /// <summary>
        /// Shows products found elsewhere (a barcode search over several firms).
        /// </summary>
        public ProductPageViewModel(List<mbFasterProductHelper> products, ContentPage page) : this(page)
        {
            SetProducts(products);
        }

        ProductPageViewModel(ContentPage page)
        {
            _page = page;
            FirmName = App.DefaultFirma.Adi;
        }

        async void GetProduct()
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                try
                {
                    await PopupNavigation.Instance.PushAsync(new LoadingPage());

                    mbActionResult result;
                    if (_category.ID > 0)
                    {
                        // Restaurant firms have their own product service.
                        if (App.DefaultFirma.IsSefim)
                            result = await App._ServiceManager.GetListProductWithCategorySefim(_category, App.DefaultFirma.ID, Settings.LanguageCode);
                        else
                            result = await App._ServiceManager.GetListProductWithCategory(_category, App.DefaultFirma.ID, Settings.LanguageCode);
                    }
                    else
                    {
                        result = await App._ServiceManager.GetListProductWithSearch(_category, App.DefaultFirma.ID, Settings.LanguageCode);
                    }

                    var list = new List<mbFasterProductHelper>();
                    if (result.result_BOOL && result.result_OBJECT != null)
                        list = JsonConvert.DeserializeObject<List<mbFasterProductHelper>>(result.result_OBJECT.ToString());

                    SetProducts(list);
                }
                finally
                {
                    if (PopupNavigation.Instance.PopupStack.Count > 0)
                        await PopupNavigation.Instance.PopAsync();
                    App.IsBusy = false;
                }
            }
            else
            {
                XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
            }
        }

        protected void SetProducts(List<mbFasterProductHelper> list)
        {
            ListProduct = new ObservableCollection<mbFasterProductHelper>(list.Select(MarkProduct));

            IsVisibleList = ListProduct.Count > 0;
            IsVisibleEmptyList = ListProduct.Count == 0;
            MsgEmptyMessage = ListProduct.Count > 0 ? "" : ApplicationResource.lang_urun_bulunamadi;
        }

        /// <summary>
        /// Called when the page shows again (e.g. back from a product detail, which may have
        /// changed the basket): the cards take the basket's state again.
        /// </summary>
        public void RefreshBasketState()
        {
            if (ListProduct.Count > 0)
                SetProducts(ListProduct.ToList());
        }

        /// <summary>
        /// Sets the card state of a product as HomePage and FavoriteProductList do. A product
        /// already in the basket is shown through the basket's own instance, so +/− change the
        /// basket line itself.
        /// </summary>
        mbFasterProductHelper MarkProduct(mbFasterProductHelper item)
        {
            var basketItem = App.BasketFasterProduct.FirstOrDefault(x => x.ID == item.ID && x.FirmaID == item.FirmaID && !x.IsSefim);
            if (basketItem != null)
            {
                item = basketItem;
                item.IsShowAddButton = false;
                item.IsShowUpDownButton = true;
                item.BorderColor = Color.FromHex("#2e3092");
            }
            else
            {
                item.IsShowAddButton = true;
                item.IsShowUpDownButton = false;
                item.BorderColor = Color.FromHex("#e5e5e5");
            }
            item.IsShowSatisFiyati = true;

            var favorite = App.User != null && App.User.ListFavoriteProduct != null
                ? App.User.ListFavoriteProduct.FirstOrDefault(x => x.UrunID == item.ID && x.FirmaID == item.FirmaID)
                : null;
            item.FavoriteIcon = favorite != null && favorite.IsFavorite ? "star_active.png" : "star_passive.png";

            // Restaurant products are put in the basket from their detail page, where the
            // choices and options are picked; their card shows the price with extras.
            if (App.DefaultFirma.IsSefim || item.IsSefim)
            {
                item.IsShowAddButton = false;
                item.IsShowUpDownButton = false;
                item.IsTempSatisPlusEkFiyat = true;
                item.IsShowSatisFiyati = false;
            }
            return item;
        }

        protected override async void onCommandDetail(object param)
        {
            var product = (mbFasterProductHelper)param;
            if (CrossConnectivity.Current.IsConnected)
            {
                // A product of another firm (barcode search) makes its firm the default firm
                // first, as FavoriteProductList does.
                if (product.FirmaID != App.DefaultFirma.ID)
                {
                    var responseResultFirma = await App._ServiceManager.GetSingleCompanyWithFirmNo(product.FirmaID);
                    if (!(responseResultFirma.result_BOOL && responseResultFirma.result_OBJECT != null))
                        return;
                    App.DefaultFirma = JsonConvert.DeserializeObject<mbFirma>(responseResultFirma.result_OBJECT.ToString());
                }
                OpenDetail(product);
            }
            else
            {
                XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
            }
        }

        /// <summary>
        /// The detail page's back button returns to App.OldPageCP, this list.
        /// </summary>
        protected virtual void OpenDetail(mbFasterProductHelper product)
        {
            App.OldPageCP = _page;
            base.onCommandDetail(product);
        }

        /// <summary>
        /// The login popup and the detail page go back to this list.
        /// </summary>
        protected override void onCommandFavoriteProduct(object param)
        {
            App.OldPageCP = _page;
            base.onCommandFavoriteProduct(param);
        }

        protected override void BasketChanged() => SendBasketChanged();

        /// <summary>
        /// Tells the toolbar badge (count of basket lines) and the basket total that the basket
        /// changed.
        /// </summary>
        protected virtual void SendBasketChanged()
        {
            MessagingCenter.Send(this, "BasketCountProductPage", App.BasketFasterProduct.Count);
            MessagingCenter.Send(this, "Basket_Refresh3", true);
        }
    }
}
