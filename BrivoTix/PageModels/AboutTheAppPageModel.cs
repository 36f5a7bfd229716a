/*
 * Shows the installed app's version with its build number and opens the privacy statement's
 * address in the browser through IDeviceService.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using BrivoTix.Resources;
using Prism.Navigation;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BrivoTix.PageModels
{
    /// <summary>
    /// About the app: the installed version and the link to the privacy statement.
    /// </summary>
    public class AboutTheAppPageModel : BaseContentPageModel
    {
        readonly IDeviceService _deviceService;

        public AboutTheAppPageModel(INavigationService navigationService, IDeviceService deviceService) : base(navigationService)
        {
            _deviceService = deviceService;
        }

        /// <summary>
        /// For example "1.4.2 (118)".
        /// </summary>
        public string AppBuildNumber => $"{AppInfo.VersionString} ({AppInfo.BuildString})";

        public ICommand OpenPrivacyLinkCommand => new Command(async () => await OpenPrivacyLink());

        async Task OpenPrivacyLink()
        {
            try
            {
                // Clearing first removes a message left by an earlier failed try. A new failure is
                // reported and shown as the link error.
                ErrorMessage = string.Empty;
                await _deviceService.OpenUrlAsync(Strings.ProfilePage_AboutTheApp_PrivacyLink);
            }
            catch (Exception e)
            {
                this.AppCenterCrashReport(nameof(OpenPrivacyLink), e, new Dictionary<string, string> { { "Message", $"Could not open the privacy link: {e.Message}" } });
                ErrorMessage = Strings.Error_FailedToOpenLink;
            }
        }
    }
}
