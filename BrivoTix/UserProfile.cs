using System.Linq;
using BrivoTix.Services.Models;

namespace BrivoTix
{
    /// <summary>The logged-in user's profile as the profile API keeps it.</summary>
    public class UserProfile
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string NotificationEmail { get; set; }

        /// <summary>The confirmed phone number.</summary>
        public string PhoneNumber { get; set; }

        /// <summary>The number messages go to; differs from PhoneNumber until its SMS code is confirmed.</summary>
        public string NotificationPhoneNumber { get; set; }

        public string PostalCode { get; set; }
        public string HomeIata { get; set; }

        /// <summary>Registration plates, comma-separated.</summary>
        public string VehicleRegistrationPlates { get; set; }

        public string FullName => $"{FirstName} {LastName}".Trim();

        /// <summary>The profile as the profile API takes it: plates without spaces, empty ones dropped.</summary>
        public ApiProfile ToApiProfile()
        {
            var plates = (VehicleRegistrationPlates ?? string.Empty).Split(',')
                .Select(p => p.Trim())
                .Where(p => p.Length > 0);
            return new ApiProfile { VehicleRegistrationPlates = string.Join(",", plates) };
        }
    }
}
