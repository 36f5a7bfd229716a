/*
 * Page model that fetches pre-orders from the web order service and exposes them for binding,
 * along with an empty flag and a count label. Initialize and the refresh command both run the same
 * load. Initialize toggles IsBusy around the load, and refresh toggles IsRefreshing. Tapping an
 * order navigates to the detail page with that order as a parameter.
 */
using BrivoTix.Services.WebOrder;
using BrivoTix.Constants;
using BrivoTix.Services.Models;
using Prism.Navigation;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using System.Linq;
using System.Collections.ObjectModel;
using vh = BrivoTix.Constants.VariablesHelper;


namespace BrivoTix.PageModels
{
    public class WebOrdersPageModel : BaseContentPageModel
    {
        private readonly IWebOrderService _webOrderService;

        private bool _isEmpty;
        public bool IsEmpty
        {
            get { return _isEmpty; }
            set
            {
                // Returning early here means no notification is raised when the value is
                // unchanged.
                if (_isEmpty == value)
                    return;
                _isEmpty = value;
                OnPropertyChanged(vh.IsEmpty);
            }
        }

        /// <summary>
        /// True only with two or more orders; a null list gives a null count, which compares as
        /// false.
        /// </summary>
        public bool WebOrdersListCountVisible => PreOrders?.Count() > 1;

        private ObservableCollection<PreOrder> _preOrders = new ObservableCollection<PreOrder>();
        public ObservableCollection<PreOrder> PreOrders
        {
            get
            {
                return _preOrders;
            }

            set
            {
                if (object.Equals(PreOrders, value))
                {
                    return;
                }
                _preOrders = value;
                // The count label and its visibility are computed from this list, so both are
                // notified whenever the list is replaced.
                OnPropertyChanged(vh.WebOrdersListCountVisible);
                OnPropertyChanged(vh.WebOrdersListCount);
                OnPropertyChanged(vh.PreOrders);
            }
        }

        public string WebOrdersListCount => $"{this.GetText("WebOrderPage.ParkingCount")} {PreOrders?.Count()}";

        public WebOrdersPageModel(IWebOrderService webOrderService,
            INavigationService navigationService) : base(navigationService)
        {
            _webOrderService = webOrderService;
        }

        public override async void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            IsBusy = true;
            await LoadWebOrdersAsync();
            IsBusy = false;
        }

        public override void PageAppearing(string pageName)
        {
            base.PageAppearing(pageName);
        }


        public ICommand RefreshWebOrdersCommand => new Command(async () => await RefreshWebOrders());

        public ICommand WebOrderClickedCommand => new Command<PreOrder>(async (preOrder) => await WebOrderClickedAsync(preOrder));

        private async Task RefreshWebOrders()
        {
            IsRefreshing = true;
            await LoadWebOrdersAsync();
            IsRefreshing = false;
        }

        private async Task LoadWebOrdersAsync()
        {

            var response = await _webOrderService.GetPreOrders();

            // A null or empty response leaves the current list in place, so a refresh that returns
            // nothing keeps showing the earlier orders.
            if (response != null && response.Any())
            {
                PreOrders = new ObservableCollection<PreOrder>(response);
            }

            // Checked against whichever list is current, so it is true only while no non-empty
            // response has yet been loaded.
            IsEmpty = !PreOrders.Any();
        }

        private async Task WebOrderClickedAsync(PreOrder preOrder)
        {
            var navParams = new NavigationParameters();
            // The tapped order goes to the detail page as a navigation parameter under the
            // PreOrder key.
            navParams.Add(NavParamKey.PreOrder, preOrder);
            await _navigationService.NavigateAsync($"{PageName.WebOrderDetailPage}", navParams);
        }

    }
}
