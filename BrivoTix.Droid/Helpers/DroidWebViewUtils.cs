using Android.Webkit;
using BrivoTix.Contracts;

namespace BrivoTix.Droid.Helpers
{
    /// <summary>
    /// The embedded browser: clearing its cache forgets the cookies of the sites it has visited
    /// (a sign-in session among them).
    /// </summary>
    public class DroidWebViewUtils : IWebViewUtils
    {
        public void ClearCache()
        {
            CookieManager.Instance.RemoveAllCookies(null);
            CookieManager.Instance.Flush();
        }
    }
}
