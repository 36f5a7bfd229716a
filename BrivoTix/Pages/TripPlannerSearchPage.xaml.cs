/*
 * Code-behind for a trip search page that animates its "from" and "to" grid rows as the place
 * entries change state, and clears list selections after each pick. Changes to the entries'
 * bindable properties drive everything: toggling EntryEnabled grows or shrinks the "to" row and
 * fades its entry, while a change of EnabledTextFontSize resizes both rows between search and
 * result heights. The date grid is shown and hidden through its opacity, and its visibility is
 * mirrored into ShowTopOverlay.
 */
using BrivoTix.Controls;
using Prism.Navigation;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrivoTix.Pages
{
    public partial class TripPlannerSearchPage : BaseContentPage
    {
        /// <summary>
        /// No code assigns this, so it holds the default 0 and collapse animations run the row to
        /// zero height.
        /// </summary>
        private readonly int collapsedRowHeight;
        private readonly int fullRowHeight = 68;
        private readonly int resultRowHeight = 59;

        private readonly int searchFontSize = 23;
        private readonly int resultFontSize = 17;

        public TripPlannerSearchPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only EntryEnabled changes matter; the three cases are checked in order and each ends the
        /// handler.
        /// </summary>
        private async void Handle_ToPlaceEntryPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != AlrevelEntry.EntryEnabledProperty.PropertyName)
                return;

            if (toPlaceEntry.EntryEnabled && !toPlaceEntry.IsVisible)
            {
                toRow.Height = fullRowHeight;

                // Grows the "to" row from 0 to 68 over 250 ms.
                new Animation(r => toRow.Height = r, collapsedRowHeight, fullRowHeight, Easing.Linear).Commit(this, "RowHeightAnimationDown", 300, 250);
                // Waits 200 ms so the entry appears near the end of the row's growth.
                await Task.Delay(200);

                toPlaceEntry.IsVisible = true;
                TaskEx.RunForget(toPlaceEntry.FadeTo(1, 100));// fade in
                return;
            }

            // If the date grid is visible when both entries become disabled, the date grid is
            // shown and the "to" row stays expanded.
            if (selectDateGrid.IsVisible && !fromPlaceEntry.EntryEnabled && !toPlaceEntry.EntryEnabled && toPlaceEntry.IsVisible)
            {
                ShowSelectDateGrid();
                return;
            }

            if (!fromPlaceEntry.EntryEnabled && !toPlaceEntry.EntryEnabled && toPlaceEntry.IsVisible)
            {
                toRow.Height = 0;

                // Shrinks the row from 68 to 0 while the entry fades out.
                new Animation(r => toRow.Height = r, fullRowHeight, collapsedRowHeight, Easing.Linear).Commit(this, "RowHeightAnimationDown", 300, 250);
                TaskEx.RunForget(toPlaceEntry.FadeTo(0, 100));

                await Task.Delay(200);

                toPlaceEntry.IsVisible = false;
                // Resets opacity so the next expansion fades in from transparent.
                toPlaceEntry.Opacity = 0;

            }
        }

        /// <summary>
        /// A font size of 17 shrinks both rows from 68 to 59, and 23 grows them back; any other
        /// size leaves the rows unchanged.
        /// </summary>
        private void Handle_FromPlaceEntryPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != AlrevelEntry.EnabledTextFontSizeProperty.PropertyName)
                return;

            if(fromPlaceEntry.EnabledTextFontSize == resultFontSize)
            {
                toRow.Height = fromRow.Height = resultRowHeight;

                // Each row's animation has its own name, so both run together instead of one
                // replacing the other.
                new Animation(r => toRow.Height = r, fullRowHeight, resultRowHeight, Easing.Linear).Commit(this, "toRowHeightAnimationDown", 200, 250);
                new Animation(r => fromRow.Height = r, fullRowHeight, resultRowHeight, Easing.Linear).Commit(this, "fromRowHeightAnimationDown", 200, 250);

                return;
            }

            if (fromPlaceEntry.EnabledTextFontSize == searchFontSize)
            {
                toRow.Height = fromRow.Height = fullRowHeight;

                new Animation(r => toRow.Height = r, resultRowHeight, fullRowHeight, Easing.Linear).Commit(this, "toRowHeightAnimationUp", 200, 250);
                new Animation(r => fromRow.Height = r, resultRowHeight, fullRowHeight, Easing.Linear).Commit(this, "fromRowHeightAnimationUp", 200, 250);
            }
        }

        protected override void OnDisappearing()
        {
            // Hides the date grid so it does not show when the page reappears.
            selectDateGrid.Opacity = 0;
            base.OnDisappearing();
        }

        private void Handle_StationSeleced(object sender, SelectedItemChangedEventArgs e)
        {
            HorizontalListView list = (HorizontalListView)sender;
            // Clearing the selection lets the same item be picked again.
            list.SelectedItem = null;
        }

        private void Handle_ListItemSelected(object sender, ItemTappedEventArgs e)
        {
            ListView list = (ListView)sender;
            list.SelectedItem = null;
        }

        private void OnNextRouteTapped(object sender, ItemTappedEventArgs e)
        {
            ListView list = (ListView)sender;
            list.SelectedItem = null;
        }

        private void ShowSelectDateGrid()
        {
            selectDateGrid.Opacity = 1;
        }

        private void HideSelectDateGrid(object sender, EventArgs args)
        {
            selectDateGrid.Opacity = 0;
        }

        private void SelectDateGridPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (args.PropertyName != Grid.IsVisibleProperty.PropertyName) return;

            var gridSender = sender as Grid;
            // Mirrors the grid's visibility into the overlay flag.
            ShowTopOverlay = gridSender.IsVisible;
        }

        private void CollectionView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var collectionView = sender as CollectionView;
            collectionView.SelectedItem = null;
        }
    }
}
