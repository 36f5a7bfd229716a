/*
 * A Xamarin.Forms page whose layout comes from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrivoTix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FacilityDetailsPage : BaseContentPage
    {
        public FacilityDetailsPage()
        {
            // Creates the controls declared in XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
