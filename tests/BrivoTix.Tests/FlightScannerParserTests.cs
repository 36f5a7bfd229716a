/*
 * Feeds IATA bar-coded boarding-pass text to FlightScannerParser.ParseAZTEC. A two-leg pass must
 * come back with the passenger name and, for each leg, its carrier, flight number, airports, seat
 * and date. Texts that break the format must give null instead of a partial pass.
 */
using System;
using BrivoTix.Helpers.FlightScannerParser;
using Xunit;

namespace BrivoTix.Tests
{
    public class FlightScannerParserTests
    {
        /// <summary>
        /// The pass stores the flight date as a three-digit day of the year (5 February gives
        /// "036"). Building it from today lets the first leg's FlightDate be compared with
        /// DateTime.Today.
        /// </summary>
        static readonly string Day = DateTime.Today.DayOfYear.ToString("000");

        // Header, then per leg 37 fixed characters; the first leg carries a variable part of 0x0A characters.
        static readonly string TwoLegPass =
            "M2HANSEN/OLA          E" +
            "ABC123 OSLBGODY 0740 " + Day + "Y012A0025 10A" + ">5180  W01" +
            "ABC123 BGOTRDSK 4123 " + Day + "Y003C0026 100";

        [Fact]
        public void A_boarding_pass_is_read_into_its_passenger_and_legs()
        {
            var pass = FlightScannerParser.ParseAZTEC(TwoLegPass);

            Assert.Equal("HANSEN/OLA", pass.PassengerName);
            Assert.Equal(2, pass.FlighLegs.Count);
            var first = pass.FlighLegs[0];
            // Fields come back trimmed and without leading zeros: carrier "DY " reads as "DY",
            // flight "0740" as "740" and seat "012A" as "12A".
            Assert.Equal(("DY", "740", "OSL", "BGO", "12A", DateTime.Today),
                (first.OperatingCarrierDesignator, first.FlightNumber, first.FromIata, first.ToIata, first.SeatNumber, first.FlightDate));
            var second = pass.FlighLegs[1];
            // The second leg is read after the first leg's variable part, and "4123" and "003C"
            // give "4123" and "3C".
            Assert.Equal(("SK", "4123", "BGO", "TRD", "3C"),
                (second.OperatingCarrierDesignator, second.FlightNumber, second.FromIata, second.ToIata, second.SeatNumber));
        }

        /// <summary>
        /// Each case breaks one thing: free text; a format code X instead of M; the digit 5 inside
        /// an airport code; day of year 400, past any year's 366; and M2 announcing two legs where
        /// only one follows.
        /// </summary>
        [Theory]
        [InlineData("DY740 OSL-BGO")]
        [InlineData("X" + "2HANSEN/OLA          EABC123 OSLBGODY 0740 100Y012A0025 100")]
        [InlineData("M1HANSEN/OLA          EABC123 O5LBGODY 0740 100Y012A0025 100")]
        [InlineData("M1HANSEN/OLA          EABC123 OSLBGODY 0740 400Y012A0025 100")]
        [InlineData("M2HANSEN/OLA          EABC123 OSLBGODY 0740 100Y012A0025 100")]
        public void A_text_that_is_not_a_boarding_pass_gives_null(string text)
        {
            Assert.Null(FlightScannerParser.ParseAZTEC(text));
        }
    }
}
