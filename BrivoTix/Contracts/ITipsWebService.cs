/*
 * Fetches tips and offers: those matching one planned travel, and all active ones for an IATA
 * code.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BrivoTix.Services;
using BrivoTix.Services.Models;

namespace BrivoTix.Contracts
{
    public interface ITipsWebService
    {
        Task<Offers> GetTipsTravel(Travel travel);
        Task<List<Offer>> GetAllActiveTipsAndOffersIata(string iata);
    }
}
