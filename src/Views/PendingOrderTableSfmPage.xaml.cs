/*
 * Shows the pending orders for the current table as a stack of order cards and handles leaving the
 * page. The constructor closes any open popup, subscribes to cancel requests from
 * PendingOrderTableDetailView and loads the list only when the device reports a connection,
 * otherwise showing a toast. GetOrderHistory fetches the order headers, parses the reply's object
 * text and rebuilds the card stack, or shows the empty notice. A cancel request reaches IsConfirm,
 * which asks the user and sends the answer back under a different message name. The hardware back
 * button and the image button both go to a new BasketQRPage or the stored earlier page, depending
 * on IsComeBasket.
 */
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using Zalvaren.Dratalio.Mobile.App.HelperPlugin;
using Zalvaren.Dratalio.Mobile.App.Helper;
using Zalvaren.Dratalio.Mobile.App.Language;
using Zalvaren.Dratalio.Mobile.App.Models;
using Zalvaren.Dratalio.Mobile.App.Views.PopupPage;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Application = Xamarin.Forms.Application;
using Xamarin.Forms.Xaml;

namespace Zalvaren.Dratalio.Mobile.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PendingOrderTableSfmPage : ContentPage
    {
        /// <summary>
        /// Set once by the constructor. It picks the back target: true builds a new BasketQRPage,
        /// and false restores App.OldPageCP.
        /// </summary>
        public bool IsComeBasket
        {
            get;
            set;
        }
        #region Constructor / Init
        public PendingOrderTableSfmPage(bool _IsComeBasket)
        {
            InitializeComponent();

            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);

            lblMasaNo.Text = "Masa No: " + App.MasaNo;

            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                // Not awaited, so the page keeps building while the popup left over from the
                // previous page closes.
                PopupNavigation.Instance.PopAsync(true);
            }

            IsComeBasket = _IsComeBasket;

            // Only a true payload from PendingOrderTableDetailView triggers the prompt; the
            // subscription is keyed to this instance and nothing here unsubscribes, so each new
            // page adds its own handler.
            MessagingCenter.Subscribe<PendingOrderTableDetailView, bool>(this, "IsCancelOrder", (page, val) =>
            {
                if (val == true)
                {
                    IsConfirm();
                }
            });

            if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                GetOrderHistory();
            else
            {
                XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
            }

            // GetOrderHistory is async void, so this line runs as soon as that method reaches its
            // first await, not after the list has loaded.
            App.IsBusy = false;
        }

        public async void IsConfirm()
        {
            var answer = await DisplayAlert(ApplicationResource.lang_uyari, ApplicationResource.lang_siparis_iptal_confirm, ApplicationResource.lang_evet, ApplicationResource.lang_hayir);
            // Sent for both answers so the asking card always gets its reply and unsubscribes.
            MessagingCenter.Send<PendingOrderTableSfmPage, bool>(this, "CancelOrder", answer);
        }
        #endregion

        #region GetOrderHistory
        protected async void GetOrderHistory()
        {
            // The final PopAsync closes this loading popup on every path, unless back has already
            // closed it.
            var loading = new LoadingPage();
            await PopupNavigation.Instance.PushAsync(loading);
            try
            {
                mbActionResult result = await App._ServiceManager.GetTableOrderHeader(Settings.LanguageCode);
                if (result.result_BOOL && result.result_OBJECT != null)
                {
                    // The reply object's text is parsed as a JSON array of mbOrder.
                    List<mbOrder> _Response = Newtonsoft.Json.JsonConvert.DeserializeObject<List<mbOrder>>(result.result_OBJECT.ToString());
                    if (_Response.Count > 0)
                    {
                        slEmptylistMessage.IsVisible = false;
                        // Clearing first keeps a reload from adding the same cards twice.
                        xPendingOrder.Children.Clear();
                        foreach (mbOrder orderDetailItem in _Response)
                        {
                            xPendingOrder.Children.Add(new PendingOrderTableDetailView(orderDetailItem));
                        }
                    }
                    else
                    {
                        slEmptylistMessage.IsVisible = true;
                    }
                }
                else
                {
                    slEmptylistMessage.IsVisible = true;
                }
            }
            catch (Exception)
            {
                // A request that fails or a reply that can't be read shows the empty notice too.
                slEmptylistMessage.IsVisible = true;
            }
            if (PopupNavigation.Instance.PopupStack.Contains(loading))
            {
                await PopupNavigation.Instance.PopAsync(true);
            }
        }
        #endregion

        #region Back 

        protected override bool OnBackButtonPressed()
        {
            // Closes only the top popup, such as the loading popup while the list is still
            // loading. It is not awaited because this override must return its bool synchronously.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync(true);
            }
            if (IsComeBasket)
            {
                Application.Current.MainPage = new BasketQRPage();
            }
            else
            {
                Application.Current.MainPage = App.OldPageCP;
            }
            // Returning true stops the platform's default back handling, so replacing MainPage
            // above is the only navigation that happens.
            return true;
        }

        private async void BtnBack_Clicked(object sender, EventArgs e)
        {
            // The image grows to 1.2 over 200 ms before navigating, and it shrinks back only after
            // MainPage has already been replaced.
            await btnBackImage.ScaleTo(1.2, 200, Easing.Linear);
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                await PopupNavigation.Instance.PopAsync(true);
            }
            // Uses the same target choice as the hardware back button.
            if (IsComeBasket)
            {
                Application.Current.MainPage = new BasketQRPage();
            }
            else
            {
                Application.Current.MainPage = App.OldPageCP;
            }
            await btnBackImage.ScaleTo(1, 200, Easing.Linear);
        }

        #endregion
    }
}
