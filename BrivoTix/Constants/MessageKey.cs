/*
 * Holds one message key whose string value is its own name.
 */
namespace BrivoTix.Constants
{
    public static class MessageKey
    {
        public const string ProfileTabChangeIcon = nameof(ProfileTabChangeIcon);
    }
}
