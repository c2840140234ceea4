using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Zalvaren.Dratalio.Mobile.App.ViewModels;
using Rg.Plugins.Popup.Services;
using System.Linq;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Application = Xamarin.Forms.Application;

namespace Zalvaren.Dratalio.Mobile.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Announcement : ContentPage
    {
        ContentPage _oldPage;

        public Announcement()
        {
            InitializeComponent();
            _oldPage = App.OldPageCP;
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<iOS>(), true);

            BindingContext = new AnnouncementViewModel(this);
        }

        protected override bool OnBackButtonPressed()
        {
            // Back replaces the whole main page with the page that opened this one (App.OldPageCP
            // at that time) instead of popping a navigation stack.
            Application.Current.MainPage = _oldPage;
            // Returning true stops the platform's default back handling.
            return true;
        }
    }
}
