/*
 * Lets the user pick delivery and invoice addresses, a delivery time and a note for the shared
 * App.BasketOrderCard. The constructor starts two async loaders without awaiting them, so the
 * pickers may fill after the page is shown. Each loader prefers a cached App list, falls back to
 * the service, and then reselects whatever the basket already holds. Picker change handlers write
 * each choice straight into the basket. The note is saved only on close, which also broadcasts
 * whether both an address and a time are chosen.
 */
using Plugin.Connectivity;
using ResourceApp = Zalvaren.Dratalio.Mobile.App.Language.ApplicationResource;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using System.Collections.Generic;
using Newtonsoft.Json;
using Zalvaren.Dratalio.Mobile.App.Models;
using Zalvaren.Dratalio.Mobile.App.Helper;
using Zalvaren.Dratalio.Mobile.App.HelperPlugin;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Zalvaren.Dratalio.Mobile.App.Views.PopupPage
{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class BasketDetailPopupPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        public BasketDetailPopupPage()
        {
            InitializeComponent();

            // Both calls are async void, so the constructor returns before either finishes, and
            // they run interleaved without any ordering between them.
            GetListAddress();
            GetListTeslimatZamani();

            if (!string.IsNullOrEmpty(App.BasketOrderCard.Aciklama))
                txtAciklama.Text = App.BasketOrderCard.Aciklama;
        }

        async void BtnClosePopup_Clicked(System.Object sender, System.EventArgs e)
        {
            // The flag is true only when both a delivery address and a delivery time are selected.
            // The invoice address is not required.
            bool _openBaskeyBgColor = false;
            if (pickerListAddress.SelectedItem != null && pickerTeslimTarihi.SelectedItem != null)
                _openBaskeyBgColor = true;

            // The note is saved here and nowhere else, so leaving the popup by any other route
            // loses edits to it.
            App.BasketOrderCard.Aciklama = txtAciklama.Text;
            // Subscribers to "Basket_BgColor" receive the flag computed above.
            MessagingCenter.Send<BasketDetailPopupPage, bool>(this, "Basket_BgColor", _openBaskeyBgColor);

            await PopupNavigation.Instance.PopAsync(true);
        }

        protected async void GetListAddress()
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                // A cached list is shown without a default selection. Only a freshly fetched list
                // gets the single-entry auto-select below.
                if (App.ListUserAddress.Count > 0)
                {
                    pickerListAddress.ItemsSource = App.ListUserAddress;
                    pickerListFaturaAddress.ItemsSource = App.ListUserAddress;
                }
                else
                {
                    mbActionResult _mbActionResult = await App._ServiceManager.GetListAddress();
                    if (_mbActionResult.result_BOOL && _mbActionResult.result_OBJECT != null)
                    {
                        List<mbAddress> _getListAdress = JsonConvert.DeserializeObject<List<mbAddress>>(_mbActionResult.result_OBJECT.ToString());
                        if (_getListAdress.Count > 0)
                        {
                            pickerListAddress.ItemsSource = _getListAdress;
                            pickerListFaturaAddress.ItemsSource = _getListAdress;

                            // With exactly one address, index 0 is selected in both pickers. This
                            // fires the SelectedIndexChanged handlers, which store that address on
                            // the basket as both delivery and invoice address.
                            if (_getListAdress.Count == 1)
                            {
                                pickerListAddress.SelectedIndex = 0;
                                pickerListFaturaAddress.SelectedIndex = 0;
                            }
                        }
                        else
                        {
                            // An empty list or a failed call replaces the whole main page with
                            // MyAddressPage, after storing this popup in App.OldPageCP.
                            App.OldPageCP = this;
                            Application.Current.MainPage = new MyAddressPage();
                        }
                    }
                    else
                    {
                        App.OldPageCP = this;
                        Application.Current.MainPage = new MyAddressPage();
                    }
                }

                // Selects the address already stored on the basket by ID; if it is no longer in
                // the list, IndexOf gives -1 and nothing is selected. With no list (none loaded,
                // the address page is opened instead) nothing is selected.
                if (App.BasketOrderCard.AddressModel != null && pickerListAddress.ItemsSource != null)
                {
                    // SingleOrDefault requires address IDs to be unique in the list; two entries
                    // with the same ID make it throw.
                    var _addressItem = pickerListAddress.ItemsSource.Cast<mbAddress>().SingleOrDefault(i => i.ID == App.BasketOrderCard.AddressModel.ID);
                    pickerListAddress.SelectedIndex = pickerListAddress.ItemsSource.IndexOf(_addressItem);
                }

                if (App.BasketOrderCard.FaturaAddressModel != null && pickerListFaturaAddress.ItemsSource != null)
                {
                    var _addressItem = pickerListFaturaAddress.ItemsSource.Cast<mbAddress>().SingleOrDefault(i => i.ID == App.BasketOrderCard.FaturaAddressModel.ID);
                    pickerListFaturaAddress.SelectedIndex = pickerListFaturaAddress.ItemsSource.IndexOf(_addressItem);
                }
            }
            else
            {
                XFToast.LongMessage(ResourceApp.lang_internet_baglantinizi_kontrol_ediniz);
            }
        }

        public async void GetListTeslimatZamani()
        {
            // Entries are kept when their end minute is later than the current minute of the day,
            // or is 0. At 14:30 the current minute is 870, so an entry ending at 900 stays, one
            // ending at 840 is dropped, and one with 0 stays.
            if (App.ListSiparisTeslimatZamani.Count > 0)
            {
                pickerTeslimTarihi.ItemsSource = App.ListSiparisTeslimatZamani.Where(x => x.BitisZamaniDakika > (DateTime.Now.Hour * 60) + DateTime.Now.Minute || x.BitisZamaniDakika == 0).ToList();
            }
            else
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    mbActionResult _mbActionResult = await App._ServiceManager.GetListSiparisTeslimatZamani(Settings.LanguageCode);
                    if (_mbActionResult.result_BOOL && _mbActionResult.result_OBJECT != null)
                    {
                        List<mbSiparisTeslimat> _getListSiparisTeslimatZamani = JsonConvert.DeserializeObject<List<mbSiparisTeslimat>>(_mbActionResult.result_OBJECT.ToString());
                        if (_getListSiparisTeslimatZamani.Count > 0)
                        {
                            // A freshly fetched list is shown without the time filter above, and
                            // its first entry is selected, which fires the handler below.
                            pickerTeslimTarihi.ItemsSource = _getListSiparisTeslimatZamani;
                            pickerTeslimTarihi.SelectedIndex = 0;
                        }
                    }
                }
                else
                {
                    XFToast.LongMessage(ResourceApp.lang_internet_baglantinizi_kontrol_ediniz);
                }
            }

            if (!string.IsNullOrEmpty(App.BasketOrderCard.SiparisTeslimatZamani) && pickerTeslimTarihi.ItemsSource != null)
            {
                // The stored delivery time is matched by its description text, because the basket
                // keeps only TeslimatAciklama and not the whole entry.
                var _timeItem = pickerTeslimTarihi.ItemsSource.Cast<mbSiparisTeslimat>().SingleOrDefault(i => i.TeslimatAciklama == App.BasketOrderCard.SiparisTeslimatZamani);
                pickerTeslimTarihi.SelectedIndex = pickerTeslimTarihi.ItemsSource.IndexOf(_timeItem);
            }
        }

        void PickerListAddress_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            var _picker = (Picker)sender;
            // The selection is written to the shared basket at once, including selections made in
            // code while loading.
            App.BasketOrderCard.AddressModel = (mbAddress)_picker.SelectedItem;
        }

        void PickerListFaturaAddress_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            var _picker = (Picker)sender;
            App.BasketOrderCard.FaturaAddressModel = (mbAddress)_picker.SelectedItem;
        }

        void PickerTeslimTarihi_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            mbSiparisTeslimat _selectedTeslimatTimes = (mbSiparisTeslimat)((Picker)sender).SelectedItem;
            // The choice is kept twice: as text on the basket, and as the full entry in
            // App.DefaultSiparisTeslimatZamani.
            App.BasketOrderCard.SiparisTeslimatZamani = _selectedTeslimatTimes.TeslimatAciklama;
            App.DefaultSiparisTeslimatZamani = _selectedTeslimatTimes;

            if (_selectedTeslimatTimes.BitisZamaniDakika == 0)
            {
                // An entry with end minute 0 also sets the basket's payment type to the first
                // App.ListPaymentType entry whose OdemeKodu is "999". It becomes null if there is
                // no such entry.
                App.BasketOrderCard.OdemeTuruModel = (from x in App.ListPaymentType where x.OdemeKodu == "999" select x).FirstOrDefault();
            }
        }
    }
}
