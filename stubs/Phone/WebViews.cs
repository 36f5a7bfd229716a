// Stands in for the phone's embedded browser (Android's WebView renderer): a WebView given a URL
// loads it through the Backend (the BRIVOTIX_API host-to-path rule), raising Navigating (the app
// may cancel) for the URL and for each redirect, and Navigated at the end. Redirects to
// https://localhost/... (an app's sign-in return address) are not loaded: nothing listens there.
// Cookies are kept in Android.Webkit.CookieManager. Nothing is drawn: the screen shows the address.
using System;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Android.Webkit;
using BrivoTix.Services;
using Xamarin.Forms;

namespace Phone
{
    public static class WebViews
    {
        sealed class Loads
        {
            public int Current;
        }

        static readonly HttpClient client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, UseCookies = false });
        static readonly ConditionalWeakTable<WebView, Loads> watched = new ConditionalWeakTable<WebView, Loads>();

        // Watches the app's pages (and modal pages) for web views, now and later.
        public static void Attach(Application app)
        {
            app.DescendantAdded += (sender, e) => Watch(e.Element);
            app.ModalPushed += (sender, e) => Watch(e.Modal);
            Watch(app);
            foreach (var modal in app.MainPage?.Navigation.ModalStack ?? Enumerable.Empty<Page>())
                Watch(modal);
        }

        static void Watch(Element element)
        {
            if (element is WebView view && !watched.TryGetValue(view, out _))
            {
                var loads = watched.GetOrCreateValue(view);
                view.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == WebView.SourceProperty.PropertyName)
                        Start(view, loads);
                };
                Start(view, loads);
            }
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                Watch(child);
        }

        // A new source stops the load under way; the renderer starts the new one on the UI thread.
        static void Start(WebView view, Loads loads)
        {
            var load = ++loads.Current;
            if (view.Source is UrlWebViewSource source && !string.IsNullOrEmpty(source.Url))
                Device.BeginInvokeOnMainThread(async () => await Load(view, source, () => loads.Current == load));
        }

        static async Task Load(WebView view, UrlWebViewSource source, Func<bool> current)
        {
            var controller = (IWebViewController)view;
            var url = source.Url;
            for (var hops = 0; hops < 20 && current(); hops++)
            {
                var navigating = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, source, url);
                controller.SendNavigating(navigating);
                if (navigating.Cancel || !current())
                    return;
                var result = WebNavigationResult.Failure;
                if (!url.StartsWith("https://localhost/", StringComparison.OrdinalIgnoreCase))
                {
                    try
                    {
                        using (var response = await Get(url))
                        {
                            if (!current())
                                return;
                            if ((int)response.StatusCode / 100 == 3 && response.Headers.Location != null)
                            {
                                url = AppUrl(new Uri(response.RequestMessage.RequestUri, response.Headers.Location));
                                continue;
                            }
                            result = response.IsSuccessStatusCode ? WebNavigationResult.Success : WebNavigationResult.Failure;
                        }
                    }
                    catch (HttpRequestException)
                    {
                    }
                }
                controller.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, source, url, result));
                return;
            }
        }

        static async Task<HttpResponseMessage> Get(string url)
        {
            var request = new HttpRequestMessage(HttpMethod.Get, BaseRestService.ResolveUrl(url));
            var cookies = CookieManager.Instance.GetCookie(url);
            if (!string.IsNullOrEmpty(cookies))
                request.Headers.Add("Cookie", cookies);
            var response = await client.SendAsync(request);
            foreach (var cookie in response.Headers.TryGetValues("Set-Cookie", out var values) ? values : Enumerable.Empty<string>())
                CookieManager.Instance.SetCookie(url, cookie);
            return response;
        }

        // An address on the Backend (BRIVOTIX_API/host/path) as the app knows it (https://host/path).
        static string AppUrl(Uri target)
        {
            var api = Environment.GetEnvironmentVariable(BaseRestService.ApiSetting)?.TrimEnd('/');
            var text = target.OriginalString;
            if (string.IsNullOrEmpty(api) || !text.StartsWith(api + "/", StringComparison.OrdinalIgnoreCase))
                return text;
            return "https://" + text.Substring(api.Length + 1);
        }
    }
}
