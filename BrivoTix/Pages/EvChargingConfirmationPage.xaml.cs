/*
 * Code-behind whose constructor only loads this page's XAML-defined layout, adding no behaviour.
 */
using Xamarin.Forms;

namespace BrivoTix.Pages
{
    public partial class EvChargingConfirmationPage : BaseContentPage
    {
        public EvChargingConfirmationPage()
        {
            InitializeComponent();
        }
    }
}
