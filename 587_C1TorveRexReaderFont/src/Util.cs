namespace C1.TorveRex.Reader.Font
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;

    internal partial class Util
    {
        public static string IntToString(uint val)
        {
            // Unpacks the four bytes, most significant first, one char each. For example,
            // 0x41424344 gives "ABCD".
            return ((char)((val >> 24) & 0xFF)).ToString() + (char)((val >> 16) & 0xFF) + (char)((val >> 8) & 0xFF) + (char)(val & 0xFF);
        }

        /// <summary>
        /// String to double converter
        /// Don't use double.Parse(val) because double.Parse use CurrentCulture.NumberFormat.NumberDecimalSeparator.
        /// Example of precondition case : You set Thread.CurrentThread.CurrentCulture = InvariantCulture && The os language is french(NumberDecimalSeparator = ",")
        /// </summary>
        /// <param name="inputstring">string to parse</param>
        /// <returns></returns>
        public static double ParseDouble(string inputstring)
        {
            double res = 0;
            // The TryParse result is ignored. Null or unparsable input leaves res at 0.
            // NumberStyles.Any also accepts exponents, signs and group separators.
            double.TryParse(inputstring, NumberStyles.Any, CultureInfo.InvariantCulture, out res);
            return res;
        }
    }
}
