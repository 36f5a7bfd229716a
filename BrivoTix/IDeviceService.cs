using System.Globalization;
using System.Threading.Tasks;

namespace BrivoTix
{
    /// <summary>
    /// What the app asks of the phone itself; the Android head implements it.
    /// </summary>
    public interface IDeviceService
    {
        /// <summary>
        /// The language the phone is set to.
        /// </summary>
        CultureInfo GetLanguage();

        bool IsScreenReaderActive();

        /// <summary>
        /// Opens the address in the phone's browser.
        /// </summary>
        Task OpenUrlAsync(string url);

        Task<bool> IsPushPermittedAsync();

        /// <summary>
        /// Colours the status bar, given "#RRGGBB".
        /// </summary>
        void SetTopBarColor(string hex);

        /// <summary>
        /// Told when the user has granted the camera permission.
        /// </summary>
        void UserHasAllowedCamera();
    }
}
