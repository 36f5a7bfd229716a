/*
 * Page code-behind whose constructor only builds its XAML-declared layout.
 */
namespace BrivoTix.Pages
{
    public partial class AboutMePage : BaseContentPage
    {
        public AboutMePage()
        {
            InitializeComponent();
        }
    }
}
