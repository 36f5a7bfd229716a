/*
 * Lists, deletes and registers the user's cards through authorised calls. Each method reports any
 * exception and returns null or false instead of throwing. Adding a card posts returnUrl to the
 * registrations endpoint and hands back the TerminalUrl from the reply.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrivoTix.Services.CreditCardService.Models;

namespace BrivoTix.Services.CreditCardService
{
    /// <summary>The logged-in user's payment cards at the airport's card API.</summary>
    public class CreditCardService : BaseRestService, ICreditCardService
    {
        private const string baseUrl = "https://creditcards.example/api/v1/cards";

        public async Task<List<CreditCard>> GetCards()
        {
            try
            {
                return await GetJsonAsync<List<CreditCard>>(baseUrl, null, true);
            }
            catch (Exception ex)
            {
                this.AppCenterCrashReport(nameof(GetCards), ex, null);
                return null;
            }
        }

        public async Task<bool> DeleteCard(string cardId)
        {
            try
            {
                // Uses the non-generic delete: any success status counts, and the reply body is
                // ignored.
                await DeleteAsync($"{baseUrl}/{Uri.EscapeDataString(cardId)}", true);
                return true;
            }
            catch (Exception ex)
            {
                this.AppCenterCrashReport(nameof(DeleteCard), ex, null);
                return false;
            }
        }

        public async Task<string> GetAddCardUrl(string returnUrl)
        {
            try
            {
                // Posts {"ReturnUrl": ...} and reads only TerminalUrl from the reply; an empty
                // reply gives null.
                var registration = await PostJsonAsync<CardRegistration>($"{baseUrl}/registrations", new { ReturnUrl = returnUrl }, true);
                return registration?.TerminalUrl;
            }
            catch (Exception ex)
            {
                this.AppCenterCrashReport(nameof(GetAddCardUrl), ex, null);
                return null;
            }
        }

        /// <summary>
        /// Private reply shape; Newtonsoft skips any other properties in the reply.
        /// </summary>
        private class CardRegistration
        {
            public string TerminalUrl { get; set; }
        }
    }
}
