// Stand-in for the identity server (login.example): authorize signs the Backend's test user in at
// once, token hands out and refreshes tokens, userinfo answers for the token's user.
namespace Backend
{
    public partial class Store
    {
        /// <summary>Authorization code or refresh token to user id.</summary>
        public Dictionary<string, string> Grants { get; } = new Dictionary<string, string>();
    }

    public static class SignIn
    {
        public const int TokenLifetimeSeconds = 3600;

        public static void Map(WebApplication app, Store store)
        {
            const string root = "/login.example/identity/connect";

            app.MapGet(root + "/authorize", (string redirect_uri, string state, string scope) =>
            {
                if (string.IsNullOrEmpty(redirect_uri) || string.IsNullOrEmpty(state))
                {
                    return Results.BadRequest();
                }
                var user = store.Users[0];
                var code = Store.NewToken();
                var accessToken = Store.NewToken();
                lock (store)
                {
                    store.Grants[code] = user.Id;
                    store.AccessTokens[accessToken] = user.Id;
                }
                return Results.Redirect($"{redirect_uri}#code={code}&access_token={accessToken}&token_type=Bearer" +
                    $"&expires_in={TokenLifetimeSeconds}&scope={Uri.EscapeDataString(scope ?? string.Empty)}&state={Uri.EscapeDataString(state)}");
            });

            app.MapPost(root + "/token", async (HttpRequest request) =>
            {
                var form = await request.ReadFormAsync();
                var grant = form["grant_type"] == "authorization_code" ? form["code"].ToString()
                    : form["grant_type"] == "refresh_token" ? form["refresh_token"].ToString() : null;
                lock (store)
                {
                    if (grant == null || !store.Grants.Remove(grant, out var userId))
                    {
                        return Results.BadRequest(new { error = "invalid_grant" });
                    }
                    var accessToken = Store.NewToken();
                    var refreshToken = Store.NewToken();
                    store.AccessTokens[accessToken] = userId;
                    store.Grants[refreshToken] = userId;
                    return Results.Json(new Dictionary<string, object>
                    {
                        ["access_token"] = accessToken,
                        ["refresh_token"] = refreshToken,
                        ["token_type"] = "Bearer",
                        ["expires_in"] = TokenLifetimeSeconds
                    });
                }
            });

            app.MapGet(root + "/userinfo", (HttpContext context) =>
            {
                var user = store.UserOf(context);
                return user == null ? Results.Unauthorized() : Results.Json(new Dictionary<string, string>
                {
                    ["sub"] = user.Id,
                    ["given_name"] = user.FirstName,
                    ["family_name"] = user.LastName,
                    ["name"] = $"{user.FirstName} {user.LastName}",
                    ["email"] = user.Email
                });
            });
        }
    }
}
