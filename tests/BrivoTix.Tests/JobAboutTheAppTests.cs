/*
 * Opens the About the app page from tab 4 of the profile. It checks that the page shows the
 * installed package's version and build, and that tapping the privacy label starts an activity
 * whose data is the privacy link text.
 */
using System.Linq;
using BrivoTix.Pages;
using Headless;
using Xunit;

namespace BrivoTix.Tests
{
    public class JobAboutTheAppTests
    {
        [Fact]
        public void AboutTheAppShowsThePackagesVersionAndOpensThePrivacyLink()
        {
            TestPhone.Start();
            Screen.Tab(4);
            Screen.Tap(this.GetText("ProfilePage.AboutTheApp"));
            Assert.IsType<AboutTheAppPage>(TestPhone.Shown);

            // The version of the installed package (the Android manifest).
            Screen.Find("1.0 (1)");
            Screen.Tap(this.GetText("ProfilePage.AboutTheApp.PrivacyLinkLabel"));
            // Only the last started activity is compared, so the label tap must be the most recent
            // start.
            Assert.Equal(this.GetText("ProfilePage.AboutTheApp.PrivacyLink"), Host.StartedActivities.Last().Data.ToString());
        }
    }
}
