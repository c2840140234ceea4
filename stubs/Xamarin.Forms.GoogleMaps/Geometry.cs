// Stand-in for Xamarin.Forms.GoogleMaps' Position, Distance and MapSpan: a coordinate, a length and a region around a centre.
using System;

namespace Xamarin.Forms.GoogleMaps
{
    public struct Position
    {
        /// <summary>
        /// Keeps values as given; the library's Position clamps latitude to ±90 and longitude to
        /// ±180.
        /// </summary>
        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }
    }

    public struct Distance
    {
        public Distance(double meters) => Meters = meters;

        public double Meters { get; }

        public static Distance FromKilometers(double kilometers) => new Distance(kilometers * 1000);
    }

    public sealed class MapSpan
    {
        MapSpan(Position center, Distance radius)
        {
            Center = center;
            Radius = radius;
        }

        public Position Center { get; }

        public Distance Radius { get; }

        public static MapSpan FromCenterAndRadius(Position center, Distance radius) => new MapSpan(center, radius);
    }
}
