using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace BrivoTix.Helpers.FlightScannerParser
{
    /// <summary>
    /// Reads the text of a boarding pass barcode (Aztec, PDF417 or QR) in the IATA bar-coded
    /// boarding pass layout "M": fixed-width fields, one block per flight leg.
    /// </summary>
    public static class FlightScannerParser
    {
        // Format code, number of legs, passenger name (20), e-ticket indicator.
        const int HeaderLength = 23;
        // PNR (7), from (3), to (3), carrier (3), flight number (5), day of year (3),
        // compartment (1), seat (4), check-in sequence (5), status (1), size of the variable part (2).
        const int LegLength = 37;

        /// <summary>
        /// The passenger and the legs of the pass; null when the text is not such a pass.
        /// </summary>
        public static BoardingPass ParseAZTEC(string text)
        {
            if (text == null || text.Length < HeaderLength + LegLength || text[0] != 'M' || !char.IsDigit(text[1]))
                return null;

            var legCount = text[1] - '0';
            if (legCount < 1)
                return null;

            var pass = new BoardingPass { PassengerName = text.Substring(2, 20).Trim() };
            var position = HeaderLength;
            for (var i = 0; i < legCount; i++)
            {
                if (text.Length < position + LegLength)
                    return null;

                var leg = ParseLeg(text.Substring(position, LegLength));
                if (leg == null || !int.TryParse(text.Substring(position + 35, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var variableSize))
                    return null;

                pass.FlighLegs.Add(leg);
                position += LegLength + variableSize;
                if (text.Length < position)
                    return null;
            }

            return pass;
        }

        static BoardingPassLeg ParseLeg(string field)
        {
            var from = field.Substring(7, 3);
            var to = field.Substring(10, 3);
            var carrier = field.Substring(13, 3).Trim();
            var flightNumber = field.Substring(16, 5).Trim().TrimStart('0');
            if (!IsIata(from) || !IsIata(to) || carrier.Length < 2 || flightNumber.Length == 0 || !char.IsDigit(flightNumber[0])
                || !int.TryParse(field.Substring(21, 3), NumberStyles.None, CultureInfo.InvariantCulture, out var dayOfYear)
                || dayOfYear < 1 || dayOfYear > 366)
                return null;

            return new BoardingPassLeg
            {
                FromIata = from,
                ToIata = to,
                OperatingCarrierDesignator = carrier,
                FlightNumber = flightNumber,
                FlightDate = DateFromDayOfYear(dayOfYear, DateTime.Today),
                SeatNumber = field.Substring(25, 4).Trim().TrimStart('0')
            };
        }

        static bool IsIata(string code) => code.All(c => c >= 'A' && c <= 'Z');

        /// <summary>
        /// The pass gives only the day of the year: the date with that day nearest to today.
        /// </summary>
        static DateTime DateFromDayOfYear(int dayOfYear, DateTime today)
        {
            return new[] { today.Year - 1, today.Year, today.Year + 1 }
                .Where(year => dayOfYear <= (DateTime.IsLeapYear(year) ? 366 : 365))
                .Select(year => new DateTime(year, 1, 1).AddDays(dayOfYear - 1))
                .OrderBy(date => Math.Abs((date - today).TotalDays))
                .First();
        }
    }

    public class BoardingPass
    {
        /// <summary>
        /// As printed on the pass: "SURNAME/GIVENNAME".
        /// </summary>
        public string PassengerName { get; set; }

        public List<BoardingPassLeg> FlighLegs { get; } = new List<BoardingPassLeg>();
    }

    public class BoardingPassLeg
    {
        public string FromIata { get; set; }
        public string ToIata { get; set; }
        /// <summary>Airline code, e.g. "DY".</summary>
        public string OperatingCarrierDesignator { get; set; }
        /// <summary>Without leading zeros, e.g. "740".</summary>
        public string FlightNumber { get; set; }
        public DateTime FlightDate { get; set; }
        /// <summary>Without leading zeros, e.g. "12A".</summary>
        public string SeatNumber { get; set; }
    }
}
