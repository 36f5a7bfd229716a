using System.Threading.Tasks;

namespace BrivoTix.Services
{
    public interface IPushService
    {
        /// <summary>Registers the travel's flight for push messages; throws PushNotificationSubscriptionException.</summary>
        Task Subscribe(Travel travel);

        /// <summary>Removes the registration; throws PushNotificationSubscriptionException.</summary>
        Task Unsubscribe(Travel travel);
    }
}
