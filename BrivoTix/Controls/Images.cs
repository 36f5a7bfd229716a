using Xamarin.Forms;

namespace BrivoTix.Controls
{
    /// <summary>
    /// A decorative image: screen readers skip it unless a caller puts it back in the tree.
    /// </summary>
    public class NoAutomationImage : Image
    {
        public NoAutomationImage()
        {
            AutomationProperties.SetIsInAccessibleTree(this, false);
        }
    }

    /// <summary>
    /// An icon drawn in one colour (Color, transparent = the image's own colours) that can flag
    /// an error (HasError; pages watch it to show or hide the icon).
    /// </summary>
    public class ExtImage : NoAutomationImage
    {
        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create(nameof(Color), typeof(Color), typeof(ExtImage), Color.Transparent);

        public static readonly BindableProperty HasErrorProperty =
            BindableProperty.Create(nameof(HasError), typeof(bool), typeof(ExtImage), false);

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        public bool HasError
        {
            get => (bool)GetValue(HasErrorProperty);
            set => SetValue(HasErrorProperty, value);
        }
    }

    /// <summary>
    /// An image in a list row whose source is usually a web address; Forms keeps downloaded
    /// images in its cache.
    /// </summary>
    public class CachedListImage : NoAutomationImage
    {
        public CachedListImage()
        {
            Aspect = Aspect.AspectFill;
        }
    }
}
