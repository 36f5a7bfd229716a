// Stand-in for Xamarin.Essentials.AppInfo: the package name and version of the running program (the
// Phone's), and the request to show the app's settings, handed to the host. Where the app's
// Android manifest is installed beside the program, the package name and version are the app's, as on a phone.
using System.IO;
using System.Reflection;
using System.Xml.Linq;

namespace Xamarin.Essentials
{
    public static class AppInfo
    {
        static readonly XNamespace android = "http://schemas.android.com/apk/res/android";

        static readonly XElement manifest = File.Exists(Path.Combine(System.AppContext.BaseDirectory, "AndroidManifest.xml"))
            ? XDocument.Load(Path.Combine(System.AppContext.BaseDirectory, "AndroidManifest.xml")).Root
            : null;

        static Assembly App => Assembly.GetEntryAssembly() ?? typeof(AppInfo).Assembly;

        public static string PackageName => (string)manifest?.Attribute("package") ?? App.GetName().Name;

        public static string VersionString =>
            (string)manifest?.Attribute(android + "versionName")
            ?? App.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion.Split('+')[0]
            ?? App.GetName().Version?.ToString(3);

        public static string BuildString => (string)manifest?.Attribute(android + "versionCode") ?? App.GetName().Version?.Revision.ToString();

        public static void ShowSettingsUI() => PhoneRequests.Hand("settings", PackageName);
    }
}
