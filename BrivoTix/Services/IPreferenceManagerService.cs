namespace BrivoTix.Services
{
    /// <summary>
    /// The device's store of small values that outlive the app (the Android head keeps them in
    /// shared preferences). Settings keeps its values here.
    /// </summary>
    public interface IPreferenceManagerService
    {
        /// <summary>
        /// The stored value, or null when the key holds none.
        /// </summary>
        string GetString(string key);

        void SetString(string key, string value);

        void Remove(string key);
    }
}
