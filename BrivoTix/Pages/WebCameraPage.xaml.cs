/*
 * Page code-behind that loads its XAML layout and sets the image height from the page's shape.
 */
using Prism.Navigation;
using BrivoTix.PageModels;
using Xamarin.Forms;
using Prism.Mvvm;

namespace BrivoTix.Pages
{
    public partial class WebCameraPage : BaseContentPage
    {
        public WebCameraPage()
        {
            InitializeComponent();
        }

        void OnSizeChanged(object sender, System.EventArgs e) 
        {
            // Width greater than height, e.g. 800 by 480, gives 400; equal sides or portrait give
            // 200.
            image.MinimumHeightRequest = Width > Height ? 400 : 200;
            image.HeightRequest = Width > Height ? 400 : 200;
        }
    }
}
