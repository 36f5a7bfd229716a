// Stand-in for Xamarin.Essentials.Connectivity: the phone's network is this machine's. Internet
// while a network interface other than loopback is up, else none; a change of that is reported
// through ConnectivityChanged.
using System;
using System.Net.NetworkInformation;

namespace Xamarin.Essentials
{
    public static class Connectivity
    {
        static EventHandler<ConnectivityChangedEventArgs> connectivityChanged;
        static NetworkAccess lastAccess;

        /// <summary>
        /// Only Internet or None comes out, from whether any network interface other than loopback
        /// is up; the real Xamarin.Essentials property can also report Local, ConstrainedInternet
        /// or Unknown.
        /// </summary>
        public static NetworkAccess NetworkAccess =>
            NetworkInterface.GetIsNetworkAvailable() ? NetworkAccess.Internet : NetworkAccess.None;

        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged
        {
            add
            {
                // The machine is watched only while someone listens.
                if (connectivityChanged == null)
                {
                    lastAccess = NetworkAccess;
                    NetworkChange.NetworkAvailabilityChanged += OnNetworkAvailabilityChanged;
                }
                connectivityChanged += value;
            }
            remove
            {
                connectivityChanged -= value;
                if (connectivityChanged == null)
                    NetworkChange.NetworkAvailabilityChanged -= OnNetworkAvailabilityChanged;
            }
        }

        static void OnNetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
        {
            var access = NetworkAccess;
            if (access == lastAccess)
                return;
            lastAccess = access;
            connectivityChanged?.Invoke(null, new ConnectivityChangedEventArgs(access));
        }
    }

    public enum NetworkAccess
    {
        Unknown,
        None,
        Local,
        ConstrainedInternet,
        Internet
    }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public ConnectivityChangedEventArgs(NetworkAccess access) => NetworkAccess = access;

        public NetworkAccess NetworkAccess { get; }
    }
}
