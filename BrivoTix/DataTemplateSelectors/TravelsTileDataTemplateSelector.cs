using BrivoTix.PageModels;
using Xamarin.Forms;

namespace BrivoTix.DataTemplateSelectors
{
    /// <summary>
    /// Anything that is not a FlightTravelCardViewModel, null included, gets the CydeRa trip card.
    /// </summary>
    public class TravelsTileDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate CydeRaTemplate { get; set; }
        public DataTemplate FlightTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            return item switch
            {
                FlightTravelCardViewModel _ => FlightTemplate,
                _ => CydeRaTemplate
            };
        }
    }
}
