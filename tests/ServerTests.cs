using System;
using Xunit;
using Zalvaren.Dratalio.Mobile.App;
using Zalvaren.Dratalio.Mobile.App.Helper;
using Zalvaren.Dratalio.Mobile.App.Models;

namespace Tests
{
    public class ServerTests
    {
        [Fact]
        public void Login_stores_a_token_that_reads_the_profile()
        {
            using var phone = TestPhone.Start();

            Assert.True(TestPhone.Run(App._ServiceManager.GetLoginStatus("demo", "demo123")));
            Assert.False(string.IsNullOrEmpty(Settings.Token));
            Assert.True(Settings.TokenExpiresDate > DateTime.Now);

            var profile = TestPhone.Run(App._ServiceManager.GetProfile());
            Assert.True(profile.result_BOOL);
            var user = Newtonsoft.Json.JsonConvert.DeserializeObject<mbFasterUser>(profile.result_OBJECT.ToString());
            Assert.Equal("demo", user.KullaniciAdi);
        }

        [Fact]
        public void A_wrong_password_gives_no_token()
        {
            using var phone = TestPhone.Start();

            Assert.ThrowsAny<Exception>(() => TestPhone.Run(App._ServiceManager.GetLoginStatus("demo", "wrong")));
            Assert.Equal("", Settings.Token);
            Assert.False(Settings.IsAuthenticated);
        }
    }
}
