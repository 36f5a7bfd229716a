/*
 * Shows a filter page bound to the facilities page model it is given, logs an analytics event when
 * built, and clears the list selection after each tap.
 */
using BrivoTix.PageModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrivoTix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FacilityFilterPage : BaseContentPage
    {
        public FacilityFilterPage(FacilitiesPageModel facilitiesPageModel)
        {
            InitializeComponent();

            // The flag passed is true only when the model's Type is Shopping.
            AppCenterAnalytics.TrackEventFacilities(AppCenterEventCategory.OpenedFilterEvent, facilitiesPageModel.Type == Enums.BrickType.Shopping);

            BindingContext = facilitiesPageModel;
        }

        private void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (sender is ListView list)
            {
                // Resetting the selection keeps the tapped row from staying highlighted.
                list.SelectedItem = null;
            }
        }
    }
}
