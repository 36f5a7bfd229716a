using System.Collections.Generic;
using BrivoTix.ViewModels;

namespace BrivoTix.Helpers
{
    /// <summary>
    /// The settings that hold app models (AlrevelAirport, StopViewModel), stored as JSON.
    /// </summary>
    public static partial class Settings
    {
        /// <summary>
        /// The airport the user has picked; null when none is.
        /// </summary>
        public static AlrevelAirport UserSelectedAirport
        {
            get => GetObject<AlrevelAirport>(nameof(UserSelectedAirport));
            set => SetObject(nameof(UserSelectedAirport), value);
        }

        /// <summary>
        /// The trip planner's last used stops; null until some are stored.
        /// </summary>
        public static List<StopViewModel> LastUsedStationsCydeRa
        {
            get => GetObject<List<StopViewModel>>(nameof(LastUsedStationsCydeRa));
            set => SetObject(nameof(LastUsedStationsCydeRa), value);
        }
    }
}
