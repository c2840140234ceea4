/*
 * Drives a simulated phone through a firm's home page, its categories, product lists and product
 * details, checking the basket, the totals on screen and where back and the directions view lead.
 * Each test starts a fresh phone, taps controls by their text or name, and reads the screen and
 * the news as text. AdanaKebap is the shared route to a restaurant product detail, and the QR
 * table tests reuse it. Several tests cut the server off midway to check that the pages still open
 * and report no error line.
 */
using System.Linq;
using Xunit;
using Zalvaren.Dratalio.Mobile.App;
using Zalvaren.Dratalio.Mobile.App.Models;
using Zalvaren.Dratalio.Mobile.App.Views;

namespace Tests
{
    public class FirmMenuTests
    {
        /// <summary>From the categories: Divanyolu Kebap Salonu → Yemekler → the detail of Adana Kebap (220.00).</summary>
        internal static void AdanaKebap(Example.Phone phone)
        {
            phone.Tap("Restoran");
            phone.Tap("Divanyolu Kebap Salonu");
            // btnImageTabbedSearch opens the firm's category list from its home, Yemekler is one
            // of those categories, and Image taps a product picture, which opens that product's
            // detail.
            phone.Tap("btnImageTabbedSearch");
            phone.Tap("Yemekler");
            phone.Tap("Image");
        }

        /// <summary>The app's requests go to a closed port (the server can't be reached), or to the server again.</summary>
        [Fact]
        public void Firm_home_lists_its_offers_and_a_category_product_goes_into_the_basket_and_its_detail()
        {
            using var phone = TestPhone.Start();
            phone.Tap("Market");
            phone.Tap("Sultanahmet Market");

            // The screen dump names each list with its row count and numbers the rows from 0, so
            // the first offer row is the cheese.
            var home = phone.Screen();
            Assert.Contains("lvOppProduct (2 rows)", home);
            Assert.Contains("0: Ezine Beyaz Peynir 500 g", home);
            Assert.Contains("lvBestSellingProduct (7 rows)", home);

            phone.Tap("btnImageTabbedSearch");
            phone.Tap("Gıda");
            // Tapping a category opens ProductPage2, the category's product list, which includes
            // the milk.
            Assert.IsType<ProductPage2>(phone.App.MainPage);
            Assert.Contains("Tam Yağlı Süt 1 L", phone.Screen());

            // The first add puts product 101 in as the only basket line, the badge shows 1, and
            // the total equals that one price, 189.9.
            phone.Tap("SEPETE EKLE");
            Assert.Equal(101, Assert.Single(App.BasketFasterProduct).ID);
            Assert.Contains("BadgeLabel: 1", phone.Screen());
            Assert.Contains("lblTotalTutar: Para Birimi 189.9", phone.Screen());

            phone.Tap("Image");
            Assert.IsType<ProductDetailPage>(phone.App.MainPage);
            // One btnUp on the detail brings txtCount to 2, and the total follows as 2 × 189.9 =
            // 379.8.
            phone.Tap("btnUp");
            var detail = phone.Screen();
            Assert.Contains("lblProductTitle: Ezine Beyaz Peynir 500 g", detail);
            Assert.Contains("txtCount: \"2\"", detail);
            Assert.Contains("lblTotalTutar: Para Birimi 379.8", detail);

            phone.Tap("gridMapLocation");       // directions; back still leaves the detail
            phone.Tap("gridBackButton");
            Assert.IsType<ProductPage2>(phone.App.MainPage);
            // With the server cut off, tapping a picture on the list must still open the detail
            // and leave no error line in the news.
            TestPhone.Reachable(phone, false);
            phone.Tap("Image");
            Assert.IsType<ProductDetailPage>(phone.App.MainPage);
            Assert.DoesNotContain("error:", phone.News());
        }

        [Fact]
        public void Back_while_the_firm_home_loads_closes_its_loading_popup_and_nothing_fails()
        {
            using var phone = TestPhone.Start();
            phone.Tap("Market");
            phone.Tap("Sultanahmet Market");
            phone.App.MainPage = new HomePage(App.DefaultFirma);   // its lists still loading
            phone.Back();

            Assert.DoesNotContain("error:", phone.News());
            // An empty popup stack means that back closed the loading popup the home had opened,
            // instead of leaving it over the next page.
            Assert.Empty(Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack);
        }

        [Fact]
        public void A_product_of_another_firm_is_refused()
        {
            using var phone = TestPhone.Start();
            phone.Tap("Market");
            phone.Tap("Sultanahmet Market");
            // The basket is seeded with a line of firm 2 while the market is the open firm, so the
            // next add would mix firms.
            App.BasketFasterProduct.Add(new mbFasterProductHelper { ID = 201, FirmaID = 2, Count = 1 });

            phone.Tap("SEPETE EKLE");

            // The add is refused: the basket still holds only the firm 2 line, and the news
            // carries the warning about products of other stores.
            Assert.Equal(2, Assert.Single(App.BasketFasterProduct).FirmaID);
            Assert.Contains("Sepetinizde başka mağazalara ait ürün var", phone.News());
        }

        [Fact]
        public void A_restaurant_product_is_priced_by_its_choice_and_option_and_the_line_keeps_them()
        {
            using var phone = TestPhone.Start();
            AdanaKebap(phone);
            // A restaurant firm opens ProductDetailPageSfm, not the ProductDetailPage the market
            // uses.
            Assert.IsType<ProductDetailPageSfm>(phone.App.MainPage);
            Assert.Contains("lblProductTitle: Adana Kebap", phone.Screen());
            Assert.Contains("Urfa Kebap | 210.00 | Para Birimi", phone.Screen());   // the similar products

            // The choice picked in cmbChoice1 and one option added with + take the shown price
            // from the base 220.00 to 340.00.
            phone.Pick("cmbChoice1", "1");
            phone.Tap("+");
            Assert.Contains("lblProductPrice: 340.00", phone.Screen());

            phone.Tap("btnAddBasket");
            var line = Assert.Single(App.BasketFasterProduct);
            // The basket line keeps the computed price and the choice and option names joined by "
            // + ".
            Assert.Equal(340m, line.TempSatisPlusEkFiyat);
            Assert.Equal("1,5 Porsiyon + Ekstra Lavaş", line.SefimChoicesOptions);
            Assert.Contains("BadgeLabel: 1", phone.Screen());
            Assert.Contains("lblTotalTutar: Para Birimi 340", phone.Screen());
        }

        [Fact]
        public void A_product_on_two_home_cards_is_one_line_and_a_restaurant_line_keeps_the_options_it_was_added_with()
        {
            using var phone = TestPhone.Start();
            phone.Tap("Market");
            phone.Tap("Sultanahmet Market");
            for (int i = 0; i < 5; i++)
                phone.Tap("SEPETE EKLE");   // offers: Ezine, Maden Suyu; best sellers: Doğal Kaynak Suyu, Tam Yağlı Süt, Maden Suyu again
            // Maden Suyu sits on both home cards, so its two adds merge into one line of product
            // 105 with count 2 instead of two lines.
            Assert.Equal(2, Assert.Single(App.BasketFasterProduct, x => x.ID == 105).Count);

            phone.Back();                   // leaving the firm empties the basket
            phone.Tap("Kategoriler");
            AdanaKebap(phone);
            phone.Tap("+");                 // Ekstra Lavaş
            phone.Tap("btnAddBasket");
            phone.Tap("-");                 // no Lavaş on the next line
            phone.Tap("btnAddBasket");
            // Each line keeps its own option list: the first still has the Lavaş with Adet 1
            // although the option was lowered after it was added, and the second has none.
            Assert.Equal(1, Assert.Single(App.BasketFasterProduct[0].Options).Adet);
            Assert.Empty(App.BasketFasterProduct[1].Options);
        }

        [Fact]
        public void Back_after_the_directions_or_a_category_leaves_the_restaurant_detail_and_the_categories()
        {
            using var phone = TestPhone.Start();
            AdanaKebap(phone);
            phone.Tap("gridMapLocation");
            phone.Tap("gridBackButton");
            // Back from the directions skips the detail and lands on the product list.
            Assert.IsType<ProductPage2>(phone.App.MainPage);

            phone.Back();                       // the categories, after a category
            // Directions opened from the categories and left with back lead on to the firm home.
            phone.Tap("gridMapLocation");
            phone.Back();
            Assert.IsType<HomePage>(phone.App.MainPage);
        }

        [Fact]
        public void A_server_that_cannot_be_reached_leaves_the_categories_and_the_restaurant_detail_without_a_crash()
        {
            using var phone = TestPhone.Start();
            phone.Tap("Restoran");
            phone.Tap("Divanyolu Kebap Salonu");
            // The server is cut off before the categories load: no loading popup may stay on
            // screen, and the failure shows only as the connection toast.
            TestPhone.Reachable(phone, false);
            phone.Tap("btnImageTabbedSearch");
            Assert.DoesNotContain("== popup", phone.Screen());
            var news = phone.News();
            Assert.Contains("toast: İnternet Bağlantınızı Kontrol Ediniz", news);
            Assert.DoesNotContain("error:", news);

            TestPhone.Reachable(phone, true);
            phone.Tap("btnImageTabbedSearch");
            phone.Tap("Yemekler");
            // The server is cut off again before the detail, which still opens with its title and
            // reports no error.
            TestPhone.Reachable(phone, false);
            phone.Tap("Image");
            Assert.Contains("lblProductTitle: Adana Kebap", phone.Screen());
            Assert.DoesNotContain("error:", phone.News());
        }

        [Fact]
        public void Search_inside_the_firm_finds_products_by_name()
        {
            using var phone = TestPhone.Start();
            phone.Tap("Market");
            phone.Tap("Sultanahmet Market");
            // The search icon opens an autosuggest box; the lowercase term finds both capitalised
            // cheese names and leaves out the milk.
            phone.Tap("icon_arama.png");
            phone.Type("txtAutoSuggest", "peynir");
            phone.Tap("btnGetProduct");

            Assert.IsType<ProductPage2>(phone.App.MainPage);
            var screen = phone.Screen();
            Assert.Contains("Ezine Beyaz Peynir 500 g", screen);
            Assert.Contains("Taze Kaşar Peyniri 400 g", screen);
            Assert.DoesNotContain("Tam Yağlı Süt", screen);
        }
    }
}
