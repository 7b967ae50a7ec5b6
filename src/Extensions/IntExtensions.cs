/*
 * Integer helpers widen an int to long and pass the range, parity and prime checks to the long
 * versions, so both types follow one set of rules. A string-to-int parse that falls back to a
 * supplied value sits alongside them.
 */
using System;

namespace WELVOVIO.Framework.Core.Extensions
{
    public static class IntExtensions
    {
        /// <summary>
        /// Convert an int value to a long.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static long AsLong(this int value)
        {
            // The implicit int-to-long conversion is exact for every int, so the long checks below
            // see exactly the same number.
            return value;
        }

        /// <summary>
        /// <para>Checks to see if an int value falls within a specified range of values.</para>
        /// </summary>
        /// <param name="value"></param>
        /// <param name="minValue"></param>
        /// <param name="maxValue"></param>
        /// <returns></returns>
        public static bool InRange(this int value, int minValue, int maxValue)
        {
            // The int bounds widen as well, and both ends are inclusive: 5.InRange(1, 5) is true,
            // 0.InRange(1, 5) is false, and a range whose minValue exceeds maxValue matches
            // nothing.
            return value.AsLong().InRange(minValue, maxValue);
        }

        /// <summary>
        /// <para>Checks to see if the value is an even number.</para>
        /// <para>Helpful when using a for loop to create table rows with alternating styles.</para>
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool IsEven(this int value)
        {
            // The long check compares the remainder with zero, so negatives work too: -4 is even
            // and -3 is odd.
            return value.AsLong().IsEven();
        }

        /// <summary>
        /// <para>Checks to see if the value is an odd number.</para>
        /// <para>Helpful when using a for loop to create table rows with alternating styles.</para>
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool IsOdd(this int value)
        {
            return value.AsLong().IsOdd();
        }

        /// <summary>
        /// Checks to see if a value is prime (only divislbe by itself and 1)
        /// </summary>
        /// <returns></returns>
        public static bool IsPrime(this int value)
        {
            // Uses the long trial division: 9 is rejected by the divisor 3, and 7 is accepted
            // because 3 squared already exceeds it.
            return value.AsLong().IsPrime();
        }

        /// <summary>
        /// <para>Attempts to parse the int value then returns the result.</para>
        /// <para>Default is returned in the event of a parse error.</para>
        /// </summary>
        /// <param name="input"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static int TryParse(this string input, int defaultValue = 0)
        {
            int outValue;
            // int.TryParse fails on null, empty, non-numeric or out-of-range text. So "42" returns
            // 42, while "42a" or "99999999999" returns defaultValue, which is 0 unless the caller
            // passes another value.
            return int.TryParse(input, out outValue) ? outValue : defaultValue;
        }
    }
}
