/*
 * Chooses the cell template for each flight tile by reading the tile model's TemplateType and
 * returning the matching settable template. The split layout is built in and also serves as the
 * fallback for any other enum value.
 */
using BrivoTix.Enums;
using BrivoTix.PageModels;
using BrivoTix.ViewCells;
using Xamarin.Forms;

namespace BrivoTix.DataTemplateSelectors
{
    public class FlightTileDataTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Unlike the settable properties, split cells are fixed to SplitViewCell and cannot be
        /// swapped from outside.
        /// </summary>
        private readonly DataTemplate SplitTemplate = new DataTemplate(typeof(SplitViewCell));
        public DataTemplate FlightImageTemplate { get; set; }
        public DataTemplate SecurityTemplate { get; set; }
        public DataTemplate UntilDepartureTemplate { get; set; }
        public DataTemplate CheckInTemplate { get; set; }
        public DataTemplate BaggageBeltTemplate { get; set; }
        public DataTemplate UntilArrivalTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // The cast means item must be a FlightTileModel; null or any other type throws instead
            // of falling back.
            FlightTileTemplate templateType = ((FlightTileModel)item).TemplateType;

            // A template property that was never assigned yields null for its tiles.
            return templateType switch
            {
                FlightTileTemplate.FlightImage => FlightImageTemplate,
                FlightTileTemplate.Split => SplitTemplate,
                FlightTileTemplate.Security => SecurityTemplate,
                FlightTileTemplate.UntilDeparture => UntilDepartureTemplate,
                FlightTileTemplate.BaggageBelt => BaggageBeltTemplate,
                FlightTileTemplate.UntilArrival => UntilArrivalTemplate,
                FlightTileTemplate.CheckIn => CheckInTemplate,
                _ => SplitTemplate
            };
        }
    }
}
