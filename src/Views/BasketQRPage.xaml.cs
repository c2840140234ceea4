/*
 * Shows the table-order basket for QR ordering. The header shows the table number and company
 * name, and a total is recomputed from the app-wide basket list whenever either of two view models
 * sends a refresh message. Confirming fills the shared order card from that basket, sends it
 * through the service manager and, on success, clears both before returning to the category page.
 * Both ways back close any open popup, swap the main page to the category page and send a message
 * to hide the total.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Application = Xamarin.Forms.Application;
using Rg.Plugins.Popup.Services;
using Zalvaren.Dratalio.Mobile.App.Language;
using Zalvaren.Dratalio.Mobile.App.Models;
using Plugin.Connectivity;
using Zalvaren.Dratalio.Mobile.App.ViewModels;
using Zalvaren.Dratalio.Mobile.App.Enums;
using Zalvaren.Dratalio.Mobile.App.HelperPlugin;

namespace Zalvaren.Dratalio.Mobile.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BasketQRPage : ContentPage
    {
        public BasketQRPage()
        {
            InitializeComponent();

            // On iOS the content is kept inside the safe area, and the main layout is sized to the
            // full stored screen height.
            On<iOS>().SetUseSafeArea(true);
            slMainContent.HeightRequest = App.ScreenSize.ScreenHeight;

            //üst bilgiler
            lblMasaNo.Text = "Masa No: " + App.MasaNo;
            lblFirmaName.Text = App.DefaultFirma.Adi;

            BindingContext = new BasketQRPageViewModel();

            // Tells listeners which toolbar style to use for the basket, and sends false under the
            // QR total key so the total is shown.
            MessagingCenter.Send(this, "ToolbarMenuStyle_BasketPage", Enums.Page.BasketCardPage);
            MessagingCenter.Send(this, "HideToplamTutarQR", false);


            // Both subscriptions recompute the label the same way from the shared basket, ignoring
            // the sent value; items of 12.5 and 7.5 give "20".
            MessagingCenter.Subscribe<BasketQRPageViewModel, bool>(this, "Basket_Refresh2", (page, val) =>
            {
                 lblTotolProductPayment.Text = App.BasketFasterProduct.Sum(x => x.ToplamTutar).ToString();
            });

            MessagingCenter.Subscribe<ProductQRPageViewModel, bool>(this, "Basket_RefreshQR", (page, val) =>
            {
                lblTotolProductPayment.Text = App.BasketFasterProduct.Sum(x => x.ToplamTutar).ToString();
            });

            // Any popup still open over the app is closed, without awaiting, before the page is
            // used.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync();
            }

            App.IsBusy = false;
        }

        /// <summary>
        /// Sends the order only when the device is online and the basket has at least one item;
        /// otherwise it shows a toast or an alert and nothing changes.
        /// </summary>
        async void BtnConfirmOrder_Clicked(System.Object sender, System.EventArgs e)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                if (App.BasketFasterProduct.Count > 0)
                {
                    App.BasketOrderCard.Guid = Guid.Empty;
                    App.BasketOrderCard.Address = string.Empty;
                    App.BasketOrderCard.CreditCard = null;
                    // The card holds the same list object as the basket, not a copy.
                    App.BasketOrderCard.ListProduct = App.BasketFasterProduct;
                    App.BasketOrderCard.OdemeTuru = string.Empty;
                    App.BasketOrderCard.OdemeTuruModel = new mbFasterPaymentType();
                    App.BasketOrderCard.Aciklama = string.Empty;
                    App.BasketOrderCard.AddressModel = new mbAddress();
                    App.BasketOrderCard.FaturaAddressModel = new mbAddress();
                    App.BasketOrderCard.IsPaid = false;
                    App.BasketOrderCard.MasaNo = App.MasaNo;
                    App.BasketOrderCard.PosetCanta = new mbFasterProductHelper();
                    App.BasketOrderCard.SiparisTeslimatZamani = string.Empty;

                    // Every field of the shared order card is overwritten before sending, so
                    // values left over from an earlier order (address, payment, card, bag) never
                    // travel with this table order. The button stays off while the order is on its
                    // way, so a second tap cannot send it again.
                    btnConfirmOrder.IsEnabled = false;
                    var result = await App._ServiceManager.GetSendOrderProduct(App.BasketOrderCard);

                    // result_STR is shown to the guest in both outcomes; result_BOOL alone decides
                    // which branch runs.
                    if (result.result_BOOL)
                    {
                        // Only a successful send empties the basket and order card; on failure
                        // both stay as set above (an empty bag) so the guest can retry.
                        App.BasketFasterProduct = new List<mbFasterProductHelper>();
                        App.BasketOrderCard = new mbBasketCardModel();
                        App.BasketOrderCard.ListProduct = new List<mbFasterProductHelper>();
                        App.BasketOrderCard.PosetCanta = new mbFasterProductHelper();
                        // Payment type is set to null here, whereas the pre-send reset used an
                        // empty string.
                        App.BasketOrderCard.OdemeTuru = null;
                        App.BasketOrderCard.OdemeTuruModel = null;

                        await DisplayAlert(ApplicationResource.lang_bilgilendirme, result.result_STR, "OK");
                        // Replacing MainPage, rather than pushing a page, leaves no back stack to
                        // this basket.
                        Application.Current.MainPage = new QRCategoryPage();
                    }
                    else
                    {
                        btnConfirmOrder.IsEnabled = true;
                        await DisplayAlert(ApplicationResource.lang_uyari, result.result_STR, "OK");
                    }
                }
                else
                {
                    await DisplayAlert(ApplicationResource.lang_uyari, ApplicationResource.lang_sepetinizde_urun_bulunmamaktadir, "OK");
                }
            }
            else
            {
                XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
            }
        }

        /// <summary>
        /// Returning true stops the platform's default back handling; the popup close is not
        /// awaited, unlike in BtnBack_Clicked.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync();
            }

            Application.Current.MainPage = new QRCategoryPage();
            // The key differs from the QR key sent in the constructor, and this call sends true.
            MessagingCenter.Send(this, "HideToplamTutar", true);
            return true;
        }

        /// <summary>
        /// Same exit as the hardware back button, but it waits for the popup to close before
        /// switching pages.
        /// </summary>
        async void BtnBack_Clicked(Object sender, EventArgs e)
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                await PopupNavigation.Instance.PopAsync();
            }

            Application.Current.MainPage = new QRCategoryPage();
            MessagingCenter.Send(this, "HideToplamTutar", true);
        }
    }
}
