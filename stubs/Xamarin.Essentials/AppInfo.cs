// Stand-in for Xamarin.Essentials.AppInfo: the name and version of the running program (the
// Phone's), and the request to show the app's settings, handed to the host.
using System.Reflection;

namespace Xamarin.Essentials
{
    public static class AppInfo
    {
        static Assembly App => Assembly.GetEntryAssembly() ?? typeof(AppInfo).Assembly;

        public static string Name => App.GetName().Name;

        public static string VersionString =>
            App.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion.Split('+')[0]
            ?? App.GetName().Version?.ToString(3);

        public static string BuildString => App.GetName().Version?.Revision.ToString();

        public static void ShowSettingsUI() => PhoneRequests.Hand("settings", Name);
    }
}
