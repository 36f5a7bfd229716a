/*
 * Checks the On airport tab for two airports. Oslo shows the information brick and no webcam
 * brick; Bergen shows the reverse. For Bergen the test opens the webcam page with the store's
 * queue minutes and sends an assistance request. The request is refused while fields are empty,
 * then goes out as an SMS. Last, the test opens the tips offers.
 */
using System.Linq;
using BrivoTix.PageModels;
using BrivoTix.Pages;
using Headless;
using Xamarin.Essentials;
using Xunit;

namespace BrivoTix.Tests
{
    public class JobOnAirportTests
    {
        [Fact]
        public void TheAirportsBricksWebcamAssistanceAndTipsWork()
        {
            TestPhone.Start();
            Screen.Tab(3);
            Screen.Find(this.GetText("OnAirportPage.InfoBrick"));
            Assert.DoesNotContain(this.GetText("OnAirportPage.WebCameraBrick"), Screen.Print());

            // Bergen offers a webcam with its security queue time, and no information brick.
            Screen.Tap("Oslo lufthavn, Gardermoen");
            // The element right after Bergen's name is tapped to pick that airport.
            Screen.Tap(Screen.Find("Bergen lufthavn, Flesland") + 1);
            Assert.IsType<OnAirportPage>(TestPhone.Shown);
            Assert.DoesNotContain(this.GetText("OnAirportPage.InfoBrick"), Screen.Print());
            Screen.Tap(this.GetText("OnAirportPage.WebCameraBrick"));
            Assert.IsType<WebCameraPage>(TestPhone.Shown);
            // The expected wait is the localised text filled in with the Backend's queue minutes
            // for BGO, so it follows the seed.
            Screen.Find(string.Format(this.GetText("WebcamPage.EstimatedWait"), $"{TestBackend.Store.Airport("BGO").QueueMinutes} min"));
            Screen.Back();

            // The assistance request refuses empty fields, then goes by SMS and shows the return page.
            Screen.Tap("Assistance");
            var page = Assert.IsType<AssistantPage>(TestPhone.Shown);
            // The request count before sending lets the next assert show that the empty form sent
            // nothing.
            var sent = PhoneRequests.All.Count;
            Screen.Tap(this.GetText("AssistantPage.SendSms"));
            Assert.Equal(sent, PhoneRequests.All.Count);
            Assert.True(((AssistantPageModel)page.BindingContext).MissingFirstName);
            // After the refused send, the same page is still shown.
            Assert.Same(page, TestPhone.Shown);
            // Each field lies under its label.
            Screen.Type(Screen.Find(this.GetText("AssistantPage.FirstName")) + 1, "Kari");
            Screen.Type(Screen.Find(this.GetText("AssistantPage.LastName")) + 1, "Nordmann");
            Screen.Type(Screen.Find(this.GetText("AssistantPage.FlightNr")) + 1, "SK4020");
            Screen.Type(Screen.Find(this.GetText("AssistantPage.Request")) + 1, "Wheelchair");
            Screen.Tap(this.GetText("AssistantPage.SendSms"));
            var sms = PhoneRequests.All.Last();
            Assert.Equal("sms", sms.Kind);
            // Only the name prefix and the flight, airport and request suffix are compared; the
            // middle of the body is left unchecked.
            Assert.StartsWith("to: +4799001122; body: Kari Nordmann, ", sms.Text);
            Assert.EndsWith(", SK4020, BGO: Wheelchair", sms.Text);
            Assert.IsType<AssistantSmsReturnPage>(TestPhone.Shown);
            Screen.Find("Request sent");
            Screen.Tap(this.GetText("General.Close"));

            Screen.Tap(this.GetText("OnAirportPage.TipsBrick"));
            Assert.IsType<TipsOfferPage>(TestPhone.Shown);
            Screen.Find("Coffee with a view");
        }
    }
}
