/*
 * Builds the travel search page, loading its markup-defined controls when an instance is
 * constructed.
 */
using BrivoTix.Helpers;
using BrivoTix.PageModels;
using Xamarin.Forms;

namespace BrivoTix.Pages
{
    public partial class SearchTravelPage : BaseContentPage
    {
        public SearchTravelPage()
        {
            InitializeComponent();
        }
    }
}
