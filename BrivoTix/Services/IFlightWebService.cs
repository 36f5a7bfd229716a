using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using FlightsApi.Shared.Business.Flights.Models;

namespace BrivoTix.Services
{
    public interface IFlightWebService
    {
        /// <summary>One flight leg by id ("SK4011-OSL-BGO-20261214"); null when there is none.</summary>
        Task<FormattedLegFlightItem> FlightLeg(string flightId);

        /// <summary>Flights departing from or arriving at an airport on a local date; null on failure.</summary>
        Task<List<FormattedFlightItem>> SearchFlights(string iata, DateTime date, Direction direction);
    }
}
