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

        /// <summary>Access token to user id, for every token the sign-in stand-in handed out.</summary>
        public Dictionary<string, string> AccessTokens { get; } = new Dictionary<string, string>();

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
            var token = header.StartsWith("Bearer ") ? header.Substring(7) : null;
            lock (this)
            {
                return token != null && AccessTokens.TryGetValue(token, out var id) ? Users.FirstOrDefault(u => u.Id == id) : null;
            }
        }

        public static string NewToken()
        {
            return Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
        }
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
