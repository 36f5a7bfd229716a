/*
 * A tappable profile-menu row built in code as a four-column grid: an auto-width icon, a
 * star-width name, an auto-width notification dot and an auto-width chevron. Each bindable
 * property reaches its child view through a binding whose source is the row itself, so setting a
 * property on the row updates the view without any binding context. The IsExternalNavigation
 * change callback re-runs ShowChevron, and the AutomationName callback copies its text into the
 * row's accessible name. Two hairlines span all four columns and are pinned to the top and bottom
 * edges of the single grid row; the top one shows only for the first item.
 */
using System.Windows.Input;
using BrivoTix.Controls;
using Xamarin.Forms;

namespace BrivoTix
{
    /// <summary>
    /// One row of the profile menu: an optional Icon, the NavigationName, a dot while
    /// HasNotification, and a chevron (an arrow out of the app when IsExternalNavigation). A tap
    /// runs NavigationCommand. The first row of a group also draws a line above itself.
    /// </summary>
    public class ProfileNavigationItem : Grid
    {
        public static readonly BindableProperty IsFirstItemProperty = BindableProperty.Create(nameof(IsFirstItem), typeof(bool), typeof(ProfileNavigationItem), false);
        /// <summary>
        /// A change re-runs ShowChevron, which rotates the one chevron image instead of swapping in
        /// another. The constructor also calls ShowChevron once, so the default false state is
        /// drawn before any change.
        /// </summary>
        public static readonly BindableProperty IsExternalNavigationProperty =
            BindableProperty.Create(nameof(IsExternalNavigation), typeof(bool), typeof(ProfileNavigationItem), false, propertyChanged: (b, o, n) => ((ProfileNavigationItem)b).ShowChevron());
        public static readonly BindableProperty HasNotificationProperty = BindableProperty.Create(nameof(HasNotification), typeof(bool), typeof(ProfileNavigationItem), false);
        public static readonly BindableProperty NavigationNameProperty = BindableProperty.Create(nameof(NavigationName), typeof(string), typeof(ProfileNavigationItem));
        /// <summary>
        /// The callback writes the value straight into the row's AutomationProperties.Name, so
        /// screen readers announce this text. The name label is taken out of the accessible tree so
        /// the row is not read twice.
        /// </summary>
        public static readonly BindableProperty AutomationNameProperty =
            BindableProperty.Create(nameof(AutomationName), typeof(string), typeof(ProfileNavigationItem), propertyChanged: (b, o, n) => AutomationProperties.SetName(b, (string)n));
        public static readonly BindableProperty NavigationCommandProperty = BindableProperty.Create(nameof(NavigationCommand), typeof(ICommand), typeof(ProfileNavigationItem));
        public static readonly BindableProperty IconProperty = BindableProperty.Create(nameof(Icon), typeof(string), typeof(ProfileNavigationItem));

        /// <summary>
        /// Kept as a field, not a local, because ShowChevron must reach it after construction.
        /// </summary>
        private readonly NoAutomationImage chevron = new NoAutomationImage { WidthRequest = 12, HorizontalOptions = LayoutOptions.End, VerticalOptions = LayoutOptions.Center };

        public ProfileNavigationItem()
        {
            BackgroundColor = AlrevelColors.alrevel_white;
            Padding = new Thickness(20, 0);
            ColumnSpacing = 12;
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            AutomationProperties.SetIsInAccessibleTree(this, true);

            // The margin of -20 cancels the row's 20-unit side padding, so the line runs from edge
            // to edge.
            var topLine = new BoxView { HeightRequest = 1, Color = AlrevelColors.alrevel_lyseGra, VerticalOptions = LayoutOptions.Start, Margin = new Thickness(-20, 0) };
            topLine.SetBinding(IsVisibleProperty, new Binding(nameof(IsFirstItem), source: this));
            var bottomLine = new BoxView { HeightRequest = 1, Color = AlrevelColors.alrevel_lyseGra, VerticalOptions = LayoutOptions.End, Margin = new Thickness(-20, 0) };

            var icon = new NoAutomationImage { WidthRequest = 25, VerticalOptions = LayoutOptions.Center };
            icon.SetBinding(Image.SourceProperty, new Binding(nameof(Icon), source: this));
            // The icon column is Auto width, so hiding the image when Icon is null or empty
            // collapses that column.
            icon.SetBinding(IsVisibleProperty, new Binding(nameof(Icon), source: this, converter: new HasIconConverter()));
            var name = new ContentLabel { VerticalTextAlignment = TextAlignment.Center };
            name.SetBinding(Label.TextProperty, new Binding(nameof(NavigationName), source: this));
            AutomationProperties.SetIsInAccessibleTree(name, false);
            var dot = new CircleLayout { Radius = 5, BackgroundColor = AlrevelColors.alrevel_fiolett, VerticalOptions = LayoutOptions.Center };
            dot.SetBinding(IsVisibleProperty, new Binding(nameof(HasNotification), source: this));

            Children.Add(icon, 0, 0);
            Children.Add(name, 1, 0);
            Children.Add(dot, 2, 0);
            Children.Add(chevron, 3, 0);
            // Left 0 to right 4 (exclusive) and top 0 to bottom 1, so both lines cover the whole
            // row over the other children. Their VerticalOptions of Start and End pin them to the
            // top and bottom.
            Children.Add(topLine, 0, 4, 0, 1);
            Children.Add(bottomLine, 0, 4, 0, 1);
            ShowChevron();

            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) =>
            {
                // Both the null check and CanExecute guard the call, so a tap with no command or a
                // disabled one does nothing. Null is passed as the parameter both times.
                if (NavigationCommand?.CanExecute(null) == true)
                    NavigationCommand.Execute(null);
            };
            GestureRecognizers.Add(tap);
        }

        public bool IsFirstItem { get => (bool)GetValue(IsFirstItemProperty); set => SetValue(IsFirstItemProperty, value); }
        public bool IsExternalNavigation { get => (bool)GetValue(IsExternalNavigationProperty); set => SetValue(IsExternalNavigationProperty, value); }
        public bool HasNotification { get => (bool)GetValue(HasNotificationProperty); set => SetValue(HasNotificationProperty, value); }
        public string NavigationName { get => (string)GetValue(NavigationNameProperty); set => SetValue(NavigationNameProperty, value); }
        public string AutomationName { get => (string)GetValue(AutomationNameProperty); set => SetValue(AutomationNameProperty, value); }
        public ICommand NavigationCommand { get => (ICommand)GetValue(NavigationCommandProperty); set => SetValue(NavigationCommandProperty, value); }
        public string Icon { get => (string)GetValue(IconProperty); set => SetValue(IconProperty, value); }

        // The external arrow is the chevron turned up to the right.
        private void ShowChevron()
        {
            chevron.Source = "Chevron_black.png";
            chevron.Rotation = IsExternalNavigation ? -45 : 0;
        }

        private class HasIconConverter : IValueConverter
        {
            /// <summary>
            /// True only for a non-empty string; a non-string value counts as no icon. ConvertBack
            /// throws, because this binding only feeds IsVisible one way.
            /// </summary>
            public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) => !string.IsNullOrEmpty(value as string);

            public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) => throw new System.NotSupportedException();
        }
    }
}
