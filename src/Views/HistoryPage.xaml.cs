/*
 * Shows the order history page. A picker offers four period entries. At construction and on each
 * picker change, if the device is online, the page fetches orders for the chosen entry's Number
 * and rebuilds xHistory with one HistoryDetailView per order, or shows slEmptylistMessage when
 * there are none. A loading popup covers each fetch. Both the hardware back button and the back
 * image close the top popup and make App.OldPageCP the main page again.
 */
using Newtonsoft.Json;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using Zalvaren.Dratalio.Mobile.App.HelperPlugin;
using Zalvaren.Dratalio.Mobile.App.Language;
using Zalvaren.Dratalio.Mobile.App.Models;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Application = Xamarin.Forms.Application;
using Xamarin.Forms.Xaml;

namespace Zalvaren.Dratalio.Mobile.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HistoryPage : ContentPage
    {
        public HistoryPage()
        {
            InitializeComponent();

            // Keeps content out of the iOS notch and home-indicator areas.
            On<iOS>().SetUseSafeArea(true);

            pickerHistory.ItemsSource = ListFilterHistoryOrder();

            if (CrossConnectivity.Current.IsConnected)
            {
                // Loads with 1 before the user picks anything; 1 is the Number of the first picker
                // entry.
                ListOrderHistoryView(1);
            }
            else
            {
                XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
            }
        }

        /// <summary>
        /// Because this is async void, callers return right away. Failures end up in the catch and
        /// do not reach the caller. filter goes to GetOrderHistory unchanged, together with the
        /// current language code.
        /// </summary>
        async void ListOrderHistoryView(int filter)
        {
            var loading = new PopupPage.LoadingPage();
            try
            {
                // The loading overlay stays until the pop in finally, which every path through the
                // fetch reaches.
                await PopupNavigation.Instance.PushAsync(loading);

                mbActionResult _result = await App._ServiceManager.GetOrderHistory(filter, Helper.Settings.LanguageCode);
                // Cleared on each load, so a new filter's results replace the old ones and a period
                // without orders shows only the empty message.
                xHistory.Children.Clear();

                if (_result.result_BOOL)
                {
                    if (_result.result_OBJECT != null)
                    {
                        // The payload is turned back into text and then parsed as a JSON array of
                        // orders.
                        List<mbOrder> Orders = JsonConvert.DeserializeObject<List<mbOrder>>(_result.result_OBJECT.ToString());

                        if (Orders.Count > 0)
                        {
                            slEmptylistMessage.IsVisible = false;
                            foreach (mbOrder order in Orders)
                            {
                                // Each order gets its own collapsible card. Its product rows are
                                // built inside HistoryDetailView.
                                xHistory.Children.Add(new HistoryDetailView(order));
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
                else
                {
                    slEmptylistMessage.IsVisible = true;
                }
            }
            catch (Exception)
            {
                // A request that fails or a reply that can't be read shows the empty-list message too.
                xHistory.Children.Clear();
                slEmptylistMessage.IsVisible = true;
            }
            finally
            {
                // Back may have closed the overlay while the fetch ran.
                if (PopupNavigation.Instance.PopupStack.Contains(loading))
                {
                    await PopupNavigation.Instance.PopAsync(true);
                }
            }
        }

        private void PickerHistory_SelectedIndexChanged(object sender, EventArgs e)
        {
            
            if (CrossConnectivity.Current.IsConnected)
            {
                var item = (mbFilterHistoryOrder)((Xamarin.Forms.Picker)sender).SelectedItem;
                // A Number of -1 skips the fetch. None of the entries from ListFilterHistoryOrder
                // uses -1.
                if (item.Number != -1)
                {
                    ListOrderHistoryView(item.Number);
                }
            }
            else
            {
                XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
            }

        }

        /// <summary>
        /// Returning true stops the platform's default back handling. The popup pop is not awaited,
        /// so the page swap happens without waiting for it.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if(PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync(true);
            }

            Application.Current.MainPage = App.OldPageCP;
            return true;
        }
        async void BtnBack_Clicked(object sender, EventArgs e)
        {
            // The button grows to 1.2 over 200 ms before navigating and shrinks back afterwards.
            await btnBackImage.ScaleTo(1.2, 200, Easing.Linear);
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                await PopupNavigation.Instance.PopAsync(true);
            }
            Application.Current.MainPage = App.OldPageCP;
            await btnBackImage.ScaleTo(1, 200, Easing.Linear);
        }
        /// <summary>
        /// The Number values 1, 3, 6 and 12 are the filters sent to the service. Each entry's label
        /// comes from the current language's resources.
        /// </summary>
        public List<mbFilterHistoryOrder> ListFilterHistoryOrder()
        {
            return new List<mbFilterHistoryOrder>()
            {
                new mbFilterHistoryOrder(){ Number = 1, Filter = ApplicationResource.lang_son_bir_ay },
                new mbFilterHistoryOrder(){ Number = 3, Filter = ApplicationResource.lang_son_uc_ay },
                new mbFilterHistoryOrder(){ Number = 6, Filter = ApplicationResource.lang_son_alti_ay },
                new mbFilterHistoryOrder(){ Number = 12, Filter = ApplicationResource.lang_son_bir_yil }
            };
        }
    }
}
