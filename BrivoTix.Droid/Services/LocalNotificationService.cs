using System;
using Android.Content;
using BrivoTix.Enums;
using BrivoTix.Events;
using BrivoTix.Services;

namespace BrivoTix.Droid.Services
{
    /// <summary>
    /// The app's local notifications: they are posted in the channel <see cref="CHANNEL_ID"/>
    /// (MainActivity creates it), and an opened one is passed on to the shared app.
    /// </summary>
    public class LocalNotificationService : ILocalNotificationService
    {
        public const string CHANNEL_ID = "alrevel_notifications";

        public LocalNotificationService(Context context)
        {
        }

        public event EventHandler<LocalNotificationEventArgs> LocalNotificationRecieved;

        public void MessageRecieved(PushType pushType)
        {
            LocalNotificationRecieved?.Invoke(this, new LocalNotificationEventArgs { PushType = pushType });
        }
    }
}
