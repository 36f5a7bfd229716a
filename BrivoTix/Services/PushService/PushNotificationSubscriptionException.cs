using System;

namespace BrivoTix.Services.PushService
{
    /// <summary>A flight could not be registered for, or removed from, push messages.</summary>
    public class PushNotificationSubscriptionException : Exception
    {
        public PushNotificationSubscriptionException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
