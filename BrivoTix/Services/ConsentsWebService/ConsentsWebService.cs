/*
 * Reads and updates consents through authorised calls, so each call attaches the logged-in user's
 * token. Every method catches all exceptions, reports them, and returns null or false. A caller
 * therefore sees the same result for a network fault and for an error status.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrivoTix.Services.ConsentsWebService.Models;

namespace BrivoTix.Services.ConsentsWebService
{
    /// <summary>The logged-in user's consents at the airport's consents API.</summary>
    public class ConsentsWebService : BaseRestService, IConsentsWebService
    {
        private const string baseUrl = "https://consents.example/api/v1/consents";

        public async Task<IEnumerable<Consent>> Check()
        {
            try
            {
                return await GetJsonAsync<List<Consent>>($"{baseUrl}/renewals?language={LanguageHelper.CurrentLanguage()}", null, true);
            }
            catch (Exception ex)
            {
                this.AppCenterCrashReport(nameof(Check), ex, null);
                return null;
            }
        }

        public async Task<List<ConsentsGrouped>> GetConsents()
        {
            try
            {
                return await GetJsonAsync<List<ConsentsGrouped>>($"{baseUrl}?language={LanguageHelper.CurrentLanguage()}", null, true);
            }
            catch (Exception ex)
            {
                this.AppCenterCrashReport(nameof(GetConsents), ex, null);
                return null;
            }
        }

        public async Task<bool> SaveConsent(Consent consent)
        {
            try
            {
                // Only HasConsented is sent, serialised as {"HasConsented":true} or false, and the
                // reply body is ignored. A null consent or a null Id throws inside the try and so
                // returns false.
                await PutJsonAsync<object>($"{baseUrl}/{Uri.EscapeDataString(consent.Id)}", new { consent.HasConsented }, true);
                return true;
            }
            catch (Exception ex)
            {
                this.AppCenterCrashReport(nameof(SaveConsent), ex, null);
                return false;
            }
        }
    }
}
