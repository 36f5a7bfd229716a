using System.Collections.Generic;

namespace BrivoTix.Services.AssistantService
{
    /// <summary>
    /// The special assistance service: what it offers, where to send the request by SMS, and the
    /// airports that have it.
    /// </summary>
    public class Assistant
    {
        public AssistantInfo Service { get; set; }
        public IEnumerable<AssistantAirport> Airport { get; set; }
    }

    /// <summary>
    /// Texts of the service. SmsNumber receives the requests; the confirmation texts are shown
    /// after a request was sent.
    /// </summary>
    public class AssistantInfo
    {
        public string Title { get; set; }
        public string Description { get; set; }
        public string SmsNumber { get; set; }
        public string ConfirmationTitle { get; set; }
        public string ConfirmationFirstParagraph { get; set; }
        public string ConfirmationSecondParagraph { get; set; }
    }

    public class AssistantAirport
    {
        public string Iata { get; set; }
        public string Name { get; set; }
    }
}
