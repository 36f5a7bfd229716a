using System.Collections.Generic;
using System.Linq;
using Headless;
using Xunit;

namespace BrivoTix.Tests
{
    /// <summary>
    /// Each profile page saves to the profile API with the logged-in user's token (the Backend
    /// answers 401 without it) and the profile shows the saved value on return. (Wrong input that the
    /// pages refuse before sending, a password mismatch among it, is in ProfilePageModelTests.)
    /// </summary>
    public class JobProfileTests
    {
        [Fact]
        public void EachProfilePageSavesAndTheProfileShowsItAgain()
        {
            var store = TestBackend.Store;
            TestPhone.Start();
            Screen.Tab(4);
            Screen.Tap(this.GetText("ProfilePage.NotLoggedIn.ButtonText"));
            try
            {
                Screen.Tap(Screen.Find("kari.testperson@example.com") + 1);

                Screen.Tap(Screen.Find("2060") + 1);
                Screen.Type(Screen.Find(this.GetText("ProfilePage.FirstName")) + 1, "Ola");
                Screen.Back();
                Screen.Find("Ola Testperson");

                Screen.Tap(Screen.Find("kari.testperson@example.com") + 1);
                Screen.Type("kari.testperson@example.com", "kari@example.org");
                Screen.Back();
                Screen.Find("kari@example.org");

                // A new number gets an SMS code; a wrong code is refused, the right one confirms it.
                Screen.Tap(Screen.Find("+4791234567") + 1);
                Screen.Type("+4791234567", "+4740000000");
                var code = store.SentSms.Last(s => s.PhoneNumber == "+4740000000").Text[^4..];
                var pin = Screen.Find(this.GetText("ProfilePage.SmsCode")) + 1;
                void Confirm(string digits)
                {
                    for (var i = 0; i < 4; i++)
                        Screen.Type(pin + i, digits.Substring(i, 1));
                    Screen.Tap(this.GetText("ProfilePage.PhoneConfirmSMSCode"));
                }
                Confirm(((int.Parse(code) + 1) % 10000).ToString("D4"));
                Screen.Find(this.GetText("ProfilePage.SmsCodeInvalid"));
                Assert.Equal("+4791234567", store.Users[0].PhoneNumber);
                Confirm(code);
                Screen.Back();
                Screen.Find("+4740000000");

                Screen.Tap(Screen.Find(this.GetText("ProfilePage.Password")) + 1);
                var current = Screen.Find(this.GetText("ProfilePage.CurrentPassword")) + 1;
                Screen.Type(current, "Flyplass2026");
                Screen.Type(current + 2, "Gardermoen2027");
                Screen.Type(current + 4, "Gardermoen2027");
                Screen.Find(this.GetText("ProfilePage.NewPassword.Updated"));
                Assert.Equal("Gardermoen2027", store.Passwords["u-1001"]);
                Screen.Back();

                Screen.Tap(Screen.Find("EL12345") + 1);
                Screen.Type(Screen.Find(this.GetText("Vehicle.AddRegistrationNumber")) + 1, "AB 12345");
                Screen.Tap(this.GetText("ProfilePage.Save"));
                Screen.Back();
                Screen.Find("EL12345, AB 12345");
            }
            finally
            {
                store.Users[0] = Backend.Store.Seed<List<Backend.User>>("users")[0];
                store.Passwords["u-1001"] = "Flyplass2026";
            }
        }
    }
}
