/*
 * Most methods here make one GET or POST through the base REST helpers and turn any exception into
 * null or false, so callers check the result instead of catching. AirportHasChargers builds on
 * GetEvChargers and reads only the lot and charger counts of its answer. GetTransactions chooses
 * between a guest's id query and the logged-in list by whether ids were passed at all. The class
 * keeps no state besides the constant base address.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BrivoTix.Services.Web.EvChargingService
{
    /// <summary>
    /// Client of the EV charging API. A charging is registered first, paid on the payment
    /// terminal, and started only after the payment went through. A logged-in user's sessions are
    /// the ones registered with the user's e-mail; a guest's are found again by their ids.
    /// </summary>
    public class EvChargingService : BaseRestService, IEvChargingService
    {
        #region Private Fields

        private const string baseUrl = "https://ev-charging.example/api/";

        #endregion Private Fields

        #region Public Methods

        public async Task<List<ParkingLot>> GetEvChargers(string iata)
        {
            try
            {
                return await GetJsonAsync<List<ParkingLot>>($"{baseUrl}chargers?airport={iata}", null, false);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public async Task<IEnumerable<InfoDesc>> GetInfoPageText()
        {
            try
            {
                // Both text calls send the app's current language with each request, so a language
                // change takes effect on the next call without any reset.
                return await GetJsonAsync<List<InfoDesc>>($"{baseUrl}texts/info?language={LanguageHelper.CurrentLanguage()}", null, false);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public async Task<StartChargingInfoDto> GetStartChargingText()
        {
            try
            {
                return await GetJsonAsync<StartChargingInfoDto>($"{baseUrl}texts/start-charging?language={LanguageHelper.CurrentLanguage()}", null, false);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public async Task<TransactionRegistration> RegisterTransation(string iata, string chargingPointId, string connectorId, string email, string creditCardId, string returnUrl, string parkingLot)
        {
            try
            {
                // The anonymous object is serialised as the request body, so its property names
                // are the field names the API receives; renaming one changes the request.
                var registration = new
                {
                    Iata = iata,
                    ChargingPointId = chargingPointId,
                    ConnectorId = connectorId,
                    Email = email,
                    CreditCardId = creditCardId,
                    ReturnUrl = returnUrl,
                    ParkingLot = parkingLot
                };
                return await PostJsonAsync<TransactionRegistration>($"{baseUrl}transactions", registration, false);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public async Task<bool> StartTransaction(string transactionId)
        {
            try
            {
                // A transaction whose payment was not made is refused, which gives false here.
                return await PostJsonAsync<Transaction>($"{baseUrl}transactions/{transactionId}/start", null, false) != null;
            }
            catch (Exception)
            {
                // A network or server error also ends here as false, so a caller cannot tell a
                // refused payment from a failed call.
                return false;
            }
        }

        public async Task<bool> AirportHasChargers(string iata)
        {
            var parkingLots = await GetEvChargers(iata);
            // True only when some lot has at least one charging point. A null list from a failed
            // call, an empty list, or lots whose ChargingPoints are all null or empty all give
            // false. For example, two lots, one with null points and one with three, give true.
            return parkingLots?.Any(lot => lot.ChargingPoints?.Any() == true) == true;
        }

        public async Task<List<Transaction>> GetTransactions(IEnumerable<string> transactionIds)
        {
            // A guest with no stored sessions has none to ask for.
            if (transactionIds?.Any() == false)
            {
                // This runs only for a non-null, empty sequence. For null, null?.Any() is null
                // rather than false, so null falls through to the logged-in branch.
                return new List<Transaction>();
            }
            try
            {
                // With null ids the user's own list is fetched, and only that branch passes true
                // as the last argument. Otherwise the ids are joined with commas and escaped as
                // one query value, so ids a1 and b2 give ids=a1%2Cb2.
                return transactionIds == null
                    ? await GetJsonAsync<List<Transaction>>($"{baseUrl}transactions", null, true)
                    : await GetJsonAsync<List<Transaction>>($"{baseUrl}transactions?ids={Uri.EscapeDataString(string.Join(",", transactionIds))}", null, false);
            }
            catch (Exception)
            {
                return null;
            }
        }

        #endregion Public Methods
    }
}
