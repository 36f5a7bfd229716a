// Stands in for the Google Play services, Firebase Messaging, AndroidX and Material bindings that
// the Android head calls. Play services are present on the stand-in phone; the messaging token is
// made once per install and kept in the app's shared preferences.
using System;
using System.Threading.Tasks;
using Android.Content;
using Android.Content.PM;

namespace Android.Gms.Common
{
    public static class ConnectionResult
    {
        public const int Success = 0;
        public const int ServiceMissing = 1;
        public const int ServiceVersionUpdateRequired = 2;
        public const int ServiceDisabled = 3;
    }

    public class GoogleApiAvailability
    {
        public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability();

        /// <summary>
        /// Always Success in this stub; the real call reports Play services that are missing,
        /// outdated or disabled on the device.
        /// </summary>
        public int IsGooglePlayServicesAvailable(Context context) => ConnectionResult.Success;

        public bool IsUserResolvableError(int errorCode) => errorCode >= ConnectionResult.ServiceMissing && errorCode <= ConnectionResult.ServiceDisabled;

        public string GetErrorString(int errorCode) => errorCode switch
        {
            ConnectionResult.Success => "SUCCESS",
            ConnectionResult.ServiceMissing => "SERVICE_MISSING",
            ConnectionResult.ServiceVersionUpdateRequired => "SERVICE_VERSION_UPDATE_REQUIRED",
            ConnectionResult.ServiceDisabled => "SERVICE_DISABLED",
            _ => "UNKNOWN_ERROR_CODE(" + errorCode + ")",
        };
    }
}

namespace Firebase.Messaging
{
    public class FirebaseMessaging
    {
        public static FirebaseMessaging Instance { get; } = new FirebaseMessaging();

        public Task<string> GetToken()
        {
            var prefs = Android.App.Application.Context.GetSharedPreferences("firebase_messaging", FileCreationMode.Private);
            var token = prefs.GetString("token", null);
            if (token == null)
            {
                // A random 32-character hex string stands in for the token that Firebase gets from
                // its servers, and it is kept until the firebase_messaging preferences file is
                // removed.
                token = Guid.NewGuid().ToString("N");
                prefs.Edit().PutString("token", token).Commit();
            }
            return Task.FromResult(token);
        }
    }
}

namespace AndroidX.AppCompat.Widget
{
    public class FitWindowsFrameLayout : Android.Views.View
    {
        public FitWindowsFrameLayout(Context context) : base(context) { }
    }
}

namespace AndroidX.Core.App
{
    public static class ActivityCompat
    {
        public static void RequestPermissions(Android.App.Activity activity, string[] permissions, int requestCode) => activity.RequestPermissions(permissions, requestCode);
    }
}

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        public static Permission CheckSelfPermission(Context context, string permission) => context.CheckSelfPermission(permission);
    }
}

namespace Google.Android.Material.Internal
{
    public class BaselineLayout : global::Android.Views.View
    {
        public BaselineLayout(Context context) : base(context) { }
    }
}
