using System.Collections.Generic;
using System.Linq;
using BrivoTix.Pages;
using Headless;
using Xamarin.Forms;
using Xunit;

namespace BrivoTix.Tests
{
    public class JobCardsTests
    {
        [Fact]
        public void CardsAreListedOneIsRemovedAndTheAddCardPageOpens()
        {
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
                Assert.Empty(TestBackend.Store.Cards["u-1001"]);
                Assert.DoesNotContain("4242", Screen.Print());

                // The card terminal stand-in returns at once without a card; the app goes back.
                var opened = new List<Page>();
                ((NavigationPage)Application.Current.MainPage).Pushed += (sender, e) => opened.Add(e.Page);
                Screen.Tap("Add new payment card");
                Assert.IsType<AddCreditCardPage>(Assert.Single(opened));
                Assert.IsType<CreditCardPage>(TestPhone.Shown);
            }
            finally
            {
                TestBackend.Store.Cards["u-1001"] = cards;
            }
        }
    }
}
