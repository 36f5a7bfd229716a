/*
 * Code-behind for a XAML page whose constructor only builds its markup-defined content.
 */
using Xamarin.Forms;
using BrivoTix.PageModels;
using Xamarin.Essentials;
using BrivoTix.Controls;
using BrivoTix.ViewModels;

namespace BrivoTix.Pages
{
    public partial class LandingPage : BaseContentPage
    {
        
        public LandingPage()
        {
            // Named XAML elements stay null until this call creates them.
            InitializeComponent();
        }
    }
}
