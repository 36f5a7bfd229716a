/*
 * Backs a list page of facilities passed in through navigation, with a location filter and two tag
 * filters. Initialize turns the passed-in data into view models and builds the available location,
 * category and tag options, then runs FilterFacilities to fill the displayed list. Tapping a
 * filter option only toggles its Selected flag and tracks it in a pending list. CloseFilter copies
 * the selected options into the applied lists, filters again using the last chosen location, and
 * navigates back. The unfiltered list, the last location and the applied filter lists are shared
 * state that every filtering pass reads.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using BrivoTix.Constants;
using BrivoTix.Enums;
using BrivoTix.Extensions;
using BrivoTix.Helpers.Comparers;
using BrivoTix.Models;
using BrivoTix.Resources;
using BrivoTix.Services;
using BrivoTix.ViewModels;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace BrivoTix.PageModels
{
	public class FacilitiesPageModel : BaseContentPageModel
    {
        /// <summary>
        /// Used only to report whether a screen reader is running, which enables the voice-over
        /// read-more command.
        /// </summary>
        readonly IDeviceService _deviceService;

        string _iata;
        ObservableCollection<FacilityTag> _locationTags;
        string _selectedFacilityImageUrl;
        string _selectedLocationTag;
        int _locationFilterRowHeight;
        int _categoryFilterRowHeight;
        bool _hasSelectedFilters;
        bool _noResult;
        BrickType _type;
        /// <summary>
        /// Last location tag passed to FilterFacilities. It is null until the first filtering pass,
        /// and CloseFilter reuses it so that applying tag filters keeps the current location.
        /// </summary>
        FacilityTag _facilityLocation;

        /// <summary>
        /// Options toggled since the last clear. It drives HasSelectedFilters but not the filtering
        /// itself.
        /// </summary>
        List<FacilityFilter> _filters = new List<FacilityFilter>();
        /// <summary>
        /// Every facility built in Initialize, never narrowed; each filtering pass starts from it.
        /// </summary>
        ObservableCollection<FacilityViewModel> _allFacilities = new ObservableCollection<FacilityViewModel>();
        /// <summary>
        /// Applied category and tag selections, rebuilt in CloseFilter from the options whose
        /// Selected flag is set.
        /// </summary>
        List<FacilityFilter> _facilityFilters = new List<FacilityFilter>();
        List<FacilityFilter> _allergyFilters = new List<FacilityFilter>();

        /// <summary>
        /// List currently shown; replaced, not mutated, by each filtering pass.
        /// </summary>
        ObservableCollection<FacilityViewModel> _facilities = new ObservableCollection<FacilityViewModel>();
        /// <summary>
        /// Options offered in the filter UI, one per distinct Id, built by SetupFacilityFilter.
        /// </summary>
        List<FacilityFilter> _facilityTags = new List<FacilityFilter>();
        List<FacilityFilter> _allergyTags = new List<FacilityFilter>();

        public FacilitiesPageModel(IDeviceService deviceService, INavigationService navigationService) : base(navigationService)
        {
            _deviceService = deviceService;
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            // A missing DTO leaves the page empty, because every step below depends on it.
            FacilityDTO dto = parameters.GetValue<FacilityDTO>(NavParamKey.FacilityDTO);

            if (dto != null)
            {
                var facilityOnAirport = new ObservableCollection<Services.Facility>(dto.Facilities);
                Title = dto.Title;
                _iata = dto.Iata;
                Type = dto.Type;

                AppCenterAnalytics.TrackEventFacilities(AppCenterEventCategory.OpenedFacilitiesEvent, Type == BrickType.Shopping, iata: _iata);

                var allFacilities = new ObservableCollection<FacilityViewModel>();
                List<string> locationTags = new List<string>();
                List<FacilityCategory> facilityCategoryTags = new List<FacilityCategory>();
                List<FacilityCategory> tags = new List<FacilityCategory>();

                // Location names are gathered with duplicates here; SetupLocationTags removes
                // them. Each facility's Tags feed the allergy options and its FacilityCategories
                // feed the category options.
                foreach (var facility in facilityOnAirport)
                {
                    allFacilities.Add(new FacilityViewModel(facility, _iata, Title));

                    foreach (var location in facility.Locations)
                    {
                        locationTags.Add(location.AirportLocation.Name);
                    }

                    foreach (var cat in facility.Tags)
                    {
                        tags.Add(cat);
                    }

                    foreach (var cat in facility.FacilityCategories)
                    {
                        facilityCategoryTags.Add(cat);
                    }
                }

                SetupLocationTags(locationTags);
                SetupFacilityFilter(facilityCategoryTags, tags);
                _allFacilities = allFacilities;

                IsBusy = true;
                // The category filter row is only shown when there is more than one facility to
                // narrow down.
                CategoryFilterRowHeight = _allFacilities.Count > 1 ? 60 : 0;
                // _facilityLocation is still null at this point, so this first pass shows all
                // facilities, or the tag-filtered subset if any are applied.
                FilterFacilities(_facilityLocation);
                IsBusy = false;
            }
        }

        public ObservableCollection<FacilityViewModel> Facilities
        {
            get => _facilities;
            set
            {
                if (Equals(Facilities, value))
                {
                    return;
                }

                _facilities = value;
                // AccessibilityListInfo is derived from Facilities, so its change is raised here
                // too, which keeps the spoken count current.
                OnPropertyChanged(nameof(AccessibilityListInfo));
                OnPropertyChanged();
            }
        }

        public ObservableCollection<FacilityTag> LocationTags
        {
            get => _locationTags;
            set
            {
                if (Equals(LocationTags, value))
                {
                    return;
                }

                _locationTags = value;
                // Command properties build a new instance on every read, so raising their names
                // makes bindings fetch fresh commands.
                OnPropertyChanged(nameof(FilterLocationCommand));
                OnPropertyChanged(nameof(CloseFilterCommand));
                OnPropertyChanged();
            }
        }

        public List<FacilityFilter> FacilityTags
        {	
            get => _facilityTags;
            set
            {
                if (Equals(FacilityTags, value))
                {
                    return;
                }

                _facilityTags = value;
                // The filter page row height depends on whether there are any options, so it is
                // refreshed whenever the list is replaced.
                OnPropertyChanged(nameof(FacilityFilterPageFacilityRowHeight));
                OnPropertyChanged(nameof(CloseFilterCommand));	
                OnPropertyChanged();
            }
        }

        public List<FacilityFilter> AllergyTags
        {
            get => _allergyTags;
            set
            {
                if (Equals(AllergyTags, value))
                {
                    return;
                }

                _allergyTags = value;
                OnPropertyChanged(nameof(FacilityFilterPageAllergyRowHeight));
                OnPropertyChanged(nameof(CloseFilterCommand));
				OnPropertyChanged();
            }
        }

        public string SelectedFacilityImageUrl
        {
            get => _selectedFacilityImageUrl;
            set
            {
                if (string.Equals(_selectedFacilityImageUrl, value, StringComparison.Ordinal))
                {
                    return;
                }

                _selectedFacilityImageUrl = value;
                OnPropertyChanged();
            }
        }


        public string SelectedLocationTag
        {
            get => _selectedLocationTag;
            set
            {
                if (string.Equals(_selectedLocationTag, value, StringComparison.Ordinal))
                {
                    return;
                }

                _selectedLocationTag = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Label text followed by the number of displayed facilities, for example the label
        /// followed by 3 when three facilities are listed.
        /// </summary>
        public string AccessibilityListInfo => $"{Strings.OffersPage_ShopsListShops}{Facilities?.Count()}";

        public int LocationFilterRowHeight
        {
            get => _locationFilterRowHeight;
            set
            {
                if(_locationFilterRowHeight == value)
                {
                    return;
                }

                _locationFilterRowHeight = value;
                OnPropertyChanged();
            }
        }

        public int CategoryFilterRowHeight
        {
            get => _categoryFilterRowHeight;
            set
            {
                if(_categoryFilterRowHeight == value)
                {
                    return;
                }

                _categoryFilterRowHeight = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// 22 when there is at least one category option, otherwise 0, which hides the section
        /// header.
        /// </summary>
        public int FacilityFilterPageFacilityRowHeight => FacilityTags.Any() ? 22 : 0;

        public int FacilityFilterPageAllergyRowHeight => AllergyTags.Any() ? 22 : 0;

        public bool HasSelectedFilters
        {
            get => _hasSelectedFilters;
            set
            {
                if (_hasSelectedFilters == value)
                {
                    return;
                }

                _hasSelectedFilters = value;
                OnPropertyChanged();
            }
        }

        public bool NoResult
        {
            get => _noResult;
            set
            {
                if (_noResult == value)
                {
                    return;
                }

                _noResult = value;
                OnPropertyChanged();
            }
        }

        public bool ScreenReaderActive => _deviceService.IsScreenReaderActive();

        public BrickType Type
        {
            get => _type;
            set
            {
                if (_type == value)
                {
                    return;
                }

                _type = value;
                OnPropertyChanged(nameof(AddFilterCommand));
                OnPropertyChanged(nameof(RemoveFilterCommand));
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// A new command is created on each read of the property.
        /// </summary>
        public ICommand ReadMoreCommand => new AsyncCommand<FacilityViewModel>(ReadMore);

        /// <summary>
        /// Same action as ReadMoreCommand, but it can execute only while ScreenReaderActive is
        /// true.
        /// </summary>
        public ICommand ReadMoreVOCommand => new DelegateCommand<FacilityViewModel>(async (obj) => await ReadMore(obj)).ObservesCanExecute(() => ScreenReaderActive);

        public ICommand FilterLocationCommand => new Command<FacilityTag>(FilterFacilities);

        public ICommand AddFilterCommand => new Command<FacilityFilter>(AddRemoveFilter);

        public ICommand RemoveFilterCommand => new Command(RemoveAllFilter);

        public ICommand CloseFilterCommand => new Command(CloseFilter);

        /// <summary>
        /// Does nothing for an empty list, which leaves LocationTags null; FilterFacilities then
        /// ignores location.
        /// </summary>
        void SetupLocationTags(List<string> tags)
        {
            if (!tags.Any())
            {
                return;
            }

            LocationTags = new ObservableCollection<FacilityTag>();
            // Distinct keeps the first occurrence of each name, so the tags follow the order of
            // first appearance. For example, the names Gate, Hall, Gate become Gate and Hall.
            var uniqueTags = tags.Distinct().ToList<string>();

            foreach (var tag in uniqueTags)
            {
                LocationTags.Add(new FacilityTag
                {
                    Name = tag,
                });
            }

            // An "All" entry is only useful when there are at least two locations. It is inserted
            // first and preselected, and the row is given height 70. With a single location the
            // row is hidden.
            if (LocationTags.Count() > 1)
            {
                LocationTags.Insert(0, new FacilityTag
                    {
                        Name= Strings.OffersPage_All,
                    });
                SelectedLocationTag = LocationTags.FirstOrDefault().Name;
                LocationFilterRowHeight = 70;
            }
            else
            {
                LocationFilterRowHeight = 0;
            }
        }

        /// <summary>
        /// Exits early only when both lists are empty, in which case FacilityTags and AllergyTags
        /// stay as their initial empty lists. Options are grouped by Id, and each group takes the
        /// Name of its first entry.
        /// </summary>
        void SetupFacilityFilter(List<FacilityCategory> facilityTags, List<FacilityCategory> allgeriesTags)
        {
            if (!facilityTags.Any() && !allgeriesTags.Any())
            {
                return;
            }

            FacilityTags = new List<FacilityFilter>();
            AllergyTags = new List<FacilityFilter>();

            var fTags = facilityTags?.GroupBy(tag => tag.Id).ToList() ?? null;
            var aTags = allgeriesTags?.GroupBy(tag => tag.Id).ToList() ?? null;

            foreach (var tag in fTags)
            {
                FacilityTags.Add(new FacilityFilter
                    {
                        Name = tag.FirstOrDefault().Name,
                        Id = tag.Key,
                    });
            }

            foreach (var tag in aTags)
            {
                AllergyTags.Add(new FacilityFilter
                    {
                        Name = tag.FirstOrDefault().Name,
                        Id = tag.Key,
                    });
            }
        }

        /// <summary>
        /// Records the selected image URL before navigating, then passes the view model to the
        /// details page.
        /// </summary>
        async Task ReadMore(FacilityViewModel facilityViewModel)
        {
            AppCenterAnalytics.TrackEventFacilities(AppCenterEventCategory.SelectedFacilityEvent, Type == BrickType.Shopping);

            SelectedFacilityImageUrl = facilityViewModel.ImageUrl;

            await _navigationService.NavigateAsync(name: PageName.FacilityDetailsPage ?? "", parameters: new NavigationParameters
            {
                { NavParamKey.FacilityViewModel, facilityViewModel }
            });
        }

        /// <summary>
        /// Applies the location first, then the applied tag filters. A null tag, or a page without
        /// location tags, means no location restriction. Choosing "All" resets to the full list and
        /// still records it as selected.
        /// </summary>
        void FilterFacilities(FacilityTag facilityTag)
        {
            IsBusy = true;
            ObservableCollection<FacilityViewModel> locationFilteredFacilities;
            if (LocationTags != null && LocationTags.Any() && facilityTag != null)
            {
                if (facilityTag.Name.Equals(Strings.OffersPage_All))
                {
                    locationFilteredFacilities = _allFacilities;
                    SelectedLocationTag = facilityTag.Name;
                }
                else
                {
                    locationFilteredFacilities = FilterOnSelectedLocation(facilityTag.Name);
                    SelectedLocationTag = facilityTag.Name;
                }
            }
            else
            {
                locationFilteredFacilities = _allFacilities;
            }

            // Stored even when null, so a later CloseFilter repeats the same location choice.
            _facilityLocation = facilityTag;
            // Without applied filters the location result is shown unchanged, and NoResult is not
            // touched on this path.
            Facilities = (_facilityFilters.Any() || _allergyFilters.Any()) ? FilterOnSelectedFilterTags(locationFilteredFacilities) : locationFilteredFacilities;
            IsBusy = false;
        }

        /// <summary>
        /// Matches location names exactly. The break stops at the first matching location, so a
        /// facility with two matching locations is added once, and facilities keep their order from
        /// _allFacilities.
        /// </summary>
        ObservableCollection<FacilityViewModel> FilterOnSelectedLocation(string locationName)
        {
            var filteredFacilities = new ObservableCollection<FacilityViewModel>();
            foreach (var facility in _allFacilities)
            {
                foreach (var location in facility.Locations)
                {
                    if (location.AirportLocation.Name.Equals(locationName))
                    {
                        filteredFacilities.Add(facility);
                        break;
                    }
                }
            }

            return filteredFacilities;
        }

        /// <summary>
        /// Keeps facilities that share at least one selected category, if any categories are
        /// selected, and that hold every selected tag. The counts are compared using
        /// FacilityEqualityComparer. For example, with tags A and B selected, a facility tagged A,
        /// B, C matches (2 ≥ 2), while one tagged A, C does not (1 &lt; 2). NoResult is set from
        /// whether anything remains.
        /// </summary>
        ObservableCollection<FacilityViewModel> FilterOnSelectedFilterTags(ObservableCollection<FacilityViewModel> locationFilteredFacilities)
        {
            List<FacilityViewModel> list = new List<FacilityViewModel>();
            var comparer = new FacilityEqualityComparer();

            if (_facilityFilters.AnyWithNullCheck())
            {
                foreach (var facility in locationFilteredFacilities)
                {
                    if (facility.FacilityCategories.Intersect(_facilityFilters, comparer).ToList().Count >= 1 &&
                        facility.Tags.Intersect(_allergyFilters, comparer).ToList().Count() >= _allergyFilters.Count)
                    {
                        list.Add(facility);
                    }
                }
            }
            else if (_allergyFilters.AnyWithNullCheck())
            {
                foreach (var facility in locationFilteredFacilities)
                {
                    if (facility.Tags.Intersect(_allergyFilters, comparer).ToList().Count() >= _allergyFilters.Count)
                    {
                        list.Add(facility);
                    }
                }
            }

            NoResult = !list.Any();
            return new ObservableCollection<FacilityViewModel>(list);
        }

        void AddRemoveFilter(FacilityFilter filter)
        {
            if (filter == null)
            {
                return;
            }

            // Selected reflects the state before the tap: a selected option is removed from the
            // pending list and an unselected one is added. The flag is then inverted.
            if (filter.Selected)
            {
                _filters.Remove(filter);
                AppCenterAnalytics.TrackEventFacilities(AppCenterEventCategory.RemoveFilterEvent, Type == BrickType.Shopping, filter.Id);
            }
            else
            {
                _filters.Add(filter);
                AppCenterAnalytics.TrackEventFacilities(AppCenterEventCategory.AddFilterEvent, Type == BrickType.Shopping, filter.Id);
            }

            filter.Selected = !filter.Selected;

            HasSelectedFilters = _filters.Any();
        }

        /// <summary>
        /// Clears the Selected flag only on options in the pending list. The displayed list is not
        /// filtered again until CloseFilter runs.
        /// </summary>
        void RemoveAllFilter()
        {
            foreach (var filter in _filters)
            {
                filter.Selected = false;
            }

            _filters.Clear();
            HasSelectedFilters = _filters.Any();
            AppCenterAnalytics.TrackEventFacilities(AppCenterEventCategory.RemoveAllFilterEvent, Type == BrickType.Shopping);
        }

        void CloseFilter()
        {
            // Reset first because only FilterOnSelectedFilterTags sets NoResult, so clearing every
            // filter would otherwise leave the empty-result state from an earlier pass.
            NoResult = false;
            _facilityFilters = new List<FacilityFilter>();
            _allergyFilters = new List<FacilityFilter>();

            // The applied lists are rebuilt from the options' Selected flags, so selections
            // toggled since the last close take effect only here.
            foreach (var filter in FacilityTags)
            {
                if (filter.Selected)
                {
                    _facilityFilters.Add(filter);
                }
            }

            foreach (var filter in AllergyTags)
            {
                if (filter.Selected)
                {
                    _allergyFilters.Add(filter);
                }
            }

            FilterFacilities(_facilityLocation);
            IsBusy = false;

            // Triggers back navigation on the application's main page after the new filter result
            // is in place.
            Application.Current.MainPage.SendBackButtonPressed();
        }
    }
}
