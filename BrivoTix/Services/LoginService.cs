/*
 * Exchanges an authorization code for tokens, reads the userinfo claims and refreshes tokens near
 * expiry. All of this goes through one account-store entry under ServiceId. Store is the single
 * write path for tokens: it saves the access token, the refresh token and an absolute UTC expiry.
 * UpdateTokensIfExpired parses that expiry, and GetAccessToken and GetClaims read the access
 * token. Store creates the account when none exists, so the code exchange can run first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using BrivoTix.Contracts;
using IdentityModel.Client;

namespace BrivoTix.Services
{
    /// <summary>
    /// The identity server's tokens of the logged-in user, kept in the account store under the
    /// account LoginPageModel saves after the authorize redirect.
    /// </summary>
    public class LoginService : BaseRestService, ILoginService
    {
        public const string ServiceId = "alrevel_reise_id";
        public const string ClientId = "YOUR_CLIENT_ID";
        public const string RedirectUri = "https://localhost/YOUR_CLIENT_ID";

        private const string identityUrl = "https://login.example/identity/connect/";
        // Tokens are refreshed this long before they run out.
        private static readonly TimeSpan expiryMargin = TimeSpan.FromMinutes(1);

        private readonly IAccountStore _accountStore;

        public LoginService(IAccountStore accountStore)
        {
            _accountStore = accountStore;
        }

        public async Task<bool> RequestRefreshToken(string authorizationCode)
        {
            try
            {
                var response = await Client.RequestAuthorizationCodeTokenAsync(new AuthorizationCodeTokenRequest
                {
                    Address = ResolveUrl(identityUrl + "token"),
                    ClientId = ClientId,
                    Code = authorizationCode,
                    RedirectUri = RedirectUri
                });
                // Store gives the result: false when the token endpoint answered with an error,
                // true once the tokens are saved.
                return Store(response);
            }
            catch (Exception ex)
            {
                this.AppCenterCrashReport(nameof(RequestRefreshToken), ex, null);
                return false;
            }
        }

        public async Task<bool> GetClaims()
        {
            try
            {
                var account = _accountStore.Find(ServiceId);
                // The stored access token is sent as a bearer Authorization header, and the claims
                // are read as a flat string dictionary.
                var claims = await GetJsonAsync<Dictionary<string, string>>(identityUrl + "userinfo",
                    new Dictionary<string, string> { { "Authorization", "Bearer " + account?.Get("access_token") } }, false);
                if (claims == null || !claims.ContainsKey("sub"))
                {
                    return false;
                }
                foreach (var claim in claims)
                {
                    // Each claim is saved with a claim_ prefix, so sub becomes claim_sub and can
                    // never overwrite a token entry.
                    account.Properties["claim_" + claim.Key] = claim.Value;
                }
                _accountStore.Save(account, ServiceId);
                return true;
            }
            catch (Exception ex)
            {
                this.AppCenterCrashReport(nameof(GetClaims), ex, null);
                return false;
            }
        }

        public async Task UpdateTokensIfExpired()
        {
            var account = _accountStore.Find(ServiceId);
            var refreshToken = account?.Get("refresh_token");
            // Returns without a request when there is no refresh token, when expires_at does not
            // parse, or when more than a minute is left. With an expiry of 12:00:00 UTC, a call at
            // 11:58:30 returns, and one at 11:59:30 refreshes.
            if (refreshToken == null
                || !DateTime.TryParse(account.Get("expires_at"), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var expiresAt)
                || DateTime.UtcNow + expiryMargin < expiresAt)
            {
                return;
            }
            try
            {
                var response = await Client.RequestRefreshTokenAsync(new RefreshTokenRequest
                {
                    Address = ResolveUrl(identityUrl + "token"),
                    ClientId = ClientId,
                    RefreshToken = refreshToken
                });
                // The result is ignored: Store reports an error response, and the old tokens stay
                // stored.
                Store(response);
            }
            catch (Exception ex)
            {
                this.AppCenterCrashReport(nameof(UpdateTokensIfExpired), ex, null);
            }
        }

        public string GetAccessToken()
        {
            return _accountStore.Find(ServiceId)?.Get("access_token");
        }

        /// <summary>
        /// Reports an error response and returns false. Otherwise it writes the three token entries
        /// into the stored account, or into a new empty one, and saves it under ServiceId.
        /// </summary>
        private bool Store(TokenResponse response)
        {
            if (response.IsError)
            {
                this.AppCenterCrashReport(nameof(LoginService), response.Exception ?? new Exception(response.Error), null);
                return false;
            }
            var account = _accountStore.Find(ServiceId) ?? new Account(string.Empty, null);
            account.Properties["access_token"] = response.AccessToken;
            account.Properties["refresh_token"] = response.RefreshToken;
            // ExpiresIn 3600 at 10:00:00 UTC stores 11:00:00 in round-trip format with a Z suffix.
            // Parsing with RoundtripKind keeps it UTC, so it compares correctly with UtcNow.
            account.Properties["expires_at"] = DateTime.UtcNow.AddSeconds(response.ExpiresIn).ToString("o", CultureInfo.InvariantCulture);
            _accountStore.Save(account, ServiceId);
            return true;
        }
    }
}
