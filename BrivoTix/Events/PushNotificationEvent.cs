/*
 * Payload for an opened push notification, with flight id, push type and message.
 */
using BrivoTix.Enums;

namespace BrivoTix.Events
{
    public class PushNotificationEvent
    {
        public static string PUSH_OPENED = "push";

        public string FlightId { get; set; }

        public PushType PushType { get; set; }

        public string Message { get; set; }

        /// <summary>
        /// Stays true unless the sender sets false.
        /// </summary>
        public bool WhenAppRunning { get; set; } = true;
    }
}
