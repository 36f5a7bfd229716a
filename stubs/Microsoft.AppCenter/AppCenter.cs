// Stand-in for Microsoft.AppCenter (AppCenter, Analytics, Crashes): a plain recorder. It keeps what
// the app tracks in memory and writes it to the console; nothing is sent anywhere.
using System;
using System.Collections.Generic;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        /// <summary>
        /// Ignores the app secret and starts none of the given services, unlike the App Center SDK,
        /// which starts each with that secret.
        /// </summary>
        public static void Start(string appSecret, params Type[] services)
        {
            Console.WriteLine($"[AppCenter] started with {services.Length} service(s)");
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public class Analytics
    {
        public static List<(string Name, IDictionary<string, string> Properties)> Events { get; } = new List<(string, IDictionary<string, string>)>();

        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            lock (Events)
                Events.Add((name, properties));
            Console.WriteLine($"[AppCenter] event {name}");
        }
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public class Crashes
    {
        public static List<(Exception Error, IDictionary<string, string> Properties)> Errors { get; } = new List<(Exception, IDictionary<string, string>)>();

        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            lock (Errors)
                Errors.Add((exception, properties));
            Console.WriteLine($"[AppCenter] error {exception?.GetType().Name}: {exception?.Message}");
        }
    }
}
