/*
 * Code-behind for a XAML-built vehicle page whose status list drops its selection after every tap.
 */
using Xamarin.Forms;
/**
 pages:VehiclePage
 ctrl:ContentLabelLarge, ContentLabelMedium, ContentLabel, LinkLabel, StandardButton, AlrevelEntry
**/
namespace BrivoTix.Pages
{
    public partial class VehiclePage : BaseContentPage
    {
        public VehiclePage()
            : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Setting SelectedItem to null removes the highlight the ListView leaves on the tapped
        /// row.
        /// </summary>
        void OnStatusMessageTapped(object sender, ItemTappedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
        }
    }
}
