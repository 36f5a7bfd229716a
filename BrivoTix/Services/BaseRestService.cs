/*
 * Every client call funnels into SendAsync. It rewrites the URL through ResolveUrl, adds the
 * caller's headers, and for authorised calls refreshes the token and attaches it. It then sends
 * any body as UTF-8 JSON and deserialises the reply. The verb helpers only choose the method, body
 * and headers; only GetJsonAsync passes custom headers.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Prism;
using Prism.Ioc;

namespace BrivoTix.Services
{
    /// <summary>
    /// Base of every web client: one shared HttpClient, JSON through Newtonsoft, the logged-in
    /// user's bearer token on authorised calls. Each client keeps its own https://host/... base
    /// address; when the environment setting BRIVOTIX_API holds a base address, a call to
    /// https://host/path?q goes to BRIVOTIX_API/host/path?q instead.
    /// A failed call throws <see cref="HttpRequestException"/> carrying the status code.
    /// </summary>
    public abstract class BaseRestService
    {
        #region Fields

        public const string ApiSetting = "BRIVOTIX_API";

        /// <summary>
        /// Static, so all subclasses share one client and its connections. Per-call settings go on
        /// each request message, not on client defaults, so concurrent calls do not affect each
        /// other.
        /// </summary>
        protected static readonly HttpClient Client = new HttpClient();

        #endregion Fields

        #region Public Methods

        /// <summary>
        /// The address a call to <paramref name="url"/> goes to: unchanged unless BRIVOTIX_API is set.
        /// </summary>
        public static string ResolveUrl(string url)
        {
            var api = Environment.GetEnvironmentVariable(ApiSetting);
            if (string.IsNullOrEmpty(api) || !Uri.TryCreate(url, UriKind.Absolute, out var uri) || !uri.Scheme.StartsWith("http"))
            {
                return url;
            }
            // Only Host is kept from the authority, so a port in the original URL does not appear
            // in the rewritten address.
            return $"{api.TrimEnd('/')}/{uri.Host}{uri.PathAndQuery}";
        }

        #endregion Public Methods

        #region Protected Methods

        protected Task<T> GetJsonAsync<T>(string url, IDictionary<string, string> headers, bool authorize)
        {
            return SendAsync<T>(HttpMethod.Get, url, null, headers, authorize);
        }

        protected Task<T> PostJsonAsync<T>(string url, object body, bool authorize)
        {
            return SendAsync<T>(HttpMethod.Post, url, body, null, authorize);
        }

        protected Task<T> PutJsonAsync<T>(string url, object body, bool authorize)
        {
            return SendAsync<T>(HttpMethod.Put, url, body, null, authorize);
        }

        protected Task<T> DeleteAsync<T>(string url, bool authorize)
        {
            return SendAsync<T>(HttpMethod.Delete, url, null, null, authorize);
        }

        protected Task DeleteAsync(string url, bool authorize)
        {
            return SendAsync<object>(HttpMethod.Delete, url, null, null, authorize);
        }

        #endregion Protected Methods

        #region Private Methods

        private async Task<T> SendAsync<T>(HttpMethod method, string url, object body, IDictionary<string, string> headers, bool authorize)
        {
            using (var request = new HttpRequestMessage(method, ResolveUrl(url)))
            {
                if (headers != null)
                {
                    foreach (var header in headers)
                    {
                        // Values are added as given, without format checks; a header the request
                        // rejects is dropped silently, because the return value is ignored.
                        request.Headers.TryAddWithoutValidation(header.Key, header.Value);
                    }
                }
                if (authorize)
                {
                    // The login service is resolved from the Prism container on each authorised
                    // call. Tokens are refreshed first, so the header carries the current access
                    // token.
                    var loginService = PrismApplicationBase.Current.Container.Resolve<ILoginService>();
                    await loginService.UpdateTokensIfExpired();
                    request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", loginService.GetAccessToken());
                }
                if (body != null)
                {
                    request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
                }
                using (var response = await Client.SendAsync(request))
                {
                    // The body is read before the status check so the error message can include
                    // it. The message shows the URL as passed in, not the resolved one.
                    var content = await response.Content.ReadAsStringAsync();
                    if (!response.IsSuccessStatusCode)
                    {
                        throw new HttpRequestException($"{method} {url} answered {(int)response.StatusCode}: {content}", null, response.StatusCode);
                    }
                    // An empty or whitespace-only reply gives default(T), null for reference
                    // types, so a bodiless success returns null instead of failing. The
                    // non-generic DeleteAsync depends on this.
                    return string.IsNullOrWhiteSpace(content) ? default(T) : JsonConvert.DeserializeObject<T>(content);
                }
            }
        }

        #endregion Private Methods
    }
}
