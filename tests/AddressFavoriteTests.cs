/*
 * Checks the user's addresses, favourite firms and favourite products, with each test starting
 * from Demo.OnProfilePage(). Besides the screen and the news, the tests query the server directly
 * through App._ServiceManager and compare the stored data with what the UI showed. Some tests set
 * static App state, such as DefaultFirma, DefaultPosition or MainPage, to start on a chosen page.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xunit;
using Zalvaren.Dratalio.Mobile.App;
using Zalvaren.Dratalio.Mobile.App.Models;
using Zalvaren.Dratalio.Mobile.App.Views;

namespace Tests
{
    public class AddressFavoriteTests
    {
        /// <summary>
        /// Runs a service call to completion with TestPhone.Run, then parses the text of its
        /// result_OBJECT as a JSON list of T.
        /// </summary>
        static List<T> List<T>(System.Threading.Tasks.Task<mbActionResult> call) => JsonConvert.DeserializeObject<List<T>>(TestPhone.Run(call).result_OBJECT.ToString());

        [Fact]
        public void An_address_added_through_the_pickers_is_listed_with_its_coordinates_then_edited_deleted_and_shown_on_the_map()
        {
            using var phone = Demo.OnProfilePage();
            // The address list is opened while the server is unreachable. Once the server is
            // reachable again, no LoadingPage may be left on screen, and Back must still return to
            // the profile.
            TestPhone.Reachable(phone, false);
            phone.Tap("Adreslerim");
            TestPhone.Reachable(phone, true);
            Assert.DoesNotContain("LoadingPage", phone.Screen());
            phone.Back();
            Assert.IsType<ProfilePage>(phone.App.MainPage);
            phone.Tap("Adreslerim");

            phone.Tap("btnAddAddress");
            // Saving the empty form is refused with a message before anything is sent.
            phone.Tap("KAYDET");
            Assert.Contains("Lütfen bilgileri eksiksiz doldurun", phone.News());
            phone.Pick("pSehirler", "İstanbul");
            phone.Pick("pIlceler", "Fatih");
            phone.Pick("pMahalleler", "Alemdar");
            phone.Type("txtAdres", "Yerebatan Cad. No:7");
            phone.Tap("KAYDET");
            Assert.Contains("Adresiniz kaydedildi.", phone.News());
            // Three rows means the seed's two addresses plus the new one; after the delete below,
            // two remain.
            Assert.Contains("lvAddressList (3 rows)", phone.Screen());
            var added = List<mbAddress>(App._ServiceManager.GetListAddress()).Single(a => a.Adres == "Yerebatan Cad. No:7");
            // Latitude and longitude are compared as the strings the service stores.
            Assert.Equal(("41.0095", "28.978"), (added.Latitude, added.Longitude));

            phone.Tap("Yerebatan Cad. No:7");
            Assert.Contains("Picker pMahalleler: Mahalle = Alemdar", phone.Screen());
            phone.Type("txtAdres", "Blok #2 Hüdavendigar Caddesi No:9");
            phone.Tap("KAYDET");
            Assert.Contains("Adresiniz güncellendi.", phone.News());
            var edited = List<mbAddress>(App._ServiceManager.GetListAddress()).Single(a => a.ID == added.ID);
            // Changing only the address text also changes the stored coordinates, while the
            // neighbourhood stays Alemdar; the new text carries # and Turkish letters.
            Assert.Equal(("Blok #2 Hüdavendigar Caddesi No:9", "41.012", "28.979"), (edited.Adres, edited.Latitude, edited.Longitude));

            // The answer is queued before the tap, so the delete confirmation is answered yes.
            phone.Answer(true);
            phone.Tap("btnAddressDelete");
            Assert.Contains("lvAddressList (2 rows)", phone.Screen());
            // The row deleted is expected to be the address with ID 1.
            Assert.DoesNotContain(List<mbAddress>(App._ServiceManager.GetListAddress()), a => a.ID == 1);

            phone.Tap("btnAddressMap");
            Assert.IsType<MapMainPage>(phone.App.MainPage);
        }

        [Fact]
        public void A_firm_starred_on_its_home_page_is_a_favourite_that_opens_from_the_list_and_unstarring_removes_it()
        {
            using var phone = Demo.OnProfilePage();
            // Loads firm 2 from the server and shows its HomePage directly; RunUntilIdle lets the
            // page's pending work finish before the first tap.
            App.DefaultFirma = JsonConvert.DeserializeObject<mbFirma>(TestPhone.Run(App._ServiceManager.GetSingleCompanyWithFirmNo(2)).result_OBJECT.ToString());
            phone.App.MainPage = new HomePage(App.DefaultFirma);
            Platform.PhonePlatform.RunUntilIdle();
            phone.Tap("imgFavorite");
            Assert.Contains("toast: Magaza favorilere eklendi", phone.News());

            phone.Tap("Benim Sayfam");
            phone.Tap("Favori Mağazalarım");
            phone.Tap("Divanyolu Kebap Salonu");
            Assert.IsType<HomePage>(phone.App.MainPage);
            // Opening the favourite from the list also makes it the app's current firm.
            Assert.Equal(2, App.DefaultFirma.ID);

            phone.Tap("imgFavorite");
            Assert.Contains("toast: Magaza favorilerden çıkarıldı", phone.News());
            phone.Tap("Benim Sayfam");
            phone.Tap("Favori Mağazalarım");
            // After unstarring, the firm must be gone from the favourites list.
            Assert.DoesNotContain("Divanyolu Kebap Salonu", phone.Screen());

            phone.Tap("Sultanahmet Market");
            phone.Tap("Kategoriler");
            phone.Tap("Restoran");
            phone.Tap("Divanyolu Kebap Salonu");
            // Reached again through the categories, the firm must show icon_favori.png, the image
            // for a firm that is not starred, since the next tap adds it.
            Assert.Equal("icon_favori.png", ((FileImageSource)phone.App.MainPage.FindByName<Image>("imgFavorite").Source).File);
            phone.Tap("imgFavorite");
            Assert.Contains("toast: Magaza favorilere eklendi", phone.News());
        }

        [Fact]
        public void The_favourite_firms_are_listed_nearest_to_the_user_first_not_to_the_stored_default_position()
        {
            using var phone = Demo.OnProfilePage();
            TestPhone.Run(App._ServiceManager.SetFavoriteFirm(4));
            App.DefaultPosition = new Plugin.Geolocator.Abstractions.Position { Latitude = 41.0330, Longitude = 28.9770 };   // at Beyoğlu Süpermarket

            // Firm 4 was added as a favourite and DefaultPosition placed at it, yet the list must
            // be ordered by the user's own position.
            phone.Tap("Favori Mağazalarım");

            var screen = phone.Screen();
            Assert.Contains("0: Sultanahmet Market", screen);   // the user is at 41.0082,28.9784
            Assert.Contains("1: Beyoğlu Süpermarket", screen);
        }

        [Fact]
        public void A_user_with_no_favourite_firm_can_star_the_firm_on_its_basket_page()
        {
            using var phone = Demo.OnProfilePage();
            phone.Tap("Favori Mağazalarım");
            phone.Tap("Sultanahmet Market");
            phone.Tap("imgFavorite");                             // the seed's only favourite firm goes
            phone.Tap("btnImageTabbedBasket");

            // The star on the basket page must stay enabled even when the user has no favourite
            // firm left.
            Assert.True(phone.App.MainPage.FindByName<StackLayout>("slFavorite").IsEnabled);
            phone.Tap("imgFavorite");
            Assert.Contains("toast: Magaza favorilere eklendi", phone.News());
        }

        [Fact]
        public void A_favourite_product_goes_to_the_basket_moves_the_badge_opens_its_detail_and_can_be_unstarred()
        {
            using var phone = Demo.OnProfilePage();
            phone.Tap("Favori Ürünlerim");
            phone.Tap("SEPETE EKLE");
            phone.Tap("+");
            // The badge counts lines, not pieces, so it reads 1 while product 101 has a count of 2
            // after the +.
            Assert.Contains("Label BadgeLabel: 1", phone.Screen());
            Assert.Equal(2, App.BasketFasterProduct.Single(p => p.ID == 101).Count);

            // Tapping the active star removes the product, and the server's list for tr-TR must
            // then be empty.
            phone.Tap("star_active.png");
            Assert.Empty(List<mbFasterProductHelper>(App._ServiceManager.GetListFavoriteProductWithUser("tr-TR")));

            phone.Tap("Ezine Beyaz Peynir 500 g");
            // The product detail opens modally, on top of the modal stack, rather than as
            // MainPage.
            Assert.IsType<ProductDetailPage>(phone.App.MainPage.Navigation.ModalStack.Last());
        }
    }
}
