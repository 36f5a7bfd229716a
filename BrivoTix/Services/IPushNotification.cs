using BrivoTix.Enums;

namespace BrivoTix.Services
{
    /// <summary>
    /// Hands an opened push message to the app: the Android head implements it and sends a
    /// <see cref="Events.PushNotificationEvent"/> that App subscribes to.
    /// </summary>
    public interface IPushNotification
    {
        /// <summary>
        /// A push about <paramref name="flightId"/> was opened; <paramref name="whenAppRunning"/> is
        /// false when it started the app.
        /// </summary>
        void PushReceived(string flightId, PushType type, string message, bool whenAppRunning);
    }
}
