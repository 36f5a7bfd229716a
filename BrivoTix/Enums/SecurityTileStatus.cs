/*
 * Two states of a security tile: with security info to show, or without.
 */
namespace BrivoTix.Enums
{
    public enum SecurityTileStatus
    {
        HAS_SECURITY_INFO,
        HAS_NO_SECURITY_INFO
    }
}
