/*
 * Wires the trip search page's controls to its page model by property name, so the text, edit
 * state, visibility and commands of the two place entries, the date grid and the departures list
 * follow the model. The view is built first and the model becomes the binding context before any
 * binding is attached.
 */
using BrivoTix.Controls;
using BrivoTix.PageModels;
using Xamarin.Forms;

namespace BrivoTix.Pages
{
    public partial class TripPlannerSearchPage : BaseContentPage
    {
        public TripPlannerSearchPage(TripPlannerSearchPageModel model)
        {
            // Must run first: it creates the named controls used below, which are null until then.
            InitializeComponent();

            // Each binding below gives only a path, so it resolves against this model.
            BindingContext = model;

            // Both entries share this font size, the clear command and the stopped-typing command,
            // so changing one model member affects both entries.
            fromPlaceEntry.SetBinding(Entry.FontSizeProperty, nameof(TripPlannerSearchPageModel.SelectedStopPlaceFontSize));
            fromPlaceEntry.SetBinding(Entry.TextProperty, nameof(TripPlannerSearchPageModel.FromPlace));
            fromPlaceEntry.SetBinding(AlrevelEntry.IsInEditModeProperty, nameof(TripPlannerSearchPageModel.FromIsInEditMode));
            fromPlaceEntry.SetBinding(AlrevelEntry.CloseIconCommandProperty, nameof(TripPlannerSearchPageModel.ClearSearchTextCommand));
            fromPlaceEntry.SetBinding(AlrevelEntry.StoppedTypeCommandProperty, nameof(TripPlannerSearchPageModel.StoppedTypeCommand));

            toPlaceEntry.SetBinding(Entry.FontSizeProperty, nameof(TripPlannerSearchPageModel.SelectedStopPlaceFontSize));
            toPlaceEntry.SetBinding(AlrevelEntry.IsInEditModeProperty, nameof(TripPlannerSearchPageModel.ToIsInEditMode));
            // Only the destination entry has a bound visibility.
            toPlaceEntry.SetBinding(VisualElement.IsVisibleProperty, nameof(TripPlannerSearchPageModel.ToPlaceIsVisible));
            toPlaceEntry.SetBinding(Entry.TextProperty, nameof(TripPlannerSearchPageModel.ToPlace));
            toPlaceEntry.SetBinding(AlrevelEntry.CloseIconCommandProperty, nameof(TripPlannerSearchPageModel.ClearSearchTextCommand));
            toPlaceEntry.SetBinding(AlrevelEntry.StoppedTypeCommandProperty, nameof(TripPlannerSearchPageModel.StoppedTypeCommand));

            // The date grid is shown or hidden by DateSelectMode.
            selectDateGrid.SetBinding(VisualElement.IsVisibleProperty, nameof(TripPlannerSearchPageModel.DateSelectMode));

            // The departures list shows NextDepartures and is hidden while HasNextDepartures is
            // false.
            tripsList.SetBinding(ListView.ItemsSourceProperty, nameof(TripPlannerSearchPageModel.NextDepartures));
            tripsList.SetBinding(VisualElement.IsVisibleProperty, nameof(TripPlannerSearchPageModel.HasNextDepartures));
            // Loading more rows runs LoadNextRoutesFromStationCommand, and the refresh indicator
            // follows IsRefreshing.
            tripsList.SetBinding(NoSelectColorRecycleListView.LoadMoreCommandProperty, nameof(TripPlannerSearchPageModel.LoadNextRoutesFromStationCommand));
            tripsList.SetBinding(ListView.IsRefreshingProperty, nameof(TripPlannerSearchPageModel.IsRefreshing));
        }
    }
}
