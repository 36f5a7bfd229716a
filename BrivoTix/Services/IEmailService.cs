using System.Threading.Tasks;

namespace BrivoTix.Services
{
    public interface IEmailService
    {
        /// <summary>
        /// Opens the device's e-mail app with a new message to the address.
        /// </summary>
        Task SendEmail(string to);
    }
}
