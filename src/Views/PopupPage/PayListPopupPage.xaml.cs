/*
 * Shows the basket total in a popup and places the order once the user has accepted the agreement
 * and picked a payment type. The constructor sums the shared basket (`App.BasketFasterProduct`,
 * plus the bag in `App.BasketOrderCard.PosetCanta`). It also picks the offline list or the online
 * view, and listens for "Sozlesme" messages that set the agreement flag. The save handler checks
 * connectivity, asks the service whether the firm is online, validates the flag and payment type,
 * then sends `App.BasketOrderCard`. Payment code "6" goes on to a bank call and a form page. Code
 * "999" and offline mode reset the shared basket and open the pending-order page. Any other code
 * opens the online payment form popup.
 */
using Newtonsoft.Json;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

using Zalvaren.Dratalio.Mobile.App.Helper;
using Zalvaren.Dratalio.Mobile.App.HelperPlugin;
using Zalvaren.Dratalio.Mobile.App.Language;
using Zalvaren.Dratalio.Mobile.App.Models;
using Zalvaren.Dratalio.Mobile.App.ViewModels;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalvaren.Dratalio.Mobile.App.Views.PopupPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PayListPopupPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        public bool _IsOnline { get; set; }
        /// <summary>
        /// Set only by the "Sozlesme" message handler in the constructor; the save handler refuses
        /// to send the order while it is false.
        /// </summary>
        public bool _IsChekedSozlesme { get; set; }
        /// <summary>
        /// Filled only in the payment code "6" branch, from the order the server returns; its `ID`
        /// becomes the `siparisId` of the bank payment request.
        /// </summary>
        private mbFasterOrder _order = new mbFasterOrder();
        private OdemeServiceManager odemeService = new OdemeServiceManager();
        public PayListPopupPage(bool IsOnline)
        {
            InitializeComponent();

            _IsOnline = IsOnline;

            BindingContext = new OdemeViewModel(IsOnline);
            // Exactly one of the two views is visible: the offline list when `IsOnline` is false,
            // the online scroll view when it is true.
            lvPaymentListOffline.IsVisible = !IsOnline;
            svPaymentOnline.IsVisible = IsOnline;

            // Worked example: two items at 12.50 with `Count` 2 give 50, and a bag of 1 at 0.75
            // brings it to 50.75, shown as "50.75". The "0.##" format drops trailing zeros, so
            // 25.00 shows as "25", and rounds beyond two places, so 3.456 shows as "3.46".
            decimal toplamUcret = 0;
            foreach (mbFasterProductHelper item in App.BasketFasterProduct)
            {
                toplamUcret += item.SatisFiyati * item.Count;
            }
            if (App.BasketOrderCard.PosetCanta != null)
            {
                toplamUcret += App.BasketOrderCard.PosetCanta.Count * App.BasketOrderCard.PosetCanta.SatisFiyati;
            }
            lblTotolProductPayment.Text = toplamUcret.ToString("0.##");

            // The height is read once, from the main page as it is when this popup is built.
            slMainContent.HeightRequest = Application.Current.MainPage.Height;

            if (!_IsOnline)
            {
                btnSaveOrder.Text = ApplicationResource.lang_siparisi_tamamla;
            }

            // Sends `false` under "HideToplamTutar_PayList" to whatever subscribes elsewhere, with
            // this page as sender.
            MessagingCenter.Send(this, "HideToplamTutar_PayList", false);

            // The handler keeps exactly one of the two agreement images visible and stores the
            // value that the save handler later checks.
            MessagingCenter.Subscribe<Sozlesme, bool>(this, "Sozlesme", (page, val) =>
            {
                if (val)
                {
                    imgSozlesmeActive.IsVisible = true;
                    imgSozlesmePassive.IsVisible = false;
                }
                else
                {
                    imgSozlesmeActive.IsVisible = false;
                    imgSozlesmePassive.IsVisible = true;
                }

                _IsChekedSozlesme = val;
            });

        }

        private async void BtnClosePopup_Clicked(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync();
        }

        private async void BtnSaveOrder_Clicked(object sender, EventArgs e)
        {
            // With no connection only a toast is shown, and the button is never disabled on this
            // path.
            if (CrossConnectivity.Current.IsConnected)
            {
                var firmaController = await App._ServiceManager.IsOnlineFirm(App.DefaultFirma.ID);
                // When the firm check fails the button has not been disabled yet, so that branch
                // only shows the alert.
                if (firmaController == true)
                {
                    // The button is disabled before the agreement and payment-type checks. Each
                    // failure branch below shows a message and turns it back on, and so does the
                    // online-form branch once the form is open.
                    btnSaveOrder.IsEnabled = false;

                    if (_IsChekedSozlesme == true)
                    {
                        if (App.BasketOrderCard.OdemeTuruModel != null)
                        {
                            // When the customer picks a bag, the order's list becomes a copy of the
                            // basket list with the bag added, so the order carries it as a line
                            // item once and the basket list itself never holds it, even after a
                            // send that fails.
                            if (App.BasketOrderCard.PosetCanta != null && App.BasketOrderCard.PosetCanta.ID > 0 && App.BasketOrderCard.PosetCanta.Count > 0)
                            {
                                App.BasketOrderCard.ListProduct = App.BasketFasterProduct.ToList();
                                App.BasketOrderCard.ListProduct.Add(App.BasketOrderCard.PosetCanta);
                                decimal toplamUcret = 0;
                                foreach (mbFasterProductHelper item in App.BasketOrderCard.ListProduct)
                                {
                                    toplamUcret += item.SatisFiyati * item.Count;
                                }
                                // This recomputes the total from the order's list, which holds the
                                // bag, so the bag is not added twice. This label uses ToString()
                                // with no format, unlike the "0.##" used in the constructor.
                                lblTotolProductPayment.Text = toplamUcret.ToString();
                            }

                            // When no bag with a positive `ID` and `Count` is chosen,
                            // `ListProduct` is not assigned here, so the order goes out with
                            // whatever list the card already holds.
                            if (_IsOnline)
                            {
                                var odemeTuru = App.BasketOrderCard.OdemeTuruModel;
                                // Payment codes are compared as strings; only "6" and "999" get
                                // their own branches and every other code opens
                                // `PaymentOnlineForm`.
                                if (odemeTuru.OdemeKodu == "6")
                                {
                                    // The order is sent before the payment call because the bank
                                    // request needs the `ID` of the order the server created.
                                    var resultOrder = await App._ServiceManager.GetSendOrderProduct(App.BasketOrderCard);
                                    if (resultOrder.result_BOOL && resultOrder.result_OBJECT != null)
                                    {
                                        // `result_OBJECT` is turned back into JSON text with
                                        // `ToString` and deserialized into `mbFasterOrder` to get
                                        // that `ID`.
                                        _order = JsonConvert.DeserializeObject<mbFasterOrder>(resultOrder.result_OBJECT.ToString());
                                        // `IPAdresi` is the first address that DNS resolves for
                                        // the device's own host name, and `taksitSayisi` is sent
                                        // as null.
                                        var result = await odemeService.PaymentGarantiBank(new DratalioGarantiModel { firmaId = App.DefaultFirma.ID, siparisId = _order.ID, taksitSayisi = null, userId = App.User.ID, IPAdresi = Dns.GetHostAddresses(Dns.GetHostName()).FirstOrDefault().ToString()});

                                        if (result.result_BOOL && result.result_OBJECT != null)
                                        {
                                            // The popup is closed only if one is on the stack.
                                            // Then the whole main page is replaced by the form
                                            // built from the payment result string. The basket is
                                            // not reset on this path.
                                            if (PopupNavigation.Instance.PopupStack.Count > 0)
                                            {
                                                await PopupNavigation.Instance.PopAsync();
                                            }

                                            Application.Current.MainPage = new OdemeFormPage(result.result_OBJECT.ToString());
                                        }
                                        else
                                        {
                                            btnSaveOrder.IsEnabled = true;
                                            await DisplayAlert(ApplicationResource.lang_uyari, result.result_STR, "OK");
                                        }
                                    }
                                    else
                                    {
                                        btnSaveOrder.IsEnabled = true;
                                        await DisplayAlert(ApplicationResource.lang_uyari, resultOrder.result_STR, "OK");
                                    }
                                }
                                else if (odemeTuru.OdemeKodu == "999")
                                {
                                    var ResultOrder = await App._ServiceManager.GetSendOrderProduct(App.BasketOrderCard);
                                    if (ResultOrder.result_BOOL)
                                    {
                                        // A successful send clears all shared basket state: new
                                        // product list, new card with an empty list, a fresh bag
                                        // object and both payment-type fields null. The reset
                                        // happens before the alert, so the order is already gone
                                        // from the basket while the message shows.
                                        App.BasketFasterProduct = new List<mbFasterProductHelper>();
                                        App.BasketOrderCard = new mbBasketCardModel();
                                        App.BasketOrderCard.ListProduct = new List<mbFasterProductHelper>();
                                        App.BasketOrderCard.PosetCanta = new mbFasterProductHelper();
                                        App.BasketOrderCard.OdemeTuru = null;
                                        App.BasketOrderCard.OdemeTuruModel = null;

                                        // "BasketReset" tells subscribers elsewhere that the
                                        // basket is now empty.
                                        MessagingCenter.Send(this, "BasketReset", 0);
                                        await DisplayAlert(ApplicationResource.lang_bilgilendirme, ResultOrder.result_STR, "OK");

                                        // The popup is popped only after the user dismisses the
                                        // alert, and then the main page becomes the pending-order
                                        // page.
                                        await PopupNavigation.Instance.PopAsync();
                                        Application.Current.MainPage = new PendingOrderPage(true);
                                    }
                                    else
                                    {
                                        btnSaveOrder.IsEnabled = true;
                                        await DisplayAlert(ApplicationResource.lang_uyari, ResultOrder.result_STR, "OK");
                                    }
                                }
                                else
                                {
                                    // The button is turned back on only after the online form
                                    // popup has been pushed.
                                    await PopupNavigation.Instance.PushAsync(new PaymentOnlineForm());
                                    btnSaveOrder.IsEnabled = true;
                                }
                            }
                            else
                            {
                                // Offline mode sends the order with no payment-code check and
                                // follows the same reset-and-navigate sequence as code "999".
                                var ResultOrder = await App._ServiceManager.GetSendOrderProduct(App.BasketOrderCard);
                                if (ResultOrder.result_BOOL)
                                {
                                    App.BasketFasterProduct = new List<mbFasterProductHelper>();
                                    App.BasketOrderCard = new mbBasketCardModel();
                                    App.BasketOrderCard.ListProduct = new List<mbFasterProductHelper>();
                                    App.BasketOrderCard.PosetCanta = new mbFasterProductHelper();
                                    App.BasketOrderCard.OdemeTuru = null;
                                    App.BasketOrderCard.OdemeTuruModel = null;

                                    MessagingCenter.Send(this, "BasketReset", 0);
                                    await DisplayAlert(ApplicationResource.lang_bilgilendirme, ResultOrder.result_STR, "OK");

                                    await PopupNavigation.Instance.PopAsync();
                                    Application.Current.MainPage = new PendingOrderPage(true);
                                }
                                else
                                {
                                    btnSaveOrder.IsEnabled = true;
                                    await DisplayAlert(ApplicationResource.lang_uyari, ResultOrder.result_STR, "OK");
                                }
                            }
                        }
                        else
                        {
                            btnSaveOrder.IsEnabled = true;
                            await DisplayAlert(ApplicationResource.lang_uyari, ApplicationResource.lang_odeme_turu_seciniz, "OK");
                        }
                    }
                    else
                    {
                        btnSaveOrder.IsEnabled = true;
                        await DisplayAlert(ApplicationResource.lang_uyari, ApplicationResource.lang_mesafeli_satis_sozlesmesini_oku_kabul, "OK");
                    }
                }
                else
                {
                    await DisplayAlert(ApplicationResource.lang_uyari, App.DefaultFirma.Adi + " " + ApplicationResource.lang_magaza_hizmet_disi, "OK");
                }
            }
            else
            {
                XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
                return;
            }
        }

        /// <summary>
        /// Pops the top popup, if there is one, without awaiting it. Returning `true` marks the
        /// back press as handled, so the platform's default back action does not run.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync();
            }
            return true;
        }

        private async void Sozlesme_Tapped(object sender, EventArgs e)
        {
            // The shared `App.IsBusy` flag stops repeated taps from stacking several agreement
            // popups. It is set before the push and is not cleared in this page.
            if (App.IsBusy)
            {
                return;
            }

            App.IsBusy = true;

            // The `Sozlesme` popup reports the user's choice back through the "Sozlesme" message
            // subscribed to in the constructor.
            await PopupNavigation.Instance.PushAsync(new Sozlesme());
        }

        private void gridMapLocation_Tapped(object sender, EventArgs e)
        {

        }
    }
}
