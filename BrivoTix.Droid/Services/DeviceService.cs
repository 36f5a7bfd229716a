using System.Globalization;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Views.Accessibility;

namespace BrivoTix.Droid.Services
{
    /// <summary>
    /// What the app asks of the phone: its language, TalkBack, the browser, notifications, the
    /// status bar, and whether the user has let the app use the camera.
    /// </summary>
    public class DeviceService : IDeviceService
    {
        private readonly Context _context;

        public DeviceService(Context context)
        {
            _context = context;
        }

        /// <summary>
        /// Set once the user has granted the camera permission.
        /// </summary>
        public bool CameraAllowed { get; private set; }

        public CultureInfo GetLanguage()
        {
            return CultureInfo.CurrentUICulture;
        }

        public bool IsScreenReaderActive()
        {
            return ((AccessibilityManager)_context.GetSystemService(Context.AccessibilityService)).IsTouchExplorationEnabled;
        }

        public Task OpenUrlAsync(string url)
        {
            var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));
            intent.AddFlags(ActivityFlags.NewTask);
            _context.StartActivity(intent);
            return Task.CompletedTask;
        }

        public Task<bool> IsPushPermittedAsync()
        {
            return Task.FromResult(((NotificationManager)_context.GetSystemService(Context.NotificationService)).AreNotificationsEnabled());
        }

        public void SetTopBarColor(string hex)
        {
            MainActivity.CurrentWindow?.SetStatusBarColor(Android.Graphics.Color.ParseColor(hex));
        }

        public void UserHasAllowedCamera()
        {
            CameraAllowed = true;
        }
    }
}
