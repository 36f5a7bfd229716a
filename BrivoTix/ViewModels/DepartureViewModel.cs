namespace BrivoTix.ViewModels
{
    /// <summary>
    /// One departure from a public transport stop: the line's code and colours, where it goes, who
    /// runs it and when it leaves.
    /// </summary>
    public class DepartureViewModel
    {
        public string PublicCode { get; set; }

        /// <summary>
        /// "#RRGGBB" (or "#AARRGGBB").
        /// </summary>
        public string PublicCodeBackColour { get; set; }

        public string PublicCodeTextColour { get; set; }

        public string FrontText { get; set; }

        public string ContractorName { get; set; }

        public string DepartureTime { get; set; }

        public string IconName { get; set; }
    }
}
