/*
 * Holds one stop or place search result and maps its first four categories to icon file names for
 * display.
 */
using System.Collections.Generic;
using System.Linq;
using BrivoTix.Services.CydeRa;
using Xamarin.Essentials;

namespace BrivoTix.ViewModels
{
    public class StopViewModel
    {
        public bool LastUsed { get; set; }
        public bool UserPosition { get; set; } = false;
		public string CydeRaId { get; set; }
		public string Label { get; set; }
        public Xamarin.Essentials.Location Location { get; set; }
        public List<Category> Categories { get; set; } = new List<Category>();
        /// <summary>
        /// Each slot reads its index only when the list is long enough and gives null for a missing
        /// slot; the ?. handles a Categories set to null. Example: [BusStation, RailStation] gives
        /// Buss.png, Tog.png, null, null.
        /// </summary>
        public string StopCategory1 => Categories?.Any() == true ? SetCategortImage(Categories[0]) : null;
        public string StopCategory2 => Categories?.Count > 1 ? SetCategortImage(Categories[1]) : null;
        public string StopCategory3 => Categories?.Count > 2 ? SetCategortImage(Categories[2]) : null;
        public string StopCategory4 => Categories?.Count > 3 ? SetCategortImage(Categories[3]) : null;

        string SetCategortImage(Category category)
        {
            switch (category)
            {
                case Category.MetroStation:
                    return "tbane.png";
                case Category.BusStation:
                case Category.OnstreetBus:
                    return "Buss.png";
				case Category.RailStation:
					return "Tog.png";
                case Category.Poi:
                case Category.GroupOfStopPlaces:
                case Category.Vegadresse:
                case Category.Bydel:
                case Category.Street:
                    return "pin.png";
				case Category.FerryStop:
				case Category.HarbourPort:
					return "Ferge.png";
				case Category.OnstreetTram:
					return "trikk.png";
				case Category.Airport:
					return "Fly.png";
				// An unmapped category gives an empty string rather than null, so a present but
				// unmapped category differs from an absent slot.
				default:
                    return string.Empty;
            }
        }
    }
}
