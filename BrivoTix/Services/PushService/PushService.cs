/*
 * Subscribes or unsubscribes a travel's flight leg at the push API, wrapping every failure, a null
 * travel included, in PushNotificationSubscriptionException so callers catch one type.
 */
using System;
using System.Threading.Tasks;

namespace BrivoTix.Services.PushService
{
    /// <summary>Registers followed flights with the airport's flight push API.</summary>
    public class PushService : BaseRestService, IPushService
    {
        private const string baseUrl = "https://push.example/api/v1/subscriptions";

        public async Task Subscribe(Travel travel)
        {
            try
            {
                // Intention is sent as the enum's name, not its number, and the language is read
                // anew at each call.
                await PostJsonAsync<object>(baseUrl, new
                {
                    FlightLegId = travel.Flight.Id,
                    Intention = travel.TravelContext.ToString(),
                    Language = LanguageHelper.CurrentLanguage()
                }, false);
            }
            catch (Exception ex)
            {
                // The message uses null-conditional access so building it cannot throw again for a
                // null travel.
                throw new PushNotificationSubscriptionException($"Could not subscribe to {travel?.Flight?.Id}", ex);
            }
        }

        public async Task Unsubscribe(Travel travel)
        {
            try
            {
                // The leg id is escaped because it goes into the path.
                await DeleteAsync($"{baseUrl}/{Uri.EscapeDataString(travel.Flight.Id)}", false);
            }
            catch (Exception ex)
            {
                throw new PushNotificationSubscriptionException($"Could not unsubscribe from {travel?.Flight?.Id}", ex);
            }
        }
    }
}
