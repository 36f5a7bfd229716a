using System.Collections.Generic;

namespace BrivoTix.Services.Models
{
    /// <summary>The tips for a flight: those for the departure airport and those for the arrival airport.</summary>
    public class Offers
    {
        public List<Offer> Departure { get; set; }
        public List<Offer> Arrival { get; set; }
    }
}
