/*
 * Builds parking API requests from the given DTOs and values, sends them through the inherited
 * JSON helpers and hands back the parsed result. Every method catches any exception and returns
 * null or false instead, so a failed call, an empty answer and a null argument all look the same
 * to callers. A search gives products, ReserveParking gives the terminal page and a transaction,
 * and that TransactionId is what ConfirmParkingDTO carries to ConfirmParking; bookings are then
 * listed by date and changed or cancelled by their Guid.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrivoTix.Services.Models;

namespace BrivoTix.Services
{
    /// <summary>
    /// Client of the parking API. Reservations are paid on the payment terminal, which returns to
    /// the app's payment return address; only then can the reservation be confirmed.
    /// </summary>
    public class ParkingService : BaseRestService, IParkingService
    {
        #region Private Fields

        private const string baseUrl = "https://parking.example/api/";
        private const string paymentReturnUrl = "https://i-am-coming-back-from-payment.com";
        /// <summary>
        /// The colon is escaped so it is written as a literal colon rather than the culture's time
        /// separator; HH is 24-hour, so half past two in the afternoon goes out as ...T14:30, with
        /// no seconds and no time zone.
        /// </summary>
        private const string dateFormat = "yyyy-MM-ddTHH\\:mm";

        #endregion Private Fields

        #region Public Methods

        public async Task<IEnumerable<Parking>> FindParking(string iata, DateTime from, DateTime to, string discountCode, string accessToken)
        {
            try
            {
                // Anonymous searches send no token; a logged-in user's token is sent as given.
                var headers = accessToken.IsPresent() ? new Dictionary<string, string> { { "Authorization", $"Bearer {accessToken}" } } : null;
                // A null discount code is sent as an empty promotionCode value, and the code is
                // URL-escaped; both dates are formatted as they are, whatever their Kind.
                string requestUrl = $"{baseUrl}products?airport={iata}&from={from.ToString(dateFormat)}&to={to.ToString(dateFormat)}&promotionCode={Uri.EscapeDataString(discountCode ?? string.Empty)}";
                return await GetJsonAsync<List<Parking>>(requestUrl, headers, false);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public async Task<bool> ChangeParkingInformation(ChangeParkingDTO changeParking)
        {
            try
            {
                // True only when the PUT gives back a booking; a null DTO throws on Guid inside
                // the try and so also gives false.
                return await PutJsonAsync<Booking>($"{baseUrl}bookings/{changeParking.Guid}", changeParking, true) != null;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public async Task<ParkingPaymentData> ReserveParking(ReserveParkingDTO reserveParking)
        {
            try
            {
                // The return address is escaped into the query so the terminal can send the user
                // back to it after paying.
                return await PostJsonAsync<ParkingPaymentData>($"{baseUrl}reservations?returnUrl={Uri.EscapeDataString(paymentReturnUrl)}", reserveParking, false);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public async Task<ConfirmedParking> ConfirmParking(ConfirmParkingDTO confirmParking)
        {
            try
            {
                // A reservation whose payment was not made is refused, which gives null here.
                return await PostJsonAsync<ConfirmedParking>($"{baseUrl}reservations/confirm", confirmParking, false);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public async Task<Booking> CancelParking(CancelParkingDTO cancelParking)
        {
            try
            {
                return await DeleteAsync<Booking>($"{baseUrl}bookings/{cancelParking.Guid}?airport={cancelParking.Iata}", true);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public async Task<Booking> PostBooking(PostBookingDTO postBooking)
        {
            try
            {
                return await PostJsonAsync<Booking>($"{baseUrl}bookings", postBooking, true);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public async Task<List<Booking>> GetBookings(DateTime fromDate, int amount, int skip)
        {
            try
            {
                // amount and skip go into the query unchanged, so paging is done by the server.
                return await GetJsonAsync<List<Booking>>($"{baseUrl}bookings?from={fromDate.ToString(dateFormat)}&amount={amount}&skip={skip}", null, true);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public async Task<IEnumerable<Booking>> GetBookingsStartedBeforeFlight(DateTime departureLocal)
        {
            try
            {
                // The time is formatted without conversion, and the format has no zone, so a UTC
                // value would be sent as its UTC clock time.
                return await GetJsonAsync<List<Booking>>($"{baseUrl}bookings?startedBefore={departureLocal.ToString(dateFormat)}", null, true);
            }
            catch (Exception)
            {
                return null;
            }
        }

        #endregion Public Methods
    }
}
