/*
 * Reports whether one string starts with another, as a range.
 */
using System;
using Foundation;

namespace C1.iOS.Input
{
    internal class C1Reflector
    {
        /// <summary>
        /// For ("Apple", "Ap") the result is {0, 2}. When there is no culture-sensitive prefix
        /// match, the result is Location int.MaxValue with Length 0.
        /// </summary>
        public static NSRange BeginningRangeOfString(string str1, string str2)
        {
            NSRange range;
            if (str1.StartsWith(str2, StringComparison.CurrentCulture))
            {
                range.Location = 0;
                range.Length = str2.Length;
            }
            else
            {
                range.Location = int.MaxValue;
                range.Length = 0;
            }

            return range;
        }
    }
}
