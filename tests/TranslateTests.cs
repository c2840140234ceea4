/*
 * Checks that under the en-US culture the translate markup extension and the resource property
 * both return the neutral Turkish texts.
 */
using System.Globalization;
using Xunit;
using Zalvaren.Dratalio.Mobile.App.Language;

namespace Tests
{
    [Collection("App statics")]
    public class TranslateTests
    {
        [Fact]
        public void Translate_under_a_culture_without_its_own_texts_gives_the_neutral_turkish_text()
        {
            // Culture is static and shared by the whole app, so it is saved here and restored in
            // the finally block for the tests that follow.
            var before = ApplicationResource.Culture;
            try
            {
                ApplicationResource.Culture = new CultureInfo("en-US");

                // The key is passed through Text, and a null service provider is enough for
                // ProvideValue here.
                Assert.Equal("SEPETE EKLE", new TranslateExtension { Text = "lang_sepete_ekle" }.ProvideValue(null));
                Assert.Equal("Kayıtlı adresiniz bulunmamaktadır", new TranslateExtension { Text = "lang_not_address" }.ProvideValue(null));
                Assert.Equal("Çikolata & Gofret", ApplicationResource.lang_cikolata_gofret);
            }
            finally
            {
                ApplicationResource.Culture = before;
            }
        }
    }
}
