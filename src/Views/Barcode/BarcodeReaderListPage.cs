using Newtonsoft.Json;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zalvaren.Dratalio.Mobile.App.Helper;
using Zalvaren.Dratalio.Mobile.App.HelperPlugin;
using Zalvaren.Dratalio.Mobile.App.Language;
using Zalvaren.Dratalio.Mobile.App.Models;
using Xamarin.Forms;

namespace Zalvaren.Dratalio.Mobile.App.Views.Barcode {
    /// <summary>
    /// The same scanner as BarcodeReaderPage, but the barcode is looked up at every firm near
    /// App.DefaultPosition; the firms and products found open in ProductListWithBarcodePage,
    /// whose back returns to App.OldPageCP (the page that opened the search).
    /// </summary>
    public class BarcodeReaderListPage : BarcodeReaderPage {

        protected override async Task OnBarcodeScanned(string barcode) {
            var latitude = App.DefaultPosition.Latitude.ToString();
            var longitude = App.DefaultPosition.Longitude.ToString();

            var listFirma = new List<mbFirma>();
            var firmaResult = await App._ServiceManager.GetListCompanyWithBarcode(barcode, latitude, longitude, "10", "0");
            if (firmaResult.result_BOOL && firmaResult.result_OBJECT != null)
                listFirma = JsonConvert.DeserializeObject<List<mbFirma>>(firmaResult.result_OBJECT.ToString());

            var listUrun = new List<mbFasterProductHelper>();
            var urunResult = await App._ServiceManager.GetListProductWithBarcode(latitude, longitude, "10", "0", barcode, Settings.LanguageCode);
            if (urunResult.result_BOOL && urunResult.result_OBJECT != null)
                listUrun = JsonConvert.DeserializeObject<List<mbFasterProductHelper>>(urunResult.result_OBJECT.ToString());

            if (listFirma.Count > 0 || listUrun.Count > 0) {
                Application.Current.MainPage = new ProductListWithBarcodePage(listFirma, listUrun);
            }
            else {
                XFToast.LongMessage(ApplicationResource.lang_barkoda_ait_urun_bulunamdi);
            }
        }
    }
}
