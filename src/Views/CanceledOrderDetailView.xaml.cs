/*
 * Builds one collapsible card for a single mbOrder: the constructor copies the order's fields into
 * labels, tints the card when SiparisIptalIstegi is set and fills xHistoryDetail with one
 * CanceledOrderDetailSubView per entry in Urunler, and a tap on the card shows or hides that list.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Zalvaren.Dratalio.Mobile.App.Models;

using Rg.Plugins.Popup.Services;

using Zalvaren.Dratalio.Mobile.App.Language;
using Newtonsoft.Json;
using Zalvaren.Dratalio.Mobile.App.HelperPlugin;

namespace Zalvaren.Dratalio.Mobile.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CanceledOrderDetailView : ContentView
    {
        public CanceledOrderDetailView(mbOrder mbOrder)
        {
            InitializeComponent();

            // A null order leaves every label as declared in XAML and adds no product rows.
            if (mbOrder != null)
            {
                lblSiparisNo.Text = mbOrder.SiparisNo;
                // "n2" gives two decimals with culture group separators, so 1234.5 shows as "₺
                // 1,234.50" under an en-US culture.
                lblOdemeTutari.Text = "₺ " + mbOrder.SiparisToplamTutar.ToString("n2");
                lblSiparisTarihi.Text = mbOrder.SiparisTarihi.ToString("dd.MM.yyyy HH:mm");
                lblFirma.Text = mbOrder.FirmaAd;
                lblOdemeTuru.Text = mbOrder.OdemeTuru;

                if (mbOrder.SiparisIptalIstegi)
                {
                    frameOrder.BackgroundColor = Color.FromHex("#fff5cc");
                }
                
                foreach (var item in mbOrder.Urunler)
                {
                    xHistoryDetail.Children.Add(new CanceledOrderDetailSubView(item));
                }
            }
        } 

        void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            // The visibility flag is the only state here, so each tap flips the list between shown
            // and hidden.
            xHistoryDetail.IsVisible = !xHistoryDetail.IsVisible;
        }
 
    }
}
