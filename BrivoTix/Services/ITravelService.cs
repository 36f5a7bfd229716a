using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BrivoTix.Services
{
    public interface ITravelService
    {
        /// <summary>Raised after each <see cref="Sync"/> with <see cref="TravelsSyncedEventArgs"/>.</summary>
        event EventHandler Synced;

        /// <summary>The travels followed on this device.</summary>
        List<Travel> Get();

        /// <summary>Stores a followed travel; false when it was not stored.</summary>
        bool Add(Travel travel);

        /// <summary>Removes a followed travel; false when it was not there.</summary>
        bool Delete(Travel travel);

        /// <summary>Merges with the follow-flight API (logged in) and refreshes each flight, then raises Synced.</summary>
        Task Sync();

        int TravelsCount();
    }
}
