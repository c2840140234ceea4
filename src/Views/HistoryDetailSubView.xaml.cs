/*
 * Shows one ordered product in a XAML-defined view by copying the constructor's model into its
 * labels and image once; later model changes are not reflected.
 */
using Zalvaren.Dratalio.Mobile.App.Models;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace Zalvaren.Dratalio.Mobile.App.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class HistoryDetailSubView : ContentView
	{
		public HistoryDetailSubView (mbOrderProducts mbOrderProducts)
		{
			// Must run first, because the named labels and image only exist after this.
			InitializeComponent ();

			// A null model leaves every control as the XAML defines it.
			if (mbOrderProducts != null)
			{
				lblSiparisDurumu.Text = mbOrderProducts.SiparisDurumuText;
				lblUrunAdi.Text = mbOrderProducts.UrunAdi;
				lblChoiceAndOptions.Text = mbOrderProducts.SefimChoicesOptions;
				lblUrunMiktar.Text = mbOrderProducts.Adet.ToString();
				// "n2" gives two decimals with culture group separators, so 1234.5 shows as
				// "1,234.50" under en-US, followed by the resource string.
				lblToplamTutar.Text = mbOrderProducts.ToplamTutar.ToString("n2") + Zalvaren.Dratalio.Mobile.App.Language.ApplicationResource.lang_para_birimi;
				imgProduct.Source = mbOrderProducts.ImageURL;
			}
		}
	}
}
