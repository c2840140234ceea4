// Stand-in for ZXing.Net.Mobile's MobileBarcodeScanningOptions (ZXing.Mobile): the decoder settings a scanner view is given.
using System.Collections.Generic;
using ZXing;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanningOptions
    {
        public bool? UseFrontCameraIfAvailable { get; set; }

        /// <summary>Formats the scanner decodes; empty means every format.</summary>
        public List<BarcodeFormat> PossibleFormats { get; set; } = new List<BarcodeFormat>();

        public bool? TryHarder { get; set; }

        public bool? AutoRotate { get; set; }

        public bool? TryInverted { get; set; }

        /// <summary>Milliseconds between two results of a continuous scan.</summary>
        public int DelayBetweenContinuousScans { get; set; }
    }
}
