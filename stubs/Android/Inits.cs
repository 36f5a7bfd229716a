// Stands in for the Android-only start-up calls of Xamarin.Essentials, ZXing.Net.Mobile,
// Rg.Plugins.Popup, Xamarin.Forms.GoogleMaps and FFImageLoading: off a phone they have no native
// part to set up, so they only record that they ran (and Essentials the activity and the
// permission results it was given).
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.OS;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static Activity CurrentActivity { get; private set; }

        public static global::Android.Content.Context AppContext => CurrentActivity?.ApplicationContext;

        public static readonly List<(int RequestCode, string[] Permissions, Permission[] GrantResults)> PermissionResults =
            new List<(int, string[], Permission[])>();

        public static void Init(Activity activity, Bundle bundle) => CurrentActivity = activity;

        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) =>
            PermissionResults.Add((requestCode, permissions, grantResults));
    }
}

namespace ZXing.Net.Mobile.Forms.Android
{
    public static class Platform
    {
        public static bool IsInitialized { get; private set; }

        public static void Init() => IsInitialized = true;
    }
}

namespace Rg.Plugins.Popup
{
    public static class Popup
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(global::Android.Content.Context context) => IsInitialized = true;
    }
}

namespace Xamarin
{
    public static class FormsGoogleMaps
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(Activity activity, Bundle bundle) => IsInitialized = true;
    }
}

namespace FFImageLoading.Forms.Platform
{
    public static class CachedImageRenderer
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(bool? enableFastRenderer) => IsInitialized = true;
    }
}
