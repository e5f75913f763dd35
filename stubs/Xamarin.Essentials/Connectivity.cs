// Stands in for Xamarin.Essentials' Connectivity: this machine's network, read from its network
// interfaces. The loopback interface counts as Internet, since the app's server stand-in is
// reached through it.
using System;
using System.Linq;
using System.Net.NetworkInformation;

namespace Xamarin.Essentials
{
    public enum NetworkAccess
    {
        None,
        Internet
    }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public ConnectivityChangedEventArgs(NetworkAccess networkAccess)
        {
            NetworkAccess = networkAccess;
        }

        public NetworkAccess NetworkAccess { get; }
    }

    public static class Connectivity
    {
        static Connectivity()
        {
            NetworkChange.NetworkAddressChanged += (s, e) =>
            {
                ConnectivityChanged?.Invoke(null, new ConnectivityChangedEventArgs(NetworkAccess));
            };
        }

        public static NetworkAccess NetworkAccess
        {
            get
            {
                bool up = NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus == OperationalStatus.Up || (n.NetworkInterfaceType == NetworkInterfaceType.Loopback && n.OperationalStatus != OperationalStatus.Down));
                return up ? NetworkAccess.Internet : NetworkAccess.None;
            }
        }

        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;
    }
}
