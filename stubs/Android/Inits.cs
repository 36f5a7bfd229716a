// Stands in for the Android-only start-up calls of Xamarin.Essentials, ZXing.Net.Mobile,
// Rg.Plugins.Popup, Xamarin.Forms.GoogleMaps and FFImageLoading: off a phone they have no native
// part to set up, so they do nothing (Essentials keeps the activity it was given; Rg.Plugins.Popup
// has the host show its popup stack and hands the activity's back button to the top popup).
using System;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static Activity CurrentActivity { get; private set; }

        public static global::Android.Content.Context AppContext => CurrentActivity?.ApplicationContext;

        public static void Init(Activity activity, Bundle bundle) => CurrentActivity = activity;

        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }
    }
}

namespace ZXing.Net.Mobile.Forms.Android
{
    public static class Platform
    {
        public static void Init()
        {
        }
    }
}

namespace Rg.Plugins.Popup
{
    public static class Popup
    {
        public static void Init(global::Android.Content.Context context)
        {
            Headless.HeadlessPlatform.Overlays = () => Services.PopupNavigation.PopupStack;
        }

        // The activity's back button: the top popup may handle it, else it is closed; with no popup
        // shown, the given handler (the activity's own back) runs.
        public static bool SendBackPressed(Action backPressedHandler = null)
        {
            var popup = Services.PopupNavigation.PopupStack.LastOrDefault();
            if (popup == null)
            {
                backPressedHandler?.Invoke();
                return false;
            }
            if (!popup.SendBackButtonPressed())
                Services.PopupNavigation.RemovePageAsync(popup);
            return true;
        }
    }
}

namespace Xamarin
{
    public static class FormsGoogleMaps
    {
        public static void Init(Activity activity, Bundle bundle)
        {
        }
    }
}

namespace FFImageLoading.Forms.Platform
{
    public static class CachedImageRenderer
    {
        public static void Init(bool? enableFastRenderer)
        {
        }
    }
}
