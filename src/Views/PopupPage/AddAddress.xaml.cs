/*
 * Popup form that adds a new address for the current user or edits a saved one, picking city,
 * district, neighbourhood and an optional street from lists the service returns. The four pickers
 * form a cascade: choosing one level loads the next level's list by the chosen item's code. When
 * an existing address is passed in, the same loaders run in a chain and preselect each saved ID,
 * using IsPreselecting so the pickers' change handlers don't start a second load. Saving joins the
 * picked names and free text, geocodes that text into coordinates, sends the address, then
 * replaces MainPage with the address list.
 */
using Rg.Plugins.Popup.Services;
using System;
using Plugin.Connectivity;
using System.Collections.Generic;
using System.Linq;
using Zalvaren.Dratalio.Mobile.App.HelperPlugin;
using Zalvaren.Dratalio.Mobile.App.Language;
using Zalvaren.Dratalio.Mobile.App.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Pages;

namespace Zalvaren.Dratalio.Mobile.App.Views.PopupPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddAddress : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Holds 0 for a new address or the edited address's ID, and is copied into the saved
        /// object so both cases use the same save call.
        /// </summary>
        private int AddressId { get; set; }
        // True while a saved selection is set in code, so the pickers' change handlers do not start a second load.
        private bool IsPreselecting { get; set; }
        public AddAddress(mbAddress address)
        {
            InitializeComponent();
            // Sizes the popup content from the main page, leaving 20 units of width and 40 of
            // height; a 400-wide page gives a 380-wide frame.
            fContent.WidthRequest = Application.Current.MainPage.Width - 20;
            fContent.HeightRequest = Application.Current.MainPage.Height - 40;
            if (address != null)
            {
                // GetListSehir is async void and not awaited, so the text fields below are filled
                // at once while the picker lists load in the background.
                GetListSehir(address);
                AddressId = address.ID;
                // Coordinates are stored as strings; a comma decimal separator becomes a dot, so
                // "41,01" shows as "41.01".
                txtEnlem.Text = address.Latitude.Replace(",", ".");
                txtBoylam.Text = address.Longitude.Replace(",", ".");
                txtAdres.Text = address.Adres;
                txtAdresTarifi.Text = address.AdresTarifi;
            }
            else
            {
                AddressId = 0;
                // An empty address makes the loaders fill only the city list, because each
                // preselect step runs only for an ID above 0.
                GetListSehir(new mbAddress());
            }
        }

        /// <summary>
        /// Checks connectivity, validates the form, builds the address, geocodes it, saves it and
        /// shows the service's message.
        /// </summary>
        private async void BtnAddAddress_Clicked(object sender, EventArgs e)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                try
                {
                    mbAddress address = new mbAddress();
                    // City, district, neighbourhood and address text are required; the street
                    // picker is optional.
                    if (pSehirler.SelectedItem != null && pIlceler.SelectedItem != null && pMahalleler.SelectedItem != null && !string.IsNullOrEmpty(txtAdres.Text))
                    {
                        string gelenAdres = string.Empty;
                        mbSehir sehir = (mbSehir)pSehirler.SelectedItem;
                        mbIlce ilce = (mbIlce)pIlceler.SelectedItem;
                        mbMahalle mahalle = (mbMahalle)pMahalleler.SelectedItem;

                        // The geocoding text is built in the order city, district, neighbourhood,
                        // street if picked, then the free text, separated by spaces.
                        gelenAdres = sehir.Sehir + " " + ilce.Ilce + " " + mahalle.Mahalle;

                        // With no street picked, the street name is sent as an empty string and
                        // SokakCaddeID is not set.
                        address.SokakCadde = "";
                        if (pSokakCadde.SelectedItem != null)
                        {
                            mbSokakCadde sokak = (mbSokakCadde)pSokakCadde.SelectedItem;
                            gelenAdres += " " + sokak.SokakCadde;
                            address.SokakCadde = sokak.SokakCadde;
                            address.SokakCaddeID = sokak.ID;
                        }

                        // Only the geocoding text is altered: '=' becomes ':', '&' a space and ','
                        // a dot, so "No=5, B" becomes "No:5. B"; address.Adres below keeps the
                        // text as typed.
                        gelenAdres += " " + txtAdres.Text.Replace("=", ":").Replace("&", " ").Replace(",",".");

                        address.ID = AddressId;
                        address.SehirID = sehir.ID;
                        address.Il = sehir.Sehir;
                        address.IlceID = ilce.ID;
                        address.Ilce = ilce.Ilce;
                        address.MahalleID = mahalle.ID;
                        address.Mahalle = mahalle.Mahalle;
                        address.Adres = txtAdres.Text;
                        address.AdresTarifi = txtAdresTarifi.Text;
                        address.Baslik = "";
                        address.KullaniciID = App.User.ID;

                        string konum = await App._ServiceManager.GetLocationFromAddress(gelenAdres);
                        if (!string.IsNullOrEmpty(konum))
                        {
                            // The reply is split into two parts at ';' and each part at '=';
                            // "a=41,01;b=28,97" yields a Latitude of "41.01" and a Longitude of
                            // "28.97".
                            string[] konumlar = konum.Split(';');
                            string[] enlem = konumlar[0].Split('=');
                            string[] boylam = konumlar[1].Split('=');

                            address.Latitude = enlem[1].Replace(",",".");
                            address.Longitude = boylam[1].Replace(",", ".");
                        }

                        // The address is saved even when geocoding returned nothing, in which case
                        // Latitude and Longitude are left unset on the new object.
                        mbActionResult result = await App._ServiceManager.AddUserAddress(address);

                        // The service's message is shown, and the popup then closes whatever
                        // result_BOOL holds.
                        await DisplayAlert(ApplicationResource.lang_bilgilendirme, result.result_STR, "OK");
                        // The popup closes before the address list page is rebuilt as MainPage, so
                        // the list's own loading popup is the only one left; it reloads with the saved address.
                        await PopupNavigation.Instance.PopAsync(true);
                        Application.Current.MainPage = new MyAddressPage();
                    }
                    else
                    {
                        await DisplayAlert(ApplicationResource.lang_uyari, ApplicationResource.lang_lutfen_bilgileri_eksiksiz_doldurun, "OK");
                    }
                }
                catch (Exception ex)
                {
                    // Any failure, from geocoding, the save call or a cast, is shown as its
                    // message and the popup stays open.
                    await DisplayAlert(ApplicationResource.lang_uyari, ex.Message, "OK");
                }
            }
            else
            {
                // Offline, nothing is validated or sent; only a toast is shown.
                XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
            }
        }

        /// <summary>
        /// Hardware back closes the top popup, if any; returning true consumes the press so the
        /// page under the popup does not handle it too.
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

        /// <summary>
        /// First link of the load chain: fills the city picker and, for a saved CityID, selects it
        /// and continues with that city's districts.
        /// </summary>
        private async void GetListSehir(mbAddress address)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                mbActionResult result = await App._ServiceManager.GetListSehir();
                if (result.result_BOOL && result.result_OBJECT != null)
                {
                    List<mbSehir> lst = JsonConvert.DeserializeObject<List<mbSehir>>(result.result_OBJECT.ToString());
                    // An empty or failed reply leaves the picker's earlier items in place and
                    // stops the chain here.
                    if (lst.Count > 0)
                    {
                        pSehirler.ItemsSource = lst;
                        if (address.SehirID > 0)
                        {
                            var sehir = pSehirler.ItemsSource.Cast<mbSehir>().SingleOrDefault(i => i.ID == address.SehirID);
                            // Setting SelectedIndex raises PSehirler_SelectedIndexChanged, which
                            // loads nothing while preselecting. The call below passes the saved IDs
                            // so the district can be preselected.
                            IsPreselecting = true;
                            pSehirler.SelectedIndex = pSehirler.ItemsSource.IndexOf(sehir);
                            IsPreselecting = false;

                            // GetListIlce only reads SehirKodu from this copy, and the saved
                            // address travels along so its district can be chosen next.
                            GetListIlce(new mbSehir { ID = sehir.ID, Sehir = sehir.Sehir, SehirKodu = sehir.SehirKodu }, address);
                        }
                    }
                }
            }
            else
            {
                XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
            }
        }

        /// <summary>
        /// Runs on a user choice; passing an empty address makes the district list load with
        /// nothing preselected.
        /// </summary>
        private void PSehirler_SelectedIndexChanged(object sender, EventArgs e)
        {
            mbSehir sehir = (mbSehir)(sender as Picker).SelectedItem;
            if(sehir !=null && !IsPreselecting)
            {
                GetListIlce(sehir, new mbAddress());
            }
        }

        /// <summary>
        /// Districts are requested by the city's SehirKodu, not its ID, while the saved district is
        /// matched by IlceID.
        /// </summary>
        private async void GetListIlce(mbSehir sehir, mbAddress address)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                mbActionResult result = await App._ServiceManager.GetListIlce(sehir.SehirKodu.ToString());
                if (result.result_BOOL && result.result_OBJECT != null)
                {
                    List<mbIlce> lst = JsonConvert.DeserializeObject<List<mbIlce>>(result.result_OBJECT.ToString());
                    if (lst.Count > 0)
                    {
                        pIlceler.ItemsSource = lst;
                        if (address.IlceID > 0)
                        {
                            var ilce = pIlceler.ItemsSource.Cast<mbIlce>().SingleOrDefault(i => i.ID == address.IlceID);
                            IsPreselecting = true;
                            pIlceler.SelectedIndex = pIlceler.ItemsSource.IndexOf(ilce);
                            IsPreselecting = false;

                            // Continues the chain with the matched district so its neighbourhoods
                            // load and the saved one can be selected.
                            GetListMahalle(ilce, address);
                        }
                    }
                }
            }
            else
            {
                XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
            }
        }

        /// <summary>
        /// User choice of district loads its neighbourhoods without preselection.
        /// </summary>
        private void PIlceler_SelectedIndexChanged(object sender, EventArgs e)
        {
            mbIlce ilce = (mbIlce)(sender as Picker).SelectedItem;
            if (ilce != null && !IsPreselecting)
            {
                GetListMahalle(ilce, new mbAddress());
            }
        }

        /// <summary>
        /// Neighbourhoods are requested by the district's IlceKodu and the saved one is matched by
        /// MahalleID.
        /// </summary>
        private async void GetListMahalle(mbIlce ilce, mbAddress address)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
              mbActionResult result = await App._ServiceManager.GetListMahalle(ilce.IlceKodu.ToString());
                if (result.result_BOOL && result.result_OBJECT != null)
                {
                    List<mbMahalle> lst = JsonConvert.DeserializeObject<List<mbMahalle>>(result.result_OBJECT.ToString());
                    if (lst.Count > 0)
                    {
                        pMahalleler.ItemsSource = lst;
                        if (address.MahalleID > 0)
                        {
                            var mahalle = pMahalleler.ItemsSource.Cast<mbMahalle>().SingleOrDefault(i => i.ID == address.MahalleID);
                            IsPreselecting = true;
                            pMahalleler.SelectedIndex = pMahalleler.ItemsSource.IndexOf(mahalle);
                            IsPreselecting = false;

                            GetListSokakCadde(mahalle, address);
                        }
                    }
                }
            }
            else
            {
                XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
            }
        }

        /// <summary>
        /// User choice of neighbourhood loads its streets without preselection.
        /// </summary>
        private void PMahalleler_SelectedIndexChanged(object sender, EventArgs e)
        {
            mbMahalle mahalle = (mbMahalle)(sender as Picker).SelectedItem;
            if (mahalle != null && !IsPreselecting)
            {
                GetListSokakCadde(mahalle, new mbAddress());
            }
        }

        /// <summary>
        /// Last link: loads streets by MahalleKodu; the street picker is enabled only when the list
        /// has items.
        /// </summary>
        private async void GetListSokakCadde(mbMahalle mahalle, mbAddress address)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                mbActionResult result = await App._ServiceManager.GetListSokakCadde(mahalle.MahalleKodu.ToString());
                if (result.result_BOOL && result.result_OBJECT != null)
                {
                    List<mbSokakCadde> lst = JsonConvert.DeserializeObject<List<mbSokakCadde>>(result.result_OBJECT.ToString());
                    if (lst.Count > 0)
                    {
                        pSokakCadde.IsEnabled = true;
                        pSokakCadde.ItemsSource = lst;
                        // IsPreselecting is not set here because the street picker's change
                        // handler does nothing.
                        if (address.SokakCaddeID > 0)
                        {
                            var sokakcadde = pSokakCadde.ItemsSource.Cast<mbSokakCadde>().SingleOrDefault(i => i.ID == address.SokakCaddeID);
                            pSokakCadde.SelectedIndex = pSokakCadde.ItemsSource.IndexOf(sokakcadde);
                        }
                    }
                    else
                    {
                        // With no streets, the picker is cleared and disabled, so the save step
                        // finds no selected street and sends none.
                        pSokakCadde.ItemsSource = null;
                        pSokakCadde.IsEnabled = false;
                    }
                }
            }
            else
            {
                XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
            }
        }

        /// <summary>
        /// Left empty; the street choice is read only when the address is saved.
        /// </summary>
        private void PSokakCadde_SelectedIndexChanged(object sender, EventArgs e)
        {
        }
    }
}
