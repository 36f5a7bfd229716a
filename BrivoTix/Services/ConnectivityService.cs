/*
 * Wraps Xamarin.Essentials connectivity and counts only full internet access as connected. Local
 * or constrained access reads as false, both in the query and in the change event, which this
 * class raises again with itself as the sender.
 */
using System;
using Xamarin.Essentials;

namespace BrivoTix.Services
{
    public class ConnectivityService : IConnectivityService
    {
        public event EventHandler<ConnectionChangedEventArgs> OnConnectionChange;

        public ConnectivityService()
        {
            Connectivity.ConnectivityChanged += (sender, e) =>
                OnConnectionChange?.Invoke(this, new ConnectionChangedEventArgs { IsConnected = e.NetworkAccess == NetworkAccess.Internet });
        }

        public bool IsConnectedToInternet()
        {
            return Connectivity.NetworkAccess == NetworkAccess.Internet;
        }
    }
}
