/*
 * Code-behind for a XAML page whose tap handler opens the `picker` control's choices, so tapping
 * elsewhere triggers selection.
 */
using System;
using BrivoTix.Controls;
using BrivoTix.PageModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrivoTix.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class UserInfoParkingPage : BaseContentPage
	{
		public UserInfoParkingPage()
		{
			InitializeComponent();
		}

		private void Handle_Tapped(object sender, EventArgs e)
		{
			// Focusing a Xamarin.Forms Picker opens its selection list.
			picker.Focus();
		}
	}
}
