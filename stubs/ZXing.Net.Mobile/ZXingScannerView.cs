// Stand-in for ZXing.Net.Mobile.Forms' ZXingScannerView: the camera view; a scan is delivered to it from outside through RaiseScanResult.
using Xamarin.Forms;
using ZXing.Mobile;

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingScannerView : View
    {
        public delegate void ScanResultDelegate(Result result);

        /// <summary>Raised for each decoded barcode while scanning and analysing.</summary>
        public event ScanResultDelegate OnScanResult;

        public static readonly BindableProperty IsScanningProperty =
            BindableProperty.Create(nameof(IsScanning), typeof(bool), typeof(ZXingScannerView), false);

        public static readonly BindableProperty IsAnalyzingProperty =
            BindableProperty.Create(nameof(IsAnalyzing), typeof(bool), typeof(ZXingScannerView), true);

        public static readonly BindableProperty IsTorchOnProperty =
            BindableProperty.Create(nameof(IsTorchOn), typeof(bool), typeof(ZXingScannerView), false);

        /// <summary>Camera running (the pages set it in OnAppearing / OnDisappearing).</summary>
        public bool IsScanning
        {
            get => (bool)GetValue(IsScanningProperty);
            set => SetValue(IsScanningProperty, value);
        }

        /// <summary>Frames are decoded; off, the camera runs but no result is raised.</summary>
        public bool IsAnalyzing
        {
            get => (bool)GetValue(IsAnalyzingProperty);
            set => SetValue(IsAnalyzingProperty, value);
        }

        public bool IsTorchOn
        {
            get => (bool)GetValue(IsTorchOnProperty);
            set => SetValue(IsTorchOnProperty, value);
        }

        /// <summary>No camera flash here.</summary>
        public bool HasTorch => false;

        public MobileBarcodeScanningOptions Options { get; set; } = new MobileBarcodeScanningOptions();

        /// <summary>
        /// Delivers a barcode the camera would have read. It reaches OnScanResult only while
        /// IsScanning and IsAnalyzing are on and when its format is among Options.PossibleFormats
        /// (if any are given). Returns whether it was delivered.
        /// </summary>
        public bool RaiseScanResult(Result result)
        {
            if (result == null || !IsScanning || !IsAnalyzing)
                return false;
            var options = Options;
            if (options?.PossibleFormats != null && options.PossibleFormats.Count > 0 && !options.PossibleFormats.Contains(result.BarcodeFormat))
                return false;
            OnScanResult?.Invoke(result);
            return true;
        }
    }
}
