/*
 * Code-behind for an XAML page compiled at build time, which only builds its markup-defined
 * layout.
 */
using BrivoTix.PageModels;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;

namespace BrivoTix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EvChargingIntroPage : BaseContentPage
    {
        public EvChargingIntroPage()
        {
            // Named XAML elements stay null until this generated call runs.
            InitializeComponent();
        }
    }
}
