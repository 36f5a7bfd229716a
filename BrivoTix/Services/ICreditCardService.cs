using System.Collections.Generic;
using System.Threading.Tasks;
using BrivoTix.Services.CreditCardService.Models;

namespace BrivoTix.Services
{
    public interface ICreditCardService
    {
        /// <summary>The logged-in user's cards; null on failure.</summary>
        Task<List<CreditCard>> GetCards();

        /// <summary>Removes a card; false on failure.</summary>
        Task<bool> DeleteCard(string cardId);

        /// <summary>
        /// The address of the payment provider's page where the user adds a card; that page
        /// returns to <paramref name="returnUrl"/>. Null on failure.
        /// </summary>
        Task<string> GetAddCardUrl(string returnUrl);
    }
}
