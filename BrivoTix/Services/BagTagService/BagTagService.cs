using System;
using System.Linq;
using System.Threading.Tasks;

namespace BrivoTix.Services.BagTagService
{
    public class BagTagService : BaseRestService, IBagTagService
    {
        private const string baseUrl = "https://bagtag.example/api/";

        public BagTag GetFlightsFromBagTag(long tagNumber)
        {
            try
            {
                // The callers wait synchronously, so the call runs off their thread to keep a
                // UI synchronisation context from blocking its continuation.
                var bagTag = Task.Run(() => GetJsonAsync<BagTag>($"{baseUrl}bagtags/{tagNumber}", null, false)).GetAwaiter().GetResult();
                return bagTag?.BagSegment?.Any() == true ? bagTag : null;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
