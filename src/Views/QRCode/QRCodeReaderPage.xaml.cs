/*
 * Builds a full-screen camera view that reads only QR codes and turns a code of the form
 * key=firmNo&key=table into a looked-up company and a table number, then replaces the app's main
 * page with QRCategoryPage. Each scan result is handled on the main thread with analysis paused,
 * so only one lookup runs at a time, and analysis resumes when handling ends. Scanning runs only
 * while the page is shown, and the hardware back button returns to App.OldPageCP.
 */
using System;
using Zalvaren.Dratalio.Mobile.App.HelperPlugin;
using Zalvaren.Dratalio.Mobile.App.Language;
using Zalvaren.Dratalio.Mobile.App.Models;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using ZXing;
using ZXing.Mobile;
using ZXing.Net.Mobile.Forms;
using Rg.Plugins.Popup.Services;
using Plugin.Connectivity;
using Newtonsoft.Json;

namespace Zalvaren.Dratalio.Mobile.App.Views.QRCode
{
    public partial class QRCodeReaderPage : ContentPage
    {
        /// <summary>
        /// The one scanner instance that the scan handler, the torch toggle and the page lifecycle
        /// methods all act on.
        /// </summary>
        private ZXingScannerView zxing;
        private ZXingDefaultOverlay overlay;

        public QRCodeReaderPage()
		{
			InitializeComponent ();
            On<iOS>().SetUseSafeArea(true);
            
            // Height comes from App.ScreenSize so the camera fills the page inside the single-row
            // grid.
            this.zxing = new ZXingScannerView
            {
                HeightRequest = App.ScreenSize.ScreenHeight,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                AutomationId = "zxingScannerView",
            };

            // PossibleFormats starts empty and gets only QR_CODE below, so other barcode types are
            // ignored; TryHarder and TryInverted widen decoding, and DelayBetweenContinuousScans
            // spaces repeated results 500 ms apart.
            zxing.Options = new MobileBarcodeScanningOptions
            {
                UseFrontCameraIfAvailable = false,
                PossibleFormats = new System.Collections.Generic.List<BarcodeFormat>(),
                TryHarder = true,
                AutoRotate = false,
                TryInverted = true,
                DelayBetweenContinuousScans = 500
            };
            zxing.Options.PossibleFormats.Add(BarcodeFormat.QR_CODE);
            // All handling is posted to the main thread because it shows toasts and replaces the
            // main page.
            zxing.OnScanResult += (result) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Analysis stops before any await so that continuous scans do not start a
                    // second lookup while this one runs. It is turned back on once this code is
                    // handled, so a code that is refused does not stop the scanner.
                    zxing.IsAnalyzing = false;
                    // Without a connection the lookup is skipped and only the connection toast is
                    // shown.
                    if (CrossConnectivity.Current.IsConnected)
                    {
                        if (!string.IsNullOrEmpty(result.Text))
                        {
                            if (result.Text.Split('?').Length > 0)
                            {
                                string[] arrParams = result.Text.Split('&');
                                if (arrParams.Length > 1)
                                {
                                    string[] arrFirm = arrParams[0].Split('=');//index 1 - firmNo
                                    string[] arrTable = arrParams[1].Split('=');//index 1 - masaNo


                                    // Only the company number must parse as int; the table value
                                    // is kept as raw text.
                                    if (arrFirm.Length > 1 && arrTable.Length > 1 && int.TryParse(arrFirm[1], out int firmNo))
                                    {
                                        try
                                        {
                                            // The reply wraps its data: result_BOOL marks success,
                                            // and the ToString() text of result_OBJECT is
                                            // deserialized as mbFirma.
                                            mbActionResult firm = await App._ServiceManager.GetSingleCompanyWithFirmNo(firmNo);

                                            // On success the company and table are stored on App
                                            // before MainPage is replaced; if the lookup reports
                                            // failure or returns no object, no message is shown
                                            // and scanning resumes.
                                            if (firm.result_BOOL == true && firm.result_OBJECT != null)
                                            {
                                                App.DefaultFirma = JsonConvert.DeserializeObject<mbFirma>(firm.result_OBJECT.ToString());
                                                App.MasaNo = arrTable[1];
                                                Xamarin.Forms.Application.Current.MainPage = new QRCategoryPage();
                                            }
                                        }
                                        catch (Exception)
                                        {
                                            // The request failed (e.g. the network dropped); the scanner reads on below.
                                            XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
                                        }
                                    }
                                    else
                                    {
                                        HelperPlugin.XFToast.LongMessage("İşlem yapılan QR Kod uygun değil.");
                                    }
                                    
                                }
                                else
                                {
                                    HelperPlugin.XFToast.LongMessage("İşlem yapılan QR Kod uygun değil.");
                                }
                            }
                            else
                            {
                                HelperPlugin.XFToast.LongMessage("İşlem yapılan QR Kod uygun değil.");
                            }
                        }
                        else
                        {
                            // An empty decode gets its own toast, separate from the one used for
                            // malformed codes.
                            HelperPlugin.XFToast.LongMessage("Lütfen QR Kod okutunuz.");
                        }
                    }
                    else
                        XFToast.LongMessage(ApplicationResource.lang_internet_baglantinizi_kontrol_ediniz);
                    // Runs on every path, including success and a caught exception, so analysis is
                    // always back on when handling ends.
                    zxing.IsAnalyzing = true;
                });
            };

            overlay = new ZXingDefaultOverlay
            {
                TopText = ApplicationResource.lang_urun_barkodunu_okutunuz,
                BottomText = ApplicationResource.lang_otomatik_tarama_yapilacaktir,
                ShowFlashButton = zxing.HasTorch,
                AutomationId = "zxingDefaultOverlay",
                HeightRequest = 50
            };

            // The overlay's flash button flips the torch state on the scanner.
            overlay.FlashButtonClicked += (sender, e) => {
                zxing.IsTorchOn = !zxing.IsTorchOn;
            };

            // The grid holds only the scanner view, in one star-sized row.
            var grid = new Grid();

            grid.Children.Add(zxing);
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            Content = grid;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            
            // Starts the camera each time the page is shown; OnDisappearing stops it before the
            // base call.
            zxing.IsScanning = true;
        }

        protected override void OnDisappearing()
        {
            zxing.IsScanning = false;
            base.OnDisappearing();
        }


        protected override bool OnBackButtonPressed()
        {
            // An open popup is closed first, animated and not awaited, before the main page is
            // switched.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync(true);
            }
            Xamarin.Forms.Application.Current.MainPage = App.OldPageCP;
            // Returning true tells the platform the back press was handled, so it does not run its
            // own back navigation.
            return true;
        }
    }
}
