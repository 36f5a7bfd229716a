/*
 * Runs a sign-in flow in an embedded web view and turns the identity server's redirect into a
 * stored session. Initialize, and every connectivity change through TryAgainLogic, calls
 * StartFlow, which builds an authorize URL and publishes it through Source for the bound web view.
 * NavigatingCommand keeps login pages and the redirect inside the view and opens other links on
 * the device. When the redirect arrives, WvLogin_Navigating checks its state value against the
 * token StartFlow stored, saves the response, gets a refresh token and claims, fetches the profile
 * and navigates back; NavigatedCommand releases the busy lock after each page load.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using BrivoTix.Constants;
using BrivoTix.Contracts;
using BrivoTix.Helpers;
using BrivoTix.Models;
using BrivoTix.Services;
using IdentityModel.Client;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.Badge.Abstractions;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace BrivoTix.PageModels {
    public class LoginPageModel : BaseContentPageModel {
        private readonly IAccountStore _accountStore;
        private readonly IConnectivityService _connectivityService;
        private readonly IDeviceService _deviceService;
        private readonly ILoginService _loginService;
        private readonly IPageDialogService _pageDialogService;
        private readonly IProfileCore _profileCore;
        private readonly ITravelService _travelService;
        private readonly IWebViewUtils _webViewUtils;

        /// <summary>
        /// Regenerated on every StartFlow call, so a redirect that carries the state of an earlier
        /// attempt is ignored.
        /// </summary>
        private string _currentCSRFToken;
        /// <summary>
        /// Only assigned when the response holds an access token; the failure check below also
        /// tests the token, so a response without one still takes the failure path.
        /// </summary>
        private bool _isSuccess;
        /// <summary>
        /// Decides whether the redirect handler goes back with the parking flag or returns to the
        /// root page.
        /// </summary>
        private bool _fromParking;
        private bool _hasInternet;
        private string _source;
        private bool _isVisible;

        public LoginPageModel(
            IAccountStore accountStore,
            IConnectivityService connectivityService,
            IDeviceService deviceService,
            ILoginService loginService,
            IPageDialogService pageDialogService,
            IProfileCore profileCore,
            ITravelService travelService,
            IWebViewUtils webViewUtils,
            INavigationService navigationService) : base(navigationService) {
            _accountStore = accountStore;
            _connectivityService = connectivityService;
            _deviceService = deviceService;
            _loginService = loginService;
            _pageDialogService = pageDialogService;
            _profileCore = profileCore;
            _travelService = travelService;
            _webViewUtils = webViewUtils;
            // Starts true; Initialize replaces it with the actual connectivity result.
            HasInternet = true;
        }

        public override void Initialize(INavigationParameters parameters) {
            base.Initialize(parameters);
            // Each connectivity change re-checks the connection and, if online, restarts the flow
            // with a fresh authorize URL.
            _connectivityService.OnConnectionChange += (sender, e) => {
                TryAgainLogic();
            };

            HasInternet = _connectivityService.IsConnectedToInternet();
            
            // Set only when the key is present and true; a false value leaves the flag false.
            if (parameters.ContainsKey(NavParamKey.ParkingLogin) &&
                parameters.GetValue<bool>(NavParamKey.ParkingLogin)) {
                _fromParking = true;
            }

            if (HasInternet) {
                // Requests an ID token, an access token and an authorization code together; the
                // code is later handed to RequestRefreshToken.
                StartFlow("id_token token code",
                    "openid profile email roles offline_access phone profileapi profile:write alrevel_profile earlybird creditcardapi:read creditcardapi:write paymentapi:read paymentapi:write commercialparkingapi:write commercialparkingapi:read followflightapi:write followflightapi:read");
                // The lock stays on until Navigated runs after the first page finishes loading.
                IsLockingScreen = true;
            } else {
                HasInternet = false;
            }
        }

        public override void PageAppearing(string pageName) {
            base.PageAppearing(pageName);
        }

        public override void PageDisappearing() {
            _webViewUtils.ClearCache();
            base.PageDisappearing();
        }

        private void TryAgainLogic() {
            HasInternet = _connectivityService.IsConnectedToInternet();
            if (HasInternet) {
                StartFlow("id_token token code",
                    "openid profile email roles offline_access phone profileapi profile:write alrevel_profile earlybird creditcardapi:read creditcardapi:write paymentapi:read paymentapi:write commercialparkingapi:write commercialparkingapi:read followflightapi:write followflightapi:read");
            } else {
                // Offline: hides the web view while HasInternet has just become false.
                IsVisible = false;
            }
        }

        public bool HasInternet {
            get { return _hasInternet; }
            set {
                if (_hasInternet == value) {
                    return;
                }
                _hasInternet = value;
                OnPropertyChanged(nameof(HasInternet));
            }
        }

        /// <summary>
        /// Never repeats in practice, because StartFlow puts fresh GUIDs in each URL; it is set to
        /// null once the redirect is handled.
        /// </summary>
        public string Source {
            get { return _source; }
            set {
                if (string.Equals(_source, value, StringComparison.Ordinal)) {
                    return;
                }
                _source = value;
                OnPropertyChanged(nameof(Source));
            }
        }

        public bool IsVisible {
            get { return _isVisible; }
            set {
                if (_isVisible == value) {
                    return;
                }
                _isVisible = value;
                OnPropertyChanged(nameof(IsVisible));
            }
        }

        public ICommand NavigatingCommand {
            get {
                // Every read of this property builds a new Command, and the command does not await
                // the returned task.
                return new Command<WebNavigatingEventArgs>(async obj => await Navigating(obj));
            }
        }

        public ICommand NavigatedCommand {
            get {
                return new Command(Navigated);
            }
        }

        public void StartFlow(string responseType, string scope) {
            var authorizeUrl = "https://login.example/identity/connect/authorize";

            var acrValues = LoginConstants.DefaultAcrValues;
            // Only the exact code "no" selects Norwegian Bokmål; any other value, such as "nb",
            // falls back to US English.
            var lang = LanguageHelper.CurrentLanguage().Equals("no") ? "user_language:nb-NO" : "user_language:en-US";
            // The language hint is appended to the default values with a single space between
            // them.
            acrValues = acrValues + " " + lang;
            
            var r = new RequestUrl(authorizeUrl);
            var nonce = Guid.NewGuid().ToString("N");
            // The "N" format gives 32 hex digits without hyphens.
            _currentCSRFToken = Guid.NewGuid().ToString("N");

            // IdentityModel's RequestUrl appends these values as query parameters to the authorize
            // endpoint.
            var authUrl = r.CreateAuthorizeUrl(clientId: "YOUR_CLIENT_ID",
                responseType: responseType,
                scope: scope,
                redirectUri: "https://localhost/YOUR_CLIENT_ID",
                state: _currentCSRFToken,
                nonce: nonce, 
                acrValues: acrValues);
            // Setting Source makes the bound web view load the URL, and IsVisible shows the view.
            Source = authUrl;
            IsVisible = true;
        }

        private async Task Navigating(WebNavigatingEventArgs arg) {
            // Locked for every navigation and released by Navigated or by the external-link branch
            // below.
            IsLockingScreen = true;
            var url = arg?.Url;
            if (url != null) {
                // Plain substring matches on the login host and the redirect URI decide which URLs
                // stay inside the app.
                if (url.Contains ("login.example") || url.Contains ("https://localhost/YOUR_CLIENT_ID")) {
                    await WvLogin_Navigating (url);
                } else {
                    // Cancelling stops the embedded browser from loading the link, which is
                    // opened outside the app instead.
                    arg.Cancel = true;
                    await _deviceService.OpenUrlAsync (url);
                    // Released here because this navigation is cancelled rather than completed.
                    IsBusy = IsLockingScreen = false;
                }
            }
        }

        private async Task WvLogin_Navigating(string url) {
            // Only the redirect URI is processed; login pages fall through and load normally.
            if (url.Contains("https://localhost/YOUR_CLIENT_ID")) {
                IsVisible = false;

                // AuthorizeResponse parses the token values that the server placed in the redirect
                // URL.
                var _authResponse = new AuthorizeResponse(url);
                // On a mismatch it returns with the view already hidden, without storing anything
                // or navigating away.
                if (_authResponse.Values["state"] != _currentCSRFToken) {
                    return;
                }

                if (!string.IsNullOrEmpty(_authResponse.AccessToken)) {
                    // All returned values are stored under this account name before the code
                    // exchange starts.
                    _accountStore.Save(new Account(string.Empty, _authResponse.Values),
                        "alrevel_reise_id");
                    bool refreshTokenResult = await _loginService.RequestRefreshToken(_authResponse.Code);
                    bool getClaims = await _loginService.GetClaims();

                    // Success needs both the refresh-token request and the claims request to
                    // succeed.
                    _isSuccess = refreshTokenResult && getClaims;
                }
                
                // The failure path logs out and shows an error, and the navigation further down
                // still runs.
                if (string.IsNullOrEmpty(_authResponse.AccessToken) || !_isSuccess) {
                    this.AppCenterCrashReport("WvLogin_Navigating", new Exception("Did not get AccessToken"), null);
                    await _profileCore.LogOut();
                    await _pageDialogService.DisplayAlertAsync(this.GetText("Error.Oops"),
                        this.GetText("LoginPage.Error.LogInn"), this.GetText("Dialogs.OK"));
                }

                Source = null;

                if (_isSuccess) {
                    try {
                        await _profileCore.FetchProfile();
                        Settings.LastLoggedIn = DateTime.Now.ToString("HH:mm, dd/MM");
                    } catch (Exception e) {
                        this.AppCenterCrashReport("WvLogin_Navigating", e, new Dictionary<string, string> {
                            {"Message", $"Something wrong happened while getting profile {e.Message}"}
                        });
                        await _profileCore.LogOut();
                        await _pageDialogService.DisplayAlertAsync(this.GetText("Error.Oops"),
                            this.GetText("LoginPage.Error.LogInn"), this.GetText("Dialogs.OK"));
                    } finally {
                        // Runs in finally, so the LoggedIn event is tracked even when fetching the
                        // profile failed.
                        AppCenterAnalytics.TrackUserEvent("LoggedIn", "UserLoggedIn");
                    }
                }
                // Runs after both success and failure, so the page is always left once the
                // redirect is handled.
                try {
                    if (_fromParking) {
                        var navParams = new NavigationParameters {
                            {NavParamKey.ParkingLogin, true} 
                        };
                        // Passes the parking flag back to the previous page.
                        await _navigationService.GoBackAsync(navParams);
                    } else {
                        await _navigationService.GoBackToRootAsync();
                    }
                } catch (ArgumentOutOfRangeException) {
                    await _navigationService.GoBackToRootAsync();
                }
            }
        }

        private void Navigated() {
            // Each completed page load clears both the busy flag and the lock.
            IsBusy = IsLockingScreen = false;
        }
    }
}
