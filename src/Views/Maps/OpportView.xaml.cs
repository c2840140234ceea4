/*
 * Lists nearby opportunities in a flow view and opens a product detail page for the offer that is
 * tapped. Opportunities come from the App.ListOpportunityForMapPage cache when it holds items;
 * otherwise they are fetched from the service using the default position. App.IsBusy is shared
 * state: loading clears it, and the tap handler uses it as a guard so that only one seller lookup
 * runs at a time. A tap fetches the seller by FirmaID, builds a product from the offer's fields,
 * sets App.DefaultFirma and replaces the main page.
 */
using DLToolkit.Forms.Controls;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Zalvaren.Dratalio.Mobile.App.Helper;
using Zalvaren.Dratalio.Mobile.App.HelperPlugin;
using Zalvaren.Dratalio.Mobile.App.Language;
using Zalvaren.Dratalio.Mobile.App.Models;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Zalvaren.Dratalio.Mobile.App.Views.Maps {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OpportView : ContentView {
        /// <summary>
        /// The hosting page is stored in App.OldPageCP when an offer is tapped.
        /// </summary>
        ContentPage page;
        public OpportView(ContentPage _page) {
            InitializeComponent();
            this.page = _page;
            // A non-empty cache is copied into a new ObservableCollection and IsBusy is cleared at
            // once, because no request runs in that case.
            if (App.ListOpportunityForMapPage.Count == 0)
                GetListOpportunity();
            else {
                flvProduct.FlowItemsSource = new ObservableCollection<mbFasterOpportunity>(App.ListOpportunityForMapPage);
                App.IsBusy = false;
            }
        }
        /// <summary>
        /// Async void: a failed request is caught here, and App.IsBusy is cleared on every path.
        /// </summary>
        protected async void GetListOpportunity() {
            if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected) {
                try {

                    // The latitude and longitude are passed as strings made with ToString,
                    // followed by two fixed "0" values and the language code.
                    var setResult = await App._ServiceManager.GetListOpportunity(App.DefaultPosition.Latitude.ToString(), App.DefaultPosition.Longitude.ToString(),"0","0",Settings.LanguageCode);
                    if (setResult.result_BOOL && setResult.result_OBJECT != null) {
                        List<mbFasterOpportunity> lstModel = JsonConvert.DeserializeObject<List<mbFasterOpportunity>>(setResult.result_OBJECT.ToString());
                        // An empty result leaves both the view and the cache unchanged, so the
                        // next OpportView built will fetch again.
                        if (lstModel.Count > 0) {
                            flvProduct.FlowItemsSource = new ObservableCollection<mbFasterOpportunity>(lstModel);
                            App.ListOpportunityForMapPage = lstModel;
                        }

                    }
                }
                catch (Exception) {
                    XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
                }
                finally {
                    App.IsBusy = false;

                }

            }
            else {
                App.IsBusy = false;
                XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
            }
        }
        private async void TapGestureRecognizer_Tapped_Detail(object sender, EventArgs e) {
            if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected) {
                // Taps are ignored while another lookup or the initial load holds IsBusy.
                if (App.IsBusy)
                    return;

                App.IsBusy = true;
                mbFasterProductHelper mbProduct = new mbFasterProductHelper();
                // OldPageCP is set before the request, so it changes even when the lookup later
                // fails.
                App.OldPageCP = page;
                // The tap parameter is the offer bound to the tapped cell. The cast throws if it
                // is anything else.
                var opportunity = (mbFasterOpportunity)((TappedEventArgs)e).Parameter;
                mbActionResult setResultDetail;
                try {
                    setResultDetail = await App._ServiceManager.GetSingleCompanyWithFirmNo(opportunity.FirmaID);
                }
                catch (Exception) {
                    // The request failed (e.g. the network dropped): the offers stay and take taps again.
                    App.IsBusy = false;
                    XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
                    return;
                }
                if (setResultDetail.result_BOOL && setResultDetail.result_OBJECT != null) {
                    var nModel = JsonConvert.DeserializeObject<mbFirma>(setResultDetail.result_OBJECT.ToString());
                    if (nModel != null) {
                        // Count is 1, so the total equals the discounted unit price. For example,
                        // an IndirimliSatisFiyati of 25.90 gives a ToplamTutar of 25.90.
                        mbProduct = new mbFasterProductHelper() {
                            ID = opportunity.UrunID,
                            FirmaID = opportunity.FirmaID,
                            KategoriID = opportunity.KategoriID,
                            UrunAdi = opportunity.UrunAdi,
                            UrunKodu = opportunity.UrunKodu,
                            ImageUrl = opportunity.ImageUrl,
                            IndirimFiyati = opportunity.IndirimFiyati,
                            IndirimliSatisFiyati = opportunity.IndirimliSatisFiyati,
                            Count = 1,
                            ToplamTutar = opportunity.IndirimliSatisFiyati,
                            SatisFiyati = opportunity.SatisFiyati,
                            UrunResmiPath = opportunity.UrunResmiPath,
                            Firma = nModel.Adi,
                            UrunAciklama = opportunity.UrunAciklama,
                            Birim = opportunity.Birim
                        };
                        // The seller becomes the default firm, so later firm-scoped lookups, such
                        // as barcode searches, use the firm whose offer was opened.
                        App.DefaultFirma = nModel;
                        // App.IsBusy is left set here; the detail page clears it once it has loaded.
                        Application.Current.MainPage = new ProductDetailPage(mbProduct);
                        return;
                    }
                }
                // The seller was not found: the offers stay and take taps again.
                App.IsBusy = false;
            }
            else {
                // When offline, only a toast is shown, and IsBusy is left as it was.
                XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
            }
        }
    }
}
