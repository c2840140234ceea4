/*
 * Checks offers and announcements, both on the tabs of the map page and on a firm's own pages. The
 * tests read the page text and news, check which page is current, and switch the server's
 * reachability around single taps so that exactly one request fails. The last test also toggles a
 * firm's favourite state from its announcement and offer pages.
 */
using Newtonsoft.Json;
using Xamarin.Forms;
using Xunit;
using Zalvaren.Dratalio.Mobile.App;
using Zalvaren.Dratalio.Mobile.App.Models;
using Zalvaren.Dratalio.Mobile.App.Views;

namespace Tests
{
    public class AnnouncementTests
    {
        [Fact]
        public void The_map_offers_tab_shows_the_active_offers_and_a_tap_opens_the_product_at_the_offer_price()
        {
            using var phone = TestPhone.Start();
            phone.Tap("Market");

            phone.Tap("Fırsatlar");

            var screen = phone.Screen();
            Assert.Contains("Maden Suyu 200 ml", screen);
            Assert.Contains("Künefe", screen);
            Assert.DoesNotContain("Salkım Domates", screen);   // its offer has ended

            phone.Tap("Maden Suyu 200 ml");

            Assert.IsType<ProductDetailPage>(phone.App.MainPage);
            // Opening an offer makes the seller, firm 1, the current firm, and the detail shows
            // the offer price of 7.25.
            Assert.Equal(1, App.DefaultFirma.ID);
            Assert.Contains("7.25", phone.Screen());
        }

        [Fact]
        public void Failed_requests_of_the_offers_tab_and_of_an_offer_say_so_and_the_offer_opens_again()
        {
            using var phone = TestPhone.Start();
            phone.Tap("Market");
            // Each Reachable(false) covers a single tap, so exactly the offers request and the
            // seller lookup fail.
            TestPhone.Reachable(phone, false);
            phone.Tap("Fırsatlar");                 // the offers request fails
            TestPhone.Reachable(phone, true);
            phone.Tap("Fırsatlar");
            TestPhone.Reachable(phone, false);
            phone.Tap("Maden Suyu 200 ml");         // the seller lookup fails
            TestPhone.Reachable(phone, true);

            var news = phone.News();
            // Both failures must be reported only as the connection toast, with no error: message,
            // and the map page must stay. The offer must then open once the server is back.
            Assert.DoesNotContain("error:", news);
            Assert.Contains("toast: İnternet Bağlantınızı Kontrol Ediniz", news);
            Assert.IsType<MapMainPage>(phone.App.MainPage);
            phone.Tap("Maden Suyu 200 ml");
            Assert.IsType<ProductDetailPage>(phone.App.MainPage);
        }

        [Fact]
        public void The_map_announcements_tab_shows_the_active_ones_and_read_more_shows_the_text()
        {
            using var phone = TestPhone.Start();
            phone.Tap("Market");

            phone.Tap("Duyurular");

            var screen = phone.Screen();
            Assert.Contains("Hafta sonu indirimi", screen);
            Assert.DoesNotContain("Eski kampanya", screen);   // ended

            phone.Tap("Hafta sonu indirimi");

            screen = phone.Screen();
            Assert.Contains("== AnnouncementDetail", screen);
            // The detail opens as its own page and shows the announcement's full text.
            Assert.Contains("Kampanya stoklarla sınırlıdır.", screen);

            phone.Back();

            Assert.StartsWith("== MapMainPage", phone.Screen());   // the page shown, not a modal detail over it
        }

        [Fact]
        public void The_firm_offers_page_lists_the_firm_offers_and_opens_one()
        {
            using var phone = TestPhone.Start();
            phone.Tap("Market");
            phone.Tap("Sultanahmet Market");

            phone.Tap("btnImageTabbedOpport");

            Assert.IsType<OpportunityPage>(phone.App.MainPage);
            var screen = phone.Screen();
            // Exactly two offers are listed for this firm, since no row 2 may appear.
            Assert.Contains("0: Ezine Beyaz Peynir 500 g", screen);
            Assert.Contains("1: Maden Suyu 200 ml", screen);
            Assert.DoesNotContain("2: ", screen);

            phone.Tap("Maden Suyu 200 ml");

            Assert.IsType<OpportunityDetailPage>(phone.App.MainPage);
            // The offer detail shows the offer's content text.
            Assert.Contains("lblContent: Cam şişe", phone.Screen());

            phone.Tap("gridMapLocation");   // directions, then back to the app
            phone.Back();
            // Back from the directions returns to the offers list, not to the firm's home page.
            Assert.IsType<OpportunityPage>(phone.App.MainPage);
        }

        [Fact]
        public void A_user_whose_last_favourite_firm_is_unstarred_can_star_it_from_its_announcements_and_offers_and_back_leads_home()
        {
            using var phone = Demo.OnProfilePage();
            App.DefaultFirma = JsonConvert.DeserializeObject<mbFirma>(TestPhone.Run(App._ServiceManager.GetSingleCompanyWithFirmNo(1)).result_OBJECT.ToString());
            phone.App.MainPage = new HomePage(App.DefaultFirma);
            Platform.PhonePlatform.RunUntilIdle();
            // Unstarring here empties App.User.ListFavoriteFirm, which the assert checks.
            phone.Tap("slFavorite");        // the demo user's only favourite firm
            Assert.Empty(App.User.ListFavoriteFirm);

            phone.Tap("Image");             // the firm's announcements
            // The star is toggled on and off on the announcements page and again on an
            // announcement. Starring shows the toast each time, and after the four taps the firm
            // ends up unstarred.
            phone.Tap("slFavorite");
            Assert.Contains("toast: Magaza favorilere eklendi", phone.News());
            phone.Tap("slFavorite");
            phone.Tap("Image");             // an announcement
            phone.Tap("slFavorite");
            Assert.Contains("toast: Magaza favorilere eklendi", phone.News());
            phone.Tap("slFavorite");
            phone.Back();
            // Two Backs from the announcement lead to the firm's HomePage.
            phone.Back();
            Assert.IsType<HomePage>(phone.App.MainPage);

            phone.Tap("btnImageTabbedOpport");
            phone.Tap("Maden Suyu 200 ml");
            // The offer detail must show the unstarred image, matching the state left by the last
            // toggle.
            Assert.Equal("icon_favori.png", ((FileImageSource)phone.App.MainPage.FindByName<Image>("imgFavorite").Source)?.File);
        }
    }
}
