/*
 * Shows one consent group received through navigation parameters and lets the user flip each
 * consent or open its link. Toggle changes the consent at once, saves it through the consents web
 * service and changes it back if the save fails. OpenLink passes the consent's URL to the device
 * service and reports failures to crash reporting. Both methods set ErrorMessage on failure, and
 * Toggle clears it when a save succeeds.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using BrivoTix.Constants;
using BrivoTix.Resources;
using BrivoTix.Services;
using BrivoTix.Services.ConsentsWebService.Models;
using Prism.Navigation;
using Xamarin.Forms;

namespace BrivoTix.PageModels
{
    /// <summary>
    /// The consents of one group. A tap on a switch gives or withdraws that consent at once; a
    /// tap on its link opens the terms in the browser.
    /// </summary>
    public class ConsentGroupPageModel : BaseContentPageModel
    {
        readonly IConsentsWebService _consentsWebService;
        readonly IDeviceService _deviceService;
        string pageTitle;
        List<Consent> consents;

        public ConsentGroupPageModel(INavigationService navigationService, IConsentsWebService consentsWebService,
                                     IDeviceService deviceService) : base(navigationService)
        {
            _consentsWebService = consentsWebService;
            _deviceService = deviceService;
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // The parameters object itself is used without a null check, while a missing group
            // leaves the title and the consents null.
            var group = parameters.GetValue<ConsentsGrouped>(NavParamKey.ConsentsGrouped);
            PageTitle = group?.Title;
            Consents = group?.Consents;
        }

        public string PageTitle
        {
            get => pageTitle;
            set
            {
                if (pageTitle == value)
                {
                    return;
                }
                pageTitle = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// A List, as the consent list view reads it.
        /// </summary>
        public List<Consent> Consents
        {
            get => consents;
            set
            {
                // For a List, Equals compares references, so a new list with the same contents
                // still raises the change.
                if (Equals(consents, value))
                {
                    return;
                }
                consents = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Command takes a synchronous action, so the awaited Toggle runs inside an async lambda
        /// whose task the binding never sees.
        /// </summary>
        public ICommand ToggledCommand => new Command<Consent>(async consent => await Toggle(consent));

        public ICommand TappedCommand => new Command<Consent>(async consent => await OpenLink(consent));

        /// <summary>
        /// The switch shows the new answer while it is saved, and the old one again if the save
        /// fails.
        /// </summary>
        public async Task Toggle(Consent consent)
        {
            if (consent == null)
            {
                return;
            }

            // Flipped before the save, so the consent sent to the service already carries the new
            // answer.
            consent.HasConsented = !consent.HasConsented;
            if (await _consentsWebService.SaveConsent(consent))
            {
                ErrorMessage = string.Empty;
            }
            else
            {
                // The second flip restores the value from before the tap.
                consent.HasConsented = !consent.HasConsented;
                ErrorMessage = Strings.ProfilePage_MyConsent_UpdateFailed;
            }
        }

        async Task OpenLink(Consent consent)
        {
            // When the consent is null the whole expression is null, which is not true, so the
            // method returns.
            if (consent?.LinkUrl.IsPresent() != true)
            {
                return;
            }

            try
            {
                await _deviceService.OpenUrlAsync(consent.LinkUrl);
            }
            catch (Exception e)
            {
                // The exception is logged with its message and the user sees a general link error;
                // nothing is rethrown.
                this.AppCenterCrashReport(nameof(OpenLink), e, new Dictionary<string, string> { { "Message", $"Could not open the consent link: {e.Message}" } });
                ErrorMessage = Strings.Error_FailedToOpenLink;
            }
        }
    }
}
