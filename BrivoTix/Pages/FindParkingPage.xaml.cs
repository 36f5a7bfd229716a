using System;
using System.ComponentModel;
using Xamarin.Forms;
 
namespace BrivoTix.Pages
{
    public partial class FindParkingPage : BaseContentPage
    {
        public FindParkingPage()
        {
            InitializeComponent();
 
            // Both selector grids start 225 units down, so the first show can slide them up to 0;
            // the constructor does not await these 225 ms moves.
            selectFromDateGrid.TranslateTo(0, 225, 225);
            selectToDateGrid.TranslateTo(0, 225, 225);
        }

        /// <summary>
        /// On Android the native date picker opens through Focus; on other platforms the in-page
        /// selector grid slides into view instead.
        /// </summary>
        async void FromDateTapped(object sender, EventArgs args)
        {
            if (Device.RuntimePlatform == Device.Android)
                fromDatePicker.Focus();
            else
            {
                // Visibility and opacity are set before the slide so the grid is seen moving up
                // from its offset.
                selectFromDateGrid.IsVisible = true;
                selectFromDateGrid.Opacity = 1;
                await selectFromDateGrid.TranslateTo(0, 0, 225);
            }
        }

        /// <summary>
        /// Off Android this opens the same from selector grid as FromDateTapped, so date and time
        /// taps share one panel.
        /// </summary>
        async void FromTimeTapped(object sender, EventArgs args)
        {
            if (Device.RuntimePlatform == Device.Android)
                fromTimePicker.Focus();
            else
            {
                selectFromDateGrid.IsVisible = true;
                selectFromDateGrid.Opacity = 1;
                await selectFromDateGrid.TranslateTo(0, 0, 225);
            }
        }

        async void HideSelectFromDateGrid(object sender, EventArgs args)
        {
            // The hide waits for the slide down, so the grid stays visible while it moves, and the
            // reset offset lets the next show animate again.
            await selectFromDateGrid.TranslateTo(0, 225, 225);
            selectFromDateGrid.IsVisible = false;
            selectFromDateGrid.Opacity = 0;
            // Focus goes back to the from field once the panel has closed.
            fromDateGrid.Focus();
        }

        async void ToDateTapped(object sender, EventArgs args)
        {
            if (Device.RuntimePlatform == Device.Android)
                toDatePicker.Focus();
            else
            {
                selectToDateGrid.IsVisible = true;
                selectToDateGrid.Opacity = 1;
                await selectToDateGrid.TranslateTo(0, 0, 225);
            }
        }

        async void ToTimeTapped(object sender, EventArgs args)
        {
            if (Device.RuntimePlatform == Device.Android)
                toTimePicker.Focus();
            else
            {
                selectToDateGrid.IsVisible = true;
                selectToDateGrid.Opacity = 1;
                await selectToDateGrid.TranslateTo(0, 0, 225);
            }
        }

        /// <summary>
        /// Works like HideSelectFromDateGrid, for the to selector and the to field.
        /// </summary>
        async void HideSelectToDateGrid(object sender, EventArgs args)
        {
            await selectToDateGrid.TranslateTo(0, 225, 225);
            selectToDateGrid.IsVisible = false;
            selectToDateGrid.Opacity = 0;
            toDateGrid.Focus();
        }

        void DateParamStackPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Every property change except IsVisible is ignored.
            if (e.PropertyName != IsVisibleProperty.PropertyName)
                return;

            // This relies on the sender being the StackLayout that raised the event.
            StackLayout stack = sender as StackLayout;

            // While the stack is shown and enabled, the date fields and discount entry are greyed
            // and disabled and focus moves to the sort button; otherwise they return to white, are
            // enabled again and focus goes to the title.
            if (stack.IsVisible && stack.IsEnabled)
            {
                fromDateGrid.BackgroundColor = toDateGrid.BackgroundColor = discountEntry.BackgroundColor = AlrevelColors.alrevel_lysereGra;
                fromDateGrid.IsEnabled = toDateGrid.IsEnabled = discountEntry.IsEnabled = false;
                sortDistanceBtn.Focus();
            }
            else
            {
                fromDateGrid.BackgroundColor = toDateGrid.BackgroundColor = discountEntry.BackgroundColor = AlrevelColors.alrevel_white;
                fromDateGrid.IsEnabled = toDateGrid.IsEnabled = discountEntry.IsEnabled = true;
                titleLabel.Focus();
            }
        }
    }
}
