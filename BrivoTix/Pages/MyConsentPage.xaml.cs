/*
 * Code-behind for a page whose XAML is compiled at build time and built by InitializeComponent in
 * its constructor.
 */
using Xamarin.Forms.Xaml;

namespace BrivoTix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyConsentPage : BaseContentPage
    {
        public MyConsentPage()
        {
            InitializeComponent();
        }
    }
}
