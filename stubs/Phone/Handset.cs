// Stands in for the phone the app runs on: starts the Backend (the airport's servers) on this
// machine and points the app at it, gives the app a data folder, launches MainActivity with an
// Intent as the launcher or a tapped notification does, and carries out what the user does:
// the Screen's tap, type, pick, back, tab and answer, and the phone's own events (new intents,
// permission answers, location, low memory, sleep and resume, time passing).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Android.Content;
using BrivoTix.Droid;
using BrivoTix.Services;
using Headless;

namespace Phone
{
    public static class Handset
    {
        static Handset() => Host.ApplicationLoaded += WebViews.Attach;

        // Starts the Backend in this process on a free loopback port and points the app's web
        // clients at it; returns its address.
        public static string StartBackend()
        {
            var address = Backend.Program.Start();
            Environment.SetEnvironmentVariable(BaseRestService.ApiSetting, address);
            return address;
        }

        // Launches the app with the given data folder (a fresh one when null) and Intent extras
        // ("name=value").
        public static MainActivity Launch(string dataFolder, IEnumerable<string> extras)
        {
            Host.DataFolder = dataFolder ?? Directory.CreateTempSubdirectory("brivotix-").FullName;
            var intent = Intent(extras);
            intent.Action = Android.Content.Intent.ActionMain;
            return Host.Launch<MainActivity>(intent.AddCategory(Android.Content.Intent.CategoryLauncher));
        }

        public static Intent Intent(IEnumerable<string> extras)
        {
            var intent = new Intent();
            foreach (var extra in extras)
            {
                var at = extra.IndexOf('=');
                if (at < 1)
                    throw new ArgumentException($"\"{extra}\" is not name=value");
                intent.PutExtra(extra.Substring(0, at), extra.Substring(at + 1));
            }
            return intent;
        }

        // Runs one command (see README); false when the line is none.
        public static bool Execute(string command)
        {
            var parts = command.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            double Number(int i) => parts.Length > i && double.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out var n)
                ? n : throw new ArgumentException($"usage: {parts[0]} needs a number");
            switch (parts.FirstOrDefault()?.ToLowerInvariant())
            {
                case "intent": Host.NewIntent(Intent(parts.Skip(1))); return true;
                case "permission" when parts.Length == 2 && (parts[1] == "granted" || parts[1] == "denied"):
                    Host.AnswerPermissions(parts[1] == "granted");
                    return true;
                case "location": Xamarin.Essentials.Geolocation.DeviceLocation = new Xamarin.Essentials.Location(Number(1), Number(2)); return true;
                case "lowmemory": Host.LowMemory(); return true;
                case "sleep": Host.Sleep(); return true;
                case "resume": Host.Resume(); return true;
                case "wait": HeadlessPlatform.Loop.Run(TimeSpan.FromSeconds(Number(1))); HeadlessPlatform.Settle(); return true;
                default: return Screen.Execute(command);
            }
        }
    }
}
