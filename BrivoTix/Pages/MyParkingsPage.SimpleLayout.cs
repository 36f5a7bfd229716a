/*
 * Builds the bookings page in code, binding controls by property name to the binding context.
 */
using BrivoTix.PageModels;

using Xamarin.Forms;

namespace BrivoTix.Pages
{
	public partial class MyParkingsPage : BaseContentPage
	{
		private BaseContentPage myParkingsPage;

		public MyParkingsPage()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The find-parking form lives in the list's empty view, so it shows only without bookings.
		/// </summary>
		private void InitializeComponent()
		{
			myParkingsPage = this;

			var errorLabel = new Label();
			errorLabel.SetBinding(Label.TextProperty, nameof(MyParkingsPageModel.ErrorMessage));

			var countLabel = new Label();
			countLabel.SetBinding(IsVisibleProperty, nameof(MyParkingsPageModel.ParkingBookingsListCountVisible));
			countLabel.SetBinding(Label.TextProperty, nameof(MyParkingsPageModel.ParkingBookingsListCount));

			var emptyHeaderLabel = new Label();
			emptyHeaderLabel.SetBinding(Label.TextProperty, nameof(MyParkingsPageModel.EmptyMessageHeader));
			emptyHeaderLabel.SetBinding(AutomationProperties.NameProperty, nameof(MyParkingsPageModel.EmptyMessageHeader));

			var emptyUnderline = new BoxView { HeightRequest = 1 };
			emptyUnderline.SetBinding(BoxView.ColorProperty, nameof(MyParkingsPageModel.EmptyMessageUnderline));

			var emptyMessageLabel = new Label();
			emptyMessageLabel.SetBinding(Label.TextProperty, nameof(MyParkingsPageModel.EmptyMessage));

			var emptyActivityIndicator = new ActivityIndicator();
			emptyActivityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, nameof(MyParkingsPageModel.IsRefreshing));

			var findParkingLayout = new StackLayout();
			findParkingLayout.SetBinding(IsVisibleProperty, nameof(MyParkingsPageModel.ShowFindParking));

			var emailLayout = new StackLayout();
			emailLayout.SetBinding(IsVisibleProperty, nameof(MyParkingsPageModel.ShowFindParking));
			var emailEntry = new Entry { Keyboard = Keyboard.Email };
			emailEntry.SetBinding(Entry.TextProperty, nameof(MyParkingsPageModel.UserEmail));
			var missingEmailLabel = new Label();
			missingEmailLabel.SetBinding(IsVisibleProperty, nameof(MyParkingsPageModel.MissingEmail));
			emailLayout.Children.Add(emailEntry);
			emailLayout.Children.Add(missingEmailLabel);

			var referenceLayout = new StackLayout();
			referenceLayout.SetBinding(IsVisibleProperty, nameof(MyParkingsPageModel.ShowFindParking));
			var referenceEntry = new Entry();
			referenceEntry.SetBinding(Entry.TextProperty, nameof(MyParkingsPageModel.BookingReference));
			var missingReferenceLabel = new Label();
			missingReferenceLabel.SetBinding(IsVisibleProperty, nameof(MyParkingsPageModel.MissingReference));
			referenceLayout.Children.Add(referenceEntry);
			referenceLayout.Children.Add(missingReferenceLabel);

			var airportLayout = new StackLayout();
			airportLayout.SetBinding(IsVisibleProperty, nameof(MyParkingsPageModel.ShowFindParking));
			var missingAirportLabel = new Label();
			missingAirportLabel.SetBinding(IsVisibleProperty, nameof(MyParkingsPageModel.MissingAirport));
			var airportLabel = new Label();
			airportLabel.SetBinding(Label.TextProperty, nameof(MyParkingsPageModel.SelectedAirportName));
			airportLabel.SetBinding(AutomationProperties.NameProperty, nameof(MyParkingsPageModel.SelectAirportAutomationText));
			var airportTap = new TapGestureRecognizer();
			airportTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(MyParkingsPageModel.AirportSelectCommand));
			airportLabel.GestureRecognizers.Add(airportTap);
			airportLayout.Children.Add(missingAirportLabel);
			airportLayout.Children.Add(airportLabel);

			var findParkingButton = new Button();
			findParkingButton.SetBinding(IsEnabledProperty, nameof(MyParkingsPageModel.CanFindParking));
			findParkingButton.SetBinding(Button.TextProperty, nameof(MyParkingsPageModel.FindParkingBtnTitle));
			findParkingButton.SetBinding(Button.CommandProperty, nameof(MyParkingsPageModel.FindBookingCommand));

			findParkingLayout.Children.Add(emailLayout);
			findParkingLayout.Children.Add(referenceLayout);
			findParkingLayout.Children.Add(airportLayout);
			findParkingLayout.Children.Add(findParkingButton);

			var emptyView = new StackLayout();
			emptyView.Children.Add(emptyHeaderLabel);
			emptyView.Children.Add(emptyUnderline);
			emptyView.Children.Add(emptyMessageLabel);
			emptyView.Children.Add(emptyActivityIndicator);
			emptyView.Children.Add(findParkingLayout);

			var bookingsList = new CollectionView { EmptyView = emptyView };
			bookingsList.SetBinding(ItemsView.ItemsSourceProperty, nameof(MyParkingsPageModel.ParkingBookingsList));

			var refreshView = new RefreshView { Content = bookingsList };
			refreshView.SetBinding(RefreshView.IsRefreshingProperty, nameof(MyParkingsPageModel.IsRefreshing));
			refreshView.SetBinding(RefreshView.CommandProperty, nameof(MyParkingsPageModel.RefreshCommand));

			var iosActivityIndicator = new ActivityIndicator
			{
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Start
			};
			iosActivityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, nameof(MyParkingsPageModel.IsiOSRefreshing));
			iosActivityIndicator.SetBinding(IsVisibleProperty, nameof(MyParkingsPageModel.IsiOSRefreshing));

			var mainLayout = new StackLayout();
			mainLayout.Children.Add(errorLabel);
			mainLayout.Children.Add(countLabel);
			mainLayout.Children.Add(refreshView);

			var rootGrid = new Grid();
			rootGrid.Children.Add(mainLayout);
			rootGrid.Children.Add(iosActivityIndicator);

			Content = rootGrid;
		}
	}
}
