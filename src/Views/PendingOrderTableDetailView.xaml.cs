/*
 * Shows one table order as a card whose product rows load on the first tap and whose cancel button
 * asks the hosting page for confirmation. The constructor fills the labels and button through
 * PendingOrderDetailView.FillCard. Cancelling is a message exchange: the card sends
 * "IsCancelOrder", the page shows a yes/no dialog and replies with "CancelOrder", and on yes the
 * card sends the cancel request and restyles itself.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Zalvaren.Dratalio.Mobile.App.Helper;
using Zalvaren.Dratalio.Mobile.App.Language;
using Zalvaren.Dratalio.Mobile.App.Models;
using Zalvaren.Dratalio.Mobile.App.Views.PopupPage;
using Xamarin.Forms;

namespace Zalvaren.Dratalio.Mobile.App.Views
{
    public partial class PendingOrderTableDetailView : ContentView
    {
        /// <summary>
        /// Kept so the tap handler can request this order's products by its SiparisId.
        /// </summary>
        mbOrder _mbOrder;
        /// <summary>
        /// Number of product rows loaded; it stays 0 after an empty or failed reply, so the next
        /// tap while hidden asks the service again.
        /// </summary>
        public int countProduct { get; set; }

        public PendingOrderTableDetailView(mbOrder mbOrder)
        {
            InitializeComponent();
            _mbOrder = mbOrder;
            if (mbOrder != null)
            {
                PendingOrderDetailView.FillCard(mbOrder, lblSiparisNo, lblOdemeTutari, lblSiparisTarihi, lblFirma, lblOdemeTuru, btnSendCancelOrder);
            }
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Once rows exist, taps only flip visibility and send no request.
            if (countProduct != 0)
            {
                xHistoryDetail.IsVisible = !xHistoryDetail.IsVisible;
            }
            else if (xHistoryDetail.IsVisible == false)
            {
                // Only reached while the list is hidden and nothing has been loaded; a second tap
                // before the first reply also gets here, so the rows are cleared before adding.
                mbActionResult result = await App._ServiceManager.GetTableOrderProducts(_mbOrder.SiparisId, Settings.LanguageCode);

                if (result.result_BOOL && result.result_OBJECT != null)
                {
                    var data = JsonConvert.DeserializeObject<List<mbFasterOrderDetail>>(result.result_OBJECT.ToString());

                    if (data.Count > 0)
                    {
                        countProduct = data.Count;
                        xHistoryDetail.Children.Clear();
                        foreach (var item in data)
                        {
                            xHistoryDetail.Children.Add(new PendingOrderTableDetailSubView(item));
                        }

                        xHistoryDetail.IsVisible = true;
                    }
                    else
                    {
                        xHistoryDetail.IsVisible = false;
                    }
                }
            }
            else
            {
                // Visible with nothing loaded: the tap just hides the area.
                xHistoryDetail.IsVisible = false;
            }
        }
        private async void BtnSendCancelOrderEvent(object sender, EventArgs e)
        {
            MessagingCenter.Send(this, "IsCancelOrder", true);

            // Subscribing after sending still works because the page answers only after the
            // awaited dialog closes. Either table orders page (PendingOrderTablePage or the QR
            // PendingOrderTableSfmPage) answers.
            Action<Page, bool> onCancelOrder = async (page, val) =>
            {
                // Both subscriptions are dropped on the first reply, yes or no, so this card
                // reacts to one answer only and a later cancel on another card does not reach it.
                MessagingCenter.Unsubscribe<PendingOrderTablePage, bool>(this, "CancelOrder");
                MessagingCenter.Unsubscribe<PendingOrderTableSfmPage, bool>(this, "CancelOrder");

                if (val == true)
                {
                    // The order to cancel comes from the button's CommandParameter, not from
                    // _mbOrder.
                    Button button = (Button)sender;

                    mbOrder mbOrder = (mbOrder)button.CommandParameter;

                    mbActionResult result = await App._ServiceManager.SendOrderCancel(mbOrder);

                    if (result.result_BOOL && result.result_OBJECT != null)
                    {
                        // The casts assume the button sits in a StackLayout and that its fourth
                        // ancestor is the card's Frame; changing the XAML nesting makes them throw
                        // InvalidCastException.
                        StackLayout stcakLayout = (StackLayout)button.Parent;
                        stcakLayout.Children.RemoveAt(0);
                        ((Frame)stcakLayout.Parent.Parent.Parent.Parent).BackgroundColor = Color.FromHex("#fff5cc");
                        HelperPlugin.XFToast.LongMessage(ApplicationResource.lang_siparis_iptali_talebi_alindi);
                    }
                    else
                    {
                        // On failure the service's own message is shown and the card is left
                        // unchanged.
                        HelperPlugin.XFToast.LongMessage(result.result_STR);
                    }
                }
            };
            MessagingCenter.Subscribe<PendingOrderTablePage, bool>(this, "CancelOrder", onCancelOrder);
            MessagingCenter.Subscribe<PendingOrderTableSfmPage, bool>(this, "CancelOrder", onCancelOrder);


        }
    }
}
