/*
 * Asks ICreditCardService for the provider's add-card address, passing ReturnUrl, and shows that
 * address in a web view bound to Source. The web view's navigation events reach NavigatingCommand
 * and NavigatedCommand, which drive the busy indicator and the back button. When the provider
 * sends the browser to ReturnUrl, the load is stopped. The response code in that address then
 * decides between going back and showing an error.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using BrivoTix.Resources;
using BrivoTix.Services;
using Prism.Navigation;
using Xamarin.Forms;

namespace BrivoTix.PageModels
{
    /// <summary>
    /// Adds a payment card on the payment provider's page, shown in a web view. The provider
    /// returns to the callback address with a response code; the card page fetches its list again
    /// when this page goes back.
    /// </summary>
    public class AddCreditCardPageModel : BaseContentPageModel
    {
        /// <summary>
        /// This is both the address given to the provider and the prefix Navigating looks for, so
        /// changing it here changes both sides.
        /// </summary>
        public const string ReturnUrl = "https://i-am-coming-back-from-payment.com";

        readonly ICreditCardService _creditCardService;
        string source;
        string addCardStatus;
        bool webViewVisible;
        bool showBackButton;

        public AddCreditCardPageModel(INavigationService navigationService, ICreditCardService creditCardService) : base(navigationService)
        {
            _creditCardService = creditCardService;
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // Started without waiting, so Initialize returns before the address has been fetched.
            TaskEx.RunForget(OpenProvider());
        }

        public string Source
        {
            get => source;
            set
            {
                if (source == value)
                {
                    return;
                }
                source = value;
                OnPropertyChanged();
            }
        }

        public bool WebViewVisible
        {
            get => webViewVisible;
            set
            {
                if (webViewVisible == value)
                {
                    return;
                }
                webViewVisible = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Hidden until the provider's page starts loading (or the address could not be had).
        /// </summary>
        public bool ShowBackButton
        {
            get => showBackButton;
            set
            {
                if (showBackButton == value)
                {
                    return;
                }
                showBackButton = value;
                OnPropertyChanged();
            }
        }

        public string AddCardStatus
        {
            get => addCardStatus;
            set
            {
                if (addCardStatus == value)
                {
                    return;
                }
                addCardStatus = value;
                OnPropertyChanged();
            }
        }

        public ICommand NavigatingCommand => new Command<WebNavigatingEventArgs>(async arg => await Navigating(arg));

        public ICommand NavigatedCommand => new Command(() => IsBusy = false);

        async Task OpenProvider()
        {
            IsBusy = true;
            AddCardStatus = Strings.CreditCard_WaitingProvider;
            var url = await _creditCardService.GetAddCardUrl(ReturnUrl);
            // A null address leaves the web view hidden, and the back button becomes the only way
            // out.
            if (url == null)
            {
                ErrorMessage = Strings.CreditCard_ErrorMessageCardUrl;
                ShowBackButton = true;
                IsBusy = false;
                return;
            }

            ErrorMessage = string.Empty;
            // IsBusy stays true from the start of OpenProvider until the web view reports a loaded
            // page through NavigatedCommand.
            WebViewVisible = true;
            Source = url;
        }

        async Task Navigating(WebNavigatingEventArgs arg)
        {
            if (arg?.Url == null)
            {
                return;
            }

            // Every navigation with an address turns the busy indicator on, and NavigatedCommand
            // turns it off. From the first such navigation on, the back button stays visible.
            IsBusy = ShowBackButton = true;
            if (!arg.Url.StartsWith(ReturnUrl))
            {
                return;
            }

            // The callback address is the app's own; it is never loaded.
            arg.Cancel = true;
            WebViewVisible = false;
            AddCardStatus = Strings.CreditCard_WaitingValidation;

            // An address containing "responseCode=OK" or "responseCode=Cancel" goes back, so a
            // cancelled add leaves the page just as a completed one does. Any other code, or none,
            // stays here with an error.
            if (arg.Url.Contains("responseCode=OK") || arg.Url.Contains("responseCode=Cancel"))
            {
                await _navigationService.GoBackAsync();
                return;
            }

            // The web view stays hidden here, so the user leaves with the back button.
            ErrorMessage = Strings.Error_General;
            IsBusy = false;
        }
    }
}
