using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrivoTix.Services.Models;

namespace BrivoTix.Services
{
    /// <summary>
    /// Parking at the airports: products for a period, reservation with payment, and the user's
    /// bookings. A failed call gives null (or false), never an exception.
    /// </summary>
    public interface IParkingService
    {
        Task<IEnumerable<Parking>> FindParking(string iata, DateTime from, DateTime to, string discountCode, string accessToken);
        Task<bool> ChangeParkingInformation(ChangeParkingDTO changeParking);
        Task<ParkingPaymentData> ReserveParking(ReserveParkingDTO reserveParking);
        Task<ConfirmedParking> ConfirmParking(ConfirmParkingDTO confirmParking);
        Task<Booking> CancelParking(CancelParkingDTO cancelParking);
        Task<Booking> PostBooking(PostBookingDTO postBooking);
        Task<List<Booking>> GetBookings(DateTime fromDate, int amount, int skip);
        Task<IEnumerable<Booking>> GetBookingsStartedBeforeFlight(DateTime departureLocal);
    }
}
