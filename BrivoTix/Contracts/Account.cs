using System.Collections.Generic;
using Newtonsoft.Json;

namespace BrivoTix.Contracts
{
    /// <summary>A signed-in account: the values the identity server handed out, by name.</summary>
    public class Account
    {
        public Account()
        {
        }

        public Account(string username, IDictionary<string, string> properties)
        {
            Properties = new Dictionary<string, string>(properties ?? new Dictionary<string, string>());
        }

        public Dictionary<string, string> Properties { get; set; } = new Dictionary<string, string>();

        /// <summary>The profile of the account's user, when it has been fetched.</summary>
        [JsonIgnore]
        public UserProfile UserProfile { get; set; }

        public string Get(string name)
        {
            return Properties.TryGetValue(name, out var value) ? value : null;
        }
    }
}
