using System.Threading.Tasks;

namespace BrivoTix
{
    public interface IProfileWebService
    {
        Task<UserProfile> GetProfile();

        /// <summary>Saves the registration plates, comma-separated.</summary>
        Task UpdateVehicle(string plates);

        /// <summary>Saves the number messages go to.</summary>
        Task UpdatePhoneNumber(string phoneNumber);

        /// <summary>Sends an SMS code to the number; throws UnauthorizedException when another user has it.</summary>
        Task RequestPhoneNumberChange(string phoneNumber);

        /// <summary>Confirms the number with the SMS code; false when the code is wrong.</summary>
        Task<bool> ConfirmSmsCode(string code);

        /// <summary>Saves first name, last name and postal code.</summary>
        Task UpdateProfile(UserProfile profile);

        /// <summary>Saves the address messages go to and sends it a confirmation; throws UnauthorizedException when another user has it.</summary>
        Task UpdateNotificationEmail(string email);

        /// <summary>Sends the confirmation of the notification e-mail again.</summary>
        Task ResendEmailConfirmation();

        /// <summary>Changes the password; throws UnauthorizedException when the current password is wrong.</summary>
        Task ChangePassword(string currentPassword, string newPassword);

        /// <summary>Deletes the user's profile for good.</summary>
        Task DeleteProfile();
    }
}
