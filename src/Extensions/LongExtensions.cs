/*
 * Numeric checks on long values: an inclusive range test, parity from the remainder by 2, and
 * primality by trial division with odd divisors. The int helpers pass their values here, so these
 * methods set the rules for both types.
 */
namespace WELVOVIO.Framework.Core.Extensions
{
    public static class LongExtensions
    {
        /// <summary>
        /// <para>Checks to see if a long value falls within a specified range of values.</para>
        /// </summary>
        /// <param name="value"></param>
        /// <param name="minValue"></param>
        /// <param name="maxValue"></param>
        /// <returns></returns>
        public static bool InRange(this long value, long minValue, long maxValue)
        {
            // Both ends are inclusive: 10.InRange(1, 10) is true, and 11.InRange(1, 10) is false.
            return !(value < minValue) && !(value > maxValue);
        }

        /// <summary>
        /// <para>Checks to see if the value is an even number.</para>
        /// <para>Helpful when using a for loop to create table rows with alternating styles.</para>
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool IsEven(this long value)
        {
            // In C#, the remainder of a negative odd number is -1, which is not 0, so -3 is
            // correctly reported as odd.
            return (value % 2 == 0);
        }
        /// <summary>
        /// <para>Checks to see if the value is an odd number.</para>
        /// <para>Helpful when using a for loop to create table rows with alternating styles.</para>
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool IsOdd(this long value)
        {
            // Defined as the negation of IsEven, so exactly one of the two is true for any value.
            return !IsEven(value);
        }

        /// <summary>
        /// Checks to see if a long value is prime (only divislbe by itself and 1)
        /// </summary>
        /// <returns></returns>
        public static bool IsPrime(this long candidate)
        {
            // Test whether the parameter is a prime number.
            if ((candidate & 1) == 0)
            {
                // The low bit is 0 for every even number, and 2 is the only even prime, so 0, 4
                // and 100 all return false here.
                if (candidate == 2)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            // Odd divisors are tested up to the square; 1 and negative numbers are excluded at the end.
            for (long i = 3; (i * i) <= candidate; i += 2)
            {
                // The loop starts at 3 and steps by 2 because even divisors are already ruled out.
                // For 25, 3 fails to divide it, then 5 does, so 25 returns false.
                if ((candidate % i) == 0)
                {
                    return false;
                }
            }
            // 1 and negative numbers skip the loop because 9 > 1, so they are excluded only here.
            // For 7, the loop also does not run and the result is true.
            return candidate > 1;
        }
    }
}
