/*
 * Loads charging transactions each time the page appears and on pull-to-refresh, turns them into
 * row view models ordered by start date with the newest first, and sets the busy, refreshing,
 * error and empty flags the page binds to. A logged-in user's transactions are asked for with a
 * null id list, and a guest's with the transaction ids stored in Settings. PageAppearing starts
 * the load without awaiting it, so the results arrive whenever the service call completes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using BrivoTix.Helpers;
using BrivoTix.Resources;
using BrivoTix.Services.Web.EvChargingService;
using BrivoTix.ViewModels;
using Prism.Navigation;
using Xamarin.CommunityToolkit.ObjectModel;

namespace BrivoTix.PageModels
{
    /// <summary>
    /// The user's charging sessions, newest first: a logged-in user's from the service, a guest's
    /// by the session ids kept on the phone.
    /// </summary>
    public class ChargingStatusPageModel : BaseContentPageModel
    {
        private readonly IEvChargingService _evChargingService;
        private readonly IProfileCore _profileCore;
        private List<TransactionsViewModel> _evChargingStatus = new List<TransactionsViewModel>();
        private bool _isEmpty;

        public ChargingStatusPageModel(IEvChargingService evChargingService, IProfileCore profileCore, INavigationService navigationService) : base(navigationService)
        {
            _evChargingService = evChargingService;
            _profileCore = profileCore;
        }

        /// <summary>
        /// Seeing the list clears the profile's mark for a new charging status.
        /// </summary>
        public override void PageAppearing(string pageName)
        {
            base.PageAppearing(pageName);
            Settings.NewEvStatusProfile = false;
            IsBusy = true;
            // Not awaited: IsBusy stays true until LoadChargingStatus clears it at its end.
            TaskEx.RunForget(LoadChargingStatus());
        }

        public List<TransactionsViewModel> EvChargingStatus
        {
            get => _evChargingStatus;
            set
            {
                _evChargingStatus = value;
                OnPropertyChanged(nameof(EvChargingStatus));
            }
        }

        public bool IsEmpty
        {
            get => _isEmpty;
            set
            {
                if (_isEmpty == value) return;
                _isEmpty = value;
                OnPropertyChanged(nameof(IsEmpty));
            }
        }

        public ICommand LoadChargingStatusCommand => new AsyncCommand(LoadChargingStatus);

        private async Task LoadChargingStatus()
        {
            // A null id list asks the service for the logged-in user's transactions, while a
            // guest's ids are copied from the stored list.
            var ids = _profileCore.IsUserLoggedIn() ? null : Settings.EvChargingTransactions.ToList();
            var transactions = await _evChargingService.GetTransactions(ids);

            // Null means the fetch failed, and the previous list stays on screen beside the error
            // message.
            if (transactions == null)
            {
                ErrorMessage = Strings.Error_CouldNotFetchData;
            }
            else
            {
                ErrorMessage = string.Empty;
                EvChargingStatus = transactions.OrderByDescending(t => t.StartDate).Select(t => new TransactionsViewModel(t)).ToList();
            }

            // The empty state is shown only after a successful fetch with no rows, so a failed
            // fetch shows the error instead of the empty text. For example, an empty result gives
            // IsEmpty true, and a null result gives false.
            IsEmpty = transactions != null && !EvChargingStatus.Any();
            // Both flags are cleared in either branch, which ends the spinner started in
            // PageAppearing and the pull-to-refresh indicator.
            IsBusy = false;
            IsRefreshing = false;
        }
    }
}
