using System;

namespace BrivoTix
{
    /// <summary>The profile API refused a change for this user (a phone number in use by another user).</summary>
    public class UnauthorizedException : Exception
    {
        public UnauthorizedException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
