/*
 * Shows a trip's legs on a Google map inside a Grid. When ItemsSource receives a list of legs, the
 * grid is rebuilt with a short, non-interactive map strip, a chevron icon, a date and time summary
 * and a duration label. The map gets start and stop pins, dotted circles for walking legs and
 * colored polylines for vehicle legs, and its camera starts centered on the trip's start. Tapping
 * the strip-sized map expands it and fits the route; tapping the band below it collapses the map
 * again. Every helper reads the shared legList and map fields, so they depend on
 * ItemSourcePropertyChanged having set both first.
 */
using System;
using BrivoTix.Controls;
using BrivoTix.Helpers;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using System.Collections.Generic;
using BrivoTix.Services.CydeRa;
using BrivoTix.ViewModels;
using Task = System.Threading.Tasks.Task;

namespace BrivoTix.Views
{
    public class TransportMapView : Grid
    {
        /// <summary>
        /// The map currently in the grid; it is replaced on every non-null ItemsSource change and
        /// is read by the pin, route, camera and expand/collapse code.
        /// </summary>
        Map map;

        /// <summary>
        /// The legs of the trip being shown, in travel order. All text, pin and route helpers index
        /// into it, using the first and last entries as the trip's ends.
        /// </summary>
        List<CydeRaTripBasicLegInfo> legList; 

        /// <summary>
        /// Bindable so the legs can be bound. A change in value, whether from a binding or from the
        /// property setter, reaches OnItemSourcePropertyChanged, which rebuilds the whole view.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable<object>), typeof(TransportMapView), null,
                BindingMode.OneWay, null, OnItemSourcePropertyChanged);
        public IEnumerable<object> ItemsSource
        {
            get { return (IEnumerable<object>)GetValue(ItemsSourceProperty); }
            set
            {
                // Skips the assignment when the same value is set again, so the layout is not
                // rebuilt and no extra change notification is raised.
                if (Equals(ItemsSource, value))
                    return;

                SetValue(ItemsSourceProperty, value);
                OnPropertyChanged(nameof(ItemsSource));
            }
        }

        /// <summary>
        /// Static callback required by BindableProperty.Create; it forwards the new value to the
        /// instance that owns the property.
        /// </summary>
        private static void OnItemSourcePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as TransportMapView).ItemSourcePropertyChanged(newValue);
        }

        void ItemSourcePropertyChanged(object newValue)
        {
            if (newValue == null)
                return;

            // Anything other than a List of CydeRaTripBasicLegInfo leaves legList null, and the
            // building steps below then dereference it.
            legList = newValue as List<CydeRaTripBasicLegInfo>;
            RowSpacing = 0;
            // Earlier children, rows and columns are removed on every non-null change before the
            // layout is rebuilt.
            Children.Clear();
            ColumnDefinitions.Clear();
            RowDefinitions.Clear();
            // Three columns: two flexible sides around a fixed 15-unit middle column, where the
            // chevron icon is placed.
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Absolute) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            // Rows are the auto-sized map row, a 23-unit chevron row and a 32-unit row for the
            // summary and duration labels.
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(23, GridUnitType.Absolute) });
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(32, GridUnitType.Absolute) });

            // The map must be child 0 and the chevron child 1, because HideCollapseButton and
            // ShowCollapseButton find the icon by Children[1]. Changing the order of these Add
            // calls breaks that lookup.
            map = GetMap();
            Children.Add(map);
            SetColumnSpan(map, 3);

            CreateCollapseMapIcon();

            var tripInfoLabel = GetTripDateSumaryLabel();
            // The summary spans all three columns of row 2, and the duration label is then placed
            // in column 2 of the same row, right-aligned, so the two share that row.
            Children.Add(tripInfoLabel, 0, 2);
            SetColumnSpan(tripInfoLabel, 3);

            Children.Add(GetTripDurationLabel(), 2, 2);

            // Added after the labels, so this transparent view covers rows 1 and 2 and receives
            // the taps there.
            CreateCollapseMapButton();
            
            HideCollapseButton();
        }

        /// <summary>
        /// Assigns the field before adding pins and drawing the route, because AddPins,
        /// DrawWalkCircles and DrawVehiclePolyline all write to the map field rather than to a
        /// local variable.
        /// </summary>
        private Map GetMap()
        {
            // 125 is the collapsed height. Map_MapClicked compares the rendered height with this
            // value to decide whether a tap should expand the map.
            map = new Map
            {
                HeightRequest = 125,
                WidthRequest = Width,
                IsTrafficEnabled = false,
                IsIndoorEnabled = false
            };
            map.UiSettings.ZoomControlsEnabled = false;
            map.MapType = MapType.Street;
            map.MapStyle = MapStyle.FromJson(Styles.GoogleMapsStyle.TrafficStyle);
            AddPins();
            map.UiSettings.ScrollGesturesEnabled = false;
            map.UiSettings.ZoomGesturesEnabled = false;
            map.MapClicked += Map_MapClicked;
            // Opens on a 0.1-mile radius around the first leg that has start coordinates. The
            // camera is only fitted to the whole route when the map is expanded.
            map.MoveToRegion(MapSpan.FromCenterAndRadius(GetStartLocation(), Distance.FromMiles(0.1)));

            DrawRoute();
            
            return map;
        }

        private void AddPins()
        {
            // The start pin's label and address come from the boarding leg, as chosen by
            // GetTripStartPlace and GetTripStartAuthority.
            var pinStart = new Pin
            {
                Type = PinType.Place,
                Label = GetTripStartPlace(),
                Address = GetTripStartAuthority(),
                Position = GetStartLocation(),
                Tag = "id_start",
                Icon = BitmapDescriptorFactory.FromBundle("Start.png")
            };
            var pinStop = new Pin
            {
                Type = PinType.Place,
                Label = GetTripEndPlace(),
                Address = GetTripEndAuthority(),
                Position = GetEndLocation(),
                Tag = "id_stop",
                Icon = BitmapDescriptorFactory.FromBundle(LanguageHelper.CurrentLanguage().Equals("en") ? "Stop.png" : "Stopp.png")
            };

            map.Pins.Add(pinStart);
            map.Pins.Add(pinStop);
        }

        /// <summary>
        /// Picks the place shown on the start pin. A single leg with ModeNotFeet gives an empty
        /// label. A first leg that has a Line and ModeNotFeet, or a lone walking leg, gives the
        /// first leg's FromPlace. Otherwise the second leg is used, so [walk, bus] shows where the
        /// bus leg starts.
        /// </summary>
        private string GetTripStartPlace()
        {
            if (!legList.Any())
                return string.Empty;

            if (legList.Count() == 1 && legList[0].ModeNotFeet)
                return string.Empty;

            if ((legList[0]?.Line != null && legList[0].ModeNotFeet) 
                || (legList.Count() == 1 && legList[0].ModeIsFeet))
                return legList[0].FromPlace;

            return legList[1]?.FromPlace ?? string.Empty;
        }

        /// <summary>
        /// Uses the same leg choice as GetTripStartPlace, but returns the authority name of that
        /// leg's Line. A lone walking leg has no authority, so it gives an empty string.
        /// </summary>
        private string GetTripStartAuthority()
        {
            if (!legList.Any())
                return string.Empty;

            if (legList.Count() == 1 && legList[0].ModeIsFeet)
                return string.Empty;

            if (legList[0]?.Line != null && legList[0].ModeNotFeet)
                return legList[0].Line.Authority?.Name ?? string.Empty;

            return legList[1]?.Line?.Authority?.Name ?? string.Empty;
        }

        /// <summary>
        /// When the last leg has a Line, the trip ends where that vehicle stops. Otherwise the last
        /// leg is taken as a walk, and the second-to-last leg's ToPlaceName is used; for [bus,
        /// walk] that is where the bus leg ends.
        /// </summary>
        private string GetTripEndPlace()
        {
            if (!legList.Any())
                return string.Empty;

            if (legList.Count() == 1 && legList[0].ModeIsFeet)
                return string.Empty;

            if (legList[legList.Count() - 1].Line != null)
                return legList[legList.Count() - 1]?.ToPlaceName ?? string.Empty;

            // Vehicle does not end at final coordinate -> walking
            return legList[legList.Count() - 2]?.ToPlaceName ?? string.Empty;
        }

        /// <summary>
        /// Mirrors GetTripEndPlace but returns the Line's authority name. A null Line or Authority
        /// is caught as a NullReferenceException, reported through AppCenterCrashReport, and turned
        /// into an empty string.
        /// </summary>
        private string GetTripEndAuthority()
        {
            try
            {
                if (legList != null)
                {
                    if (legList.Count() == 1 && legList[0].ModeIsFeet)
                        return string.Empty;

                    if (legList[legList.Count() - 1].Line != null)
                        return legList[legList.Count() - 1].Line.Authority.Name;

                    return legList[legList.Count() - 2].Line.Authority.Name;
                }
            }
            catch (NullReferenceException nex)
            {
                this.AppCenterCrashReport(nameof(GetTripEndAuthority), nex, new Dictionary<string, string> { { "Message", $"Error getting trip end authority, {nex.Message}" } });
            }
            return string.Empty;
        }

        /// <summary>
        /// Only a map at the collapsed 125 height reacts to taps. Once it is expanded, map taps are
        /// ignored and collapsing happens through the tapped band below it.
        /// </summary>
        private void Map_MapClicked(object sender, MapClickedEventArgs e)
        {
            if (!map.Height.Equals(125))
                return;
            // The expansion runs without being awaited, so the click handler returns at once.
            TaskEx.RunForget(ExpandMap());
        }

        async Task MoveGoogleMapCameraToStart()
        {
            // Zoom level 15 with no bearing or tilt, animated over 700 ms.
            await map.AnimateCamera(CameraUpdateFactory.NewCameraPosition(new CameraPosition(GetStartLocation(), 15, 0, 0)), TimeSpan.FromMilliseconds(700));
        }
        /// <summary>
        /// Builds south-west and north-east corners for each of the four relative positions of
        /// start and end, then animates to those bounds with 50 of padding. If the start and end
        /// share a latitude or a longitude, no branch matches and the camera does not move.
        /// </summary>
        async Task MoveGoogleMapCameraToCoverRoute()
        {
            if (GetStartLocation().Longitude < GetEndLocation().Longitude)
            {
                if (GetStartLocation().Latitude > GetEndLocation().Latitude)
                {
                    // Start is north-west of end: the south-west corner takes the end's latitude
                    // and the start's longitude.
                    var bottomLeft = new Position(GetEndLocation().Latitude, GetStartLocation().Longitude);
                    var topRight = new Position(GetStartLocation().Latitude, GetEndLocation().Longitude);
                    await map.AnimateCamera(CameraUpdateFactory.NewBounds(new Bounds(bottomLeft, topRight), 50), TimeSpan.FromSeconds(1));
                }
            }
            if (GetStartLocation().Longitude < GetEndLocation().Longitude)
            {
                if (GetStartLocation().Latitude < GetEndLocation().Latitude)
                {
                    await map.AnimateCamera(CameraUpdateFactory.NewBounds(new Bounds(GetStartLocation(), GetEndLocation()), 50), TimeSpan.FromSeconds(1));
                }
            }
            if (GetStartLocation().Longitude > GetEndLocation().Longitude)
            {
                if (GetStartLocation().Latitude < GetEndLocation().Latitude)
                {
                    // Start is south-east of end: the south-west corner takes the start's latitude
                    // and the end's longitude.
                    var bottomLeft = new Position(GetStartLocation().Latitude, GetEndLocation().Longitude);
                    var topRight = new Position(GetEndLocation().Latitude, GetStartLocation().Longitude);
                    await map.AnimateCamera(CameraUpdateFactory.NewBounds(new Bounds(bottomLeft, topRight), 50), TimeSpan.FromSeconds(1));
                }
            }
            if (GetStartLocation().Longitude > GetEndLocation().Longitude)
            {
                if (GetStartLocation().Latitude > GetEndLocation().Latitude)
                {
                    await map.AnimateCamera(CameraUpdateFactory.NewBounds(new Bounds(GetEndLocation(), GetStartLocation()), 50), TimeSpan.FromSeconds(1));
                }
            }
        }
        
        /// <summary>
        /// Uses the first leg whose FromPlaceCoords is set. If no leg has one, FirstOrDefault gives
        /// the default Position.
        /// </summary>
        Position GetStartLocation()
        {
            return legList.Where(l => l.FromPlaceCoords != null).Select(l => new Position(l.FromPlaceCoords.Latitude, l.FromPlaceCoords.Longitude)).FirstOrDefault();
        }

        /// <summary>
        /// Uses the last leg's ToPlaceCoords without a null check, so that leg must have
        /// destination coordinates.
        /// </summary>
        Position GetEndLocation()
        {
            return new Position(legList[legList.Count() - 1].ToPlaceCoords.Latitude, legList[legList.Count() -1 ].ToPlaceCoords.Longitude);
        }
       
        /// <summary>
        /// Walk circles are added first, then vehicle polylines; circles and polylines are kept in
        /// separate map collections.
        /// </summary>
        void DrawRoute()
        {
            DrawWalkCircles();
            DrawVehiclePolyline();
        }

        /// <summary>
        /// Each walking leg gets a dot at both ends plus evenly spaced dots between them. Legs that
        /// share an endpoint each add their own dot there.
        /// </summary>
        void DrawWalkCircles()
        {
            foreach (var leg in legList)
            {
                if (!leg.ModeIsFeet)
                    continue;
                var posFrom = new Position(leg.FromPlaceCoords.Latitude, leg.FromPlaceCoords.Longitude);
                var posTo = new Position(leg.ToPlaceCoords.Latitude, leg.ToPlaceCoords.Longitude);
                map.Circles.Add(DrawCircle(posFrom));
                map.Circles.Add(DrawCircle(posTo));
                DrawCirclesBetweenLocations(posFrom, posTo);
            }
        }

        /// <summary>
        /// Each non-walking leg becomes one polyline colored by its mode. It runs from
        /// FromPlaceCoords through each intermediate quay in list order to ToPlaceCoords. When
        /// IntermediateQuaysIsNull is true, the line is a straight two-point segment.
        /// </summary>
        void DrawVehiclePolyline()
        {
            foreach (var leg in legList)
            {
                if (leg.ModeIsFeet)
                    continue;

                var line = new Polyline
                {
                    StrokeWidth = 3f,
                    StrokeColor = GetTransportationColor(leg.Mode),
                };
                if (leg.IntermediateQuaysIsNull)
                {
                    line.Positions.Add(new Position(leg.FromPlaceCoords.Latitude, leg.FromPlaceCoords.Longitude));
                    line.Positions.Add(new Position(leg.ToPlaceCoords.Latitude, leg.ToPlaceCoords.Longitude));
                    map.Polylines.Add(line);
                }
                else
                {
                    line.Positions.Add(new Position(leg.FromPlaceCoords.Latitude, leg.FromPlaceCoords.Longitude));
                    foreach (var quay in leg.IntermediateQuays)
                    {
                        line.Positions.Add(new Position(quay.Latitude, quay.Longitude));
                    }
                    line.Positions.Add(new Position(leg.ToPlaceCoords.Latitude, leg.ToPlaceCoords.Longitude));
                    map.Polylines.Add(line);
                }
            }
        }

        /// <summary>
        /// Draws a 3-metre dot filled and stroked in the walk color, used for both walk endpoints
        /// and the dots in between.
        /// </summary>
        Circle DrawCircle(Position pos) => new Circle
        {
            StrokeWidth = 3f,
            StrokeColor = AlrevelColors.Alrevel_googleMapPolylineWalk,
            FillColor = AlrevelColors.Alrevel_googleMapPolylineWalk,
            Center = pos,
            Radius = Distance.FromKilometers(0.003)
        };

        /// <summary>
        /// Places dots along the straight line in latitude and longitude between the two positions,
        /// at fractions step, 2×step and so on of the way.
        /// </summary>
        void DrawCirclesBetweenLocations(Position startPos, Position endPos)
        {
            // Returns distance in miles
            var distance = GeoCodeCalc.CalcDistance(startPos.Latitude, startPos.Longitude, endPos.Latitude, endPos.Longitude);
            distance = distance * 1.609344 * 1000; // meter

            if (distance < 1)
                return;

            var skipDistance = (int)Math.Floor(distance / 6) / distance; // 6 is the number of circles between locations
            var tempStepSize = skipDistance;

            // Number of dots derived from the step. For 100 m it is Floor(1 / 0.16) = 6. Very
            // short walks can give a step of 0 when distance / 6 floors to 0 (1 to 6 m), and then
            // no intermediate dots are drawn.
            if (skipDistance <= 0)
                return;
            // For a 10 m walk, Floor(10 / 6) = 1, so the step is 0.1 and 10 dots are drawn, more
            // than the six a longer walk gets.
            int numberOfCirclesToDraw = (int)Math.Floor(1 / skipDistance);

            for (var i = 0; i < numberOfCirclesToDraw; i++)
            {
                // On the last dot, a fraction of 0.9 or more is rounded to 1, so the final dot
                // sits on the end point. With a 100 m walk the sixth fraction is 0.96, which
                // becomes 1.
                if (i == numberOfCirclesToDraw - 1 && skipDistance >= .9)
                {
                    skipDistance = 1;
                }
                var pos = new Position(startPos.Latitude + (endPos.Latitude - startPos.Latitude) * skipDistance, startPos.Longitude + (endPos.Longitude - startPos.Longitude) * skipDistance);
                map.Circles.Add(DrawCircle(pos));
                // Fractions build up by repeated addition of the original step, not by
                // multiplication.
                skipDistance += tempStepSize;
            }
        }
        
        /// <summary>
        /// Coach and Bus share the bus color. Any mode not listed, including walking, falls back to
        /// the walk color.
        /// </summary>
        Color GetTransportationColor(Mode transportationMode)
        {
            switch (transportationMode)
            {
                case Mode.Metro:
                    return AlrevelColors.Alrevel_googleMapPolylineSubway;
                case Mode.Coach:
                case Mode.Bus:
                    return AlrevelColors.Alrevel_googleMapPolylineBus;
                case Mode.Rail:
                    return AlrevelColors.Alrevel_googleMapPolylineTrain;
                case Mode.Tram:
                    return AlrevelColors.Alrevel_googleMapPolylineTram;
                case Mode.Water:
                    return AlrevelColors.Alrevel_googleMapPolylineWater;
                case Mode.Air:
                    return AlrevelColors.Alrevel_googleMapPolylineAirplane;
                default:
                    return AlrevelColors.Alrevel_googleMapPolylineWalk;
            }
        }

        /// <summary>
        /// A 10×10 up-chevron, centered in the middle column and aligned to the bottom of row 1,
        /// just under the map.
        /// </summary>
        private void CreateCollapseMapIcon()
        {
            var mapIconCollapse = new NoAutomationImage
            {
                Source = "Chevron_up_black.png",
                WidthRequest = 10,
                HeightRequest = 10,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.End
            };
            Children.Add(mapIconCollapse, 1, 1);
        }

        /// <summary>
        /// An invisible band over both lower rows that collapses the map when tapped. It stays
        /// tappable when the map is already collapsed, and CollapseMap then simply reapplies the
        /// collapsed state.
        /// </summary>
        private void CreateCollapseMapButton()
        {
            var collapseMapButton = new ContentView
            {
                BackgroundColor = Color.Transparent
            };
            Children.Add(collapseMapButton, 0, 1);
            SetColumnSpan(collapseMapButton, 3);
            SetRowSpan(collapseMapButton, 2);
            SetContentViewTapGesture(collapseMapButton);
        }

        private void SetContentViewTapGesture(ContentView collapseMapButton)
        {
            var tapCollapseMapRecognizer = new TapGestureRecognizer();
            tapCollapseMapRecognizer.Tapped += (s, e) =>
            {
                TaskEx.RunForget(CollapseMap());
            };
            collapseMapButton.GestureRecognizers.Add(tapCollapseMapRecognizer);
        }

        /// <summary>
        /// Returns the map to the 125 strip with all gestures and zoom controls off, matching the
        /// state GetMap creates. It then waits 100 ms before animating the camera back to the
        /// start.
        /// </summary>
        async Task CollapseMap()
        {
            HideCollapseButton();
            map.HeightRequest = 125;
            map.UiSettings.ZoomControlsEnabled = false;
            map.UiSettings.ScrollGesturesEnabled = false;
            map.UiSettings.ZoomGesturesEnabled = false;
            await Task.Delay(100);
            await MoveGoogleMapCameraToStart();
        }

        async Task ExpandMap()
        {
            // Takes the parent's current height minus 58. The parent must be a Grid, because the
            // cast result is used directly.
            map.HeightRequest = (Parent as Grid).Height - 58;
            // Shows the chevron only while expanded, then turns on scrolling, pinch zoom and zoom
            // controls before fitting the camera to the whole route.
            ShowCollapseButton();   
            map.UiSettings.ScrollGesturesEnabled = true;
            map.UiSettings.ZoomGesturesEnabled = true;
            map.UiSettings.ZoomControlsEnabled = true;
            await Task.Delay(100);
            await MoveGoogleMapCameraToCoverRoute();
        }

        private void HideCollapseButton()
        {
            (Children[1] as Image).IsVisible = false;
        }

        private void ShowCollapseButton()
        {
            (Children[1] as Image).IsVisible = true;
        }

        private ContentLabel GetTripDateSumaryLabel()
        {
            return new ContentLabel
            {
                Text = GetTripDateSumaryText(),
                Margin = new Thickness(17, 0, 0, 0),
                TextColor = AlrevelColors.alrevel_mellomGra
            };
        }

        /// <summary>
        /// Joins the first leg's humanized start date and start time with the last leg's end time,
        /// for example "&lt;date&gt; &lt;start&gt; - &lt;end&gt;".
        /// </summary>
        private string GetTripDateSumaryText()
        {
            return legList[0].StartDateHumanized + " " + legList[0].ExpectedStartTime + " - " + legList[legList.Count() - 1].ExpectedEndTime;
        }

        private ContentLabel GetTripDurationLabel()
        {
            return new ContentLabel
            {
                Text = GetTripDurationText(),
                HorizontalTextAlignment = TextAlignment.End,
                Margin = new Thickness(0, 0, 17, 0),
                TextColor = AlrevelColors.alrevel_mellomGra
            };
        }

        /// <summary>
        /// If DateHelper.GetTimeRange throws an OverflowException for these times, the duration
        /// label is left empty and no error is raised.
        /// </summary>
        string GetTripDurationText()
        {
            try
            {
                return DateHelper.GetTimeRange(legList[0].ExpectedStartTime, legList[legList.Count() - 1].ExpectedEndTime);
            }
            catch (OverflowException)
            {
                return string.Empty;
            }
        }
    }
}
