/*
 * Multiplies two input columns element by element, with one Op overload for each pairing of
 * operand arrays (long with float or decimal, int with long or int) and result array (integer,
 * char, double, float or decimal). Each overload multiplies col1[i] by col2[i] for i from 0 up to
 * count, in the type C# operator rules choose, then converts the product to the element type of
 * res. When HasChecked is true it first reads the null sentinels of the two input columns (col[0],
 * col[1]) and of Output, and writes Output's sentinel wherever an input equals its column's
 * sentinel. Both loops test IsCanceled before each element, so cancelling leaves the rest of res
 * as it was. A count of zero or less writes nothing, and arrays shorter than count throw
 * IndexOutOfRangeException.
 */
using System;

namespace C1.DataEngine
{
    /// <summary>
    /// Performs multiplication of two values.
    /// </summary>
    internal class MultiplyBinary : BinaryOperation
    {
        #region binary Math operators -- this * col2

        /// <summary>
        /// The long operand is converted to float, so the product is a float; the cast to sbyte
        /// drops the fraction toward zero, so 3 * 2.5f gives 7.5f and stores 7. In an unchecked
        /// context a float outside the sbyte range converts to an unspecified value.
        /// </summary>
        internal override void Op(long[] col1, float[] col2, sbyte[] res, int count)
        {
            if (HasChecked)
            {
                // With AllowNull false the sentinel below stays 0 and is never compared, because
                // the && in the loop stops at the false flag; a genuine 0 in the data is then
                // multiplied, not treated as null.
                bool nullCol1 = col[0].AllowNull;
                bool nullCol2 = col[1].AllowNull;
                long first = nullCol1 ? col[0].NullValue.Int64Value : 0;
                float second = nullCol2 ? col[1].NullValue.SingleValue : 0;
                // Output's sentinel is read once before the loop, and every matched position gets
                // this same value whatever the other operand holds.
                sbyte resNull = Output.NullValue.i1;

                // A match on either side is enough: once col1[i] equals its sentinel, col2[i] is
                // not inspected. Each comparison is exact equality in the column's own type, long
                // against long and float against float.
                for (int i = 0; i < count && !IsCanceled; i++)
                    if ((nullCol1 && first == col1[i]) || (nullCol2 && second == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (sbyte)(col1[i] * col2[i]);
            }
            else
            {
                // There are no sentinel checks in this branch, so a sentinel stored in an input is
                // multiplied like any other number.
                for (int i = 0; i < count && !IsCanceled; i++)
                    res[i] = (sbyte)(col1[i] * col2[i]);
            }

        }

        /// <summary>
        /// Same float product as the sbyte overload, truncated toward zero into byte: 4 * 1.5f is
        /// 6f and stores 6.
        /// </summary>
        internal override void Op(long[] col1, float[] col2, byte[] res, int count)
        {
            if (HasChecked)
            {
                bool nullCol1 = col[0].AllowNull;
                bool nullCol2 = col[1].AllowNull;
                long first = nullCol1 ? col[0].NullValue.Int64Value : 0;
                float second = nullCol2 ? col[1].NullValue.SingleValue : 0;
                // The byte sentinel comes from the i1un member, the one whose type matches the
                // byte elements of res.
                byte resNull = Output.NullValue.i1un;

                for (int i = 0; i < count && !IsCanceled; i++)
                    if ((nullCol1 && first == col1[i]) || (nullCol2 && second == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (byte)(col1[i] * col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !IsCanceled; i++)
                    res[i] = (byte)(col1[i] * col2[i]);
            }

        }

        /// <summary>
        /// The truncated float product becomes a UTF-16 code unit: 13 * 5f is 65f and stores the
        /// char with code 65.
        /// </summary>
        internal override void Op(long[] col1, float[] col2, char[] res, int count)
        {
            if (HasChecked)
            {
                bool nullCol1 = col[0].AllowNull;
                bool nullCol2 = col[1].AllowNull;
                long first = nullCol1 ? col[0].NullValue.Int64Value : 0;
                float second = nullCol2 ? col[1].NullValue.SingleValue : 0;
                char resNull = Output.NullValue.i2un;

                for (int i = 0; i < count && !IsCanceled; i++)
                    if ((nullCol1 && first == col1[i]) || (nullCol2 && second == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (char)(col1[i] * col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !IsCanceled; i++)
                    res[i] = (char)(col1[i] * col2[i]);
            }

        }

        /// <summary>
        /// The multiply runs in float, and widening to double afterwards does not restore lost
        /// digits: 16777217 rounds to 16777216f on conversion, so 16777217 * 1f stores 16777216.0.
        /// </summary>
        internal override void Op(long[] col1, float[] col2, double[] res, int count)
        {
            if (HasChecked)
            {
                bool nullCol1 = col[0].AllowNull;
                bool nullCol2 = col[1].AllowNull;
                long first = nullCol1 ? col[0].NullValue.Int64Value : 0;
                float second = nullCol2 ? col[1].NullValue.SingleValue : 0;
                double resNull = Output.NullValue.ft;

                for (int i = 0; i < count && !IsCanceled; i++)
                    if ((nullCol1 && first == col1[i]) || (nullCol2 && second == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = col1[i] * col2[i];
            }
            else
            {
                for (int i = 0; i < count && !IsCanceled; i++)
                    res[i] = col1[i] * col2[i];
            }

        }

        internal override void Op(long[] col1, float[] col2, float[] res, int count)
        {
            if (HasChecked)
            {
                bool nullCol1 = col[0].AllowNull;
                bool nullCol2 = col[1].AllowNull;
                // The sentinels keep their column types, long for first and float for second, so
                // each compares against its own column with no conversion.
                long first = nullCol1 ? col[0].NullValue.Int64Value : 0;
                float second = nullCol2 ? col[1].NullValue.SingleValue : 0;
                float resNull = Output.NullValue.SingleValue;

                for (int i = 0; i < count && !IsCanceled; i++)
                    if ((nullCol1 && first == col1[i]) || (nullCol2 && second == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (float)(col1[i] * col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !IsCanceled; i++)
                    res[i] = (float)(col1[i] * col2[i]);
            }

        }

        /// <summary>
        /// The float product is converted to decimal, which throws OverflowException for NaN,
        /// infinity or magnitudes beyond the decimal range, ending the call with res filled only
        /// before the failing index.
        /// </summary>
        internal override void Op(long[] col1, float[] col2, decimal[] res, int count)
        {
            if (HasChecked)
            {
                bool nullCol1 = col[0].AllowNull;
                bool nullCol2 = col[1].AllowNull;
                long first = nullCol1 ? col[0].NullValue.Int64Value : 0;
                float second = nullCol2 ? col[1].NullValue.SingleValue : 0;
                decimal resNull = Output.NullValue.DecimalValue;

                for (int i = 0; i < count && !IsCanceled; i++)
                    if ((nullCol1 && first == col1[i]) || (nullCol2 && second == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (decimal)(col1[i] * col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !IsCanceled; i++)
                    res[i] = (decimal)(col1[i] * col2[i]);
            }

        }

        /// <summary>
        /// col2[i] is converted to long before the multiply, dropping its fraction toward zero: 5 *
        /// 2.9m becomes 5 * 2 and stores 10, where the decimal-result overload stores 14.5m.
        /// </summary>
        internal override void Op(long[] col1, decimal[] col2, long[] res, int count)
        {
            if (HasChecked)
            {
                bool nullCol1 = col[0].AllowNull;
                bool nullCol2 = col[1].AllowNull;
                long first = nullCol1 ? col[0].NullValue.Int64Value : 0;
                // The decimal sentinel is read from DecimalValue even though the values end up in
                // a long result.
                decimal second = nullCol2 ? col[1].NullValue.DecimalValue : 0;
                long resNull = Output.NullValue.Int64Value;

                // second == col2[i] compares decimals before any truncation, so 2.5m does not
                // match a sentinel of 2m even though both would multiply as 2.
                for (int i = 0; i < count && !IsCanceled; i++)
                    if ((nullCol1 && first == col1[i]) || (nullCol2 && second == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = col1[i] * (long)col2[i];
            }
            else
            {
                // Converting a decimal outside the long range throws OverflowException, which
                // stops the loop and leaves later entries unwritten.
                for (int i = 0; i < count && !IsCanceled; i++)
                    res[i] = col1[i] * (long)col2[i];
            }

        }

        /// <summary>
        /// The long product is narrowed to int by keeping its low 32 bits in an unchecked context:
        /// 3 * 1000000000m gives 3000000000, which stores -1294967296.
        /// </summary>
        internal override void Op(long[] col1, decimal[] col2, int[] res, int count)
        {
            if (HasChecked)
            {
                bool nullCol1 = col[0].AllowNull;
                bool nullCol2 = col[1].AllowNull;
                long first = nullCol1 ? col[0].NullValue.Int64Value : 0;
                decimal second = nullCol2 ? col[1].NullValue.DecimalValue : 0;
                int resNull = Output.NullValue.Int32Value;

                for (int i = 0; i < count && !IsCanceled; i++)
                    if ((nullCol1 && first == col1[i]) || (nullCol2 && second == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (int)(col1[i] * (long)col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !IsCanceled; i++)
                    res[i] = (int)(col1[i] * (long)col2[i]);
            }

        }

        /// <summary>
        /// The truncated long product keeps its low 16 bits: 1000 * 40m is 40000, stored as -25536.
        /// </summary>
        internal override void Op(long[] col1, decimal[] col2, short[] res, int count)
        {
            if (HasChecked)
            {
                bool nullCol1 = col[0].AllowNull;
                bool nullCol2 = col[1].AllowNull;
                long first = nullCol1 ? col[0].NullValue.Int64Value : 0;
                decimal second = nullCol2 ? col[1].NullValue.DecimalValue : 0;
                short resNull = Output.NullValue.i2;

                for (int i = 0; i < count && !IsCanceled; i++)
                    if ((nullCol1 && first == col1[i]) || (nullCol2 && second == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (short)(col1[i] * (long)col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !IsCanceled; i++)
                    res[i] = (short)(col1[i] * (long)col2[i]);
            }

        }

        /// <summary>
        /// Only the low 8 bits of the long product survive: 10 * 20.7m multiplies 10 * 20 = 200,
        /// stored as -56.
        /// </summary>
        internal override void Op(long[] col1, decimal[] col2, sbyte[] res, int count)
        {
            if (HasChecked)
            {
                bool nullCol1 = col[0].AllowNull;
                bool nullCol2 = col[1].AllowNull;
                long first = nullCol1 ? col[0].NullValue.Int64Value : 0;
                decimal second = nullCol2 ? col[1].NullValue.DecimalValue : 0;
                sbyte resNull = Output.NullValue.i1;

                for (int i = 0; i < count && !IsCanceled; i++)
                    if ((nullCol1 && first == col1[i]) || (nullCol2 && second == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (sbyte)(col1[i] * (long)col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !IsCanceled; i++)
                    res[i] = (sbyte)(col1[i] * (long)col2[i]);
            }

        }

        /// <summary>
        /// The low 8 bits are read unsigned: 2 * 150m is 300, stored as 44, and -1 * 1m stores 255.
        /// </summary>
        internal override void Op(long[] col1, decimal[] col2, byte[] res, int count)
        {
            if (HasChecked)
            {
                bool nullCol1 = col[0].AllowNull;
                bool nullCol2 = col[1].AllowNull;
                long first = nullCol1 ? col[0].NullValue.Int64Value : 0;
                decimal second = nullCol2 ? col[1].NullValue.DecimalValue : 0;
                byte resNull = Output.NullValue.i1un;

                for (int i = 0; i < count && !IsCanceled; i++)
                    if ((nullCol1 && first == col1[i]) || (nullCol2 && second == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (byte)(col1[i] * (long)col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !IsCanceled; i++)
                    res[i] = (byte)(col1[i] * (long)col2[i]);
            }

        }

        /// <summary>
        /// The low 16 bits of the long product become the char code: -1 * 1m stores code 65535.
        /// </summary>
        internal override void Op(long[] col1, decimal[] col2, char[] res, int count)
        {
            if (HasChecked)
            {
                bool nullCol1 = col[0].AllowNull;
                bool nullCol2 = col[1].AllowNull;
                long first = nullCol1 ? col[0].NullValue.Int64Value : 0;
                decimal second = nullCol2 ? col[1].NullValue.DecimalValue : 0;
                char resNull = Output.NullValue.i2un;

                for (int i = 0; i < count && !IsCanceled; i++)
                    if ((nullCol1 && first == col1[i]) || (nullCol2 && second == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (char)(col1[i] * (long)col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !IsCanceled; i++)
                    res[i] = (char)(col1[i] * (long)col2[i]);
            }

        }

        /// <summary>
        /// Unlike the integer-result overloads, col2 is not truncated here; col1[i] becomes decimal
        /// and the product is formed there, which throws OverflowException when it exceeds the
        /// decimal range.
        /// </summary>
        internal override void Op(long[] col1, decimal[] col2, double[] res, int count)
        {
            if (HasChecked)
            {
                bool nullCol1 = col[0].AllowNull;
                bool nullCol2 = col[1].AllowNull;
                long first = nullCol1 ? col[0].NullValue.Int64Value : 0;
                decimal second = nullCol2 ? col[1].NullValue.DecimalValue : 0;
                double resNull = Output.NullValue.ft;

                for (int i = 0; i < count && !IsCanceled; i++)
                    if ((nullCol1 && first == col1[i]) || (nullCol2 && second == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (double)(col1[i] * col2[i]);
            }
            else
            {
                // The multiply runs in decimal, then narrows to double, so 3 * 1.5m stores 4.5.
                for (int i = 0; i < count && !IsCanceled; i++)
                    res[i] = (double)(col1[i] * col2[i]);
            }

        }

        /// <summary>
        /// col2 keeps its fraction, as in the double overload; only the final conversion to float
        /// rounds.
        /// </summary>
        internal override void Op(long[] col1, decimal[] col2, float[] res, int count)
        {
            if (HasChecked)
            {
                bool nullCol1 = col[0].AllowNull;
                bool nullCol2 = col[1].AllowNull;
                long first = nullCol1 ? col[0].NullValue.Int64Value : 0;
                decimal second = nullCol2 ? col[1].NullValue.DecimalValue : 0;
                float resNull = Output.NullValue.SingleValue;

                for (int i = 0; i < count && !IsCanceled; i++)
                    if ((nullCol1 && first == col1[i]) || (nullCol2 && second == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (float)(col1[i] * col2[i]);
            }
            else
            {
                // The decimal product is converted to float, which keeps about 24 bits of precision:
                // 16777217 is stored as 16777216.
                for (int i = 0; i < count && !IsCanceled; i++)
                    res[i] = (float)(col1[i] * col2[i]);
            }

        }

        /// <summary>
        /// The long converts to decimal exactly, so the stored value differs from the exact product
        /// only when decimal multiply must round past its significant digits, or throws
        /// OverflowException past its range.
        /// </summary>
        internal override void Op(long[] col1, decimal[] col2, decimal[] res, int count)
        {
            if (HasChecked)
            {
                bool nullCol1 = col[0].AllowNull;
                bool nullCol2 = col[1].AllowNull;
                long first = nullCol1 ? col[0].NullValue.Int64Value : 0;
                decimal second = nullCol2 ? col[1].NullValue.DecimalValue : 0;
                decimal resNull = Output.NullValue.DecimalValue;

                for (int i = 0; i < count && !IsCanceled; i++)
                    if ((nullCol1 && first == col1[i]) || (nullCol2 && second == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = col1[i] * col2[i];
            }
            else
            {
                // The multiply runs in decimal, so the fraction is kept: 5 * 2.9m stores 14.5m.
                for (int i = 0; i < count && !IsCanceled; i++)
                    res[i] = col1[i] * col2[i];
            }

        }
        #endregion binary Math operators -- this * col2

        #region this * col2
        /// <summary>
        /// col1[i] widens implicitly to long, so the multiply runs in long; in the null check first
        /// is an int sentinel compared with the int column and second a long one compared with the
        /// long column.
        /// </summary>
        internal override void Op(int[] col1, long[] col2, long[] res, int count)
        {
            if (HasChecked)
            {
                bool nullCol1 = col[0].AllowNull;
                bool nullCol2 = col[1].AllowNull;
                int first = nullCol1 ? col[0].NullValue.Int32Value : 0;
                long second = nullCol2 ? col[1].NullValue.Int64Value : 0;
                long resNull = Output.NullValue.Int64Value;

                // Sentinel comparisons happen in each column's own type before any widening, so an
                // int sentinel never needs to fit a long one.
                for (int i = 0; i < count && !IsCanceled; i++)
                    if ((nullCol1 && first == col1[i]) || (nullCol2 && second == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = col1[i] * col2[i];
            }
            else
            {
                for (int i = 0; i < count && !IsCanceled; i++)
                    res[i] = col1[i] * col2[i];
            }

        }

        /// <summary>
        /// The low 32 bits of the long product are kept: 2 * 3000000000L is 6000000000, stored as
        /// 1705032704.
        /// </summary>
        internal override void Op(int[] col1, long[] col2, int[] res, int count)
        {
            if (HasChecked)
            {
                bool nullCol1 = col[0].AllowNull;
                bool nullCol2 = col[1].AllowNull;
                int first = nullCol1 ? col[0].NullValue.Int32Value : 0;
                long second = nullCol2 ? col[1].NullValue.Int64Value : 0;
                int resNull = Output.NullValue.Int32Value;

                for (int i = 0; i < count && !IsCanceled; i++)
                    if ((nullCol1 && first == col1[i]) || (nullCol2 && second == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (int)(col1[i] * col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !IsCanceled; i++)
                    res[i] = (int)(col1[i] * col2[i]);
            }

        }

        /// <summary>
        /// The low 16 bits are kept: 3 * 20000L is 60000, stored as -5536.
        /// </summary>
        internal override void Op(int[] col1, long[] col2, short[] res, int count)
        {
            if (HasChecked)
            {
                bool nullCol1 = col[0].AllowNull;
                bool nullCol2 = col[1].AllowNull;
                int first = nullCol1 ? col[0].NullValue.Int32Value : 0;
                long second = nullCol2 ? col[1].NullValue.Int64Value : 0;
                short resNull = Output.NullValue.i2;

                for (int i = 0; i < count && !IsCanceled; i++)
                    if ((nullCol1 && first == col1[i]) || (nullCol2 && second == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (short)(col1[i] * col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !IsCanceled; i++)
                    res[i] = (short)(col1[i] * col2[i]);
            }

        }

        /// <summary>
        /// The low 8 bits are kept: 2 * 100L is 200, stored as -56.
        /// </summary>
        internal override void Op(int[] col1, long[] col2, sbyte[] res, int count)
        {
            if (HasChecked)
            {
                bool nullCol1 = col[0].AllowNull;
                bool nullCol2 = col[1].AllowNull;
                int first = nullCol1 ? col[0].NullValue.Int32Value : 0;
                long second = nullCol2 ? col[1].NullValue.Int64Value : 0;
                sbyte resNull = Output.NullValue.i1;

                for (int i = 0; i < count && !IsCanceled; i++)
                    if ((nullCol1 && first == col1[i]) || (nullCol2 && second == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (sbyte)(col1[i] * col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !IsCanceled; i++)
                    res[i] = (sbyte)(col1[i] * col2[i]);
            }

        }

        /// <summary>
        /// The low 8 bits are kept, read unsigned: 16 * 16L is 256, stored as 0.
        /// </summary>
        internal override void Op(int[] col1, long[] col2, byte[] res, int count)
        {
            if (HasChecked)
            {
                bool nullCol1 = col[0].AllowNull;
                bool nullCol2 = col[1].AllowNull;
                int first = nullCol1 ? col[0].NullValue.Int32Value : 0;
                long second = nullCol2 ? col[1].NullValue.Int64Value : 0;
                byte resNull = Output.NullValue.i1un;

                for (int i = 0; i < count && !IsCanceled; i++)
                    if ((nullCol1 && first == col1[i]) || (nullCol2 && second == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (byte)(col1[i] * col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !IsCanceled; i++)
                    res[i] = (byte)(col1[i] * col2[i]);
            }

        }

        /// <summary>
        /// The low 16 bits of the long product become the char code: 2 * 32768L is 65536, stored as
        /// code 0.
        /// </summary>
        internal override void Op(int[] col1, long[] col2, char[] res, int count)
        {
            if (HasChecked)
            {
                bool nullCol1 = col[0].AllowNull;
                bool nullCol2 = col[1].AllowNull;
                int first = nullCol1 ? col[0].NullValue.Int32Value : 0;
                long second = nullCol2 ? col[1].NullValue.Int64Value : 0;
                char resNull = Output.NullValue.i2un;

                for (int i = 0; i < count && !IsCanceled; i++)
                    if ((nullCol1 && first == col1[i]) || (nullCol2 && second == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (char)(col1[i] * col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !IsCanceled; i++)
                    res[i] = (char)(col1[i] * col2[i]);
            }

        }

        /// <summary>
        /// The long product converts implicitly to double, exact up to 2^53 in magnitude and
        /// rounded to the nearest double beyond that.
        /// </summary>
        internal override void Op(int[] col1, long[] col2, double[] res, int count)
        {
            if (HasChecked)
            {
                bool nullCol1 = col[0].AllowNull;
                bool nullCol2 = col[1].AllowNull;
                int first = nullCol1 ? col[0].NullValue.Int32Value : 0;
                long second = nullCol2 ? col[1].NullValue.Int64Value : 0;
                double resNull = Output.NullValue.ft;

                for (int i = 0; i < count && !IsCanceled; i++)
                    if ((nullCol1 && first == col1[i]) || (nullCol2 && second == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = col1[i] * col2[i];
            }
            else
            {
                for (int i = 0; i < count && !IsCanceled; i++)
                    res[i] = col1[i] * col2[i];
            }

        }

        /// <summary>
        /// The long product converts implicitly to float, so magnitudes above 2^24 may round:
        /// 16777217 * 1L stores 16777216f.
        /// </summary>
        internal override void Op(int[] col1, long[] col2, float[] res, int count)
        {
            if (HasChecked)
            {
                bool nullCol1 = col[0].AllowNull;
                bool nullCol2 = col[1].AllowNull;
                int first = nullCol1 ? col[0].NullValue.Int32Value : 0;
                long second = nullCol2 ? col[1].NullValue.Int64Value : 0;
                float resNull = Output.NullValue.SingleValue;

                for (int i = 0; i < count && !IsCanceled; i++)
                    if ((nullCol1 && first == col1[i]) || (nullCol2 && second == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = col1[i] * col2[i];
            }
            else
            {
                for (int i = 0; i < count && !IsCanceled; i++)
                    res[i] = col1[i] * col2[i];
            }

        }

        /// <summary>
        /// The long product converts to decimal exactly, since decimal covers the whole long range.
        /// </summary>
        internal override void Op(int[] col1, long[] col2, decimal[] res, int count)
        {
            if (HasChecked)
            {
                bool nullCol1 = col[0].AllowNull;
                bool nullCol2 = col[1].AllowNull;
                int first = nullCol1 ? col[0].NullValue.Int32Value : 0;
                long second = nullCol2 ? col[1].NullValue.Int64Value : 0;
                decimal resNull = Output.NullValue.DecimalValue;

                for (int i = 0; i < count && !IsCanceled; i++)
                    if ((nullCol1 && first == col1[i]) || (nullCol2 && second == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (decimal)(col1[i] * col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !IsCanceled; i++)
                    res[i] = (decimal)(col1[i] * col2[i]);
            }

        }
        #endregion this * col2

        #region this * col2
        internal override void Op(int[] col1, int[] col2, long[] res, int count)
        {
            if (HasChecked)
            {
                bool nullCol1 = col[0].AllowNull;
                bool nullCol2 = col[1].AllowNull;
                int first = nullCol1 ? col[0].NullValue.Int32Value : 0;
                int second = nullCol2 ? col[1].NullValue.Int32Value : 0;
                // Both input sentinels are int here, while resNull is Output's long sentinel, so a
                // null position stores a long value with no relation to the int inputs.
                long resNull = Output.NullValue.Int64Value;

                for (int i = 0; i < count && !IsCanceled; i++)
                    if ((nullCol1 && first == col1[i]) || (nullCol2 && second == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (long)col1[i] * col2[i];
            }
            else
            {
                // The first factor is widened to long, so the product does not wrap at the int
                // range: 65536 * 65536 stores 4294967296.
                for (int i = 0; i < count && !IsCanceled; i++)
                    res[i] = (long)col1[i] * col2[i];
            }

        }

        /// <summary>
        /// The multiply runs in int; in an unchecked context an overflow wraps, so 65536 * 65536
        /// stores 0.
        /// </summary>
        internal override void Op(int[] col1, int[] col2, int[] res, int count)
        {
            if (HasChecked)
            {
                bool nullCol1 = col[0].AllowNull;
                bool nullCol2 = col[1].AllowNull;
                int first = nullCol1 ? col[0].NullValue.Int32Value : 0;
                int second = nullCol2 ? col[1].NullValue.Int32Value : 0;
                int resNull = Output.NullValue.Int32Value;

                for (int i = 0; i < count && !IsCanceled; i++)
                    if ((nullCol1 && first == col1[i]) || (nullCol2 && second == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = col1[i] * col2[i];
            }
            else
            {
                for (int i = 0; i < count && !IsCanceled; i++)
                    res[i] = col1[i] * col2[i];
            }

        }

        /// <summary>
        /// The int product is narrowed to its low 16 bits: 300 * 200 is 60000, stored as -5536.
        /// </summary>
        internal override void Op(int[] col1, int[] col2, short[] res, int count)
        {
            if (HasChecked)
            {
                bool nullCol1 = col[0].AllowNull;
                bool nullCol2 = col[1].AllowNull;
                int first = nullCol1 ? col[0].NullValue.Int32Value : 0;
                int second = nullCol2 ? col[1].NullValue.Int32Value : 0;
                short resNull = Output.NullValue.i2;

                for (int i = 0; i < count && !IsCanceled; i++)
                    if ((nullCol1 && first == col1[i]) || (nullCol2 && second == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (short)(col1[i] * col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !IsCanceled; i++)
                    res[i] = (short)(col1[i] * col2[i]);
            }

        }

        /// <summary>
        /// The low 8 bits of the int product are kept: 16 * 8 is 128, stored as -128.
        /// </summary>
        internal override void Op(int[] col1, int[] col2, sbyte[] res, int count)
        {
            if (HasChecked)
            {
                bool nullCol1 = col[0].AllowNull;
                bool nullCol2 = col[1].AllowNull;
                int first = nullCol1 ? col[0].NullValue.Int32Value : 0;
                int second = nullCol2 ? col[1].NullValue.Int32Value : 0;
                sbyte resNull = Output.NullValue.i1;

                for (int i = 0; i < count && !IsCanceled; i++)
                    if ((nullCol1 && first == col1[i]) || (nullCol2 && second == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (sbyte)(col1[i] * col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !IsCanceled; i++)
                    res[i] = (sbyte)(col1[i] * col2[i]);
            }

        }

        /// <summary>
        /// The low 8 bits are kept, read unsigned: -2 * 1 stores 254.
        /// </summary>
        internal override void Op(int[] col1, int[] col2, byte[] res, int count)
        {
            if (HasChecked)
            {
                bool nullCol1 = col[0].AllowNull;
                bool nullCol2 = col[1].AllowNull;
                int first = nullCol1 ? col[0].NullValue.Int32Value : 0;
                int second = nullCol2 ? col[1].NullValue.Int32Value : 0;
                byte resNull = Output.NullValue.i1un;

                for (int i = 0; i < count && !IsCanceled; i++)
                    if ((nullCol1 && first == col1[i]) || (nullCol2 && second == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (byte)(col1[i] * col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !IsCanceled; i++)
                    res[i] = (byte)(col1[i] * col2[i]);
            }

        }

        /// <summary>
        /// The low 16 bits of the int product become the char code, so 256 * 256 stores code 0 and
        /// -1 * 1 stores code 65535.
        /// </summary>
        internal override void Op(int[] col1, int[] col2, char[] res, int count)
        {
            if (HasChecked)
            {
                bool nullCol1 = col[0].AllowNull;
                bool nullCol2 = col[1].AllowNull;
                int first = nullCol1 ? col[0].NullValue.Int32Value : 0;
                int second = nullCol2 ? col[1].NullValue.Int32Value : 0;
                char resNull = Output.NullValue.i2un;

                for (int i = 0; i < count && !IsCanceled; i++)
                    if ((nullCol1 && first == col1[i]) || (nullCol2 && second == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (char)(col1[i] * col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !IsCanceled; i++)
                    res[i] = (char)(col1[i] * col2[i]);
            }

        }

        /// <summary>
        /// The product is formed in int and only then widened to double, unlike the decimal
        /// overload below, which widens col1 to long before multiplying.
        /// </summary>
        internal override void Op(int[] col1, int[] col2, double[] res, int count)
        {
            if (HasChecked)
            {
                bool nullCol1 = col[0].AllowNull;
                bool nullCol2 = col[1].AllowNull;
                int first = nullCol1 ? col[0].NullValue.Int32Value : 0;
                int second = nullCol2 ? col[1].NullValue.Int32Value : 0;
                double resNull = Output.NullValue.ft;

                for (int i = 0; i < count && !IsCanceled; i++)
                    if ((nullCol1 && first == col1[i]) || (nullCol2 && second == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = col1[i] * col2[i];
            }
            else
            {
                for (int i = 0; i < count && !IsCanceled; i++)
                    res[i] = col1[i] * col2[i];
            }

        }

        /// <summary>
        /// The int product converts implicitly to float, rounding above 2^24 in magnitude: 4097 *
        /// 4097 is 16785409, stored as 16785408f.
        /// </summary>
        internal override void Op(int[] col1, int[] col2, float[] res, int count)
        {
            if (HasChecked)
            {
                bool nullCol1 = col[0].AllowNull;
                bool nullCol2 = col[1].AllowNull;
                int first = nullCol1 ? col[0].NullValue.Int32Value : 0;
                int second = nullCol2 ? col[1].NullValue.Int32Value : 0;
                float resNull = Output.NullValue.SingleValue;

                for (int i = 0; i < count && !IsCanceled; i++)
                    if ((nullCol1 && first == col1[i]) || (nullCol2 && second == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = col1[i] * col2[i];
            }
            else
            {
                for (int i = 0; i < count && !IsCanceled; i++)
                    res[i] = col1[i] * col2[i];
            }

        }

        internal override void Op(int[] col1, int[] col2, decimal[] res, int count)
        {
            if (HasChecked)
            {
                bool nullCol1 = col[0].AllowNull;
                bool nullCol2 = col[1].AllowNull;
                int first = nullCol1 ? col[0].NullValue.Int32Value : 0;
                int second = nullCol2 ? col[1].NullValue.Int32Value : 0;
                // Matched positions get Output's decimal sentinel; the int sentinels are only
                // compared, never converted.
                decimal resNull = Output.NullValue.DecimalValue;

                for (int i = 0; i < count && !IsCanceled; i++)
                    if ((nullCol1 && first == col1[i]) || (nullCol2 && second == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (decimal)((long)col1[i] * col2[i]);
            }
            else
            {
                // The product is formed in long before the conversion to decimal, so 65536 * 65536
                // stores 4294967296m.
                for (int i = 0; i < count && !IsCanceled; i++)
                    res[i] = (decimal)((long)col1[i] * col2[i]);
            }

        }
        #endregion this * col2
    }
}
