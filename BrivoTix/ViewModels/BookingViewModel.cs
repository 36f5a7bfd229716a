using System;
using System.Collections.Generic;
using System.Linq;
using BrivoTix.Services.Models;
using Xamarin.Forms;

namespace BrivoTix.ViewModels
{
    /// <summary>
    /// One parking booking in the user's booking list: the card's texts, and which of its change
    /// and cancel rows are shown.
    /// </summary>
    public class BookingViewModel
    {
        private readonly bool _voActivated;

        public BookingViewModel(Booking booking, bool voActivated)
        {
            Booking = booking;
            _voActivated = voActivated;
            Extras = booking.Extras?.Any() == true
                ? booking.Extras.Select(extra => new BookingExtraViewModel(extra)).ToList()
                : null;
        }

        public Booking Booking { get; }

        public string AirportIata => Booking.AirportCode;

        public string AirportName => Booking.AirportName;

        public string Guid => Booking.Guid;

        public string Reference => Booking.Reference;

        public string ProductName => Booking.ProductName;

        public string Title => Booking.AirportName;

        public DateTime From => Booking.From;

        public DateTime To => Booking.To;

        public string FormattedFrom => From.GetFormattedFullDate();

        public string FormattedTo => To.GetFormattedFullDate();

        public string FirstName => Booking.FirstName;

        public string LastName => Booking.LastName;

        public string FullName => $"{FirstName} {LastName}".Trim();

        public string Email => Booking.Email;

        public string MobilePhone => Booking.MobilePhone;

        public string VehicleRegistrationNumber => Booking.VehicleRegistrationNumber;

        public string MaskedPan => Booking.MaskedPan;

        public string PriceFormatted => $"kr {Booking.Price},-";

        public bool IsCanceled => Booking.IsCanceled;

        /// <summary>
        /// A cancelled booking can be neither changed nor cancelled.
        /// </summary>
        public bool CanChangeBooking => Booking.CanChangeBooking && !IsCanceled;

        public bool CanCancelBooking => Booking.CanCancelBooking && !IsCanceled;

        /// <summary>
        /// The extras booked with the parking; null when there are none.
        /// </summary>
        public List<BookingExtraViewModel> Extras { get; }

        public GridLength ExtrasHeight => Extras != null ? GridLength.Auto : new GridLength(0);

        public GridLength ChangeBookingRowHeight => CanChangeBooking ? GridLength.Auto : new GridLength(0);

        public GridLength CancelBookingRowHeight => CanCancelBooking ? GridLength.Auto : new GridLength(0);

        /// <summary>
        /// The card read as one element by a screen reader; with one active, selecting the card
        /// offers to cancel it, which the text then says.
        /// </summary>
        public string BookingAutomation
        {
            get
            {
                var text = $"{Title}, {ProductName}, {FormattedFrom} - {FormattedTo}, {this.GetText("ProfilePage.MyParking.Reference")} {Reference}";
                if (IsCanceled)
                {
                    text += $", {this.GetText("ProfilePage.MyParking.ParkingCanceled")}";
                }
                else if (_voActivated && CanCancelBooking)
                {
                    text += $", {this.GetText("ProfilePage.MyParking.CancelBooking")}";
                }
                return text;
            }
        }
    }

    /// <summary>
    /// An extra booked with a parking, with its amount.
    /// </summary>
    public class BookingExtraViewModel
    {
        public BookingExtraViewModel(BookingExtra extra)
        {
            Offer = extra.Offer;
            Amount = extra.Amount;
        }

        public OfferLine Offer { get; }

        public int Amount { get; }

        public string FormattedAmount => $"{Amount} x kr {Offer?.PricePerUnit},-";
    }
}
