/*
 * Drives the app through the headless Android host. TestPhone.Start launches MainActivity in a
 * fresh data folder with the given intent extras, Restart relaunches it in Host.DataFolder, and
 * Resolve takes services from the running Prism container. The first test needs its order: set the
 * folder, save the account, then Restart. It checks that an account saved before the first start
 * does not count as a login, while one saved after the first start does, and that the A/B group
 * survives. The other tests follow a login link and flight pushes, and permission answers.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BrivoTix.Contracts;
using BrivoTix.Droid.Helpers;
using BrivoTix.Droid.Services;
using BrivoTix.Helpers;
using BrivoTix.PageModels;
using BrivoTix.Pages;
using BrivoTix.Services;
using Headless;
using Xamarin.Forms;
using Xunit;

namespace BrivoTix.Tests
{
    public class PhoneStartTests
    {
        [Fact]
        public void FirstStartShowsTheFourTabsLogsOutAndKeepsTheABGroup()
        {
            // An account left in the data folder before the first start.
            Host.DataFolder = Directory.CreateTempSubdirectory("brivotix-").FullName;
            // The account is stored under LoginService.ServiceId, the same id the login check
            // later reads after a start.
            var accounts = new KeyStoreAccountStore(Android.App.Application.Context);
            var account = new Account(string.Empty, new Dictionary<string, string> { ["access_token"] = "left-over" });
            accounts.Save(account, LoginService.ServiceId);
            // Restart, not Start, so the launch uses the folder that already holds the saved
            // account.
            TestPhone.Restart();

            // The main page is a NavigationPage whose root is the tabbed page with exactly these
            // four tabs, in this order.
            var navigation = Assert.IsAssignableFrom<NavigationPage>(Application.Current.MainPage);
            var tabs = Assert.IsType<TabbedRootBPage>(navigation.RootPage);
            Assert.Equal(new[] { typeof(LandingPage), typeof(TravelsPage), typeof(OnAirportPage), typeof(ProfileTabPage) },
                tabs.Children.Select(c => c.GetType()));
            // On the first start the leftover token does not make the user logged in.
            Assert.False(TestPhone.Resolve<IProfileCore>().IsUserLoggedIn());
            var group = Settings.AorB;
            // The group is drawn once as 0 or 1, and the second start must give back this same
            // value.
            Assert.InRange(group, 0, 1);

            // Later starts keep a login and the group.
            accounts.Save(account, LoginService.ServiceId);
            // The account is saved again after the first start, and this start keeps it logged in.
            TestPhone.Restart();
            Assert.True(TestPhone.Resolve<IProfileCore>().IsUserLoggedIn());
            Assert.Equal(group, Settings.AorB);
        }

        [Fact]
        public void LoginLinkAndFlightPushesOpenTheirPages()
        {
            // The login page opens, and the identity stand-in signs the test user in at once.
            TestPhone.Start("origin=alrevel://open/login");
            // The "origin" extra carries the login link, so the user is logged in once Start
            // returns.
            Assert.True(TestPhone.Resolve<IProfileCore>().IsUserLoggedIn());

            // The user follows SK4020 on the server (Backend seed).
            Host.NewIntent(Phone.Handset.Intent(new[] { "flightId=SK4020" }));
            // A push naming SK4020 shows a FlightPage whose travel lists that flight id.
            var page = Assert.IsType<FlightPage>(TestPhone.Shown);
            Assert.Contains(((FlightPageModel)page.BindingContext).Travel.Flight.FlightIds, i => i.FlightId == "SK4020");

            // An unknown flight opens nothing: no modal page, and the tabbed root stays current.
            Host.NewIntent(Phone.Handset.Intent(new[] { "flightId=XX0000" }));
            Assert.Empty(Application.Current.MainPage.Navigation.ModalStack);
            Assert.IsType<TabbedRootBPage>(((NavigationPage)Application.Current.MainPage).CurrentPage);
        }

        [Fact]
        public void OnlyAGrantedPermissionReachesTheDeviceService()
        {
            TestPhone.Start();
            // Cast to the concrete DeviceService to read CameraAllowed.
            var device = (DeviceService)TestPhone.Resolve<IDeviceService>();
            // CameraAllowed follows the latest permission answer, false and then true.
            Host.AnswerPermissions(false);
            Assert.False(device.CameraAllowed);
            Host.AnswerPermissions(true);
            Assert.True(device.CameraAllowed);
        }
    }
}
