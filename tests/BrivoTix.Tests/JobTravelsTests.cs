/*
 * Follows a flight through a shared-travel link, then restarts so that a new travel service reads
 * the stored travel. It checks the flight page's weather, gate, check-in, security queue and tips,
 * and its share, linked parking and unfollow actions. A second link, for a Bergen departure, shows
 * that the Security tile opens the webcam popup.
 */
using System;
using System.Linq;
using BrivoTix.PageModels;
using BrivoTix.Pages;
using BrivoTix.Services;
using Headless;
using Xamarin.Essentials;
using Xunit;

namespace BrivoTix.Tests
{
    public class JobTravelsTests
    {
        [Fact]
        public void FollowedTravelsAreListedAfterARestartAndSyncOpenWithTheirServicesShareAndUnfollow()
        {
            var day = DateTime.Today.AddDays(6);
            TestPhone.Start("origin=alrevel://open/login");
            // The link encodes the flight, origin, destination and day as yyyyMMdd.
            Host.NewIntent(Phone.Handset.Intent(new[] { $"origin=alrevel://open/shared/travel/SK4011-OSL-BGO-{day:yyyyMMdd}" }));

            // A new travel service reads the stored travel; the sync brings in SK4020, followed on the server.
            TestPhone.Restart();
            Screen.Tab(2);
            Screen.Find("SK4020");
            Screen.Tap("SK4011");
            var model = (FlightPageModel)TestPhone.Shown.BindingContext;
            Assert.NotNull(model.DepartureForecastWeather);
            Assert.NotNull(model.ArrivalForecastWeather);
            var shown = Screen.Print();
            Assert.Contains("Gate C3", shown);
            Assert.Contains(this.GetText("FlightPage.CheckIn") + " | 1 / 2", shown);
            // The expected security time comes from the store's queue minutes for OSL.
            Assert.Contains($"{this.GetText("FlightPage.Security")} | {TestBackend.Store.Airport("OSL").QueueMinutes} min", shown);
            Assert.Contains(this.GetText("OnAirportPage.TipsBrick"), shown);

            Screen.Tap(this.GetText("FlightPage.ShareFlight"));
            Assert.Contains("SK4011", PhoneRequests.All.Last(r => r.Kind == "share").Text);

            // The user's parking booked at the airport before the flight.
            Screen.Tap(Screen.Find(this.GetText("FlightPage.Parking")) + 2);
            Assert.IsType<MyParkingsPage>(TestPhone.Shown);
            Screen.Find("P11 Standard");
            Screen.Back();

            Screen.Tap(this.GetText("FlightPage.Delete"));
            Assert.IsType<TravelsPage>(TestPhone.Shown);
            Assert.DoesNotContain("SK4011", Screen.Print());
            // Unfollowing also removes the flight from the travel service's stored travels, not
            // only from the screen.
            Assert.DoesNotContain(TestPhone.Resolve<ITravelService>().Get(), t => t.Flight.FlightIds.Any(i => i.FlightId == "SK4011"));

            // A Bergen departure's Security tile opens the airport's webcam popup; the back button closes it.
            Screen.Tab(1);
            Host.NewIntent(Phone.Handset.Intent(new[] { $"origin=alrevel://open/shared/travel/SK4020-BGO-OSL-{day:yyyyMMdd}" }));
            // The flight opened from the second link is reached through its gate text.
            Screen.Tap("Gate B12");
            Screen.Tap(this.GetText("FlightPage.Security"));
            Assert.IsType<WebcamPopupPage>(TestPhone.Shown);
            Screen.Back();
            Assert.IsType<FlightPage>(TestPhone.Shown);
        }
    }
}
