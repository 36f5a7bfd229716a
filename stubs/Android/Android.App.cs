// Stands in for Android.App of Mono.Android: the activity with its lifecycle (driven by Headless.Host),
// the application context, the activity attributes, and notification channels kept in memory.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;

namespace Android.App
{
    public class Activity : Context
    {
        public Intent Intent { get; set; }

        public override Context ApplicationContext => Application.Context;

        public Window Window { get; } = new Window();

        public bool IsFinishing { get; private set; }

        /// <summary>
        /// Only sets IsFinishing in this stub; on Android, finish also closes the activity and runs
        /// its pause, stop and destroy callbacks.
        /// </summary>
        public virtual void Finish() => IsFinishing = true;

        public void RequestPermissions(string[] permissions, int requestCode) => Headless.Host.RequestPermissions(permissions, requestCode);

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnRestart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnNewIntent(Intent intent) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }
        public virtual void OnLowMemory() { }
        public virtual void OnBackPressed() => Finish();

        internal void PerformCreate(Bundle state) => OnCreate(state);
        internal void PerformStart() => OnStart();
        internal void PerformRestart() => OnRestart();
        internal void PerformResume() => OnResume();
        internal void PerformPause() => OnPause();
        internal void PerformStop() => OnStop();
        internal void PerformNewIntent(Intent intent) => OnNewIntent(intent);
    }

    public class Application : Context
    {
        public static Context Context { get; } = new Application();

        public override Context ApplicationContext => Context;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) => Actions = actions;

        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public string DataScheme { get; set; }
        public string DataHost { get; set; }
        public string DataPathPrefix { get; set; }
        public bool AutoVerify { get; set; }
    }

    public enum NotificationImportance { None = 0, Min = 1, Low = 2, Default = 3, High = 4, Max = 5 }

    public enum NotificationVisibility { Secret = -1, Private = 0, Public = 1 }

    public class NotificationChannel
    {
        long[] vibrationPattern;

        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Name = name;
            Importance = importance;
        }

        public string Id { get; }
        public string Name { get; set; }
        public NotificationImportance Importance { get; set; }
        public string Description { get; set; }
        public NotificationVisibility LockscreenVisibility { get; set; }

        /// <summary>
        /// Setting a pattern leaves ShouldVibrate as it was in this stub; on Android, a non-null,
        /// non-empty pattern also turns vibration on for the channel.
        /// </summary>
        public void SetVibrationPattern(long[] pattern) => vibrationPattern = pattern;
        public long[] GetVibrationPattern() => vibrationPattern;
        public void EnableVibration(bool vibration) => ShouldVibrate = vibration;
        public bool ShouldVibrate { get; private set; }
    }

    public class NotificationManager
    {
        readonly Dictionary<string, NotificationChannel> channels = new Dictionary<string, NotificationChannel>();

        // As on Android, creating an existing channel again only updates its name and description.
        public void CreateNotificationChannel(NotificationChannel channel)
        {
            if (channels.TryGetValue(channel.Id, out var existing))
            {
                existing.Name = channel.Name;
                existing.Description = channel.Description;
            }
            else
            {
                channels[channel.Id] = channel;
            }
        }

        public bool AreNotificationsEnabled() => Headless.Host.NotificationsEnabled;
    }
}
