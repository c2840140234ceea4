/*
 * Code-behind for a page that enables the iOS safe area, announces itself over MessagingCenter,
 * binds a view model built from the page, and overrides the back button.
 */
using Rg.Plugins.Popup.Services;
using System.Linq;
using Zalvaren.Dratalio.Mobile.App.Enums;
using Zalvaren.Dratalio.Mobile.App.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace Zalvaren.Dratalio.Mobile.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OpportunityPage : ContentPage
    {
        public OpportunityPage()
        {
            InitializeComponent();
            #region iOS için iPhone' larda üst kısımda saat simegesi olane çakışmayı önlemek amaçlı
            On<iOS>().SetUseSafeArea(true);

            #endregion
            // Subscribers to this message key receive the page instance and its Page enum value.
            MessagingCenter.Send(this, "ToolbarMenuStyle_OpportunityPage", Enums.Page.OpportunityPage);
            BindingContext = new OpportunityViewModel(this);
            App.IsBusy = false;
        }
        protected override bool OnBackButtonPressed()
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                // PopAsync is not awaited, so the main page swap below runs immediately.
                PopupNavigation.Instance.PopAsync(); //popup varsa kapat
            }
            Xamarin.Forms.Application.Current.MainPage = App.OldPageCP; // back button aktif değil.
            // Returning true suppresses the platform's default back navigation, even when a popup
            // was closed.
            return true;
        }
    }
}
