// Stands in for Android.Content of Mono.Android: Context (system services, activities started,
// permissions, private files), Intent with its extras, and SharedPreferences kept in an XML file per
// name under the app's data folder (Headless.Host.DataFolder), as Android keeps shared_prefs/*.xml.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views.Accessibility;

namespace Android.Content
{
    public enum FileCreationMode { Private = 0 }

    [Flags]
    public enum ActivityFlags { NewTask = 0x10000000 }

    public abstract class Context
    {
        public const string NotificationService = "notification";
        public const string AccessibilityService = "accessibility";

        static readonly Dictionary<string, object> services = new Dictionary<string, object>
        {
            [NotificationService] = new NotificationManager(),
            [AccessibilityService] = new AccessibilityManager(),
        };

        public abstract Context ApplicationContext { get; }

        public string PackageName => Headless.Host.PackageName;

        public object GetSystemService(string name) => services.TryGetValue(name, out var service) ? service : null;

        public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => SharedPreferences.Open(name);

        public virtual void StartActivity(Intent intent) => Headless.Host.StartActivity(intent);

        public Permission CheckSelfPermission(string permission) => Headless.Host.IsGranted(permission) ? Permission.Granted : Permission.Denied;

        public Stream OpenFileInput(string name) => File.OpenRead(FilePath(name));

        public Stream OpenFileOutput(string name, FileCreationMode mode) => new FileStream(FilePath(name), FileMode.Create);

        static string FilePath(string name) => Path.Combine(Directory.CreateDirectory(Path.Combine(Headless.Host.DataFolder, "files")).FullName, name);
    }

    public class Intent
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";

        readonly Bundle extras = new Bundle();

        public Intent() { }

        public Intent(string action) => Action = action;

        public Intent(string action, Android.Net.Uri uri) : this(action) => Data = uri;

        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public string DataString => Data?.ToString();
        public ActivityFlags Flags { get; set; }
        public ICollection<string> Categories { get; } = new List<string>();

        public Bundle Extras => extras.IsEmpty ? null : new Bundle(extras);

        public bool HasExtra(string name) => extras.ContainsKey(name);
        public string GetStringExtra(string name) => extras.GetString(name);

        public Intent PutExtra(string name, string value) { extras.PutString(name, value); return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent AddCategory(string category) { Categories.Add(category); return this; }

        public override string ToString() =>
            $"Intent {{ {Action} {DataString} {string.Join(" ", extras.KeySet().Select(k => $"{k}={extras.Get(k)}"))} }}".Replace("  ", " ");
    }

    public interface ISharedPreferences
    {
        string GetString(string key, string defValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor Remove(string key);
        bool Commit();
        void Apply();
    }

    sealed class SharedPreferences : ISharedPreferences
    {
        // One instance per file, as Android keeps one per name in the process.
        static readonly Dictionary<string, SharedPreferences> opened = new Dictionary<string, SharedPreferences>();

        readonly string path;
        readonly Dictionary<string, string> values = new Dictionary<string, string>();

        SharedPreferences(string path)
        {
            this.path = path;
            if (!File.Exists(path))
                return;
            foreach (var e in XDocument.Load(path).Root.Elements())
                values[(string)e.Attribute("name")] = e.Value;
        }

        internal static SharedPreferences Open(string name)
        {
            var path = Path.Combine(Headless.Host.DataFolder, "shared_prefs", name + ".xml");
            lock (opened)
            {
                if (!opened.TryGetValue(path, out var prefs))
                    opened[path] = prefs = new SharedPreferences(path);
                return prefs;
            }
        }

        public string GetString(string key, string defValue) { lock (values) return values.TryGetValue(key, out var v) ? v : defValue; }

        public ISharedPreferencesEditor Edit() => new Editor(this);

        void Write(Dictionary<string, string> changes)
        {
            lock (values)
            {
                foreach (var change in changes)
                {
                    if (change.Value == null)
                        values.Remove(change.Key);
                    else
                        values[change.Key] = change.Value;
                }
                var map = new XElement("map", values.Select(v => new XElement("string", new XAttribute("name", v.Key), v.Value)));
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                new XDocument(map).Save(path);
            }
        }

        sealed class Editor : ISharedPreferencesEditor
        {
            readonly SharedPreferences prefs;
            readonly Dictionary<string, string> changes = new Dictionary<string, string>();

            public Editor(SharedPreferences prefs) => this.prefs = prefs;

            ISharedPreferencesEditor Put(string key, string value) { changes[key] = value; return this; }

            public ISharedPreferencesEditor PutString(string key, string value) => Put(key, value);
            public ISharedPreferencesEditor Remove(string key) => Put(key, null);

            public bool Commit()
            {
                // Returns true or throws: a failed file write raises an IO exception here, unlike
                // Android, whose commit returns false.
                prefs.Write(changes);
                changes.Clear();
                return true;
            }

            /// <summary>
            /// Writes the file before returning in this stub; on Android, apply changes the values
            /// in memory at once and writes to disk in the background.
            /// </summary>
            public void Apply() => Commit();
        }
    }
}

namespace Android.Preferences
{
    public static class PreferenceManager
    {
        public static Android.Content.ISharedPreferences GetDefaultSharedPreferences(Android.Content.Context context) =>
            context.GetSharedPreferences(context.PackageName + "_preferences", Android.Content.FileCreationMode.Private);
    }
}
