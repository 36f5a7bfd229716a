// Stand-in for the payment terminal (Nets): the terminal page sends the browser straight back to the
// return address the payment was registered with, with responseCode=Refused, since no payment can be
// made here. Only a test's own call (Store.ApprovePayments) makes it approve and mark the payment paid;
// no route, setting or run of the Phone can.
namespace Backend
{
    public partial class Store
    {
        /// <summary>Payments by transaction id.</summary>
        public Dictionary<string, Payment> Payments { get; } = new Dictionary<string, Payment>();

        /// <summary>Set only by tests, in process: the terminal approves the payments it is shown.</summary>
        public bool ApprovePayments { get; set; }

        /// <summary>Registers a payment to be made on the terminal; returns its transaction id.</summary>
        public string NewPayment(double amount, string returnUrl)
        {
            var payment = new Payment { TransactionId = NewToken(), Amount = amount, ReturnUrl = returnUrl };
            lock (this)
            {
                Payments[payment.TransactionId] = payment;
            }
            return payment.TransactionId;
        }

        /// <summary>Whether the payment of the transaction was made.</summary>
        public bool IsPaid(string transactionId)
        {
            lock (this)
            {
                return transactionId != null && Payments.TryGetValue(transactionId, out var payment) && payment.Paid;
            }
        }
    }

    public class Payment
    {
        public string TransactionId { get; set; }
        public double Amount { get; set; }
        public string ReturnUrl { get; set; }
        public bool Paid { get; set; }
    }

    public static class Payments
    {
        public const string Host = "nets-terminal.example";

        /// <summary>The terminal page that pays the transaction.</summary>
        public static string TerminalUrl(string transactionId) => $"https://{Host}/terminal?transactionId={transactionId}";

        public static void Map(WebApplication app, Store store)
        {
            app.MapGet($"/{Host}/terminal", (string transactionId) =>
            {
                Payment payment;
                lock (store)
                {
                    if (transactionId == null || !store.Payments.TryGetValue(transactionId, out payment))
                    {
                        return Results.NotFound();
                    }
                    if (store.ApprovePayments)
                    {
                        payment.Paid = true;
                    }
                }
                var separator = payment.ReturnUrl.Contains('?') ? "&" : "?";
                return Results.Redirect($"{payment.ReturnUrl}{separator}transactionId={transactionId}&responseCode={(payment.Paid ? "OK" : "Refused")}");
            });
        }
    }
}
