/*
 * Payload for an opened link, holding its URL and a static "link" key.
 */
namespace BrivoTix.Events
{
    public class LinkNavigationEvent
    {
        public static string LINK_OPENED = "link";
         
        public string LinkUrl { get; set; }
    }
}
