namespace BrivoTix.Contracts
{
    /// <summary>
    /// Keeps the signed-in account (the identity server's tokens and the user's profile) on the
    /// device, one account per service id.
    /// </summary>
    public interface IAccountStore
    {
        void Save(Account account, string serviceId);

        /// <summary>The stored account; null when there is none.</summary>
        Account Find(string serviceId);

        void Delete(string serviceId);
    }
}
