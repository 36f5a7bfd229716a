using System.Linq;
using System.Text.RegularExpressions;

namespace BrivoTix.Helpers
{
    public static class ValidationMethods
    {
        /// <summary>
        /// Digits and spaces with an optional leading "+": 8 to 15 digits.
        /// </summary>
        public static bool ValidatePhoneNumber(string number)
        {
            if (number == null || !Regex.IsMatch(number, @"^\+?[0-9 ]+$"))
                return false;
            var digits = number.Count(char.IsDigit);
            return digits >= 8 && digits <= 15;
        }
    }
}
