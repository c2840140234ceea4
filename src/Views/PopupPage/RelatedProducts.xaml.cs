/*
 * Shows a popup of related products for the amount `tutar`, fetched from the service with the
 * default firm and language settings. The constructor starts `BindDataAsync` and sets a
 * `RelatedProductViewModel` as binding context. Each fetched item is marked as in the basket or
 * not, and as favorite or not, before it is added to `ListData` and shown in `flvProduct`.
 */
using DLToolkit.Forms.Controls;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Zalvaren.Dratalio.Mobile.App.HelperPlugin;
using Zalvaren.Dratalio.Mobile.App.Language;
using Zalvaren.Dratalio.Mobile.App.Models;
using Zalvaren.Dratalio.Mobile.App.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalvaren.Dratalio.Mobile.App.Views.PopupPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RelatedProducts : Rg.Plugins.Popup.Pages.PopupPage
    {

        /// <summary>
        /// Filled only by `BindDataAsync`; it is given to the flow list after every fetched item
        /// has been added.
        /// </summary>
        ObservableCollection<mbFasterProductHelper> ListData = new ObservableCollection<mbFasterProductHelper>();
        mbFasterProductCategory mdlCategory { get; set; }
        public RelatedProducts(decimal tutar, decimal total)
        {
            InitializeComponent();
            // Not awaited, so the constructor goes on to set `BindingContext` while the fetch is
            // still running.
            BindDataAsync(tutar);

            BindingContext = new RelatedProductViewModel(tutar, total);
        }

        private async void BtnClosePopup_Clicked(object sender, EventArgs e)
        {
            // Passing true animates the closing of the top popup.
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
        }

        private async void BindDataAsync(decimal tutar)
        {
            // When offline, no request is sent and only a toast is shown.
            if (CrossConnectivity.Current.IsConnected)
            {
                mbActionResult sonuc = await App._ServiceManager.GetListRelatedProductWithAmount(tutar, App.DefaultFirma.ID, Helper.Settings.LanguageCode);
                // A false result or a null object adds nothing and shows no message.
                if (sonuc.result_BOOL && sonuc.result_OBJECT != null)
                {
                    foreach (var item in JsonConvert.DeserializeObject<ObservableCollection<mbFasterProductHelper>>(sonuc.result_OBJECT.ToString()))
                    {
                        // An item counts as in the basket only if a basket entry has the same `ID`
                        // and that ID is above zero. It then shows the up/down buttons instead of
                        // the add button.
                        var basketItem = App.BasketFasterProduct.FirstOrDefault(x => x.ID == item.ID);
                        if (basketItem != null && basketItem.ID > 0)
                        {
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
                        // The star is active only when the user has a favorite entry whose
                        // `UrunID` matches this item and whose `IsFavorite` is true. With no user
                        // or no favorites it stays passive.
                        if (App.User != null && App.User.ListFavoriteProduct != null && App.User.ListFavoriteProduct.Count > 0)
                        {
                            mbFasterUserFavoriteProduct favoriteProduct = App.User.ListFavoriteProduct.FirstOrDefault(x => x.UrunID == item.ID);
                            if (favoriteProduct != null && favoriteProduct.IsFavorite)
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
                        ListData.Add(item);
                    }
                    // The source is assigned once, after the loop.
                    flvProduct.FlowItemsSource = ListData;
                }
            }
            else
            {
                XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
            }
        }
    }
}
