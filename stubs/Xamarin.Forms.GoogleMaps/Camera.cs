// Stand-in for Xamarin.Forms.GoogleMaps' CameraUpdate, CameraUpdateFactory, BitmapDescriptor and BitmapDescriptorFactory: a camera target and a marker icon drawn from a view, holding nothing (no renderer reads them).
namespace Xamarin.Forms.GoogleMaps
{
    public sealed class CameraUpdate
    {
        internal CameraUpdate() { }
    }

    public static class CameraUpdateFactory
    {
        public static CameraUpdate NewPositionZoom(Position position, double zoom) => new CameraUpdate();
    }

    public sealed class BitmapDescriptor
    {
        internal BitmapDescriptor() { }
    }

    public static class BitmapDescriptorFactory
    {
        public static BitmapDescriptor FromView(View view) => new BitmapDescriptor();
    }
}
