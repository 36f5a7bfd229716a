using System;

namespace BrivoTix
{
    /// <summary>A disruption message for an airport.</summary>
    public class StatusMessage
    {
        public StatusMessageItem Item { get; set; }
        public string AirportName { get; set; }

        /// <summary>The whole message as one text for screen readers.</summary>
        public string StatusMessageFullAccessibilityDescription =>
            $"{Item?.Title}. {Item?.PublishDateTime:dd. MMM HH:mm}. {AirportName}. {Item?.Description}. {Item?.LinkText}";
    }

    public class StatusMessageItem
    {
        public string Title { get; set; }
        public string Description { get; set; }
        public string LinkText { get; set; }
        public string LinkUrl { get; set; }
        public DateTime PublishDateTime { get; set; }
    }
}
