/*
 * Confirms a new-user sign-up with an SMS code. The constructor packs the given user name,
 * password, phone, country code and code into an mbFasterUser. The confirm button replaces Code
 * with the typed number and sends the user to AddShortNewUser. On success it stores the returned
 * ID, sets App.User and the Settings credentials, then calls GetLoginStatus; if that passes, the
 * popup closes and NewUserAllInfo opens, otherwise the user and stored credentials are reset and
 * an alert is shown. The back button does nothing, so the popup closes only through the close
 * button or success.
 */
using Plugin.Connectivity;
using Rg.Plugins.Popup.Pages;
using System;
using Zalvaren.Dratalio.Mobile.App.Helper;
using Zalvaren.Dratalio.Mobile.App.HelperPlugin;
using Zalvaren.Dratalio.Mobile.App.Language;
using Zalvaren.Dratalio.Mobile.App.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalvaren.Dratalio.Mobile.App.Views.PopupPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SmsConfirmPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Holds the sign-up data between construction and confirmation; each attempt changes it in
        /// place (Code, then ID).
        /// </summary>
        mbFasterUser user;
        public SmsConfirmPopup(string userName, string password, string gsmNo, int smsCode, string ulkeKodu)
        {
            InitializeComponent();
            user = new mbFasterUser()
            {
                KullaniciAdi = userName,
                KullaniciSifre = password,
                Code = smsCode,
                Telefon = gsmNo,
                UlkeKodu = ulkeKodu
            };
        }
        protected override bool OnBackButtonPressed()
        {
            // Always consumes the hardware back press, so the popup can't be dismissed that way.
            return true;
        }


        private async void BtnClosePopup_Clicked(object sender, EventArgs e)
        {
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
        }

        private async void BtnSmsConfirm_Clicked(object sender, EventArgs e)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                if (!string.IsNullOrEmpty(txtSmsKodu.Text))
                {
                    // Non-numeric text such as "12a4" gets the same alert as empty text.
                    if (int.TryParse(txtSmsKodu.Text, out int girilenKod))
                    {
                        // The server checks the code typed here against the one it sent by SMS.
                        user.Code = girilenKod;
                        var result = await App._ServiceManager.AddShortNewUser(user);
                        // All three are required: the success flag, a non-null object and a
                        // positive result_INT, which becomes the user's ID.
                        if (result.result_BOOL && result.result_OBJECT != null && result.result_INT > 0)
                        {
                            user.ID = result.result_INT;
                            App.User = user;
                            // The credentials are written to Settings before the login check; if
                            // the check fails, the name and password are blanked.
                            Settings.IsAuthenticated = true;
                            Settings.UserName = user.KullaniciAdi;
                            Settings.UserPassword = user.KullaniciSifre;

                            // Logs in with the same name and password just registered; only a true
                            // result leads on to NewUserAllInfo.
                            if (await App._ServiceManager.GetLoginStatus(user.KullaniciAdi, user.KullaniciSifre))
                            {
                                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                                Xamarin.Forms.Application.Current.MainPage = new NewUserAllInfo(user);
                            }
                            else
                            {
                                // A fresh empty mbFasterUser replaces App.User.
                                App.User = new mbFasterUser();
                                Settings.UserName = "";
                                Settings.UserPassword = "";
                                await DisplayAlert(ApplicationResource.lang_uyari, ApplicationResource.lang_hatali_kullanici, ApplicationResource.lang_tamam);
                            }
                        }
                        else
                        {
                            // The server's result_STR is the message, which also covers a success
                            // flag with an ID of zero or below.
                            await DisplayAlert(ApplicationResource.lang_uyari, result.result_STR, "OK");
                        }
                    }
                    else
                    {
                        await DisplayAlert(ApplicationResource.lang_uyari, ApplicationResource.lang_lutfen_sms_kodunuzu_girin, "OK");
                    }
                }
                else
                {
                    await DisplayAlert(ApplicationResource.lang_uyari, ApplicationResource.lang_lutfen_sms_kodunuzu_girin, "OK");
                }
            }
            else
            {
                // When offline only a toast appears and the service is not called.
                XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
            }
        }
    }
}
