// Stand-in for Xamarin.Forms.GoogleMaps.Map: a view that holds the pins, lines, circles, style,
// settings, region and camera position it was given. It draws nothing; a host may raise MapClicked
// through SendMapClicked.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Xamarin.Forms.GoogleMaps
{
    public class Map : View
    {
        public bool IsTrafficEnabled { get; set; }

        public bool IsIndoorEnabled { get; set; }

        public UiSettings UiSettings { get; } = new UiSettings();

        public MapType MapType { get; set; }

        public MapStyle MapStyle { get; set; }

        public IList<Pin> Pins { get; } = new ObservableCollection<Pin>();

        public IList<Polyline> Polylines { get; } = new ObservableCollection<Polyline>();

        public IList<Circle> Circles { get; } = new ObservableCollection<Circle>();

        /// <summary>The region shown, as last set by MoveToRegion or a camera move to bounds.</summary>
        public MapSpan VisibleRegion { get; private set; }

        /// <summary>The camera position last given to AnimateCamera, or the centre of the region.</summary>
        public CameraPosition CameraPosition { get; private set; }

        public event EventHandler<MapClickedEventArgs> MapClicked;

        /// <summary>
        /// This stub sets the region and camera at once from the span; in the library the visible
        /// region is reported back by the native map.
        /// </summary>
        public void MoveToRegion(MapSpan mapSpan)
        {
            VisibleRegion = mapSpan ?? throw new ArgumentNullException(nameof(mapSpan));
            CameraPosition = new CameraPosition(mapSpan.Center, CameraPosition?.Zoom ?? 0, 0, 0);
        }

        /// <summary>
        /// Returns Finished at once without animating; the real map waits for the camera move and
        /// may report Canceled.
        /// </summary>
        public Task<AnimationStatus> AnimateCamera(CameraUpdate cameraUpdate, TimeSpan? duration = null)
        {
            if (cameraUpdate.Bounds != null)
            {
                var b = cameraUpdate.Bounds;
                VisibleRegion = new MapSpan(b.Center, b.NorthEast.Latitude - b.SouthWest.Latitude, b.NorthEast.Longitude - b.SouthWest.Longitude);
                CameraPosition = new CameraPosition(b.Center, CameraPosition?.Zoom ?? 0, 0, 0);
            }
            else
            {
                CameraPosition = cameraUpdate.CameraPosition;
                VisibleRegion = new MapSpan(CameraPosition.Target, VisibleRegion?.LatitudeDegrees ?? 0, VisibleRegion?.LongitudeDegrees ?? 0);
            }
            return Task.FromResult(AnimationStatus.Finished);
        }

        public void SendMapClicked(Position point) => MapClicked?.Invoke(this, new MapClickedEventArgs(point));
    }

    public class UiSettings
    {
        public bool ZoomControlsEnabled { get; set; }

        public bool ScrollGesturesEnabled { get; set; }

        public bool ZoomGesturesEnabled { get; set; }
    }

    public enum MapType
    {
        Street
    }

    public enum AnimationStatus
    {
        Canceled,
        Finished
    }

    public class MapStyle
    {
        MapStyle(string json) => JsonStyle = json;

        public string JsonStyle { get; }

        public static MapStyle FromJson(string json) => new MapStyle(json);
    }

    public class MapClickedEventArgs : EventArgs
    {
        public MapClickedEventArgs(Position point) => Point = point;

        public Position Point { get; }
    }
}
