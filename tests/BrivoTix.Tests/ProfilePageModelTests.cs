/*
 * Builds the password, email and about-me page models with null for every constructor argument
 * except the ProfileWebService. Each model is given input it must reject and runs its save
 * command. The error flags and feedback are compared with the localized text that this.GetText
 * returns for the expected key. The email and about-me models first receive a UserProfile through
 * Initialize under NavParamKey.UserProfile.
 */
using BrivoTix.Constants;
using BrivoTix.PageModels;
using BrivoTix.Services;
using Prism.Navigation;
using Xunit;

namespace BrivoTix.Tests
{
    /// <summary>
    /// The profile's edit pages refuse wrong input themselves, before anything is sent. (Saving and
    /// reading back goes through the logged-in account, which needs the Android head's account
    /// store and the app's start: those tests come with the start issue.)
    /// </summary>
    public class ProfilePageModelTests
    {
        [Fact]
        public void The_password_page_refuses_a_new_password_that_is_short_unchanged_or_not_repeated()
        {
            // CurrentPassword is what a new password is compared with for the same-as-old rule.
            var page = new PasswordPageModel(null, null, new ProfileWebService()) { CurrentPassword = "Flyplass2026" };

            // Both fields hold the same short value, so only the length rule fails.
            page.NewPassword = page.NewPasswordConfirmed = "short";
            page.SavePassword.Execute(null);
            Assert.True(page.NewPasswordError);
            Assert.Equal(this.GetText("ProfilePage.NewPassword.Invalid"), page.SaveFeedbackText);

            // A valid length, but equal to CurrentPassword, gives the SameAsOld text.
            page.NewPassword = page.NewPasswordConfirmed = "Flyplass2026";
            page.SavePassword.Execute(null);
            Assert.Equal(this.GetText("ProfilePage.NewPassword.SameAsOld"), page.SaveFeedbackText);

            // The two entries differ only in the last digit, so only the repeat check fails, and
            // the current-password flag stays false.
            page.NewPassword = "Gardermoen2027";
            page.NewPasswordConfirmed = "Gardermoen2028";
            page.SavePassword.Execute(null);
            Assert.True(page.RepeatPasswordError);
            Assert.False(page.CurrentPasswordError);
            Assert.Equal(this.GetText("ProfilePage.NewPassword.DifferentPasswords"), page.SaveFeedbackText);
        }

        [Fact]
        public void The_email_and_about_me_pages_refuse_an_invalid_address_or_postal_code()
        {
            // A four-digit postal code and the same address in both email fields make a valid
            // starting profile.
            var profile = new UserProfile { FirstName = "Kari", Email = "kari@example.com", NotificationEmail = "kari@example.com", PostalCode = "2060" };
            var parameters = new NavigationParameters { { NavParamKey.UserProfile, profile } };

            var email = new EmailPageModel(null, null, null, new ProfileWebService());
            email.Initialize(parameters);
            // No dot after the domain, so EmailIsValid becomes false.
            email.NotificationEmail = "kari@example";
            email.SaveProfileCommand.Execute(null);
            Assert.False(email.EmailIsValid);
            Assert.Equal(this.GetText("ProfilePage.InvalidEmail"), email.FeedbackText);

            var aboutMe = new AboutMePageModel(null, null, null, new ProfileWebService());
            aboutMe.Initialize(parameters);
            // Straight after Initialize, nothing counts as changed.
            Assert.False(aboutMe.AboutMeHasChanged);
            // Five digits instead of four makes the postal code invalid.
            aboutMe.PostalCode = "20600";
            aboutMe.SaveProfile.Execute(null);
            Assert.Equal(this.GetText("ProfilePage.InvalidPostalCode"), aboutMe.SaveFeedbackText);
            // The profile object passed in still holds "2060", so the rejected code was not
            // written into it.
            Assert.Equal("2060", profile.PostalCode);
        }
    }
}
