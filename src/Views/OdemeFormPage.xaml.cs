/*
 * Displays the HTML string FormData in the wvForm web view. Before that it closes the top popup
 * and sends "HideToplamTutar_OdemeFormPage" with false to MessagingCenter subscribers.
 */
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalvaren.Dratalio.Mobile.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OdemeFormPage : ContentPage
    {
        public OdemeFormPage(string FormData)
        {
            InitializeComponent();

            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync();
            }

            MessagingCenter.Send<OdemeFormPage, bool>(this, "HideToplamTutar_OdemeFormPage", false);

            wvForm.Source = new HtmlWebViewSource
            {
                Html = FormData
            };

            // The height is read from the MainPage that is current when the constructor runs.
            wvForm.HeightRequest = Application.Current.MainPage.Height;
        }
    }
}
