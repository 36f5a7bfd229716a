/*
 * Content page whose constructor only builds its XAML-declared layout.
 */
using Xamarin.Forms;

namespace BrivoTix.Pages
{
    public partial class AboutTheAppPage : BaseContentPage
    {
        public AboutTheAppPage()
        {
            // Without this call, the XAML-defined controls are never created.
            InitializeComponent();
        }
    }
}
