/*
 * Follows flights from the search page and from a scanned boarding pass, then restarts the app and
 * checks that both are still listed. Number finds a screen element by its type. Filter types a
 * search text and lets the typing pause pass. Pass builds boarding-pass text from the flight, the
 * route and the day of year.
 */
using System;
using System.Linq;
using BrivoTix.Controls;
using Headless;
using Xamarin.Forms;
using Xunit;

namespace BrivoTix.Tests
{
    public class JobFlightSearchTests
    {
        /// <summary>
        /// Returns the 1-based screen number of the first target of type T that passes the optional
        /// predicate. When nothing matches, FindIndex gives -1, so the result is 0. Print runs
        /// first so that Targets lists the current screen.
        /// </summary>
        private static int Number<T>(Func<T, bool> which = null)
        {
            Screen.Print();
            return Screen.Targets.ToList().FindIndex(t => t is T v && (which?.Invoke(v) ?? true)) + 1;
        }

        private void Filter(string text)
        {
            Screen.Type(this.GetText("SearchPage.FilterPlaceholder"), text);
            // One second on the headless loop lets the filter's typing pause end before the
            // results are read.
            HeadlessPlatform.Loop.Run(TimeSpan.FromSeconds(1));
            HeadlessPlatform.Settle();
        }

        private static string Pass(string flight, string route, DateTime day) =>
            $"M1HANSEN/OLA          EABC123 {route}{flight} {day.DayOfYear:000}Y012A0025 100";

        [Fact]
        public void FlightsOfADayAreFilteredAndFollowedOnceFromTheSearchOrABoardingPassAndKeptAfterARestart()
        {
            TestPhone.Start();
            Screen.Tab(2);
            Screen.Tap(this.GetText("TravelsPage.FollowYourFlight"));
            Screen.Tap(this.GetText("SearchPage.ArrivalsTo"));
            Screen.Find("SK1461");
            Screen.Tap(this.GetText("SearchPage.DeparturesFrom"));
            var day = DateTime.Today.AddDays(6);
            // The calendar button opens the date dialog, which the next step answers.
            Screen.Tap(Number<CalendarButton>());
            Screen.Answer(day.ToString("yyyy-MM-dd"));

            // A filter that matches nothing shows the no-result header.
            Filter("nowhere");
            Screen.Find(this.GetText("Error.NoResult.Header"));
            Filter("bergen");
            var shown = Screen.Print();
            Assert.Contains("SK4011", shown);
            Assert.Contains("DY604", shown);
            Assert.DoesNotContain("DY1874", shown);

            Screen.Tap("SK4011");
            // The follow dialog names the chosen day in "dd. MMM" form.
            Assert.Contains(day.ToString("dd. MMM"), HeadlessPlatform.Dialogs.Single().Message);
            Screen.Answer(this.GetText("Dialogs.Yes"));
            Screen.Find("SK4011");

            // The scanner: an unreadable pass, the flight already followed, then another flight.
            Screen.Tap(this.GetText("TravelsPage.AddNewTravel"));
            // The scan button is the circle layout that holds an SVG image.
            Screen.Tap(Number<CircleLayout>(c => c.Children.Any(i => i is FFImageLoading.Svg.Forms.SvgCachedImage)));
            Screen.Type(Number<Entry>(), "not a boarding pass");
            Assert.Equal(this.GetText("ScannerPage.NoFlights"), HeadlessPlatform.Dialogs.Single().Message);
            Screen.Answer(this.GetText("Dialogs.OK"));
            // The pass names SK 4011 with a space, yet the app answers that this flight is already
            // followed from the search.
            Screen.Type(Number<Entry>(), Pass("SK 4011", "OSLBGO", day));
            Assert.Equal(this.GetText("SearchPage.FollowFlight.AlreadyFollowing"), HeadlessPlatform.Dialogs.Single().Title);
            Screen.Answer(this.GetText("Dialogs.OK"));
            // The pass writes DY 0604, which the flight list shows as DY604.
            Screen.Type(Number<Entry>(), Pass("DY 0604", "OSLBGO", day));
            Screen.Answer(this.GetText("Dialogs.Yes"));

            TestPhone.Restart();
            Screen.Tab(2);
            shown = Screen.Print();
            Assert.Contains("SK4011", shown);
            Assert.Contains("DY604", shown);
        }
    }
}
