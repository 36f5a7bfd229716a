using System;
using BrivoTix.Enums;
using BrivoTix.Events;

namespace BrivoTix.Services
{
    /// <summary>
    /// The phone's local notifications (geofence and the like); the Android head implements it.
    /// </summary>
    public interface ILocalNotificationService
    {
        /// <summary>
        /// Raised when the user has opened a local notification.
        /// </summary>
        event EventHandler<LocalNotificationEventArgs> LocalNotificationRecieved;

        /// <summary>
        /// A local notification of <paramref name="pushType"/> was opened.
        /// </summary>
        void MessageRecieved(PushType pushType);
    }
}
