/*
 * Starts the app on a fresh test phone and checks the start page together with the data loaded at
 * launch. It then checks that, with positioning turned off through the DRATALIO_POSITION
 * environment variable, tapping a category still opens the map page and shows an alert rather than
 * an error.
 */
using System;
using Xunit;
using Zalvaren.Dratalio.Mobile.App;
using Zalvaren.Dratalio.Mobile.App.Views;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void Start_shows_the_business_categories_and_loads_languages_and_product_names()
        {
            using var phone = TestPhone.Start();

            Assert.IsType<MainCategoryPage>(phone.App.MainPage);
            var screen = phone.Screen();
            Assert.Contains("Market", screen);
            Assert.Contains("Restoran", screen);
            Assert.Contains("btnReadQR", screen);
            // The language list and the product names are app statics filled during start, so they
            // are checked directly on App.
            Assert.Contains(App.ListLanguage, l => l.DilKodu == "en-US");
            Assert.Contains("Maden Suyu 200 ml", App.ListProductName);
        }

        [Fact]
        public void With_location_services_off_the_start_and_a_category_go_on_without_a_position()
        {
            // The previous value is saved so that the finally block can restore it. The variable
            // is process-wide, and the other tests expect its normal value.
            var position = Environment.GetEnvironmentVariable("DRATALIO_POSITION");
            Environment.SetEnvironmentVariable("DRATALIO_POSITION", "off");
            try
            {
                using var phone = TestPhone.Start();
                Assert.Contains("Market", phone.Screen());
                phone.Tap("Market");

                var news = phone.News();
                // A missing position must produce an alert, not an error entry.
                Assert.DoesNotContain("error:", news);
                Assert.Contains("alert: Konum Bilgisi | Mevcut Konuma Ulaşılamadı", news);
                Assert.IsType<MapMainPage>(phone.App.MainPage);
            }
            finally
            {
                Environment.SetEnvironmentVariable("DRATALIO_POSITION", position);
            }
        }
    }
}
