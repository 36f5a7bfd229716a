/*
 * Code-behind for a compiled XAML page that loads its layout on construction and clears a list's
 * selection whenever one of its rows is tapped.
 */
using BrivoTix.Converters;
using BrivoTix.PageModels;
using BrivoTix.Services.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrivoTix.Pages
{
 [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WebOrdersPage : BaseContentPage
    {
        public WebOrdersPage()
        {
            InitializeComponent();
          
        }


        /// <summary>
        /// Setting SelectedItem to null right after a tap keeps the tapped row from staying
        /// highlighted.
        /// </summary>
        void OnWebOrderTapped(object sender, ItemTappedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
        }
    }
}
