/*
 * Code-behind for a search page that reports analytics events and handles taps and selection. Each
 * appearance and each change in the last visible result row sends an event, with reaching the
 * final item reported apart from ordinary scrolling. A tap handler hands focus to datePicker, and
 * list selections are cleared at once.
 */
using BrivoTix.Controls;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrivoTix.Pages
{
    public partial class SearchTravelPage : BaseContentPage
    {
        private double lastWidt;
        /// <summary>
        /// Starts at -1 so the first scroll event with a real index gets reported.
        /// </summary>
        private int prevLastVisibleIndex = -1;

        public SearchTravelPage()
        {
            InitializeComponent();
        }

        void OnCalendarTapGestureRecognizerTapped(object sender, EventArgs args)
        {
            datePicker.Focus();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
        }

        void CollectionView_SelectionChanged(object sender, SelectionChangedEventArgs e) =>
            (sender as CollectionView).SelectedItem = null;

        private void ResultList_Scrolled(object sender, ItemsViewScrolledEventArgs e)
        {
            // Scrolled fires often, so only changes of the last visible index are reported.
            if (prevLastVisibleIndex == e.LastVisibleItemIndex) return;

            // With 10 items, index 9 gives 9 + 1 == 10, the bottom event; a null ItemsSource
            // compares false and logs plain scrolling.
            if (e.LastVisibleItemIndex + 1 == (sender as CollectionView).ItemsSource?.Count())
            { AppCenterAnalytics.TrackFlightSearch(null, null, null, AppCenterEventCategory.ScrolledToBottomEvent); }
            else { AppCenterAnalytics.TrackFlightSearch(null, null, null, AppCenterEventCategory.ScrollingEvent); }

            prevLastVisibleIndex = e.LastVisibleItemIndex;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            AppCenterAnalytics.TrackFlightSearch(null, null, null, AppCenterEventCategory.OpenedFlightSearchEvent);
        }
    }
}
