using System;

namespace BrivoTix.Services
{
    /// <summary>Raised by <see cref="ITravelService.Synced"/>; ErrorMessage is set when the sync failed.</summary>
    public class TravelsSyncedEventArgs : EventArgs
    {
        public string ErrorMessage { get; set; }
    }
}
