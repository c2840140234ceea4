// Stand-in for Xamarin.Forms.GoogleMaps' CameraUpdate, CameraUpdateFactory, BitmapDescriptor and BitmapDescriptorFactory: a camera target and a marker icon drawn from a view.
namespace Xamarin.Forms.GoogleMaps
{
    public sealed class CameraUpdate
    {
        internal CameraUpdate(Position position, double zoom)
        {
            Position = position;
            Zoom = zoom;
        }

        public Position Position { get; }

        public double Zoom { get; }
    }

    public static class CameraUpdateFactory
    {
        public static CameraUpdate NewPositionZoom(Position position, double zoom) => new CameraUpdate(position, zoom);
    }

    public sealed class BitmapDescriptor
    {
        internal BitmapDescriptor(View view) => View = view;

        /// <summary>The view the marker icon is drawn from.</summary>
        public View View { get; }
    }

    public static class BitmapDescriptorFactory
    {
        public static BitmapDescriptor FromView(View view) => new BitmapDescriptor(view);
    }
}
