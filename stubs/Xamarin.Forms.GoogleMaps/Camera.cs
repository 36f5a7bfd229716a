// Stand-in for the camera types of Xamarin.Forms.GoogleMaps: a camera update is either a camera
// position or bounds to fit with a padding.
namespace Xamarin.Forms.GoogleMaps
{
    public class CameraPosition
    {
        public CameraPosition(Position target, double zoom, double bearing, double tilt)
        {
            Target = target;
            Zoom = zoom;
            Bearing = bearing;
            Tilt = tilt;
        }

        public Position Target { get; }

        public double Zoom { get; }

        public double Bearing { get; }

        public double Tilt { get; }
    }

    public class CameraUpdate
    {
        internal CameraUpdate(CameraPosition cameraPosition) => CameraPosition = cameraPosition;

        internal CameraUpdate(Bounds bounds, int padding)
        {
            Bounds = bounds;
            Padding = padding;
        }

        public CameraPosition CameraPosition { get; }

        public Bounds Bounds { get; }

        public int Padding { get; }
    }

    public static class CameraUpdateFactory
    {
        public static CameraUpdate NewCameraPosition(CameraPosition cameraPosition) => new CameraUpdate(cameraPosition);

        public static CameraUpdate NewBounds(Bounds bounds, int padding) => new CameraUpdate(bounds, padding);
    }
}
