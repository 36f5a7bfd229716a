/*
 * Grid whose contents are defined in its build-compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrivoTix {
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class ProfileLoggedInLayout : Grid
    {
		public ProfileLoggedInLayout ()
		{
			// Without this call the grid stays empty.
			InitializeComponent ();
		}
	}
}
