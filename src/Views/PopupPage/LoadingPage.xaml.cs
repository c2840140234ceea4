using Xamarin.Forms.Xaml;

namespace Zalvaren.Dratalio.Mobile.App.Views.PopupPage
{
    /// <summary>
    /// Busy indicator pushed over a page while it loads; the page pops it when done.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadingPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        public LoadingPage()
        {
            InitializeComponent();
        }
    }
}
