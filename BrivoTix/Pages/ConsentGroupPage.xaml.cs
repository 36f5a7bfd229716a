/*
 * Code-behind for a page with compiled XAML; its constructor only loads the markup.
 */
using Xamarin.Forms.Xaml;

namespace BrivoTix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConsentGroupPage : BaseContentPage
    {
        public ConsentGroupPage()
        {
            // Builds the controls declared in XAML; named elements stay unset before this call.
            InitializeComponent();
        }
    }
}
