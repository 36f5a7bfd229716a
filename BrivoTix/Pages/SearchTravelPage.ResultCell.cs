/*
 * Binds this page's labels, status icon and adjusted-time section to SearchTravelViewModel
 * properties by name, so text and visibility follow whatever binding context the page receives.
 */
using BrivoTix.Controls;
using BrivoTix.ViewModels;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrivoTix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchTravelPage : BaseContentPage
    {
        public SearchTravelPage()
        {
            MarginAccordance = true;
            // Must run before the bindings below, because the named elements are created from the
            // XAML here.
            InitializeComponent();

            FlightHelpTextLabel.SetBinding(Label.TextProperty,
                nameof(SearchTravelViewModel.FlightHelpText));

            TimeLabel.SetBinding(Label.TextProperty, nameof(SearchTravelViewModel.Time));
            // The time label shows only while IsTimeAdjusted is true.
            TimeLabel.SetBinding(IsVisibleProperty, nameof(SearchTravelViewModel.IsTimeAdjusted));

            Label_AdjustedTime.SetBinding(Label.TextProperty, nameof(SearchTravelViewModel.Time));
            Label_AdjustedTime.SetBinding(IsVisibleProperty, nameof(SearchTravelViewModel.IsTimeAdjusted));

            // The dotted path reads FlightStatusColor from the current Status object at runtime.
            Image_Status.SetBinding(IconTintColorEffect.TintColorProperty,
                $"{nameof(SearchTravelViewModel.Status)}.{nameof(TravelStatusView.FlightStatusColor)}");

            // Labels inside this container appear only when both IsScheduleChanged and their own
            // IsTimeAdjusted binding are true.
            StackLayout_AdjustedTime.SetBinding(IsVisibleProperty, nameof(SearchTravelViewModel.IsScheduleChanged));

            Label_ArrivalDepartureStatus.SetBinding(Label.TextProperty,
                nameof(SearchTravelViewModel.ArrivalDepartureStatus));
            Label_Airport.SetBinding(Label.TextProperty, nameof(SearchTravelViewModel.Airport));
            Label_FlightIdAirline.SetBinding(Label.TextProperty, nameof(SearchTravelViewModel.FlightIdAirline));
            Label_BeltGateStatus.SetBinding(Label.TextProperty, nameof(SearchTravelViewModel.BeltGateStatus));
        }
    }
}
