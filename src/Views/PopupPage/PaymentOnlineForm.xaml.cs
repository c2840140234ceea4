/*
 * Collects credit card details in a popup, shows the basket total, and submits the order stored in
 * the shared `App.BasketOrderCard`. Saving first sends that basket to the server through
 * `App._ServiceManager` and keeps the returned order in `_order`. When the basket's payment code
 * is "5", the card, buyer, addresses and the returned order lines go into one payment request,
 * which `OdemeServiceManager` sends. If both steps succeed, the shared product list is cleared,
 * this popup is popped and the main page becomes `PendingOrderPage`. Any failure leaves the form
 * open with its save button enabled again.
 */
using Newtonsoft.Json;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Zalvaren.Dratalio.Mobile.App.Helper;
using Zalvaren.Dratalio.Mobile.App.HelperPlugin;
using Zalvaren.Dratalio.Mobile.App.Language;
using Zalvaren.Dratalio.Mobile.App.Models;
using Zalvaren.Dratalio.Mobile.App.Models.IyzicoPay;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace Zalvaren.Dratalio.Mobile.App.Views.PopupPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentOnlineForm : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Filled from the server's reply to the order submission, so the payment lines come from
        /// the order the server returned, not from the local basket.
        /// </summary>
        mbFasterOrder _order = new mbFasterOrder();
        OdemeServiceManager odemeService;
        public PaymentOnlineForm()
        {
            InitializeComponent();
            odemeService = new OdemeServiceManager();
            List<string> listYear = new List<string>();

            // The loop bound is inclusive, so a current year Y yields the 16 entries Y through
            // Y+15.
            for (int i = DateTime.Now.Year; i <= DateTime.Now.Year + 15; i++)
            {
                listYear.Add(i.ToString());
            }
            cpSonKullanimTarihiYil.ItemsSource = listYear;

            // The label total is the sum of `SatisFiyati` times `Count`; for example, price 10
            // with count 3 plus price 5 with count 2 gives 40. The number is formatted in the
            // current culture.
            decimal toplamTutar = 0;
            foreach (mbFasterProductHelper item in App.BasketOrderCard.ListProduct)
            {
                toplamTutar += item.SatisFiyati * item.Count;
            }
            lblTotolProductPayment.Text = toplamTutar.ToString();
            // Sized to the current main page's height so the content fills the screen behind the
            // popup.
            slMainContent.HeightRequest = Xamarin.Forms.Application.Current.MainPage.Height;

            // Published with this form as sender and false as the argument, so any subscriber to
            // this message name is notified when the form is built.
            Xamarin.Forms.MessagingCenter.Send(this, "HideToplamTutar_PaymentOnlineForm", false);
        }

        /// <summary>
        /// Checks connectivity first, then the card fields, then submits the order, then charges
        /// the card when needed; each failed check shows a message and leaves the form as it is.
        /// </summary>
        private async void BtnSaveOrder_Clicked(object sender, EventArgs e)
        {
            if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                // Each of the five card inputs must be present; the text values are only tested
                // for being empty.
                if (!string.IsNullOrEmpty(txtKartNo.Text)
                   && !string.IsNullOrEmpty(txtKartSahibi.Text)
                   && cpSonKullanimTarihiAy.SelectedItem != null
                   && cpSonKullanimTarihiYil.SelectedItem != null
                   && !string.IsNullOrEmpty(txtCvcNo.Text))
                {
                    // Blocks repeat taps while the awaits run. It is re-enabled on the failure
                    // paths only, since success closes the form.
                    btnSaveOrder.IsEnabled = false;
                    // The order is submitted before any card charge, because the charge's basket
                    // lines are built from the order this call returns.
                    mbActionResult actionResult = await App._ServiceManager.GetSendOrderProduct(App.BasketOrderCard);
                    if (actionResult.result_BOOL && actionResult.result_OBJECT != null)
                    {
                        _order = JsonConvert.DeserializeObject<mbFasterOrder>(actionResult.result_OBJECT.ToString());

                        // Only payment code "5" goes through the card charge; every other code
                        // skips straight to clearing the basket and closing.
                        if (App.BasketOrderCard.OdemeTuruModel.OdemeKodu == "5")
                        {
                            // One value is used as both the conversation id and the basket id of
                            // the payment request.
                            var guid = Guid.NewGuid();
                            var paymentCard = new PaymentCard
                            {
                                CardHolderName = txtKartSahibi.Text,
                                CardNumber = txtKartNo.Text,
                                ExpireMonth = (string)cpSonKullanimTarihiAy.SelectedItem,
                                ExpireYear = (string)cpSonKullanimTarihiYil.SelectedItem,
                                Cvc = txtCvcNo.Text,
                                RegisterCard = 0
                            };

                            var buyer = new Buyer
                            {
                                Id = App.User.ID.ToString(),
                                Name = App.User.Ad,
                                Surname = App.User.Soyad,
                                GsmNumber = App.User.Telefon,
                                Email = App.User.MailAdres,
                                IdentityNumber = "12345678900",
                                RegistrationDate = DateTime.Now.AddYears(-1).ToString("yyyy-MM-dd HH:mm:ss"),
                                LastLoginDate = DateTime.Now.AddHours(-1).ToString("yyyy-MM-dd HH:mm:ss"),
                                RegistrationAddress = App.BasketOrderCard.Address,
                                Ip = System.Net.Dns.GetHostAddresses(System.Net.Dns.GetHostName()).FirstOrDefault().ToString(),
                                City = App.BasketOrderCard.AddressModel.Il,
                                Country = "Turkey",
                                ZipCode = "06000"
                            };

                            var shippingAddress = new Address
                            {
                                ContactName = App.User.Ad + " " + App.User.Soyad,
                                City = App.BasketOrderCard.AddressModel.Il,
                                Country = "Turkey",
                                Description = App.BasketOrderCard.Address,
                                ZipCode = "06000"
                            };

                            var billingAddress = new Address
                            {
                                ContactName = App.User.Ad + " " + App.User.Soyad,
                                City = App.BasketOrderCard.FaturaAddressModel.Il,
                                Country = "Turkey",
                                Description = App.BasketOrderCard.FaturaAddressModel.Adres,
                                ZipCode = "06000"
                            };

                            var basketItems = new List<BasketItem>();

                            // Builds one basket line per returned order detail. The
                            // invariant-culture price keeps a decimal point, so 12.5 is sent as
                            // "12.5" and never "12,5".
                            foreach (mbFasterOrderDetail item in _order.ListOrderProduct)
                            {
                                basketItems.Add(new BasketItem
                                {
                                    Id = item.ID.ToString(),
                                    Name = item.UrunAdi,
                                    Category1 = item.UrunKategoriID.ToString(),
                                    Category2 = "",
                                    ItemType = "PHYSICAL",
                                    Price = item.ToplamFiyati.ToString(CultureInfo.InvariantCulture),
                                });
                            }

                            mbActionResult odemeResult = await odemeService.PaymentIyizico(new IyzicoPayment
                            {
                                FirmaID = App.DefaultFirma.ID,
                                ApiKey = "!!!!!Dolacak",
                                SecretKey = "!!!!!Dolacak",
                                BaseUrl = "https://sandbox-api.iyzipay.com",
                                CreatePaymentRequest = GetPayment(guid.ToString(), paymentCard, buyer, shippingAddress, billingAddress, basketItems)
                            });
                            // A failed charge shows the service's message and returns before the
                            // basket is cleared, so the user can correct the card and try again.
                            if (!odemeResult.result_BOOL)
                            {
                                btnSaveOrder.IsEnabled = true;
                                await DisplayAlert(ApplicationResource.lang_uyari, odemeResult.result_STR, "OK");
                                return;
                            }
                        }

                        // Only `App.BasketFasterProduct` is reset here; `App.BasketOrderCard` is
                        // left as it was.
                        App.BasketFasterProduct = new List<mbFasterProductHelper>();
                        // This form closes itself; PendingOrderPage closes the payment list below it.
                        await PopupNavigation.Instance.PopAsync();
                        // Replacing `MainPage` outright, rather than pushing a page, drops the
                        // current navigation stack.
                        Xamarin.Forms.Application.Current.MainPage = new PendingOrderPage(true);
                    }
                    else
                    {
                        btnSaveOrder.IsEnabled = true;
                        await DisplayAlert(ApplicationResource.lang_uyari, actionResult.result_STR, "OK");
                    }
                }
                else
                {
                    await DisplayAlert(ApplicationResource.lang_uyari, ApplicationResource.lang_kredi_karti_bilgilerini_kontrol_ediniz, "OK");
                }
            }
            else
            {
                XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
            }
        }

        /// <summary>
        /// `Price` and `PaidPrice` are both the sum of `ToplamTutar` over the basket products. This
        /// can differ from the constructor's label, which multiplies `SatisFiyati` by `Count`. The
        /// request is fixed to a single installment, and the other arguments are passed through
        /// unchanged.
        /// </summary>
        public CreatePaymentRequest GetPayment(string guid, PaymentCard paymentCard, Buyer buyer, Address shippingAddress, Address billingAddress, List<BasketItem> basketItems)
        {
            return new CreatePaymentRequest
            {
                Locale = "TR",
                ConversationId = guid,
                Price = App.BasketOrderCard.ListProduct.Sum(x => x.ToplamTutar).ToString(CultureInfo.InvariantCulture),
                PaidPrice = App.BasketOrderCard.ListProduct.Sum(x => x.ToplamTutar).ToString(CultureInfo.InvariantCulture),
                Currency = "TRY",
                Installment = 1,
                BasketId = guid,
                PaymentChannel = "WEB",
                PaymentGroup = "PRODUCT",
                PaymentCard = paymentCard,
                Buyer = buyer,
                ShippingAddress = shippingAddress,
                BillingAddress = billingAddress,
                BasketItems = basketItems,
            };
        }

        /// <summary>
        /// Pops only when a popup is on the stack. The pop task is discarded rather than awaited,
        /// so the handler returns at once.
        /// </summary>
        private void BtnClosePopup_Clicked(object sender, EventArgs e)
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
                _ = PopupNavigation.Instance.PopAsync();
        }

        private void gridMapLocation_Tapped(object sender, EventArgs e)
        {
        }
    }
}
