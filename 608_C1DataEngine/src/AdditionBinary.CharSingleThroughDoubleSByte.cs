using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
    /// <summary>
    /// Element-wise addition over two input columns into a result column. Each overload fixes one
    /// pairing of input element types and result type and applies the same rules: with _allowNull
    /// set, an element becomes the result column's null marker when either input holds its own
    /// marker; otherwise it becomes the sum cast to the result type. Every loop stops before the
    /// next element once _cancelled is set.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
    [DoNotObfuscateType]
#endif
    internal partial class AdditionBinary : BinaryOperation
    {
        /// <summary>
        /// char plus float. The char is widened to float and the sum is taken in float, so 'A' (65)
        /// plus 1.5f stores 66.5f. Every char value up to 65535 is exact in float, so any rounding
        /// comes from col2 and the sum. count must not exceed the length of col1, col2 or res, or
        /// indexing throws IndexOutOfRangeException. A count of zero or less writes nothing.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, float[] res, int count)
        {
            // When this flag is off, no marker is checked at all, so a stored marker value is
            // added as an ordinary number.
            if (_allowNull)
            {
                // The per-column flags and markers are read once, before the loop. A marker change
                // made during the call is not seen by this call.
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                // The fallback '\0' is never compared against data, because every comparison below
                // is guarded by col1AllowNull. The same holds for the zero fallback of col2.
                char nullValueCol1 = col1AllowNull ? _columns[0].NullValue.charValue : '\0';
                float nullValueCol2 = col2AllowNull ? _columns[1].NullValue.floatValue : 0;
                // This marker is written as is. It does not need to be a value that the sum could
                // produce.
                float nullVal = _resultColumn.NullValue.floatValue;
                // _cancelled is tested before each element. Once it is set, the elements already
                // written stay, the rest of res keeps whatever it held, and the method returns
                // normally without signalling that it stopped early.
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    // && binds tighter than ||, so each marker test runs only when its own column
                    // allows nulls. When col1 matches its marker, the col2 test is skipped.
                    if ((col1AllowNull && (nullValueCol1 == col1[i])) || col2AllowNull && (nullValueCol2 == col2[i]))
                        res[i] = nullVal;
                    else
                        res[i] = (float)(col1[i] + col2[i]);
                }
            }
            else
            {
                // Same arithmetic as the null-aware branch, with no marker tests.
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (float)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// The float sum is converted to decimal. That conversion keeps at most 7 significant
        /// digits, so 65 + 0.1f stores 65.1m. It throws OverflowException when the float sum is
        /// NaN, infinity or outside the decimal range.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                char nullValueCol1 = col1AllowNull ? _columns[0].NullValue.charValue : '\0';
                float nullValueCol2 = col2AllowNull ? _columns[1].NullValue.floatValue : 0;
                decimal nullVal = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((col1AllowNull && (nullValueCol1 == col1[i])) || col2AllowNull && (nullValueCol2 == col2[i]))
                        res[i] = nullVal;
                    else
                        res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (decimal)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// col2 goes through an explicit decimal-to-char conversion before the add. That conversion
        /// truncates toward zero and always throws OverflowException outside 0..65535, whatever the
        /// checked context. So 'A' + 2.9m gives 65 + 2 = 67, while -1m throws and -0.5m gives 0.
        /// char + char is computed as int, so the sum never exceeds 131070, which fits long.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                char nullValueCol1 = col1AllowNull ? _columns[0].NullValue.charValue : '\0';
                // Decimal equality ignores scale, so a value of 2.50m matches a marker of 2.5m.
                decimal nullValueCol2 = col2AllowNull ? _columns[1].NullValue.decimalValue : 0;
                long nullVal = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((col1AllowNull && (nullValueCol1 == col1[i])) || col2AllowNull && (nullValueCol2 == col2[i]))
                        res[i] = nullVal;
                    else
                        res[i] = (long)(col1[i] + (char)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (long)(col1[i] + (char)col2[i]);
            }
        }

        /// <summary>
        /// The int sum of two chars is at most 65535 + 65535 = 131070, so the int result always
        /// holds it.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                char nullValueCol1 = col1AllowNull ? _columns[0].NullValue.charValue : '\0';
                decimal nullValueCol2 = col2AllowNull ? _columns[1].NullValue.decimalValue : 0;
                int nullVal = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((col1AllowNull && (nullValueCol1 == col1[i])) || col2AllowNull && (nullValueCol2 == col2[i]))
                        res[i] = nullVal;
                    else
                        res[i] = (int)(col1[i] + (char)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (int)(col1[i] + (char)col2[i]);
            }
        }

        /// <summary>
        /// 131070 exceeds short.MaxValue. In an unchecked context the int-to-short cast keeps the
        /// low 16 bits, so 30000 + 5000 = 35000 stores -30536.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                char nullValueCol1 = col1AllowNull ? _columns[0].NullValue.charValue : '\0';
                decimal nullValueCol2 = col2AllowNull ? _columns[1].NullValue.decimalValue : 0;
                short nullVal = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((col1AllowNull && (nullValueCol1 == col1[i])) || col2AllowNull && (nullValueCol2 == col2[i]))
                        res[i] = nullVal;
                    else
                        res[i] = (short)(col1[i] + (char)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (short)(col1[i] + (char)col2[i]);
            }
        }

        /// <summary>
        /// The int-to-sbyte cast keeps the low 8 bits in an unchecked context, so 100 + 100 = 200
        /// stores -56.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                char nullValueCol1 = col1AllowNull ? _columns[0].NullValue.charValue : '\0';
                decimal nullValueCol2 = col2AllowNull ? _columns[1].NullValue.decimalValue : 0;
                sbyte nullVal = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((col1AllowNull && (nullValueCol1 == col1[i])) || col2AllowNull && (nullValueCol2 == col2[i]))
                        res[i] = nullVal;
                    else
                        res[i] = (sbyte)(col1[i] + (char)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (sbyte)(col1[i] + (char)col2[i]);
            }
        }

        /// <summary>
        /// In an unchecked context 250 + 10 = 260 stores 260 - 256 = 4.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                char nullValueCol1 = col1AllowNull ? _columns[0].NullValue.charValue : '\0';
                decimal nullValueCol2 = col2AllowNull ? _columns[1].NullValue.decimalValue : 0;
                byte nullVal = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((col1AllowNull && (nullValueCol1 == col1[i])) || col2AllowNull && (nullValueCol2 == col2[i]))
                        res[i] = nullVal;
                    else
                        res[i] = (byte)(col1[i] + (char)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (byte)(col1[i] + (char)col2[i]);
            }
        }

        /// <summary>
        /// The sum is an int and is cast back to char. In an unchecked context 65535 + 1 stores
        /// '\0'. The decimal marker of col2 is still compared before its char conversion, so a
        /// fractional marker such as 2.5m matches only 2.5m, not 2m.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                char nullValueCol1 = col1AllowNull ? _columns[0].NullValue.charValue : '\0';
                decimal nullValueCol2 = col2AllowNull ? _columns[1].NullValue.decimalValue : 0;
                char nullVal = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((col1AllowNull && (nullValueCol1 == col1[i])) || col2AllowNull && (nullValueCol2 == col2[i]))
                        res[i] = nullVal;
                    else
                        res[i] = (char)(col1[i] + (char)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (char)(col1[i] + (char)col2[i]);
            }
        }

        /// <summary>
        /// The int sum converts to double exactly, so the only loss is the fraction of col2 dropped
        /// by its char conversion: 'A' + 2.9m stores 67.0.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                char nullValueCol1 = col1AllowNull ? _columns[0].NullValue.charValue : '\0';
                decimal nullValueCol2 = col2AllowNull ? _columns[1].NullValue.decimalValue : 0;
                double nullVal = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((col1AllowNull && (nullValueCol1 == col1[i])) || col2AllowNull && (nullValueCol2 == col2[i]))
                        res[i] = nullVal;
                    else
                        res[i] = (double)(col1[i] + (char)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (double)(col1[i] + (char)col2[i]);
            }
        }

        /// <summary>
        /// Every sum up to 131070 is below 2^24 (16777216), so the float result is exact.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                char nullValueCol1 = col1AllowNull ? _columns[0].NullValue.charValue : '\0';
                decimal nullValueCol2 = col2AllowNull ? _columns[1].NullValue.decimalValue : 0;
                float nullVal = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((col1AllowNull && (nullValueCol1 == col1[i])) || col2AllowNull && (nullValueCol2 == col2[i]))
                        res[i] = nullVal;
                    else
                        res[i] = (float)(col1[i] + (char)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (float)(col1[i] + (char)col2[i]);
            }
        }

        /// <summary>
        /// The sum is formed in decimal, so col2's fraction and sign are kept: 'A' + 2.9m stores
        /// 67.9m.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                char nullValueCol1 = col1AllowNull ? _columns[0].NullValue.charValue : '\0';
                decimal nullValueCol2 = col2AllowNull ? _columns[1].NullValue.decimalValue : 0;
                decimal nullVal = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((col1AllowNull && (nullValueCol1 == col1[i])) || col2AllowNull && (nullValueCol2 == col2[i]))
                        res[i] = nullVal;
                    else
                        res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (decimal)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// The long is widened to double and the sum is taken in double. Above 2^53
        /// (9007199254740992) not every long is representable, so 9007199254740993 is rounded
        /// before the add. The cast back to long truncates toward zero: 1.7 + 2 stores 3, and -1.7
        /// + 0 stores -1. Outside the long range, and for NaN, the language leaves the unchecked
        /// result unspecified.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                double nullValueCol1 = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
                long nullValueCol2 = col2AllowNull ? _columns[1].NullValue.longValue : 0;
                long nullVal = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    // The double marker is matched by exact equality, so 0.1 + 0.2 stored in col1
                    // does not match a marker of 0.3.
                    if ((col1AllowNull && (nullValueCol1 == col1[i])) || col2AllowNull && (nullValueCol2 == col2[i]))
                        res[i] = nullVal;
                    else
                        res[i] = (long)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (long)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// The double sum is truncated toward zero into int: 2.9 + 3 stores 5. A sum beyond int
        /// range gives an unspecified value in an unchecked context, not a wrapped one.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                double nullValueCol1 = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
                long nullValueCol2 = col2AllowNull ? _columns[1].NullValue.longValue : 0;
                int nullVal = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((col1AllowNull && (nullValueCol1 == col1[i])) || col2AllowNull && (nullValueCol2 == col2[i]))
                        res[i] = nullVal;
                    else
                        res[i] = (int)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (int)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// Truncation goes toward zero for negative sums as well: 1.5 + (-3) = -1.5 stores -1.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                double nullValueCol1 = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
                long nullValueCol2 = col2AllowNull ? _columns[1].NullValue.longValue : 0;
                short nullVal = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((col1AllowNull && (nullValueCol1 == col1[i])) || col2AllowNull && (nullValueCol2 == col2[i]))
                        res[i] = nullVal;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (short)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// Only sums whose truncated value lies in -128..127 have a defined sbyte result in an
        /// unchecked context. 127.9 + 0 stores 127.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                double nullValueCol1 = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
                long nullValueCol2 = col2AllowNull ? _columns[1].NullValue.longValue : 0;
                sbyte nullVal = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((col1AllowNull && (nullValueCol1 == col1[i])) || col2AllowNull && (nullValueCol2 == col2[i]))
                        res[i] = nullVal;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (sbyte)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// A sum that truncates to 0 stays in range, so -0.5 + 0 stores 0. A sum such as -1.5 + 0
        /// lies outside 0..255, and its byte result is unspecified in an unchecked context.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                double nullValueCol1 = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
                long nullValueCol2 = col2AllowNull ? _columns[1].NullValue.longValue : 0;
                byte nullVal = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((col1AllowNull && (nullValueCol1 == col1[i])) || col2AllowNull && (nullValueCol2 == col2[i]))
                        res[i] = nullVal;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (byte)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// The truncated sum becomes a UTF-16 code unit: 64.9 + 1 = 65.9 stores 'A'.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                double nullValueCol1 = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
                long nullValueCol2 = col2AllowNull ? _columns[1].NullValue.longValue : 0;
                char nullVal = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((col1AllowNull && (nullValueCol1 == col1[i])) || col2AllowNull && (nullValueCol2 == col2[i]))
                        res[i] = nullVal;
                    else
                        res[i] = (char)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (char)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// The only loss is the rounding of large longs when they are widened to double.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                double nullValueCol1 = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
                long nullValueCol2 = col2AllowNull ? _columns[1].NullValue.longValue : 0;
                double nullVal = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((col1AllowNull && (nullValueCol1 == col1[i])) || col2AllowNull && (nullValueCol2 == col2[i]))
                        res[i] = nullVal;
                    else
                        res[i] = (double)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (double)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// The double sum is rounded to float's 24-bit significand, so 16777216.0 + 1 stores
        /// 16777216f.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                double nullValueCol1 = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
                long nullValueCol2 = col2AllowNull ? _columns[1].NullValue.longValue : 0;
                float nullVal = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((col1AllowNull && (nullValueCol1 == col1[i])) || col2AllowNull && (nullValueCol2 == col2[i]))
                        res[i] = nullVal;
                    else
                        res[i] = (float)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (float)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// The double-to-decimal conversion keeps at most 15 significant digits. It throws
        /// OverflowException for NaN, infinity or a magnitude above decimal.MaxValue (about
        /// 7.9e28), so a single such element ends the call with an exception.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                double nullValueCol1 = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
                long nullValueCol2 = col2AllowNull ? _columns[1].NullValue.longValue : 0;
                decimal nullVal = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((col1AllowNull && (nullValueCol1 == col1[i])) || col2AllowNull && (nullValueCol2 == col2[i]))
                        res[i] = nullVal;
                    else
                        res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (decimal)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// Every int converts to double exactly, so precision depends only on col1 and on the sum
        /// itself. The truncated sum always fits long when it is below 2^63 in magnitude.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                double nullValueCol1 = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
                // The int marker is compared against the int element directly, before any widening
                // to double.
                int nullValueCol2 = col2AllowNull ? _columns[1].NullValue.intValue : 0;
                long nullVal = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((col1AllowNull && (nullValueCol1 == col1[i])) || col2AllowNull && (nullValueCol2 == col2[i]))
                        res[i] = nullVal;
                    else
                        res[i] = (long)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (long)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// 2147483647.0 + 1 exceeds int.MaxValue, so its int result is unspecified in an unchecked
        /// context.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                double nullValueCol1 = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
                int nullValueCol2 = col2AllowNull ? _columns[1].NullValue.intValue : 0;
                int nullVal = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((col1AllowNull && (nullValueCol1 == col1[i])) || col2AllowNull && (nullValueCol2 == col2[i]))
                        res[i] = nullVal;
                    else
                        res[i] = (int)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (int)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// The sum is truncated toward zero and must lie in -32768..32767 for a defined short: 0.9
        /// + 32767 stores 32767.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                double nullValueCol1 = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
                int nullValueCol2 = col2AllowNull ? _columns[1].NullValue.intValue : 0;
                short nullVal = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((col1AllowNull && (nullValueCol1 == col1[i])) || col2AllowNull && (nullValueCol2 == col2[i]))
                        res[i] = nullVal;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (short)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// 10.5 + 100 = 110.5 stores 110. 0.5 + 127 = 127.5 still stores 127, because truncation
        /// happens before the range applies.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                double nullValueCol1 = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
                int nullValueCol2 = col2AllowNull ? _columns[1].NullValue.intValue : 0;
                sbyte nullVal = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((col1AllowNull && (nullValueCol1 == col1[i])) || col2AllowNull && (nullValueCol2 == col2[i]))
                        res[i] = nullVal;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (sbyte)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// An int marker such as -1 in col2 still yields the byte marker, even though -1 could
        /// never be stored as a byte.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                double nullValueCol1 = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
                int nullValueCol2 = col2AllowNull ? _columns[1].NullValue.intValue : 0;
                byte nullVal = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((col1AllowNull && (nullValueCol1 == col1[i])) || col2AllowNull && (nullValueCol2 == col2[i]))
                        res[i] = nullVal;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (byte)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// -0.5 + 0 truncates to '\0'. A sum at or above 65536 has an unspecified char result in an
        /// unchecked context.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                double nullValueCol1 = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
                int nullValueCol2 = col2AllowNull ? _columns[1].NullValue.intValue : 0;
                char nullVal = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((col1AllowNull && (nullValueCol1 == col1[i])) || col2AllowNull && (nullValueCol2 == col2[i]))
                        res[i] = nullVal;
                    else
                        res[i] = (char)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (char)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// The int is widened exactly, so the only rounding is that of the double addition.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                double nullValueCol1 = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
                int nullValueCol2 = col2AllowNull ? _columns[1].NullValue.intValue : 0;
                double nullVal = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((col1AllowNull && (nullValueCol1 == col1[i])) || col2AllowNull && (nullValueCol2 == col2[i]))
                        res[i] = nullVal;
                    else
                        res[i] = (double)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (double)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// The double sum is rounded once, to float: 0.1 + 1 stores the float nearest 1.1.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                double nullValueCol1 = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
                int nullValueCol2 = col2AllowNull ? _columns[1].NullValue.intValue : 0;
                float nullVal = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((col1AllowNull && (nullValueCol1 == col1[i])) || col2AllowNull && (nullValueCol2 == col2[i]))
                        res[i] = nullVal;
                    else
                        res[i] = (float)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (float)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// The same decimal conversion rules apply as for long col2. Because an int is widened
        /// exactly, 0.25 + 3 stores 3.25m.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                double nullValueCol1 = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
                int nullValueCol2 = col2AllowNull ? _columns[1].NullValue.intValue : 0;
                decimal nullVal = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((col1AllowNull && (nullValueCol1 == col1[i])) || col2AllowNull && (nullValueCol2 == col2[i]))
                        res[i] = nullVal;
                    else
                        res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (decimal)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// The short is widened exactly to double, so the truncated sum always fits long when col1
        /// does.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                double nullValueCol1 = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
                // The short cast on the fallback matches the type of nullValueCol2. The fallback
                // is never compared, because the test is guarded by col2AllowNull.
                short nullValueCol2 = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
                long nullVal = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((col1AllowNull && (nullValueCol1 == col1[i])) || col2AllowNull && (nullValueCol2 == col2[i]))
                        res[i] = nullVal;
                    else
                        res[i] = (long)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (long)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// -0.1 + (-5) = -5.1 stores -5.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                double nullValueCol1 = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
                short nullValueCol2 = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
                int nullVal = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((col1AllowNull && (nullValueCol1 == col1[i])) || col2AllowNull && (nullValueCol2 == col2[i]))
                        res[i] = nullVal;
                    else
                        res[i] = (int)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (int)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// Both inputs may be short-sized, but the sum is still formed in double and truncated: 0.5
        /// + 32767 stores 32767.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                double nullValueCol1 = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
                short nullValueCol2 = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
                short nullVal = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((col1AllowNull && (nullValueCol1 == col1[i])) || col2AllowNull && (nullValueCol2 == col2[i]))
                        res[i] = nullVal;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (short)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// Any short outside -128..127 gives an out-of-range sum unless col1 brings it back, so
        /// 1000.0 + (-900) stores 100.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                double nullValueCol1 = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
                short nullValueCol2 = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
                sbyte nullVal = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((col1AllowNull && (nullValueCol1 == col1[i])) || col2AllowNull && (nullValueCol2 == col2[i]))
                        res[i] = nullVal;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (sbyte)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// 255.9 + 0 stores 255. 256.0 + 0 has an unspecified byte result in an unchecked context.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                double nullValueCol1 = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
                short nullValueCol2 = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
                byte nullVal = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((col1AllowNull && (nullValueCol1 == col1[i])) || col2AllowNull && (nullValueCol2 == col2[i]))
                        res[i] = nullVal;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (byte)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// A negative short can still give a valid char when col1 offsets it: 100.0 + (-35) stores
        /// 'A'.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                double nullValueCol1 = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
                short nullValueCol2 = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
                char nullVal = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((col1AllowNull && (nullValueCol1 == col1[i])) || col2AllowNull && (nullValueCol2 == col2[i]))
                        res[i] = nullVal;
                    else
                        res[i] = (char)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (char)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// Every short and its sum with a double is represented without extra widening loss.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                double nullValueCol1 = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
                short nullValueCol2 = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
                double nullVal = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((col1AllowNull && (nullValueCol1 == col1[i])) || col2AllowNull && (nullValueCol2 == col2[i]))
                        res[i] = nullVal;
                    else
                        res[i] = (double)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (double)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// 0.5 + 1 = 1.5 is exact in float. Only sums needing more than 24 significant bits are
        /// rounded.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                double nullValueCol1 = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
                short nullValueCol2 = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
                float nullVal = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((col1AllowNull && (nullValueCol1 == col1[i])) || col2AllowNull && (nullValueCol2 == col2[i]))
                        res[i] = nullVal;
                    else
                        res[i] = (float)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (float)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// A short can never push an otherwise finite sum past the decimal range. The exception
        /// cases come from col1 alone: NaN, infinity or a huge magnitude.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                double nullValueCol1 = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
                short nullValueCol2 = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
                decimal nullVal = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((col1AllowNull && (nullValueCol1 == col1[i])) || col2AllowNull && (nullValueCol2 == col2[i]))
                        res[i] = nullVal;
                    else
                        res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (decimal)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// Each sbyte element converts to double exactly.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                double nullValueCol1 = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
                // The fallback zero is never compared with data, because the test is guarded by
                // col2AllowNull.
                sbyte nullValueCol2 = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                long nullVal = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((col1AllowNull && (nullValueCol1 == col1[i])) || col2AllowNull && (nullValueCol2 == col2[i]))
                        res[i] = nullVal;
                    else
                        res[i] = (long)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (long)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// -0.9 + (-1) = -1.9 stores -1.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                double nullValueCol1 = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
                sbyte nullValueCol2 = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                int nullVal = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((col1AllowNull && (nullValueCol1 == col1[i])) || col2AllowNull && (nullValueCol2 == col2[i]))
                        res[i] = nullVal;
                    else
                        res[i] = (int)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (int)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// The largest sbyte magnitude is 128, so any sum outside short range comes only from col1.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                double nullValueCol1 = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
                sbyte nullValueCol2 = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                short nullVal = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((col1AllowNull && (nullValueCol1 == col1[i])) || col2AllowNull && (nullValueCol2 == col2[i]))
                        res[i] = nullVal;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (short)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// Input and result share the sbyte type, but the sum is formed in double and then
        /// truncated: 0.5 + 127 stores 127, while 1.0 + 127 has an unspecified result in an
        /// unchecked context.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                double nullValueCol1 = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
                sbyte nullValueCol2 = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                sbyte nullVal = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((col1AllowNull && (nullValueCol1 == col1[i])) || col2AllowNull && (nullValueCol2 == col2[i]))
                        res[i] = nullVal;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (sbyte)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// A negative sbyte gives a valid byte only when col1 lifts the sum to 0..255, so 10.0 +
        /// (-5) stores 5.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                double nullValueCol1 = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
                sbyte nullValueCol2 = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                byte nullVal = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; ++i)
                {
                    if ((col1AllowNull && (nullValueCol1 == col1[i])) || col2AllowNull && (nullValueCol2 == col2[i]))
                        res[i] = nullVal;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = (byte)(col1[i] + col2[i]);
            }
        }
    }

}
