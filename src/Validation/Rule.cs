using System.Text.RegularExpressions;

namespace WELVOVIO.Framework.Core.Validation
{
    /// <summary>
    /// The checks of a string that the Validator chains run.
    /// </summary>
    public static class Rule
    {
        public static bool IsAlpha(string value)
        {
            return Regex.IsMatch(value, @"^[a-zA-Z]+$");
        }

        public static bool IsAlphaNumeric(string value)
        {
            return Regex.IsMatch(value, @"^[a-zA-Z0-9]+$");
        }

        public static bool IsEmail(string value)
        {
            return Regex.IsMatch(value, @"^[\w!#$%&'*+/=?^`{|}~-]+(\.[\w!#$%&'*+/=?^`{|}~-]+)*@([a-zA-Z0-9-]+\.)+[a-zA-Z]{2,}$");
        }

        public static bool IsLengthBetween(string value, int min, int max)
        {
            return value.Length >= min && value.Length <= max;
        }

        /// <summary>
        /// A number, optionally signed, with an optional decimal part.
        /// </summary>
        public static bool IsNumeric(string value)
        {
            return Regex.IsMatch(value, @"^[-+]?\d+(\.\d+)?$");
        }

        /// <summary>
        /// A US phone number such as 555-123-4567, (555) 123-4567 or 555.123.4567.
        /// </summary>
        public static bool IsUSPhone(string value)
        {
            return Regex.IsMatch(value, @"^(\(\d{3}\) ?|\d{3}[-. ]?)\d{3}[-. ]?\d{4}$");
        }

        /// <summary>
        /// An http or https URL.
        /// </summary>
        public static bool IsUrl(string value)
        {
            return Regex.IsMatch(value, @"^https?://[a-zA-Z0-9-]+(\.[a-zA-Z0-9-]+)*(:\d+)?([/?#]\S*)?$", RegexOptions.IgnoreCase);
        }

        public static bool IsZipCode(string value)
        {
            return Regex.IsMatch(value, @"^\d{5}$");
        }

        public static bool IsZipCodeWithOptionalFour(string value)
        {
            return Regex.IsMatch(value, @"^\d{5}(-\d{4})?$");
        }
    }
}
