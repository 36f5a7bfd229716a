/*
 * Code-behind for a status-messages page that builds its XAML-defined layout and clears a
 * ListView's selection whenever an item is tapped.
 */
using BrivoTix.PageModels;
using Xamarin.Forms;

namespace BrivoTix.Pages
{
	public partial class StatusMessagesPage : BaseContentPage
    {
        #region Constructor
        public StatusMessagesPage()
        {
            InitializeComponent();
        }

        #endregion

        #region Private methods
        /// <summary>
        /// The sender must be a ListView, or the cast throws; clearing SelectedItem leaves no row
        /// highlighted after the tap.
        /// </summary>
        private void OnSelectedItem(object sender, ItemTappedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
        }
        #endregion
    }
}
