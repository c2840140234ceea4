/*
 * Shows a popup with favorite firms near a given position. The constructor stretches the content
 * to the screen height and starts an unawaited load that fills the list from the service. Tapping
 * a firm makes it App.DefaultFirma, replaces the main page with a HomePage for that firm, and then
 * pops the popup.
 */
using Newtonsoft.Json;
using Plugin.Connectivity;
using Plugin.Geolocator.Abstractions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System.Collections.Generic;
using Zalvaren.Dratalio.Mobile.App.HelperPlugin;
using Zalvaren.Dratalio.Mobile.App.Language;
using Zalvaren.Dratalio.Mobile.App.Models;
using Xamarin.Forms;

namespace Zalvaren.Dratalio.Mobile.App.Views.PopupPage
{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class FavoriteFirmList : Rg.Plugins.Popup.Pages.PopupPage
    {
        public FavoriteFirmList(Position _position)
        {
            InitializeComponent();
            slMainContent.HeightRequest = App.ScreenSize.ScreenHeight;
            GetLocation(_position);
        }

        /// <summary>
        /// This is async void, so the constructor does not wait for it; the list stays empty until
        /// the call returns.
        /// </summary>
        async void GetLocation(Position _position)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                // Searches around the passed position (App.DefaultPosition while the caller has no
                // fix yet), with fixed arguments "0.5" and "0". The coordinates are formatted with
                // the current culture's ToString; the service manager turns a decimal comma into a dot.
                var position = _position ?? App.DefaultPosition;
                mbActionResult _mbActionResult = await App._ServiceManager.GetListFavoriteCompanyWithUser(position.Latitude.ToString(),
                                                                                                           position.Longitude.ToString(), "0.5", "0");
                // A failed call or a null result leaves the list empty and shows no message.
                if (_mbActionResult.result_BOOL && _mbActionResult.result_OBJECT != null)
                {
                    lvFirmList.ItemsSource = JsonConvert.DeserializeObject<List<mbFirma>>(_mbActionResult.result_OBJECT.ToString());
                }
            }
            else
            {
                XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
            }
        }

        async void BtnClosePopup_Clicked(System.Object sender, System.EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync(true);
        }

        void Tapped_Firm(System.Object sender, System.EventArgs e)
        {
            // The tap gesture's parameter carries the bound mbFirma, so no lookup in the list is
            // needed.
            mbFirma SelectedItem = (mbFirma)((Xamarin.Forms.TappedEventArgs)e).Parameter;
            App.DefaultFirma = SelectedItem;
            App.Current.MainPage = new HomePage(SelectedItem);

            // The pop happens only while a popup remains on the stack, after the main page has
            // already been replaced.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
                PopupNavigation.Instance.PopAsync(true);
        }
    }
}
