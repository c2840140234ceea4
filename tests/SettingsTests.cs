using System;
using System.IO;
using Xunit;
using Zalvaren.Dratalio.Mobile.App.Helper;

namespace Tests
{
    [Collection("App statics")]
    public class SettingsTests
    {
        [Fact]
        public void Settings_start_from_their_defaults_and_are_kept_in_the_settings_file()
        {
            var before = Environment.GetEnvironmentVariable("DRATALIO_SETTINGS");
            var first = Path.Combine(Path.GetTempPath(), "dratalio-" + Guid.NewGuid() + ".json");
            var second = Path.Combine(Path.GetTempPath(), "dratalio-" + Guid.NewGuid() + ".json");
            try
            {
                Environment.SetEnvironmentVariable("DRATALIO_SETTINGS", first);
                Assert.Equal("", Settings.UserName);
                Assert.Equal(3, Settings.ForgetPasswordControlCount);
                Assert.True(Settings.TokenExpiresDate < DateTime.Now);

                var expires = DateTime.Now.AddHours(1);
                Settings.UserName = "ayse";
                Settings.TokenExpiresDate = expires;
                Settings.IsBeta = true;
                Settings.ForgetPasswordControlCount -= 1;

                Environment.SetEnvironmentVariable("DRATALIO_SETTINGS", second);
                Assert.Equal("", Settings.UserName);
                Assert.False(Settings.IsBeta);

                Environment.SetEnvironmentVariable("DRATALIO_SETTINGS", first);
                Assert.Equal("ayse", Settings.UserName);
                Assert.Equal(expires, Settings.TokenExpiresDate);
                Assert.True(Settings.IsBeta);
                Assert.Equal(2, Settings.ForgetPasswordControlCount);
            }
            finally
            {
                Environment.SetEnvironmentVariable("DRATALIO_SETTINGS", before);
                File.Delete(first);
                File.Delete(second);
            }
        }
    }
}
