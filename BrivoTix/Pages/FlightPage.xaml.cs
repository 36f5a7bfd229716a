/*
 * Page code-behind that sends the hardware back button through NavigateBack and clears a list's
 * selection after each pick.
 */
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrivoTix.Pages
{
    public partial class FlightPage : BaseContentPage
    {
        protected override bool OnBackButtonPressed()
        {
            NavigateBack(this,null);
            // Returning true marks the press as handled, so the platform's own back navigation
            // does not also run.
            return true;
        }

        void OnItemTapped(object sender, SelectedItemChangedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
        }
    }
}
