/*
 * Logs in from the profile tab's button and checks the profile core, the user's name and the phone
 * number. It then logs out and checks that the name is gone and the login button is back.
 */
using Headless;
using Xunit;

namespace BrivoTix.Tests
{
    public class JobLoginTests
    {
        [Fact]
        public void LoggingInFromTheProfileTabShowsTheUserAndLoggingOutEmptiesIt()
        {
            TestPhone.Start();
            var profile = TestPhone.Resolve<IProfileCore>();
            var logIn = this.GetText("ProfilePage.NotLoggedIn.ButtonText");
            Screen.Tab(4);
            Screen.Tap(logIn);
            Assert.True(profile.IsUserLoggedIn());
            Screen.Find("Kari Testperson");
            Screen.Find("+4791234567");

            Screen.Tap(this.GetText("ProfilePage.LogOut"));
            Assert.False(profile.IsUserLoggedIn());
            Assert.DoesNotContain("Kari Testperson", Screen.Print());
            Screen.Find(logIn);
        }
    }
}
