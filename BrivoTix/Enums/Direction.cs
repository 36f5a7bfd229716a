/*
 * The side of a followed flight; travel cards show the gate for Departure and the baggage belt
 * otherwise.
 */
namespace BrivoTix
{
    public enum Direction
    {
        Departure,
        Arrival
    }
}
