/*
 * Defines the app's fixed colours as static read-only Xamarin.Forms colours parsed from hex
 * strings, plus a helper that turns a colour back into hex. ColorToHex rounds each channel to a
 * byte and drops the alpha pair when the colour is fully opaque.
 */
using Xamarin.Forms;

namespace BrivoTix
{
    /// <summary>
    /// The app's palette, used from code and from XAML through x:Static.
    /// </summary>
    public static class AlrevelColors
    {
        public static readonly Color active = Color.FromHex("#2E9E4F");
        public static readonly Color alrevel_black = Color.FromHex("#1A1A1A");
        public static readonly Color alrevel_blackTwo = Color.FromHex("#333333");
        public static readonly Color alrevel_fiolett = Color.FromHex("#5B2D86");
        public static readonly Color alrevel_lyseGra = Color.FromHex("#D5D7DE");
        public static readonly Color alrevel_lysereGra = Color.FromHex("#F2F3F5");
        public static readonly Color alrevel_mellomGra = Color.FromHex("#6E7177");
        public static readonly Color alrevel_menuBackgroundColor = Color.FromHex("#FFFFFF");
        public static readonly Color alrevel_varselGul = Color.FromHex("#FFC629");
        public static readonly Color alrevel_varselRod = Color.FromHex("#D0021B");
        public static readonly Color alrevel_white = Color.FromHex("#FFFFFF");
        /// <summary>Background of the enlarged touch area around small buttons.</summary>
        public static readonly Color hitbox = Color.Transparent;

        /// <summary>
        /// Route line colours, one per kind of travel. The walk line uses the same hex as
        /// alrevel_mellomGra, and the airplane line uses the same hex as alrevel_fiolett.
        /// </summary>
        public static readonly Color Alrevel_googleMapPolylineAirplane = Color.FromHex("#5B2D86");
        public static readonly Color Alrevel_googleMapPolylineBus = Color.FromHex("#E60000");
        public static readonly Color Alrevel_googleMapPolylineSubway = Color.FromHex("#EC700C");
        public static readonly Color Alrevel_googleMapPolylineTrain = Color.FromHex("#003087");
        public static readonly Color Alrevel_googleMapPolylineTram = Color.FromHex("#0B91EF");
        public static readonly Color Alrevel_googleMapPolylineWalk = Color.FromHex("#6E7177");
        public static readonly Color Alrevel_googleMapPolylineWater = Color.FromHex("#0A7D8C");

        /// <summary>
        /// "#RRGGBB" for an opaque colour, "#AARRGGBB" otherwise.
        /// </summary>
        public static string ColorToHex(Color color)
        {
            // Channels are doubles from 0 to 1. For 0.5, the product is 127.5, which Math.Round
            // rounds to the even 128, written as 80.
            int part(double c) => (int)System.Math.Round(c * 255);
            var rgb = $"{part(color.R):X2}{part(color.G):X2}{part(color.B):X2}";
            // An alpha of 255 gives six digits, so alrevel_fiolett comes back as #5B2D86. A lower
            // alpha puts its pair first, so alpha 0.5 with the same colour gives #805B2D86.
            return part(color.A) == 255 ? "#" + rgb : $"#{part(color.A):X2}{rgb}";
        }
    }
}
