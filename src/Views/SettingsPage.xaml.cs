/*
 * Lets the user edit and save the server address in Settings.Server and then opens the login page
 * modally. The constructor closes the top popup and pre-fills the field when an address is already
 * stored. Back navigation restores App.OldPageCP as MainPage, so that page must have been
 * registered earlier, as QRCategoryPage does.
 */
using Rg.Plugins.Popup.Services;
using System;
using Zalvaren.Dratalio.Mobile.App.Helper;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Application = Xamarin.Forms.Application;
using Xamarin.Forms.Xaml;

namespace Zalvaren.Dratalio.Mobile.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsPage : ContentPage
    {
        public SettingsPage()
        {
            InitializeComponent();
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                // Only the top popup is closed, and the call is not awaited.
                PopupNavigation.Instance.PopAsync(true);
            }
            if (!string.IsNullOrEmpty(Settings.Server))
            {
                txtServer.Text = Settings.Server;
            }
        }

        async void BtnSettingSave_Clicked(object sender, EventArgs e)
        {
            xActivity.IsVisible = true;
            // The text is stored as typed, with no check for an empty or malformed address.
            Settings.Server = txtServer.Text;

            xActivity.IsVisible = false;
            await Navigation.PushModalAsync(new LoginPage());
        }

        protected override bool OnBackButtonPressed()
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync(true);
            }
            // Restores whichever page last registered itself, and returning true cancels the
            // default back handling.
            Application.Current.MainPage = App.OldPageCP;
            return true;
        }
    }
}
