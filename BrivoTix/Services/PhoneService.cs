using System;
using Xamarin.Essentials;

namespace BrivoTix.Services
{
    public class PhoneService : IPhoneService
    {
        public void Call(string number)
        {
            try
            {
                PhoneDialer.Open(number);
            }
            catch (Exception ex)
            {
                // No dialer on the device, or an empty number: nothing opens.
                this.AppCenterCrashReport("Call", ex);
            }
        }
    }
}
