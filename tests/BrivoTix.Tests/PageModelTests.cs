/*
 * Tests page models directly: real web services call the Backend, while small recording fakes take
 * the place of Prism's dialog and navigation services. Each test reads TestBackend.Address and
 * discards the value before creating any service. The three tests cover refused follows for
 * flights out of range, the assistant's day of departures and its refusal to send with a field
 * missing, and parking extras that add to the total, need accepted terms and travel on in the
 * navigation parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BrivoTix.Constants;
using BrivoTix.PageModels;
using BrivoTix.Services;
using BrivoTix.Services.AssistantService;
using BrivoTix.ViewModels;
using Prism.Navigation;
using Prism.Services;
using Xamarin.CommunityToolkit.ObjectModel;
using Xunit;

namespace BrivoTix.Tests
{
    /// <summary>
    /// Page-model rules through the real services against the Backend. The page models that read
    /// the settings or the stored travels (search by the user's airport, the follow of a flight in
    /// range, charging status, landing, airports) need the Android head's preferences: their tests
    /// come with the start.
    /// </summary>
    public class PageModelTests
    {
        [Fact]
        public async Task Following_is_refused_for_a_flight_that_has_arrived_or_lies_beyond_the_follow_range()
        {
            _ = TestBackend.Address;
            var flights = new FlightWebService();
            var dialogs = new Dialogs();
            // Only the services this test uses are passed in; the other constructor arguments are
            // null.
            var search = new SearchTravelPageModel(new AlrevelAirportsService(), new ConnectivityService(), null, flights, null, dialogs, null, null, null);
            var follow = (AsyncCommand<SearchTravelViewModel>)search.PromptFollowFlightCommand;

            // Yesterday's flight has already arrived, and one FollowDaysAhead + 2 days out lies
            // past the follow range. Both dates use the first OSL departure that the search
            // returns.
            foreach (var date in new[] { DateTime.Today.AddDays(-1), DateTime.Today.AddDays(TripsBasePageModel.FollowDaysAhead + 2) })
            {
                var flight = (await flights.SearchFlights("OSL", date, Direction.Departure)).First();
                await follow.ExecuteAsync(new SearchTravelViewModel(flight, TravelContext.Departures));
            }

            // Each refused follow shows one alert with the old-flight message, so the two dates
            // give two alerts.
            Assert.Equal(2, dialogs.Shown.Count);
            Assert.All(dialogs.Shown, d => Assert.Equal(this.GetText("SearchPage.FollowFlight.OldFlight"), d));
        }

        [Fact]
        public async Task The_assistant_offers_the_airports_departures_of_the_chosen_day_and_sends_nothing_with_a_field_missing()
        {
            _ = TestBackend.Address;
            var flights = new FlightWebService();
            var assistant = new AssistantPageModel(flights, new SmsService(), null);
            // The page model loads its flights asynchronously, and this source completes when
            // Flights changes.
            var loaded = new TaskCompletionSource<bool>();
            assistant.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(AssistantPageModel.Flights)) loaded.TrySetResult(true); };

            assistant.Initialize(new NavigationParameters
            {
                { NavParamKey.AissitantPageDTO, new AssistantPageModel.AissitantPageDTO { AssistantService = await new AssistantService().GetAssistantInfo(), Iata = "BGO" } }
            });
            // Waits at most ten seconds, so flights that never load make the asserts below fail
            // rather than hang the test.
            await Task.WhenAny(loaded.Task, Task.Delay(10000));

            var departures = await flights.SearchFlights("BGO", DateTime.Today, Direction.Departure);
            Assert.NotEmpty(departures);
            // Each assistant entry starts with the flight id before its first comma, and the
            // entries keep the search's order.
            Assert.Equal(departures.Select(f => f.FlightIds.First().FlightId), assistant.Flights.Select(f => f.Split(',')[0]));

            assistant.SelectedFlightCommand.Execute(assistant.Flights.First());
            assistant.FirstName = "Kari";
            // Only the first name is set, so the send is refused, and the missing flags show which
            // fields stopped it.
            await ((AsyncCommand)assistant.SendSMSCommand).ExecuteAsync();
            Assert.Equal(departures.First().FlightIds.First().FlightId, assistant.FlightNr);
            Assert.False(assistant.MissingFirstName);
            Assert.True(assistant.MissingLastName);
            Assert.True(assistant.MissingUserInput);
            Assert.False(assistant.MissingSMSPermission);
        }

        [Fact]
        public async Task Chosen_parking_extras_add_to_the_total_need_accepted_terms_and_go_on_alone()
        {
            _ = TestBackend.Address;
            var parking = (await new ParkingService().FindParking("OSL", DateTime.Today.AddDays(2), DateTime.Today.AddDays(4), null, null))
                .First(p => p.Extras?.Any() == true);
            var navigation = new Navigation();
            var extras = new ExtrasParkingPageModel(null, navigation);
            extras.Initialize(new NavigationParameters
            {
                { NavParamKey.ExtrasParkingDTO, new ExtrasParkingPageModel.ExtrasParkingPageDTO { Iata = "OSL", Parking = parking } }
            });
            var chosen = extras.Offers.Last();

            extras.ExtraSelectedCommand.Execute(chosen);
            // The total is the parking price plus the chosen extra's price; for example, 100 and
            // 50 give "kr 150,-".
            Assert.Contains($"kr {parking.Price + chosen.Price},-", extras.TotalSumStr);
            await ((AsyncCommand)extras.GotoStartParkingCommand).ExecuteAsync();
            Assert.True(extras.MissingTerms);
            // Without accepted terms, no navigation happens.
            Assert.Empty(navigation.Pages);

            extras.UserHasConsentedCommand.Execute(null);
            await ((AsyncCommand)extras.GotoStartParkingCommand).ExecuteAsync();
            // Once consent is given, exactly one navigation goes to the user-info parking page.
            Assert.Equal(PageName.UserInfoParkingPage, navigation.Pages.Single().Name);
            var dto = navigation.Pages.Single().Parameters.GetValue<object>(NavParamKey.StartParkingDTO);
            // The Extra property is read from the DTO by reflection, and its offer lines must name
            // only the chosen offer.
            var goingOn = (List<Services.Models.Extra>)dto.GetType().GetProperty("Extra").GetValue(dto);
            Assert.Equal(new[] { chosen.Name }, goingOn.SelectMany(e => e.OfferLines).Select(l => l.Name));
        }

        /// <summary>Records the alerts a page model shows; the user declines each.</summary>
        private class Dialogs : IPageDialogService
        {
            /// <summary>
            /// The message of each alert, in the order shown.
            /// </summary>
            public List<string> Shown { get; } = new List<string>();

            public Task DisplayAlertAsync(string title, string message, string cancelButton)
            {
                Shown.Add(message);
                return Task.CompletedTask;
            }

            public Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton)
            {
                Shown.Add(message);
                // Every question is answered no, so a page model never goes past a confirmation.
                return Task.FromResult(false);
            }
        }

        /// <summary>Records the pages a page model navigates to.</summary>
        private class Navigation : INavigationService
        {
            /// <summary>
            /// Each NavigateAsync call is recorded with its name and parameters. The GoBack calls
            /// record nothing and return null.
            /// </summary>
            public List<(string Name, INavigationParameters Parameters)> Pages { get; } = new List<(string, INavigationParameters)>();

            public Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true)
            {
                Pages.Add((name, parameters));
                return Task.FromResult<INavigationResult>(null);
            }

            public Task<INavigationResult> GoBackAsync(INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true) => Task.FromResult<INavigationResult>(null);

            public Task<INavigationResult> GoBackToRootAsync(INavigationParameters parameters = null) => Task.FromResult<INavigationResult>(null);
        }
    }
}
