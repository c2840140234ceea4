/*
 * Shows the user's canceled orders as a stack of CanceledOrderDetailView cards. The constructor
 * closes any open popup and, when a connection is reported, starts GetOrderCanceled without
 * waiting for it; otherwise it only shows a toast. GetOrderCanceled wraps the service call in a
 * loading popup, turns the returned JSON into mbOrder objects and either rebuilds xPendingOrder or
 * shows slEmptylistMessage. Both the hardware back button and BtnBack leave by replacing
 * Application.Current.MainPage with App.OldPageCP.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Application = Xamarin.Forms.Application;

using Zalvaren.Dratalio.Mobile.App.Models;

using Rg.Plugins.Popup.Services;

using Zalvaren.Dratalio.Mobile.App.Language;
using Zalvaren.Dratalio.Mobile.App.Helper;
using Plugin.Connectivity;
using Newtonsoft.Json;
using Zalvaren.Dratalio.Mobile.App.HelperPlugin;

namespace Zalvaren.Dratalio.Mobile.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CanceledOrderPage : ContentPage
    {
        public CanceledOrderPage()
        {
            InitializeComponent();

            this.On<iOS>().SetUseSafeArea(true);

            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                // The pop is not awaited, so construction continues while the popup closes.
                PopupNavigation.Instance.PopAsync(true);
            }

            if (CrossConnectivity.Current.IsConnected)
            {
                // GetOrderCanceled is async void, so the constructor returns before the orders
                // arrive.
                GetOrderCanceled();
            }
            else
            {
                XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
            }
        }

        protected async void GetOrderCanceled()
        {
            // The loading popup pushed here is the one removed by the PopAsync at the end, which
            // pops whatever is on top of the popup stack at that moment.
            await PopupNavigation.Instance.PushAsync(new PopupPage.LoadingPage(), true);

            var result = await App._ServiceManager.GetCanceledOrder(Settings.LanguageCode);

            if (result.result_BOOL && result.result_OBJECT != null)
            {
                // Relies on result_OBJECT's ToString yielding JSON text for a list of mbOrder.
                var items = JsonConvert.DeserializeObject<List<mbOrder>>(result.result_OBJECT.ToString());

                if (items.Count > 0)
                {
                    slEmptylistMessage.IsVisible = false;

                    // Clearing first keeps a repeated load from stacking duplicate cards.
                    xPendingOrder.Children.Clear();

                    foreach (var item in items)
                    {
                        xPendingOrder.Children.Add(new CanceledOrderDetailView(item));
                    }
                }
                else
                {
                    slEmptylistMessage.IsVisible = true;
                }
            }
            else
            {
                // A failed call or a null payload shows the same empty-list message as an empty
                // list.
                slEmptylistMessage.IsVisible = true;
            }

            await PopupNavigation.Instance.PopAsync(true);
        }

        protected override bool OnBackButtonPressed()
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync(true);
            }

            Application.Current.MainPage = App.OldPageCP;

            // Returning true marks the back press as handled, so the swap to App.OldPageCP
            // replaces the default navigation.
            return true;
        }

        async void BtnBack_Clicked(System.Object sender, System.EventArgs e)
        {
            // The button grows to 1.2 over 200 ms before navigating and shrinks back afterwards,
            // by which time the page has already been replaced.
            await btnBackImage.ScaleTo(1.2, 200, Easing.Linear);

            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                await PopupNavigation.Instance.PopAsync(true);
            }

            Application.Current.MainPage = App.OldPageCP;

            await btnBackImage.ScaleTo(1, 200, Easing.Linear);
        }
    }
}
