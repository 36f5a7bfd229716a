using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace BrivoTix.ViewModels
{
    /// <summary>
    /// One tip or offer card: picture, texts, content sections and a link. Rows for a missing
    /// picture or link take no room.
    /// </summary>
    public class TipsAndOfferViewModel
    {
        public string ImageSource { get; set; }

        public string Title { get; set; }

        public string Location { get; set; }

        public string Description { get; set; }

        public List<OfferContent> Content { get; set; }

        public string Url { get; set; }

        public string UrlLabel { get; set; }

        public GridLength ImageRowHeight => ImageSource.IsPresent() ? new GridLength(200) : new GridLength(0);

        public GridLength UrlButtonRowHeight => UrlLabel.IsPresent() && Url.IsPresent() ? GridLength.Auto : new GridLength(0);

        /// <summary>
        /// The card's texts read as one by a screen reader.
        /// </summary>
        public string VoiceOverCard => string.Join(", ", new[] { Title, Location, Description, UrlLabel }.Where(s => s.IsPresent()));
    }
}
