// Stands in for Xamarin.Forms.Platform.Android: Forms.Init sets up the headless platform
// (Headless.HeadlessPlatform) instead of renderers, and FormsAppCompatActivity runs the app's
// lifecycle (start, sleep, resume, back button) on it.
using System.Collections.Generic;
using Android.Content;
using Android.OS;

namespace Xamarin.Forms
{
    public static class Forms
    {
        static IReadOnlyList<string> flags = new string[0];

        // Flags are handed to the platform by the next Init.
        public static void SetFlags(params string[] flags) => Forms.flags = flags;

        public static void Init(Context activity, Bundle bundle)
        {
            Headless.HeadlessPlatform.Init(flags);
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        Application application;
        bool started, stopped;

        public static int ToolbarResource { get; set; }

        public static int TabLayoutResource { get; set; }

        protected void LoadApplication(Application application)
        {
            this.application = application ?? throw new System.ArgumentNullException(nameof(application));
            Application.SetCurrentApplication(application);
            Headless.Host.LoadApplication(application);
        }

        protected override void OnCreate(Bundle savedInstanceState) => base.OnCreate(savedInstanceState);

        protected override void OnStart()
        {
            base.OnStart();
            if (!started)
                application?.SendStart();
            else if (stopped)
                application?.SendResume();
            started = true;
            stopped = false;
        }

        protected override void OnStop()
        {
            base.OnStop();
            stopped = true;
            application?.SendSleep();
        }

        protected override void OnResume() => base.OnResume();

        protected override void OnNewIntent(Intent intent) => base.OnNewIntent(intent);

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, global::Android.Content.PM.Permission[] grantResults) =>
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);

        public override void OnLowMemory() => base.OnLowMemory();

        // The page stack gets the back button first; an unhandled one closes the activity.
        public override void OnBackPressed()
        {
            if (!Headless.HeadlessPlatform.SendBackButtonPressed())
                base.OnBackPressed();
        }
    }
}
