/*
 * A Grid-based flight card that exposes three one-way bindable layout settings. When its binding
 * context becomes a FlightTravelCardViewModel, it builds one comma-separated accessibility name
 * from that model's fields.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrivoTix.Constants;
using BrivoTix.Resources;
namespace BrivoTix.Views
{
    public partial class TravelCard : Grid
    {

        /// <summary>
        /// Defaults to 10; the margin below defaults to a uniform 15, and the read-more column
        /// defaults to 15.
        /// </summary>
        public static readonly BindableProperty ElevationProperty = BindableProperty.Create("Elevation", typeof(float), typeof(TravelCard), (float)(10), BindingMode.OneWay, null, null, null, null, null);
        public static readonly BindableProperty CardMarginProperty = BindableProperty.Create("CardMargin", typeof(Thickness), typeof(TravelCard), new Thickness(15), BindingMode.OneWay, null, null, null, null, null);
        public static readonly BindableProperty ReadMoreColumnProperty = BindableProperty.Create("ReadMoreColumn", typeof(double), typeof(TravelCard), (double)(15), BindingMode.OneWay, null, null, null, null, null);

        public TravelCard()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Any other context type leaves the accessibility settings from an earlier flight
            // context in place.
            if (BindingContext is FlightTravelCardViewModel card)
            {
                // If IsTravel is true, the departures prefix is used; otherwise the arrivals
                // prefix is used.
                var departingOrArrival = card.IsTravel ? Strings.SearchPage_DeparturesFrom : Strings.SearchPage_ArrivalsTo;
                // Fields are joined by commas, except the two airports, which run together with no
                // separator. The status date and its trailing comma appear only when IsNewTime is
                // true.
                var accesibiliyText = $"{departingOrArrival},{card.Status.FormattedDepartureAirport}{card.Status.ArrivalAirport}," +
                    $"{card.FlightName},{card.SecondFlightName},{card.Date},{card.Time},{card.DepartureArrivalStatus}," +
                    (card.IsNewTime ? card.StatusDate + "," : "") +
                    $"{card.GateBelt},{card.GateBeltStatus}";
                // Exposes the card as a single accessible element that carries the composed name.
                AutomationProperties.SetIsInAccessibleTree(this, true);
                AutomationProperties.SetName(this, accesibiliyText);
            }
        }


        public float Elevation
        {
            get
            {
                return (float)(GetValue(ElevationProperty));
            }
            set
            {
                // Equal values return early, so neither SetValue nor the extra notification runs;
                // the other two setters do the same.
                if (Elevation == value)
                    return;
                SetValue(ElevationProperty, value);
                // Raises the change notification explicitly after the value is stored.
                OnPropertyChanged("Elevation");
            }
        }

        public Thickness CardMargin
        {
            get
            {
                return (Thickness)(GetValue(CardMarginProperty));
            }
            set
            {
                if (CardMargin == value)
                    return;
                SetValue(CardMarginProperty, value);
                OnPropertyChanged("CardMargin");
            }
        }

        public double ReadMoreColumn
        {
            get
            {
                return (double)(GetValue(ReadMoreColumnProperty));
            }
            set
            {
                if (ReadMoreColumn == value)
                    return;
                SetValue(ReadMoreColumnProperty, value);
                OnPropertyChanged("ReadMoreColumn");
            }
        }
    }
}
