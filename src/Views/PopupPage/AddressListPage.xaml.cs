/*
 * Shows a popup that lists geocoded addresses, keeping only those that have an admin area,
 * sub-admin area and thoroughfare. The popup closes only through its close button, which pops it
 * off the popup navigation stack.
 */
using Plugin.Geolocator.Abstractions;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using Zalvaren.Dratalio.Mobile.App.Language;
using System.Linq;
using Xamarin.Forms.Xaml;

namespace Zalvaren.Dratalio.Mobile.App.Views.PopupPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddressListPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        public AddressListPage(IEnumerable<Address> listAddress)
        {
            InitializeComponent();

            // An address lacking any of these three parts is dropped; if none qualify, the list
            // shows empty.
            IEnumerable<Address> queryResult = listAddress.Where(x => x.AdminArea != null && x.SubAdminArea != null && x.Thoroughfare != null);
            // Materializing once keeps the list view from re-running the deferred filter.
            List<Address> addresses = queryResult.ToList();


            this.slMainContent.Margin = new Xamarin.Forms.Thickness(15, 15, 15, 15);
            this.lvAddressList.ItemsSource = addresses;

        }

        private async void GoAddAressPage_Tapped(object sender, EventArgs e)
        {

        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the popup stays open.
            return true;
        }

        private async void BtnClosePopup_Clicked(Object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync(true);
        }
    }
}
