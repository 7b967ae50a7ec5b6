/*
 * Turns a bool into display text, using either a pair the caller supplies or the fixed
 * Active/Inactive and Yes/No pairs.
 */
namespace WELVOVIO.Framework.Core.Extensions
{
    public static class BooleanExtensions
    {
        public static string ToActiveInactive(this bool value)
        {
            return value.ToStringType("Active", "Inactive");
        }

        public static string ToStringType(this bool value, string positive, string negative)
        {
            return (value) ? positive : negative;
        }

        public static string ToYesNo(this bool value)
        {
            return value.ToStringType("Yes", "No");
        }
    }
}
