// Stand-in for Xamarin.Forms.GoogleMaps' Map: a View keeping its pins and camera; pin clicks are raised from outside (SendPinClicked) instead of by a map renderer.
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Xamarin.Forms.GoogleMaps
{
    public enum MapType
    {
        Street
    }

    public class MapLongClickedEventArgs : EventArgs
    {
        public MapLongClickedEventArgs(Position point) => Point = point;

        /// <summary>Where the map was pressed.</summary>
        public Position Point { get; }
    }

    public class Map : View
    {
        public static readonly BindableProperty MapTypeProperty =
            BindableProperty.Create(nameof(MapType), typeof(MapType), typeof(Map), MapType.Street);

        public static readonly BindableProperty HasScrollEnabledProperty =
            BindableProperty.Create(nameof(HasScrollEnabled), typeof(bool), typeof(Map), true);

        public static readonly BindableProperty HasZoomEnabledProperty =
            BindableProperty.Create(nameof(HasZoomEnabled), typeof(bool), typeof(Map), true);

        public static readonly BindableProperty InitialCameraUpdateProperty =
            BindableProperty.Create(nameof(InitialCameraUpdate), typeof(CameraUpdate), typeof(Map), null);

        public MapType MapType
        {
            get => (MapType)GetValue(MapTypeProperty);
            set => SetValue(MapTypeProperty, value);
        }

        public bool HasScrollEnabled
        {
            get => (bool)GetValue(HasScrollEnabledProperty);
            set => SetValue(HasScrollEnabledProperty, value);
        }

        public bool HasZoomEnabled
        {
            get => (bool)GetValue(HasZoomEnabledProperty);
            set => SetValue(HasZoomEnabledProperty, value);
        }

        /// <summary>Camera the map opens with.</summary>
        public CameraUpdate InitialCameraUpdate
        {
            get => (CameraUpdate)GetValue(InitialCameraUpdateProperty);
            set => SetValue(InitialCameraUpdateProperty, value);
        }

        /// <summary>The markers on the map.</summary>
        public ObservableCollection<Pin> Pins { get; } = new ObservableCollection<Pin>();

        public event EventHandler<MapLongClickedEventArgs> MapLongClicked;

        public void MoveToRegion(MapSpan mapSpan, bool animate = true) { }

        /// <summary>The user taps a marker of this map: the pin raises its Clicked. Returns false for a pin not on the map.</summary>
        public bool SendPinClicked(Pin pin)
        {
            if (pin == null || !Pins.Contains(pin))
                return false;
            pin.SendClicked();
            return true;
        }
    }
}
