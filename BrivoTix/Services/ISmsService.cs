using System.Threading.Tasks;

namespace BrivoTix.Services
{
    public interface ISmsService
    {
        /// <summary>
        /// Opens the device's messaging app with the message to the number; false when the
        /// device cannot send SMS or the app may not.
        /// </summary>
        Task<bool> SendSms(string number, string message);
    }
}
