using System.Threading.Tasks;

namespace BrivoTix.Services.AssistantService
{
    public interface IAssistantService
    {
        /// <summary>
        /// The assistance service in the current app language, or null when it could not be
        /// fetched.
        /// </summary>
        Task<Assistant> GetAssistantInfo();
    }
}
