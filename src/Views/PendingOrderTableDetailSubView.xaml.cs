/*
 * Shows one order detail item by copying its name, options, quantity, formatted total and image
 * into the named XAML elements.
 */
using Zalvaren.Dratalio.Mobile.App.Language;
using Zalvaren.Dratalio.Mobile.App.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalvaren.Dratalio.Mobile.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PendingOrderTableDetailSubView : ContentView
    {
        public PendingOrderTableDetailSubView(mbFasterOrderDetail product)
        {

            // Must run first, because it creates the named labels and image that the assignments
            // below write to.
            InitializeComponent();

            // A null item leaves every element with its XAML defaults.
            if (product != null)
            {
                lblUrunAdi.Text = product.UrunAdi;
                lblChoiceAndOptions.Text = product.Secenekler;
                lblUrunMiktar.Text = product.Adeti.ToString();
                // Under the current culture, "n2" gives 1234.5 as "1,234.50" in en-US, and the
                // localized currency text is then appended.
                lblToplamTutar.Text = product.ToplamFiyati.ToString("n2") + ApplicationResource.lang_para_birimi;
                imgProduct.Source = product.ImageURL;
            }

        }
    }
}
