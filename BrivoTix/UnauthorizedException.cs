using System;

namespace BrivoTix
{
    /// <summary>The profile API refused a change for this user (a phone number or e-mail in use by another user, a wrong current password).</summary>
    public class UnauthorizedException : Exception
    {
        public UnauthorizedException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
