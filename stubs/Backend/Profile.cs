// Stand-in for the airport's profile API (profile.example), consents API (consents.example), card API
// (creditcards.example) and web-shop order history (profil.example). Every route answers for the user
// whose bearer token the call carries (401 without one). SMS codes and e-mails are "sent" by writing
// them to the console and keeping them in Store.SentSms and Store.SentEmails. The password change
// stands in for the identity server's.
using System.Security.Cryptography;

namespace Backend
{
    public partial class Store
    {
        /// <summary>Phone number and text of every SMS the profile API sent.</summary>
        public List<(string PhoneNumber, string Text)> SentSms { get; } = new List<(string, string)>();

        /// <summary>User id to the number waiting for confirmation and its SMS code.</summary>
        public Dictionary<string, (string PhoneNumber, string Code)> PendingPhoneNumbers { get; } = new Dictionary<string, (string, string)>();

        /// <summary>User id to consent id to (answer, version of the terms answered).</summary>
        public Dictionary<string, Dictionary<string, (bool HasConsented, int Version)>> ConsentAnswers { get; } = new Dictionary<string, Dictionary<string, (bool, int)>>();

        public Dictionary<string, List<Dictionary<string, object>>> Cards { get; } = Seed<Dictionary<string, List<Dictionary<string, object>>>>("cards");

        /// <summary>User id to password, as the identity server keeps them.</summary>
        public Dictionary<string, string> Passwords { get; } = Seed<Dictionary<string, string>>("passwords");

        /// <summary>Address and text of every e-mail the profile API sent.</summary>
        public List<(string Email, string Text)> SentEmails { get; } = new List<(string, string)>();

        /// <summary>Transaction id of each card registration to its user and the address its terminal page returns to.</summary>
        public Dictionary<string, (string UserId, string ReturnUrl)> CardRegistrations { get; } = new Dictionary<string, (string, string)>();
    }

    public static class Profile
    {
        public static void Map(WebApplication app, Store store)
        {
            const string profile = "/profile.example/api/v1/profile";
            var consentGroups = Store.Seed<List<SeedConsentGroup>>("consents");
            foreach (var answer in Store.Seed<List<SeedConsentAnswer>>("consentanswers"))
            {
                Answers(store, answer.UserId)[answer.ConsentId] = (answer.HasConsented, answer.Version);
            }
            var orders = Store.Seed<Dictionary<string, List<Dictionary<string, object>>>>("orders");
            store.Cards.Remove("terminal", out var terminalCards);
            var terminalCard = terminalCards[0];

            app.MapGet(profile, (HttpContext context) => WithUser(store, context, user => Results.Json(user)));

            app.MapPut(profile + "/vehicles", (HttpContext context, User body) => WithUser(store, context, user =>
            {
                user.VehicleRegistrationPlates = body.VehicleRegistrationPlates ?? string.Empty;
                return Results.Ok();
            }));

            app.MapPut(profile + "/phone", (HttpContext context, User body) => WithUser(store, context, user =>
            {
                user.NotificationPhoneNumber = body.NotificationPhoneNumber;
                return Results.Ok();
            }));

            // A number another user has is refused with 403; otherwise a four-digit code is sent to it.
            app.MapPost(profile + "/phone/verification", (HttpContext context, User body) => WithUser(store, context, user =>
            {
                if (string.IsNullOrEmpty(body.PhoneNumber))
                {
                    return Results.BadRequest();
                }
                if (store.Users.Any(u => u != user && u.PhoneNumber == body.PhoneNumber))
                {
                    return Results.StatusCode(StatusCodes.Status403Forbidden);
                }
                var code = RandomNumberGenerator.GetInt32(10000).ToString("D4");
                store.PendingPhoneNumbers[user.Id] = (body.PhoneNumber, code);
                store.SentSms.Add((body.PhoneNumber, $"Your code: {code}"));
                Console.WriteLine($"[Backend] SMS to {body.PhoneNumber}: Your code: {code}");
                return Results.Ok();
            }));

            app.MapPost(profile + "/phone/verification/confirm", (HttpContext context, SmsCode body) => WithUser(store, context, user =>
            {
                if (!store.PendingPhoneNumbers.TryGetValue(user.Id, out var pending) || pending.Code != body.Code)
                {
                    return Results.BadRequest();
                }
                store.PendingPhoneNumbers.Remove(user.Id);
                user.PhoneNumber = user.NotificationPhoneNumber = pending.PhoneNumber;
                return Results.Ok();
            }));

            app.MapPut(profile, (HttpContext context, User body) => WithUser(store, context, user =>
            {
                user.FirstName = body.FirstName;
                user.LastName = body.LastName;
                user.PostalCode = body.PostalCode;
                return Results.Ok();
            }));

            app.MapDelete(profile, (HttpContext context) => WithUser(store, context, user =>
            {
                store.Users.Remove(user);
                store.Cards.Remove(user.Id);
                store.ConsentAnswers.Remove(user.Id);
                return Results.Ok();
            }));

            // An address another user has is refused with 403; otherwise it is saved, and it stays
            // unconfirmed (differs from Email) until the user follows the link sent to it.
            app.MapPut(profile + "/email", (HttpContext context, User body) => WithUser(store, context, user =>
            {
                if (string.IsNullOrEmpty(body.NotificationEmail))
                {
                    return Results.BadRequest();
                }
                if (store.Users.Any(u => u != user && (u.Email == body.NotificationEmail || u.NotificationEmail == body.NotificationEmail)))
                {
                    return Results.StatusCode(StatusCodes.Status403Forbidden);
                }
                user.NotificationEmail = body.NotificationEmail;
                if (user.NotificationEmail != user.Email)
                {
                    SendConfirmation(store, user);
                }
                return Results.Ok();
            }));

            app.MapPost(profile + "/email/verification", (HttpContext context) => WithUser(store, context, user =>
            {
                if (user.NotificationEmail == user.Email)
                {
                    return Results.BadRequest();
                }
                SendConfirmation(store, user);
                return Results.Ok();
            }));

            // A wrong current password is refused with 403, a new one shorter than eight
            // characters with 400.
            app.MapPut(profile + "/password", (HttpContext context, PasswordChange body) => WithUser(store, context, user =>
            {
                if (store.Passwords.GetValueOrDefault(user.Id) != body.CurrentPassword)
                {
                    return Results.StatusCode(StatusCodes.Status403Forbidden);
                }
                if (body.NewPassword == null || body.NewPassword.Length < 8)
                {
                    return Results.BadRequest();
                }
                store.Passwords[user.Id] = body.NewPassword;
                return Results.Ok();
            }));

            // Consents whose terms are newer than the version the user answered need an answer again.
            app.MapGet("/consents.example/api/v1/consents", (HttpContext context) => WithUser(store, context, user =>
                Results.Json(consentGroups.Select(g => new { g.Title, Consents = g.Consents.Select(c => Consent(c, Answers(store, user.Id))) }))));

            app.MapGet("/consents.example/api/v1/consents/renewals", (HttpContext context) => WithUser(store, context, user =>
            {
                var answers = Answers(store, user.Id);
                return Results.Json(consentGroups.SelectMany(g => g.Consents)
                    .Where(c => answers.TryGetValue(c.Id, out var a) && a.Version < c.Version)
                    .Select(c => Consent(c, answers)));
            }));

            app.MapPut("/consents.example/api/v1/consents/{id}", (HttpContext context, string id, ConsentAnswer body) => WithUser(store, context, user =>
            {
                var consent = consentGroups.SelectMany(g => g.Consents).FirstOrDefault(c => c.Id == id);
                if (consent == null)
                {
                    return Results.NotFound();
                }
                Answers(store, user.Id)[id] = (body.HasConsented, consent.Version);
                return Results.Ok();
            }));

            app.MapGet("/creditcards.example/api/v1/cards", (HttpContext context) => WithUser(store, context, user =>
                Results.Json(store.Cards.GetValueOrDefault(user.Id) ?? new List<Dictionary<string, object>>())));

            app.MapDelete("/creditcards.example/api/v1/cards/{id}", (HttpContext context, string id) => WithUser(store, context, user =>
                store.Cards.GetValueOrDefault(user.Id)?.RemoveAll(c => c["id"].ToString() == id) > 0 ? Results.Ok() : Results.NotFound()));

            // Adding a card goes through the payment provider's terminal, which answers Refused, as
            // the payment terminal does, unless a test's own call approved payments
            // (Store.ApprovePayments): then it adds the terminal's test card (Data/cards.json,
            // "terminal") to the user's cards and answers OK.
            app.MapPost("/creditcards.example/api/v1/cards/registrations", (HttpContext context, CardRegistration body) => WithUser(store, context, user =>
            {
                if (string.IsNullOrEmpty(body.ReturnUrl))
                {
                    return Results.BadRequest();
                }
                var transactionId = Store.NewToken();
                store.CardRegistrations[transactionId] = (user.Id, body.ReturnUrl);
                return Results.Json(new { TerminalUrl = $"https://creditcards.example/terminal/register?transactionId={transactionId}" });
            }));

            app.MapGet("/creditcards.example/terminal/register", (string transactionId) =>
            {
                (string UserId, string ReturnUrl) registration;
                bool approved;
                lock (store)
                {
                    if (transactionId == null || !store.CardRegistrations.Remove(transactionId, out registration))
                    {
                        return Results.NotFound();
                    }
                    approved = store.ApprovePayments;
                    if (approved)
                    {
                        store.Cards.TryAdd(registration.UserId, new List<Dictionary<string, object>>());
                        store.Cards[registration.UserId].Add(new Dictionary<string, object>(terminalCard) { ["id"] = transactionId });
                    }
                }
                var returnUrl = registration.ReturnUrl;
                return Results.Redirect($"{returnUrl}{(returnUrl.Contains('?') ? "&" : "?")}transactionId={transactionId}&responseCode={(approved ? "OK" : "Refused")}");
            });

            app.MapGet("/profil.example/ordrehistorikk/all-users-orders", (HttpContext context) => WithUser(store, context, user =>
                Results.Json(orders.GetValueOrDefault(user.Id) ?? new List<Dictionary<string, object>>())));
        }

        /// <summary>Runs the route for the user whose token the call carries; 401 without one.</summary>
        private static IResult WithUser(Store store, HttpContext context, Func<User, IResult> route)
        {
            var user = store.UserOf(context);
            if (user == null)
            {
                return Results.Unauthorized();
            }
            lock (store)
            {
                return route(user);
            }
        }

        private static void SendConfirmation(Store store, User user)
        {
            var text = $"Confirm your e-mail address: https://profile.example/confirm?token={Store.NewToken()}";
            store.SentEmails.Add((user.NotificationEmail, text));
            Console.WriteLine($"[Backend] E-mail to {user.NotificationEmail}: {text}");
        }

        private static Dictionary<string, (bool HasConsented, int Version)> Answers(Store store, string userId)
        {
            lock (store)
            {
                if (!store.ConsentAnswers.TryGetValue(userId, out var answers))
                {
                    store.ConsentAnswers[userId] = answers = new Dictionary<string, (bool, int)>();
                }
                return answers;
            }
        }

        private static object Consent(SeedConsent c, Dictionary<string, (bool HasConsented, int Version)> answers) => new
        {
            c.Id,
            c.Title,
            c.ShortDescription,
            c.LongDescription,
            c.LinkText,
            c.LinkUrl,
            HasConsented = answers.TryGetValue(c.Id, out var a) && a.HasConsented
        };

        private class SmsCode { public string Code { get; set; } }
        private class PasswordChange { public string CurrentPassword { get; set; } public string NewPassword { get; set; } }
        private class ConsentAnswer { public bool HasConsented { get; set; } }
        private class CardRegistration { public string ReturnUrl { get; set; } }

        private class SeedConsentGroup
        {
            public string Title { get; set; }
            public List<SeedConsent> Consents { get; set; }
        }

        private class SeedConsent
        {
            public string Id { get; set; }
            public int Version { get; set; }
            public string Title { get; set; }
            public string ShortDescription { get; set; }
            public string LongDescription { get; set; }
            public string LinkText { get; set; }
            public string LinkUrl { get; set; }
        }

        private class SeedConsentAnswer
        {
            public string UserId { get; set; }
            public string ConsentId { get; set; }
            public bool HasConsented { get; set; }
            public int Version { get; set; }
        }
    }
}
