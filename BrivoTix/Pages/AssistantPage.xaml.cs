/*
 * Code-behind for a page whose tap handlers open the picker and date picker by focusing them, and
 * which recolours content views when their enabled state changes.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrivoTix.PageModels;

namespace BrivoTix.Pages
{
	public partial class AssistantPage : BaseContentPage
	{
		public AssistantPage ()
		{
			InitializeComponent ();
		}

		void Handle_Tapped (object sender, System.EventArgs e)
		{
			picker.Focus ();
		}

		void OnCalendarTapGestureRecognizerTapped (object sender, System.EventArgs e)
		{
			datePicker.Focus ();
		}

		void MissingUserInputChanged (object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Other property changes are ignored; an enabled view gets alrevel_varselRod and a
			// disabled one gets alrevel_white.
			if (e.PropertyName != VisualElement.IsEnabledProperty.PropertyName)
				return;
			(sender as ContentView).BackgroundColor  = (sender as ContentView).IsEnabled ? AlrevelColors.alrevel_varselRod : AlrevelColors.alrevel_white;
		}
	}
}
