/*
 * A full-screen camera page that reads a barcode, looks it up as a product of the default firm and
 * opens that product's detail page when it is found. The constructor places the scanner view and
 * the default overlay in one Grid. Each scan result is sent to the main thread, which awaits
 * OnBarcodeScanned and shows a connection toast if the call throws. OnAppearing starts the camera
 * and OnDisappearing stops it, so the camera runs only while the page is visible.
 */
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using Zalvaren.Dratalio.Mobile.App.Helper;
using Zalvaren.Dratalio.Mobile.App.Language;
using Zalvaren.Dratalio.Mobile.App.Models;
using Xamarin.Forms;
using ZXing.Net.Mobile.Forms;

namespace Zalvaren.Dratalio.Mobile.App.Views.Barcode {
    public class BarcodeReaderPage : ContentPage {
        /// <summary>
        /// Shared by the constructor, the scan handler and both lifecycle overrides. IsScanning
        /// controls the camera, and IsAnalyzing controls whether frames are decoded.
        /// </summary>
        ZXingScannerView zxing;
        ZXingDefaultOverlay overlay;


        public BarcodeReaderPage() {
            zxing = new ZXingScannerView {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                AutomationId = "zxingScannerView",
            };

            // The handler is sent to the main thread because the lookup ends in navigation and
            // toasts, which touch the UI.
            zxing.OnScanResult += result =>
                Device.BeginInvokeOnMainThread(async () => {
                    // Analysis stops before the lookup so repeated scans do not start parallel
                    // requests. It is turned back on once the code is handled, so a code that
                    // finds nothing or a failed request does not stop the scanner.
                    zxing.IsAnalyzing = false;
                    
                    try {
                        await OnBarcodeScanned(result.Text);
                    }
                    catch (Exception) {
                        HelperPlugin.XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
                    }
                    // This line is reached after both a normal return and a caught exception, so
                    // the scanner starts decoding again in either case.
                    zxing.IsAnalyzing = true;
                });

            overlay = new ZXingDefaultOverlay {
                TopText = ApplicationResource.lang_urun_barkodunu_okutunuz,
                BottomText =ApplicationResource.lang_otomatik_tarama_yapilacaktir,
                ShowFlashButton = zxing.HasTorch,
                AutomationId = "zxingDefaultOverlay",

            };

            overlay.FlashButtonClicked +=(sender,e) => {
                zxing.IsTorchOn = !zxing.IsTorchOn;
            };

            // Neither child is given a row or column, so both sit in the same cell. The overlay is
            // added second and is drawn over the camera view.
            var grid = new Grid {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = {
                    zxing,
                    overlay
                }
            };

            Content = grid;
        }

        /// <summary>
        /// Looks the scanned barcode up; BarcodeReaderListPage overrides it to search every firm nearby.
        /// </summary>
        protected virtual async Task OnBarcodeScanned(string barcode) {
                    // The search is limited to the default firm's ID and the current language. If
                    // result_BOOL is false or the object is null, nothing happens and the scanner
                    // simply resumes.
                    var urunResult = await App._ServiceManager.GetSingleProductWithBarcode(App.DefaultFirma.ID, barcode,Settings.LanguageCode);

                    if (urunResult.result_BOOL && urunResult.result_OBJECT != null) {

                        // The service object is turned back into JSON text with ToString, then
                        // deserialized into the product helper.
                        var urun = JsonConvert.DeserializeObject<mbFasterProductHelper>(urunResult.result_OBJECT.ToString());
                        // This page is stored as OldPageCP first. Then the main page is replaced,
                        // and only after that is this page popped from the navigation stack.
                        App.OldPageCP = this;
                        Application.Current.MainPage = new ProductDetailPage(urun);
                        await Navigation.PopAsync();
                    }
        }

        protected override void OnAppearing() {
            base.OnAppearing();
            zxing.IsScanning = true;
        }
        protected override void OnDisappearing() {
            zxing.IsScanning = false;
            base.OnDisappearing();
        }
    }
}
