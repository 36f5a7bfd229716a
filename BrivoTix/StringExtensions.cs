namespace BrivoTix
{
    public static class StringExtensions
    {
        /// <summary>
        /// True when the string has a character other than white space.
        /// </summary>
        public static bool IsPresent(this string s)
        {
            return !string.IsNullOrWhiteSpace(s);
        }

        public static bool NotPresent(this string s)
        {
            return string.IsNullOrWhiteSpace(s);
        }
    }
}
