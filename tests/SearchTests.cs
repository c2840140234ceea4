/*
 * Drives the store search popup, opened from the Market category, through a test phone. It checks
 * that a product chosen by name or by scanned barcode lists the stores that carry it, and that a
 * search matching no store shows a toast. Each test gets a phone from SearchPopup, which starts
 * with its own server and settings file; the using declaration disposes it at the end. The barcode
 * test cuts and restores the server connection between scans, so the order of its steps matters.
 */
using Xunit;
using Zalvaren.Dratalio.Mobile.App;
using Zalvaren.Dratalio.Mobile.App.Views;
using Zalvaren.Dratalio.Mobile.App.Views.Barcode;

namespace Tests
{
    public class SearchTests
    {
        /// <summary>
        /// Every test starts from the same state: a fresh phone with the popup open after tapping
        /// Market and then the image-search element.
        /// </summary>
        static Example.Phone SearchPopup()
        {
            var phone = TestPhone.Start();
            phone.Tap("Market");
            phone.Tap("slImageSearch");
            return phone;
        }

        [Fact]
        public void A_product_name_lists_the_firms_that_sell_it_and_a_tap_opens_one()
        {
            using var phone = SearchPopup();
            phone.Type("txtAutoSuggest", "Ezi");
            // Typing only a prefix and then picking the full suggestion covers the auto-suggest
            // list before the search runs.
            phone.Pick("txtAutoSuggest", "Ezine Beyaz Peynir 500 g");
            phone.Tap("btnGetMagaza");
            var screen = phone.Screen();
            Assert.Contains("Sultanahmet Market", screen);
            Assert.Contains("Beyoğlu Süpermarket", screen);

            // Tapping a listed store must change both the main page and the static
            // App.DefaultFirma, so the choice is checked in both places.
            phone.Tap("Beyoğlu Süpermarket");
            Assert.IsType<HomePage>(phone.App.MainPage);
            Assert.Equal("Beyoğlu Süpermarket", App.DefaultFirma.Adi);
        }

        [Fact]
        public void A_name_nobody_sells_shows_the_toast()
        {
            using var phone = SearchPopup();
            phone.Type("txtAutoSuggest", "Zürafa");
            phone.Tap("btnGetMagaza");
            Assert.Contains("Seçtiğiniz kriterler ile uyumlu mağaza bulunamamıştır", phone.News());
            // A query with an ampersand must end in the same toast.
            phone.Type("txtAutoSuggest", "Ayran & Zürafa");
            phone.Tap("btnGetMagaza");
            Assert.Contains("Seçtiğiniz kriterler ile uyumlu mağaza bulunamamıştır", phone.News());
        }

        [Fact]
        public void A_scanned_barcode_lists_the_firms_that_carry_it_also_after_one_that_finds_nothing_or_a_failed_request()
        {
            using var phone = SearchPopup();
            phone.Tap("Barkod");
            Assert.IsType<BarcodeReaderListPage>(phone.App.MainPage);
            // The barcode page replaces the popup, so no popup may remain on screen.
            Assert.DoesNotContain("popup", phone.Screen());

            phone.Scan("1234567890123");
            Assert.Contains("toast: Barkoda Ait Ürün Bulunamdı", phone.News());
            // Requests now go to a closed local port, so this scan fails. Reachability is restored
            // before the connection toast is checked, and the same barcode is scanned again to
            // show that a failed request does not block a later successful search.
            TestPhone.Reachable(phone, false);
            phone.Scan("8690000000101");
            TestPhone.Reachable(phone, true);
            Assert.Contains("toast: İnternet Bağlantınızı Kontrol Ediniz", phone.News());
            phone.Scan("8690000000101");
            Assert.IsType<ProductListWithBarcodePage>(phone.App.MainPage);
            var screen = phone.Screen();
            Assert.Contains("Sultanahmet Market", screen);
            Assert.Contains("Beyoğlu Süpermarket", screen);
        }
    }
}
