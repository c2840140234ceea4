// Stand-in for the Xam.Plugin.Geolocator package (Plugin.Geolocator): the GPS fix is DRATALIO_POSITION="lat,lon" (default 41.0082,28.9784; "off": no fix, the request times out).
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;

namespace Plugin.Geolocator.Abstractions
{
    public class Position
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public class Address
    {
        public string AdminArea { get; set; }
        public string SubAdminArea { get; set; }
        public string Thoroughfare { get; set; }
    }

    public interface IGeolocator
    {
        double DesiredAccuracy { get; set; }
        Task<Position> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false);
        Task<Position> GetLastKnownLocationAsync();
    }
}

namespace Plugin.Geolocator
{
    public static class CrossGeolocator
    {
        static readonly IGeolocator current = new GeolocatorImplementation();

        public static IGeolocator Current => current;
    }

    class GeolocatorImplementation : IGeolocator
    {
        public double DesiredAccuracy { get; set; } = 100;

        /// <summary>
        /// This stub ignores timeout, token and includeHeading and answers at once; the plugin
        /// waits for a fix from the device's location services.
        /// </summary>
        public Task<Position> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false)
            => Task.FromResult(DevicePosition());

        /// <summary>
        /// Gives the same configured position; the plugin returns a cached fix, or null when none
        /// is cached.
        /// </summary>
        public Task<Position> GetLastKnownLocationAsync() => Task.FromResult(DevicePosition());

        /// <summary>The device's position: DRATALIO_POSITION as "latitude,longitude" with a dot decimal separator; with "off" no fix comes and the request times out.</summary>
        static Position DevicePosition()
        {
            var text = Environment.GetEnvironmentVariable("DRATALIO_POSITION");
            if (text == "off")
                throw new TaskCanceledException("No position within the timeout: location services are off.");
            if (string.IsNullOrWhiteSpace(text))
                text = "41.0082,28.9784";
            var parts = text.Split(',');
            return new Position
            {
                Latitude = double.Parse(parts[0].Trim(), CultureInfo.InvariantCulture),
                Longitude = double.Parse(parts[1].Trim(), CultureInfo.InvariantCulture)
            };
        }
    }
}
