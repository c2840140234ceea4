/*
 * Builds one order card whose header labels come from an mbOrder and whose body, xHistoryDetail,
 * holds a HistoryDetailSubView for each product in Urunler; tapping the card shows or hides that
 * body.
 */
using System;
using Zalvaren.Dratalio.Mobile.App.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalvaren.Dratalio.Mobile.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HistoryDetailView : ContentView
    {
        public HistoryDetailView(mbOrder mbOrder)
        {
            InitializeComponent();
            // A null order leaves the labels as the XAML sets them, with no product rows.
            if (mbOrder != null)
            {
                lblSiparisNo.Text = mbOrder.SiparisNo;
                // "n2" uses the current culture with two decimals and group separators, so 1234.5
                // shows as "1,234.50 ₺" under an English culture.
                lblOdemeTutari.Text = mbOrder.SiparisToplamTutar.ToString("n2") + " ₺";
                lblSiparisTarihi.Text = mbOrder.SiparisTarihi.ToString("dd.MM.yyyy");
                lblFirma.Text = mbOrder.FirmaAd;
                lblOdemeTuru.Text = mbOrder.OdemeTuru;
                foreach (var item in mbOrder.Urunler)
                {
                    xHistoryDetail.Children.Add(new HistoryDetailSubView(item));
                }
            }
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            xHistoryDetail.IsVisible = !xHistoryDetail.IsVisible;
        }
    }
}
