/*
 * Code-behind for a facilities list page. On Android, each time the page appears, the picker and
 * filter areas are exposed to accessibility services with spoken names built from resource
 * strings. Scrolling the list sends analytics events, separating reaching the last item from
 * ordinary scrolling and noting whether the page model's type is shopping. Tap handlers clear list
 * selection, open the filter page, or focus the picker.
 */
using System;
using BrivoTix.Enums;
using BrivoTix.PageModels;
using BrivoTix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrivoTix.Pages
{
    public partial class FacilitiesPage : BaseContentPage
    {
        /// <summary>
        /// Starting at -1 guarantees the first real index differs, so the first scroll is reported.
        /// </summary>
        int prevLastVisibleIndex = -1;
        public FacilitiesPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (Device.RuntimePlatform == Device.Android)
            {
                pickerStack.SetValue(AutomationProperties.IsInAccessibleTreeProperty, true);
                pickerStack.SetValue(AutomationProperties.NameProperty, $"{pickerLabel.Text}, {BrivoTix.Resources.Strings.OffersPage_Facilities_PikcerHelpText}");
                filterLayout.SetValue(AutomationProperties.IsInAccessibleTreeProperty, true);
                filterLayout.SetValue(AutomationProperties.NameProperty, BrivoTix.Resources.Strings.OffersPage_Filter);
            }
        }

        void FacilitiesList_Scrolled(object sender, ItemsViewScrolledEventArgs e)
        {
            // Only a change in the last visible item sends an event, so small scrolls within one
            // item are not tracked again.
            if (prevLastVisibleIndex != e.LastVisibleItemIndex)
            {
                if (!(BindingContext is FacilitiesPageModel pm))
                    return;

                bool isShopping = pm.Type == BrickType.Shopping;


                // With 10 items, index 9 plus one equals 10 and the bottom event fires; a null
                // ItemsSource makes the comparison false, giving a plain scrolling event.
                if (e.LastVisibleItemIndex + 1 == (sender as CollectionView).ItemsSource?.Count())
                {
                    AppCenterAnalytics.TrackEventFacilities(AppCenterEventCategory.ScrolledToBottomEvent, isShopping);
                }
                else
                {
                    AppCenterAnalytics.TrackEventFacilities(AppCenterEventCategory.ScrollingEvent, isShopping);
                }
                
                // Not updated when the early return runs, so the next scroll compares against the
                // older index.
                prevLastVisibleIndex = e.LastVisibleItemIndex;
            }
        }

        void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            (sender as ListView).SelectedItem = null;
        }

        async void GoToCategoryFilters(object sender, EventArgs e)
        {
            // The filter page gets this page's model instance; `as` passes null if the binding
            // context is another type.
            await Navigation.PushAsync(new FacilityFilterPage(BindingContext as FacilitiesPageModel));
        }

        private void Handle_Tapped(object sender, EventArgs e)
        {
            picker.Focus();
        }
    }
}
