// Stands in for the phone around the app: its data folder, the launcher that starts the activity
// and drives its lifecycle, the permission dialog, the other apps that started activities (a browser
// for a URL, say) would open, and the device settings the app reads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Content.PM;

namespace Headless
{
    public static class Host
    {
        static string dataFolder;
        static readonly HashSet<string> granted = new HashSet<string>();

        // The app's private data folder: BRIVOTIX_DATA, else a folder in the temp folder.
        public static string DataFolder
        {
            get => dataFolder ??= Environment.GetEnvironmentVariable("BRIVOTIX_DATA") is string d && d.Length > 0
                ? d : Path.Combine(Path.GetTempPath(), "brivotix-data");
            set => dataFolder = value;
        }

        public static string PackageName => "example.brivotix";

        public static bool NotificationsEnabled { get; set; } = true;

        public static bool ScreenReader { get; set; }

        public static Activity Activity { get; private set; }

        // Intents the app handed to other apps (URLs to open and the like), oldest first.
        public static readonly List<Intent> StartedActivities = new List<Intent>();
        public static event Action<Intent> ActivityStarted;

        // The activity has loaded the app (its first page is set, not yet shown).
        public static event Action<Xamarin.Forms.Application> ApplicationLoaded;

        // The last permission request the app made, until it is answered.
        public static (string[] Permissions, int RequestCode)? PendingPermissionRequest { get; private set; }

        // Starts the app as the launcher does: the activity is created, started and resumed, and
        // its first screen is shown. A launch after another plays a new process: the messages
        // the earlier app subscribed to are dropped.
        public static T Launch<T>(Intent intent = null) where T : Activity, new()
        {
            if (Activity != null)
                typeof(Xamarin.Forms.MessagingCenter).GetMethod("ClearSubscribers", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            var activity = new T { Intent = intent ?? new Intent(Intent.ActionMain).AddCategory(Intent.CategoryLauncher) };
            Activity = activity;
            activity.PerformCreate(null);
            activity.PerformStart();
            activity.PerformResume();
            HeadlessPlatform.Settle();
            return activity;
        }

        public static void NewIntent(Intent intent) => Run(a => a.PerformNewIntent(intent));

        public static void Sleep() => Run(a => { a.PerformPause(); a.PerformStop(); });

        public static void Resume() => Run(a => { a.PerformRestart(); a.PerformStart(); a.PerformResume(); });

        public static void LowMemory() => Run(a => a.OnLowMemory());

        public static void Back() => Run(a => a.OnBackPressed());

        static void Run(Action<Activity> action)
        {
            if (Activity == null)
                throw new InvalidOperationException("The app has not been launched.");
            HeadlessPlatform.Loop?.RunUntilIdle();
            action(Activity);
            HeadlessPlatform.Settle();
        }

        internal static void RequestPermissions(string[] permissions, int requestCode) => PendingPermissionRequest = (permissions, requestCode);

        // The user answers the permission dialog: the pending request, or else one for the camera.
        public static void AnswerPermissions(bool grant)
        {
            var (permissions, code) = PendingPermissionRequest ?? (new[] { Android.Manifest.Permission.Camera }, 0);
            PendingPermissionRequest = null;
            foreach (var p in permissions)
            {
                if (grant)
                    granted.Add(p);
                else
                    granted.Remove(p);
            }
            var results = permissions.Select(_ => grant ? Permission.Granted : Permission.Denied).ToArray();
            Run(a => a.OnRequestPermissionsResult(code, permissions, results));
        }

        public static bool IsGranted(string permission) => granted.Contains(permission);

        internal static void LoadApplication(Xamarin.Forms.Application application)
        {
            ApplicationLoaded?.Invoke(application);
        }

        internal static void StartActivity(Intent intent)
        {
            StartedActivities.Add(intent);
            ActivityStarted?.Invoke(intent);
        }
    }
}
