/*
 * Fills a list page of tips or offers from a navigation parameter and opens a tip's link in
 * response to a tap. Initialize reads a TipsAndOfferViewModelDTO, picks the page title and
 * analytics category from its tag, and maps each Offer into a TipsAndOfferViewModel in Tips. The
 * tag kept in _type is read again by TipsOfferOpen when a link is opened, so that the matching
 * "read more" event is tracked. Two commands lead to TipsOfferOpen, one of them gated on the
 * device screen reader being active.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using BrivoTix.Constants;
using BrivoTix.Resources;
using BrivoTix.ViewModels;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.CommunityToolkit.ObjectModel;

namespace BrivoTix.PageModels
{
    public class TipsOfferPageModel : BaseContentPageModel
    {
        private readonly IDeviceService _deviceService;
        private string _pageTitle;
        private string _accessibilityListInfo;
        /// <summary>
        /// Only BAGGAGE_INFO and TRAVEL_TIPS are stored here; every other tag stays OTHER, which
        /// makes TipsOfferOpen skip analytics.
        /// </summary>
        private TagType _type = TagType.OTHER;
        private ObservableCollection<TipsAndOfferViewModel> _tips = new ObservableCollection<TipsAndOfferViewModel>();

        #region --- Constructors ---
        public TipsOfferPageModel(IDeviceService deviceService, INavigationService navigationService) : base(navigationService)
        {
            _deviceService = deviceService;
        }
        #endregion

        #region --- Overrides ---

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            // When the parameter is absent, the page keeps its empty list and null title.
            var tipsAndOfferVMDTO = parameters.GetValue<TipsAndOfferViewModelDTO>(NavParamKey.TipsOfferPageDTO);

            if (tipsAndOfferVMDTO != null)
            {
                IsBusy = true;
                // Resetting here means PARKING, PRE_ORDER and INFO_MESSAGE pages all end with
                // OTHER, even if Initialize ran before with another tag.
                _type = TagType.OTHER;

                var tagType = tipsAndOfferVMDTO.TagType;
                var tipsOrOffers = tipsAndOfferVMDTO.OffersOrTips;
                
                switch (tagType)
                {
                    case TagType.PARKING:
                        PageTitle = Strings.TipsOfferPage_NavBarParkingTitle;
                        break;
                    case TagType.PRE_ORDER:
                        PageTitle = Strings.TipsOfferPage_NavBarPreOrdersTitle;
                        break;
                    case TagType.INFO_MESSAGE:
                        PageTitle = Strings.TipsOfferPage_NavBarInformationTitle;
                        break;
                    case TagType.BAGGAGE_INFO:
                        _type = TagType.BAGGAGE_INFO;
                        AppCenterAnalytics.TrackEventTipsOffer(AppCenterEventCategory.BaggageEventCategory, AppCenterEventCategory.OpenedBaggageEvent);
                        PageTitle = Strings.TipsOfferPage_NavBarBaggageTitle;
                        break;
                    // Any tag not listed above, including OTHER, is treated as travel tips for
                    // both title and analytics.
                    default:
                        _type = TagType.TRAVEL_TIPS;
                        AppCenterAnalytics.TrackEventTipsOffer(AppCenterEventCategory.TipsEventCategory, AppCenterEventCategory.OpenedTipsEvent);
                        PageTitle = Strings.TipsOfferPage_NavBarTipsTitle;
                        break;
                }

                // Items are appended to Tips without clearing it first.
                foreach (var tipsOrOffer in tipsOrOffers)
                {
                    // Cover, Location and Action may be missing, and then the matching fields are
                    // null; a null Url is later rejected by TipsOfferOpen.
                    Tips.Add(new TipsAndOfferViewModel
                    {
                        ImageSource = tipsOrOffer.Cover?.Src,
                        Title = tipsOrOffer.Title,
                        Location = tipsOrOffer.Meta.Location?.Label,
                        Description = tipsOrOffer.Description,
                        Content = tipsOrOffer.Content,
                        Url = tipsOrOffer.Action?.Href,
                        UrlLabel = tipsOrOffer.Action?.Label,
                    });
                }

                // The count is appended directly to the label text, so three tips give the label
                // followed by "3".
                AccessibilityListInfo = $"{Strings.TipsOfferPage_ListOfTips}{Tips?.Count()}";
                IsBusy = false;
            }
        }

        public override void PageAppearing(string pageName)
        {
            base.PageAppearing(pageName);
        }

        #endregion

        #region --- Public Properties ---

        public string PageTitle
        {
            get => _pageTitle;
            set => SetProperty(ref _pageTitle, value);
        }

        public string AccessibilityListInfo
        {
            get => _accessibilityListInfo;
            set => SetProperty(ref _accessibilityListInfo, value);
        }

        public TagType Type => _type;

        /// <summary>
        /// Reads the device state on each access rather than caching it.
        /// </summary>
        public bool ScreenReaderActive => _deviceService.IsScreenReaderActive();

        public ObservableCollection<TipsAndOfferViewModel> Tips
        {
            get => _tips;
            set => SetProperty(ref _tips, value);
        }
        #endregion

        #region --- Public Commands ---
        /// <summary>
        /// Bound for normal taps; runs TipsOfferOpen with the tapped item.
        /// </summary>
        public ICommand GoToServiceCommand => new AsyncCommand<TipsAndOfferViewModel>(TipsOfferOpen);

        /// <summary>
        /// Variant for screen-reader use; it can execute only while ScreenReaderActive is true.
        /// </summary>
        public ICommand GoToServiceVOCommand => new DelegateCommand<TipsAndOfferViewModel>(async (obj) => await TipsOfferOpen(obj))
            .ObservesCanExecute(() => ScreenReaderActive);
        #endregion

        #region --- Private Helpers ---

        private async Task TipsOfferOpen(TipsAndOfferViewModel offer)
        {
            // Only absolute, well-formed URLs are opened, so a relative value such as "/offers/1"
            // is ignored without any event being tracked.
            if (offer == null || offer.Url.NotPresent() || !Uri.IsWellFormedUriString(offer.Url,UriKind.Absolute))
                return;

            // Analytics run before the URL opens and only for the two tracked tag types.
            if(Type == TagType.BAGGAGE_INFO)
            {
                AppCenterAnalytics.TrackEventTipsOffer(AppCenterEventCategory.BaggageEventCategory, AppCenterEventCategory.ReadMoreBaggageInfo);
            }
            else if(Type == TagType.TRAVEL_TIPS)
            {
                AppCenterAnalytics.TrackEventTipsOffer(AppCenterEventCategory.TipsEventCategory, AppCenterEventCategory.ReadMoreTips);
            }

            await _deviceService.OpenUrlAsync(offer.Url);
        }
        #endregion

    }

    /// <summary>
    /// Navigation payload that Initialize reads under NavParamKey.TipsOfferPageDTO.
    /// </summary>
    public class TipsAndOfferViewModelDTO
    {
        public List<Offer> OffersOrTips { get; set;}
        public TagType TagType { get; set; }
    }
}
