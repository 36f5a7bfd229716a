using System.Collections.Generic;
using System.Threading.Tasks;
using BrivoTix.Services.Models;

namespace BrivoTix.Services.WebOrder
{
    public interface IWebOrderService
    {
        /// <summary>The logged-in user's web-shop orders; null on failure.</summary>
        Task<List<PreOrder>> GetPreOrders();
    }
}
