/*
 * Shared base for the app's Prism page models. It gives empty virtual navigation, page and app
 * lifecycle hooks for subclasses to override. Its bindable state properties raise a change
 * notification only when the value really changes. Each page appearance is sent to analytics by
 * default. Models built with the weather service can call GetWeatherForAirport, which clears and
 * then fills the weather properties from cached data. IsBusy drives both the busy state and
 * whether the airport-select command can run.
 */
namespace BrivoTix.PageModels
{
    using System;
    using System.Linq.Expressions;
    using System.Threading.Tasks;
    using BrivoTix.Constants;
    using BrivoTix.Contracts;
    using BrivoTix.Resources;
    using BrivoTix.Services.Web;
    using Prism.AppModel;
    using Prism.Mvvm;
    using Prism.Navigation;
    using Xamarin.CommunityToolkit.ObjectModel;
    using Xamarin.Essentials;

    /// <summary>
    /// Base content model for all pages
    /// </summary>
    public class BaseContentPageModel : BindableBase, INavigationAware, IPageLifecycleAware, IApplicationLifecycleAware, IDestructible, IInitialize
    {
        protected bool hasInternet;
        protected readonly INavigationService _navigationService;
        /// <summary>
        /// Stays null when the single-argument constructor is used, and GetWeatherForAirport throws
        /// in that case. Models that show weather must use the two-argument constructor.
        /// </summary>
        protected readonly IWeatherService _weatherService;

        private bool _isBusy;
        private bool _isLockingScreen;
        private bool _isRefreshing;
        private string _errorMessage;
        private string _title;
        private string _degrees;
        private string _weatherIcon;
        private string _weatherName;
        private string _degreesAutomationText;

        public BaseContentPageModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
        }

        public BaseContentPageModel(INavigationService navigationService, IWeatherService weatherService)
        {
            _navigationService = navigationService;
            _weatherService = weatherService;
        }

        /// <summary>
        /// These hooks are empty so derived models override only the ones they need; Prism calls
        /// them through the interfaces this class implements.
        /// </summary>
        public virtual void Initialize(INavigationParameters parameters)
        {
        }

        public virtual void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public virtual void OnNavigatedTo(INavigationParameters parameters)
        {
        }

        public virtual void OnResume()
        {
        }

        public virtual void OnSleep()
        {
        }

        public virtual void Destroy()
        {
        }

        /// <summary>
        /// Tracks every page appearance under the given page name, so overrides should call the
        /// base to keep that tracking.
        /// </summary>
        public virtual void PageAppearing(string pageName) => AppCenterAnalytics.TrackPage(pageName);

        public virtual void PageDisappearing()
        {
        }

        #region Public Properties

        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                // The equality check suppresses redundant notifications. The setters below follow
                // the same pattern, with ordinal comparison for strings.
                if (_isBusy == value)
                {
                    return;
                }

                _isBusy = value;

                // AirportSelectCommand is rebuilt on each read. Notifying it makes bound controls
                // fetch a fresh command whose CanExecute reflects the new IsBusy value, so their
                // enabled state follows IsBusy.
                RaisePropertyChanged(nameof(AirportSelectCommand));
                RaisePropertyChanged(nameof(IsBusy));
            }
        }

        public bool IsLockingScreen
        {
            get => _isLockingScreen;
            set
            {
                if (_isLockingScreen == value)
                {
                    return;
                }

                _isLockingScreen = value;

                RaisePropertyChanged(nameof(IsLockingScreen));
            }
        }

        public bool IsRefreshing
        {
            get => _isRefreshing;
            set
            {
                if (_isRefreshing == value)
                {
                    return;
                }

                _isRefreshing = value;

                RaisePropertyChanged(nameof(IsRefreshing));
            }
        }

        public string ErrorMessage
        {
            get => _errorMessage;
            set
            {
                if (string.Equals(_errorMessage, value, StringComparison.Ordinal))
                {
                    return;
                }

                _errorMessage = value;

                RaisePropertyChanged(nameof(ErrorMessage));
            }
        }

        public string Title
        {
            get => _title;
            set
            {
                if (string.Equals(_title, value, StringComparison.Ordinal))
                {
                    return;
                }

                _title = value;

                RaisePropertyChanged(nameof(Title));
            }
        }

        public string Degrees
        {
            get => _degrees;
            set
            {
                if (string.Equals(_degrees, value, StringComparison.Ordinal))
                {
                    return;
                }

                _degrees = value;

                RaisePropertyChanged(nameof(Degrees));
            }
        }

        public string WeatherIcon
        {
            get => _weatherIcon;
            set
            {
                if (string.Equals(_weatherIcon, value, StringComparison.Ordinal))
                {
                    return;
                }

                _weatherIcon = value;

                RaisePropertyChanged(nameof(WeatherIcon));
            }
        }

        public string WeatherName
        {
            get => _weatherName;
            set
            {
                if (string.Equals(_weatherName, value, StringComparison.Ordinal))
                {
                    return;
                }

                _weatherName = value;

                RaisePropertyChanged(nameof(WeatherName));
            }
        }

        public string DegreesAutomationText
        {
            get => _degreesAutomationText;
            set
            {
                if (string.Equals(_degreesAutomationText, value, StringComparison.Ordinal))
                {
                    return;
                }

                _degreesAutomationText = value;

                RaisePropertyChanged(nameof(DegreesAutomationText));
            }
        }

        /// <summary>
        /// A new AsyncCommand is created on every get. It can run only while IsBusy is false, which
        /// blocks a second push of the airports page while one is in progress.
        /// </summary>
        public System.Windows.Input.ICommand AirportSelectCommand => new AsyncCommand(OnAirportSelect, () => !IsBusy);

        #endregion Public Properties

        /// <summary>
        /// Holds IsBusy true for the whole non-modal, unanimated push of the airports page, which
        /// disables AirportSelectCommand until NavigateAsync completes.
        /// </summary>
        protected async Task OnAirportSelect()
        {
            IsBusy = true;
            await _navigationService.NavigateAsync(PageName.AirportsPage, null, useModalNavigation: false, animated: false);
            IsBusy = false;
        }

        /// <summary>
        /// Loads weather for an airport into the bindable weather properties. A null airport
        /// returns without touching anything. Otherwise the three values are blanked first, so an
        /// earlier airport's weather is not shown while the cached lookup runs or when it finds
        /// nothing.
        /// </summary>
        protected async Task GetWeatherForAirport(AlrevelAirport airport)
        {
            if (_weatherService == null)
            {
                var message = "Calling PageModel must inject _weatherService";
                throw new Exception(message);
            }

            if (airport is null)
            {
                return;
            }

            Degrees = string.Empty;
            WeatherName = string.Empty;
            WeatherIcon = string.Empty;

            var weatherItem = await _weatherService.GetCachedWeatherForAirport(airport);

            // A missing item or missing Weather leaves Degrees, WeatherName and WeatherIcon empty.
            if (weatherItem is null || weatherItem.Weather is null)
            {
                return;
            }

            WeatherName = weatherItem.Weather.SymbolName;
            WeatherIcon = weatherItem.Weather.Symbol;
            Degrees = weatherItem.Weather.Degree;
            // The localized negative-degrees prefix is added only when the reading starts with a
            // minus: "-3" becomes that prefix followed by "-3", while "5" is copied unchanged.
            DegreesAutomationText = Degrees.StartsWith("-", StringComparison.Ordinal) ? Strings.OnAirportPage_NegativeDegrees + Degrees : Degrees;
        }
    }
}
