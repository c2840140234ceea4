// Stand-in for the Xamarin.Essentials package (its netstandard build throws on every device call): permissions granted, GPS fix from DRATALIO_POSITION="lat,lon" (default 41.0082,28.9784; "off": location services off), network state of this machine.
using System;
using System.Globalization;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum PermissionStatus
    {
        Unknown,
        Granted
    }

    public static class Permissions
    {
        public abstract class BasePermission
        {
            /// <summary>Every permission counts as granted on this machine.</summary>
            public virtual Task<PermissionStatus> CheckStatusAsync() => Task.FromResult(PermissionStatus.Granted);

            public virtual Task<PermissionStatus> RequestAsync() => Task.FromResult(PermissionStatus.Granted);
        }

        public class LocationWhenInUse : BasePermission
        {
        }
    }

    public class PermissionException : UnauthorizedAccessException
    {
        public PermissionException(string message) : base(message)
        {
        }
    }

    public class FeatureNotEnabledException : InvalidOperationException
    {
        public FeatureNotEnabledException(string message) : base(message)
        {
        }
    }

    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public enum GeolocationAccuracy
    {
        Medium
    }

    public class GeolocationRequest
    {
        public GeolocationRequest(GeolocationAccuracy accuracy)
        {
            DesiredAccuracy = accuracy;
        }

        public GeolocationAccuracy DesiredAccuracy { get; set; }
    }

    public static class Geolocation
    {
        public static Task<Location> GetLastKnownLocationAsync() => Task.FromResult(DeviceLocation());

        public static Task<Location> GetLocationAsync(GeolocationRequest request) => Task.FromResult(DeviceLocation());

        /// <summary>The device's position: DRATALIO_POSITION as "latitude,longitude" with a dot decimal separator; "off" when location services are off.</summary>
        static Location DeviceLocation()
        {
            var text = Environment.GetEnvironmentVariable("DRATALIO_POSITION");
            if (text == "off")
                throw new FeatureNotEnabledException("Location services are not enabled on the device.");
            if (string.IsNullOrWhiteSpace(text))
                text = "41.0082,28.9784";
            var parts = text.Split(',');
            return new Location(double.Parse(parts[0].Trim(), CultureInfo.InvariantCulture),
                                double.Parse(parts[1].Trim(), CultureInfo.InvariantCulture));
        }
    }

    public enum NetworkAccess
    {
        None,
        Internet
    }

    public static class Connectivity
    {
        /// <summary>Internet when any network interface of this machine is up (loopback counts).</summary>
        public static NetworkAccess NetworkAccess =>
            NetworkInterface.GetAllNetworkInterfaces().Any(n =>
                n.OperationalStatus == OperationalStatus.Up || n.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                ? NetworkAccess.Internet
                : NetworkAccess.None;
    }
}
