/*
 * Hosts the Xamarin.Forms app as the launcher activity. OnCreate initializes the plugins and
 * Forms, then loads App with an AndroidInitializer. Next it routes any notification or link extras
 * on the launch intent into the app, and intents arriving later go through OnNewIntent. The extras
 * are read after LoadApplication so that services can be resolved from Prism's container. The
 * static Instance and CurrentWindow expose the activity to other code. A Play services check gates
 * both the Firebase token request and the creation of the notification channel.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Common;
using Android.OS;
using Android.Runtime;
using Android.Views;
using BrivoTix.Enums;
using BrivoTix.Events;
using BrivoTix.Services;
using Firebase.Messaging;
using Prism.Ioc;
using System;
using System.Diagnostics;
using System.Globalization;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AppActivity = BrivoTix.Droid.Services.LocalNotificationService;

namespace BrivoTix.Droid
{
    /// <summary>
    /// The activity handles the listed configuration changes itself instead of being recreated. The
    /// AutoVerify https filters let matching links on these hosts open the app directly.
    /// </summary>
    [Activity(Label = "BrivoTix", Icon = "@drawable/icon", Theme = "@style/MainTheme", MainLauncher = true,
              ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize | ConfigChanges.LayoutDirection | ConfigChanges.LocaleMask | ConfigChanges.FontScale,
              ScreenOrientation = ScreenOrientation.Portrait)]
    [IntentFilter(new[] { Intent.ActionView },
              Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable },
              DataScheme = "https",
              DataHost = "links.airport.example",
              DataPathPrefix = "/nRcj/NmRH",
              AutoVerify = true)]
    [IntentFilter(new[] { Intent.ActionView },
        Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable },
        DataScheme = "https",
        DataHost = "links.airport.example",
        DataPathPrefix = "/Emojy/Emojy",
        AutoVerify = true)]
    [IntentFilter(new[] { Intent.ActionView },
       Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable },
       DataScheme = "https",
       DataHost = "airport.example",
       AutoVerify = true)]
    [IntentFilter(new[] { Intent.ActionView },
      Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable },
      DataScheme = "https",
      DataHost = "www.airport.example",
      AutoVerify = true)]
    
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        const string TAG = "MainActivity";
        // Set in OnCreate and again in OnResume, so it points at the most recently resumed
        // activity.
        internal static MainActivity Instance { get; private set; }
        public int REQUEST_PERMISSIONS_REQUEST_CODE = 34;

        public static Window CurrentWindow;

        // Read only by LinkerPleaseInclude. While it is false, the objects there are referenced
        // but never constructed.
        static bool falseflag = false;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Times OnCreate from start to end; the elapsed time is logged as startup time at the
            // end of the method.
            var watch = Stopwatch.StartNew();

            base.OnCreate(savedInstanceState);
            new ThaiBuddhistCalendar();
            new PersianCalendar();
            new JulianCalendar();
            new UmAlQuraCalendar();
            // Forms flags must be set before Forms.Init below, or the Expander stays unavailable.
            Forms.SetFlags("Expander_Experimental");
            // The toolbar and tab layouts are assigned before LoadApplication so that Forms uses
            // them for its pages.
            FormsAppCompatActivity.ToolbarResource = Resource.Layout.fragment_toolbar;
            FormsAppCompatActivity.TabLayoutResource = Resource.Layout.fragment_tabs;

            CurrentWindow = Window;
            Instance = this;
            Platform.Init(this, savedInstanceState);
            ZXing.Net.Mobile.Forms.Android.Platform.Init();
            LanguageHelper.SetupLocalization();
            Rg.Plugins.Popup.Popup.Init(this);
            Xamarin.FormsGoogleMaps.Init(this, savedInstanceState);
            FFImageLoading.Forms.Platform.CachedImageRenderer.Init(true);
            global::Xamarin.Forms.Forms.Init(this, savedInstanceState);
            // Passing ApplicationContext keeps the instances registered in AndroidInitializer from
            // holding on to this activity.
            LoadApplication(new App(new AndroidInitializer(ApplicationContext)));


            // Extras are checked in priority order: flightId, then pushType, then origin. Only the
            // first match is handled, so an intent carrying both flightId and origin opens just
            // the flight.
            if (Intent?.Extras != null)
            {
                if (Intent.HasExtra("flightId"))
                {
                    // A missing or unknown type falls back to PushType.FLIGHT. The last argument
                    // is false here and true in OnNewIntent.
                    var pushType = System.Enum.TryParse(Intent.GetStringExtra("type"), out PushType type) ? type : PushType.FLIGHT;
                    Prism.PrismApplicationBase.Current.Container.Resolve<IPushNotification>().PushReceived(Intent.GetStringExtra("flightId"), pushType, null, false);
                }
                else if (Intent.HasExtra("pushType"))
                {
                    // For example, a pushType extra of "abc" fails to parse and is sent as
                    // PushType.FLIGHT.
                    var pushType = System.Enum.TryParse(Intent.GetStringExtra("pushType"), out PushType type) ? type : PushType.FLIGHT;
                    Prism.PrismApplicationBase.Current.Container.Resolve<ILocalNotificationService>().MessageRecieved(pushType);
                }
                else if (Intent.HasExtra("origin"))
                {
                    MessagingCenter.Send(new LinkNavigationEvent { LinkUrl = Intent.GetStringExtra("origin") }, LinkNavigationEvent.LINK_OPENED);
                }
            }

            // When Play services is unavailable, both the channel and the token request are
            // skipped. If the error cannot be resolved by the user, the activity has also been
            // finished.
            if (IsPlayServicesAvailable())
            {
                CreateLocationNotificationChannel();
                FirebaseMessaging.Instance.GetToken();
            }

            watch.Stop();

            Android.Util.Log.WriteLine(Android.Util.LogPriority.Info, "Startup", $"Startup time: {watch.Elapsed}");

        }

        protected override void OnResume()
        {
            base.OnResume();
            if (IsPlayServicesAvailable())
            {
                // The token is requested again on every resume, not only at creation.
                FirebaseMessaging.Instance.GetToken();
            }
            Instance = this; // static singelton updated.
        }



        private bool IsPlayServicesAvailable()
        {
            // Returns true only when the result is Success. A user-resolvable error is logged; any
            // other error finishes the activity. Both error cases return false.
            int resultCode = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(this);
            if (resultCode != global::Android.Gms.Common.ConnectionResult.Success)
            {
                if (GoogleApiAvailability.Instance.IsUserResolvableError(resultCode))
                    Android.Util.Log.Debug(TAG, "GoogleApiAvailability: " + GoogleApiAvailability.Instance.GetErrorString(resultCode));
                else
                {
                    Finish();
                }
                return false;
            }
            return true;
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);

            if (intent == null)
            {
                return;
            }

            // Unlike OnCreate, flightId and origin are checked independently here, so an intent
            // with both triggers both. The type is read from the "pushType" extra, not "type".
            if (intent.GetStringExtra("flightId").IsPresent())
            {
                var pushType = System.Enum.TryParse(intent.GetStringExtra("pushType"), out PushType type) ? type : PushType.FLIGHT;
                Prism.PrismApplicationBase.Current.Container.Resolve<IPushNotification>().PushReceived(intent.GetStringExtra("flightId"), pushType, null, true);
            }

            if (intent.GetStringExtra("origin").IsPresent())
            {
                MessagingCenter.Send(new LinkNavigationEvent { LinkUrl = intent.GetStringExtra("origin") }, LinkNavigationEvent.LINK_OPENED);
            }

        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            // Xamarin.Essentials needs these results to complete its own pending permission
            // requests.
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            // requestCode is not checked. Any request with exactly one granted result calls
            // UserHasAllowedCamera, while a request with two results goes to the else branch even
            // if both were granted.
            if (grantResults.Length == 1 && grantResults[0] == Permission.Granted)
            {
                Android.Util.Log.Info(TAG, "Location permission has now been granted.");

                Prism.PrismApplicationBase.Current.Container.Resolve<IDeviceService>().UserHasAllowedCamera();

            }
            else
            {
                Android.Util.Log.Info(TAG, "Location permission was NOT granted.");
            }
        }

        public override void OnLowMemory()
        {
            base.OnLowMemory();
            System.GC.Collect();

            // Create an exception to track in app center
            var exception = new OutOfMemoryException();
            var properties = new System.Collections.Generic.Dictionary<string, string>
            {
                { "Message", "OnLowMemory" }
            };

            this.AppCenterCrashReport(nameof(OnCreate), exception, properties);
        }

        public override void OnBackPressed()
        {
            // The popup plugin gets the back press first. base.OnBackPressed is passed as the
            // fallback it runs when no popup consumes the press.
            Rg.Plugins.Popup.Popup.SendBackPressed(base.OnBackPressed);
        }

        /// <summary>
        /// In android we need to create a channel to which notifications will be send. User canditionally turn on/ off those. 
        /// </summary>
        private void CreateLocationNotificationChannel()
        {
            // Notification channels exist only from Android 8.0 (API 26), so older versions skip
            // this step.
            if (Build.VERSION.SdkInt < BuildVersionCodes.O)
            {
                return; // not available on earlier versions
            }

            // Uses the channel ID constant from LocalNotificationService, aliased here as
            // AppActivity. Creating a channel whose ID already exists does not duplicate it, so
            // running this on every start is harmless.
            var channel = new NotificationChannel(AppActivity.CHANNEL_ID, "Alrevel", NotificationImportance.Default)
            {
                Description = "Alrevel notifications appear in this channel"
            };

            // Android reads this as alternating off/on durations in milliseconds: 0 wait, 300
            // vibrate, 100 pause, 300 vibrate.
            channel.SetVibrationPattern(new long[] { 0, 300, 100, 300 });
            channel.EnableVibration(true);
            channel.LockscreenVisibility = NotificationVisibility.Public;
            var notificationManager = (NotificationManager)GetSystemService(Context.NotificationService);
            notificationManager.CreateNotificationChannel(channel);
        }

        // References these AndroidX and Material types in a branch guarded by falseflag, so they
        // appear in code without being created at runtime.
        static void LinkerPleaseInclude()
        {
            if (falseflag)
            {
                var cr = new AndroidX.AppCompat.Widget.FitWindowsFrameLayout(Instance);
                var br = new Google.Android.Material.Internal.BaselineLayout(Instance);
            }
        }
    }
}
