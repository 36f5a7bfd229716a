/*
 * Code-behind for a Xamarin.Forms page whose XAML is compiled at build time; it only loads that
 * markup.
 */
using BrivoTix.PageModels;
using BrivoTix.Views;
using BrivoTix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrivoTix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TripPlannerDetailPage : BaseContentPage
    {
        public TripPlannerDetailPage()
        {
            // Builds the elements declared in XAML; named controls are null until this runs.
            InitializeComponent();
        }
    }
}
