// Stand-in for the airport's flight, follow-flight and push APIs.
namespace Backend
{
    public static class Flights
    {
        public static void Map(WebApplication app, Store store)
        {
        }
    }
}
