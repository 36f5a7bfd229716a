using System;
using System.Threading.Tasks;
using BrivoTix.Contracts;

namespace BrivoTix
{
    /// <summary>The logged-in user: whether there is one, the account and its profile, logging out.</summary>
    public interface IProfileCore
    {
        event EventHandler OnLoggedOut;

        /// <summary>True while the account store holds the identity server's tokens.</summary>
        bool IsUserLoggedIn();

        /// <summary>A copy of the stored profile that the caller may change; null when there is none.</summary>
        UserProfile DeepUserProfile();

        /// <summary>Fetches the profile from the profile API and stores it.</summary>
        Task<UserProfile> FetchProfile();

        /// <summary>Forgets tokens, account and profile, then raises OnLoggedOut.</summary>
        Task LogOut();

        /// <summary>The stored account with its profile; null when logged out.</summary>
        Account LoggedInAccount();
    }
}
