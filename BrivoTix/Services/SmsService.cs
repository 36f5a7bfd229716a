/*
 * Opens the device's SMS composer with the message and number filled in; true means the composer
 * opened, not that the message was sent, and any failure is reported and gives false.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace BrivoTix.Services
{
    public class SmsService : ISmsService
    {
        public async Task<bool> SendSms(string number, string message)
        {
            try
            {
                await Sms.ComposeAsync(new SmsMessage(message, number));
                return true;
            }
            catch (Exception ex)
            {
                this.AppCenterCrashReport("SendSms", ex);
                return false;
            }
        }
    }
}
