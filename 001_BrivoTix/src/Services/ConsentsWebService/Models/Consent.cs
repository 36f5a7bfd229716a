using System.Collections.Generic;

namespace BrivoTix.Services.ConsentsWebService.Models
{
    /// <summary>One consent the user gives or withdraws.</summary>
    public class Consent
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public string ShortDescription { get; set; }
        public string LongDescription { get; set; }
        public string LinkText { get; set; }
        public string LinkUrl { get; set; }
        public bool HasConsented { get; set; }
    }

    /// <summary>The consents under one heading.</summary>
    public class ConsentsGrouped
    {
        public string Title { get; set; }
        public List<Consent> Consents { get; set; }
    }
}
