// Stand-in for the airport's profile API.
namespace Backend
{
    public static class Profile
    {
        public static void Map(WebApplication app, Store store)
        {
        }
    }
}
