/*
 * Code-behind for a XAML page; its constructor only builds the layout from markup.
 */
using Xamarin.Forms;

namespace BrivoTix.Pages
{
    public partial class AssistantSmsReturnPage : BaseContentPage
    {
        public AssistantSmsReturnPage()
        {
            InitializeComponent();
        }
    }
}
