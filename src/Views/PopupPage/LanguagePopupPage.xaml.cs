/*
 * Lets the user pick the app language from a picker and apply it. The picker is filled from the
 * cached App.ListLanguage when it has entries; otherwise the list is requested from the service
 * while online. Confirming a choice stores its DilKodu in Settings and sets it as
 * ApplicationResource.Culture. It then builds a fresh main page, chosen by whether a stored token
 * is still valid, and closes the popup.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Services;
using Zalvaren.Dratalio.Mobile.App.Helper;
using Zalvaren.Dratalio.Mobile.App.HelperPlugin;
using Zalvaren.Dratalio.Mobile.App.Language;
using Zalvaren.Dratalio.Mobile.App.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalvaren.Dratalio.Mobile.App.Views.PopupPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LanguagePopupPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        ContentPage navPage;

        /// <summary>
        /// GetListDiller is async void, so the constructor only starts the list load and does not
        /// wait for it; navPage is assigned while that load may still be running.
        /// </summary>
        public LanguagePopupPage(ContentPage _navPage)
        {
            InitializeComponent();
            GetListDiller();
            navPage = _navPage;
        }
        /// <summary>
        /// Returning true stops the platform's own back handling. The top popup is removed only
        /// when the popup stack has one, so pressing back with no popup shown does nothing.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync(true);
            }
            return true;
        }
        private async void BtnClosePopup_Clicked(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync(true);
        }
        #region  dil Listesi
        /// <summary>
        /// The cached list wins whenever it is non-empty. A list fetched from the service goes only
        /// to the picker and is not stored back into App.ListLanguage, so later opens fetch it
        /// again. A failed result, a null payload or an empty list leaves the picker without items
        /// and shows no message. Only the offline case shows a toast.
        /// </summary>
        async void GetListDiller()
        {
            if (App.ListLanguage.Count > 0)
            {
                pLanguage.ItemsSource = App.ListLanguage;
            }
            else
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    mbActionResult actionGetListLanguage = await App._ServiceManager.GetListLanguage();
                    if (actionGetListLanguage.result_BOOL && actionGetListLanguage.result_OBJECT != null)
                    {
                        // result_OBJECT is turned back into text and parsed as a JSON array of
                        // mbLanguage.
                        List<mbLanguage> listGetListLanguage = Newtonsoft.Json.JsonConvert.DeserializeObject<List<mbLanguage>>(actionGetListLanguage.result_OBJECT.ToString());

                        if (listGetListLanguage.Count > 0)
                        {
                            pLanguage.ItemsSource = listGetListLanguage;
                        }
                    }
                }
                else
                {
                    XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
                }
            }
        }
        #endregion
        /// <summary>
        /// Without a selection the button does nothing and the popup stays open.
        /// </summary>
        private void BtnChangeLanguage_Clicked(object sender, EventArgs e)
        {
            if (pLanguage.SelectedItem != null)
            {
                mbLanguage mbLanguage = (mbLanguage)pLanguage.SelectedItem;
                Settings.LanguageCode = mbLanguage.DilKodu;
                // The culture is set before any page below is constructed, so the new page is
                // created after the switch.
                ApplicationResource.Culture = new CultureInfo(mbLanguage.DilKodu);
                // ProfilePage is shown only when all three hold: a non-empty token, an expiry
                // later than now, and IsAuthenticated. If any one fails, for example a token that
                // expired an hour ago, the login page is shown instead.
                if (!(string.IsNullOrEmpty(Settings.Token))
                        && Settings.TokenExpiresDate > DateTime.Now
                        && Settings.IsAuthenticated)
                {
                    Application.Current.MainPage = new ProfilePage();
                }
                else
                {
                    Application.Current.MainPage = new ProfileLoginPage();
                }
                // The popup is closed after the main page has been replaced, and this call is not
                // awaited.
                PopupNavigation.Instance.PopAsync(true);
            }
        }
    }
}
