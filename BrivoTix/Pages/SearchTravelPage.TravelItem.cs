/*
 * Builds the view for one travel row: a white three-column grid whose labels get their text,
 * colours and visibility from bindings on whatever binding context the row is given. The time
 * appears in two labels at the same cell, and IsTimeAdjusted decides which is visible. The second
 * label's visibility passes through the converter keyed "not", which FindResource looks up in the
 * page's resources and then in the application's.
 */
using BrivoTix.Constants;
using BrivoTix.Controls;
using Xamarin.Forms;

namespace BrivoTix.Pages
{
	public partial class SearchTravelPage : BaseContentPage
	{
		private View CreateTravelItemView()
		{
			// After the 8-unit side padding, a 300-unit-wide row leaves 284 units, which the
			// 9:13:8 star columns split into about 85, 123 and 76. Row 0 takes the remaining
			// height, row 1 sizes to its content, and row 2 is a fixed 6 units for the separator.
			var grid = new Grid
			{
				BackgroundColor = Color.White,
				Padding = new Thickness(8, 0, 8, 1),
				ColumnSpacing = 0,
				RowSpacing = 3,
				ColumnDefinitions =
				{
					new ColumnDefinition { Width = new GridLength(9, GridUnitType.Star) },
					new ColumnDefinition { Width = new GridLength(13, GridUnitType.Star) },
					new ColumnDefinition { Width = new GridLength(8, GridUnitType.Star) }
				},
				RowDefinitions =
				{
					new RowDefinition { Height = GridLength.Star },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = new GridLength(6) }
				}
			};
			// Puts the grid itself into the accessibility tree, with its help text bound to
			// FlightHelpText.
			AutomationProperties.SetIsInAccessibleTree(grid, true);
			grid.SetBinding(AutomationProperties.HelpTextProperty, "FlightHelpText");

			var originalTimeLabel = new MediumTitleLabel
			{
				Margin = new Thickness(0, 5, 0, 0),
				TextColor = AlrevelColors.alrevel_mellomGra,
				TextDecorations = TextDecorations.Strikethrough
			};
			originalTimeLabel.SetBinding(Label.TextProperty, "Time");
			// Both time labels have no row or column set, so they sit together in cell 0,0. This
			// gray struck-through copy shows only while IsTimeAdjusted is true.
			originalTimeLabel.SetBinding(VisualElement.IsVisibleProperty, "IsTimeAdjusted");
			grid.Children.Add(originalTimeLabel);

			var timeLabel = new MediumTitleLabel
			{
				Margin = new Thickness(0, 5, 0, 0),
				TextColor = AlrevelColors.alrevel_black,
				TextDecorations = TextDecorations.None
			};
			timeLabel.SetBinding(Label.TextProperty, "Time");
			timeLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsTimeAdjusted", converter: (IValueConverter)FindResource("not")));
			grid.Children.Add(timeLabel);

			var statusLayout = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				Spacing = 3
			};
			Grid.SetRow(statusLayout, 1);

			var statusDot = new Frame
			{
				HasShadow = false,
				Padding = new Thickness(0),
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				HeightRequest = 8,
				WidthRequest = 8,
				CornerRadius = 4
			};
			// The 8-by-8 frame with corner radius 4 draws a round dot. Its colour comes from the
			// nested path Status.FlightStatusColor, and it shows only when IsScheduleChanged is
			// true.
			statusDot.SetBinding(VisualElement.BackgroundColorProperty, "Status.FlightStatusColor");
			statusDot.SetBinding(VisualElement.IsVisibleProperty, "IsScheduleChanged");
			statusLayout.Children.Add(statusDot);

			var statusLabel = new ExtraSmallTitleLabel();
			statusLabel.SetBinding(Label.TextProperty, "ArrivalDepartureStatus");
			statusLayout.Children.Add(statusLabel);
			grid.Children.Add(statusLayout);

			var airportLabel = new MediumTitleLabel
			{
				Margin = new Thickness(0, 5, 0, 0),
				LineBreakMode = LineBreakMode.TailTruncation
			};
			Grid.SetColumn(airportLabel, 1);
			airportLabel.SetBinding(Label.TextProperty, "Airport");
			grid.Children.Add(airportLabel);

			var flightLabel = new ExtraSmallTitleLabel
			{
				LineBreakMode = LineBreakMode.TailTruncation
			};
			Grid.SetColumn(flightLabel, 1);
			Grid.SetRow(flightLabel, 1);
			flightLabel.SetBinding(Label.TextProperty, "FlightIdAirline");
			grid.Children.Add(flightLabel);

			var beltGateLabel = new ExtraSmallTitleLabel
			{
				HorizontalOptions = LayoutOptions.End
			};
			Grid.SetColumn(beltGateLabel, 2);
			Grid.SetRow(beltGateLabel, 1);
			beltGateLabel.SetBinding(Label.TextProperty, "BeltGateStatus");
			grid.Children.Add(beltGateLabel);

			// The -8 horizontal margin offsets the grid's 8-unit side padding, so the line reaches
			// both edges of the row.
			var separator = new BoxView
			{
				HeightRequest = 1,
				VerticalOptions = LayoutOptions.End,
				BackgroundColor = AlrevelColors.alrevel_lyseGra,
				Margin = new Thickness(-8, 0)
			};
			Grid.SetRow(separator, 2);
			Grid.SetColumnSpan(separator, 3);
			grid.Children.Add(separator);

			return grid;
		}

		private object FindResource(string key)
		{
			// Page resources are checked first, so a page-level entry overrides one with the same
			// key at application level. When Application.Current is null, the method returns null.
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;

			return Application.Current?.Resources[key];
		}
	}
}
