/*
 * Handles a four-box PIN entry and an animated error row. Typing one character into a box moves
 * focus to the next box, and the last box drops focus instead. Backspace handlers move focus back
 * one box. A separate handler reacts to the error image's HasError changes by resizing the row and
 * fading the error image and label in or out.
 */
using Xamarin.Forms;
using BrivoTix.Controls;
using System.ComponentModel;
using System.Threading.Tasks;
using Xamarin.Forms.Xaml;

namespace BrivoTix.Pages
{
	public partial class EvChargingPage : BaseContentPage
	{
		public EvChargingPage()
		{
			InitializeComponent();
		}
		protected override void OnAppearing()
		{
			base.OnAppearing();
			entry1.Focus();
		}

		void TextChangedPinEntryOne(object sender, TextChangedEventArgs e)
		{
			// A length of exactly 1 means a character was just typed, while clearing a box leaves
			// focus where it is.
			if (e.NewTextValue != null && e.NewTextValue.Length == 1)
			{
				entry2.Focus();
			}
		}

		void TextChangedPinEntryTwo(object sender, TextChangedEventArgs e)
		{
			if (e.NewTextValue != null && e.NewTextValue.Length == 1)
			{
				entry3.Focus();
			}
		}
		void OnBackspacePinEntryOneTwo(object sender, System.EventArgs e)
		{
			entry1.Focus();
		}
		void TextChangedPinEntryThree(object sender, TextChangedEventArgs e)
		{
			if (e.NewTextValue != null && e.NewTextValue.Length == 1)
			{
				entry4.Focus();
			}
		}

		void OnBackspacePinEntryThree(object sender, System.EventArgs e)
		{
			entry2.Focus();
		}
		void TextChangedPinEntryFour(object sender, TextChangedEventArgs e)
		{
			if (StringExtensions.IsPresent(e.NewTextValue) && e.NewTextValue.Length == 1)
			{
				// The fourth box has no box after it, so it unfocuses instead of moving on.
				entry4.Unfocus();
			}
		}

		void OnBackspacePinEntryFour(object sender, System.EventArgs e)
		{
			entry3.Focus();
		}

		async void ChargerIdErrorChanged(object sender, PropertyChangedEventArgs e)
		{
			// Other property changes on the image are ignored, so only error toggles start the
			// animation.
			if (e.PropertyName != ExtImage.HasErrorProperty.PropertyName)
			{
				return;
			}
			var startValue = 85;
			var endValue = 105;

			if (errorImg.HasError)
			{
				// Setting the height first makes the growth always start at 85, whatever height an
				// earlier animation left behind.
				pinRow.Height = startValue;
				new Animation(d =>
				{
					pinRow.Height = d;
				}, startValue, endValue)
				.Commit(this, "RowHeightAnimationDown", 300, 250);
				// Waiting 200 ms lets the row grow most of the way before the error shows.
				await Task.Delay(200);
				errorImg.IsVisible = true;
				errorImg.FadeTo(1, 100).RunForget();
				errorLabel.IsVisible = true;
				errorLabel.FadeTo(1, 100).RunForget();
				AutomationProperties.SetIsInAccessibleTree(errorLabel, true);
			}
			else
			{
				pinRow.Height = endValue;
				new Animation(d =>
				{
					pinRow.Height = d;
				}, endValue, startValue)
					.Commit(this, "RowHeightAnimationUp", 300, 250);
				errorImg.FadeTo(0, 100).RunForget();
				errorLabel.FadeTo(0, 100).RunForget();
				// The delay lets the 100 ms fades finish before hiding, and resetting opacity to 0
				// makes the next fade-in start from invisible.
				await Task.Delay(200);
				errorImg.IsVisible = false;
				errorImg.Opacity = 0;
				errorLabel.IsVisible = false;
				errorLabel.Opacity = 0;
				AutomationProperties.SetIsInAccessibleTree(errorLabel, false);
			}
		}
	}
}
