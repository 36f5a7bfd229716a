using System;

namespace BrivoTix.Services
{
    /// <summary>
    /// Whether the device can reach the internet, and a notice when that changes.
    /// </summary>
    public interface IConnectivityService
    {
        event EventHandler<ConnectionChangedEventArgs> OnConnectionChange;

        bool IsConnectedToInternet();
    }

    public class ConnectionChangedEventArgs : EventArgs
    {
        public bool IsConnected { get; set; }
    }
}
