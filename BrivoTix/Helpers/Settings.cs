using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using BrivoTix.Services;
using Newtonsoft.Json;
using Prism.Ioc;

namespace BrivoTix.Helpers
{
    /// <summary>
    /// The app's settings, kept on the device through IPreferenceManagerService, so they outlive
    /// the app. Objects are stored as JSON. A setting never written gives its default.
    /// </summary>
    public static partial class Settings
    {
        static IPreferenceManagerService Preferences => Prism.PrismApplicationBase.Current.Container.Resolve<IPreferenceManagerService>();

        /// <summary>
        /// Empty until the first start has run.
        /// </summary>
        public static string FirstRun
        {
            get => Preferences.GetString(nameof(FirstRun));
            set => SetString(nameof(FirstRun), value);
        }

        /// <summary>
        /// The user's A/B test group, 0 or 1; -1 until one is drawn.
        /// </summary>
        public static int AorB
        {
            get => int.TryParse(Preferences.GetString(nameof(AorB)), NumberStyles.Integer, CultureInfo.InvariantCulture, out var group) ? group : -1;
            set => Preferences.SetString(nameof(AorB), value.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// The flight of an opened link, waiting to be followed by the travels page.
        /// </summary>
        public static string FlightFromLink
        {
            get => Preferences.GetString(nameof(FlightFromLink));
            set => SetString(nameof(FlightFromLink), value);
        }

        public static string LastLoggedIn
        {
            get => Preferences.GetString(nameof(LastLoggedIn));
            set => SetString(nameof(LastLoggedIn), value);
        }

        /// <summary>
        /// Ids of the EV charging transactions started on this device. Adding to or removing from
        /// the returned list stores it.
        /// </summary>
        public static ICollection<string> EvChargingTransactions =>
            new StoredList(nameof(EvChargingTransactions), GetObject<List<string>>(nameof(EvChargingTransactions)) ?? new List<string>());

        public static bool NewEvStatusProfile
        {
            get => GetBool(nameof(NewEvStatusProfile));
            set => SetBool(nameof(NewEvStatusProfile), value);
        }

        public static bool NewParkingStatusProfile
        {
            get => GetBool(nameof(NewParkingStatusProfile));
            set => SetBool(nameof(NewParkingStatusProfile), value);
        }

        public static bool NoShowEvIntroPageAgain
        {
            get => GetBool(nameof(NoShowEvIntroPageAgain));
            set => SetBool(nameof(NoShowEvIntroPageAgain), value);
        }

        static bool GetBool(string key) => Preferences.GetString(key) == bool.TrueString;

        static void SetBool(string key, bool value) => Preferences.SetString(key, value ? bool.TrueString : bool.FalseString);

        /// <summary>
        /// Null removes the setting, so it reads as its default again.
        /// </summary>
        static void SetString(string key, string value)
        {
            if (value == null)
                Preferences.Remove(key);
            else
                Preferences.SetString(key, value);
        }

        static T GetObject<T>(string key) where T : class
        {
            var json = Preferences.GetString(key);
            return json == null ? null : JsonConvert.DeserializeObject<T>(json);
        }

        static void SetObject<T>(string key, T value) where T : class
        {
            SetString(key, value == null ? null : JsonConvert.SerializeObject(value));
        }

        class StoredList : Collection<string>
        {
            readonly string key;

            public StoredList(string key, IList<string> items) : base(items)
            {
                this.key = key;
            }

            protected override void InsertItem(int index, string item) { base.InsertItem(index, item); Save(); }

            protected override void SetItem(int index, string item) { base.SetItem(index, item); Save(); }

            protected override void RemoveItem(int index) { base.RemoveItem(index); Save(); }

            protected override void ClearItems() { base.ClearItems(); Save(); }

            void Save() => SetObject(key, new List<string>(Items));
        }
    }
}
