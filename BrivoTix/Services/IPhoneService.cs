namespace BrivoTix.Services
{
    public interface IPhoneService
    {
        /// <summary>
        /// Opens the dialer with the number.
        /// </summary>
        void Call(string number);
    }
}
