using System.Collections.Generic;
using System.Threading.Tasks;
using BrivoTix.Services.ConsentsWebService.Models;

namespace BrivoTix.Services
{
    public interface IConsentsWebService
    {
        /// <summary>The consents whose terms changed since the user answered them; null on failure.</summary>
        Task<IEnumerable<Consent>> Check();

        /// <summary>The user's consents by group; null on failure.</summary>
        Task<List<ConsentsGrouped>> GetConsents();

        /// <summary>Saves the user's choice for one consent; false on failure.</summary>
        Task<bool> SaveConsent(Consent consent);
    }
}
