/*
 * Registers a new account from a form with an mbUlke picker, user name, password and GSM number.
 * The constructor fills the picker through GetListUlke and preselects the entry whose UcluKod is
 * "TUR". On submit, a "TUR" selection goes through SendSmsForNewUser and then an SmsConfirmPopup.
 * Any other selection calls AddShortNewUser and replaces MainPage with NewUserAllInfo for the
 * returned user. Both back paths close the top popup and make ProfileLoginPage the MainPage.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Services;
using Zalvaren.Dratalio.Mobile.App.Language;
using Zalvaren.Dratalio.Mobile.App.Models;
using Zalvaren.Dratalio.Mobile.App.Views.PopupPage;
using Zalvaren.Dratalio.Mobile.App.HelperPlugin;

namespace Zalvaren.Dratalio.Mobile.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewUser : ContentPage
    {
        public NewUser()
        {
            InitializeComponent();
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<iOS>(), true);

            // Closes only the topmost open popup, without awaiting it, so a popup left by the
            // previous page does not stay over this one.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync();
            }

            // GetListUlke is async void, so the constructor returns before the list arrives and
            // the picker fills in later.
            GetListUlke();
        }

        private async void BtnAddNewUser_Clicked(object sender, EventArgs e)
        {
            // Without a connection only a toast is shown; nothing is validated or sent.
            if (CrossConnectivity.Current.IsConnected)
            {
                // All four inputs must be present, but whitespace-only text still passes because
                // only null and empty values are rejected.
                if (pUlke.SelectedItem != null && !string.IsNullOrEmpty(txtUserName.Text) && !string.IsNullOrEmpty(txtPassword.Text) && !string.IsNullOrEmpty(txtGsmNo.Text))
                {
                    mbUlke _ulke = (mbUlke)pUlke.SelectedItem;

                    if (_ulke.UcluKod.ToUpper() == "TUR")
                    {
                        // The non-empty check above means Substring(0, 1) always has a character
                        // to read, so a number starting with 0 is refused before any request is
                        // made.
                        if (txtGsmNo.Text.Substring(0, 1) == "0")
                        {
                            await DisplayAlert(ApplicationResource.lang_uyari, ApplicationResource.lang_telefon_numaranizin_basinda_0_olmamali, "OK");
                            return;
                        }

                        mbActionResult _result = await App._ServiceManager.SendSmsForNewUser(txtUserName.Text, txtPassword.Text, txtGsmNo.Text);
                        if (_result.result_BOOL)
                        {
                            // The popup receives the entered values, the UcluKod and result_INT
                            // from the send call, while this page stays as MainPage underneath.
                            await PopupNavigation.Instance.PushAsync(new SmsConfirmPopup(txtUserName.Text, txtPassword.Text, txtGsmNo.Text, _result.result_INT, _ulke.UcluKod));
                        }
                        else
                        {
                            await DisplayAlert(ApplicationResource.lang_uyari, _result.result_STR, "OK");
                            return;
                        }
                    }
                    else
                    {
                        mbActionResult _result = await App._ServiceManager.AddShortNewUser(new mbFasterUser()
                        {
                            KullaniciAdi = txtUserName.Text,
                            KullaniciSifre = txtPassword.Text,
                            Telefon = txtGsmNo.Text,
                            UlkeKodu = _ulke.UcluKod,
                        });

                        // Success needs both result_BOOL and a payload; a true result without
                        // result_OBJECT does nothing and shows no alert.
                        if (_result.result_BOOL && _result.result_OBJECT != null)
                        {
                            // result_OBJECT is turned back into text with ToString and parsed
                            // again as mbFasterUser.
                            mbFasterUser _user = JsonConvert.DeserializeObject<mbFasterUser>(_result.result_OBJECT.ToString());
                            if (_user != null)
                            {
                                // UlkeKodu is copied from the picker onto the parsed user because
                                // NewUserAllInfo calls ToUpper on it when saving.
                                _user.UlkeKodu = _ulke.UcluKod;
                                Application.Current.MainPage = new NewUserAllInfo(_user);
                            }
                        }
                        else
                        {
                            await DisplayAlert(ApplicationResource.lang_uyari, _result.result_STR, "OK");
                            return;
                        }
                    }
                }
                else
                {
                    await DisplayAlert(ApplicationResource.lang_uyari, ApplicationResource.lang_tum_alanlari_doldururunuz, "OK");
                    return;
                }
            }
            else
            {
                XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
            }
        }

        private async void BtnBack_Clicked(object sender, EventArgs e)
        {
            // The back icon grows to 1.2 over 200 ms, then MainPage is swapped, then the icon
            // shrinks back to 1.
            await btnBackImage.ScaleTo(1.2, 200, Easing.Linear);

            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                await PopupNavigation.Instance.PopAsync();
            }

            Application.Current.MainPage = new ProfileLoginPage();

            await btnBackImage.ScaleTo(1, 200, Easing.Linear);
        }

        protected override bool OnBackButtonPressed()
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync();
            }

            // Returning true consumes the hardware back press, so the platform does not navigate
            // on its own and the page is replaced here instead.
            Application.Current.MainPage = new ProfileLoginPage();
            return true;
        }

        private async void GetListUlke()
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                mbActionResult _result = await App._ServiceManager.GetListUlkeler();
                if (_result.result_BOOL && _result.result_OBJECT != null)
                {
                    List<mbUlke> _ulkeler = JsonConvert.DeserializeObject<List<mbUlke>>(_result.result_OBJECT.ToString());
                    // An empty list leaves ItemsSource unchanged.
                    if (_ulkeler.Count > 0)
                    {
                        pUlke.ItemsSource = _ulkeler;
                    }
                    if (pUlke.ItemsSource != null)
                    {
                        // SingleOrDefault yields null when no entry has UcluKod "TUR" and throws
                        // if two entries do. IndexOf(null) then gives -1, which leaves the picker
                        // with no selection.
                        var trk = pUlke.ItemsSource.Cast<mbUlke>().SingleOrDefault(i => i.UcluKod == "TUR");
                        pUlke.SelectedIndex = pUlke.ItemsSource.IndexOf(trk);
                    }
                }
            }
            else
            {
                XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
            }
        }

        private async void Sozlesme_Tapped(object sender, EventArgs e)
        {
            // App.IsBusy blocks repeat taps. It is set here and not cleared in this method, so
            // later taps return early until it is reset.
            if (App.IsBusy)
                return;

            App.IsBusy = true;
            await PopupNavigation.Instance.PushAsync(new SozlesmeKVKK(), true);
        }
    }
}
