/*
 * Page code-behind that only loads its XAML layout on construction.
 */
using BrivoTix.Constants;
using BrivoTix.PageModels;



using Xamarin.Essentials;
using Xamarin.Forms;

namespace BrivoTix.Pages
{
    public partial class PasswordPage : BaseContentPage
    {
        public PasswordPage()
        {
            // Named XAML elements stay null until this call creates them.
            InitializeComponent();
        }
    }
}
