/*
 * Completes a user created by NewUser: it shows that user's KullaniciAdi and Telefon and collects
 * Ad, Soyad and MailAdres. On submit the same user object is filled in and sent through
 * UpdateNewUserInfo. On success the user gets a OneSignal external id and MainCategoryPage becomes
 * MainPage. App.OldPageCP links the pages: it is set to this page before leaving, and both back
 * paths restore whatever page it holds.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Services;
using Newtonsoft.Json;
using Com.OneSignal;
using Zalvaren.Dratalio.Mobile.App.Language;
using Zalvaren.Dratalio.Mobile.App.Models;

namespace Zalvaren.Dratalio.Mobile.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewUserAllInfo : ContentPage
    {
        /// <summary>
        /// Set once in the constructor, then filled from the form before the update call.
        /// </summary>
        mbFasterUser user { get; set; }

        public NewUserAllInfo(mbFasterUser _user)
        {
            InitializeComponent();

            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<iOS>(), true);

            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync();
            }

            user = _user;

            txtUser.Text = user.KullaniciAdi;
            txtUserGSM.Text = user.Telefon;
        }

        private async void BtnUpdateUserInfo_Clicked(object sender, EventArgs e)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                try
                {
                    // Mail, name and surname are required; the fields the user already has supply
                    // the rest of the request.
                    if (!string.IsNullOrEmpty(txtUserMail.Text) && !string.IsNullOrEmpty(txtUserName.Text) && !string.IsNullOrEmpty(txtUserSurName.Text))
                    {
                        user.Ad = txtUserName.Text;
                        user.Soyad = txtUserSurName.Text;
                        // TCKimlikNo is always sent as an empty string.
                        user.TCKimlikNo = "";
                        user.MailAdres = txtUserMail.Text;

                        mbActionResult _result = await App._ServiceManager.UpdateNewUserInfo(user);
                        if (_result.result_BOOL && _result.result_OBJECT != null)
                        {
                            // Only users whose UlkeKodu is "TUR" get App.User replaced by the
                            // server reply; other users see a notice instead.
                            if (user.UlkeKodu.ToUpper() == "TUR")
                            {
                                App.User = JsonConvert.DeserializeObject<mbFasterUser>(_result.result_OBJECT.ToString());
                            }
                            else
                            {
                                await DisplayAlert(ApplicationResource.lang_uyari, ApplicationResource.lang_uyelik_kaydiniz_alindi, "OK");
                            }

                            // The id uses the local user's ID, not the ID in the parsed reply. For
                            // example, ID 42 and name "ali" give "42_ALI".
                            var user_id = user.ID.ToString() + "_" + user.KullaniciAdi.ToUpper();
                            OneSignal.Current.SetExternalUserId(user_id);

                            // Stored before MainPage changes so that code reading App.OldPageCP
                            // can return to this page.
                            App.OldPageCP = this;
                            Application.Current.MainPage = new MainCategoryPage();
                        }
                        else
                        {
                            await DisplayAlert(ApplicationResource.lang_uyari, _result.result_STR, "OK");
                        }
                    }
                    else
                    {
                        await DisplayAlert(ApplicationResource.lang_uyari, ApplicationResource.lang_lutfen_bilgileri_eksiksiz_doldurun, "OK");
                    }
                }
                catch (Exception ex)
                {
                    await DisplayAlert(ApplicationResource.lang_uyari, ex.Message, "OK");
                }
            }
            else
            {
                HelperPlugin.XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync();
            }

            // Returns to whatever page App.OldPageCP holds at the moment; returning true stops the
            // platform's own back navigation.
            Application.Current.MainPage = App.OldPageCP;
            return true;
        }

        private async void BtnBack_Clicked(object sender, EventArgs e)
        {
            await btnBackImage.ScaleTo(1.2, 200, Easing.Linear);

            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                await PopupNavigation.Instance.PopAsync();
            }

            Application.Current.MainPage = App.OldPageCP;

            await btnBackImage.ScaleTo(1, 200, Easing.Linear);
        }
    }
}
