/*
 * Tapping the airport's status message on the start screen opens the status messages page. The
 * page shows the security queue message but not the runway one.
 */
using BrivoTix.Pages;
using Headless;
using Xunit;

namespace BrivoTix.Tests
{
    public class JobStatusMessagesTests
    {
        [Fact]
        public void TheAirportsStatusMessageOpensItsMessages()
        {
            TestPhone.Start();
            Screen.Tap("Long queues at security");

            Assert.IsType<StatusMessagesPage>(TestPhone.Shown);
            Screen.Find("Allow extra time through security this morning.");
            Assert.DoesNotContain("Snow clearing on the runway", Screen.Print());
        }
    }
}
