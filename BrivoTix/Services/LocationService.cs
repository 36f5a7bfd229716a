using System;
using System.Threading.Tasks;
using BrivoTix.Contracts;
using Xamarin.Essentials;

namespace BrivoTix.Services
{
    public class LocationService : ILocationService
    {
        public async Task<Xamarin.Essentials.Location> GetPositionAsync()
        {
            try
            {
                // The last known position answers at once; only without one is a new fix asked
                // for.
                return await Geolocation.GetLastKnownLocationAsync()
                       ?? await Geolocation.GetLocationAsync(new GeolocationRequest(GeolocationAccuracy.Medium, TimeSpan.FromSeconds(10)));
            }
            catch (Exception)
            {
                return null;
            }
        }

        public async Task<bool> UserLocationEnabled()
        {
            try
            {
                // Geolocation throws when location is switched off or not permitted; having no
                // position yet still counts as enabled.
                await Geolocation.GetLastKnownLocationAsync();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
