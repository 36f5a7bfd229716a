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
    /// My consents: the user's consents by group; a group opens on its own page, where each
    /// consent is given or withdrawn.
    /// </summary>
    public class MyConsentPageModel : BaseContentPageModel
    {
        readonly IConsentsWebService _consentsWebService;
        List<ConsentsGrouped> consents;

        public MyConsentPageModel(INavigationService navigationService, IConsentsWebService consentsWebService) : base(navigationService)
        {
            _consentsWebService = consentsWebService;
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            TaskEx.RunForget(LoadConsents());
        }

        /// <summary>
        /// A List, as the group view reads it. The group page changes the same consent objects, so
        /// the list stays current after it.
        /// </summary>
        public List<ConsentsGrouped> Consents
        {
            get => consents;
            set
            {
                if (Equals(consents, value))
                {
                    return;
                }
                consents = value;
                OnPropertyChanged();
            }
        }

        public ICommand GoToConsentGroupCommand => new Command<ConsentsGrouped>(async group => await GoToConsentGroup(group));

        async Task LoadConsents()
        {
            IsBusy = true;
            var groups = await _consentsWebService.GetConsents();
            if (groups == null)
            {
                ErrorMessage = Strings.Error_CouldNotFetchData;
            }
            else
            {
                ErrorMessage = string.Empty;
                Consents = groups;
            }
            IsBusy = false;
        }

        async Task GoToConsentGroup(ConsentsGrouped group)
        {
            if (group == null || IsBusy)
            {
                return;
            }

            await _navigationService.NavigateAsync(PageName.ConsentGroupPage, new NavigationParameters
            {
                { NavParamKey.ConsentsGrouped, group }
            });
        }
    }
}
