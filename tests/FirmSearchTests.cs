/*
 * Checks the firm search map. Choosing a category lists and pins only the firms of that category
 * close to the phone's position, and a row or a pin opens the firm home with the data it was
 * loaded with. A closed firm raises an alert and the map stays.
 */
using System.Linq;
using Platform;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Xunit;
using Zalvaren.Dratalio.Mobile.App;
using Zalvaren.Dratalio.Mobile.App.Language;
using Zalvaren.Dratalio.Mobile.App.Views;

namespace Tests
{
    public class FirmSearchTests
    {
        /// <summary>
        /// Digs the map out of the page's nested views, viewTabbed and then lvMap; any cast throws
        /// if that layout changes.
        /// </summary>
        static Map MapOf(Page page) =>
            (Map)((ContentView)((ContentView)page.FindByName<ContentView>("viewTabbed").Content).FindByName<ContentView>("lvMap")).Content;

        [Fact]
        public void A_category_lists_its_firms_near_the_position_and_a_row_opens_the_open_firm()
        {
            using var phone = TestPhone.Start();

            phone.Tap("Market");

            Assert.IsType<MapMainPage>(phone.App.MainPage);
            Assert.Equal(1, App.DefaultFirmCategory.ID);
            var screen = phone.Screen();
            Assert.Contains("Sultanahmet Market", screen);
            Assert.DoesNotContain("Beyoğlu Süpermarket", screen);   // a market, but farther than 0.5 km
            Assert.DoesNotContain("Divanyolu Kebap Salonu", screen); // near, but a restaurant
            // The map carries exactly one pin, matching the single listed firm.
            Assert.Equal(new[] { "Sultanahmet Market" }, MapOf(phone.App.MainPage).Pins.Select(p => p.Label));

            phone.Tap("Sultanahmet Market");

            Assert.IsType<HomePage>(phone.App.MainPage);
            // The opened firm is the one chosen, with its minimum order of 50.
            Assert.Equal(50m, App.DefaultFirma.MinSiparisTutari);
            Assert.Contains("Sultanahmet Market", phone.Screen());
        }

        [Fact]
        public void A_closed_firm_raises_the_out_of_service_alert_and_the_map_stays()
        {
            using var phone = TestPhone.Start();
            phone.Tap("Fırın ve Pastane");
            // Reads and discards the news so far, so the following check sees only what the firm
            // tap raises.
            phone.News();

            phone.Tap("Alemdar Fırını");

            // The alert text is the firm name directly followed by the out-of-service resource
            // text, with no separator.
            Assert.Contains("Alemdar Fırını" + ApplicationResource.lang_magaza_hizmet_disi, phone.News());
            Assert.IsType<MapMainPage>(phone.App.MainPage);
        }

        [Fact]
        public void A_pin_opens_the_firm_as_loaded_with_its_minimum_order_and_restaurant_flag()
        {
            using var phone = TestPhone.Start();
            phone.Tap("Restoran");
            var map = MapOf(phone.App.MainPage);

            // The pin is clicked on the map itself instead of through phone.Tap, so the pending
            // work is run to idle before the checks.
            map.SendPinClicked(map.Pins.Single());
            PhonePlatform.RunUntilIdle();

            Assert.IsType<HomePage>(phone.App.MainPage);
            Assert.Equal(150m, App.DefaultFirma.MinSiparisTutari);
            Assert.Equal(45, App.DefaultFirma.MinTeslimatSuresi);
            Assert.True(App.DefaultFirma.IsSefim);
        }
    }
}
