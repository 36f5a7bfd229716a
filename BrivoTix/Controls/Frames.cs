using Xamarin.Forms;

namespace BrivoTix.Controls
{
    /// <summary>
    /// A flat box with a thin border, such as the date and discount fields of the parking search.
    /// </summary>
    public class BorderedFrame : Frame
    {
        public BorderedFrame()
        {
            HasShadow = false;
            CornerRadius = 0;
            BorderColor = AlrevelColors.alrevel_lyseGra;
            BackgroundColor = AlrevelColors.alrevel_white;
        }
    }

    /// <summary>
    /// A card that lifts off the page by Elevation; with no elevation it lies flat.
    /// </summary>
    public class MaterialFrame : Frame
    {
        public static readonly BindableProperty ElevationProperty =
            BindableProperty.Create(nameof(Elevation), typeof(float), typeof(MaterialFrame), 0f, propertyChanged: (b, o, n) => ((MaterialFrame)b).HasShadow = (float)n > 0);

        public MaterialFrame()
        {
            HasShadow = false;
            CornerRadius = 4;
        }

        public float Elevation { get => (float)GetValue(ElevationProperty); set => SetValue(ElevationProperty, value); }
    }
}
