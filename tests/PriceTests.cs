/*
 * Checks how a restaurant product's price is built from its base price, its two choices and its
 * options.
 */
using System.Collections.Generic;
using Xunit;
using Zalvaren.Dratalio.Mobile.App.Models;

namespace Tests
{
    public class PriceTests
    {
        [Fact]
        public void SefimPriceRefresh_adds_both_choices_and_each_option_times_its_count_to_the_base_price()
        {
            var product = new mbFasterProductHelper
            {
                TempSatisFiyati = 40m,
                Choice1 = new Choice1 { Name = "Büyük", Title = "Boy", Price = 5m },
                Choice2 = new Choice2 { Name = "Ayran", Title = "İçecek", Price = 2m },
            };
            product.Options.Add(new Option { Name = "Peynir", Price = 1.5m, Adet = 3 });
            product.Options.Add(new Option { Name = "Sos", Price = 2m, Adet = 1 });
            var changed = new List<string>();
            product.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            // Worked through: the choices add 5 + 2, the options add 1.5 × 3 + 2 × 1 = 6.5, so
            // EkTutar is 13.5 and the price is 40 + 13.5 = 53.5.
            product.SefimPriceRefresh();

            Assert.Equal(13.5m, product.EkTutar);
            Assert.Equal(53.5m, product.SatisFiyati);
            Assert.Equal(53.5m, product.TempSatisPlusEkFiyat);   // what a restaurant product card shows
            Assert.Contains("SatisFiyati", changed);

            product.Options.RemoveAt(0);
            product.Choice2 = null;
            product.SefimPriceRefresh();

            // Without the first option and the second choice, the price is 40 + 5 + 2 × 1 = 47.
            Assert.Equal(47m, product.SatisFiyati);
        }
    }
}
