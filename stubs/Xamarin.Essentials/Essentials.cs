// Stand-in for Xamarin.Essentials: connectivity as this machine has it; the browser and launcher print the address they would open.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>
    /// NetworkAccess is Internet as soon as any non-loopback interface is up and None otherwise. It
    /// never gives Unknown and makes no check that the Internet is reached.
    /// </summary>
    public enum NetworkAccess { Unknown, None, Internet }
    public enum ConnectionProfile { Unknown, Ethernet, WiFi, Cellular }

    public static class Connectivity
    {
        static IEnumerable<NetworkInterface> Up => NetworkInterface.GetAllNetworkInterfaces()
            .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback);

        public static NetworkAccess NetworkAccess => Up.Any() ? NetworkAccess.Internet : NetworkAccess.None;

        public static IEnumerable<ConnectionProfile> ConnectionProfiles => Up.Select(n => n.NetworkInterfaceType switch
        {
            NetworkInterfaceType.Wireless80211 => ConnectionProfile.WiFi,
            NetworkInterfaceType.Ethernet => ConnectionProfile.Ethernet,
            NetworkInterfaceType.Wwanpp or NetworkInterfaceType.Wwanpp2 => ConnectionProfile.Cellular,
            _ => ConnectionProfile.Unknown
        }).Distinct().ToList();
    }

    public static class Browser
    {
        public static Task OpenAsync(string uri)
        {
            Console.WriteLine("[browser] " + uri);
            return Task.CompletedTask;
        }
    }

    public static class Launcher
    {
        public static Task OpenAsync(Uri uri)
        {
            Console.WriteLine("[launcher] " + uri);
            return Task.CompletedTask;
        }
    }

    public static class AppInfo
    {
        /// <summary>The package name in the app's manifest, read when the platform starts (Platform.Init).</summary>
        public static string PackageName { get; internal set; }
    }
}
