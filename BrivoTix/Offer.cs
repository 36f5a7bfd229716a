using System.Collections.Generic;

namespace BrivoTix
{
    /// <summary>A travel tip or offer from the tips API.</summary>
    public class Offer
    {
        public string Id { get; set; }
        public bool Published { get; set; }
        public List<OfferLabel> Labels { get; set; }
        public OfferCover Cover { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public OfferMeta Meta { get; set; }

        /// <summary>The body of the tip, paragraph by paragraph.</summary>
        public List<OfferContent> Content { get; set; }

        public OfferAction Action { get; set; }
    }

    public class OfferLabel
    {
        public TagType Type { get; set; }
    }

    public class OfferCover
    {
        public string Src { get; set; }
    }

    public class OfferMeta
    {
        public OfferLocation Location { get; set; }
    }

    public class OfferLocation
    {
        public string Label { get; set; }
    }

    public class OfferContent
    {
        public string Title { get; set; }
        public string Text { get; set; }
    }

    /// <summary>The link of a tip: where it leads and the text of its button.</summary>
    public class OfferAction
    {
        public string Href { get; set; }
        public string Label { get; set; }
    }
}
