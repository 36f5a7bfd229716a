/*
 * Loads every airport once in the constructor and restores the favourites from a JSON list of IATA
 * codes kept in preferences. Typing filters AllAirports into SearchResultAirports, and toggling a
 * favourite rewrites both the stored code list and the bound list. Each of the three select
 * commands writes the chosen airport to Settings.UserSelectedAirport and pops this page, so the
 * caller reads the choice from Settings and not from navigation parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using BrivoTix.Helpers;
using BrivoTix.Resources;
using BrivoTix.Services;
using Newtonsoft.Json;
using Prism.Navigation;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace BrivoTix.PageModels.Common
{
    /// <summary>
    /// Picks the airport the app shows. The user's favourite airports come first and are kept on
    /// the phone; typing searches all airports by name or code. The picked airport is stored as
    /// the user's airport, which the page that opened this one reads when it appears again.
    /// </summary>
    public class AirportsPageModel : BaseContentPageModel
    {
        /// <summary>
        /// Preference key under which the favourites are stored as a JSON array of IATA codes, not
        /// as whole airport objects.
        /// </summary>
        private const string FavouriteAirportsKey = "FavouriteAirports";

        private readonly IAlrevelAirportsService _alrevelAirportsService;
        private readonly IPreferenceManagerService _preferences;
        private List<AlrevelAirport> _favouriteAirports = new List<AlrevelAirport>();
        private List<AlrevelAirport> _searchResultAirports = new List<AlrevelAirport>();

        public AirportsPageModel(IAlrevelAirportsService alrevelAirportsService, IPreferenceManagerService preferences, INavigationService navigationService) : base(navigationService)
        {
            _alrevelAirportsService = alrevelAirportsService;
            _preferences = preferences;
            // Read once into a list here; the filtering and the accessibility count both use this
            // same list.
            AllAirports = _alrevelAirportsService.GetAllAirports().ToList();
            // Resolves the stored codes through the service's Airport lookup, not through
            // AllAirports.
            FavouriteAirports = LoadFavourites();
        }

        #region Public Properties

        public List<AlrevelAirport> AllAirports { get; }

        public List<AlrevelAirport> FavouriteAirports
        {
            get => _favouriteAirports;
            set
            {
                _favouriteAirports = value;
                OnPropertyChanged(nameof(FavouriteAirports));
                // HasFavouriteAirports and the accessibility text are computed from this list, so
                // they are raised together with it.
                OnPropertyChanged(nameof(HasFavouriteAirports));
                OnPropertyChanged(nameof(AccessibilityListInfoFavouriteAirports));
            }
        }

        public bool HasFavouriteAirports => FavouriteAirports.Any();

        /// <summary>
        /// Empty while nothing is typed, which hides the result list.
        /// </summary>
        public List<AlrevelAirport> SearchResultAirports
        {
            get => _searchResultAirports;
            set
            {
                _searchResultAirports = value;
                OnPropertyChanged(nameof(SearchResultAirports));
            }
        }

        public string AccessibilityListInfoFavouriteAirports => $"{Strings.HelpPage_FavouriteAirports}: {FavouriteAirports.Count}";

        public string AccessibilityListInfoAllAirports => $"{Strings.HelpPage_AllAirports}: {AllAirports.Count}";

        public ICommand FilterAirportCommand => new Command<string>(FilterAirport);

        /// <summary>
        /// Passing null takes the empty-text branch of FilterAirport and clears the results.
        /// </summary>
        public ICommand ClearSearchListCommand => new Command(() => FilterAirport(null));

        public ICommand AddOrRemoveToFavouritesCommand => new Command<AlrevelAirport>(AddOrRemoveToFavourites);

        public ICommand SelectAirportCommand => new AsyncCommand<AlrevelAirport>(SelectAirport);

        public ICommand SelectAirportFromFavCommand => new AsyncCommand<AlrevelAirport>(SelectAirport);

        /// <summary>
        /// The search list hands its item over as object; anything that is not an airport becomes
        /// null, which SelectAirport ignores.
        /// </summary>
        public ICommand SelectAirportFromSearchCommand => new AsyncCommand<object>(item => SelectAirport(item as AlrevelAirport));

        #endregion Public Properties

        /// <summary>
        /// Airports whose name, list name or code holds the text, ignoring case.
        /// </summary>
        private void FilterAirport(string text)
        {
            text = text?.Trim();
            // The text is trimmed first, and text that fails NotPresent gives an empty list.
            // Otherwise an airport matches if its name, list name or IATA code contains the text.
            // A null field yields null, which is not >= 0, so it never matches. For example, "osl"
            // matches an airport whose Iata is "OSL".
            SearchResultAirports = text.NotPresent()
                ? new List<AlrevelAirport>()
                : AllAirports.Where(a => new[] { a.Name, a.ListName, a.Iata }.Any(s => s?.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)).ToList();
        }

        private void AddOrRemoveToFavourites(AlrevelAirport airport)
        {
            if (airport == null) return;

            var favourites = FavouriteAirports.ToList();
            // Favourites are matched by IATA code, so a different instance of the same airport is
            // still removed. When nothing is removed, the airport was not a favourite and is added
            // at the end.
            if (favourites.RemoveAll(a => a.Iata == airport.Iata) == 0)
            {
                favourites.Add(airport);
            }

            // Saved before the bound list is replaced. Only the codes are saved, in list order,
            // and LoadFavourites restores them in that order.
            _preferences.SetString(FavouriteAirportsKey, JsonConvert.SerializeObject(favourites.Select(a => a.Iata).ToList()));
            FavouriteAirports = favourites;
        }

        private async Task SelectAirport(AlrevelAirport airport)
        {
            // While IsBusy is set, a second tap is ignored during the back navigation.
            if (airport == null || IsBusy) return;

            IsBusy = true;
            // Set before navigating back, so the previous page finds it when it appears again.
            Settings.UserSelectedAirport = airport;
            await _navigationService.GoBackAsync();
            IsBusy = false;
        }

        private List<AlrevelAirport> LoadFavourites()
        {
            var json = _preferences.GetString(FavouriteAirportsKey);
            var codes = json.NotPresent() ? new List<string>() : JsonConvert.DeserializeObject<List<string>>(json);
            // Codes the Airport lookup returns null for are dropped from the list. They stay in
            // preferences until the next toggle rewrites the stored codes from this list.
            return codes.Select(_alrevelAirportsService.Airport).Where(a => a != null).ToList();
        }
    }
}
