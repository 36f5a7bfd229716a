/*
 * Looks up an EV charger by its four-digit PIN. The first PIN is a charger the Backend seed does
 * not place at the airport, and a corrected digit then finds one that is. The test starts a paid
 * charging, with payment approval switched on only for the pay tap. Finally it finds the charging
 * under the profile's charging status.
 */
using BrivoTix.Pages;
using Headless;
using Xunit;

namespace BrivoTix.Tests
{
    public class JobEvChargingTests
    {
        [Fact]
        public void ChargerIdIsLookedUpAndAPaidChargingIsConfirmedAndListed()
        {
            TestPhone.Start("origin=alrevel://open/login");
            Screen.Tab(3);
            Screen.Tap(this.GetText("EvChargingPage.PageTitle"));
            Screen.Tap(this.GetText("EvChargingIntroPage.StartButton"));

            // Charger 1009 is not at the airport; 1001 is (Backend seed), with connector A free.
            var digits = Screen.Find(this.GetText("EvChargingPage.PinDesc"));
            // Each of the four PIN boxes follows the description element and takes one digit.
            for (var i = 0; i < 4; i++)
                Screen.Type(digits + 1 + i, "1009"[i].ToString());
            Screen.Find(this.GetText("EvChargingPage.NoChargerWithPin"));
            // The fourth box sits at the description's number plus four. Typing "1" there turns
            // 1009 into 1001.
            Screen.Type(Screen.Find(this.GetText("EvChargingPage.PinDesc")) + 4, "1");
            Screen.Tap("A");

            // The logged-in user's e-mail and card are filled in; the terms must be ticked.
            Assert.IsType<StartChargingPage>(TestPhone.Shown);
            Screen.Find("kari.testperson@example.com");
            Screen.Tap("☐");
            // Payment approval is a shared flag in the Backend store. Finally turns it off again
            // whether or not the tap succeeds.
            TestBackend.Store.ApprovePayments = true;
            try
            {
                Screen.Tap(this.GetText("ParkingServicePage.EvCharging.PayButton"));
            }
            finally
            {
                TestBackend.Store.ApprovePayments = false;
            }
            Screen.Find(this.GetText("EvChargingConfirmationPage.Started"));
            Screen.Tap("OK");

            Screen.Tab(4);
            Screen.Tap(this.GetText("ProfilePage.MyCharging"));
            Assert.IsType<ChargingStatusPage>(TestPhone.Shown);
            Screen.Find("1001 A");
            Screen.Find("P10");
        }
    }
}
