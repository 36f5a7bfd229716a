using System.Threading.Tasks;

namespace BrivoTix.Services
{
    /// <summary>
    /// Tokens of the logged-in user from the identity server: the authorization code is exchanged
    /// for tokens, the claims are read from userinfo, expired tokens are refreshed.
    /// </summary>
    public interface ILoginService
    {
        Task<bool> RequestRefreshToken(string authorizationCode);
        Task<bool> GetClaims();
        Task UpdateTokensIfExpired();
        string GetAccessToken();
    }
}
