/*
 * Checks the facilities lists. Shops and food places are listed apart, and the food filter hides
 * places outside the chosen category only once results are shown. A place's phone number, e-mail
 * address and menu link each lead to the phone: two as recorded phone requests, the link as a
 * started activity.
 */
using System.Linq;
using Headless;
using Xamarin.Essentials;
using Xunit;

namespace BrivoTix.Tests
{
    public class JobFacilitiesTests
    {
        [Fact]
        public void FoodFilteredByCategoryAndAPlacesCallMailAndLinkGoToThePhone()
        {
            TestPhone.Start();
            Screen.Tab(3);
            Screen.Tap("Shopping");
            Screen.Find("Northern Books");
            Assert.DoesNotContain("Fjord Kitchen", Screen.Print());
            Screen.Back();

            Screen.Tap("Food and drink");
            Screen.Find("Runway Coffee");
            Screen.Tap("Filter");
            // The category's checkbox is the element right after its label.
            Screen.Tap(Screen.Find("Restaurant") + 1);
            Screen.Tap(this.GetText("OffersPage.Facilities.ShowResult"));
            Assert.DoesNotContain("Runway Coffee", Screen.Print());

            Screen.Tap("Read more");
            Screen.Find("Monday-Friday");
            Screen.Find("05:00");
            Screen.Tap("+4764810001");
            Screen.Tap("fjordkitchen@facilities.example");
            Screen.Tap("See the menu");
            // Only the text before the first ';' of each of the last two requests is compared,
            // which leaves the call and the mail.
            Assert.Equal(new[] { "call +4764810001", "email to: fjordkitchen@facilities.example" },
                PhoneRequests.All.TakeLast(2).Select(r => r.Kind + " " + r.Text.Split(';')[0]));
            // The menu link opens through a started activity rather than a phone request, and its
            // data string is the URL.
            Assert.Equal("https://facilities.example/fjord-kitchen/menu", Host.StartedActivities.Last().DataString);
        }

        [Fact]
        public void AFilterLeftWithoutShowingResultsDoesNotFilterTheNextLocation()
        {
            TestPhone.Start();
            Screen.Tab(3);
            Screen.Tap("Food and drink");
            Screen.Tap("Filter");
            Screen.Tap(Screen.Find("Cafe") + 1);
            // Going back without Show result must leave the filter unapplied, so Fjord Kitchen
            // still shows after the location switches to Domestic.
            Screen.Back();
            Screen.Tap("All");
            Screen.Answer("Domestic");
            Screen.Find("Fjord Kitchen");
        }
    }
}
