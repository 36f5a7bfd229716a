// Stand-in for the airport's web APIs: the in-memory state of the Backend, seeded from Data/*.json.
// Each domain file keeps its own part of the state in its own part of this partial class.
using System.Reflection;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Backend
{
    public partial class Store
    {
        public static readonly JsonSerializerOptions Json = new JsonSerializerOptions(JsonSerializerDefaults.Web);

        /// <summary>Users of the airport's profile; the first one is the test user that signs in.</summary>
        public List<User> Users { get; }

        public Store()
        {
            Users = Seed<List<User>>("users");
        }

        /// <summary>The seed data file Data/{name}.json, read into T.</summary>
        public static T Seed<T>(string name)
        {
            using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream($"Backend.Data.{name}.json"))
            {
                return JsonSerializer.Deserialize<T>(stream, Json);
            }
        }

        /// <summary>The user whose bearer token the request carries; null when it carries none that is valid.</summary>
        public User UserOf(HttpContext context)
        {
            var header = context.Request.Headers.Authorization.ToString();
            return UserOfToken(header.StartsWith("Bearer ") ? header.Substring(7) : null);
        }

        /// <summary>The user a token (bearer header or posted) names; null for a user that is not (or no longer) here.</summary>
        public User UserOfToken(string token)
        {
            var parts = token?.Split('.');
            lock (this)
            {
                return parts?.Length == 2 ? Users.FirstOrDefault(u => u.Id == parts[0]) : null;
            }
        }

        public static string NewToken()
        {
            return Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
        }

        /// <summary>A token that names its user, so that a later Backend process knows whose it is, as an identity server's outlive its restarts.</summary>
        public static string NewToken(User user) => $"{user.Id}.{NewToken()}";
    }

    public class User
    {
        public string Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string NotificationEmail { get; set; }
        public string PhoneNumber { get; set; }
        public string NotificationPhoneNumber { get; set; }
        public string PostalCode { get; set; }
        public string HomeIata { get; set; }
        public string VehicleRegistrationPlates { get; set; }
    }
}
