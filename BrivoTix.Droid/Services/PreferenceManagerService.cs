using Android.Content;
using Android.Preferences;
using BrivoTix.Services;

namespace BrivoTix.Droid.Services
{
    /// <summary>
    /// Keeps the app's settings in the default shared preferences, which Android stores in the
    /// app's data folder, so they outlive the app.
    /// </summary>
    public class PreferenceManagerService : IPreferenceManagerService
    {
        private readonly ISharedPreferences _preferences =
            PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context);

        public string GetString(string key)
        {
            return _preferences.GetString(key, null);
        }

        public void SetString(string key, string value)
        {
            _preferences.Edit().PutString(key, value).Apply();
        }

        public void Remove(string key)
        {
            _preferences.Edit().Remove(key).Apply();
        }
    }
}
