/*
 * Checks the basket from adding products through to a saved order: totals, bags, delivery details,
 * the minimum order, payment types, the sales agreement and card payments. Basket() builds the
 * common start, Details picks addresses in the order-detail popup, and PendingOrders reads the
 * server's orders back for the asserts. Two helper classes act on HttpClient traffic.
 * PaymentRequests records the bodies sent to the payment endpoint. PaymentUnreachable, once set as
 * HttpClient.DefaultProxy, sends payment calls to a closed port while the other calls still reach
 * the server.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using Example;
using Newtonsoft.Json.Linq;
using Platform;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;
using Zalvaren.Dratalio.Mobile.App;
using Zalvaren.Dratalio.Mobile.App.Language;
using Zalvaren.Dratalio.Mobile.App.Views;
using Zalvaren.Dratalio.Mobile.App.Views.PopupPage;

namespace Tests
{
    public class BasketTests
    {
        /// <summary>Sultanahmet Market (minimum 50): two products added on its home page, logged in as demo, on the basket page.</summary>
        static Phone Basket()
        {
            var phone = TestPhone.Start();
            phone.Tap("Market");
            phone.Tap("Sultanahmet Market");
            phone.Tap("SEPETE EKLE");   // Ezine Beyaz Peynir 500 g, 189.90
            phone.Tap("SEPETE EKLE");   // Maden Suyu 200 ml, 9.00
            phone.Tap("btnImageTabbedBasket");
            phone.Type("xUserName", "demo");
            phone.Type("xPassword", "demo123");
            // When not logged in, the basket tab leads to the login form. After logging in, the
            // tab is tapped again to reach the basket itself.
            phone.Tap(ApplicationResource.lang_giris_yap);
            phone.Tap("btnImageTabbedBasket");
            return phone;
        }

        /// <summary>Order detail popup: delivery and invoice address (0 "Ev" in the zone, 1 "İş" outside), first slot.</summary>
        static void Details(Phone phone, int address)
        {
            phone.Tap(ApplicationResource.lang_siparis_detayi);
            phone.Pick("pickerListAddress", address.ToString());
            phone.Pick("pickerListFaturaAddress", address.ToString());
            phone.Tap(ApplicationResource.lang_kaydet);
        }

        /// <summary>The demo user's pending orders made by the test (the seed's orders are 1 to 6).</summary>
        static JToken[] PendingOrders() => JArray.Parse(TestPhone.Run(App._ServiceManager.GetPendingOrder("tr-TR")).result_OBJECT.ToString()).Where(o => (int)o["SiparisId"] > 6).ToArray();

        /// <summary>Bodies of the app's requests to the iyzico payment service, read as HttpClient sends them.</summary>
        sealed class PaymentRequests : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>, IDisposable
        {
            /// <summary>
            /// Filled from the listener's callbacks while the test runs and read after the taps.
            /// </summary>
            public readonly List<string> Bodies = new List<string>();
            readonly List<IDisposable> subscriptions = new List<IDisposable>();
            /// <summary>
            /// AllListeners reports each listener that already exists and each one created later,
            /// so subscribing once in the constructor is enough.
            /// </summary>
            public PaymentRequests() => subscriptions.Add(DiagnosticListener.AllListeners.Subscribe(this));
            /// <summary>
            /// Only the listener that HttpClient's handler publishes on is followed; the
            /// subscription is kept so that Dispose can end it.
            /// </summary>
            public void OnNext(DiagnosticListener l) { if (l.Name == "HttpHandlerDiagnosticListener") subscriptions.Add(l.Subscribe(this)); }
            public void OnNext(KeyValuePair<string, object> e)
            {
                // The event's payload has a Request property that is read by reflection. Only
                // requests whose path ends in MbPaymentIyizico are kept, and each body is read
                // right away as text.
                if (e.Key == "System.Net.Http.Request" && e.Value.GetType().GetProperty("Request").GetValue(e.Value) is HttpRequestMessage r && r.RequestUri.AbsolutePath.EndsWith("MbPaymentIyizico"))
                    Bodies.Add(r.Content.ReadAsStringAsync().Result);
            }
            public void OnError(Exception e) { }
            public void OnCompleted() { }
            /// <summary>
            /// Ends both kinds of subscription. The listeners are process-wide, so without this
            /// they would keep recording after the test.
            /// </summary>
            public void Dispose() => subscriptions.ForEach(s => s.Dispose());
        }

        /// <summary>Sends the app's requests to its server, and its payment requests to a closed port.</summary>
        sealed class PaymentUnreachable : IWebProxy
        {
            readonly Uri server;
            public PaymentUnreachable(string server) => this.server = new Uri(server);
            public ICredentials Credentials { get; set; }
            /// <summary>
            /// Payment paths get a proxy at loopback port 1, so they cannot connect; every other
            /// request goes through the app's server as its proxy.
            /// </summary>
            public Uri GetProxy(Uri destination) => destination.AbsolutePath.Contains("MbPayment") ? new Uri("http://127.0.0.1:1") : server;
            /// <summary>
            /// Nothing is bypassed, so GetProxy decides every request.
            /// </summary>
            public bool IsBypassed(Uri host) => false;
        }

        static void AcceptAgreement(Phone phone)
        {
            phone.Tap(ApplicationResource.lang_mesafeli_satis_sozlesmesini_oku_kabul);
            phone.Tap(ApplicationResource.lang_kabul_ediyorum);
        }

        [Fact]
        public void A_delivery_order_with_two_lines_a_bag_and_an_offline_payment_reaches_the_server_and_the_pending_orders()
        {
            using var phone = Basket();
            Assert.Contains("Maden Suyu 200 ml", phone.Screen());
            phone.Pick("pickerPosetCanta", "Bez Çanta");
            Details(phone, 0);
            // Confirming with a delivery address inside the zone and a bag moves on to the choice
            // of payment type.
            phone.Tap("btnConfirmOrder");
            Assert.IsType<PaymentTypePage>(phone.App.MainPage);
            phone.Tap(ApplicationResource.lang_kredi_banka_karti);
            phone.Tap("Kart ile Öde");
            AcceptAgreement(phone);
            phone.Tap("btnSaveOrder");
            phone.Tap("btnSaveOrder");                            // the empty card form refuses
            // Two Backs leave the card form and the card popup, returning to the payment types.
            phone.Back();
            phone.Back();
            phone.Tap(ApplicationResource.lang_kapida_ode);
            Assert.Contains("lblTotolProductPayment: 213.9" + System.Environment.NewLine, phone.Screen());   // 189.90 + 9.00 + the bag 15.00 once
            phone.Tap("Kapıda Nakit");
            AcceptAgreement(phone);
            phone.Tap("btnSaveOrder");

            // A saved cash-on-delivery order opens the pending orders, confirms with a message and
            // empties the basket.
            Assert.IsType<PendingOrderPage>(phone.App.MainPage);
            Assert.Contains("Siparişiniz başarıyla alınmıştır", phone.News());
            Assert.Empty(App.BasketFasterProduct);
            var order = PendingOrders().Single();
            Assert.Contains((string)order["SiparisNo"], phone.Screen());
            // Order lines keep the basket order, with the bag added as its own line at the end.
            Assert.Equal(new[] { "Ezine Beyaz Peynir 500 g", "Maden Suyu 200 ml", "Bez Çanta" }, order["Urunler"].Select(l => (string)l["UrunAdi"]));
            Assert.Equal("Ev Alemdar Cad. No:3 D:4", (string)order["Adres"]);
            Assert.Equal("Kapıda Nakit", (string)order["OdemeTuru"]);
            Assert.Equal(213.90m, (decimal)order["SiparisToplamTutar"]);
        }

        [Fact]
        public void Two_lines_of_one_restaurant_product_and_a_bag_keep_the_total_through_plus_and_remove()
        {
            using var phone = TestPhone.Start();
            FirmMenuTests.AdanaKebap(phone);
            phone.Tap("btnAddBasket");                            // Adana Kebap, 220.00
            phone.Pick("cmbChoice1", "1,5 Porsiyon");
            phone.Tap("btnAddBasket");                            // Adana Kebap 1,5 Porsiyon, 330.00
            phone.Tap("btnImageTabbedBasket");
            phone.Type("xUserName", "demo");
            phone.Type("xPassword", "demo123");
            phone.Tap(ApplicationResource.lang_giris_yap);
            phone.Tap("btnImageTabbedBasket");
            phone.Pick("pickerPosetCanta", "Paket Çantası");      // 1 × 2.00

            phone.Tap("+");                                       // 2 × 220.00 + 330.00 + 2.00
            Assert.Contains("lblTotolProductPayment: 772", phone.Screen());
            phone.Tap(ApplicationResource.lang_sepetten_cikar);   // the 220.00 line goes
            Assert.Contains("lblTotolProductPayment: 332", phone.Screen());
            phone.Tap("+");                                       // 2 × 330.00 + 2.00
            phone.Tap("btnImageTabbedSearch");
            Assert.Contains("lblTotalTutar: Para Birimi 662", phone.Screen());   // the toolbar of the next page
        }

        [Fact]
        public void An_address_outside_the_firms_zone_is_refused_and_with_no_address_left_the_details_open_the_address_page()
        {
            using var phone = Basket();
            Details(phone, 1);
            phone.Tap("btnConfirmOrder");

            // The outside address is refused by the server, and the basket page stays.
            Assert.Contains("gönderim bölgesi içerisinde değildir", phone.News());
            Assert.IsType<BasketPage>(phone.App.MainPage);

            phone.Store.Addresses.Clear();                        // the user's addresses are deleted
            phone.Store.Seed.DeliverySlots.Clear();               // and no delivery slot is offered
            phone.Tap(ApplicationResource.lang_siparis_detayi);
            Assert.DoesNotContain("error:", phone.News());
            // With no address and no slot left, the details open the address page instead of the
            // popup and show no error.
            Assert.IsType<MyAddressPage>(phone.App.MainPage);
        }

        [Fact]
        public void A_basket_under_the_minimum_offers_products_for_the_shortfall_and_goes_on_once_one_is_added()
        {
            using var phone = Basket();
            phone.Tap(ApplicationResource.lang_sepetten_cikar);   // the cheese goes
            phone.Tap("+");
            phone.Tap("+");                                       // 3 × 9.00 = 27.00: 23.00 short of 50
            Details(phone, 0);
            phone.Tap("btnConfirmOrder");

            var screen = phone.Screen();
            // Confirming under the minimum shows a related-products popup instead of the payment
            // types.
            Assert.Contains("== popup RelatedProducts", screen);
            Assert.Contains("0: Ayran 1 L", screen);              // the cheapest product covering 23.00 comes first
            phone.Tap("SEPETE EKLE");
            phone.Tap(ApplicationResource.lang_sepete_geri_don);
            Assert.Contains("lblTotolProductPayment: 55" + System.Environment.NewLine, phone.Screen());   // 3 × 9.00 + Ayran 1 L 28.00
            phone.Tap("btnConfirmOrder");
            // Once the minimum is reached the same button goes on to payment.
            Assert.IsType<PaymentTypePage>(phone.App.MainPage);

            phone.Tap("gridMapLocation");                        // directions, then back to the app
            phone.Back();
            Assert.IsType<BasketPage>(phone.App.MainPage);
        }

        [Fact]
        public void Without_the_agreement_nothing_is_sent_and_refused_card_payments_are_told_and_keep_the_basket()
        {
            using var phone = Basket();
            Details(phone, 0);
            phone.Tap("btnConfirmOrder");
            phone.Tap(ApplicationResource.lang_kredi_banka_karti);
            // Choosing card payment shows only the online types in the popup.
            Assert.DoesNotContain("lvPaymentListOffline", phone.Screen());   // the popup lists the online types only
            phone.Tap("Online Kredi Kartı");
            phone.Tap("btnSaveOrder");

            // Without the agreement, saving only shows the agreement text and no order reaches the
            // server.
            Assert.Contains(ApplicationResource.lang_mesafeli_satis_sozlesmesini_oku_kabul, phone.News());
            Assert.Empty(PendingOrders());

            AcceptAgreement(phone);
            phone.Tap("btnSaveOrder");

            // A refused online payment still leaves a saved order of 198.90 and keeps both basket
            // lines, so the user can pay again.
            Assert.IsType<PaymentTypePage>(phone.App.MainPage);   // no bank form
            Assert.Contains("Ödeme alınamadı", phone.News());
            Assert.Equal(198.90m, (decimal)PendingOrders().Single()["SiparisToplamTutar"]);   // 189.90 + 9.00
            Assert.Equal(2, App.BasketFasterProduct.Count);

            phone.Tap("Kart ile Öde");
            phone.Tap("btnSaveOrder");                            // on again after the refusal
            phone.Type("txtKartSahibi", "Ali Veli");
            phone.Type("txtKartNo", "4111111111111111");
            // Month and year are picked by their item indexes, 0 and 2.
            phone.Pick("cpSonKullanimTarihiAy", "0");
            phone.Pick("cpSonKullanimTarihiYil", "2");
            phone.Type("txtCvcNo", "123");
            // The culture is process-wide, so it is saved and put back in finally.
            var culture = CultureInfo.CurrentCulture;
            using var payments = new PaymentRequests();
            try
            {
                CultureInfo.CurrentCulture = new CultureInfo("tr-TR");   // a phone with a decimal comma
                // The button is clicked directly twice without running pending work in between, so
                // the second click arrives while the first is still in progress. RunUntilIdle then
                // finishes both.
                var save = PopupNavigation.Instance.PopupStack.Last().FindByName<Button>("btnSaveOrder");
                save.SendClicked();
                save.SendClicked();                               // a second tap while the first is on its way
                PhonePlatform.RunUntilIdle();
            }
            finally { CultureInfo.CurrentCulture = culture; }

            Assert.Contains("Ödeme alınamadı", phone.News());
            Assert.IsType<PaymentOnlineForm>(PopupNavigation.Instance.PopupStack.Last());
            Assert.Equal(2, App.BasketFasterProduct.Count);
            // The two clicks produce one more order, two in all, and a single payment request.
            Assert.Equal(2, PendingOrders().Length);             // one more order for the two taps
            var payment = Assert.Single(payments.Bodies);
            // Amounts go out with a decimal point even under tr-TR: Price 189.90 and PaidPrice
            // 198.90.
            Assert.Contains("\"Price\":\"189.90\"", payment);
            Assert.Contains("\"PaidPrice\":\"198.90\"", payment);

            // From here on HttpClient's default proxy sends payment calls to the closed port,
            // while the app's other calls still reach its server.
            HttpClient.DefaultProxy = new PaymentUnreachable(phone.ServerUrl);
            phone.Tap("btnSaveOrder");                            // the payment service can't be reached
            // A payment call that cannot connect is reported as a connection problem. The card
            // form stays open and the basket keeps its two lines.
            Assert.Contains(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz, phone.News());
            Assert.IsType<PaymentOnlineForm>(PopupNavigation.Instance.PopupStack.Last());
            Assert.Equal(2, App.BasketFasterProduct.Count);
        }
    }
}
