/*
 * Popup that takes a user name and asks the app's service manager to send a password-reset SMS,
 * limited by a stored attempt count. It closes through the close button or after a request's
 * result is shown.
 */
using Rg.Plugins.Popup.Services;
using System;
using Zalvaren.Dratalio.Mobile.App.HelperPlugin;
using Zalvaren.Dratalio.Mobile.App.Language;
using Plugin.Connectivity;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalvaren.Dratalio.Mobile.App.Views.PopupPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForgotPasswordSMS : Rg.Plugins.Popup.Pages.PopupPage
    {
        public ForgotPasswordSMS()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returning true swallows the hardware back button, so the popup stays open until a button
        /// closes it.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        private async void BtnClosePopup_Clicked(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync(true);
        }

        /// <summary>
        /// Checks run in order: connectivity, then a non-empty user name, then remaining attempts;
        /// at zero attempts the tap ends with no alert.
        /// </summary>
        private async void BtnSmsConfirm_Clicked(object sender, EventArgs e)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                if (!string.IsNullOrEmpty(txtUserName.Text))
                {
                    if (Helper.Settings.ForgetPasswordControlCount > 0)
                    {
                        // The count drops before the service call, so a second tap while it runs
                        // sees the lower count; at zero no request is sent.
                        Helper.Settings.ForgetPasswordControlCount -= 1;
                        var result = await App._ServiceManager.SendSmsForForgetPassword(txtUserName.Text);
                        // The popup is popped only after the user dismisses this alert.
                        await DisplayAlert(ApplicationResource.lang_uyari, result.result_STR, "OK");
                        await PopupNavigation.Instance.PopAsync(true);
                    }
                }
                else
                    await DisplayAlert(ApplicationResource.lang_uyari, ApplicationResource.lang_lutfen_kullanici_adınızı_girin, "OK");
            }
            else
                XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
        }
    }
}
