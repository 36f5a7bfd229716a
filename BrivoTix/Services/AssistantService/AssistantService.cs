/*
 * Fetches the assistance service for the current app language with a GET that carries no token,
 * and turns any exception into null without reporting it.
 */
using System;
using System.Threading.Tasks;

namespace BrivoTix.Services.AssistantService
{
    public class AssistantService : BaseRestService, IAssistantService
    {
        private const string baseUrl = "https://assistance.example/api/";

        public async Task<Assistant> GetAssistantInfo()
        {
            try
            {
                return await GetJsonAsync<Assistant>($"{baseUrl}service?language={LanguageHelper.CurrentLanguage()}", null, false);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
