using Xamarin.Forms;

namespace BrivoTix.Controls
{
    /// <summary>
    /// The main call to action: white text on the app's purple.
    /// </summary>
    public class StandardButton : Button
    {
        public StandardButton()
        {
            BackgroundColor = AlrevelColors.alrevel_fiolett;
            TextColor = AlrevelColors.alrevel_white;
            BorderColor = AlrevelColors.alrevel_fiolett;
            BorderWidth = 1;
            CornerRadius = 20;
            FontSize = 14;
            FontAttributes = FontAttributes.Bold;
            Padding = new Thickness(20, 8);
        }
    }

    /// <summary>
    /// The secondary action: purple outline and text on a transparent background.
    /// </summary>
    public class TransparentButton : Button
    {
        public TransparentButton()
        {
            BackgroundColor = Color.Transparent;
            TextColor = AlrevelColors.alrevel_fiolett;
            BorderColor = AlrevelColors.alrevel_fiolett;
            BorderWidth = 1;
            CornerRadius = 20;
            FontSize = 14;
            FontAttributes = FontAttributes.Bold;
            Padding = new Thickness(20, 8);
        }
    }

    /// <summary>
    /// A square button for a single letter or symbol, such as the charger outlets A and B; it
    /// greys out while disabled.
    /// </summary>
    public class IconButton : Button
    {
        public IconButton()
        {
            BackgroundColor = AlrevelColors.alrevel_fiolett;
            TextColor = AlrevelColors.alrevel_white;
            CornerRadius = 4;
            FontSize = 22;
            FontAttributes = FontAttributes.Bold;
            HeightRequest = 60;
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == IsEnabledProperty.PropertyName)
                BackgroundColor = IsEnabled ? AlrevelColors.alrevel_fiolett : AlrevelColors.alrevel_lyseGra;
        }
    }

    /// <summary>
    /// One choice of a filter pair (departures/arrivals, price/distance): filled while
    /// selected, outlined otherwise.
    /// </summary>
    public class FilterButton : Button
    {
        public static readonly BindableProperty IsSelectedProperty =
            BindableProperty.Create(nameof(IsSelected), typeof(bool), typeof(FilterButton), false, propertyChanged: (b, o, n) => ((FilterButton)b).ApplySelection());

        public FilterButton()
        {
            BorderColor = AlrevelColors.alrevel_fiolett;
            BorderWidth = 1;
            CornerRadius = 17;
            FontSize = 14;
            HeightRequest = 35;
            Padding = new Thickness(15, 0);
            ApplySelection();
        }

        public bool IsSelected
        {
            get => (bool)GetValue(IsSelectedProperty);
            set => SetValue(IsSelectedProperty, value);
        }

        private void ApplySelection()
        {
            BackgroundColor = IsSelected ? AlrevelColors.alrevel_fiolett : AlrevelColors.alrevel_white;
            TextColor = IsSelected ? AlrevelColors.alrevel_white : AlrevelColors.alrevel_fiolett;
        }
    }
}
