/*
 * Drives the app through a simulated phone to check login, logout, registration, password
 * recovery, password change and language switching against a test server. Most tests start from
 * LoginPage(), which taps Market and then the profile image and asserts that the login form is
 * showing. Results are read in three ways: phone.News() for messages shown to the user,
 * phone.Screen() for the page text, and the static Settings and App.User for what the app kept.
 * Some tests also change the server's data through phone.Store partway through. Process-wide state
 * that a test sets, such as an environment variable or the resource culture, is put back in a
 * finally block.
 */
using System;
using System.Linq;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;
using Zalvaren.Dratalio.Mobile.App;
using Zalvaren.Dratalio.Mobile.App.Helper;
using Zalvaren.Dratalio.Mobile.App.Language;
using Zalvaren.Dratalio.Mobile.App.Views;
using Zalvaren.Dratalio.Mobile.App.Views.PopupPage;

namespace Tests
{
    public class AccountTests
    {
        /// <summary>
        /// Returns the phone undisposed, so each caller owns it and holds it in a using
        /// declaration.
        /// </summary>
        static Example.Phone LoginPage()
        {
            var phone = TestPhone.Start();
            phone.Tap("Market");
            phone.Tap("slImageProfile");
            // Stops the calling test early if the profile image opened anything other than the
            // login form, since the callers type into that form.
            Assert.IsType<ProfileLoginPage>(phone.App.MainPage);
            return phone;
        }

        [Fact]
        public void Login_shows_the_profile_a_wrong_password_is_refused_and_logout_clears_token_and_user()
        {
            using var phone = LoginPage();
            phone.Type("xUserName", "demo");
            phone.Type("xPassword", "wrong");
            phone.Tap("Giriş Yap");
            // A refused login must leave Settings.Token empty, so nothing authenticated is left
            // behind by the wrong password.
            Assert.Contains("Hatalı Kullanıcı Adı ya da Şifre", phone.News());
            Assert.Equal("", Settings.Token);

            phone.Type("xPassword", "demo123");
            phone.Tap("Giriş Yap");
            Assert.IsType<ProfilePage>(phone.App.MainPage);
            Assert.Contains("demo@posservice.example", phone.Screen());
            // App.User must hold the logged-in account as well as the page showing its mail
            // address.
            Assert.Equal("demo", App.User.KullaniciAdi);

            phone.Tap("Adreslerim");
            // Two Backs from the address list land on the login page, not the map, and a third
            // reaches MapMainPage; the asserts fix this back order.
            phone.Back();
            phone.Back();
            Assert.IsType<ProfileLoginPage>(phone.App.MainPage);
            phone.Back();
            Assert.IsType<MapMainPage>(phone.App.MainPage);
            phone.Tap("slImageProfile");

            // The logout button is tapped on the page that the profile image opens now that the
            // user is logged in.
            phone.Tap("ÇIKIŞ");
            Assert.IsType<ProfileLoginPage>(phone.App.MainPage);
            Assert.Equal("", Settings.Token);
            // Logout must clear both the token and the user, whose ID drops to 0.
            Assert.Equal(0, App.User.ID);
        }

        [Fact]
        public void A_wrong_password_with_remember_me_is_not_kept_and_the_login_page_opens_again()
        {
            using var phone = LoginPage();
            phone.Type("xUserName", "demo");
            phone.Type("xPassword", "wrong");
            phone.Tap("xRememberMe");
            phone.Tap("Giriş Yap");
            Assert.Contains("Hatalı Kullanıcı Adı ya da Şifre", phone.News());

            // Leaving and reopening the login page after a failed remembered login must raise no
            // error: message and must show the form again rather than log in.
            phone.Tap("btnBackImage");
            phone.Tap("slImageProfile");
            Assert.DoesNotContain("error:", phone.News());
            Assert.IsType<ProfileLoginPage>(phone.App.MainPage);
            phone.Type("xUserName", "demo");
            phone.Type("xPassword", "demo123");
            phone.Tap("Giriş Yap");
            Assert.IsType<ProfilePage>(phone.App.MainPage);
        }

        [Fact]
        public void With_location_off_the_login_page_and_the_profile_open_without_an_error()
        {
            // The variable is shared by the whole process, so its old value is kept here and
            // restored in finally even when an assert fails.
            var position = Environment.GetEnvironmentVariable("DRATALIO_POSITION");
            Environment.SetEnvironmentVariable("DRATALIO_POSITION", "off");
            try
            {
                using var phone = LoginPage();
                phone.Type("xUserName", "demo");
                phone.Type("xPassword", "demo123");
                phone.Tap("Giriş Yap");
                Assert.IsType<ProfilePage>(phone.App.MainPage);
                Assert.DoesNotContain("error:", phone.News());
            }
            finally
            {
                Environment.SetEnvironmentVariable("DRATALIO_POSITION", position);
            }
        }

        [Fact]
        public void A_login_whose_profile_has_no_valid_user_stops_the_indicator_and_says_so_on_each_login_form()
        {
            using var phone = LoginPage();
            // Zeroing the stored user's ID makes the login's profile come back without a valid
            // user.
            phone.Store.Users.Single(u => u.KullaniciAdi == "demo").ID = 0;
            // The form argument serves only the indicator check; typing and tapping go through
            // phone on whatever form is showing.
            void LogIn(Page form)
            {
                phone.Type("xUserName", "demo");
                phone.Type("xPassword", "demo123");
                phone.Tap("Giriş Yap");
                Assert.Contains("Hatalı Kullanıcı Adı ya da Şifre", phone.News());
                Assert.False(form.FindByName<ActivityIndicator>("xActivity").IsRunning);
            }
            LogIn(phone.App.MainPage);
            // Setting MainPage directly reaches LoginPage without any navigation. The same failure
            // is then checked on the LoginPopupPage pushed below it, so all three login forms are
            // covered.
            phone.App.MainPage = new LoginPage();
            LogIn(phone.App.MainPage);
            var popup = new LoginPopupPage();
            PopupNavigation.Instance.PushAsync(popup);
            LogIn(popup);
        }

        /// <summary>
        /// Üye Ol is tapped twice: once to open the sign-up form and once to submit it. The
        /// password is the user name followed by #1+&amp;, so it carries + and &amp;, characters
        /// that are special in URL query strings.
        /// </summary>
        static void Register(Example.Phone phone, string country, string user, string gsm)
        {
            phone.Tap("Üye Ol");
            phone.Pick("pUlke", country);
            phone.Type("txtUserName", user);
            phone.Type("txtPassword", user + "#1+&");
            phone.Type("txtGsmNo", gsm);
            phone.Tap("Üye Ol");
        }

        [Fact]
        public void Registering_a_turkish_number_needs_the_sms_code_then_logs_in_and_takes_the_details()
        {
            using var phone = LoginPage();
            Register(phone, "TUR", "ayse", "5551112233");
            // Code 0 is refused, and the user must not exist on the server until a valid code is
            // given.
            phone.Type("txtSmsKodu", "0");
            phone.Tap("Tamam");
            Assert.Contains("SMS doğrulama kodu hatalı veya süresi dolmuş.", phone.News());
            Assert.DoesNotContain(phone.Store.Users, u => u.KullaniciAdi == "ayse");

            // Takes the text after "code " in the last recorded SMS; for example, a message ending
            // in "code 4821" gives 4821.
            phone.Type("txtSmsKodu", phone.Store.SentSms.Last().Split("code ")[1]);
            phone.Tap("Tamam");
            Assert.IsType<NewUserAllInfo>(phone.App.MainPage);
            Assert.Contains(phone.Store.Users, u => u.KullaniciAdi == "ayse");
            // A confirmed sign-up also logs the user in, so a token is stored.
            Assert.NotEqual("", Settings.Token);

            phone.Type("txtUserName", "Ayşe");
            phone.Type("txtUserSurName", "Yılmaz");
            phone.Type("txtUserMail", "ayse@example.com");
            phone.Tap("KAYDET");
            Assert.IsType<MainCategoryPage>(phone.App.MainPage);
            Assert.Equal("ayse@example.com", App.User.MailAdres);
        }

        [Fact]
        public void Registering_another_country_goes_straight_to_the_details()
        {
            using var phone = LoginPage();
            // With DEU no SMS step comes between sign-up and the details form, so the store
            // records no SMS.
            Register(phone, "DEU", "hans", "1701234567");
            Assert.IsType<NewUserAllInfo>(phone.App.MainPage);
            Assert.Empty(phone.Store.SentSms);
            Assert.Contains(phone.Store.Users, u => u.KullaniciAdi == "hans");
        }

        [Fact]
        public void Forgotten_password_sends_three_times_then_stops()
        {
            using var phone = LoginPage();
            // Four runs of the forgotten-password form (i from 0 to 3). Only three SMS may be
            // sent, and the counter in Settings must then read 0.
            for (int i = 0; i < 4; i++)
            {
                phone.Tap("Şifremi Unuttum");
                phone.Type("txtUserName", "demo");
                phone.Tap("btnSmsConfirm");
            }
            Assert.Equal(3, phone.Store.SentSms.Count);
            Assert.Equal(0, Settings.ForgetPasswordControlCount);
        }

        [Fact]
        public void Change_password_checks_the_current_one_and_the_new_one_logs_in_by_itself()
        {
            using var phone = LoginPage();
            phone.Type("xUserName", "demo");
            phone.Type("xPassword", "demo123");
            phone.Tap("xRememberMe");
            phone.Tap("Giriş Yap");
            phone.Tap("ŞİFRE DEĞİŞTİR");
            phone.Type("entryPassword", "wrong");
            // The new password carries + and &, so the change request must pass them through
            // intact for the later automatic login to succeed.
            phone.Type("entryNewPassword", "yeni+&1");
            phone.Type("entryNewPassword2", "yeni+&1");
            phone.Tap("btnChangePassword");
            // The current password is checked first, and the wrong one is refused with a message.
            Assert.Contains("Mevcut Şifreyi Yanlış Girdiniz", phone.News());

            phone.Type("entryPassword", "demo123");
            phone.Tap("btnChangePassword");
            Assert.Contains("Şifreniz değiştirildi.", phone.News());

            phone.Back();
            // With remember-me on, clearing the token and opening the profile must log in again by
            // itself using the new password.
            Settings.Token = "";
            phone.Tap("slImageProfile");
            Assert.IsType<ProfilePage>(phone.App.MainPage);
            Assert.NotEqual("", Settings.Token);

            // Changed elsewhere: the remembered password is refused, the login page stays.
            Dratalio.Server.Store.SetPassword(phone.Store.UserByName("demo"), "demo123");
            // Once the server has the old password back, the remembered new one fails without an
            // error message, the login form shows and Settings is no longer authenticated.
            Settings.Token = "";
            phone.Tap("slImageProfile");
            Assert.DoesNotContain("error:", phone.News());
            Assert.IsType<ProfileLoginPage>(phone.App.MainPage);
            Assert.False(Settings.IsAuthenticated);
        }

        [Fact]
        public void The_language_popup_changes_the_culture_of_the_resources()
        {
            using var phone = LoginPage();
            try
            {
                phone.Tap("Diller");
                phone.Pick("pLanguage", "en-US");
                phone.Tap("Dil Değiştir");
                // Both the resource culture and the stored language code must follow the language
                // picked in the popup.
                Assert.Equal("en-US", ApplicationResource.Culture.Name);
                Assert.Equal("en-US", Settings.LanguageCode);
                Assert.IsType<ProfileLoginPage>(phone.App.MainPage);
            }
            finally
            {
                // ApplicationResource.Culture is static, so it is reset here so that later tests
                // see the default texts.
                ApplicationResource.Culture = null;
            }
        }
    }
}
