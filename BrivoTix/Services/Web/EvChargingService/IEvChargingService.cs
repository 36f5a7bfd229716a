using System.Collections.Generic;
using System.Threading.Tasks;

namespace BrivoTix.Services.Web.EvChargingService
{
    /// <summary>
    /// EV charging at the airports' car parks: chargers, texts, registering and starting a paid
    /// charging, and the charging sessions to show. A failed call gives null (or false).
    /// </summary>
    public interface IEvChargingService
    {
        Task<List<ParkingLot>> GetEvChargers(string iata);
        Task<IEnumerable<InfoDesc>> GetInfoPageText();
        Task<StartChargingInfoDto> GetStartChargingText();
        Task<TransactionRegistration> RegisterTransation(string iata, string chargingPointId, string connectorId, string email, string creditCardId, string returnUrl, string parkingLot);
        Task<bool> StartTransaction(string transactionId);
        Task<bool> AirportHasChargers(string iata);
        /// <summary>
        /// A guest's sessions by their ids; without ids, the logged-in user's sessions.
        /// </summary>
        Task<List<Transaction>> GetTransactions(IEnumerable<string> transactionIds);
    }
}
