using System;
using BrivoTix.Enums;

namespace BrivoTix.Events
{
    /// <summary>
    /// Tells which kind of local notification the user opened.
    /// </summary>
    public class LocalNotificationEventArgs : EventArgs
    {
        public PushType PushType { get; set; }
    }
}
