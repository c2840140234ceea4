/*
 * A popup where the user types a product name with suggestions and then either opens ProductPage2
 * for that text or opens BarcodeReaderPage. Once the user has typed at least three characters,
 * suggestions come from a case-insensitive substring filter over
 * App.ListProductNameWithFirm.ListProductName. The searchText field is shared state: the
 * text-changed and query-submitted handlers write it, and the get-product button reads it. That
 * button stays disabled until the typed input reaches three characters. Each navigation button
 * pops the popup and replaces Application.Current.MainPage.
 */
using Rg.Plugins.Popup.Pages;
using System;
using Zalvaren.Dratalio.Mobile.App.Models;
using Zalvaren.Dratalio.Mobile.App.Views.Barcode;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Linq;

namespace Zalvaren.Dratalio.Mobile.App.Views.PopupPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Stays null until the user types three or more characters or submits a query;
        /// BtnGetProduct_Clicked passes it on without checking.
        /// </summary>
        private string searchText { get; set; }
        public SearchPage()
        {
            InitializeComponent();
            // The frame is sized to the main page minus 40 in each direction, so a 400-wide main
            // page gives a 360-wide frame. MainPage must already be set and measured when the
            // popup is built.
            fContent.WidthRequest = Application.Current.MainPage.Width - 40;
            fContent.HeightRequest = Application.Current.MainPage.Height - 40;

            #region btnDisabled
            // Starts disabled with the disabled color, so a product search can't start before
            // three typed characters.
            btnGetProduct.IsEnabled = false;
            btnGetProduct.BackgroundColor = Xamarin.Forms.Color.FromHex("#9597fc");
            #endregion
        }

        private async void BtnClosePopup_Clicked(object sender, EventArgs e)
        {

            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
        }

        private void BtnGetProduct_Clicked(object sender, EventArgs e)
        {
            // The pop is started without being awaited, so the main page is replaced right away
            // with a category whose KategoriAdi is the stored searchText.
            Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
            Xamarin.Forms.Application.Current.MainPage = new ProductPage2(new mbFasterProductCategory()
            {
                KategoriAdi = searchText
            });
        }

        private void BtnGetProductWithBarcode_Clicked(object sender, EventArgs e)
        {
            Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
            Application.Current.MainPage = new BarcodeReaderPage();
        }

        private void AutoSuggestBox_TextChanged(dotMorten.Xamarin.Forms.AutoSuggestBox sender, dotMorten.Xamarin.Forms.AutoSuggestBoxTextChangedEventArgs args)
        {
            // Only user typing refreshes suggestions. A programmatic change of three or more
            // characters matches neither branch and leaves the button and searchText as they were.
            // For example, typed "ab" disables the button and typed "abc" filters and enables it.
            if (sender.Text.Length >= 3 && args.Reason == dotMorten.Xamarin.Forms.AutoSuggestionBoxTextChangeReason.UserInput)
            {
                // Both sides are lowercased, so typed "ABC" matches an entry "xabcy".
                var results = App.ListProductNameWithFirm.ListProductName.Where(x => x.ToLower().Contains(sender.Text.ToLower())).ToList();
                sender.ItemsSource = results;

                #region btnEnabled
                btnGetProduct.IsEnabled = true;
                btnGetProduct.BackgroundColor = Xamarin.Forms.Color.FromHex("#2e3092");
                #endregion

                searchText = sender.Text;
            }
            else if (sender.Text.Length < 3)
            {
                // Any change below three characters disables the button again, whatever its
                // reason.
                btnGetProduct.IsEnabled = false;
                btnGetProduct.BackgroundColor = Xamarin.Forms.Color.FromHex("#9597fc");
            }
        }

        private void AutoSuggestBox_SuggestionChosen(dotMorten.Xamarin.Forms.AutoSuggestBox sender, dotMorten.Xamarin.Forms.AutoSuggestBoxSuggestionChosenEventArgs args)
        {
        }

        private void AutoSuggestBox_QuerySubmitted(dotMorten.Xamarin.Forms.AutoSuggestBox sender, dotMorten.Xamarin.Forms.AutoSuggestBoxQuerySubmittedEventArgs args)
        {
            // Both branches store the box text, so a chosen suggestion and free text end up the
            // same.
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
