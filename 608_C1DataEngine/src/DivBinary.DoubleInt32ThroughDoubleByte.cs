#define OBFUSCATEDLL
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
    /// <summary>
    /// Divides a column of doubles by a column of whole numbers, row by row. Each Op overload fixes
    /// the divisor type and the result type. The divisor is widened to double, so every quotient is
    /// a floating division, never an integer division, and it is cast to the result type
    /// afterwards.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
    [DoNotObfuscateType]
#endif
    partial class DivBinary : BinaryOperation
    {
        #region int operations
        /// <summary>
        /// int result: the double quotient is truncated toward zero, e.g. 7.0 / 2 = 3.5 gives 3 and
        /// -7.0 / 2 = -3.5 gives -3. The cast is unchecked, so a quotient outside the int range
        /// gives an unspecified value rather than an exception. So does the Infinity or NaN from a
        /// zero divisor. col1, col2 and res must each hold at least count elements.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, int[] res, int count)
        {
            double nvInt64 = 0;
            int nvInt32 = 0;
            // Read once before the loop; every null row receives this same marker.
            int nvInt = _resultColumn.NullValue.intValue;
            int i;
            // Marker comparisons run only on this branch. When _allowNull is false, a row that
            // holds a column's marker is divided like any other row.
            if (_allowNull)
            {
                bool n1 = _columns[0].AllowNull;
                bool n2 = _columns[1].AllowNull;
                // These markers stay 0 when a column disallows null. The row test checks n1 and n2
                // first, and && short-circuits, so a real 0 in the data is never taken for null.
                if (n1) nvInt64 = _columns[0].NullValue.doubleValue;
                if (n2) nvInt32 = _columns[1].NullValue.intValue;
                for (i = 0; i < count; ++i)
                {
                    // Cancellation is checked before each row. After a break, rows from i to count
                    // - 1 keep whatever res already held, and earlier rows are final.
                    if (_cancelled) break;
                    // The null test runs before the division, so a row whose divisor holds its
                    // marker is never divided. Either operand holding its marker is enough.
                    if ((n1 && nvInt64 == col1[i])
                        || (n2 && nvInt32 == col2[i]))
                        res[i] = nvInt;
                    else
                        res[i] = (int)((col1[i]) / col2[i]);
                }
            }
            else
            {
                // No marker is written on this path. Every row up to count, or up to cancellation,
                // gets a quotient.
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    res[i] = (int)((col1[i]) / col2[i]);
                }
            }
        }

        /// <summary>
        /// short result: truncated toward zero, e.g. 100.5 / 2 = 50.25 gives 50. The cast is
        /// unchecked, so the quotient must fit the short range.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, short[] res, int count)
        {
            double nvInt64 = 0;
            int nvInt32 = 0;
            short nvInt = _resultColumn.NullValue.shortValue;
            int i;
            if (_allowNull)
            {
                bool n1 = _columns[0].AllowNull;
                bool n2 = _columns[1].AllowNull;
                if (n1) nvInt64 = _columns[0].NullValue.doubleValue;
                if (n2) nvInt32 = _columns[1].NullValue.intValue;
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    if ((n1 && nvInt64 == col1[i])
                        || (n2 && nvInt32 == col2[i]))
                        res[i] = nvInt;
                    else
                        res[i] = (short)((col1[i]) / col2[i]);
                }
            }
            else
            {
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    res[i] = (short)((col1[i]) / col2[i]);
                }
            }
        }

        /// <summary>
        /// sbyte result: e.g. -9.0 / 4 = -2.25 gives -2. The cast is unchecked, so the quotient
        /// must fit -128 to 127.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, sbyte[] res, int count)
        {
            double nvInt64 = 0;
            int nvInt32 = 0;
            sbyte nvInt = _resultColumn.NullValue.sbyteValue;
            int i;
            if (_allowNull)
            {
                bool n1 = _columns[0].AllowNull;
                bool n2 = _columns[1].AllowNull;
                if (n1) nvInt64 = _columns[0].NullValue.doubleValue;
                if (n2) nvInt32 = _columns[1].NullValue.intValue;
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    if ((n1 && nvInt64 == col1[i])
                        || (n2 && nvInt32 == col2[i]))
                        res[i] = nvInt;
                    else
                        res[i] = (sbyte)((col1[i]) / col2[i]);
                }
            }
            else
            {
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    res[i] = (sbyte)((col1[i]) / col2[i]);
                }
            }
        }

        /// <summary>
        /// byte result: e.g. 255.0 / 2 = 127.5 gives 127. The cast is unchecked, so the quotient
        /// must fit 0 to 255, and a negative quotient has no defined byte value.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, byte[] res, int count)
        {
            double nvInt64 = 0;
            int nvInt32 = 0;
            byte nvInt = _resultColumn.NullValue.byteValue;
            int i;
            if (_allowNull)
            {
                bool n1 = _columns[0].AllowNull;
                bool n2 = _columns[1].AllowNull;
                if (n1) nvInt64 = _columns[0].NullValue.doubleValue;
                if (n2) nvInt32 = _columns[1].NullValue.intValue;
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    if ((n1 && nvInt64 == col1[i])
                        || (n2 && nvInt32 == col2[i]))
                        res[i] = nvInt;
                    else
                        res[i] = (byte)((col1[i]) / col2[i]);
                }
            }
            else
            {
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    res[i] = (byte)((col1[i]) / col2[i]);
                }
            }
        }

        /// <summary>
        /// char result: the truncated quotient becomes a UTF-16 code unit, e.g. 130.0 / 2 = 65
        /// gives character code 65. It must fit 0 to 65535.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, char[] res, int count)
        {
            double nvInt64 = 0;
            int nvInt32 = 0;
            char nvInt = _resultColumn.NullValue.charValue;
            int i;
            if (_allowNull)
            {
                bool n1 = _columns[0].AllowNull;
                bool n2 = _columns[1].AllowNull;
                if (n1) nvInt64 = _columns[0].NullValue.doubleValue;
                if (n2) nvInt32 = _columns[1].NullValue.intValue;
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    if ((n1 && nvInt64 == col1[i])
                        || (n2 && nvInt32 == col2[i]))
                        res[i] = nvInt;
                    else
                        res[i] = (char)((col1[i]) / col2[i]);
                }
            }
            else
            {
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    res[i] = (char)((col1[i]) / col2[i]);
                }
            }
        }

        /// <summary>
        /// double result: the cast changes nothing. A zero divisor stores positive or negative
        /// Infinity, or NaN for 0.0 / 0, and nothing throws.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, double[] res, int count)
        {
            double nvInt64 = 0;
            int nvInt32 = 0;
            double nvInt = _resultColumn.NullValue.doubleValue;
            int i;
            if (_allowNull)
            {
                bool n1 = _columns[0].AllowNull;
                bool n2 = _columns[1].AllowNull;
                if (n1) nvInt64 = _columns[0].NullValue.doubleValue;
                if (n2) nvInt32 = _columns[1].NullValue.intValue;
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    if ((n1 && nvInt64 == col1[i])
                        || (n2 && nvInt32 == col2[i]))
                        res[i] = nvInt;
                    else
                        res[i] = (double)((col1[i]) / col2[i]);
                }
            }
            else
            {
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    res[i] = (double)((col1[i]) / col2[i]);
                }
            }
        }

        /// <summary>
        /// float result: the quotient is rounded to the nearest float, e.g. 1.0 / 3 gives
        /// 0.33333334f. Magnitudes beyond the float range become Infinity.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, float[] res, int count)
        {
            double nvInt64 = 0;
            int nvInt32 = 0;
            float nvInt = _resultColumn.NullValue.floatValue;
            int i;
            if (_allowNull)
            {
                bool n1 = _columns[0].AllowNull;
                bool n2 = _columns[1].AllowNull;
                if (n1) nvInt64 = _columns[0].NullValue.doubleValue;
                if (n2) nvInt32 = _columns[1].NullValue.intValue;
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    if ((n1 && nvInt64 == col1[i])
                        || (n2 && nvInt32 == col2[i]))
                        res[i] = nvInt;
                    else
                        res[i] = (float)((col1[i]) / col2[i]);
                }
            }
            else
            {
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    res[i] = (float)((col1[i]) / col2[i]);
                }
            }
        }

        /// <summary>
        /// decimal result: unlike the other casts, converting NaN, Infinity or a value beyond the
        /// decimal range throws OverflowException. A zero divisor in a non-null row therefore ends
        /// the loop with an exception, and later rows stay unwritten.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, decimal[] res, int count)
        {
            double nvInt64 = 0;
            int nvInt32 = 0;
            decimal nvInt = _resultColumn.NullValue.decimalValue;
            int i;
            if (_allowNull)
            {
                bool n1 = _columns[0].AllowNull;
                bool n2 = _columns[1].AllowNull;
                if (n1) nvInt64 = _columns[0].NullValue.doubleValue;
                if (n2) nvInt32 = _columns[1].NullValue.intValue;
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    if ((n1 && nvInt64 == col1[i])
                        || (n2 && nvInt32 == col2[i]))
                        res[i] = nvInt;
                    else
                        res[i] = (decimal)((col1[i]) / col2[i]);
                }
            }
            else
            {
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    res[i] = (decimal)((col1[i]) / col2[i]);
                }
            }
        }
        #endregion
        #region short operations

        /// <summary>
        /// short divisor, long result: truncated toward zero, e.g. 10.0 / -4 = -2.5 gives -2. The
        /// cast is unchecked, so the quotient must fit the long range.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, long[] res, int count)
        {
            double nvInt64 = 0;
            short nvInt32 = 0;
            long nvInt = _resultColumn.NullValue.longValue;
            int i;
            if (_allowNull)
            {
                bool n1 = _columns[0].AllowNull;
                bool n2 = _columns[1].AllowNull;
                if (n1) nvInt64 = _columns[0].NullValue.doubleValue;
                // The short marker is compared against short divisors, so the match is exact.
                if (n2) nvInt32 = _columns[1].NullValue.shortValue;
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    if ((n1 && nvInt64 == col1[i])
                        || (n2 && nvInt32 == col2[i]))
                        res[i] = nvInt;
                    else
                        res[i] = (long)((col1[i]) / col2[i]);
                }
            }
            else
            {
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    res[i] = (long)((col1[i]) / col2[i]);
                }
            }
        }

        /// <summary>
        /// short divisor, int result: e.g. 1000.0 / 3 = 333.33 gives 333.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, int[] res, int count)
        {
            double nvInt64 = 0;
            short nvInt32 = 0;
            int nvInt = _resultColumn.NullValue.intValue;
            int i;
            if (_allowNull)
            {
                bool n1 = _columns[0].AllowNull;
                bool n2 = _columns[1].AllowNull;
                if (n1) nvInt64 = _columns[0].NullValue.doubleValue;
                if (n2) nvInt32 = _columns[1].NullValue.shortValue;
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    if ((n1 && nvInt64 == col1[i])
                        || (n2 && nvInt32 == col2[i]))
                        res[i] = nvInt;
                    else
                        res[i] = (int)((col1[i]) / col2[i]);
                }
            }
            else
            {
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    res[i] = (int)((col1[i]) / col2[i]);
                }
            }
        }

        /// <summary>
        /// short divisor, short result: e.g. 7.9 / 1 gives 7, because the fraction is dropped even
        /// when the divisor is 1.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, short[] res, int count)
        {
            double nvInt64 = 0;
            short nvInt32 = 0;
            short nvInt = _resultColumn.NullValue.shortValue;
            int i;
            if (_allowNull)
            {
                bool n1 = _columns[0].AllowNull;
                bool n2 = _columns[1].AllowNull;
                if (n1) nvInt64 = _columns[0].NullValue.doubleValue;
                if (n2) nvInt32 = _columns[1].NullValue.shortValue;
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    if ((n1 && nvInt64 == col1[i])
                        || (n2 && nvInt32 == col2[i]))
                        res[i] = nvInt;
                    else
                        res[i] = (short)((col1[i]) / col2[i]);
                }
            }
            else
            {
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    res[i] = (short)((col1[i]) / col2[i]);
                }
            }
        }

        /// <summary>
        /// short divisor, sbyte result: 300.0 / 3 = 100 fits, but 300.0 / 2 = 150 is outside -128
        /// to 127 and, under the unchecked cast, gives an unspecified value.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, sbyte[] res, int count)
        {
            double nvInt64 = 0;
            short nvInt32 = 0;
            sbyte nvInt = _resultColumn.NullValue.sbyteValue;
            int i;
            if (_allowNull)
            {
                bool n1 = _columns[0].AllowNull;
                bool n2 = _columns[1].AllowNull;
                if (n1) nvInt64 = _columns[0].NullValue.doubleValue;
                if (n2) nvInt32 = _columns[1].NullValue.shortValue;
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    if ((n1 && nvInt64 == col1[i])
                        || (n2 && nvInt32 == col2[i]))
                        res[i] = nvInt;
                    else
                        res[i] = (sbyte)((col1[i]) / col2[i]);
                }
            }
            else
            {
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    res[i] = (sbyte)((col1[i]) / col2[i]);
                }
            }
        }

        /// <summary>
        /// short divisor, byte result: e.g. -10.0 / 2 = -5 is outside 0 to 255, so the divisor's
        /// sign matters here.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, byte[] res, int count)
        {
            double nvInt64 = 0;
            short nvInt32 = 0;
            byte nvInt = _resultColumn.NullValue.byteValue;
            int i;
            if (_allowNull)
            {
                bool n1 = _columns[0].AllowNull;
                bool n2 = _columns[1].AllowNull;
                if (n1) nvInt64 = _columns[0].NullValue.doubleValue;
                if (n2) nvInt32 = _columns[1].NullValue.shortValue;
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    if ((n1 && nvInt64 == col1[i])
                        || (n2 && nvInt32 == col2[i]))
                        res[i] = nvInt;
                    else
                        res[i] = (byte)((col1[i]) / col2[i]);
                }
            }
            else
            {
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    res[i] = (byte)((col1[i]) / col2[i]);
                }
            }
        }

        /// <summary>
        /// short divisor, char result: e.g. 194.0 / 2 = 97 gives character code 97.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, char[] res, int count)
        {
            double nvInt64 = 0;
            short nvInt32 = 0;
            char nvInt = _resultColumn.NullValue.charValue;
            int i;
            if (_allowNull)
            {
                bool n1 = _columns[0].AllowNull;
                bool n2 = _columns[1].AllowNull;
                if (n1) nvInt64 = _columns[0].NullValue.doubleValue;
                if (n2) nvInt32 = _columns[1].NullValue.shortValue;
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    if ((n1 && nvInt64 == col1[i])
                        || (n2 && nvInt32 == col2[i]))
                        res[i] = nvInt;
                    else
                        res[i] = (char)((col1[i]) / col2[i]);
                }
            }
            else
            {
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    res[i] = (char)((col1[i]) / col2[i]);
                }
            }
        }

        /// <summary>
        /// short divisor, double result: a zero divisor widens to +0.0, so 1.0 / 0 stores +Infinity
        /// and -1.0 / 0 stores -Infinity.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, double[] res, int count)
        {
            double nvInt64 = 0;
            short nvInt32 = 0;
            double nvInt = _resultColumn.NullValue.doubleValue;
            int i;
            if (_allowNull)
            {
                bool n1 = _columns[0].AllowNull;
                bool n2 = _columns[1].AllowNull;
                if (n1) nvInt64 = _columns[0].NullValue.doubleValue;
                if (n2) nvInt32 = _columns[1].NullValue.shortValue;
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    if ((n1 && nvInt64 == col1[i])
                        || (n2 && nvInt32 == col2[i]))
                        res[i] = nvInt;
                    else
                        res[i] = (double)((col1[i]) / col2[i]);
                }
            }
            else
            {
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    res[i] = (double)((col1[i]) / col2[i]);
                }
            }
        }

        /// <summary>
        /// short divisor, float result: the division is done in double and rounded to float once,
        /// e.g. 2.0 / 3 gives 0.6666667f.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, float[] res, int count)
        {
            double nvInt64 = 0;
            short nvInt32 = 0;
            float nvInt = _resultColumn.NullValue.floatValue;
            int i;
            if (_allowNull)
            {
                bool n1 = _columns[0].AllowNull;
                bool n2 = _columns[1].AllowNull;
                if (n1) nvInt64 = _columns[0].NullValue.doubleValue;
                if (n2) nvInt32 = _columns[1].NullValue.shortValue;
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    if ((n1 && nvInt64 == col1[i])
                        || (n2 && nvInt32 == col2[i]))
                        res[i] = nvInt;
                    else
                        res[i] = (float)((col1[i]) / col2[i]);
                }
            }
            else
            {
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    res[i] = (float)((col1[i]) / col2[i]);
                }
            }
        }

        /// <summary>
        /// short divisor, decimal result: 1e30 / 1 exceeds the decimal range and throws
        /// OverflowException, as do Infinity and NaN.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, decimal[] res, int count)
        {
            double nvInt64 = 0;
            short nvInt32 = 0;
            decimal nvInt = _resultColumn.NullValue.decimalValue;
            int i;
            if (_allowNull)
            {
                bool n1 = _columns[0].AllowNull;
                bool n2 = _columns[1].AllowNull;
                if (n1) nvInt64 = _columns[0].NullValue.doubleValue;
                if (n2) nvInt32 = _columns[1].NullValue.shortValue;
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    if ((n1 && nvInt64 == col1[i])
                        || (n2 && nvInt32 == col2[i]))
                        res[i] = nvInt;
                    else
                        res[i] = (decimal)((col1[i]) / col2[i]);
                }
            }
            else
            {
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    res[i] = (decimal)((col1[i]) / col2[i]);
                }
            }
        }
        #endregion
        #region sbyte operations
        /// <summary>
        /// sbyte divisor, long result: the divisor is -128 to 127, so a nonzero divisor can shrink
        /// col1 by at most a factor of 128.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, long[] res, int count)
        {
            double nvInt64 = 0;
            sbyte nvInt32 = 0;
            long nvInt = _resultColumn.NullValue.longValue;
            int i;
            if (_allowNull)
            {
                bool n1 = _columns[0].AllowNull;
                bool n2 = _columns[1].AllowNull;
                if (n1) nvInt64 = _columns[0].NullValue.doubleValue;
                // The sbyte marker is compared against sbyte divisors, so the match is exact.
                if (n2) nvInt32 = _columns[1].NullValue.sbyteValue;
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    if ((n1 && nvInt64 == col1[i])
                        || (n2 && nvInt32 == col2[i]))
                        res[i] = nvInt;
                    else
                        res[i] = (long)((col1[i]) / col2[i]);
                }
            }
            else
            {
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    res[i] = (long)((col1[i]) / col2[i]);
                }
            }
        }

        /// <summary>
        /// sbyte divisor, int result: since the divisor is at most 128 in magnitude, a large col1
        /// still overflows, e.g. 1e12 / 127 is about 7.87e9, beyond the int range.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, int[] res, int count)
        {
            double nvInt64 = 0;
            sbyte nvInt32 = 0;
            int nvInt = _resultColumn.NullValue.intValue;
            int i;
            if (_allowNull)
            {
                bool n1 = _columns[0].AllowNull;
                bool n2 = _columns[1].AllowNull;
                if (n1) nvInt64 = _columns[0].NullValue.doubleValue;
                if (n2) nvInt32 = _columns[1].NullValue.sbyteValue;
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    if ((n1 && nvInt64 == col1[i])
                        || (n2 && nvInt32 == col2[i]))
                        res[i] = nvInt;
                    else
                        res[i] = (int)((col1[i]) / col2[i]);
                }
            }
            else
            {
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    res[i] = (int)((col1[i]) / col2[i]);
                }
            }
        }

        /// <summary>
        /// sbyte divisor, short result: e.g. 1000.0 / -8 = -125 fits the short range.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, short[] res, int count)
        {
            double nvInt64 = 0;
            sbyte nvInt32 = 0;
            short nvInt = _resultColumn.NullValue.shortValue;
            int i;
            if (_allowNull)
            {
                bool n1 = _columns[0].AllowNull;
                bool n2 = _columns[1].AllowNull;
                if (n1) nvInt64 = _columns[0].NullValue.doubleValue;
                if (n2) nvInt32 = _columns[1].NullValue.sbyteValue;
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    if ((n1 && nvInt64 == col1[i])
                        || (n2 && nvInt32 == col2[i]))
                        res[i] = nvInt;
                    else
                        res[i] = (short)((col1[i]) / col2[i]);
                }
            }
            else
            {
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    res[i] = (short)((col1[i]) / col2[i]);
                }
            }
        }

        /// <summary>
        /// sbyte divisor, sbyte result: e.g. 50.0 / -3 = -16.67 gives -16.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, sbyte[] res, int count)
        {
            double nvInt64 = 0;
            sbyte nvInt32 = 0;
            sbyte nvInt = _resultColumn.NullValue.sbyteValue;
            int i;
            if (_allowNull)
            {
                bool n1 = _columns[0].AllowNull;
                bool n2 = _columns[1].AllowNull;
                if (n1) nvInt64 = _columns[0].NullValue.doubleValue;
                if (n2) nvInt32 = _columns[1].NullValue.sbyteValue;
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    if ((n1 && nvInt64 == col1[i])
                        || (n2 && nvInt32 == col2[i]))
                        res[i] = nvInt;
                    else
                        res[i] = (sbyte)((col1[i]) / col2[i]);
                }
            }
            else
            {
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    res[i] = (sbyte)((col1[i]) / col2[i]);
                }
            }
        }

        /// <summary>
        /// sbyte divisor, byte result: a negative divisor with a positive col1 gives a negative
        /// quotient, which must not reach this cast.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, byte[] res, int count)
        {
            double nvInt64 = 0;
            sbyte nvInt32 = 0;
            byte nvInt = _resultColumn.NullValue.byteValue;
            int i;
            if (_allowNull)
            {
                bool n1 = _columns[0].AllowNull;
                bool n2 = _columns[1].AllowNull;
                if (n1) nvInt64 = _columns[0].NullValue.doubleValue;
                if (n2) nvInt32 = _columns[1].NullValue.sbyteValue;
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    if ((n1 && nvInt64 == col1[i])
                        || (n2 && nvInt32 == col2[i]))
                        res[i] = nvInt;
                    else
                        res[i] = (byte)((col1[i]) / col2[i]);
                }
            }
            else
            {
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    res[i] = (byte)((col1[i]) / col2[i]);
                }
            }
        }

        /// <summary>
        /// sbyte divisor, char result: e.g. 200.0 / 2 = 100 gives character code 100.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, char[] res, int count)
        {
            double nvInt64 = 0;
            sbyte nvInt32 = 0;
            char nvInt = _resultColumn.NullValue.charValue;
            int i;
            if (_allowNull)
            {
                bool n1 = _columns[0].AllowNull;
                bool n2 = _columns[1].AllowNull;
                if (n1) nvInt64 = _columns[0].NullValue.doubleValue;
                if (n2) nvInt32 = _columns[1].NullValue.sbyteValue;
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    if ((n1 && nvInt64 == col1[i])
                        || (n2 && nvInt32 == col2[i]))
                        res[i] = nvInt;
                    else
                        res[i] = (char)((col1[i]) / col2[i]);
                }
            }
            else
            {
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    res[i] = (char)((col1[i]) / col2[i]);
                }
            }
        }

        /// <summary>
        /// sbyte divisor, double result: the quotient is stored unchanged, and a zero divisor
        /// yields Infinity or NaN.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, double[] res, int count)
        {
            double nvInt64 = 0;
            sbyte nvInt32 = 0;
            double nvInt = _resultColumn.NullValue.doubleValue;
            int i;
            if (_allowNull)
            {
                bool n1 = _columns[0].AllowNull;
                bool n2 = _columns[1].AllowNull;
                if (n1) nvInt64 = _columns[0].NullValue.doubleValue;
                if (n2) nvInt32 = _columns[1].NullValue.sbyteValue;
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    if ((n1 && nvInt64 == col1[i])
                        || (n2 && nvInt32 == col2[i]))
                        res[i] = nvInt;
                    else
                        res[i] = (double)((col1[i]) / col2[i]);
                }
            }
            else
            {
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    res[i] = (double)((col1[i]) / col2[i]);
                }
            }
        }

        /// <summary>
        /// sbyte divisor, float result: e.g. 1.0 / 7 gives 0.14285715f, since the double is rounded
        /// to about seven significant digits.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, float[] res, int count)
        {
            double nvInt64 = 0;
            sbyte nvInt32 = 0;
            float nvInt = _resultColumn.NullValue.floatValue;
            int i;
            if (_allowNull)
            {
                bool n1 = _columns[0].AllowNull;
                bool n2 = _columns[1].AllowNull;
                if (n1) nvInt64 = _columns[0].NullValue.doubleValue;
                if (n2) nvInt32 = _columns[1].NullValue.sbyteValue;
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    if ((n1 && nvInt64 == col1[i])
                        || (n2 && nvInt32 == col2[i]))
                        res[i] = nvInt;
                    else
                        res[i] = (float)((col1[i]) / col2[i]);
                }
            }
            else
            {
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    res[i] = (float)((col1[i]) / col2[i]);
                }
            }
        }

        /// <summary>
        /// sbyte divisor, decimal result: a zero divisor in a non-null row throws
        /// OverflowException.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, decimal[] res, int count)
        {
            double nvInt64 = 0;
            sbyte nvInt32 = 0;
            decimal nvInt = _resultColumn.NullValue.decimalValue;
            int i;
            if (_allowNull)
            {
                bool n1 = _columns[0].AllowNull;
                bool n2 = _columns[1].AllowNull;
                if (n1) nvInt64 = _columns[0].NullValue.doubleValue;
                if (n2) nvInt32 = _columns[1].NullValue.sbyteValue;
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    if ((n1 && nvInt64 == col1[i])
                        || (n2 && nvInt32 == col2[i]))
                        res[i] = nvInt;
                    else
                        res[i] = (decimal)((col1[i]) / col2[i]);
                }
            }
            else
            {
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    res[i] = (decimal)((col1[i]) / col2[i]);
                }
            }
        }
        #endregion
        #region byte operations
        /// <summary>
        /// byte divisor, long result: the divisor is 0 to 255 and never negative, so a nonzero
        /// divisor keeps col1's sign, e.g. -9.0 / 2 = -4.5 gives -4.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, long[] res, int count)
        {
            double nvInt64 = 0;
            byte nvInt32 = 0;
            long nvInt = _resultColumn.NullValue.longValue;
            int i;
            if (_allowNull)
            {
                bool n1 = _columns[0].AllowNull;
                bool n2 = _columns[1].AllowNull;
                if (n1) nvInt64 = _columns[0].NullValue.doubleValue;
                // The byte marker is compared against byte divisors, so the match is exact.
                if (n2) nvInt32 = _columns[1].NullValue.byteValue;
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    if ((n1 && nvInt64 == col1[i])
                        || (n2 && nvInt32 == col2[i]))
                        res[i] = nvInt;
                    else
                        res[i] = (long)((col1[i]) / col2[i]);
                }
            }
            else
            {
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    res[i] = (long)((col1[i]) / col2[i]);
                }
            }
        }

        /// <summary>
        /// byte divisor, int result: e.g. 1000.0 / 255 = 3.92 gives 3.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, int[] res, int count)
        {
            double nvInt64 = 0;
            byte nvInt32 = 0;
            int nvInt = _resultColumn.NullValue.intValue;
            int i;
            if (_allowNull)
            {
                bool n1 = _columns[0].AllowNull;
                bool n2 = _columns[1].AllowNull;
                if (n1) nvInt64 = _columns[0].NullValue.doubleValue;
                if (n2) nvInt32 = _columns[1].NullValue.byteValue;
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    if ((n1 && nvInt64 == col1[i])
                        || (n2 && nvInt32 == col2[i]))
                        res[i] = nvInt;
                    else
                        res[i] = (int)((col1[i]) / col2[i]);
                }
            }
            else
            {
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    res[i] = (int)((col1[i]) / col2[i]);
                }
            }
        }

        /// <summary>
        /// byte divisor, short result: e.g. 65535.0 / 2 = 32767.5 gives 32767, the largest short.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, short[] res, int count)
        {
            double nvInt64 = 0;
            byte nvInt32 = 0;
            short nvInt = _resultColumn.NullValue.shortValue;
            int i;
            if (_allowNull)
            {
                bool n1 = _columns[0].AllowNull;
                bool n2 = _columns[1].AllowNull;
                if (n1) nvInt64 = _columns[0].NullValue.doubleValue;
                if (n2) nvInt32 = _columns[1].NullValue.byteValue;
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    if ((n1 && nvInt64 == col1[i])
                        || (n2 && nvInt32 == col2[i]))
                        res[i] = nvInt;
                    else
                        res[i] = (short)((col1[i]) / col2[i]);
                }
            }
            else
            {
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    res[i] = (short)((col1[i]) / col2[i]);
                }
            }
        }

        /// <summary>
        /// byte divisor, sbyte result: e.g. 255.0 / 2 = 127.5 gives 127, the largest sbyte.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, sbyte[] res, int count)
        {
            double nvInt64 = 0;
            byte nvInt32 = 0;
            sbyte nvInt = _resultColumn.NullValue.sbyteValue;
            int i;
            if (_allowNull)
            {
                bool n1 = _columns[0].AllowNull;
                bool n2 = _columns[1].AllowNull;
                if (n1) nvInt64 = _columns[0].NullValue.doubleValue;
                if (n2) nvInt32 = _columns[1].NullValue.byteValue;
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    if ((n1 && nvInt64 == col1[i])
                        || (n2 && nvInt32 == col2[i]))
                        res[i] = nvInt;
                    else
                        res[i] = (sbyte)((col1[i]) / col2[i]);
                }
            }
            else
            {
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    res[i] = (sbyte)((col1[i]) / col2[i]);
                }
            }
        }

        /// <summary>
        /// byte divisor, byte result: a nonnegative col1 over a nonzero byte divisor never exceeds
        /// col1, e.g. 200.0 / 3 gives 66.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, byte[] res, int count)
        {
            double nvInt64 = 0;
            byte nvInt32 = 0;
            byte nvInt = _resultColumn.NullValue.byteValue;
            int i;
            if (_allowNull)
            {
                bool n1 = _columns[0].AllowNull;
                bool n2 = _columns[1].AllowNull;
                if (n1) nvInt64 = _columns[0].NullValue.doubleValue;
                if (n2) nvInt32 = _columns[1].NullValue.byteValue;
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    if ((n1 && nvInt64 == col1[i])
                        || (n2 && nvInt32 == col2[i]))
                        res[i] = nvInt;
                    else
                        res[i] = (byte)((col1[i]) / col2[i]);
                }
            }
            else
            {
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    res[i] = (byte)((col1[i]) / col2[i]);
                }
            }
        }

        /// <summary>
        /// byte divisor, char result: e.g. 97.0 / 1 gives character code 97.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, char[] res, int count)
        {
            double nvInt64 = 0;
            byte nvInt32 = 0;
            char nvInt = _resultColumn.NullValue.charValue;
            int i;
            if (_allowNull)
            {
                bool n1 = _columns[0].AllowNull;
                bool n2 = _columns[1].AllowNull;
                if (n1) nvInt64 = _columns[0].NullValue.doubleValue;
                if (n2) nvInt32 = _columns[1].NullValue.byteValue;
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    if ((n1 && nvInt64 == col1[i])
                        || (n2 && nvInt32 == col2[i]))
                        res[i] = nvInt;
                    else
                        res[i] = (char)((col1[i]) / col2[i]);
                }
            }
            else
            {
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    res[i] = (char)((col1[i]) / col2[i]);
                }
            }
        }

        /// <summary>
        /// byte divisor, double result: a zero divisor stores +Infinity, -Infinity or NaN according
        /// to col1's sign.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, double[] res, int count)
        {
            double nvInt64 = 0;
            byte nvInt32 = 0;
            double nvInt = _resultColumn.NullValue.doubleValue;
            int i;
            if (_allowNull)
            {
                bool n1 = _columns[0].AllowNull;
                bool n2 = _columns[1].AllowNull;
                if (n1) nvInt64 = _columns[0].NullValue.doubleValue;
                if (n2) nvInt32 = _columns[1].NullValue.byteValue;
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    if ((n1 && nvInt64 == col1[i])
                        || (n2 && nvInt32 == col2[i]))
                        res[i] = nvInt;
                    else
                        res[i] = (double)((col1[i]) / col2[i]);
                }
            }
            else
            {
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    res[i] = (double)((col1[i]) / col2[i]);
                }
            }
        }

        /// <summary>
        /// byte divisor, float result: e.g. 5.0 / 4 = 1.25 is exact in float.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, float[] res, int count)
        {
            double nvInt64 = 0;
            byte nvInt32 = 0;
            float nvInt = _resultColumn.NullValue.floatValue;
            int i;
            if (_allowNull)
            {
                bool n1 = _columns[0].AllowNull;
                bool n2 = _columns[1].AllowNull;
                if (n1) nvInt64 = _columns[0].NullValue.doubleValue;
                if (n2) nvInt32 = _columns[1].NullValue.byteValue;
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    if ((n1 && nvInt64 == col1[i])
                        || (n2 && nvInt32 == col2[i]))
                        res[i] = nvInt;
                    else
                        res[i] = (float)((col1[i]) / col2[i]);
                }
            }
            else
            {
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    res[i] = (float)((col1[i]) / col2[i]);
                }
            }
        }

        /// <summary>
        /// byte divisor, decimal result: as in the other decimal overloads, a zero divisor in a
        /// non-null row throws OverflowException, and rows after it stay unwritten.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, decimal[] res, int count)
        {
            double nvInt64 = 0;
            byte nvInt32 = 0;
            decimal nvInt = _resultColumn.NullValue.decimalValue;
            int i;
            if (_allowNull)
            {
                bool n1 = _columns[0].AllowNull;
                bool n2 = _columns[1].AllowNull;
                if (n1) nvInt64 = _columns[0].NullValue.doubleValue;
                if (n2) nvInt32 = _columns[1].NullValue.byteValue;
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    if ((n1 && nvInt64 == col1[i])
                        || (n2 && nvInt32 == col2[i]))
                        res[i] = nvInt;
                    else
                        res[i] = (decimal)((col1[i]) / col2[i]);
                }
            }
            else
            {
                for (i = 0; i < count; ++i)
                {
                    if (_cancelled) break;
                    res[i] = (decimal)((col1[i]) / col2[i]);
                }
            }
        }
        #endregion
    }
}
