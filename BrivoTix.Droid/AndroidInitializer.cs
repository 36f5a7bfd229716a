/*
 * Registers the Android implementations of the app's service contracts with the Prism container at
 * startup. Five are registered as singletons that the container builds on demand. Three are built
 * here right away with the stored Android context and registered as ready-made instances.
 */
using Android.Content;
using Prism.Ioc;
using BrivoTix.Droid.Helpers;
using BrivoTix.Events;
using BrivoTix.Contracts;
using BrivoTix.Services;
using BrivoTix.Droid.Push;
using BrivoTix.Droid.Services;

namespace BrivoTix.Droid
{
    /// <summary>
    /// This initilizes and register all services when the app starts.
    /// </summary>
    /// <seealso cref="Prism.IPlatformInitializer" />
    public class AndroidInitializer : Prism.IPlatformInitializer
    {
        /// <summary>
        /// Context handed to the instances built in RegisterTypes; MainActivity passes the
        /// application context rather than the activity.
        /// </summary>
        readonly Context _context;

        /// <summary>
        /// Initializes a new instance of the <see cref="AndroidInitializer"/> class.
        /// </summary>
        /// <param name="context">The context.</param>
        public AndroidInitializer(Context context)
        {
            _context = context;
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterSingleton<IAccessabilityService, AccessabilityService>();
            containerRegistry.RegisterSingleton<ICookieStore, DroidCookieStore>();
            containerRegistry.RegisterSingleton<IPreferenceManagerService, PreferenceManagerService>();
            containerRegistry.RegisterSingleton<IPushNotification, PushNotification>();
            containerRegistry.RegisterSingleton<IWebViewUtils, DroidWebViewUtils>();

            // These three objects are created as soon as RegisterTypes runs, not on first resolve.
            // All three share the same context.
            containerRegistry.RegisterInstance<IAccountStore>(new KeyStoreAccountStore(_context));
            containerRegistry.RegisterInstance<IDeviceService>(new DeviceService(_context));
            containerRegistry.RegisterInstance<ILocalNotificationService>(new LocalNotificationService(_context));
        }
    }
}
