namespace BrivoTix.Constants
{
    public static class LoginConstants
    {
        /// <summary>
        /// acr_values sent with every authorize request; the login page appends the user's language.
        /// </summary>
        public const string DefaultAcrValues = "tenant:brivotix";
    }
}
