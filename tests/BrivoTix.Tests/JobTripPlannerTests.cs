using System;
using System.Linq;
using BrivoTix.Pages;
using BrivoTix.ViewModels;
using Headless;
using Xamarin.Forms;
using Xunit;

namespace BrivoTix.Tests
{
    public class JobTripPlannerTests
    {
        [Fact]
        public void AStopFoundByNameToTheAirportOnADayAtATimeGivesTripsAndOneTripsLegs()
        {
            TestPhone.Start();
            Screen.Tab(3);
            Screen.Tap("To and from the airport");
            Screen.Type(Screen.Find("From") + 1, "Jess");
            Screen.Tap("Jessheim, Ullensaker");
            Screen.Tap("Oslo lufthavn, Gardermoen");
            // Picking the stops fills both fields without a new stop search.
            Assert.DoesNotContain(this.GetText("TripPlanner.NoStationsResultDescription"), Screen.Print());

            // The date picked beside the time reaches the search.
            Screen.Pick(Number(t => t is DatePicker), DateTime.Today.AddDays(1).ToString("yyyy-MM-dd"));
            Screen.Pick(Number(t => t is TimePicker), "07:00");
            Screen.Tap(this.GetText("TripPlanner.Search"));
            Assert.Contains(this.GetText("Date.Tomorrow"), Screen.Print());
            Screen.Tap(Number(t => t is Cell c && c.BindingContext is PublicTransportTripViewModel));
            Phone.Handset.Execute("wait 1");

            Assert.IsType<TripPlannerDetailPage>(TestPhone.Shown);
            Screen.Find("Jessheim - Oslo lufthavn");
            Screen.Find("07:15 - 07:31");
            Screen.Find("Walk 140 metres");
        }

        // The number of the first element now on the screen that matches.
        private static int Number(Func<object, bool> match)
        {
            Screen.Print();
            return Screen.Targets.ToList().FindIndex(t => match(t)) + 1;
        }
    }
}
