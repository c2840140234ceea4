/*
 * Exercises the signed-in user's order pages (pending, cancelled, past and table orders) and the
 * cancel flow with its confirmation. Demo.OnProfilePage signs the seed user in through the service
 * calls and opens the profile page, and most tests start there. Orders reads the server's state
 * back through the same service manager, so a test can confirm what a tap really sent.
 * phone.Answer sets the reply to the next confirmation and must come before the tap that raises
 * it.
 */
using System.Collections.Generic;
using System.Linq;
using Example;
using Newtonsoft.Json;
using Platform;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;
using Zalvaren.Dratalio.Mobile.App;
using Zalvaren.Dratalio.Mobile.App.Helper;
using Zalvaren.Dratalio.Mobile.App.Models;
using Zalvaren.Dratalio.Mobile.App.Views;

namespace Tests
{
    static class Demo
    {
        /// <summary>The seed user logged in as the login page does (token, profile), on the profile page.</summary>
        public static Phone OnProfilePage()
        {
            var phone = TestPhone.Start();
            // Login must succeed first, because the profile request that follows is made under it;
            // its result_OBJECT JSON becomes App.User.
            Assert.True(TestPhone.Run(App._ServiceManager.GetLoginStatus("demo", "demo123")));
            Settings.IsAuthenticated = true;
            App.User = JsonConvert.DeserializeObject<mbFasterUser>(TestPhone.Run(App._ServiceManager.GetProfile()).result_OBJECT.ToString());
            phone.App.MainPage = new ProfilePage();
            // Lets the profile page finish its pending work before the caller, which owns and
            // disposes the phone, starts tapping.
            PhonePlatform.RunUntilIdle();
            return phone;
        }
    }

    public class OrderTests
    {
        /// <summary>
        /// Runs a service call to completion and parses its result_OBJECT as a JSON list of orders.
        /// </summary>
        static List<mbOrder> Orders(System.Threading.Tasks.Task<mbActionResult> call) => JsonConvert.DeserializeObject<List<mbOrder>>(TestPhone.Run(call).result_OBJECT.ToString());

        [Fact]
        public void A_pending_order_shows_its_lines_and_a_confirmed_cancel_is_requested_and_shown_highlighted_among_the_cancelled()
        {
            using var phone = Demo.OnProfilePage();
            phone.Tap("BEKLEYEN SİPARİŞLERİM");
            Assert.Contains("Sultanahmet Market", phone.Screen());
            // The pending list shows only the firm card; the order lines appear after the card is
            // tapped.
            Assert.DoesNotContain("Taze Kaşar Peyniri 400 g", phone.Screen());
            phone.Tap("Sultanahmet Market");
            Assert.Contains("Ayran 1 L", phone.Screen());

            phone.Answer(true);
            phone.Tap("İptal Et");
            Assert.Contains("toast: Sipariş iptali talebi alınmıştır", phone.News());
            // After the request the cancel button goes away, and the server marks its single
            // pending order with a cancel request.
            Assert.DoesNotContain("btnSendCancelOrder", phone.Screen());
            Assert.True(Orders(App._ServiceManager.GetPendingOrder("tr-TR")).Single().SiparisIptalIstegi);

            phone.Back();
            phone.Tap("İptal Edilen Siparişlerim");
            // The cast fails if any child of xPendingOrder is not a CanceledOrderDetailView.
            var cards = ((CanceledOrderPage)phone.App.MainPage).FindByName<StackLayout>("xPendingOrder").Children.Cast<CanceledOrderDetailView>().ToList();
            Assert.Equal(2, cards.Count);
            // Exactly one of the two cancelled cards carries the highlight colour.
            Assert.Single(cards, c => c.FindByName<Frame>("frameOrder").BackgroundColor == Color.FromHex("#fff5cc"));
        }

        [Fact]
        public void A_declined_cancel_sends_nothing_and_one_the_server_refuses_shows_its_message()
        {
            using var phone = Demo.OnProfilePage();
            phone.Tap("BEKLEYEN SİPARİŞLERİM");
            phone.Answer(false);
            phone.Tap("İptal Et");
            var order = Orders(App._ServiceManager.GetPendingOrder("tr-TR")).Single();
            // Declining the confirmation sends nothing, so the server's order still has no cancel
            // request.
            Assert.False(order.SiparisIptalIstegi);

            // The cancel is requested through the service and the news is drained; the page's own
            // confirmed cancel then meets a server that already holds one, shows its message and
            // keeps the button.
            TestPhone.Run(App._ServiceManager.SendOrderCancel(order));
            phone.News();
            phone.Answer(true);
            phone.Tap("İptal Et");
            Assert.Contains("toast: Bu sipariş için iptal talebi zaten alınmıştır.", phone.News());
            Assert.Contains("btnSendCancelOrder", phone.Screen());
        }

        [Fact]
        public void History_lists_only_the_orders_of_the_chosen_months()
        {
            using var phone = Demo.OnProfilePage();
            phone.Tap("GEÇMİŞ SİPARİŞLERİM");
            // Counts screen lines naming an order number, one per listed order: 3 by default, then
            // 4 and 6 as the picker widens the period.
            int Shown() => phone.Screen().Split('\n').Count(l => l.Contains("lblSiparisNo"));
            Assert.Equal(3, Shown());
            phone.Pick("pickerHistory", "SON 3 AY");
            Assert.Equal(4, Shown());
            phone.Pick("pickerHistory", "SON 1 YIL");
            Assert.Equal(6, Shown());
        }

        [Fact]
        public void History_whose_load_fails_or_is_left_by_back_closes_its_overlay_without_a_crash()
        {
            using var phone = Demo.OnProfilePage();
            phone.Tap("GEÇMİŞ SİPARİŞLERİM");
            TestPhone.Reachable(phone, false);
            // The load for the wider period runs with the server cut off; the overlay must close,
            // the empty-list text must show, and no rows may remain.
            phone.Pick("pickerHistory", "SON 3 AY");
            TestPhone.Reachable(phone, true);
            Assert.DoesNotContain("error:", phone.News());
            Assert.Empty(PopupNavigation.Instance.PopupStack);
            Assert.Contains("Ürün Bulunamadı", phone.Screen());
            Assert.DoesNotContain("lblSiparisNo", phone.Screen());

            phone.App.MainPage = new HistoryPage();     // back closes the overlay before the load returns
            phone.Back();
            Assert.DoesNotContain("error:", phone.News());
            // The load that outlived back still fills the page with the default 3 orders.
            Assert.Equal(3, phone.Screen().Split('\n').Count(l => l.Contains("lblSiparisNo")));
        }

        [Fact]
        public void Table_orders_are_listed_and_a_card_loads_its_lines_on_tap_and_cancels()
        {
            using var phone = Demo.OnProfilePage();
            phone.Tap("Masa Siparişlerim");
            Assert.Contains("Divanyolu Kebap Salonu", phone.Screen());
            Assert.DoesNotContain("Adana Kebap", phone.Screen());
            phone.Tap("Divanyolu Kebap Salonu");
            // Table order cards load their lines only when tapped, so Adana Kebap appears only
            // after the card opens.
            Assert.Contains("Adana Kebap", phone.Screen());

            phone.Answer(true);
            phone.Tap("İptal Et");
            Assert.Contains("toast: Sipariş iptali talebi alınmıştır", phone.News());
            // The server's table order header now carries the cancel request.
            Assert.True(Orders(App._ServiceManager.GetTableOrderHeader("tr-TR")).Single().SiparisIptalIstegi);
        }

        [Fact]
        public void A_declined_cancel_on_the_QR_table_orders_is_not_sent_with_a_later_confirmed_one()
        {
            using var phone = TestPhone.Start();
            Assert.True(TestPhone.Run(App._ServiceManager.GetLoginStatus("demo", "demo123")));
            phone.Tap("btnReadQR");
            phone.Scan("http://demo.posservice.example/qr?FirmaNo=2&MasaNo=1");
            phone.Tap("lblOrderPage");
            phone.Answer(false);
            phone.Tap("İptal Et");                        // the seed's table order
            // Sends a second table order for table 1 (product 203, count 1) through the service.
            var card = new mbBasketCardModel { MasaNo = "1", ListProduct = new List<mbFasterProductHelper> { new mbFasterProductHelper { ID = 203, Count = 1 } } };
            Assert.True(TestPhone.Run(App._ServiceManager.GetSendOrderProduct(card)).result_BOOL);
            phone.Back();
            phone.Tap("lblOrderPage");
            phone.Answer(true);
            phone.Tap("İptal Et");                        // the new order, listed first
            // The new order has its request and the seed's order has none, so the earlier declined
            // answer neither sent a cancel nor rode along with the confirmed one.
            Assert.Equal(new[] { true, false }, Orders(App._ServiceManager.GetTableOrderHeader("tr-TR")).Select(o => o.SiparisIptalIstegi));
        }
    }
}
