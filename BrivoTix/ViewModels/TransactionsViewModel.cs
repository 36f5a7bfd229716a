/*
 * Copies a transaction's fields once, at construction. Only TimeOrAmount is worked out on each
 * read, from the start date and the clock.
 */
using System;
using BrivoTix.Services.Web.EvChargingService;

namespace BrivoTix.ViewModels
{
    /// <summary>
    /// One charging session in the list of the user's charging: where, which charger, its state,
    /// and for a session still charging the time it has charged.
    /// </summary>
    public class TransactionsViewModel
    {
        public TransactionsViewModel(Transaction transaction)
        {
            StartDate = transaction.StartDate;
            IsActive = transaction.IsActive;
            ParkingLot = transaction.ParkingLot;
            State = transaction.State;
            // Charger id and connector are joined by a space and trimmed, so "1234" and "A" give
            // "1234 A", and a null connector gives just "1234".
            EvCharger = $"{transaction.ChargingPointId} {transaction.ConnectorId}".Trim();
        }

        public DateTime StartDate { get; }

        public bool IsActive { get; }

        public string ParkingLot { get; }

        public string State { get; }

        public string EvCharger { get; }

        public string TimeOrAmount
        {
            get
            {
                if (!IsActive)
                {
                    return string.Empty;
                }

                // The clock is read in the same kind as StartDate, so a UTC start is not skewed by
                // the local offset; an Unspecified kind is treated as local.
                var now = StartDate.Kind == DateTimeKind.Utc ? DateTime.UtcNow : DateTime.Now;
                var charged = now - StartDate;
                // A start later than now shows as 0 minutes instead of a negative time.
                if (charged < TimeSpan.Zero)
                {
                    charged = TimeSpan.Zero;
                }

                // Hours are whole total hours and minutes the remainder. For example, 95 minutes
                // gives 1 with the Date.h text, then 35 with the Date.Min text; 40 minutes gives
                // only 40 with Date.Min.
                return charged.TotalHours >= 1
                    ? $"{(int)charged.TotalHours} {this.GetText("Date.h")} {charged.Minutes} {this.GetText("Date.Min")}"
                    : $"{charged.Minutes} {this.GetText("Date.Min")}";
            }
        }
    }
}
