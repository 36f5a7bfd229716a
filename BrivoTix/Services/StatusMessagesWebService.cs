/*
 * Fetches the disruption messages for one airport in the current app language; any failure is
 * reported and gives null, so null stands for a failed call.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BrivoTix.Services
{
    /// <summary>Disruption messages from the airport's status API, in the app language.</summary>
    public class StatusMessagesWebService : BaseRestService, IStatusMessagesWebService
    {
        private const string baseUrl = "https://status.example/api/v1/messages";

        public async Task<List<StatusMessage>> GetStatusMessageFor(string iata)
        {
            try
            {
                // The language is read on every call, so a switch of app language takes effect at
                // the next fetch.
                return await GetJsonAsync<List<StatusMessage>>($"{baseUrl}?airport={iata}&language={LanguageHelper.CurrentLanguage()}", null, false);
            }
            catch (Exception ex)
            {
                this.AppCenterCrashReport(nameof(GetStatusMessageFor), ex, null);
                return null;
            }
        }
    }
}
