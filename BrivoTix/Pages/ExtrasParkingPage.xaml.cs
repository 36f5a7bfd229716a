/*
 * Code-behind for a XAML page whose list handler undoes each row selection.
 */
using BrivoTix.Constants;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace BrivoTix.Pages
{
	public partial class ExtrasParkingPage : BaseContentPage
	{
		public ExtrasParkingPage ()
		{
			InitializeComponent ();
		}

		/// <summary>
		/// Clearing SelectedItem removes the highlight, so tapping the same row selects it again.
		/// </summary>
		void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			((ListView)sender).SelectedItem = null;
		}
	}
}
