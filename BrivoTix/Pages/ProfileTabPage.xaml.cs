namespace BrivoTix.Pages
{
    public partial class ProfileTabPage : BaseContentPage
    {
        public ProfileTabPage()
        {
            // Builds the page's layout from its XAML; named elements exist only after this call.
            InitializeComponent();
        }
    }
}
