using Rg.Plugins.Popup.Services;
using Zalvaren.Dratalio.Mobile.App.Models;
using Zalvaren.Dratalio.Mobile.App.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalvaren.Dratalio.Mobile.App.Views
{
    /// <summary>
    /// One announcement: its image, title and text, with the firm header of AnnouncementDetayViewModel.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AnnouncementDetail : ContentPage
    {
        public AnnouncementDetail(mbFasterAnnouncement mb)
        {
            InitializeComponent();
            BindingContext = new AnnouncementDetayViewModel(mb);
        }

        protected override bool OnBackButtonPressed()
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync();
            }

            // Callers set App.OldPageCP before opening this page; back returns there, as the
            // header's back button (CommandBackButton) does.
            Application.Current.MainPage = App.OldPageCP;
            return true;
        }
    }
}
