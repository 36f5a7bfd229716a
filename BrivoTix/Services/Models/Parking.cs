using System;
using System.Collections.Generic;

namespace BrivoTix.Services.Models
{
    /// <summary>
    /// A parking product offered for one search: the price is computed by the server for the
    /// searched period and discount code.
    /// </summary>
    public class Parking
    {
        public string ProductId { get; set; }
        public string Name { get; set; }
        public string CarParkName { get; set; }
        /// <summary>
        /// An HTML list, e.g. "&lt;ul&gt;&lt;li&gt;Covered&lt;/li&gt;&lt;/ul&gt;".
        /// </summary>
        public string Description { get; set; }
        public string Image { get; set; }
        public string MapImageUrl { get; set; }
        public double Price { get; set; }
        public double OriginalPrice { get; set; }
        public bool IsSoldOut { get; set; }
        public bool IsPromotionCodeApplied { get; set; }
        public bool IsPromotionCodeValid { get; set; }
        public List<Extra> Extras { get; set; }
        public List<Transfer> Transfers { get; set; }
    }

    /// <summary>
    /// How to get from the car park to the terminal. TransferMethod is a name of
    /// TransportMethod, TransferTime and TransferFrequency are minutes.
    /// </summary>
    public class Transfer
    {
        public string TransferMethod { get; set; }
        public string TransferTime { get; set; }
        public int? TransferFrequency { get; set; }
    }

    /// <summary>
    /// An add-on group of a parking product (car wash, charging, ...) with its offer lines.
    /// </summary>
    public class Extra
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Logo { get; set; }
        public List<OfferLine> OfferLines { get; set; }
    }

    public class OfferLine
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public double PricePerUnit { get; set; }
    }

    /// <summary>
    /// A booked parking as the user's booking list shows it.
    /// </summary>
    public class Booking
    {
        public string Guid { get; set; }
        public string Reference { get; set; }
        public string AirportCode { get; set; }
        public string AirportName { get; set; }
        public string ProductName { get; set; }
        public DateTime From { get; set; }
        public DateTime To { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string MobilePhone { get; set; }
        public string VehicleRegistrationNumber { get; set; }
        public string MaskedPan { get; set; }
        public double Price { get; set; }
        public bool IsCanceled { get; set; }
        public bool CanChangeBooking { get; set; }
        public bool CanCancelBooking { get; set; }
        public List<BookingExtra> Extras { get; set; }
    }

    public class BookingExtra
    {
        public OfferLine Offer { get; set; }
        public int Amount { get; set; }
    }

    /// <summary>
    /// The booking after its payment was confirmed. ErrorMessage is set when the server could not
    /// confirm it.
    /// </summary>
    public class ConfirmedParking
    {
        public string Iata { get; set; }
        public string ProductReference { get; set; }
        public string Firstname { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string MobilePhone { get; set; }
        public string MaskedPan { get; set; }
        public string PaymentMethodType { get; set; }
        public string ErrorMessage { get; set; }
        public DateTime From { get; set; }
        public DateTime To { get; set; }
        public double Price { get; set; }
    }

    /// <summary>
    /// Where to pay for a reservation: the payment terminal page and the transaction it pays.
    /// </summary>
    public class ParkingPaymentData
    {
        public string TerminalUrl { get; set; }
        public string TransactionId { get; set; }
    }

    #region DTOs

    public class ReserveParkingDTO
    {
        public string AccessToken { get; set; }
        public string Iata { get; set; }
        public string ProductId { get; set; }
        public string ProductName { get; set; }
        /// <summary>
        /// Local time as "yyyy-MM-ddTHH:mm".
        /// </summary>
        public string From { get; set; }
        public string To { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string VehicleRegistrationNumber { get; set; }
        public string Phone { get; set; }
        public string PromotionCode { get; set; }
        public string PaymentId { get; set; }
        public ExtraRequest ExtraRequest { get; set; }
    }

    public class ExtraRequest
    {
        public List<Extra> Extras { get; set; }
    }

    public class ConfirmParkingDTO
    {
        public string TransactionId { get; set; }
        public string AccessToken { get; set; }
    }

    public class CancelParkingDTO
    {
        public string Guid { get; set; }
        public string Iata { get; set; }
    }

    public class PostBookingDTO
    {
        public string Iata { get; set; }
        public string Email { get; set; }
        public string BookingReferanse { get; set; }
    }

    public class ChangeParkingDTO
    {
        public string Iata { get; set; }
        public string Language { get; set; }
        public string Guid { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string VehicleRegistrationNumber { get; set; }
        public string PhoneNumber { get; set; }
    }

    #endregion DTOs
}
