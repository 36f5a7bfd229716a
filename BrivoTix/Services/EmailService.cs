/*
 * Opens the device's mail composer with one recipient and no subject or body; a failure goes to
 * the crash report instead of reaching the caller.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace BrivoTix.Services
{
    public class EmailService : IEmailService
    {
        public async Task SendEmail(string to)
        {
            try
            {
                await Email.ComposeAsync(new EmailMessage { To = new List<string> { to } });
            }
            catch (Exception ex)
            {
                // No e-mail app on the device: nothing opens.
                this.AppCenterCrashReport("SendEmail", ex);
            }
        }
    }
}
