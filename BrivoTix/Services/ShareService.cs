/*
 * Builds one line of text from a flight card and hands it to the phone's share sheet, with a
 * localized title; the bool tells whether sharing went ahead, and no error reaches the caller.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace BrivoTix.Services
{
    /// <summary>
    /// Shares a followed flight through the phone's share sheet: flight number, route, time and
    /// status, as the card shows them.
    /// </summary>
    public class ShareService : IShareService
    {
        public async Task<bool> ShareFlightSimpleSms(FlightTravelCardViewModel card)
        {
            if (card?.Travel?.Flight == null)
            {
                return false;
            }

            // Starts with a space and ends with a period so it follows the date's period; empty
            // without a status, and the status date is added only for a new time.
            var status = card.HasDepartureArrivalStatus ? $" {card.DepartureArrivalStatus}{(card.IsNewTime ? " " + card.StatusDate : string.Empty)}." : string.Empty;
            // Trim removes the trailing space left when GateBelt is empty.
            var text = $"{card.FlightName}: {card.Status.DepartureAirport} - {card.Status.ArrivalAirport}, {card.Date} {card.Time}.{status} {card.GateBelt}".Trim();
            try
            {
                await Share.RequestAsync(new ShareTextRequest(text, this.GetText("FlightPage.ShareFlight")));
                return true;
            }
            catch (Exception ex)
            {
                // Reported, not rethrown.
                this.AppCenterCrashReport(nameof(ShareFlightSimpleSms), ex);
                return false;
            }
        }
    }
}
