/*
 * Fills this view's labels and image from one mbOrderProducts item when the view is constructed.
 */
using Plugin.Settings;
using Zalvaren.Dratalio.Mobile.App.Language;
using Zalvaren.Dratalio.Mobile.App.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalvaren.Dratalio.Mobile.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PendingOrderDetailSubView : ContentView
    {
        public PendingOrderDetailSubView(mbOrderProducts mbOrderProducts)
        {
            InitializeComponent();
            // With a null argument, the controls keep whatever the XAML set.
            if (mbOrderProducts != null)
            {

                lblSiparisDurumu.Text = mbOrderProducts.SiparisDurumuText;
                lblUrunAdi.Text = mbOrderProducts.UrunAdi;
                lblChoiceAndOptions.Text = mbOrderProducts.SefimChoicesOptions;
                lblUrunMiktar.Text = mbOrderProducts.Adet.ToString();
                // The n2 format uses the current culture with two decimals and digit grouping, so
                // 1234.5 shows as 1,234.50 in en-US, followed directly by the resource's currency
                // text.
                lblToplamTutar.Text = mbOrderProducts.ToplamTutar.ToString("n2") + ApplicationResource.lang_para_birimi;
                imgProduct.Source = mbOrderProducts.ImageURL;
            }
        }
    }
}
