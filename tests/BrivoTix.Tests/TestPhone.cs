using System.Linq;
using BrivoTix.Droid;
using Headless;
using Prism.Ioc;
using Xamarin.Forms;

namespace BrivoTix.Tests
{
    /// <summary>
    /// Starts the app as the Phone does: the Backend on loopback, MainActivity launched on the
    /// Android stand-in with the given Intent extras, in a fresh data folder (Restart keeps it).
    /// </summary>
    public static class TestPhone
    {
        public static MainActivity Start(params string[] extras)
        {
            _ = TestBackend.Address;
            return Phone.Handset.Launch(null, extras);
        }

        public static MainActivity Restart(params string[] extras)
        {
            _ = TestBackend.Address;
            return Phone.Handset.Launch(Host.DataFolder, extras);
        }

        public static T Resolve<T>() => Prism.PrismApplicationBase.Current.Container.Resolve<T>();

        /// <summary>The page the user sees (the top modal page's, or the current tab's).</summary>
        public static Page Shown => HeadlessPlatform.VisiblePages().Last();
    }
}
