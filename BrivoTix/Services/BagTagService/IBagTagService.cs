namespace BrivoTix.Services.BagTagService
{
    public interface IBagTagService
    {
        /// <summary>
        /// The flights of a bag tag, or null when the tag is unknown or the lookup failed. It
        /// waits for the answer.
        /// </summary>
        BagTag GetFlightsFromBagTag(long tagNumber);
    }
}
