/*
 * Shows the legs of a chosen public-transport trip together with a "from - to" heading. Initialize
 * reads a TripPlannerDetailDTO from the navigation parameters, keeps its trip, and exposes the
 * trip's leg list and place names through bindable properties.
 */
using System.Collections.Generic;
using System.Windows.Input;
using BrivoTix.ViewModels;
using BrivoTix.Constants;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace BrivoTix.PageModels
{
    public partial class TripPlannerDetailPageModel : BaseContentPageModel
    {
        private PublicTransportTripViewModel trip;
        private string destinationText;
        private List<CydeRaTripBasicLegInfo> legs;

        public TripPlannerDetailPageModel(INavigationService navigationService) : base(navigationService)
        {

        }

        #region --- Overrides ---
        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            // With no parameter the page keeps its null heading and legs.
            var tripDetail = parameters.GetValue<TripPlannerDetailDTO>(NavParamKey.TripPlannerDetailDTO);

            if (tripDetail != null)
            {
                trip = tripDetail.Trip;
                // Place names "A" and "B" give "A - B"; a null name yields an empty side.
                DestinationText = tripDetail.FromPlaceName + " - " + tripDetail.ToPlaceName;
                // The same list instance the trip holds is exposed, not a copy.
                Legs = trip.CydeRaRouteBasicLegInfo;
            }
        }

        public override void PageAppearing(string pageName)
        {
            base.PageAppearing(pageName);
        }
        #endregion

        #region --- Public Properties ---
        public string DestinationText
        {
            get => destinationText;
            set => SetProperty(ref destinationText, value);
        }

        public List<CydeRaTripBasicLegInfo> Legs
        {
            get => legs;
            set => SetProperty(ref legs, value);
        }
        #endregion

        #region --- Public Commands ---
        /// <summary>
        /// Wraps AddTripPlanToFavourite in a Xamarin.Forms Command.
        /// </summary>
        public ICommand AddTripPlanToFavouriteCommand => new Command(AddTripPlanToFavourite);
        #endregion

        /// <summary>
        /// Navigation payload that Initialize reads under NavParamKey.TripPlannerDetailDTO; only
        /// the place names and Trip are read there.
        /// </summary>
        internal class TripPlannerDetailDTO
        {
            public string FromPlaceName { get; set; }
            public string ToPlaceName { get; set; }
            public string Query { get; set; }
            public PublicTransportTripViewModel Trip { get; set; }
        }
    }
}
