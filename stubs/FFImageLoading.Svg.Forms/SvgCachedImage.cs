// Stand-in for FFImageLoading.Svg.Forms.SvgCachedImage: an SVG image view. Here it is a plain Forms
// Image that keeps its Source (a binding, a file name or a resource:// address); nothing is drawn.
using Xamarin.Forms;

namespace FFImageLoading.Svg.Forms
{
    public class SvgCachedImage : Image
    {
    }
}
