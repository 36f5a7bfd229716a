/*
 * Builds a Xamarin.Forms page whose content comes entirely from its XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrivoTix.Pages
{
    public partial class ParkingResumeReceiptPage : BaseContentPage
    {
        public ParkingResumeReceiptPage()
        {
            InitializeComponent();
        }
    }
}
