/*
 * Builds the flight search page and binds its controls to page model properties by name in code,
 * so the date picker, result list and busy spinner follow that model.
 */
using BrivoTix.Controls;
using BrivoTix.PageModels;
using BrivoTix.Resources.Strings;
using BrivoTix.Services.Abstractions;
using BrivoTix.ViewModels;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrivoTix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchTravelPage : BaseContentPage
    {
        public SearchTravelPage()
        {
            InitializeComponent();
            // Must come after InitializeComponent, which creates the named controls bound below.
            ApplyBindings();
        }

        private void ApplyBindings()
        {
            // Two-way, so a date the user picks is written back to SelectedDate.
            datePicker.SetBinding(DatePicker.DateProperty, nameof(SearchTravelPageModel.SelectedDate), BindingMode.TwoWay);
            datePicker.SetBinding(DatePicker.MaximumDateProperty, nameof(SearchTravelPageModel.MaximumDate));
            datePicker.SetBinding(DatePicker.MinimumDateProperty, nameof(SearchTravelPageModel.MinimumDate));

            resultList.SetBinding(ItemsView.ItemsSourceProperty, nameof(SearchTravelPageModel.FlightsResult));

            // Both this box and the spinner track IsBusy, so the spinner runs only while shown.
            spinnerBox.SetBinding(IsVisibleProperty, nameof(SearchTravelPageModel.IsBusy));
            spinner.SetBinding(ActivityIndicator.IsRunningProperty, nameof(SearchTravelPageModel.IsBusy));
        }
    }
}
