// Stand-in for Xamarin.Forms.GoogleMaps' Pin: a marker with its label, address, position, icon and tag.
using System;

namespace Xamarin.Forms.GoogleMaps
{
    public enum PinType
    {
        Place
    }

    public class Pin
    {
        public PinType Type { get; set; }

        public string Label { get; set; }

        public string Address { get; set; }

        public Position Position { get; set; }

        public BitmapDescriptor Icon { get; set; }

        /// <summary>Any value the app attaches to the marker.</summary>
        public object Tag { get; set; }

        /// <summary>The marker lies flat on the map.</summary>
        public bool Flat { get; set; }

        /// <summary>Raised with the pin as sender when its marker is tapped (Map.SendPinClicked).</summary>
        public event EventHandler Clicked;

        internal void SendClicked() => Clicked?.Invoke(this, EventArgs.Empty);
    }
}
