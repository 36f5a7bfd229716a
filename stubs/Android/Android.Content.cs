// Stands in for Android.Content of Mono.Android: Context (system services, activities started,
// permissions, private files), Intent with its extras, and SharedPreferences kept in an XML file per
// name under the app's data folder (Headless.Host.DataFolder), as Android keeps shared_prefs/*.xml.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views.Accessibility;

namespace Android.Content
{
    public enum FileCreationMode { Private = 0, Append = 32768 }

    [Flags]
    public enum ActivityFlags { ClearTop = 0x04000000, NewTask = 0x10000000, SingleTop = 0x20000000 }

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

        public Stream OpenFileOutput(string name, FileCreationMode mode) =>
            new FileStream(FilePath(name), mode == FileCreationMode.Append ? FileMode.Append : FileMode.Create);

        public bool DeleteFile(string name)
        {
            var path = FilePath(name);
            if (!File.Exists(path))
                return false;
            File.Delete(path);
            return true;
        }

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
        public int GetIntExtra(string name, int defaultValue) => extras.GetInt(name, defaultValue);
        public bool GetBooleanExtra(string name, bool defaultValue) => extras.GetBoolean(name, defaultValue);

        public Intent PutExtra(string name, string value) { extras.PutString(name, value); return this; }
        public Intent PutExtra(string name, int value) { extras.PutInt(name, value); return this; }
        public Intent PutExtra(string name, bool value) { extras.PutBoolean(name, value); return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent AddCategory(string category) { Categories.Add(category); return this; }

        public override string ToString() =>
            $"Intent {{ {Action} {DataString} {string.Join(" ", extras.KeySet().Select(k => $"{k}={extras.Get(k)}"))} }}".Replace("  ", " ");
    }

    public interface ISharedPreferences
    {
        IDictionary<string, object> All { get; }
        bool Contains(string key);
        string GetString(string key, string defValue);
        int GetInt(string key, int defValue);
        long GetLong(string key, long defValue);
        float GetFloat(string key, float defValue);
        bool GetBoolean(string key, bool defValue);
        ICollection<string> GetStringSet(string key, ICollection<string> defValues);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor PutInt(string key, int value);
        ISharedPreferencesEditor PutLong(string key, long value);
        ISharedPreferencesEditor PutFloat(string key, float value);
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor PutStringSet(string key, ICollection<string> values);
        ISharedPreferencesEditor Remove(string key);
        ISharedPreferencesEditor Clear();
        bool Commit();
        void Apply();
    }

    sealed class SharedPreferences : ISharedPreferences
    {
        // One instance per file, as Android keeps one per name in the process.
        static readonly Dictionary<string, SharedPreferences> opened = new Dictionary<string, SharedPreferences>();

        readonly string path;
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        SharedPreferences(string path)
        {
            this.path = path;
            if (!File.Exists(path))
                return;
            foreach (var e in XDocument.Load(path).Root.Elements())
            {
                var key = (string)e.Attribute("name");
                var value = (string)e.Attribute("value");
                values[key] = e.Name.LocalName switch
                {
                    "int" => int.Parse(value, CultureInfo.InvariantCulture),
                    "long" => long.Parse(value, CultureInfo.InvariantCulture),
                    "float" => float.Parse(value, CultureInfo.InvariantCulture),
                    "boolean" => bool.Parse(value),
                    "set" => e.Elements().Select(s => s.Value).ToList(),
                    _ => e.Value,
                };
            }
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

        public IDictionary<string, object> All { get { lock (values) return new Dictionary<string, object>(values); } }

        public bool Contains(string key) { lock (values) return values.ContainsKey(key); }

        T Get<T>(string key, T defValue) { lock (values) return values.TryGetValue(key, out var v) ? (T)v : defValue; }

        public string GetString(string key, string defValue) => Get(key, defValue);
        public int GetInt(string key, int defValue) => Get(key, defValue);
        public long GetLong(string key, long defValue) => Get(key, defValue);
        public float GetFloat(string key, float defValue) => Get(key, defValue);
        public bool GetBoolean(string key, bool defValue) => Get(key, defValue);
        public ICollection<string> GetStringSet(string key, ICollection<string> defValues) => Get(key, defValues);

        public ISharedPreferencesEditor Edit() => new Editor(this);

        void Write(bool clear, Dictionary<string, object> changes)
        {
            lock (values)
            {
                if (clear)
                    values.Clear();
                foreach (var change in changes)
                {
                    if (change.Value == null)
                        values.Remove(change.Key);
                    else
                        values[change.Key] = change.Value;
                }
                var map = new XElement("map", values.Select(v => v.Value switch
                {
                    string s => new XElement("string", new XAttribute("name", v.Key), s),
                    ICollection<string> set => new XElement("set", new XAttribute("name", v.Key), set.Select(s => new XElement("string", s))),
                    _ => new XElement(v.Value switch { int _ => "int", long _ => "long", float _ => "float", _ => "boolean" },
                        new XAttribute("name", v.Key), new XAttribute("value", Convert.ToString(v.Value, CultureInfo.InvariantCulture).ToLowerInvariant())),
                }));
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                new XDocument(map).Save(path);
            }
        }

        sealed class Editor : ISharedPreferencesEditor
        {
            readonly SharedPreferences prefs;
            readonly Dictionary<string, object> changes = new Dictionary<string, object>();
            bool clear;

            public Editor(SharedPreferences prefs) => this.prefs = prefs;

            ISharedPreferencesEditor Put(string key, object value) { changes[key] = value; return this; }

            public ISharedPreferencesEditor PutString(string key, string value) => Put(key, value);
            public ISharedPreferencesEditor PutInt(string key, int value) => Put(key, value);
            public ISharedPreferencesEditor PutLong(string key, long value) => Put(key, value);
            public ISharedPreferencesEditor PutFloat(string key, float value) => Put(key, value);
            public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);
            public ISharedPreferencesEditor PutStringSet(string key, ICollection<string> values) => Put(key, values?.ToList());
            public ISharedPreferencesEditor Remove(string key) => Put(key, null);
            public ISharedPreferencesEditor Clear() { clear = true; return this; }

            public bool Commit()
            {
                prefs.Write(clear, changes);
                changes.Clear();
                clear = false;
                return true;
            }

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
