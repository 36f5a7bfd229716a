/*
 * Lists the logged-in user's web orders, each with its number, date, shop, status and price. It
 * then opens one order and checks its pickup code, collection deadline, item, amount to pay and
 * order number.
 */
using Headless;
using Xunit;

namespace BrivoTix.Tests
{
    public class JobWebOrdersTests
    {
        [Fact]
        public void OrdersAreListedAndOneShowsItsDetails()
        {
            TestPhone.Start("origin=alrevel://open/login");
            Screen.Tab(4);
            Screen.Tap("My orders");
            Screen.Find("K7Q2 | 10 Dec 2026 kl. 18:22 | Travel Retail Oslo | Open | 749,-");

            Screen.Tap("M3X9");
            Screen.Find("Pickup code M3X9");
            Screen.Find("Collect by 09 Nov 2026 kl. 23:59");
            Screen.Find("Sunglasses");
            Screen.Find("To pay:   329,-");
            Screen.Find("Order number 100198");
        }
    }
}
