using BrivoTix.Enums;
using BrivoTix.Events;
using BrivoTix.Services;
using Xamarin.Forms;

namespace BrivoTix.Droid.Push
{
    /// <summary>
    /// Passes an opened push message on to the shared app, which subscribes to
    /// <see cref="PushNotificationEvent.PUSH_OPENED"/>.
    /// </summary>
    public class PushNotification : IPushNotification
    {
        public void PushReceived(string flightId, PushType type, string message, bool whenAppRunning)
        {
            var pushEvent = new PushNotificationEvent
            {
                FlightId = flightId,
                PushType = type,
                Message = message,
                WhenAppRunning = whenAppRunning
            };
            MessagingCenter.Send<IPushNotification, PushNotificationEvent>(this, PushNotificationEvent.PUSH_OPENED, pushEvent);
        }
    }
}
