/*
 * Holds the image source, header and body text of one walkthrough step.
 */
namespace BrivoTix.PageModels
{
    public class WalkthroughStep
    {
        public string ImageSrc { get; set; }

        public string Header { get; set; }

        public string Text { get; set; }
    }
}
