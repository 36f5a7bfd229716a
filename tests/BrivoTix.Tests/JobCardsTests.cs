/*
 * Runs the payment-card flow for user u-1001 against the test backend. It lists the stored card,
 * removes it, sees adding a card fail while the terminal refuses, then adds one after payments are
 * approved. The user's card list and ApprovePayments are shared store state. The list is copied
 * first, and both are restored in finally even if an assertion fails.
 */
using System.Linq;
using BrivoTix.Pages;
using Headless;
using Xunit;

namespace BrivoTix.Tests
{
    public class JobCardsTests
    {
        [Fact]
        public void CardsAreListedOneIsRemovedAndOneIsAddedOnTheTerminal()
        {
            // ToList takes a copy, so the removal below cannot empty what finally puts back.
            var cards = TestBackend.Store.Cards["u-1001"].ToList();
            try
            {
                TestPhone.Start("origin=alrevel://open/login");
                Screen.Tab(4);
                Screen.Tap(Screen.Find("My parking") - 1); // "Your profile" (the tab's title reads the same)
                Screen.Tap(Screen.Find("Payment card") + 2); // its Edit, below the card
                Screen.Find("**** **** **** 4242 | Expires 08/28");

                Screen.Tap("Remove payment card");
                Screen.Answer("Remove");
                // The removal must reach the backend, not only the screen; the next line checks
                // the screen as well.
                Assert.Empty(TestBackend.Store.Cards["u-1001"]);
                Assert.DoesNotContain("4242", Screen.Print());

                // The card terminal refuses; approved by the test, it registers its test card.
                Screen.Tap("Add new payment card");
                Assert.IsType<AddCreditCardPage>(TestPhone.Shown);
                Screen.Find(this.GetText("Error.General"));
                // Back leaves the error page before the retry. Approval is switched on only now,
                // so that the first attempt meets the refusal.
                Screen.Back();
                TestBackend.Store.ApprovePayments = true;
                Screen.Tap("Add new payment card");
                Assert.IsType<CreditCardPage>(TestPhone.Shown);
                Screen.Find("**** **** **** 0004 | Expires 12/30");
            }
            finally
            {
                TestBackend.Store.ApprovePayments = false;
                TestBackend.Store.Cards["u-1001"] = cards;
            }
        }
    }
}
