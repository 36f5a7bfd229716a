/*
 * Xamarin.Forms code-behind for a page that loads its compiled XAML and clears a list's selection
 * after each tap, so tapped rows don't stay highlighted.
 */
using System.ComponentModel.Design;
using BrivoTix.Behaviors;

using BrivoTix.Converters;
using BrivoTix.Controls;
using BrivoTix.Pages;
using BrivoTix.PageModels;
using BrivoTix.Views;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrivoTix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class TravelsPage : BaseContentPage
    {
        
        public TravelsPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Assumes the sender is a ListView; any other sender makes the cast throw
        /// InvalidCastException.
        /// </summary>
        void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
        }
    }
}
