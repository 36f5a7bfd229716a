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
    }
}
