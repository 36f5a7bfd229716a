/*
 * Code-behind for a compiled XAML page that builds its view from XAML and clears a list's
 * selection after each tap.
 */
using System.Net.Http;
using BrivoTix.Controls;
using BrivoTix.PageModels;
using BrivoTix.Services.Models;
using BrivoTix.Views;
using Prism.Navigation;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrivoTix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WebOrderDetailPage : BaseContentPage
    {
        public WebOrderDetailPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Setting SelectedItem to null removes the tapped row's selection; the cast expects the
        /// handler's sender to be a ListView.
        /// </summary>
        void OnWebOrderTapped(object sender, ItemTappedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
        }
    }
}
