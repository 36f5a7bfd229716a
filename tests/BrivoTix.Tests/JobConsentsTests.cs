/*
 * Toggles the SMS consent on the profile's consents page and checks that the Backend store saved
 * the answer. It then makes the newsletter's stored answer outdated, so that resuming the app
 * shows the changed-terms dialog and logs the user out. The store's answers are copied first and
 * put back in finally.
 */
using System.Collections.Generic;
using BrivoTix.Pages;
using Headless;
using Xamarin.Forms;
using Xunit;

namespace BrivoTix.Tests
{
    public class JobConsentsTests
    {
        [Fact]
        public void AToggleIsSavedAndConsentsToRenewLogOutOnResume()
        {
            var answers = TestBackend.Store.ConsentAnswers["u-1001"];
            // A copy of the seeded answers, taken because the test writes into the live
            // dictionary.
            var seeded = new Dictionary<string, (bool, int)>(answers);
            try
            {
                TestPhone.Start("origin=alrevel://open/login");
                Screen.Tab(4);
                Screen.Tap("My consents");
                Screen.Find("Personalisation");
                Screen.Tap(Screen.Find("Communication") + 1); // the group's row
                Screen.Tap(Screen.Find("Travel messages by SMS") + 2); // the tap area over its switch
                Assert.Equal((true, 1), answers["sms"]);
                Assert.True(((Switch)Screen.Target(Screen.Find("Travel messages by SMS") + 1)).IsToggled);

                // The newsletter's terms are newer than the user's answer.
                answers["newsletter"] = (true, 1);
                // Sleep then Resume runs the app's resume path, which is where the outdated
                // consent is noticed.
                Host.Sleep();
                Host.Resume();
                Assert.Contains("terms of your consents have changed", Assert.Single(HeadlessPlatform.Dialogs).Message);
                Screen.Answer("OK");
                Assert.False(TestPhone.Resolve<IProfileCore>().IsUserLoggedIn());
                Assert.IsType<TabbedRootBPage>(((NavigationPage)Application.Current.MainPage).CurrentPage);
            }
            finally
            {
                // Putting back the copy undoes both the toggled SMS answer and the altered
                // newsletter answer, so later tests see the seed.
                TestBackend.Store.ConsentAnswers["u-1001"] = seeded;
            }
        }
    }
}
