/*
 * Lets the user pick extras for a parking booking and then hands the booking on. Initialize reads
 * the navigation payload and flattens the offer lines of every extra into one selectable list. The
 * select and unselect commands flip a line's Selected flag and call RaiseTotals, which refreshes
 * the total and the has-extras flag and hides the terms warning once nothing is chosen.
 * GotoStartParking checks consent, rebuilds the extras from the chosen lines and navigates to the
 * user info page, copying the rest of the payload unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using BrivoTix.Constants;
using BrivoTix.Resources;
using BrivoTix.Services.Models;
using BrivoTix.ViewModels;
using Prism.Navigation;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace BrivoTix.PageModels
{
    /// <summary>
    /// Offers the extras of the chosen parking. The total sums the parking and the chosen extras;
    /// with extras chosen their terms must be accepted before the booking goes on to the user
    /// details, carrying only the chosen offer lines.
    /// </summary>
    public class ExtrasParkingPageModel : BaseContentPageModel
    {
        private readonly IDeviceService _deviceService;
        /// <summary>
        /// Set only in Initialize and null when no payload arrived; then the offer list stays empty
        /// and GotoStartParking returns at once.
        /// </summary>
        private ExtrasParkingPageDTO _dto;
        private List<OfferlineViewmodel> _offers = new List<OfferlineViewmodel>();
        private bool _hasConsented;
        private bool _missingTerms;

        public ExtrasParkingPageModel(IDeviceService deviceService, INavigationService navigationService) : base(navigationService)
        {
            _deviceService = deviceService;
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            _dto = parameters?.GetValue<ExtrasParkingPageDTO>(NavParamKey.ExtrasParkingDTO);
            // Each offer line becomes one entry that carries its extra's logo and Id, so the
            // selection can be grouped back later. A missing extras or lines list adds nothing.
            // Example: extras with two lines and one line give three entries.
            Offers = (_dto?.Parking?.Extras ?? new List<Extra>())
                .SelectMany(extra => (extra.OfferLines ?? new List<OfferLine>()).Select(line => new OfferlineViewmodel(line, extra.Logo, extra.Id)))
                .ToList();
            // Raised here so the total shows the parking price alone before anything is picked.
            RaiseTotals();
        }

        #region Public Properties

        public List<OfferlineViewmodel> Offers
        {
            get => _offers;
            set { _offers = value; OnPropertyChanged(nameof(Offers)); }
        }

        /// <summary>
        /// Recomputed on every read from the parking price plus the selected lines, with a missing
        /// parking counting as 0. Example: parking 300 with lines of 50 and 75 selected gives 425.
        /// </summary>
        public double TotalSum => (_dto?.Parking?.Price ?? 0) + Offers.Where(o => o.Selected).Sum(o => o.Price);

        /// <summary>
        /// Example: a total of 425 reads as the amount label followed by ": kr 425,-".
        /// </summary>
        public string TotalSumStr => $"{this.GetText("StartParkingPage.Amount")}: kr {TotalSum},-";

        public bool HasSelectedExtras => Offers.Any(o => o.Selected);

        public string ConsentDesc => this.GetText("ExtrasParkingPage.ConsentDesc");

        public bool HasConsented
        {
            get => _hasConsented;
            set
            {
                if (_hasConsented == value) return;
                _hasConsented = value;
                OnPropertyChanged(nameof(HasConsented));
                // The checkbox's accessible name says whether it is selected, so it is refreshed
                // together with the flag.
                OnPropertyChanged(nameof(TermsCheckBoxAutomationName));
            }
        }

        public bool MissingTerms
        {
            get => _missingTerms;
            set
            {
                if (_missingTerms == value) return;
                _missingTerms = value;
                OnPropertyChanged(nameof(MissingTerms));
                // The height of the warning row depends on this flag, so it is raised as well.
                OnPropertyChanged(nameof(HasTermsErrorHeight));
            }
        }

        /// <summary>
        /// 30 opens the row that holds the terms warning; 0 collapses it.
        /// </summary>
        public GridLength HasTermsErrorHeight => MissingTerms ? new GridLength(30) : new GridLength(0);

        public string TermsCheckBoxAutomationName =>
            $"{Strings.StartChargingPage_AutomationTermsConditionsCheckBox} {(HasConsented ? Strings.General_Selected : Strings.General_NotSelected)}";

        public ICommand ExtraSelectedCommand => new Command<OfferlineViewmodel>(offer => SetSelected(offer, true));

        public ICommand ExtraUnSelectedCommand => new Command<OfferlineViewmodel>(offer => SetSelected(offer, false));

        public ICommand UserHasConsentedCommand => new Command(() =>
        {
            HasConsented = !HasConsented;
            // Giving consent clears a warning that is showing. Taking consent back does not show
            // the warning again until the next attempt to go on.
            MissingTerms = MissingTerms && !HasConsented;
        });

        public ICommand GoToTermsConditionCommand => new AsyncCommand(GoToTermsCondition);

        public ICommand GotoStartParkingCommand => new AsyncCommand(GotoStartParking);

        #endregion Public Properties

        private void SetSelected(OfferlineViewmodel offer, bool selected)
        {
            // A null parameter from the view is ignored.
            if (offer == null) return;
            offer.Selected = selected;
            if (selected)
            {
                // Only selections are tracked, not removals.
                AppCenterAnalytics.TrackParkingProductSelected(offer.Name);
            }
            RaiseTotals();
        }

        private void RaiseTotals()
        {
            OnPropertyChanged(nameof(TotalSumStr));
            OnPropertyChanged(nameof(HasSelectedExtras));
            // Terms are needed only for chosen extras, so with none chosen any warning is hidden.
            if (!HasSelectedExtras)
            {
                MissingTerms = false;
            }
        }

        private async Task GoToTermsCondition()
        {
            // The terms page is chosen by the current language: the Norwegian page for "no" and
            // the English page for any other language.
            var url = LanguageHelper.CurrentLanguage().Equals("no") ? "https://parking-terms.example/no/" : "https://parking-terms.example/en/";
            await _deviceService.OpenUrlAsync(url);
        }

        /// <summary>
        /// Chosen extras need accepted terms. The extras go on holding only their chosen lines.
        /// </summary>
        private async Task GotoStartParking()
        {
            if (_dto == null) return;
            if (HasSelectedExtras && !HasConsented)
            {
                // Shows the warning row and stays on the page; nothing is sent.
                MissingTerms = true;
                return;
            }

            // The chosen lines are gathered once and then matched back to their extras by Id.
            var chosen = Offers.Where(o => o.Selected).ToList();
            // Each extra is rebuilt with only its chosen lines, and extras left with none are
            // dropped. Example: extra A has lines a1 and a2, extra B has b1, and only a2 is
            // chosen; only A, holding a2, is sent.
            var extras = (_dto.Parking?.Extras ?? new List<Extra>())
                .Select(extra => new Extra
                {
                    Id = extra.Id,
                    Name = extra.Name,
                    Logo = extra.Logo,
                    OfferLines = chosen.Where(o => o.Id == extra.Id).Select(o => o.OfferLine).ToList()
                })
                .Where(extra => extra.OfferLines.Any())
                .ToList();

            // The other booking fields pass through from the incoming payload unchanged. The
            // Parking object itself still carries its full extras list.
            await _navigationService.NavigateAsync(PageName.UserInfoParkingPage, new NavigationParameters
            {
                {
                    NavParamKey.StartParkingDTO,
                    new UserInfoParkingPageModel.StartParkingPageDTO
                    {
                        Iata = _dto.Iata,
                        Parking = _dto.Parking,
                        Extra = extras,
                        FromDate = _dto.FromDate,
                        ToDate = _dto.ToDate,
                        ChangeReference = _dto.ChangeReference,
                        Guid = _dto.Guid,
                        ChangeDetails = _dto.ChangeDetails,
                        DiscountCode = _dto.DiscountCode
                    }
                }
            });
        }

        /// <summary>
        /// The payload this page reads under NavParamKey.ExtrasParkingDTO.
        /// </summary>
        public class ExtrasParkingPageDTO
        {
            public string Iata { get; set; }
            public Parking Parking { get; set; }
            public DateTime FromDate { get; set; }
            public DateTime ToDate { get; set; }
            public string ChangeReference { get; set; }
            public string Guid { get; set; }
            public BookingViewModel ChangeDetails { get; set; }
            public string DiscountCode { get; set; }
        }
    }
}
