using System.Threading.Tasks;
using BrivoTix.Services;
using Xunit;

namespace BrivoTix.Tests
{
    public class WebClientTests
    {
        [Fact]
        public async Task A_client_call_to_https_host_path_reaches_the_Backend_at_BRIVOTIX_API()
        {
            _ = TestBackend.Address;
            var queue = new QueueWebService();

            Assert.Equal("12 min", (await queue.GetQueueTime("OSL"))?.QueueTime);
            // The Backend knows no such airport (404): the client answers null, as FlightPage expects.
            Assert.Null(await queue.GetQueueTime("XYZ"));
        }
    }
}
