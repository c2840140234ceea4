/*
 * Fills a read-only card for one canceled order line by copying status, product name, choices,
 * quantity, total and image from the model into the XAML controls once, in the constructor.
 */
using Zalvaren.Dratalio.Mobile.App.Language;
using Zalvaren.Dratalio.Mobile.App.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalvaren.Dratalio.Mobile.App.Views
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CanceledOrderDetailSubView : ContentView
    {
        public CanceledOrderDetailSubView(mbOrderProducts mbOrderProducts)
        {
            // The labels exist only after this call.
            InitializeComponent();
            // A null model leaves the XAML defaults showing.
            if (mbOrderProducts != null)
            {
                lblSiparisDurumu.Text = mbOrderProducts.SiparisDurumuText;
                lblUrunAdi.Text = mbOrderProducts.UrunAdi;
                lblChoiceAndOptions.Text = mbOrderProducts.SefimChoicesOptions;
                lblUrunMiktar.Text = mbOrderProducts.Adet.ToString();
                // The "n2" format gives two decimals with group separators in the current culture,
                // so 1234.5 shows as "1,234.50" in English before the currency text.
                lblToplamTutar.Text = $"{mbOrderProducts.ToplamTutar.ToString("n2")}{ApplicationResource.lang_para_birimi}";
                imgProduct.Source = mbOrderProducts.ImageURL;
            }
        }
    }
}
