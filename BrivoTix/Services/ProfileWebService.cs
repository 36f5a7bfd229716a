/*
 * Reads and writes the logged-in user's profile through the inherited JSON helpers; writes send
 * small anonymous bodies whose property names become the JSON field names. Most methods let errors
 * reach the caller, three of them turn a 403 answer into UnauthorizedException with a readable
 * message, and ConfirmSmsCode reports any error and returns false instead.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace BrivoTix.Services
{
    /// <summary>The logged-in user's profile at the airport's profile API.</summary>
    public class ProfileWebService : BaseRestService, IProfileWebService
    {
        private const string baseUrl = "https://profile.example/api/v1/profile";

        public Task<UserProfile> GetProfile()
        {
            return GetJsonAsync<UserProfile>(baseUrl, null, true);
        }

        public Task UpdateVehicle(string plates)
        {
            // The body's single field has the same name as ApiProfile's property.
            return PutJsonAsync<object>($"{baseUrl}/vehicles", new { VehicleRegistrationPlates = plates }, true);
        }

        public Task UpdatePhoneNumber(string phoneNumber)
        {
            return PutJsonAsync<object>($"{baseUrl}/phone", new { NotificationPhoneNumber = phoneNumber }, true);
        }

        public async Task RequestPhoneNumberChange(string phoneNumber)
        {
            try
            {
                await PostJsonAsync<object>($"{baseUrl}/phone/verification", new { PhoneNumber = phoneNumber }, true);
            }
            catch (HttpRequestException ex) when (ex.StatusCode == HttpStatusCode.Forbidden)
            {
                // The when filter lets only a 403 in here; every other failure reaches the caller
                // unchanged, with its stack.
                throw new UnauthorizedException($"The phone number {phoneNumber} is in use", ex);
            }
        }

        public async Task<bool> ConfirmSmsCode(string code)
        {
            try
            {
                await PostJsonAsync<object>($"{baseUrl}/phone/verification/confirm", new { Code = code }, true);
                return true;
            }
            catch (Exception ex)
            {
                this.AppCenterCrashReport(nameof(ConfirmSmsCode), ex, null);
                // Any failure, whatever its cause, gives false after being reported.
                return false;
            }
        }

        public Task UpdateProfile(UserProfile profile)
        {
            // Only first name, last name and postal code are sent. The method is not async, so a
            // null profile throws at the call instead of inside the returned task.
            return PutJsonAsync<object>(baseUrl, new { profile.FirstName, profile.LastName, profile.PostalCode }, true);
        }

        public async Task UpdateNotificationEmail(string email)
        {
            try
            {
                await PutJsonAsync<object>($"{baseUrl}/email", new { NotificationEmail = email }, true);
            }
            catch (HttpRequestException ex) when (ex.StatusCode == HttpStatusCode.Forbidden)
            {
                throw new UnauthorizedException($"The e-mail {email} is in use", ex);
            }
        }

        public Task ResendEmailConfirmation()
        {
            // An empty object is posted as the body.
            return PostJsonAsync<object>($"{baseUrl}/email/verification", new { }, true);
        }

        public async Task ChangePassword(string currentPassword, string newPassword)
        {
            try
            {
                await PutJsonAsync<object>($"{baseUrl}/password", new { CurrentPassword = currentPassword, NewPassword = newPassword }, true);
            }
            catch (HttpRequestException ex) when (ex.StatusCode == HttpStatusCode.Forbidden)
            {
                throw new UnauthorizedException("The current password is wrong", ex);
            }
        }

        public Task DeleteProfile()
        {
            return DeleteAsync(baseUrl, true);
        }
    }
}
