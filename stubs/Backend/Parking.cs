// Stand-in for the airport's parking API (parking.example): products with prices computed for the
// asked period and promotion code, reservations paid on the payment terminal and confirmed into
// bookings, and the logged-in user's bookings.
using System.Globalization;

namespace Backend
{
    public partial class Store
    {
        public ParkingData Parking { get; } = Seed<ParkingData>("parking");

        /// <summary>Reservations waiting for their payment, by transaction id.</summary>
        public Dictionary<string, ParkingBooking> Reservations { get; } = new Dictionary<string, ParkingBooking>();
    }

    public class ParkingData
    {
        public List<ParkingAirport> Airports { get; set; }
        public List<PromotionCode> PromotionCodes { get; set; }
        public List<ParkingBooking> Bookings { get; set; }
    }

    public class ParkingAirport
    {
        public string Iata { get; set; }
        public string Name { get; set; }
        public List<ParkingProduct> Products { get; set; }
    }

    public class ParkingProduct
    {
        public string ProductId { get; set; }
        public string Name { get; set; }
        public string CarParkName { get; set; }
        public string Description { get; set; }
        public string Image { get; set; }
        public string MapImageUrl { get; set; }
        public double PricePerDay { get; set; }
        public int Capacity { get; set; }
        public List<ParkingTransfer> Transfers { get; set; }
        public List<ParkingExtra> Extras { get; set; }
    }

    public class ParkingTransfer
    {
        public string TransferMethod { get; set; }
        public string TransferTime { get; set; }
        public int? TransferFrequency { get; set; }
    }

    public class ParkingExtra
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Logo { get; set; }
        public List<ParkingOfferLine> OfferLines { get; set; }
    }

    public class ParkingOfferLine
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public double PricePerUnit { get; set; }
    }

    public class PromotionCode
    {
        public string Code { get; set; }
        public double PercentOff { get; set; }
        public List<string> ProductIds { get; set; }
    }

    public class ParkingBookingExtra
    {
        public ParkingOfferLine Offer { get; set; }
        public int Amount { get; set; }
    }

    /// <summary>A booking, or a reservation before its payment. Seeded bookings give their dates as days from today.</summary>
    public class ParkingBooking
    {
        public string Guid { get; set; }
        public string Reference { get; set; }
        public string UserId { get; set; }
        public string ProductId { get; set; }
        public string AirportCode { get; set; }
        public string AirportName { get; set; }
        public string ProductName { get; set; }
        public DateTime From { get; set; }
        public DateTime To { get; set; }
        public int? FromDaysFromToday { get; set; }
        public int? Days { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string MobilePhone { get; set; }
        public string VehicleRegistrationNumber { get; set; }
        public string MaskedPan { get; set; }
        public string PaymentMethodType { get; set; }
        public double Price { get; set; }
        public bool IsCanceled { get; set; }
        public List<ParkingBookingExtra> Extras { get; set; } = new List<ParkingBookingExtra>();
    }

    public class ReserveParkingRequest
    {
        public string AccessToken { get; set; }
        public string Iata { get; set; }
        public string ProductId { get; set; }
        public string From { get; set; }
        public string To { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string VehicleRegistrationNumber { get; set; }
        public string Phone { get; set; }
        public string PromotionCode { get; set; }
        public ExtraRequestBody ExtraRequest { get; set; }
    }

    public class ExtraRequestBody
    {
        public List<ParkingExtra> Extras { get; set; }
    }

    public class ConfirmParkingRequest
    {
        public string TransactionId { get; set; }
        public string AccessToken { get; set; }
    }

    public class PostBookingRequest
    {
        public string Iata { get; set; }
        public string Email { get; set; }
        public string BookingReferanse { get; set; }
    }

    public class ChangeParkingRequest
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string VehicleRegistrationNumber { get; set; }
        public string PhoneNumber { get; set; }
    }

    public static class Parking
    {
        private const string DateFormat = "yyyy-MM-ddTHH:mm";

        public static void Map(WebApplication app, Store store)
        {
            const string root = "/parking.example/api";
            var data = store.Parking;
            foreach (var seeded in data.Bookings)
            {
                seeded.From = DateTime.Today.AddDays(seeded.FromDaysFromToday ?? 0).AddHours(7);
                seeded.To = seeded.From.AddDays(seeded.Days ?? 1);
            }

            app.MapGet(root + "/products", (string airport, string from, string to, string promotionCode) =>
            {
                if (!TryParse(from, out var start) || !TryParse(to, out var end) || end <= start)
                {
                    return Results.BadRequest();
                }
                var products = data.Airports.FirstOrDefault(a => Same(a.Iata, airport))?.Products ?? new List<ParkingProduct>();
                var code = string.IsNullOrWhiteSpace(promotionCode) ? null : promotionCode.Trim();
                lock (store)
                {
                    return Results.Json(products.Select(p =>
                    {
                        var original = BasePrice(p, start, end);
                        var discount = Discount(data, p, code);
                        return new
                        {
                            p.ProductId, p.Name, p.CarParkName, p.Description, p.Image, p.MapImageUrl,
                            Price = discount == null ? original : Math.Round(original * (100 - discount.PercentOff) / 100),
                            OriginalPrice = original,
                            IsSoldOut = Booked(data, p.ProductId, start, end) >= p.Capacity,
                            IsPromotionCodeApplied = discount != null,
                            IsPromotionCodeValid = discount != null,
                            p.Extras, p.Transfers
                        };
                    }).ToList(), Store.Json);
                }
            });

            app.MapPost(root + "/reservations", (string returnUrl, ReserveParkingRequest request) =>
            {
                var airport = data.Airports.FirstOrDefault(a => Same(a.Iata, request.Iata));
                var product = airport?.Products.FirstOrDefault(p => p.ProductId == request.ProductId);
                if (product == null || string.IsNullOrEmpty(returnUrl) || !TryParse(request.From, out var start) || !TryParse(request.To, out var end) || end <= start
                    || new[] { request.FirstName, request.LastName, request.Email, request.VehicleRegistrationNumber }.Any(string.IsNullOrWhiteSpace))
                {
                    return Results.BadRequest();
                }
                // Extras are priced from the product's own offer lines, whatever the app sent.
                var offerLines = product.Extras?.SelectMany(e => e.OfferLines).ToList() ?? new List<ParkingOfferLine>();
                var chosen = request.ExtraRequest?.Extras?.SelectMany(e => e.OfferLines ?? new List<ParkingOfferLine>())
                    .Select(l => offerLines.FirstOrDefault(o => o.Id == l.Id)).Where(l => l != null).ToList() ?? new List<ParkingOfferLine>();
                var discount = Discount(data, product, request.PromotionCode?.Trim());
                var price = BasePrice(product, start, end);
                price = (discount == null ? price : Math.Round(price * (100 - discount.PercentOff) / 100)) + chosen.Sum(l => l.PricePerUnit);
                lock (store)
                {
                    if (Booked(data, product.ProductId, start, end) >= product.Capacity)
                    {
                        return Results.Conflict();
                    }
                    var transactionId = store.NewPayment(price, returnUrl);
                    store.Reservations[transactionId] = new ParkingBooking
                    {
                        UserId = store.UserOfToken(request.AccessToken)?.Id,
                        ProductId = product.ProductId,
                        AirportCode = airport.Iata,
                        AirportName = airport.Name,
                        ProductName = product.Name,
                        From = start,
                        To = end,
                        FirstName = request.FirstName,
                        LastName = request.LastName,
                        Email = request.Email,
                        MobilePhone = request.Phone,
                        VehicleRegistrationNumber = request.VehicleRegistrationNumber,
                        Price = price,
                        Extras = chosen.GroupBy(l => l.Id).Select(g => new ParkingBookingExtra { Offer = g.First(), Amount = g.Count() }).ToList()
                    };
                    return Results.Json(new { TerminalUrl = Payments.TerminalUrl(transactionId), TransactionId = transactionId }, Store.Json);
                }
            });

            app.MapPost(root + "/reservations/confirm", (ConfirmParkingRequest request) =>
            {
                lock (store)
                {
                    if (request.TransactionId == null || !store.Reservations.TryGetValue(request.TransactionId, out var booking))
                    {
                        return Results.NotFound();
                    }
                    if (!store.IsPaid(request.TransactionId))
                    {
                        return Results.Json(new { ErrorMessage = "The payment was not made." }, Store.Json, statusCode: StatusCodes.Status402PaymentRequired);
                    }
                    // Confirming again answers with the same booking.
                    if (booking.Guid == null)
                    {
                        booking.Guid = Guid.NewGuid().ToString();
                        booking.Reference = "P" + Random.Shared.Next(100000, 999999).ToString(CultureInfo.InvariantCulture);
                        booking.UserId ??= store.UserOfToken(request.AccessToken)?.Id;
                        data.Bookings.Add(booking);
                    }
                    return Results.Json(new
                    {
                        Iata = booking.AirportCode,
                        ProductReference = booking.Reference,
                        Firstname = booking.FirstName,
                        booking.LastName, booking.Email, booking.MobilePhone, booking.MaskedPan, booking.PaymentMethodType,
                        booking.From, booking.To, booking.Price
                    }, Store.Json);
                }
            });

            app.MapGet(root + "/bookings", (HttpContext context, string from, string startedBefore, int? amount, int? skip) =>
            {
                var user = store.UserOf(context);
                if (user == null)
                {
                    return Results.Unauthorized();
                }
                lock (store)
                {
                    var bookings = data.Bookings.Where(b => b.UserId == user.Id && !b.IsCanceled);
                    if (TryParse(startedBefore, out var departure))
                    {
                        bookings = bookings.Where(b => b.From <= departure && b.To >= departure);
                    }
                    else
                    {
                        var since = TryParse(from, out var f) ? f : DateTime.MinValue;
                        bookings = bookings.Where(b => b.To >= since).OrderBy(b => b.From).Skip(skip ?? 0);
                        // An amount of 0 or none asks for all of them.
                        if (amount > 0)
                        {
                            bookings = bookings.Take(amount.Value);
                        }
                    }
                    return Results.Json(bookings.Select(Shown).ToList(), Store.Json);
                }
            });

            app.MapPost(root + "/bookings", (HttpContext context, PostBookingRequest request) =>
            {
                var user = store.UserOf(context);
                if (user == null)
                {
                    return Results.Unauthorized();
                }
                lock (store)
                {
                    var booking = data.Bookings.FirstOrDefault(b => !b.IsCanceled && Same(b.AirportCode, request.Iata)
                        && Same(b.Reference, request.BookingReferanse?.Trim()) && Same(b.Email, request.Email?.Trim()));
                    if (booking == null || (booking.UserId != null && booking.UserId != user.Id))
                    {
                        return Results.NotFound();
                    }
                    booking.UserId = user.Id;
                    return Results.Json(Shown(booking), Store.Json);
                }
            });

            app.MapPut(root + "/bookings/{guid}", (HttpContext context, string guid, ChangeParkingRequest request) =>
            {
                var user = store.UserOf(context);
                if (user == null)
                {
                    return Results.Unauthorized();
                }
                if (new[] { request.FirstName, request.LastName, request.Email, request.VehicleRegistrationNumber }.Any(string.IsNullOrWhiteSpace))
                {
                    return Results.BadRequest();
                }
                lock (store)
                {
                    var booking = data.Bookings.FirstOrDefault(b => b.Guid == guid && b.UserId == user.Id && !b.IsCanceled);
                    if (booking == null)
                    {
                        return Results.NotFound();
                    }
                    booking.FirstName = request.FirstName;
                    booking.LastName = request.LastName;
                    booking.Email = request.Email;
                    booking.VehicleRegistrationNumber = request.VehicleRegistrationNumber.Trim();
                    booking.MobilePhone = request.PhoneNumber;
                    return Results.Json(Shown(booking), Store.Json);
                }
            });

            app.MapDelete(root + "/bookings/{guid}", (HttpContext context, string guid, string airport) =>
            {
                var user = store.UserOf(context);
                if (user == null)
                {
                    return Results.Unauthorized();
                }
                lock (store)
                {
                    var booking = data.Bookings.FirstOrDefault(b => b.Guid == guid && b.UserId == user.Id && Same(b.AirportCode, airport) && !b.IsCanceled);
                    if (booking == null || booking.From <= DateTime.Now)
                    {
                        return Results.NotFound();
                    }
                    booking.IsCanceled = true;
                    return Results.Json(Shown(booking), Store.Json);
                }
            });
        }

        private static object Shown(ParkingBooking b) => new
        {
            b.Guid, b.Reference, b.AirportCode, b.AirportName, b.ProductName, b.From, b.To,
            b.FirstName, b.LastName, b.Email, b.MobilePhone, b.VehicleRegistrationNumber, b.MaskedPan, b.Price, b.IsCanceled,
            CanChangeBooking = !b.IsCanceled && b.From > DateTime.Now,
            CanCancelBooking = !b.IsCanceled && b.From > DateTime.Now,
            b.Extras
        };

        /// <summary>The price per started day, at least one day.</summary>
        private static double BasePrice(ParkingProduct product, DateTime from, DateTime to)
        {
            return product.PricePerDay * Math.Max(1, Math.Ceiling((to - from).TotalHours / 24));
        }

        private static PromotionCode Discount(ParkingData data, ParkingProduct product, string code)
        {
            return code == null ? null : data.PromotionCodes.FirstOrDefault(c => Same(c.Code, code) && (c.ProductIds == null || c.ProductIds.Contains(product.ProductId)));
        }

        /// <summary>Bookings of the product that overlap the period.</summary>
        private static int Booked(ParkingData data, string productId, DateTime from, DateTime to)
        {
            return data.Bookings.Count(b => b.ProductId == productId && !b.IsCanceled && b.From < to && b.To > from);
        }

        private static bool TryParse(string value, out DateTime date)
        {
            return DateTime.TryParseExact(value, DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
        }

        private static bool Same(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
    }
}
