/*
 * Fetches the list of pre-orders from a single fixed endpoint through the inherited GetJsonAsync,
 * returning null instead of throwing on any failure.
 */
using BrivoTix.Services.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace BrivoTix.Services.WebOrder
{
    public class WebOrderService : BaseRestService, IWebOrderService
    {
        #region Constant Fields

        private const string baseUrl = "https://profil.example/ordrehistorikk/all-users-orders";

        #endregion Constant Fields

        #region Methods

        public async Task<List<PreOrder>> GetPreOrders()
        {
            try
            {
                // Unlike the tips requests, this call passes true as the third argument.
                return await GetJsonAsync<List<PreOrder>>(baseUrl, null, true);
            }
            catch (Exception)
            {
                return null;
            }
        }

        #endregion Methods
    }
}
