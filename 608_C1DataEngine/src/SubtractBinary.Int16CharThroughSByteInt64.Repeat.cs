/*
 * Computes element-wise differences col1[i] - col2[i] for a range of operand and result element
 * types, with one Op override per type triple. Every overload follows the same path: when
 * _allowNull is set, it reads the null sentinel of each nullable operand column and of
 * _resultColumn once. It then writes the result sentinel for any row where either operand equals
 * its column's sentinel, and the plain difference otherwise. Without _allowNull it skips those
 * comparisons. Each loop checks _cancelled before every row, so cancellation can stop work partway
 * through the arrays. The arithmetic follows C# promotion rules: operands widen to a common type,
 * decimal operands are first narrowed to short, and a cast then converts the difference to the
 * result type, which can drop fractions or out-of-range bits.
 */
using System.Reflection;

namespace C1.DataEngine
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class SubtractBinary : BinaryOperation
    {
        /// <summary>
        /// Both short and char promote to int, so the subtraction is exact int arithmetic, and the
        /// int converts implicitly to decimal. Example: 5 - 'A' is 5 - 65 = -60, stored as -60m. No
        /// operand pair can leave the int range, so nothing is lost here.
        /// </summary>
        internal override void Op(short[] col1, char[] col2, decimal[] res, int count)
        {
            // _allowNull is tested once per call, not per row. When it is false, no sentinel
            // comparison happens, so a value that happens to equal a column's NullValue is
            // subtracted like any other value.
            if (_allowNull)
            {
                // Each operand column reports separately whether it can hold nulls. These flags
                // guard the comparisons in the loop, so a column that cannot be null is never
                // tested against its sentinel.
                bool c1AllowNull = _columns[0].AllowNull;
                bool c2AllowNull = _columns[1].AllowNull;
                // When the column cannot be null, this 0 placeholder is never compared, because
                // the c1AllowNull test short-circuits first. It only gives the local a definite
                // value.
                short n1 = c1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                char n2 = c2AllowNull ? _columns[1].NullValue.charValue : (char)0;
                // The result sentinel is read whatever the operand flags say, so
                // _resultColumn.NullValue must hold a usable decimal whenever _allowNull is true.
                decimal nr = _resultColumn.NullValue.decimalValue;

                // _cancelled is read before every row. Once it is set, the loop exits and res
                // keeps whatever it held at and beyond the current index, so a cancelled call
                // leaves res only partly written.
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    // either operand or both are null
                    if ((c1AllowNull && n1 == col1[i]) || (c2AllowNull && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                // Same arithmetic as the null-aware branch, without the per-row sentinel tests.
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = col1[i] - col2[i];
            }
        }
        /// <summary>
        /// The short widens to double and the subtraction runs in double. The (long) cast then
        /// truncates toward zero. Example: 10 - 2.5 = 7.5 stores 7, and 10 - 12.5 = -2.5 stores -2.
        /// In an unchecked context, a NaN or out-of-range difference gives an unspecified long.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowNull = _columns[0].AllowNull;
                bool c2AllowNull = _columns[1].AllowNull;
                short n1 = c1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                // Double sentinel matching is exact equality, so a col2 value that differs from
                // NullValue.doubleValue in any bit is treated as a real value and subtracted.
                double n2 = c2AllowNull ? _columns[1].NullValue.doubleValue : (double)0;
                long nr = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    // either operand or both are null
                    if ((c1AllowNull && n1 == col1[i]) || (c2AllowNull && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = (long)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (long)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// Same double subtraction and truncation toward zero as the long-result overload, narrowed
        /// to int. Example: 100 - 0.75 = 99.25 stores 99.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowNull = _columns[0].AllowNull;
                bool c2AllowNull = _columns[1].AllowNull;
                short n1 = c1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                double n2 = c2AllowNull ? _columns[1].NullValue.doubleValue : (double)0;
                int nr = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    // either operand or both are null
                    if ((c1AllowNull && n1 == col1[i]) || (c2AllowNull && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = (int)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (int)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The double difference is truncated toward zero into short. Example: 3 - 7.9 = -4.9
        /// stores -4. Differences outside -32768..32767 give an unspecified value in an unchecked
        /// context.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowNull = _columns[0].AllowNull;
                bool c2AllowNull = _columns[1].AllowNull;
                short n1 = c1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                double n2 = c2AllowNull ? _columns[1].NullValue.doubleValue : (double)0;
                short nr = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    // either operand or both are null
                    if ((c1AllowNull && n1 == col1[i]) || (c2AllowNull && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = (short)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (short)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The double difference is truncated into sbyte, whose range is -128..127. Example: 50 -
        /// 20.6 = 29.4 stores 29.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowNull = _columns[0].AllowNull;
                bool c2AllowNull = _columns[1].AllowNull;
                short n1 = c1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                double n2 = c2AllowNull ? _columns[1].NullValue.doubleValue : (double)0;
                sbyte nr = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    // either operand or both are null
                    if ((c1AllowNull && n1 == col1[i]) || (c2AllowNull && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (sbyte)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The double difference is truncated into byte, whose range is 0..255. Example: 10 - 2.5 =
        /// 7.5 stores 7. Any difference at or below -1 falls outside that range.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowNull = _columns[0].AllowNull;
                bool c2AllowNull = _columns[1].AllowNull;
                short n1 = c1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                double n2 = c2AllowNull ? _columns[1].NullValue.doubleValue : (double)0;
                byte nr = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    // either operand or both are null
                    if ((c1AllowNull && n1 == col1[i]) || (c2AllowNull && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = (byte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (byte)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The double difference is truncated to a UTF-16 code unit. Example: 100 - 34.9 = 65.1
        /// truncates to 65, stored as 'A'.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowNull = _columns[0].AllowNull;
                bool c2AllowNull = _columns[1].AllowNull;
                short n1 = c1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                double n2 = c2AllowNull ? _columns[1].NullValue.doubleValue : (double)0;
                char nr = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    // either operand or both are null
                    if ((c1AllowNull && n1 == col1[i]) || (c2AllowNull && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = (char)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (char)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// A short converts to double exactly, so rounding can only come from the subtraction
        /// itself, and the (double) cast changes nothing.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowNull = _columns[0].AllowNull;
                bool c2AllowNull = _columns[1].AllowNull;
                short n1 = c1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                double n2 = c2AllowNull ? _columns[1].NullValue.doubleValue : (double)0;
                double nr = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    // either operand or both are null
                    if ((c1AllowNull && n1 == col1[i]) || (c2AllowNull && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = (double)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (double)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The difference is computed in double and then rounded to the nearest float. Example: 1 -
        /// 0.1 is computed as a double near 0.9 and stored as the float nearest to it.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowNull = _columns[0].AllowNull;
                bool c2AllowNull = _columns[1].AllowNull;
                short n1 = c1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                double n2 = c2AllowNull ? _columns[1].NullValue.doubleValue : (double)0;
                float nr = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    // either operand or both are null
                    if ((c1AllowNull && n1 == col1[i]) || (c2AllowNull && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = (float)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (float)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The explicit double-to-decimal conversion throws OverflowException when the difference
        /// is NaN, infinity, or beyond the decimal range. Such an exception ends the loop with
        /// earlier rows already written.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowNull = _columns[0].AllowNull;
                bool c2AllowNull = _columns[1].AllowNull;
                short n1 = c1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                // When col2 cannot be null, the zero placeholder is never compared, because
                // c2AllowNull is checked first. So a genuine 0.0 in col2 is subtracted normally.
                double n2 = c2AllowNull ? _columns[1].NullValue.doubleValue : (double)0;
                decimal nr = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    // either operand or both are null
                    if ((c1AllowNull && n1 == col1[i]) || (c2AllowNull && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (decimal)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// A short converts to float exactly, so the subtraction runs in float precision. The
        /// (long) cast truncates toward zero. Example: 7 - 0.5f = 6.5f stores 6.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowNull = _columns[0].AllowNull;
                bool c2AllowNull = _columns[1].AllowNull;
                short n1 = c1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                // Float sentinel matching is exact equality against NullValue.floatValue, read
                // once before the loop.
                float n2 = c2AllowNull ? _columns[1].NullValue.floatValue : (float)0;
                long nr = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    // either operand or both are null
                    if ((c1AllowNull && n1 == col1[i]) || (c2AllowNull && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = (long)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (long)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// Same float subtraction and truncation toward zero, narrowed to int. Example: 20 - 20.25f
        /// = -0.25f stores 0.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowNull = _columns[0].AllowNull;
                bool c2AllowNull = _columns[1].AllowNull;
                short n1 = c1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                float n2 = c2AllowNull ? _columns[1].NullValue.floatValue : (float)0;
                int nr = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    // either operand or both are null
                    if ((c1AllowNull && n1 == col1[i]) || (c2AllowNull && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = (int)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (int)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The float difference is truncated into short. Example: -5 - 1.5f = -6.5f stores -6.
        /// Results outside the short range give an unspecified value in an unchecked context.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowNull = _columns[0].AllowNull;
                bool c2AllowNull = _columns[1].AllowNull;
                short n1 = c1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                float n2 = c2AllowNull ? _columns[1].NullValue.floatValue : (float)0;
                short nr = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    // either operand or both are null
                    if ((c1AllowNull && n1 == col1[i]) || (c2AllowNull && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = (short)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (short)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The float difference is truncated into sbyte. Example: 127 - 0.5f = 126.5f stores 126.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowNull = _columns[0].AllowNull;
                bool c2AllowNull = _columns[1].AllowNull;
                short n1 = c1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                float n2 = c2AllowNull ? _columns[1].NullValue.floatValue : (float)0;
                sbyte nr = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    // either operand or both are null
                    if ((c1AllowNull && n1 == col1[i]) || (c2AllowNull && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (sbyte)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The float difference is truncated into byte. Example: 255 - 0.9f = 254.1f stores 254.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowNull = _columns[0].AllowNull;
                bool c2AllowNull = _columns[1].AllowNull;
                short n1 = c1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                float n2 = c2AllowNull ? _columns[1].NullValue.floatValue : (float)0;
                byte nr = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    // either operand or both are null
                    if ((c1AllowNull && n1 == col1[i]) || (c2AllowNull && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = (byte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (byte)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The float difference is truncated to a char code unit. Example: 66 - 0.5f = 65.5f stores
        /// 'A'.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowNull = _columns[0].AllowNull;
                bool c2AllowNull = _columns[1].AllowNull;
                short n1 = c1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                float n2 = c2AllowNull ? _columns[1].NullValue.floatValue : (float)0;
                char nr = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    // either operand or both are null
                    if ((c1AllowNull && n1 == col1[i]) || (c2AllowNull && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = (char)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (char)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The subtraction is done in float, and only the float result is widened to double. The
        /// stored value therefore carries float rounding: 3 - 0.1f stores the double equal to the
        /// float nearest 2.9, not the double nearest 2.9.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowNull = _columns[0].AllowNull;
                bool c2AllowNull = _columns[1].AllowNull;
                short n1 = c1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                float n2 = c2AllowNull ? _columns[1].NullValue.floatValue : (float)0;
                double nr = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    // either operand or both are null
                    if ((c1AllowNull && n1 == col1[i]) || (c2AllowNull && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = col1[i] - col2[i];
            }
        }
        /// <summary>
        /// The short operand converts to float and the result is already float, so the (float) cast
        /// changes nothing.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowNull = _columns[0].AllowNull;
                bool c2AllowNull = _columns[1].AllowNull;
                short n1 = c1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                float n2 = c2AllowNull ? _columns[1].NullValue.floatValue : (float)0;
                float nr = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    // either operand or both are null
                    if ((c1AllowNull && n1 == col1[i]) || (c2AllowNull && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = (float)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (float)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The float difference converts explicitly to decimal. A NaN or infinite difference, for
        /// example from an infinite col2 value, throws OverflowException partway through the loop.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowNull = _columns[0].AllowNull;
                bool c2AllowNull = _columns[1].AllowNull;
                short n1 = c1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                float n2 = c2AllowNull ? _columns[1].NullValue.floatValue : (float)0;
                decimal nr = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    // either operand or both are null
                    if ((c1AllowNull && n1 == col1[i]) || (c2AllowNull && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (decimal)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// col2 is first narrowed to short, which truncates its fraction toward zero. The
        /// subtraction then runs in int and widens implicitly to long. Example: 10 - 2.7m becomes
        /// 10 - 2 = 8. The decimal-to-short conversion throws OverflowException whenever the
        /// truncated value lies outside -32768..32767, even in an unchecked context.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowNull = _columns[0].AllowNull;
                bool c2AllowNull = _columns[1].AllowNull;
                short n1 = c1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                // The null test compares the full decimal before any narrowing. Decimal equality
                // ignores scale, so 2.70m matches a sentinel of 2.7m.
                decimal n2 = c2AllowNull ? _columns[1].NullValue.decimalValue : decimal.Zero;
                long nr = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    // either operand or both are null
                    if ((c1AllowNull && n1 == col1[i]) || (c2AllowNull && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = col1[i] - (short)col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = col1[i] - (short)col2[i];
            }
        }
        /// <summary>
        /// The same narrowing of col2 to short, then the int difference is stored directly.
        /// Example: -32768 - 32767.9m becomes -32768 - 32767 = -65535, which fits in int without
        /// wrapping.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowNull = _columns[0].AllowNull;
                bool c2AllowNull = _columns[1].AllowNull;
                short n1 = c1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                decimal n2 = c2AllowNull ? _columns[1].NullValue.decimalValue : decimal.Zero;
                int nr = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    // either operand or both are null
                    if ((c1AllowNull && n1 == col1[i]) || (c2AllowNull && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = col1[i] - (short)col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = col1[i] - (short)col2[i];
            }
        }
        /// <summary>
        /// The int difference of two shorts can exceed the short range, and the (short) cast keeps
        /// the low 16 bits in an unchecked context. Example: 32767 - (-1.2m) becomes 32767 - (-1) =
        /// 32768, which wraps to -32768.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowNull = _columns[0].AllowNull;
                bool c2AllowNull = _columns[1].AllowNull;
                short n1 = c1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                decimal n2 = c2AllowNull ? _columns[1].NullValue.decimalValue : decimal.Zero;
                short nr = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    // either operand or both are null
                    if ((c1AllowNull && n1 == col1[i]) || (c2AllowNull && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = (short)(col1[i] - (short)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (short)(col1[i] - (short)col2[i]);
            }
        }
        /// <summary>
        /// col2 is truncated to short, then the int difference keeps its low 8 bits. Example: 100 -
        /// (-28.9m) becomes 100 - (-28) = 128, which wraps to -128 in an unchecked context.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowNull = _columns[0].AllowNull;
                bool c2AllowNull = _columns[1].AllowNull;
                short n1 = c1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                decimal n2 = c2AllowNull ? _columns[1].NullValue.decimalValue : decimal.Zero;
                sbyte nr = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    // either operand or both are null
                    if ((c1AllowNull && n1 == col1[i]) || (c2AllowNull && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = (sbyte)(col1[i] - (short)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (sbyte)(col1[i] - (short)col2[i]);
            }
        }
        /// <summary>
        /// col2 is truncated to short, then the int difference is cast to byte. Example: 0 - 1.5m
        /// becomes 0 - 1 = -1, which wraps to 255 in an unchecked context.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowNull = _columns[0].AllowNull;
                bool c2AllowNull = _columns[1].AllowNull;
                short n1 = c1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                decimal n2 = c2AllowNull ? _columns[1].NullValue.decimalValue : decimal.Zero;
                byte nr = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    // either operand or both are null
                    if ((c1AllowNull && n1 == col1[i]) || (c2AllowNull && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = (byte)(col1[i] - (short)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (byte)(col1[i] - (short)col2[i]);
            }
        }
        /// <summary>
        /// col2 is truncated to short, then the int difference becomes a code unit. Example: 70 -
        /// 5.2m becomes 70 - 5 = 65, stored as 'A'.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowNull = _columns[0].AllowNull;
                bool c2AllowNull = _columns[1].AllowNull;
                short n1 = c1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                decimal n2 = c2AllowNull ? _columns[1].NullValue.decimalValue : decimal.Zero;
                char nr = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    // either operand or both are null
                    if ((c1AllowNull && n1 == col1[i]) || (c2AllowNull && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = (char)(col1[i] - (short)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (char)(col1[i] - (short)col2[i]);
            }
        }
        /// <summary>
        /// The int difference converts exactly to double, but col2's fraction has already been
        /// dropped. Example: 10 - 2.7m stores 8.0 here, unlike the decimal-result overload.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowNull = _columns[0].AllowNull;
                bool c2AllowNull = _columns[1].AllowNull;
                short n1 = c1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                decimal n2 = c2AllowNull ? _columns[1].NullValue.decimalValue : decimal.Zero;
                double nr = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    // either operand or both are null
                    if ((c1AllowNull && n1 == col1[i]) || (c2AllowNull && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = col1[i] - (short)col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = col1[i] - (short)col2[i];
            }
        }
        /// <summary>
        /// The int difference, at most 65535 in magnitude, converts exactly to float. The only loss
        /// is col2's fraction, dropped by the short cast.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowNull = _columns[0].AllowNull;
                bool c2AllowNull = _columns[1].AllowNull;
                short n1 = c1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                decimal n2 = c2AllowNull ? _columns[1].NullValue.decimalValue : decimal.Zero;
                float nr = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    // either operand or both are null
                    if ((c1AllowNull && n1 == col1[i]) || (c2AllowNull && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = col1[i] - (short)col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = col1[i] - (short)col2[i];
            }
        }
        /// <summary>
        /// short promotes to decimal, so the fraction of col2 is kept and 10 - 2.7m stores 7.3m.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, decimal[] res, int count)
        {
            // Unlike the other decimal-operand overloads, col2 is not narrowed to short, so a col2
            // value outside the short range is subtracted as it is and does not throw.
            if (_allowNull)
            {
                bool c1AllowNull = _columns[0].AllowNull;
                bool c2AllowNull = _columns[1].AllowNull;
                short n1 = c1AllowNull ? _columns[0].NullValue.shortValue : (short)0;
                decimal n2 = c2AllowNull ? _columns[1].NullValue.decimalValue : decimal.Zero;
                decimal nr = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    // either operand or both are null
                    if ((c1AllowNull && n1 == col1[i]) || (c2AllowNull && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = col1[i] - col2[i];
            }
        }
        /// <summary>
        /// The sbyte widens to long and the subtraction runs in long, so the (long) cast changes
        /// nothing. In an unchecked context the result wraps. Example: 1 - long.MinValue wraps to
        /// long.MinValue + 1.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowNull = _columns[0].AllowNull;
                bool c2AllowNull = _columns[1].AllowNull;
                sbyte n1 = c1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                // The sbyte sentinel and col1 elements are compared after both promote to int, so
                // the comparison is exact.
                long n2 = c2AllowNull ? _columns[1].NullValue.longValue : (long)0;
                long nr = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    // either operand or both are null
                    if ((c1AllowNull && n1 == col1[i]) || (c2AllowNull && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = (long)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (long)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The long difference is narrowed to its low 32 bits in an unchecked context. Example: 1 -
        /// 4294967297 = -4294967296, which stores 0.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowNull = _columns[0].AllowNull;
                bool c2AllowNull = _columns[1].AllowNull;
                sbyte n1 = c1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                long n2 = c2AllowNull ? _columns[1].NullValue.longValue : (long)0;
                int nr = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    // either operand or both are null
                    if ((c1AllowNull && n1 == col1[i]) || (c2AllowNull && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = (int)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (int)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The long difference keeps only its low 16 bits in an unchecked context. Example: 0 -
        /// (-40000) = 40000 stores -25536, and -1 - 65535 = -65536 stores 0.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowNull = _columns[0].AllowNull;
                bool c2AllowNull = _columns[1].AllowNull;
                sbyte n1 = c1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                long n2 = c2AllowNull ? _columns[1].NullValue.longValue : (long)0;
                short nr = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    // either operand or both are null
                    if ((c1AllowNull && n1 == col1[i]) || (c2AllowNull && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = (short)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (short)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The long difference keeps only its low 8 bits in an unchecked context. Example: 0 -
        /// (-200) = 200 stores -56.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowNull = _columns[0].AllowNull;
                bool c2AllowNull = _columns[1].AllowNull;
                sbyte n1 = c1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                long n2 = c2AllowNull ? _columns[1].NullValue.longValue : (long)0;
                sbyte nr = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    // either operand or both are null
                    if ((c1AllowNull && n1 == col1[i]) || (c2AllowNull && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (sbyte)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The long difference keeps only its low 8 bits as an unsigned value in an unchecked
        /// context. Example: 1 - 2 = -1 stores 255.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowNull = _columns[0].AllowNull;
                bool c2AllowNull = _columns[1].AllowNull;
                sbyte n1 = c1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                long n2 = c2AllowNull ? _columns[1].NullValue.longValue : (long)0;
                byte nr = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    // either operand or both are null
                    if ((c1AllowNull && n1 == col1[i]) || (c2AllowNull && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = (byte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (byte)(col1[i] - col2[i]);
            }
        }
        internal override void Op(sbyte[] col1, long[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowNull = _columns[0].AllowNull;
                bool c2AllowNull = _columns[1].AllowNull;
                sbyte n1 = c1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                long n2 = c2AllowNull ? _columns[1].NullValue.longValue : (long)0;
                char nr = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    // either operand or both are null
                    if ((c1AllowNull && n1 == col1[i]) || (c2AllowNull && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = (char)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (char)(col1[i] - col2[i]);
            }
        }
        /// <summary>
        /// The long difference converts implicitly to double, which rounds once its magnitude
        /// passes 2^53. Example: 0 - (-9007199254740993) = 9007199254740993 is stored as
        /// 9007199254740992.0.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowNull = _columns[0].AllowNull;
                bool c2AllowNull = _columns[1].AllowNull;
                sbyte n1 = c1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                long n2 = c2AllowNull ? _columns[1].NullValue.longValue : (long)0;
                double nr = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    // either operand or both are null
                    if ((c1AllowNull && n1 == col1[i]) || (c2AllowNull && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = col1[i] - col2[i];
            }
        }
    }
}
