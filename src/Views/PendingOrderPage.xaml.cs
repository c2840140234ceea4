/*
 * Lists the user's pending orders as PendingOrderDetailView cards and answers their cancel
 * requests. The constructor closes any open popup and subscribes to "IsCancelOrder" from the
 * cards. It loads orders only when a network connection is present. IsConfirm asks the user and
 * sends the answer back as "CancelOrder" to the waiting card. Both the hardware back button and
 * the on-screen back button leave by replacing MainPage.
 */
using Plugin.Connectivity;
using Rg.Plugins.Popup.Services;
using System;
using Zalvaren.Dratalio.Mobile.App.Helper;
using Zalvaren.Dratalio.Mobile.App.HelperPlugin;
using Zalvaren.Dratalio.Mobile.App.Language;
using Zalvaren.Dratalio.Mobile.App.Models;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace Zalvaren.Dratalio.Mobile.App.Views
{
    public partial class PendingOrderPage : ContentPage
    {
        /// <summary>
        /// Picks the back target: true returns to a new BasketPage, false returns to App.OldPageCP.
        /// </summary>
        public bool IsComeBasket { get; set; }
        public PendingOrderPage(bool _IsComeBasket)
        {
            InitializeComponent();
            this.On<iOS>().SetUseSafeArea(true);

            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync();
            }
            IsComeBasket = _IsComeBasket;
            // Any card may raise this. The confirm dialog is shown only when the flag is true.
            MessagingCenter.Subscribe<PendingOrderDetailView, bool>(this, "IsCancelOrder", (page, val) =>
            {
                if (val)
                    IsConfirm();
            });

            if (CrossConnectivity.Current.IsConnected)
            {
                GetOrderHistory();
            }
            else
            {
                XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
            }
        }

        /// <summary>
        /// The reply goes to every PendingOrderDetailView subscribed to "CancelOrder", which is
        /// normally only the card whose button was pressed.
        /// </summary>
        public async void IsConfirm()
        {
            var result = await DisplayAlert(ApplicationResource.lang_uyari, ApplicationResource.lang_siparis_iptal_confirm, ApplicationResource.lang_evet, ApplicationResource.lang_hayir);
            MessagingCenter.Send(this, "CancelOrder", result);
        }

        protected async void GetOrderHistory()
        {
            // The loading popup pushed here is popped at the end whether or not the call succeeds.
            await PopupNavigation.Instance.PushAsync(new Zalvaren.Dratalio.Mobile.App.Views.PopupPage.LoadingPage());
            mbActionResult mba = await App._ServiceManager.GetPendingOrder(Settings.LanguageCode);
            if (mba.result_BOOL && mba.result_OBJECT != null)
            {
                // The result object is turned into a string and parsed as a JSON array of orders.
                var datas = Newtonsoft.Json.JsonConvert.DeserializeObject<System.Collections.Generic.List<mbOrder>>(mba.result_OBJECT.ToString());
                if (datas.Count > 0)
                {
                    slEmptylistMessage.IsVisible = false;
                    // Clears old cards so that reloading does not add the same orders twice.
                    xPendingOrder.Children.Clear();
                    foreach (var d in datas)
                    {
                        xPendingOrder.Children.Add(new PendingOrderDetailView(d));
                    }
                }
                else
                {
                    slEmptylistMessage.IsVisible = true;
                }
            }
            else
            {
                // A failed call shows the same empty-list message as a call that returns no
                // orders.
                slEmptylistMessage.IsVisible = true;
            }
            await PopupNavigation.Instance.PopAsync();
        }

        /// <summary>
        /// Returning true stops the platform's default back navigation, because the page swaps
        /// MainPage itself.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync();
            }
            if (IsComeBasket)
                App.Current.MainPage = new BasketPage();
            else
                App.Current.MainPage = App.OldPageCP;
            return true;
        }

        private async void BtnBack_Clicked(object sender, EventArgs e)
        {
            // The icon grows before the page switches and shrinks back after.
            await btnBackImage.ScaleTo(1.2, 200, Easing.Linear);
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                await PopupNavigation.Instance.PopAsync();
            }
            if (IsComeBasket)
                App.Current.MainPage = new BasketPage();
            else
                App.Current.MainPage = App.OldPageCP;
            await btnBackImage.ScaleTo(1, 200, Easing.Linear);
        }
    }
}
