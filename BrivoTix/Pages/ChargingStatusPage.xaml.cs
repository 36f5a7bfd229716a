/*
 * Code-behind for a compiled-XAML page that clears a list's selection when one of its rows is
 * tapped.
 */
using BrivoTix.Controls;
using BrivoTix.PageModels;
using BrivoTix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrivoTix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChargingStatusPage : BaseContentPage
    {
        public ChargingStatusPage()
        {
            InitializeComponent();
        }
         
        /// <summary>
        /// The sender is cast to ListView, so attaching this handler to any other kind of control
        /// throws an InvalidCastException.
        /// </summary>
        void OnEvStatusTapped(object sender, ItemTappedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null; // de-select the row
        }
    }
}
