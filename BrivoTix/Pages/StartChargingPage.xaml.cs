/*
 * Page code-behind whose constructor only builds the layout defined in its XAML.
 */
using BrivoTix.PageModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrivoTix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StartChargingPage : BaseContentPage
    {
        public StartChargingPage()
        {
            // Named XAML elements stay null until this call assigns them.
            InitializeComponent();
        }
    }
}
