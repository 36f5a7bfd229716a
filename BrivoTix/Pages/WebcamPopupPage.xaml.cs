/*
 * A popup page with an image that is 400 tall when the page is wider than tall and 200 otherwise;
 * tapping the background closes it.
 */
using BrivoTix.PageModels;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;

namespace BrivoTix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WebcamPopupPage : PopupPage
    {

        public WebcamPopupPage() : base()
        {
            InitializeComponent();

            CloseWhenBackgroundIsClicked = true;
        }

        void OnSizeChanged(object sender, System.EventArgs args)
        {
            // For example, an 800×480 size gives 400, and 480×800 gives 200. The minimum and the
            // requested height get the same value.
            image.MinimumHeightRequest = Width > Height ? 400 : 200;
            image.HeightRequest = Width > Height ? 400 : 200;
        }
    }
}
