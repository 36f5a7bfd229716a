using BrivoTix.Contracts;

namespace BrivoTix.Droid.Helpers
{
    /// <summary>
    /// The embedded browser's cookies (Android.Webkit.CookieManager), registered for the shared
    /// app; it asks nothing of them yet.
    /// </summary>
    public class DroidCookieStore : ICookieStore
    {
    }
}
