/*
 * Shows one pending order as a card whose product rows can be shown or hidden, and runs a cancel
 * request with PendingOrderPage over MessagingCenter. The cancel button sends "IsCancelOrder" to
 * the page, then waits for the page's "CancelOrder" reply carrying the user's answer. On a yes
 * answer it sends the cancel request to the service and marks the card in place.
 */
using System;
using Zalvaren.Dratalio.Mobile.App.Helper;
using Zalvaren.Dratalio.Mobile.App.HelperPlugin;
using Zalvaren.Dratalio.Mobile.App.Language;
using Zalvaren.Dratalio.Mobile.App.Models;
using Xamarin.Forms;

namespace Zalvaren.Dratalio.Mobile.App.Views
{
    public partial class PendingOrderDetailView : ContentView
    {
        public PendingOrderDetailView(mbOrder mbOrder)
        {
            InitializeComponent();
            // With a null order the card stays empty and gets no product rows.
            if (mbOrder != null)
            {
                FillCard(mbOrder, lblSiparisNo, lblOdemeTutari, lblSiparisTarihi, lblFirma, lblOdemeTuru, btnSendCancelOrder);
                foreach (var item in mbOrder.Urunler)
                {
                    xHistoryDetail.Children.Add(new PendingOrderDetailSubView(item));
                }
            }
        }

        /// <summary>
        /// Also used as a helper by other views. The amount uses the current culture's "n2" format,
        /// so 1234.5 becomes "1,234.50" in en-US or "1.234,50" in tr-TR.
        /// </summary>
        internal static void FillCard(mbOrder order, Label no, Label tutar, Label tarih, Label firma, Label tur, Button iptal)
        {
            no.Text = order.SiparisNo;
            tutar.Text = "₺ " + order.SiparisToplamTutar.ToString("n2");
            tarih.Text = order.SiparisTarihi.ToString("dd.MM.yyyy HH:mm");
            firma.Text = order.FirmaAd;
            tur.Text = order.OdemeTuru;
            // Stores the order on the button so the click handler can read it back from the
            // sender.
            iptal.CommandParameter = order;
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            xHistoryDetail.IsVisible = !xHistoryDetail.IsVisible;
        }

        private async void BtnSendCancelOrderEvent(object sender, EventArgs e)
        {
            MessagingCenter.Send(this, "IsCancelOrder", true);
            // Subscribing after Send still catches the reply, because the page's IsConfirm stops
            // at its awaited alert before it sends "CancelOrder".
            MessagingCenter.Subscribe<PendingOrderPage, bool>(this, "CancelOrder", async (page, val) =>
            {
                // Unsubscribing first lets each subscription handle only one answer.
                MessagingCenter.Unsubscribe<PendingOrderPage, bool>(this, "CancelOrder");
                if (val)
                {
                    Button b = (Button)sender;
                    mbOrder order = (mbOrder)b.CommandParameter;
                    mbActionResult mba = await App._ServiceManager.SendOrderCancel(order);
                    if (mba.result_BOOL && mba.result_OBJECT != null)
                    {
                        // Depends on the XAML layout: the button's parent must be a StackLayout
                        // and its fourth ancestor must be a Frame, or these casts throw.
                        StackLayout sp_cancel_order = (StackLayout)b.Parent;
                        sp_cancel_order.Children.RemoveAt(0);
                        var FrameChild = (Frame)sp_cancel_order.Parent.Parent.Parent.Parent;
                        FrameChild.BackgroundColor = Color.FromHex("#fff5cc");
                        XFToast.LongMessage(ApplicationResource.lang_siparis_iptali_talebi_alindi);
                    }
                    else
                    {
                        XFToast.LongMessage(mba.result_STR);
                    }
                }
            });

        }
    }
}
