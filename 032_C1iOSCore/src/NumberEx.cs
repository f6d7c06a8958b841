/*
 * Extensions that read an NSNumber as a long or a double.
 */
using Foundation;

namespace C1.iOS.Core
{
    internal static class NumberEx
    {
        internal static long LongValue(this NSNumber number)
        {
            return (long)number.LongValue;
        }

        internal static double DoubleValue(this NSNumber number)
        {
            return number.DoubleValue;
        }
    }
}
