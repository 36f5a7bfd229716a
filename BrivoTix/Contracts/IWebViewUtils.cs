namespace BrivoTix.Contracts
{
    /// <summary>
    /// The phone's embedded browser; the Android head implements it.
    /// </summary>
    public interface IWebViewUtils
    {
        /// <summary>
        /// Forgets what the embedded browser has cached.
        /// </summary>
        void ClearCache();
    }
}
