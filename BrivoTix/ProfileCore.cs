using System;
using System.Threading.Tasks;
using BrivoTix.Contracts;
using BrivoTix.Services;
using Newtonsoft.Json;

namespace BrivoTix
{
    /// <summary>
    /// The logged-in user. The account (tokens from the identity server) and the last fetched
    /// profile are kept in the account store, so they outlive the app.
    /// </summary>
    public class ProfileCore : IProfileCore
    {
        private const string ProfileKey = "profile";

        private readonly IAccountStore _accountStore;
        private readonly IProfileWebService _profileWebService;

        public ProfileCore(IAccountStore accountStore, IProfileWebService profileWebService)
        {
            _accountStore = accountStore;
            _profileWebService = profileWebService;
        }

        public event EventHandler OnLoggedOut;

        public bool IsUserLoggedIn()
        {
            return !string.IsNullOrEmpty(_accountStore.Find(LoginService.ServiceId)?.Get("access_token"));
        }

        public UserProfile DeepUserProfile()
        {
            return LoggedInAccount()?.UserProfile;
        }

        public async Task<UserProfile> FetchProfile()
        {
            var profile = await _profileWebService.GetProfile();
            var account = _accountStore.Find(LoginService.ServiceId);
            if (profile != null && account != null)
            {
                account.Properties[ProfileKey] = JsonConvert.SerializeObject(profile);
                _accountStore.Save(account, LoginService.ServiceId);
            }
            return profile;
        }

        public Task LogOut()
        {
            _accountStore.Delete(LoginService.ServiceId);
            OnLoggedOut?.Invoke(this, EventArgs.Empty);
            return Task.CompletedTask;
        }

        public Account LoggedInAccount()
        {
            var account = _accountStore.Find(LoginService.ServiceId);
            var profile = account?.Get(ProfileKey);
            if (profile != null)
            {
                // Read afresh from the stored JSON each time, so callers get their own copy.
                account.UserProfile = JsonConvert.DeserializeObject<UserProfile>(profile);
            }
            return account;
        }
    }
}
