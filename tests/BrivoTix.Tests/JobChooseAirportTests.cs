/*
 * Drives the airport picker end to end. Starring Bergen lists it between the favourites heading
 * and the all-airports heading. Searching "trond" narrows the list to Trondheim alone. Picking
 * Trondheim returns to the landing page, saves the choice in the settings and shows the weather
 * degrees from the Backend's seeded airport.
 */
using System;
using System.Linq;
using BrivoTix.Helpers;
using BrivoTix.PageModels;
using BrivoTix.Pages;
using BrivoTix.Pages.Common;
using Headless;
using Xamarin.Forms;
using Xunit;

namespace BrivoTix.Tests
{
    public class JobChooseAirportTests
    {
        [Fact]
        public void FavouriteAndSearchedAirportsAreListedAndThePickedOneIsShownWithItsWeather()
        {
            TestPhone.Start();
            Screen.Tap("Oslo lufthavn, Gardermoen");
            Assert.IsType<AirportsPage>(TestPhone.Shown);
            // Before any star is tapped, the favourites heading does not appear at all.
            Assert.DoesNotContain(this.GetText("HelpPage.FavouriteAirports"), Screen.Print());

            // The star left of an airport's name makes it a favourite, listed above all airports.
            Screen.Tap(Screen.Find("Bergen lufthavn, Flesland") - 1);
            var shown = Screen.Print();
            var all = shown.IndexOf(this.GetText("HelpPage.AllAirports"));
            // InRange checks that Bergen's position in the printed text lies between the
            // favourites heading and the all-airports heading.
            Assert.InRange(shown.IndexOf("Bergen lufthavn"), shown.IndexOf(this.GetText("HelpPage.FavouriteAirports")), all);
            Assert.True(shown.IndexOf("Oslo lufthavn") > all);

            // Typing narrows the list once the user stops typing.
            Screen.Type(this.GetText("AirportView.Search"), "trond");
            // Running the headless loop for one second lets the search's typing pause pass. Settle
            // and Print follow so that Targets holds the narrowed list.
            HeadlessPlatform.Loop.Run(TimeSpan.FromSeconds(1));
            HeadlessPlatform.Settle();
            Screen.Print();
            Assert.Equal(new[] { "TRD" }, Screen.Targets.OfType<Cell>().Select(c => ((AlrevelAirport)c.BindingContext).Iata));

            Screen.Tap("Trondheim lufthavn | TRD");
            Assert.IsType<LandingPage>(TestPhone.Shown);
            Assert.Equal("TRD", Settings.UserSelectedAirport.Iata);
            Screen.Find("Trondheim lufthavn, Værnes");
            // The expected degrees are read from the Backend store's weather for TRD, so the test
            // holds whatever the seed says.
            var weather = TestBackend.Store.Airports.Single(a => a.Iata == "TRD").Weather["degree"].ToString();
            Assert.Equal(weather, ((LandingPageModel)TestPhone.Shown.BindingContext).Degrees);
        }
    }
}
