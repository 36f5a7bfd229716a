/*
 * Turns a Grid into a circle by sizing it to twice Radius and clipping it to an ellipse. The
 * constructor adds two overlays: an ellipse that draws the border and a box that flashes a pressed
 * colour. Shape recomputes the size, the clip and the border whenever any of the three shape
 * properties changes. The constructor also watches the gesture-recognizer collection, so that each
 * tap recognizer added later triggers ShowPressed.
 */
using System.Collections.Specialized;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;

namespace BrivoTix.Controls
{
    /// <summary>
    /// A round Grid of the given Radius, used for status dots and round icon buttons. It can draw
    /// a border (BorderColor, BorderThickness), and a tap on it briefly shows
    /// BackgroundColorPressed.
    /// </summary>
    public class CircleLayout : Grid
    {
        public static readonly BindableProperty RadiusProperty =
            BindableProperty.Create(nameof(Radius), typeof(double), typeof(CircleLayout), 0d, propertyChanged: (b, o, n) => ((CircleLayout)b).Shape());

        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(CircleLayout), Color.Transparent, propertyChanged: (b, o, n) => ((CircleLayout)b).Shape());

        public static readonly BindableProperty BorderThicknessProperty =
            BindableProperty.Create(nameof(BorderThickness), typeof(double), typeof(CircleLayout), 0d, propertyChanged: (b, o, n) => ((CircleLayout)b).Shape());

        public static readonly BindableProperty BackgroundColorPressedProperty =
            BindableProperty.Create(nameof(BackgroundColorPressed), typeof(Color), typeof(CircleLayout), Color.Transparent);

        /// <summary>
        /// Both overlays are input-transparent, so they do not receive taps themselves.
        /// </summary>
        private readonly BoxView pressed = new BoxView { IsVisible = false, InputTransparent = true };
        private readonly Ellipse border = new Ellipse { IsVisible = false, InputTransparent = true };

        public CircleLayout()
        {
            Padding = 0;
            // The overlays are added first, so children added later are drawn above them.
            Children.Add(pressed);
            Children.Add(border);
            ((INotifyCollectionChanged)GestureRecognizers).CollectionChanged += (s, e) =>
            {
                // NewItems is null when nothing was added, such as on a reset, hence the empty
                // fallback.
                foreach (var tap in e.NewItems ?? new object[0])
                    if (tap is TapGestureRecognizer t) t.Tapped += (ts, te) => ShowPressed();
            };
        }

        public double Radius { get => (double)GetValue(RadiusProperty); set => SetValue(RadiusProperty, value); }
        public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
        public double BorderThickness { get => (double)GetValue(BorderThicknessProperty); set => SetValue(BorderThicknessProperty, value); }
        public Color BackgroundColorPressed { get => (Color)GetValue(BackgroundColorPressedProperty); set => SetValue(BackgroundColorPressedProperty, value); }

        private void Shape()
        {
            // Example: Radius 20 gives a 40 by 40 layout clipped by an ellipse centred at (20,
            // 20). Radius 0 removes the clip.
            var diameter = Radius * 2;
            WidthRequest = HeightRequest = diameter;
            Clip = diameter > 0 ? new EllipseGeometry(new Point(Radius, Radius), Radius, Radius) : null;
            border.Stroke = new SolidColorBrush(BorderColor);
            border.StrokeThickness = BorderThickness;
            // The border shows only with a positive thickness and a non-transparent colour.
            border.IsVisible = BorderThickness > 0 && BorderColor != Color.Transparent;
        }

        private void ShowPressed()
        {
            // Transparent means no pressed colour, so a tap shows nothing.
            if (BackgroundColorPressed == Color.Transparent) return;

            pressed.Color = BackgroundColorPressed;
            pressed.IsVisible = true;
            // The callback returns the assigned value false, so the timer fires once and hides the
            // box after 150 ms.
            Device.StartTimer(System.TimeSpan.FromMilliseconds(150), () => pressed.IsVisible = false);
        }
    }
}
