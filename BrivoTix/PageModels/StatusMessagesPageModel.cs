/*
 * Shows a list of status messages handed in through navigation and a count line built from it, and
 * lets the user go back or open a message's link. Initialize reads the list from the navigation
 * parameters, and the list setter raises change notifications for both the count and the list.
 * Both link commands end in OpenStatusMessageLinkAsync, but the second one acts only while a
 * screen reader is active.
 */
using BrivoTix.Constants;
using BrivoTix.Resources;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace BrivoTix.PageModels
{
    public class StatusMessagesPageModel : BaseContentPageModel
    {
        private readonly IDeviceService _deviceService;
        private IList<StatusMessage> _statusMessages;

        public StatusMessagesPageModel(IDeviceService deviceService, INavigationService navigationService)
             : base(navigationService)
        {
            _deviceService = deviceService;
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            var statusMessages = parameters.GetValue<List<StatusMessage>>(NavParamKey.IrrStatusMessages);
            // A null result leaves any list already set in place.
            if (statusMessages != null)
            {
                StatusMessages = statusMessages;
            }
        }

        public override void PageAppearing(string pageName)
        {
            base.PageAppearing(pageName);
        }


        public IList<StatusMessage> StatusMessages
        {
            get => _statusMessages;
            set
            {
                if (Equals(StatusMessages, value)) return;

                _statusMessages = value;

                // The count text is derived from the list, so it has to be refreshed whenever the
                // list changes.
                OnPropertyChanged(nameof(StatusMessagesCount));
                OnPropertyChanged(nameof(StatusMessages));
            }
        }

        /// <summary>
        /// With 3 messages this gives the prefix followed by "3"; when the list is null, the ?.
        /// yields null and only the prefix remains.
        /// </summary>
        public string StatusMessagesCount => Strings.StatusMessage_StatusMessagesCount + StatusMessages?.Count();

        public ICommand NavigateBackCommand => new Command(async () => await CloseStatusMessages());

        private async Task CloseStatusMessages()
        {
            await _navigationService.GoBackAsync(null, useModalNavigation: false, animated: false);
        }

        public ICommand OpenLinkCommand => new Command<string>(async (obj) => await OpenStatusMessageLinkAsync(obj));

        public ICommand OpenLinkVOCommand => new Command<string>(async (obj) => await OpenStatusMessageLinkVOAsync(obj));

        private async Task OpenStatusMessageLinkVOAsync(string statusMessageItem)
        {
            // When no screen reader is active, the command does nothing.
            if (_deviceService.IsScreenReaderActive())
                await OpenStatusMessageLinkAsync(statusMessageItem);
        }

        private async Task OpenStatusMessageLinkAsync(string statusMessageItem)
        {
            // A non-null item that NotPresent reports as absent only sets ErrorMessage and
            // returns, without calling the device service.
            if (statusMessageItem != null && statusMessageItem.NotPresent())
            {
                ErrorMessage = this.GetText("Error.FailedToOpenLink");
                return;
            }

            await _deviceService.OpenUrlAsync(statusMessageItem);
        }
    }
}
