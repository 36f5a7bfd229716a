namespace BrivoTix.Helpers
{
    public static class Styles
    {
        public static class GoogleMapsStyle
        {
            /// <summary>
            /// Map style of the trip map: points of interest hidden, transit lines and stations shown.
            /// </summary>
            public const string TrafficStyle =
                "[{\"featureType\":\"poi\",\"stylers\":[{\"visibility\":\"off\"}]}," +
                "{\"featureType\":\"transit.line\",\"stylers\":[{\"visibility\":\"on\"}]}," +
                "{\"featureType\":\"transit.station\",\"stylers\":[{\"visibility\":\"on\"}]}]";
        }
    }
}
