// Stand-in for the identity server (login.example): authorize signs the Backend's test user in at
// once, token hands out and refreshes tokens, userinfo answers for the token's user. Access and
// refresh tokens name their user, so that they stay good after a restart of the Backend.
namespace Backend
{
    public partial class Store
    {
        /// <summary>Authorization code to user id; a code is good once.</summary>
        public Dictionary<string, string> Grants { get; } = new Dictionary<string, string>();
    }

    public static class SignIn
    {
        public const int TokenLifetimeSeconds = 3600;

        public static void Map(WebApplication app, Store store)
        {
            const string root = "/login.example/identity/connect";

            // Unlike an OAuth 2.0 authorization server, this route shows no login page. It ignores
            // client_id and response_type, accepts any redirect_uri, and puts both the code and an
            // access token in the fragment.
            app.MapGet(root + "/authorize", (string redirect_uri, string state, string scope) =>
            {
                if (string.IsNullOrEmpty(redirect_uri) || string.IsNullOrEmpty(state))
                {
                    return Results.BadRequest();
                }
                var user = store.Users[0];
                var code = Store.NewToken();
                var accessToken = Store.NewToken(user);
                lock (store)
                {
                    store.Grants[code] = user.Id;
                }
                return Results.Redirect($"{redirect_uri}#code={code}&access_token={accessToken}&token_type=Bearer" +
                    $"&expires_in={TokenLifetimeSeconds}&scope={Uri.EscapeDataString(scope ?? string.Empty)}&state={Uri.EscapeDataString(state)}");
            });

            app.MapPost(root + "/token", async (HttpRequest request) =>
            {
                var form = await request.ReadFormAsync();
                lock (store)
                {
                    var user = form["grant_type"] == "authorization_code" && store.Grants.Remove(form["code"].ToString(), out var userId)
                        ? store.Users.FirstOrDefault(u => u.Id == userId)
                        : form["grant_type"] == "refresh_token" ? store.UserOfToken(form["refresh_token"]) : null;
                    if (user == null)
                    {
                        // RFC 6749 answers an unrecognized grant_type with unsupported_grant_type,
                        // but this stub gives invalid_grant for that case too.
                        return Results.BadRequest(new { error = "invalid_grant" });
                    }
                    return Results.Json(new Dictionary<string, object>
                    {
                        ["access_token"] = Store.NewToken(user),
                        ["refresh_token"] = Store.NewToken(user),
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
