/*
 * Performs element-wise division of a decimal column by a second column of short, sbyte, byte,
 * char or double values, writing count quotients into a result array of another numeric or char
 * type. For integral divisors, the decimal operand is narrowed to the divisor's type and divided
 * with truncating integer division. For double divisors, the division is floating-point and the
 * quotient is then narrowed. When _allowNull is set, each row is first checked against the null
 * sentinels of the two input columns in _columns; a match writes the _resultColumn sentinel
 * instead. Every loop polls _cancelled and stops early, leaving the rest of res untouched.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
    /// <summary>
    /// The kernels keep no state of their own. They read _allowNull, _cancelled, _columns and
    /// _resultColumn, none of which are declared in this class, so these come from the
    /// BinaryOperation hierarchy.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
    internal class DivBinary : BinaryOperation
    {
        /// <summary>
        /// Divides decimal by short into float. (short)col1[i] truncates toward zero, and two
        /// shorts divide as ints, so the fraction is lost before the float conversion: 7.9m and 2
        /// give 7 / 2 = 3, stored as 3f, not 3.95f. A decimal outside the short range makes the
        /// explicit conversion throw OverflowException, and a zero divisor throws
        /// DivideByZeroException.
        /// </summary>
        internal override void Op(decimal[] col1, short[] col2, float[] res, int count)
        {
            // _allowNull picks the sentinel-checking loop. The other branch divides every row as
            // is, so a stored sentinel value there is treated as an ordinary number.
            if (_allowNull)
            {
                // Flags and sentinels are read once, so the loop only compares locals. When a
                // column disallows nulls, its sentinel local is zero but is never consulted,
                // because the flag guards each comparison.
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0m;
                short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
                float nullValue3 = _resultColumn.NullValue.floatValue;
                // _cancelled is rechecked on every row; if it turns true mid-run, rows from that
                // index to count - 1 keep whatever res already held. A count of zero or less runs
                // no iterations. Arrays shorter than count throw IndexOutOfRangeException.
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    // && binds tighter than ||, so this reads (allowNull1 && match1) ||
                    // (allowNull2 && match2). A sentinel in either operand makes the row null and
                    // skips the division, so if column 2's sentinel is 0, null rows never reach a
                    // division by zero.
                    if (allowNull1 && nullValue1 == col1[i] ||
                        allowNull2 && nullValue2 == col2[i])
                        res[i] = nullValue3;
                    else
                        res[i] = (short)col1[i] / col2[i];
                }
            }
            else
            {
                // Every row is divided here, so a zero divisor throws DivideByZeroException and
                // the remaining rows are not processed.
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (short)col1[i] / col2[i];
            }
        }

        /// <summary>
        /// Decimal by short into decimal. The int quotient widens to decimal, so the result is
        /// always whole: -7.9m and 2 give (short)-7.9m = -7, then -7 / 2 = -3 (truncation toward
        /// zero), stored as -3m.
        /// </summary>
        internal override void Op(decimal[] col1, short[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0m;
                short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
                decimal nullValue3 = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    // Decimal equality ignores trailing zeros, so a sentinel of 1.0m also matches
                    // a stored 1.00m.
                    if (allowNull1 && nullValue1 == col1[i] ||
                        allowNull2 && nullValue2 == col2[i])
                        res[i] = nullValue3;
                    else
                        res[i] = (decimal)((short)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (decimal)((short)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Decimal by sbyte into long. The decimal must narrow to sbyte, so only values whose
        /// integral part lies in -128..127 convert; 200.5m throws OverflowException. The int
        /// quotient widens to long without loss: 100.9m and 3 give 100 / 3 = 33L.
        /// </summary>
        internal override void Op(decimal[] col1, sbyte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0m;
                sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                long nullValue3 = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    // Column 1 is tested first; when it matches, the column 2 comparison is not
                    // evaluated and the long sentinel is written.
                    if (allowNull1 && nullValue1 == col1[i] ||
                        allowNull2 && nullValue2 == col2[i])
                        res[i] = nullValue3;
                    else
                        res[i] = (sbyte)col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (sbyte)col1[i] / col2[i];
            }
        }

        /// <summary>
        /// Decimal by sbyte into int. Two sbytes promote to int, so every quotient fits: even -128
        /// / -1 yields 128 here, a value the sbyte-result variant cannot hold.
        /// </summary>
        internal override void Op(decimal[] col1, sbyte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0m;
                sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                int nullValue3 = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if (allowNull1 && nullValue1 == col1[i] ||
                        allowNull2 && nullValue2 == col2[i])
                        res[i] = nullValue3;
                    else
                        res[i] = (sbyte)col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (sbyte)col1[i] / col2[i];
            }
        }

        /// <summary>
        /// Decimal by sbyte into short. The int quotient lies in -128..128, so the explicit (short)
        /// cast never changes the value: 90.2m and -4 give 90 / -4 = -22.
        /// </summary>
        internal override void Op(decimal[] col1, sbyte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0m;
                sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                short nullValue3 = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if (allowNull1 && nullValue1 == col1[i] ||
                        allowNull2 && nullValue2 == col2[i])
                        res[i] = nullValue3;
                    else
                        res[i] = (short)((sbyte)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (short)((sbyte)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Decimal by sbyte into sbyte. Every quotient fits sbyte except -128 / -1 = 128. That case
        /// lies outside the (sbyte) range, and what the cast does with it depends on whether the
        /// build checks arithmetic overflow.
        /// </summary>
        internal override void Op(decimal[] col1, sbyte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0m;
                sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                sbyte nullValue3 = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if (allowNull1 && nullValue1 == col1[i] ||
                        allowNull2 && nullValue2 == col2[i])
                        res[i] = nullValue3;
                    else
                        res[i] = (sbyte)((sbyte)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (sbyte)((sbyte)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Decimal by sbyte into byte. Non-negative quotients (at most 128) convert unchanged.
        /// Negative ones, such as 50m / -5 = -10, lie outside byte's 0..255 range, and the cast's
        /// handling of them depends on the build's overflow checking.
        /// </summary>
        internal override void Op(decimal[] col1, sbyte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0m;
                sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                byte nullValue3 = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if (allowNull1 && nullValue1 == col1[i] ||
                        allowNull2 && nullValue2 == col2[i])
                        res[i] = nullValue3;
                    else
                        res[i] = (byte)((sbyte)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (byte)((sbyte)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Decimal by sbyte into char. The int quotient is stored as the UTF-16 code unit with that
        /// value, so 97m / 1 = 97 becomes 'a'. Negative quotients lie outside char's 0..65535
        /// range.
        /// </summary>
        internal override void Op(decimal[] col1, sbyte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0m;
                sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                char nullValue3 = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if (allowNull1 && nullValue1 == col1[i] ||
                        allowNull2 && nullValue2 == col2[i])
                        res[i] = nullValue3;
                    else
                        res[i] = (char)((sbyte)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (char)((sbyte)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Decimal by sbyte into double. The division is integral on int operands, so the double
        /// receives a whole number: 9.99m and 2 give 9 / 2 = 4, stored as 4.0.
        /// </summary>
        internal override void Op(decimal[] col1, sbyte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0m;
                sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                double nullValue3 = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    // The null test runs before the narrowing conversion. A column-1 sentinel
                    // outside the sbyte range is therefore caught here instead of throwing
                    // OverflowException, provided allowNull1 is set.
                    if (allowNull1 && nullValue1 == col1[i] ||
                        allowNull2 && nullValue2 == col2[i])
                        res[i] = nullValue3;
                    else
                        res[i] = (sbyte)col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (sbyte)col1[i] / col2[i];
            }
        }

        /// <summary>
        /// Decimal by sbyte into float. The quotient's magnitude is at most 128, well within the
        /// range float holds exactly, so the float carries the truncated quotient precisely.
        /// </summary>
        internal override void Op(decimal[] col1, sbyte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0m;
                sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                float nullValue3 = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if (allowNull1 && nullValue1 == col1[i] ||
                        allowNull2 && nullValue2 == col2[i])
                        res[i] = nullValue3;
                    else
                        res[i] = (sbyte)col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (sbyte)col1[i] / col2[i];
            }
        }

        /// <summary>
        /// Decimal by sbyte into decimal. The result keeps none of col1's fraction or scale: 12.50m
        /// and 5 give 12 / 5 = 2, stored as 2m rather than 2.5m.
        /// </summary>
        internal override void Op(decimal[] col1, sbyte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0m;
                sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                decimal nullValue3 = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if (allowNull1 && nullValue1 == col1[i] ||
                        allowNull2 && nullValue2 == col2[i])
                        res[i] = nullValue3;
                    else
                        res[i] = (decimal)((sbyte)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (decimal)((sbyte)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Decimal by byte into long. The decimal narrows to byte, so any value at or below -1m or
        /// at or above 256m throws OverflowException, while -0.5m truncates to 0 and converts. Both
        /// bytes promote to int, so quotients lie in 0..255.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0m;
                byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                long nullValue3 = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    // Both comparisons use the column's own type, decimal for col1 and byte for
                    // col2, so no conversion happens before a row is judged null.
                    if (allowNull1 && nullValue1 == col1[i] ||
                        allowNull2 && nullValue2 == col2[i])
                        res[i] = nullValue3;
                    else
                        res[i] = (byte)col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (byte)col1[i] / col2[i];
            }
        }

        /// <summary>
        /// Decimal by byte into int: 255.9m and 2 give (byte)255.9m = 255, then 255 / 2 = 127.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0m;
                byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                int nullValue3 = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if (allowNull1 && nullValue1 == col1[i] ||
                        allowNull2 && nullValue2 == col2[i])
                        res[i] = nullValue3;
                    else
                        res[i] = (byte)col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (byte)col1[i] / col2[i];
            }
        }

        /// <summary>
        /// Decimal by byte into short. Quotients of two bytes stay within 0..255, so the (short)
        /// cast never alters the value.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0m;
                byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                short nullValue3 = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if (allowNull1 && nullValue1 == col1[i] ||
                        allowNull2 && nullValue2 == col2[i])
                        res[i] = nullValue3;
                    else
                        res[i] = (short)((byte)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (short)((byte)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Decimal by byte into sbyte. Quotients up to 127 convert unchanged. Those from 128 to
        /// 255, such as 200m / 1, exceed sbyte's maximum, and the (sbyte) cast's handling of them
        /// depends on the build's overflow checking.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0m;
                byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                sbyte nullValue3 = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if (allowNull1 && nullValue1 == col1[i] ||
                        allowNull2 && nullValue2 == col2[i])
                        res[i] = nullValue3;
                    else
                        res[i] = (sbyte)((byte)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (sbyte)((byte)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Decimal by byte into byte. A quotient of non-negative integers never exceeds its
        /// dividend, so the (byte) cast always preserves the value: 250.4m and 3 give 250 / 3 = 83.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0m;
                byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                byte nullValue3 = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if (allowNull1 && nullValue1 == col1[i] ||
                        allowNull2 && nullValue2 == col2[i])
                        res[i] = nullValue3;
                    else
                        res[i] = (byte)((byte)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (byte)((byte)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Decimal by byte into char. Quotients 0..255 become the code units of the same value, so
        /// 65m / 1 gives 'A'.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0m;
                byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                char nullValue3 = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if (allowNull1 && nullValue1 == col1[i] ||
                        allowNull2 && nullValue2 == col2[i])
                        res[i] = nullValue3;
                    else
                        res[i] = (char)((byte)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (char)((byte)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Decimal by byte into double. Despite the floating result type, the division is integral,
        /// so 5m and 2 give 2.0, not 2.5.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0m;
                byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                double nullValue3 = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if (allowNull1 && nullValue1 == col1[i] ||
                        allowNull2 && nullValue2 == col2[i])
                        res[i] = nullValue3;
                    else
                        res[i] = (byte)col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (byte)col1[i] / col2[i];
            }
        }

        /// <summary>
        /// Decimal by byte into float. The division is the same integral division as in the double
        /// variant, and the float gets the whole-number quotient exactly.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0m;
                byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                float nullValue3 = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if (allowNull1 && nullValue1 == col1[i] ||
                        allowNull2 && nullValue2 == col2[i])
                        res[i] = nullValue3;
                    else
                        res[i] = (byte)col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (byte)col1[i] / col2[i];
            }
        }

        /// <summary>
        /// Decimal by byte into decimal. The result has no fractional part: 10.75m and 4 give 10 /
        /// 4 = 2m.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0m;
                byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                decimal nullValue3 = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if (allowNull1 && nullValue1 == col1[i] ||
                        allowNull2 && nullValue2 == col2[i])
                        res[i] = nullValue3;
                    else
                        res[i] = (decimal)((byte)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (decimal)((byte)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Decimal by char into long. (char)col1[i] is an explicit decimal-to-char conversion that
        /// truncates and accepts 0..65535, throwing OverflowException outside that range. Both
        /// chars then promote to int and divide as numbers: 130m divided by 'A' (65) gives 2L.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0m;
                // The '\0' fallback only fills the local. allowNull2 guards its use, so a real
                // '\0' in col2 is not treated as null when the column disallows nulls.
                char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : '\0';
                long nullValue3 = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if (allowNull1 && nullValue1 == col1[i] ||
                        allowNull2 && nullValue2 == col2[i])
                        res[i] = nullValue3;
                    else
                        res[i] = (char)col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (char)col1[i] / col2[i];
            }
        }

        /// <summary>
        /// Decimal by char into int. Char operands act as unsigned 16-bit numbers, so quotients lie
        /// in 0..65535 and always fit int.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0m;
                char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : '\0';
                int nullValue3 = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    // A '\0' divisor in a non-null row throws DivideByZeroException, because char
                    // zero is integer zero after promotion.
                    if (allowNull1 && nullValue1 == col1[i] ||
                        allowNull2 && nullValue2 == col2[i])
                        res[i] = nullValue3;
                    else
                        res[i] = (char)col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (char)col1[i] / col2[i];
            }
        }

        /// <summary>
        /// Decimal by char into short. Quotients above 32767, such as 40000m / 1, exceed short's
        /// range, and the (short) cast's handling of them depends on the build's overflow checking.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0m;
                char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : '\0';
                short nullValue3 = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if (allowNull1 && nullValue1 == col1[i] ||
                        allowNull2 && nullValue2 == col2[i])
                        res[i] = nullValue3;
                    else
                        res[i] = (short)((char)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (short)((char)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Decimal by char into sbyte. Only quotients 0..127 fit: 300m and 2 give 150, which lies
        /// outside sbyte, while 300m and 3 give 100.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0m;
                char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : '\0';
                sbyte nullValue3 = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if (allowNull1 && nullValue1 == col1[i] ||
                        allowNull2 && nullValue2 == col2[i])
                        res[i] = nullValue3;
                    else
                        res[i] = (sbyte)((char)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (sbyte)((char)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Decimal by char into byte. Quotients 0..255 are kept as is: 1000m and 5 give 200,
        /// whereas 1000m and 2 give 500, outside byte.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0m;
                char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : '\0';
                byte nullValue3 = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if (allowNull1 && nullValue1 == col1[i] ||
                        allowNull2 && nullValue2 == col2[i])
                        res[i] = nullValue3;
                    else
                        res[i] = (byte)((char)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (byte)((char)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Decimal by char into char. The quotient never exceeds its dividend, so the (char) cast
        /// preserves the value: 122m divided by the char with code 2 gives code 61.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0m;
                char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : '\0';
                char nullValue3 = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if (allowNull1 && nullValue1 == col1[i] ||
                        allowNull2 && nullValue2 == col2[i])
                        res[i] = nullValue3;
                    else
                        res[i] = (char)((char)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (char)((char)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Decimal by char into double. Integer division happens first, so 100m divided by the char
        /// with code 3 gives 33, stored as 33.0.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0m;
                char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : '\0';
                double nullValue3 = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if (allowNull1 && nullValue1 == col1[i] ||
                        allowNull2 && nullValue2 == col2[i])
                        res[i] = nullValue3;
                    else
                        res[i] = (char)col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (char)col1[i] / col2[i];
            }
        }

        /// <summary>
        /// Decimal by char into float. Every quotient up to 65535 is exactly representable in
        /// float, so no rounding occurs.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0m;
                char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : '\0';
                float nullValue3 = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if (allowNull1 && nullValue1 == col1[i] ||
                        allowNull2 && nullValue2 == col2[i])
                        res[i] = nullValue3;
                    else
                        res[i] = (char)col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (char)col1[i] / col2[i];
            }
        }

        /// <summary>
        /// Decimal by char into decimal. The result is a whole number: 99.9m and 10 give 99 / 10 =
        /// 9m.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0m;
                char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : '\0';
                decimal nullValue3 = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if (allowNull1 && nullValue1 == col1[i] ||
                        allowNull2 && nullValue2 == col2[i])
                        res[i] = nullValue3;
                    else
                        res[i] = (decimal)((char)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (decimal)((char)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Decimal by double into long, the only family here with floating division. col1[i]
        /// converts to double, which can round decimals with more significant digits than double
        /// holds, and the (long) cast then truncates toward zero: 7.5m / 2.0 = 3.75 gives 3, and
        /// -7.5m / 2.0 gives -3. A zero divisor yields infinity or NaN instead of throwing.
        /// Converting those to an integral type gives an unspecified value when unchecked, or
        /// OverflowException when checked.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0m;
                // The double column's sentinel is matched with ==, so a NaN sentinel would never
                // match any row, while 0.0 and -0.0 compare equal.
                double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0.0;
                long nullValue3 = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if (allowNull1 && nullValue1 == col1[i] ||
                        allowNull2 && nullValue2 == col2[i])
                        res[i] = nullValue3;
                    else
                        res[i] = (long)((double)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (long)((double)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Decimal by double into int. In-range quotients truncate: 9.99m / 3.0 = 3.33 gives 3. A
        /// quotient like 1e10m / 2.0 = 5e9 exceeds int's range and falls under the same checked or
        /// unchecked rule as infinity.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0m;
                double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0.0;
                int nullValue3 = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if (allowNull1 && nullValue1 == col1[i] ||
                        allowNull2 && nullValue2 == col2[i])
                        res[i] = nullValue3;
                    else
                        res[i] = (int)((double)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (int)((double)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Decimal by double into short. Fractions are dropped toward zero, so 1.0m / 3.0 gives 0
        /// and -5m / 2.0 gives -2.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0m;
                double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0.0;
                short nullValue3 = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if (allowNull1 && nullValue1 == col1[i] ||
                        allowNull2 && nullValue2 == col2[i])
                        res[i] = nullValue3;
                    else
                        res[i] = (short)((double)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (short)((double)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Decimal by double into sbyte. Quotients must truncate into -128..127: 255m / 2.0 = 127.5
        /// truncates to 127 and fits, while 256m / 2.0 = 128 does not.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0m;
                double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0.0;
                sbyte nullValue3 = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if (allowNull1 && nullValue1 == col1[i] ||
                        allowNull2 && nullValue2 == col2[i])
                        res[i] = nullValue3;
                    else
                        res[i] = (sbyte)((double)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (sbyte)((double)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Decimal by double into byte: 0.5m / 0.25 = 2.0 gives 2. Negative quotients between -1
        /// and 0, such as -0.5, truncate to 0 and fit, while -1.0 and below lie outside byte.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0m;
                double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0.0;
                byte nullValue3 = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    // A row counts as null when either input holds its column's sentinel. The
                    // division, and any conversion issue with infinity or NaN, is then skipped for
                    // that row.
                    if (allowNull1 && nullValue1 == col1[i] ||
                        allowNull2 && nullValue2 == col2[i])
                        res[i] = nullValue3;
                    else
                        res[i] = (byte)((double)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (byte)((double)col1[i] / col2[i]);
            }
        }
    }
}
