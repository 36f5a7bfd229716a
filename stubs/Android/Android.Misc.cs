// Stands in for the smaller parts of Mono.Android that the Android head calls: Bundle, Build.VERSION,
// the manifest enums, Log, Window, View, Color, Uri, the accessibility manager and
// the web view's cookie manager (cookies kept in memory per host).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.Content;

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string Camera = "android.permission.CAMERA";
        }
    }
}

namespace Android.OS
{
    public class Bundle
    {
        readonly Dictionary<string, object> values;

        public Bundle() => values = new Dictionary<string, object>();

        public Bundle(Bundle other) => values = new Dictionary<string, object>(other.values);

        public bool IsEmpty => values.Count == 0;
        public bool ContainsKey(string key) => values.ContainsKey(key);
        public ICollection<string> KeySet() => values.Keys.ToList();
        public object Get(string key) => values.TryGetValue(key, out var v) ? v : null;
        public string GetString(string key) => Get(key) as string;
        public void PutString(string key, string value) => values[key] = value;
    }

    public enum BuildVersionCodes
    {
        Lollipop = 21, LollipopMr1 = 22, M = 23, N = 24, NMr1 = 25, O = 26, OMr1 = 27, P = 28, Q = 29, R = 30, S = 31, SV2 = 32, Tiramisu = 33,
    }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// Fixed at API level 33 in this stub; on a device it is the version of Android
            /// running.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Tiramisu;
        }
    }
}

namespace Android.Content.PM
{
    public enum Permission { Denied = -1, Granted = 0 }

    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1 }

    [Flags]
    public enum ConfigChanges
    {
        Mcc = 0x1, Mnc = 0x2, Locale = 0x4, Touchscreen = 0x8, Keyboard = 0x10, KeyboardHidden = 0x20, Navigation = 0x40,
        Orientation = 0x80, ScreenLayout = 0x100, UiMode = 0x200, ScreenSize = 0x400, SmallestScreenSize = 0x800,
        Density = 0x1000, LayoutDirection = 0x2000, FontScale = 0x40000000,
        LocaleMask = Locale,
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute { }
}

namespace Android.Util
{
    public enum LogPriority { Verbose = 2, Debug = 3, Info = 4, Warn = 5, Error = 6, Assert = 7 }

    public static class Log
    {
        public static int WriteLine(LogPriority priority, string tag, string msg)
        {
            var line = $"{priority.ToString()[0]}/{tag}: {msg}";
            // Goes to the .NET debug output in this stub, not to logcat as on Android.
            System.Diagnostics.Debug.WriteLine(line);
            return line.Length;
        }

        public static int Debug(string tag, string msg) => WriteLine(LogPriority.Debug, tag, msg);
        public static int Info(string tag, string msg) => WriteLine(LogPriority.Info, tag, msg);
    }
}

namespace Android.Graphics
{
    public readonly struct Color
    {
        public Color(int argb) => ToArgb = argb;

        public int ToArgb { get; }

        // "#RRGGBB" or "#AARRGGBB", as Color.parseColor.
        public static Color ParseColor(string colorString)
        {
            var hex = colorString?.TrimStart('#') ?? "";
            // Only the hex forms are accepted here; Android's parseColor also takes names such as
            // red or navy, which throw in this stub.
            if (hex.Length != 6 && hex.Length != 8 || !uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var value))
                throw new ArgumentException("Unknown color: " + colorString);
            return new Color((int)(hex.Length == 6 ? value | 0xFF000000 : value));
        }

        public override string ToString() => $"#{ToArgb:X8}";
    }
}

namespace Android.Net
{
    public class Uri
    {
        readonly string text;

        Uri(string text) => this.text = text;

        public static Uri Parse(string uriString) => new Uri(uriString);

        public override string ToString() => text;
    }
}

namespace Android.Views
{
    public class Window
    {
        public Android.Graphics.Color StatusBarColor { get; private set; }

        public void SetStatusBarColor(Android.Graphics.Color color) => StatusBarColor = color;
    }

    public class View
    {
        public View(Context context) => Context = context;

        public Context Context { get; }
    }
}

namespace Android.Views.Accessibility
{
    // The screen reader (TalkBack) is on only when the host says so (Headless.Host.ScreenReader).
    public class AccessibilityManager
    {
        public bool IsTouchExplorationEnabled => Headless.Host.ScreenReader;
    }
}

namespace Android.Webkit
{
    public class CookieManager
    {
        readonly Dictionary<string, Dictionary<string, string>> cookies = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

        public static CookieManager Instance { get; } = new CookieManager();

        static string HostOf(string url) => System.Uri.TryCreate(url, UriKind.Absolute, out var u) ? u.Host : url;

        // "name=value; attributes": only the pair is kept.
        public void SetCookie(string url, string value)
        {
            var pair = value.Split(';')[0];
            var eq = pair.IndexOf('=');
            if (eq <= 0)
                return;
            lock (cookies)
            {
                if (!cookies.TryGetValue(HostOf(url), out var jar))
                    cookies[HostOf(url)] = jar = new Dictionary<string, string>();
                jar[pair.Substring(0, eq).Trim()] = pair.Substring(eq + 1).Trim();
            }
        }

        public string GetCookie(string url)
        {
            lock (cookies)
                return cookies.TryGetValue(HostOf(url), out var jar) && jar.Count > 0 ? string.Join("; ", jar.Select(c => $"{c.Key}={c.Value}")) : null;
        }

        /// <summary>
        /// The callback is ignored in this stub; Android calls it with whether any cookies were
        /// removed.
        /// </summary>
        public void RemoveAllCookies(object callback) { lock (cookies) cookies.Clear(); }

        /// <summary>
        /// Does nothing here, and the cookies are lost with the process; Android's flush writes
        /// them to storage.
        /// </summary>
        public void Flush() { }
    }
}
