/*
 * Exercises the parking, EV-charging and bag-tag clients against the Backend that TestBackend
 * starts on loopback the first time its Address is read. Each test reads TestBackend.Address
 * before any client call, so the Backend is running and its address sits in the environment
 * variable named by BaseRestService.ApiSetting. The first test checks that refused or unknown
 * requests come back as null or false instead of throwing. The second registers two charging
 * transactions and pays each on the terminal page through PayOnTerminal, which sets the Backend
 * store's ApprovePayments switch for one request and then resets it.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using BrivoTix.Services;
using BrivoTix.Services.BagTagService;
using BrivoTix.Services.Models;
using BrivoTix.Services.Web.EvChargingService;
using Xunit;

namespace BrivoTix.Tests
{
    public class ParkingAndChargingTests
    {
        /// <summary>
        /// Passed as the return address when registering a charging transaction; PayOnTerminal
        /// asserts that the terminal's redirect begins with it.
        /// </summary>
        private const string ReturnUrl = "https://i-am-coming-back-from-payment.com";

        [Fact]
        public async Task Refused_or_failed_calls_give_null_or_false_as_the_callers_check()
        {
            // The discard only forces the lazy Backend start and the environment setting; the
            // address itself is not used here.
            _ = TestBackend.Address;
            var parking = new ParkingService();
            var charging = new EvChargingService();

            // The range is inverted, starting three days out and ending one day out, and the
            // search answers null.
            Assert.Null(await parking.FindParking("OSL", DateTime.Today.AddDays(3), DateTime.Today.AddDays(1), null, null));
            // A reservation for product "OSL-NONE" is refused and answered with null.
            Assert.Null(await parking.ReserveParking(Reservation("OSL-NONE")));
            Assert.Null(await parking.ConfirmParking(new ConfirmParkingDTO { TransactionId = "unknown" }));
            // An unknown transaction id gives false rather than an exception.
            Assert.False(await charging.StartTransaction("unknown"));
            // Connector B of charger 1001 has no cable in it: nothing to pay, and the page says to plug in.
            var unplugged = await charging.RegisterTransation("OSL", "1001", "B", "guest@example.com", string.Empty, ReturnUrl, "P10");
            Assert.False(unplugged.Preparing);
            Assert.Null(unplugged.TerminalUrl);
            // The bag-tag lookup is synchronous, and tag 1 gives null.
            Assert.Null(new BagTagService().GetFlightsFromBagTag(1));
        }

        [Fact]
        public async Task A_charging_starts_only_once_its_payment_was_made()
        {
            _ = TestBackend.Address;
            var charging = new EvChargingService();

            // This first registration on charger 1102, connector A, is declined on the terminal,
            // so its transaction stays unpaid.
            var unpaid = await charging.RegisterTransation("OSL", "1102", "A", "guest@example.com", string.Empty, ReturnUrl, "P11");
            await PayOnTerminal(unpaid.TerminalUrl, approve: false);
            // The start is refused because the transaction's payment was declined.
            Assert.False(await charging.StartTransaction(unpaid.TransactionId));

            // A second registration on the same connector gets its own TransactionId, which is
            // then approved.
            var paid = await charging.RegisterTransation("OSL", "1102", "A", "guest@example.com", string.Empty, ReturnUrl, "P11");
            await PayOnTerminal(paid.TerminalUrl, approve: true);
            Assert.True(await charging.StartTransaction(paid.TransactionId));
            // Both ids are asked for, but only the paid and started transaction comes back.
            Assert.Equal(new[] { paid.TransactionId }, (await charging.GetTransactions(new[] { unpaid.TransactionId, paid.TransactionId })).Select(t => t.TransactionId));
        }

        /// <summary>
        /// Books ten to twelve days ahead, from 08:00 to 18:00. The escaped colon in "HH\\:mm"
        /// writes a literal ':' instead of the culture's time separator, giving values like
        /// "…T08:00".
        /// </summary>
        private static ReserveParkingDTO Reservation(string productId) => new ReserveParkingDTO
        {
            Iata = "OSL",
            ProductId = productId,
            From = DateTime.Today.AddDays(10).AddHours(8).ToString("yyyy-MM-ddTHH\\:mm"),
            To = DateTime.Today.AddDays(12).AddHours(18).ToString("yyyy-MM-ddTHH\\:mm"),
            FirstName = "Ola",
            LastName = "Guest",
            Email = "guest@example.com",
            VehicleRegistrationNumber = "AB12345",
            Phone = "+4790000000"
        };

        /// <summary>
        /// Opens the terminal page as the payment page's web view does and returns the address it
        /// sends the app back to. Approving is the test's own switch of the Backend.
        /// </summary>
        private static async Task<string> PayOnTerminal(string terminalUrl, bool approve)
        {
            // Set before the request so that the terminal page is served under this answer.
            TestBackend.Store.ApprovePayments = approve;
            try
            {
                // Auto-redirect is off so the response keeps its Location header instead of
                // following it to the return address.
                using (var client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }))
                using (var response = await client.GetAsync(BaseRestService.ResolveUrl(terminalUrl)))
                {
                    // A missing Location gives null, which fails the StartsWith check.
                    var back = response.Headers.Location?.ToString();
                    Assert.StartsWith(ReturnUrl, back);
                    return back;
                }
            }
            finally
            {
                // Runs even when the assertion throws, so later calls see declined payments by
                // default.
                TestBackend.Store.ApprovePayments = false;
            }
        }
    }
}
