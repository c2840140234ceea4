/*
 * Lists table orders as PendingOrderTableDetailView cards and returns to the previous screen on
 * back. The constructor closes any open popup, remembers whether it was opened from the basket,
 * subscribes to the cards' "IsCancelOrder" requests and starts loading if the device is online.
 * GetOrderHistory shows a loading popup while it fetches order headers, then builds one card per
 * order or shows the empty-list message.
 */
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Pages;
using System;
using System.Collections.Generic;
using Zalvaren.Dratalio.Mobile.App.Models;
using Zalvaren.Dratalio.Mobile.App.Views.PopupPage;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Application = Xamarin.Forms.Application;
using Zalvaren.Dratalio.Mobile.App.Helper;
using Zalvaren.Dratalio.Mobile.App.Language;

namespace Zalvaren.Dratalio.Mobile.App.Views
{
    public partial class PendingOrderTablePage : ContentPage
    {
        /// <summary>
        /// Chooses the back target: true goes to a new BasketQRPage, false to App.OldPageCP.
        /// </summary>
        public bool IsComeBasket { get; set; }
        public PendingOrderTablePage(bool _IsComeBasket)
        {
            InitializeComponent();

            On<iOS>().SetUseSafeArea(true);

            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                // Not awaited, since a constructor cannot await; the page builds while the popup
                // closes.
                PopupNavigation.Instance.PopAsync(true);
            }

            IsComeBasket = _IsComeBasket;

            MessagingCenter.Subscribe<PendingOrderTableDetailView, bool>(this, "IsCancelOrder", (page, val) =>
            {
                if (val == true)
                {
                    IsConfirm();
                }
            });

            if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                // async void, so the constructor returns before the orders arrive; the loading
                // popup covers the wait.
                GetOrderHistory();
            }
            else
            {
                HelperPlugin.XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
            }
        }

        public async void IsConfirm()
        {
            bool answer = await DisplayAlert(ApplicationResource.lang_uyari, ApplicationResource.lang_siparis_iptal_confirm, ApplicationResource.lang_evet, ApplicationResource.lang_hayir);
            // Sent for yes and for no, so the waiting card unsubscribes in both cases.
            MessagingCenter.Send(this, "CancelOrder", answer);
        }
        protected async void GetOrderHistory()
        {
            await PopupNavigation.Instance.PushAsync(new Views.PopupPage.LoadingPage());

            mbActionResult result = await App._ServiceManager.GetTableOrderHeader(Settings.LanguageCode);

            if (result.result_BOOL && result.result_OBJECT != null)
            {
                var data = JsonConvert.DeserializeObject<List<mbOrder>>(result.result_OBJECT.ToString());

                if (data.Count > 0)
                {
                    slEmptylistMessage.IsVisible = false;
                    // Clearing first keeps a repeated load from duplicating cards.
                    xPendingOrder.Children.Clear();

                    foreach (var order in data)
                    {
                        xPendingOrder.Children.Add(new PendingOrderTableDetailView(order));
                    }
                }
                else
                {
                    slEmptylistMessage.IsVisible = true;
                }
            }
            else
            {
                // A failed request shows the same empty-list message as an empty result.
                slEmptylistMessage.IsVisible = true;
            }

            // Closes the loading popup pushed at the start; no branch returns before this line.
            await PopupNavigation.Instance.PopAsync(true);
        }

        protected override bool OnBackButtonPressed()
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync(true);
            }

            if (IsComeBasket == true)
            {
                Application.Current.MainPage = new BasketQRPage();
            }
            else
            {
                Application.Current.MainPage = App.OldPageCP;
            }
            // Returning true consumes the hardware back press so default navigation does not also
            // run after MainPage is replaced.
            return true;
        }
        private async void BtnBack_Clicked(object sender, EventArgs e)
        {
            // The image grows to 1.2 over 200 ms before navigating and shrinks back afterwards.
            await btnBackImage.ScaleTo(1.2, 200, Easing.Linear);

            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                await PopupNavigation.Instance.PopAsync(true);
            }

            if (IsComeBasket == true)
            {
                Application.Current.MainPage = new BasketQRPage();
            }
            else
            {
                Application.Current.MainPage = App.OldPageCP;
            }

            await btnBackImage.ScaleTo(1, 200, Easing.Linear);
        }
    }
}
