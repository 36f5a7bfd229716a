using Xamarin.Forms;

namespace BrivoTix.Pages
{
    public partial class MyParkingsPage : BaseContentPage
    {
        public MyParkingsPage()
        {
            // Builds the page's controls from its XAML markup; without it the page renders empty.
            InitializeComponent();
        }
    }
}
