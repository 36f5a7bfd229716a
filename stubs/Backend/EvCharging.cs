// Stand-in for the EV charging API (ev-charging.example): chargers per airport with the state of
// each connector, the info texts, charging sessions registered for payment on the payment terminal
// and started only once paid.
namespace Backend
{
    public partial class Store
    {
        public EvData Ev { get; } = Seed<EvData>("evcharging");

        public List<EvTransaction> EvTransactions { get; } = new List<EvTransaction>();
    }

    public class EvData
    {
        public List<EvAirport> Airports { get; set; }
        public List<EvInfo> Info { get; set; }
        public double PricePerKwh { get; set; }
        public double StartAmount { get; set; }
        public string ChargingInfo { get; set; }
    }

    public class EvInfo
    {
        public string Title { get; set; }
        public string Description { get; set; }
    }

    public class EvAirport
    {
        public string Iata { get; set; }
        public List<EvParkingLot> ParkingLots { get; set; }
    }

    public class EvParkingLot
    {
        public string Name { get; set; }
        public List<EvChargingPoint> ChargingPoints { get; set; }
    }

    public class EvChargingPoint
    {
        public string ChargingPointId { get; set; }
        public List<EvConnector> Connectors { get; set; }
    }

    /// <summary>Status: Available (free), Preparing (free, a cable is plugged in) or Charging (in use).</summary>
    public class EvConnector
    {
        public string ConnectorId { get; set; }
        public string Status { get; set; }
    }

    public class EvTransaction
    {
        public string TransactionId { get; set; }
        public string Iata { get; set; }
        public string ParkingLot { get; set; }
        public string ChargingPointId { get; set; }
        public string ConnectorId { get; set; }
        public string Email { get; set; }
        public string State { get; set; }
        public DateTime? StartDate { get; set; }
    }

    public class RegisterTransactionRequest
    {
        public string Iata { get; set; }
        public string ChargingPointId { get; set; }
        public string ConnectorId { get; set; }
        public string Email { get; set; }
        public string CreditCardId { get; set; }
        public string ReturnUrl { get; set; }
        public string ParkingLot { get; set; }
    }

    public static class EvCharging
    {
        public static void Map(WebApplication app, Store store)
        {
            const string root = "/ev-charging.example/api";
            var data = store.Ev;

            app.MapGet(root + "/chargers", (string airport) =>
            {
                var lots = data.Airports.FirstOrDefault(a => string.Equals(a.Iata, airport, StringComparison.OrdinalIgnoreCase))?.ParkingLots ?? new List<EvParkingLot>();
                lock (store)
                {
                    return Results.Json(lots.Select(l => new
                    {
                        l.Name,
                        ChargingPoints = l.ChargingPoints.Select(p => new
                        {
                            p.ChargingPointId,
                            Connectors = p.Connectors.Select(c => new { c.ConnectorId, IsAvailable = c.Status != "Charging" })
                        })
                    }).ToList(), Store.Json);
                }
            });

            app.MapGet(root + "/texts/info", () => Results.Json(data.Info, Store.Json));

            app.MapGet(root + "/texts/start-charging", () => Results.Json(new
            {
                PriceInfo = $"{data.StartAmount} kr is reserved on your card when charging starts. Charging costs {data.PricePerKwh} kr per kWh.",
                data.ChargingInfo
            }, Store.Json));

            app.MapPost(root + "/transactions", (RegisterTransactionRequest request) =>
            {
                if (string.IsNullOrWhiteSpace(request.Email) || string.IsNullOrEmpty(request.ReturnUrl))
                {
                    return Results.BadRequest();
                }
                var (lot, connector) = Find(data, request.Iata, request.ChargingPointId, request.ConnectorId);
                if (connector == null)
                {
                    return Results.NotFound();
                }
                lock (store)
                {
                    if (connector.Status == "Charging")
                    {
                        return Results.Conflict();
                    }
                    // A free connector with no cable in it cannot start: the app asks to plug it in.
                    if (connector.Status != "Preparing")
                    {
                        return Results.Json(new { Preparing = false }, Store.Json);
                    }
                    var transactionId = store.NewPayment(data.StartAmount, request.ReturnUrl);
                    store.EvTransactions.Add(new EvTransaction
                    {
                        TransactionId = transactionId,
                        Iata = request.Iata,
                        ParkingLot = lot.Name,
                        ChargingPointId = request.ChargingPointId,
                        ConnectorId = request.ConnectorId,
                        Email = request.Email,
                        State = "Registered"
                    });
                    return Results.Json(new { TerminalUrl = Payments.TerminalUrl(transactionId), TransactionId = transactionId, Preparing = true }, Store.Json);
                }
            });

            app.MapPost(root + "/transactions/{id}/start", (string id) =>
            {
                lock (store)
                {
                    var transaction = store.EvTransactions.FirstOrDefault(t => t.TransactionId == id);
                    if (transaction == null)
                    {
                        return Results.NotFound();
                    }
                    if (!store.IsPaid(id))
                    {
                        return Results.StatusCode(StatusCodes.Status402PaymentRequired);
                    }
                    if (transaction.State == "Registered")
                    {
                        var (_, connector) = Find(data, transaction.Iata, transaction.ChargingPointId, transaction.ConnectorId);
                        if (connector.Status != "Preparing")
                        {
                            return Results.Conflict();
                        }
                        connector.Status = "Charging";
                        transaction.State = "Charging";
                        transaction.StartDate = DateTime.Now;
                    }
                    return Results.Json(Shown(transaction), Store.Json);
                }
            });

            app.MapGet(root + "/transactions", (HttpContext context, string ids) =>
            {
                // A guest asks by ids; without ids the sessions are the logged-in user's, those
                // registered with the user's e-mail.
                var user = ids == null ? store.UserOf(context) : null;
                if (ids == null && user == null)
                {
                    return Results.Unauthorized();
                }
                var wanted = (ids ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries);
                lock (store)
                {
                    // Only started sessions are listed.
                    return Results.Json(store.EvTransactions
                        .Where(t => t.StartDate != null && (user != null ? string.Equals(t.Email, user.Email, StringComparison.OrdinalIgnoreCase) : wanted.Contains(t.TransactionId)))
                        .OrderByDescending(t => t.StartDate).Select(Shown).ToList(), Store.Json);
                }
            });
        }

        private static object Shown(EvTransaction t) => new
        {
            t.TransactionId, t.ParkingLot, t.ChargingPointId, t.ConnectorId, t.State,
            IsActive = t.State == "Charging",
            StartDate = t.StartDate ?? DateTime.Now
        };

        private static (EvParkingLot, EvConnector) Find(EvData data, string iata, string chargingPointId, string connectorId)
        {
            var lots = data.Airports.FirstOrDefault(a => string.Equals(a.Iata, iata, StringComparison.OrdinalIgnoreCase))?.ParkingLots ?? new List<EvParkingLot>();
            foreach (var lot in lots)
            {
                var connector = lot.ChargingPoints.FirstOrDefault(p => p.ChargingPointId == chargingPointId)?.Connectors.FirstOrDefault(c => c.ConnectorId == connectorId);
                if (connector != null)
                {
                    return (lot, connector);
                }
            }
            return (null, null);
        }
    }
}
