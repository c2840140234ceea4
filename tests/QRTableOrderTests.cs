/*
 * Follows a guest who scans a table's QR code, browses that restaurant's categories, orders
 * products with choices and options to the table, and views or cancels the table orders. A code is
 * accepted only in the expected form and only when the server answers. Login is asked for at the
 * basket when no token is held. TableOrder reads the server's table order headers back as JSON and
 * picks the one order the test made, so the checks compare what was really sent.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Rg.Plugins.Popup.Services;
using Xunit;
using Platform;
using Xamarin.Forms;
using Zalvaren.Dratalio.Mobile.App;
using Zalvaren.Dratalio.Mobile.App.Helper;
using Zalvaren.Dratalio.Mobile.App.Models;
using Zalvaren.Dratalio.Mobile.App.Views;
using Zalvaren.Dratalio.Mobile.App.Views.QRCode;

namespace Tests
{
    public class QRTableOrderTests
    {
        const string Table1 = "http://demo.posservice.example/qr?FirmaNo=2&MasaNo=1";

        /// <summary>The table order made by the test (the seed's orders are 1 to 6).</summary>
        static JObject TableOrder() =>
            (JObject)JArray.Parse(TestPhone.Run(App._ServiceManager.GetTableOrderHeader(Settings.LanguageCode)).result_OBJECT.ToString()).Single(o => (int)o["SiparisId"] > 6);

        [Fact]
        public void A_code_of_another_form_or_a_failed_request_is_refused_and_the_next_table_code_opens_the_firm_categories_for_the_table()
        {
            using var phone = TestPhone.Start();
            phone.Tap("btnReadQR");

            phone.Scan("Masa 1");
            // Plain text and a code whose FirmaNo is not a number are both refused with the same
            // message.
            Assert.Contains("QR Kod uygun değil", phone.News());
            phone.Scan("http://demo.posservice.example/qr?FirmaNo=iki&MasaNo=1");
            Assert.Contains("QR Kod uygun değil", phone.News());
            TestPhone.Reachable(phone, false);
            phone.Scan(Table1);
            TestPhone.Reachable(phone, true);
            // A valid code read with the server cut off gives the connection toast and leaves the
            // reader open for another scan.
            Assert.Contains("toast: İnternet Bağlantınızı Kontrol Ediniz", phone.News());
            Assert.IsType<QRCodeReaderPage>(phone.App.MainPage);

            phone.Scan(Table1);
            Assert.IsType<QRCategoryPage>(phone.App.MainPage);
            // The next scan of the same code opens firm 2's categories, with the table number on
            // screen.
            Assert.Equal(2, App.DefaultFirma.ID);
            var screen = phone.Screen();
            Assert.Contains("Masa No: 1", screen);
            Assert.Contains("Yemekler", screen);
            Assert.Contains("Tatlılar", screen);
        }

        [Fact]
        public void A_product_with_choices_and_an_option_is_ordered_to_the_table_and_shown_in_the_table_orders()
        {
            using var phone = TestPhone.Start();
            phone.Tap("btnReadQR");
            phone.Scan(Table1);
            phone.Tap("Yemekler");
            phone.Tap("Adana Kebap");
            phone.Pick("cmbChoice1", "1,5 Porsiyon");
            phone.Pick("cmbChoice2", "Acılı");
            phone.Tap("+");                               // Ekstra Lavaş
            // Both choices and the option bring the price from 220.00 to 340.00, as on the
            // delivery detail.
            Assert.Contains("lblProductPrice: 340.00", phone.Screen());
            phone.Tap("btnAddBasket");

            phone.Tap("lblBasket");                       // no token yet: the login popup
            phone.Type("xUserName", "demo");
            phone.Type("xPassword", "demo123");
            phone.Tap("Giriş Yap");
            phone.Tap("lblBasket");
            // After login the basket line shows the name, the choices and option joined by " + ",
            // and the price.
            Assert.Contains("Adana Kebap | 1,5 Porsiyon + Acılı + Ekstra Lavaş | 340.00", phone.Screen());
            phone.Tap("btnConfirmOrder");

            Assert.Contains("Siparişiniz başarıyla alınmıştır", phone.News());
            Assert.IsType<QRCategoryPage>(phone.App.MainPage);
            // A confirmed order returns to the categories and empties the basket.
            Assert.Empty(App.BasketFasterProduct);
            var order = TableOrder();
            Assert.Equal("1", (string)order["MasaNo"]);
            Assert.Equal(340m, (decimal)order["SiparisToplamTutar"]);
            var line = Assert.Single(order["Urunler"]);
            Assert.Equal("Adana Kebap", (string)line["UrunAdi"]);
            // The server's order carries the table number, the total and a single line with the
            // same choice and option text.
            Assert.Equal("1,5 Porsiyon + Acılı + Ekstra Lavaş", (string)line["SefimChoicesOptions"]);

            phone.Tap("lblOrderPage");
            // The table orders list the new order by its number.
            Assert.Contains("lblSiparisNo: " + order["SiparisNo"], phone.Screen());
        }

        [Fact]
        public void A_table_product_detail_lists_similar_products_and_opens_when_the_server_cannot_be_reached()
        {
            using var phone = TestPhone.Start();
            phone.Tap("btnReadQR");
            phone.Scan(Table1);
            phone.Tap("Yemekler");
            phone.Tap("Adana Kebap");
            Assert.Contains("Urfa Kebap | 210.00 | Para Birimi", phone.Screen());   // the similar products

            phone.Tap("gridBackButton");
            TestPhone.Reachable(phone, false);
            phone.Tap("Adana Kebap");
            // With the server cut off the detail still opens, and no error line is reported.
            Assert.IsType<ProductDetailQRPage>(phone.App.MainPage);
            Assert.DoesNotContain("error:", phone.News());
        }

        [Fact]
        public void The_toolbar_shows_the_table_orders_total_and_a_second_tap_on_confirm_sends_no_second_order()
        {
            using var phone = TestPhone.Start();
            FirmMenuTests.AdanaKebap(phone);
            // The delivery basket is built first: one Adana Kebap, login at the basket, a bag
            // picked, and + raising the count to 2.
            phone.Tap("btnAddBasket");                    // Adana Kebap, 220.00, first for a delivery
            phone.Tap("btnImageTabbedBasket");
            phone.Type("xUserName", "demo");
            phone.Type("xPassword", "demo123");
            phone.Tap("Giriş Yap");
            phone.Tap("btnImageTabbedBasket");
            phone.Pick("pickerPosetCanta", "Paket Çantası");
            phone.Tap("+");
            phone.Tap("Kategoriler");
            phone.Tap("btnReadQR");
            phone.Scan(Table1);                           // then the guest orders at a table of the same restaurant

            // The toolbar shows 2 × 220.00 = 440; the NewLine after it makes sure nothing follows
            // the figure, so a total with a bag added would not match.
            Assert.Contains("lblTotalTutar: Para Birimi 440" + System.Environment.NewLine, phone.Screen());   // 2 × 220.00, no bag
            phone.Tap("lblBasket");
            var confirm = phone.App.MainPage.FindByName<Button>("btnConfirmOrder");
            confirm.SendClicked();
            // Two clicks arrive before the first order completes; TableOrder's Single would throw
            // if a second order reached the server.
            confirm.SendClicked();                        // a second tap while the first is on its way
            PhonePlatform.RunUntilIdle();
            Assert.Equal(440m, (decimal)TableOrder()["SiparisToplamTutar"]);
        }

        [Fact]
        public void A_table_order_is_cancelled_from_the_table_orders()
        {
            using var phone = TestPhone.Start();
            Assert.True(TestPhone.Run(App._ServiceManager.GetLoginStatus("demo", "demo123")));
            var card = new mbBasketCardModel { MasaNo = "1", ListProduct = new List<mbFasterProductHelper> { new mbFasterProductHelper { ID = 203, Count = 1 } } };
            Assert.True(TestPhone.Run(App._ServiceManager.GetSendOrderProduct(card)).result_BOOL);
            phone.Tap("btnReadQR");
            phone.Scan(Table1);

            phone.Tap("lblOrderPage");
            phone.Tap("İptal Et");

            Assert.Contains("Sipariş iptali talebi alınmıştır", phone.News());
            // Only the seed's table order keeps its cancel button, and the server marks the test's
            // order as having a cancel request.
            Assert.Single(phone.Screen().Split('\n'), l => l.Contains("İptal Et"));   // only the seed's table order keeps its button
            Assert.True((bool)TableOrder()["SiparisIptalIstegi"]);
        }

        [Fact]
        public void The_table_orders_whose_load_fails_or_is_left_by_back_close_their_overlay_without_a_crash()
        {
            using var phone = TestPhone.Start();
            Assert.True(TestPhone.Run(App._ServiceManager.GetLoginStatus("demo", "demo123")));
            phone.Tap("btnReadQR");
            phone.Scan(Table1);
            TestPhone.Reachable(phone, false);
            phone.Tap("lblOrderPage");
            TestPhone.Reachable(phone, true);
            // A load that fails with the server cut off closes its overlay and leaves the list
            // without rows.
            Assert.DoesNotContain("error:", phone.News());
            Assert.Empty(PopupNavigation.Instance.PopupStack);
            Assert.DoesNotContain("lblSiparisNo", phone.Screen());

            phone.App.MainPage = new PendingOrderTableSfmPage(false);     // back closes the overlay before the load returns
            phone.Back();
            Assert.DoesNotContain("error:", phone.News());
            // The load that outlived back still fills the page with the table orders.
            Assert.Contains("lblSiparisNo", phone.Screen());
        }
    }
}
