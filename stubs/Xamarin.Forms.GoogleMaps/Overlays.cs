// Stand-in for the pins, lines, circles and icons of Xamarin.Forms.GoogleMaps: what a map holds,
// as plain data.
using System.Collections.Generic;

namespace Xamarin.Forms.GoogleMaps
{
    public enum PinType
    {
        Place
    }

    public class Pin
    {
        public PinType Type { get; set; }

        public string Label { get; set; }

        public string Address { get; set; }

        public Position Position { get; set; }

        public object Tag { get; set; }

        public BitmapDescriptor Icon { get; set; }
    }

    public class BitmapDescriptor
    {
        internal BitmapDescriptor(string bundleName) => BundleName = bundleName;

        /// <summary>The image file in the app's bundle.</summary>
        public string BundleName { get; }
    }

    public static class BitmapDescriptorFactory
    {
        public static BitmapDescriptor FromBundle(string bundleName) => new BitmapDescriptor(bundleName);
    }

    public class Polyline
    {
        public float StrokeWidth { get; set; }

        public Color StrokeColor { get; set; }

        public IList<Position> Positions { get; } = new List<Position>();
    }

    public class Circle
    {
        public float StrokeWidth { get; set; }

        public Color StrokeColor { get; set; }

        public Color FillColor { get; set; }

        public Position Center { get; set; }

        public Distance Radius { get; set; }
    }
}
