/*
 * Code-behind for a XAML-defined page that clears the list selection whenever a row is tapped.
 */
using System.Resources;
using Xamarin.Forms;

namespace BrivoTix.Pages
{
    public partial class CreditCardPage : BaseContentPage
    {
        public CreditCardPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Setting SelectedItem to null removes the highlight, so a tapped row does not stay shown
        /// as selected.
        /// </summary>
        private void OnCreditCardTapped(object sender, ItemTappedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
        }
    }
}
