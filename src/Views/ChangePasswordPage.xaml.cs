/*
 * Lets the signed-in user change their password. The button handler checks for a connection,
 * compares the current-password entry with Settings.UserPassword, checks that both new-password
 * entries match, and only then calls GetChangePassword on the service manager. A successful call
 * stores the new password in Settings and shows the server's message; either local mismatch shows
 * its own alert and no call is made. Back handling matches the other pages, swapping
 * Application.Current.MainPage to App.OldPageCP.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Application = Xamarin.Forms.Application;

using Zalvaren.Dratalio.Mobile.App.Models;

using Rg.Plugins.Popup.Services;

using Zalvaren.Dratalio.Mobile.App.Language;
using Zalvaren.Dratalio.Mobile.App.Helper;
using Plugin.Connectivity;
using Zalvaren.Dratalio.Mobile.App.HelperPlugin;

namespace Zalvaren.Dratalio.Mobile.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePasswordPage : ContentPage
    {
        public ChangePasswordPage()
        {
            InitializeComponent();

            this.On<iOS>().SetUseSafeArea(true);

            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                // Not awaited, so the constructor finishes while the popup closes.
                PopupNavigation.Instance.PopAsync(true);
            }
        }

        async void BtnChangePassword_Clicked(System.Object sender, System.EventArgs e)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                // The current password is checked locally against the stored value before any
                // request is sent.
                if (entryPassword.Text == Settings.UserPassword)
                {
                    if (entryNewPassword.Text == entryNewPassword2.Text)
                    {
                        // The typed current password and the new one are sent with the language
                        // code.
                        var result = await App._ServiceManager.GetChangePassword(entryPassword.Text, entryNewPassword.Text, Settings.LanguageCode);

                        // A false result_BOOL falls through with no alert and leaves Settings
                        // unchanged.
                        if (result.result_BOOL)
                        {
                            // Storing the new value means the next local check compares against
                            // it.
                            Settings.UserPassword = entryNewPassword.Text;
                            // The alert text is the server's result_STR.
                            await this.DisplayAlert(ApplicationResource.lang_bilgilendirme, result.result_STR, "OK");
                        }
                    }
                    else
                    {
                        await this.DisplayAlert(ApplicationResource.lang_bilgilendirme, ApplicationResource.lang_sifreler_uyusmuyor, "OK");
                    }
                }
                else
                { 
                    await this.DisplayAlert(ApplicationResource.lang_bilgilendirme, ApplicationResource.lang_mevcut_sifrenizi_yanlis_girdiniz, "OK");
                }
            }
            else
            {
                // Without a connection, no validation runs and only a toast is shown.
                XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
                        
            }
        }

        protected override bool OnBackButtonPressed()
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync(true);
            }

            Application.Current.MainPage = App.OldPageCP;

            // Returning true stops the default back navigation after the page swap.
            return true;
        }

        async void BtnBack_Clicked(System.Object sender, System.EventArgs e)
        {
            await btnBackImage.ScaleTo(1.2, 200, Easing.Linear);

            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                await PopupNavigation.Instance.PopAsync(true);
            }

            Application.Current.MainPage = App.OldPageCP;

            // The shrink animation runs after MainPage has already been replaced.
            await btnBackImage.ScaleTo(1, 200, Easing.Linear);
        }
    }
}
