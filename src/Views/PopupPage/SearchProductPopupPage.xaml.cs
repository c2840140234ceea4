/*
 * A popup where the user picks a product name and sees the companies that carry it near
 * App.DefaultPosition, shown as mbFirma items in lvFirmList. Suggestions come from
 * App.ListProductName once the user has typed three characters; that input also enables the search
 * button and sets searchText, which the button handler reads. Tapping a listed company makes it
 * App.DefaultFirma, closes the popup and replaces the main page with HomePage for that company.
 * The barcode button opens BarcodeReaderListPage instead. No connection, too-short text or an
 * empty or failed result each give a long toast and leave the list unchanged.
 */
using Plugin.Connectivity;
using Rg.Plugins.Popup.Pages;
using System;
using System.Collections.Generic;
using System.Linq;
using Zalvaren.Dratalio.Mobile.App.HelperPlugin;
using Zalvaren.Dratalio.Mobile.App.Language;
using Zalvaren.Dratalio.Mobile.App.Models;
using Zalvaren.Dratalio.Mobile.App.Views.Barcode;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalvaren.Dratalio.Mobile.App.Views.PopupPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchProductPopupPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Null until the first user input of three or more characters or a submitted query.
        /// </summary>
        private string searchText { get; set; }
        public SearchProductPopupPage()
        {
            InitializeComponent();
            // Sized to the main page minus 40 in each direction, so MainPage must already be laid
            // out.
            fContent.WidthRequest = Application.Current.MainPage.Width - 40;
            fContent.HeightRequest = Application.Current.MainPage.Height - 40;

            #region btnDisabled
            btnGetMagaza.IsEnabled = false;
            btnGetMagaza.BackgroundColor = Xamarin.Forms.Color.FromHex("#9597fc");
            #endregion
        }

        private async void BtnClosePopup_Clicked(object sender, EventArgs e)
        {
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
        }

        private async void BtnGetMagaza_Clicked(object sender, EventArgs e)
        {
            // Connectivity is checked before any service call; when offline only the connection
            // toast is shown.
            if (CrossConnectivity.Current.IsConnected)
            {
                // The button is enabled only after three typed characters, but it stays enabled if
                // the text is later shortened, so this length check is what turns away short
                // input.
                if (!string.IsNullOrEmpty(searchText) && searchText.Length >= 3)
                {
                    // The coordinates are passed as strings from double.ToString(), which uses the
                    // current culture's number format; the last two arguments are fixed strings.
                    var result = await App._ServiceManager.GetListCompanyWithProductName(searchText, App.DefaultPosition.Latitude.ToString(), App.DefaultPosition.Longitude.ToString(), "10", "0");
                    // Needs both the success flag and a non-null object; anything else is reported
                    // as no matching store.
                    if (result.result_BOOL && result.result_OBJECT != null)
                    {
                        // result_OBJECT is turned back into JSON text with ToString and
                        // deserialized into a List<mbFirma>, which replaces the list's
                        // ItemsSource.
                        var gelenMagazaListesi = Newtonsoft.Json.JsonConvert.DeserializeObject<List<mbFirma>>(result.result_OBJECT.ToString());
                        lvFirmList.ItemsSource = gelenMagazaListesi;
                    }
                    else
                    {
                        XFToast.LongMessage(ApplicationResource.lang_sectiginiz_kriterler_ait_magza_yok);
                    }
                }
                else
                {
                    XFToast.LongMessage(ApplicationResource.lang_lutfen_urun_magaza_giriniz);
                }
            }
            else
            {
                XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
            }
        }

        private async void Tapped_Firm(object sender, EventArgs e)
        {
            // Both casts assume a TapGestureRecognizer whose CommandParameter is the bound
            // mbFirma; any other sender or parameter throws InvalidCastException.
            TappedEventArgs _event = (TappedEventArgs)e;
            mbFirma firma = (mbFirma)_event.Parameter;

            //Seçilen firma ana firma olarak seçilir.
            App.DefaultFirma = firma;
            // The popup is awaited out before MainPage is swapped.
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
            Xamarin.Forms.Application.Current.MainPage = new HomePage(firma);
        }

        private async void BtnGetProductWithBarcode_Clicked(object sender, EventArgs e)
        {
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
            Application.Current.MainPage = new BarcodeReaderListPage();
        }

        protected override bool OnBackButtonPressed()
        {
            // Pops only when a popup is on the stack. Returning true in every case keeps the
            // platform from handling back itself.
            if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
            {
                Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
            }
            return true;
        }

        private void AutoSuggestBox_TextChanged(dotMorten.Xamarin.Forms.AutoSuggestBox sender, dotMorten.Xamarin.Forms.AutoSuggestBoxTextChangedEventArgs args)
        {
            // Unlike SearchPage there is no branch for shorter text, so the button keeps its
            // enabled state once set.
            if (sender.Text.Length >= 3 && args.Reason == dotMorten.Xamarin.Forms.AutoSuggestionBoxTextChangeReason.UserInput)
            {
                var results = App.ListProductName.Where(x => x.ToLower().Contains(sender.Text.ToLower())).ToList();
                sender.ItemsSource = results;

                #region btnEnabled
                btnGetMagaza.IsEnabled = true;
                btnGetMagaza.BackgroundColor = Xamarin.Forms.Color.FromHex("#2e3092");
                #endregion
                searchText = sender.Text;
            }
        }

        private void AutoSuggestBox_SuggestionChosen(dotMorten.Xamarin.Forms.AutoSuggestBox sender, dotMorten.Xamarin.Forms.AutoSuggestBoxSuggestionChosenEventArgs args)
        {
        }

        private void AutoSuggestBox_QuerySubmitted(dotMorten.Xamarin.Forms.AutoSuggestBox sender, dotMorten.Xamarin.Forms.AutoSuggestBoxQuerySubmittedEventArgs args)
        {
            if (args.ChosenSuggestion != null)
            {
                //store choosen
                searchText = sender.Text;

            }
            else
            {
                //store manual enter for app to handle
                searchText = sender.Text;
            }
        }
    }
}
