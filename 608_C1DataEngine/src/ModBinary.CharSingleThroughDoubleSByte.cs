
namespace C1.DataEngine
{
    /// <summary>
    /// Remainder operator over column pairs. Each overload takes the left column type, the right
    /// column type and the result type, and always divides the first column by the second. Every
    /// row from 0 to count - 1 gets either a remainder or the result's null marker.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
    [SmartAssembly.Attributes.DoNotObfuscateType]
#endif
    internal partial class ModBinary : BinaryOperation
    {
        /// <summary>
        /// The char is promoted to float before the remainder, so 'a' (97) % 10f = 7f. A zero
        /// divisor stores NaN without throwing, and the outer cast changes nothing.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, float[] res, int count)
        {
            // When no null handling is needed, the second loop skips the per-row marker
            // comparisons.
            if (_allowNull)
            {
                // _allowNull can be set while only one of the two columns allows nulls, so each
                // comparison is also gated by its own column's flag.
                bool isAllowNull1 = _columns[0].AllowNull, isAllowNull2 = _columns[1].AllowNull;
                // The fallback '\0' is never compared, because the flag test short-circuits first.
                // A real '\0' in a column that disallows nulls is therefore divided like any other
                // value.
                char nullValue1 = isAllowNull1 ? _columns[0].NullValue.charValue : '\0';
                float nullValue2 = isAllowNull2 ? _columns[1].NullValue.floatValue : 0f;
                // The result marker is read once and written unchanged to every null row.
                float resultNullvalue = _resultColumn.NullValue.floatValue;
                // Cancellation is checked before each row. Rows from the stop point on keep
                // whatever res already held. Each array must hold at least count elements, and a
                // count of zero or less writes nothing.
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The null test runs before the division, so a row holding a marker never
                    // reaches the remainder. A marker of zero in a nullable divisor column
                    // therefore cannot fault. The test is per row and either side suffices.
                    if ((isAllowNull1 && nullValue1 == col1[i]) || (isAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resultNullvalue;
                    else
                        res[i] = (float)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // Every row is divided here. A float zero divisor stores NaN instead of
                    // throwing.
                    res[i] = (float)(col1[i] % col2[i]);
                }
        }
        /// <summary>
        /// The float remainder is converted to decimal. A zero divisor makes the remainder NaN, and
        /// converting NaN or infinity to decimal throws OverflowException, so such a row ends the
        /// loop. Otherwise 'd' (100) % 7.5f = 2.5f becomes 2.5M, carrying only float precision.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull, isAllowNull2 = _columns[1].AllowNull;
                char nullValue1 = isAllowNull1 ? _columns[0].NullValue.charValue : '\0';
                float nullValue2 = isAllowNull2 ? _columns[1].NullValue.floatValue : 0f;
                decimal resultNullvalue = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isAllowNull1 && nullValue1 == col1[i]) || (isAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resultNullvalue;
                    else
                        res[i] = (decimal)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // Same NaN-to-decimal rule as the nullable branch. Without the null guard, any
                    // zero divisor row raises the exception.
                    res[i] = (decimal)(col1[i] % col2[i]);
                }
        }
        /// <summary>
        /// The remainder is taken in decimal and then truncated toward zero, so 'A' (65) and 7.9M
        /// give 65 % 7.9 = 1.8, stored as 1. A zero divisor throws DivideByZeroException, which
        /// stops the loop with earlier rows already written.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull, isAllowNull2 = _columns[1].AllowNull;
                char nullValue1 = isAllowNull1 ? _columns[0].NullValue.charValue : '\0';
                // Decimal equality compares value, not scale, so a stored 2.0M matches a marker of
                // 2M.
                decimal nullValue2 = isAllowNull2 ? _columns[1].NullValue.decimalValue : 0M;
                long resultNullvalue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isAllowNull1 && nullValue1 == col1[i]) || (isAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resultNullvalue;
                    else
                        res[i] = (long)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // This path has no null guard, so the truncation and exception rules above
                    // apply to every row, including rows holding a column's null marker.
                    res[i] = (long)(col1[i] % col2[i]);
                }
        }
        /// <summary>
        /// Any char remainder (0 to 65534) fits int, so apart from the divisor's truncation rules
        /// nothing is lost.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull, isAllowNull2 = _columns[1].AllowNull;
                char nullValue1 = isAllowNull1 ? _columns[0].NullValue.charValue : '\0';
                decimal nullValue2 = isAllowNull2 ? _columns[1].NullValue.decimalValue : 0M;
                int resultNullvalue = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isAllowNull1 && nullValue1 == col1[i]) || (isAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resultNullvalue;
                    else
                        res[i] = col1[i] % (char)col2[i];
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] % (char)col2[i];
                }
        }
        /// <summary>
        /// A char remainder can be up to 65534, but short holds only up to 32767. In the default
        /// unchecked context the cast keeps the low 16 bits, so 40000 % 50000 = 40000 is stored as
        /// -25536.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull, isAllowNull2 = _columns[1].AllowNull;
                char nullValue1 = isAllowNull1 ? _columns[0].NullValue.charValue : '\0';
                decimal nullValue2 = isAllowNull2 ? _columns[1].NullValue.decimalValue : 0M;
                short resultNullvalue = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isAllowNull1 && nullValue1 == col1[i]) || (isAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resultNullvalue;
                    else
                        res[i] = (short)(col1[i] % (char)col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (short)(col1[i] % (char)col2[i]);
                }
        }
        /// <summary>
        /// A remainder above 127 does not fit an sbyte. Unchecked, 200 % 201 = 200 is stored as
        /// -56.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull, isAllowNull2 = _columns[1].AllowNull;
                char nullValue1 = isAllowNull1 ? _columns[0].NullValue.charValue : '\0';
                decimal nullValue2 = isAllowNull2 ? _columns[1].NullValue.decimalValue : 0M;
                sbyte resultNullvalue = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isAllowNull1 && nullValue1 == col1[i]) || (isAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resultNullvalue;
                    else
                        res[i] = (sbyte)(col1[i] % (char)col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (sbyte)(col1[i] % (char)col2[i]);
                }
        }
        /// <summary>
        /// A remainder above 255 does not fit a byte. Unchecked, 300 % 301 = 300 is stored as 44.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull, isAllowNull2 = _columns[1].AllowNull;
                char nullValue1 = isAllowNull1 ? _columns[0].NullValue.charValue : '\0';
                decimal nullValue2 = isAllowNull2 ? _columns[1].NullValue.decimalValue : 0M;
                byte resultNullvalue = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isAllowNull1 && nullValue1 == col1[i]) || (isAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resultNullvalue;
                    else
                        res[i] = (byte)(col1[i] % (char)col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (byte)(col1[i] % (char)col2[i]);
                }
        }
        /// <summary>
        /// The remainder is always smaller than the divisor, and the divisor is itself a char, so
        /// the cast back to char never loses a value.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull, isAllowNull2 = _columns[1].AllowNull;
                char nullValue1 = isAllowNull1 ? _columns[0].NullValue.charValue : '\0';
                decimal nullValue2 = isAllowNull2 ? _columns[1].NullValue.decimalValue : 0M;
                char resultNullvalue = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isAllowNull1 && nullValue1 == col1[i]) || (isAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resultNullvalue;
                    else
                        res[i] = (char)(col1[i] % (char)col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (char)(col1[i] % (char)col2[i]);
                }
        }
        /// <summary>
        /// The int remainder converts to double exactly.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull, isAllowNull2 = _columns[1].AllowNull;
                char nullValue1 = isAllowNull1 ? _columns[0].NullValue.charValue : '\0';
                decimal nullValue2 = isAllowNull2 ? _columns[1].NullValue.decimalValue : 0M;
                double resultNullvalue = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isAllowNull1 && nullValue1 == col1[i]) || (isAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resultNullvalue;
                    else
                        res[i] = col1[i] % (char)col2[i];
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] % (char)col2[i];
                }
        }
        /// <summary>
        /// Remainders up to 65534 are exact in float, whose significand covers integers up to 2^24.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull, isAllowNull2 = _columns[1].AllowNull;
                char nullValue1 = isAllowNull1 ? _columns[0].NullValue.charValue : '\0';
                decimal nullValue2 = isAllowNull2 ? _columns[1].NullValue.decimalValue : 0M;
                float resultNullvalue = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isAllowNull1 && nullValue1 == col1[i]) || (isAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resultNullvalue;
                    else
                        res[i] = col1[i] % (char)col2[i];
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] % (char)col2[i];
                }
        }
        /// <summary>
        /// The remainder is taken in decimal, so the divisor keeps its fraction.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull, isAllowNull2 = _columns[1].AllowNull;
                char nullValue1 = isAllowNull1 ? _columns[0].NullValue.charValue : '\0';
                decimal nullValue2 = isAllowNull2 ? _columns[1].NullValue.decimalValue : 0M;
                decimal resultNullvalue = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isAllowNull1 && nullValue1 == col1[i]) || (isAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resultNullvalue;
                    else
                        res[i] = col1[i] % col2[i];
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] % col2[i];
                }
        }
        /// <summary>
        /// The long divisor is promoted to double, exactly only up to 2^53. The remainder takes the
        /// dividend's sign, and the cast to long truncates toward zero: -7.5 % 2 = -1.5 becomes -1.
        /// A zero divisor gives NaN, and casting NaN to an integral type in an unchecked context
        /// yields an unspecified value rather than an exception.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull, isAllowNull2 = _columns[1].AllowNull;
                // The marker test is exact double equality. A NaN marker never matches, since NaN
                // compares unequal to everything.
                double nullValue1 = isAllowNull1 ? _columns[0].NullValue.doubleValue : 0d;
                long nullValue2 = isAllowNull2 ? _columns[1].NullValue.longValue : 0;
                long resultNullvalue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isAllowNull1 && nullValue1 == col1[i]) || (isAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resultNullvalue;
                    else
                        res[i] = (long)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (long)(col1[i] % col2[i]);
                }
        }
        /// <summary>
        /// Fractions are truncated toward zero. A remainder outside int range, possible with a long
        /// divisor, or a NaN from a zero divisor, gives an unspecified int in an unchecked context.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull, isAllowNull2 = _columns[1].AllowNull;
                double nullValue1 = isAllowNull1 ? _columns[0].NullValue.doubleValue : 0d;
                long nullValue2 = isAllowNull2 ? _columns[1].NullValue.longValue : 0;
                int resultNullvalue = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isAllowNull1 && nullValue1 == col1[i]) || (isAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resultNullvalue;
                    else
                        res[i] = (int)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (int)(col1[i] % col2[i]);
                }
        }
        /// <summary>
        /// A remainder outside -32768 to 32767, or NaN, gives an unspecified short in an unchecked
        /// context.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull, isAllowNull2 = _columns[1].AllowNull;
                double nullValue1 = isAllowNull1 ? _columns[0].NullValue.doubleValue : 0d;
                long nullValue2 = isAllowNull2 ? _columns[1].NullValue.longValue : 0;
                short resultNullvalue = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isAllowNull1 && nullValue1 == col1[i]) || (isAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resultNullvalue;
                    else
                        res[i] = (short)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (short)(col1[i] % col2[i]);
                }
        }
        /// <summary>
        /// A remainder outside -128 to 127, or NaN, gives an unspecified sbyte in an unchecked
        /// context.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull, isAllowNull2 = _columns[1].AllowNull;
                double nullValue1 = isAllowNull1 ? _columns[0].NullValue.doubleValue : 0d;
                long nullValue2 = isAllowNull2 ? _columns[1].NullValue.longValue : 0;
                sbyte resultNullvalue = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isAllowNull1 && nullValue1 == col1[i]) || (isAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resultNullvalue;
                    else
                        res[i] = (sbyte)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (sbyte)(col1[i] % col2[i]);
                }
        }
        /// <summary>
        /// A negative remainder or one above 255 gives an unspecified byte in an unchecked context,
        /// and so does a NaN from a zero divisor.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull, isAllowNull2 = _columns[1].AllowNull;
                double nullValue1 = isAllowNull1 ? _columns[0].NullValue.doubleValue : 0d;
                long nullValue2 = isAllowNull2 ? _columns[1].NullValue.longValue : 0;
                byte resultNullvalue = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isAllowNull1 && nullValue1 == col1[i]) || (isAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resultNullvalue;
                    else
                        res[i] = (byte)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (byte)(col1[i] % col2[i]);
                }
        }
        /// <summary>
        /// A negative remainder, one above 65535, or NaN gives an unspecified char in an unchecked
        /// context.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull, isAllowNull2 = _columns[1].AllowNull;
                double nullValue1 = isAllowNull1 ? _columns[0].NullValue.doubleValue : 0d;
                long nullValue2 = isAllowNull2 ? _columns[1].NullValue.longValue : 0;
                char resultNullvalue = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isAllowNull1 && nullValue1 == col1[i]) || (isAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resultNullvalue;
                    else
                        res[i] = (char)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (char)(col1[i] % col2[i]);
                }
        }
        /// <summary>
        /// A zero divisor stores NaN as is. For example, 10.25 % 3 = 1.25.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull, isAllowNull2 = _columns[1].AllowNull;
                double nullValue1 = isAllowNull1 ? _columns[0].NullValue.doubleValue : 0d;
                long nullValue2 = isAllowNull2 ? _columns[1].NullValue.longValue : 0;
                double resultNullvalue = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isAllowNull1 && nullValue1 == col1[i]) || (isAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resultNullvalue;
                    else
                        res[i] = (double)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (double)(col1[i] % col2[i]);
                }
        }
        /// <summary>
        /// The double remainder is rounded to float precision, and a NaN from a zero divisor stays
        /// NaN.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull, isAllowNull2 = _columns[1].AllowNull;
                double nullValue1 = isAllowNull1 ? _columns[0].NullValue.doubleValue : 0d;
                long nullValue2 = isAllowNull2 ? _columns[1].NullValue.longValue : 0;
                float resultNullvalue = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isAllowNull1 && nullValue1 == col1[i]) || (isAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resultNullvalue;
                    else
                        res[i] = (float)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (float)(col1[i] % col2[i]);
                }
        }
        /// <summary>
        /// A zero divisor yields NaN, and converting NaN to decimal throws OverflowException,
        /// ending the loop. A nonzero remainder is smaller in magnitude than the divisor, so it
        /// always fits decimal.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull, isAllowNull2 = _columns[1].AllowNull;
                double nullValue1 = isAllowNull1 ? _columns[0].NullValue.doubleValue : 0d;
                long nullValue2 = isAllowNull2 ? _columns[1].NullValue.longValue : 0;
                decimal resultNullvalue = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isAllowNull1 && nullValue1 == col1[i]) || (isAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resultNullvalue;
                    else
                        res[i] = (decimal)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (decimal)(col1[i] % col2[i]);
                }
        }
        /// <summary>
        /// The int divisor converts to double exactly. The remainder keeps the dividend's sign and
        /// is truncated toward zero, so 9.75 % 4 = 1.75 becomes 1. A zero divisor gives NaN and an
        /// unspecified long.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull, isAllowNull2 = _columns[1].AllowNull;
                double nullValue1 = isAllowNull1 ? _columns[0].NullValue.doubleValue : 0d;
                int nullValue2 = isAllowNull2 ? _columns[1].NullValue.intValue : 0;
                long resultNullvalue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isAllowNull1 && nullValue1 == col1[i]) || (isAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resultNullvalue;
                    else
                        res[i] = (long)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (long)(col1[i] % col2[i]);
                }
        }
        /// <summary>
        /// The remainder is smaller in magnitude than an int divisor, so it fits int. Only NaN from
        /// a zero divisor gives an unspecified value.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull, isAllowNull2 = _columns[1].AllowNull;
                double nullValue1 = isAllowNull1 ? _columns[0].NullValue.doubleValue : 0d;
                int nullValue2 = isAllowNull2 ? _columns[1].NullValue.intValue : 0;
                int resultNullvalue = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isAllowNull1 && nullValue1 == col1[i]) || (isAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resultNullvalue;
                    else
                        res[i] = (int)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (int)(col1[i] % col2[i]);
                }
        }
        /// <summary>
        /// A remainder outside short range, or NaN, gives an unspecified short in an unchecked
        /// context.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull, isAllowNull2 = _columns[1].AllowNull;
                double nullValue1 = isAllowNull1 ? _columns[0].NullValue.doubleValue : 0d;
                int nullValue2 = isAllowNull2 ? _columns[1].NullValue.intValue : 0;
                short resultNullvalue = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isAllowNull1 && nullValue1 == col1[i]) || (isAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resultNullvalue;
                    else
                        res[i] = (short)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (short)(col1[i] % col2[i]);
                }
        }
        /// <summary>
        /// A remainder outside -128 to 127, or NaN, gives an unspecified sbyte in an unchecked
        /// context.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull, isAllowNull2 = _columns[1].AllowNull;
                double nullValue1 = isAllowNull1 ? _columns[0].NullValue.doubleValue : 0d;
                int nullValue2 = isAllowNull2 ? _columns[1].NullValue.intValue : 0;
                sbyte resultNullvalue = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isAllowNull1 && nullValue1 == col1[i]) || (isAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resultNullvalue;
                    else
                        res[i] = (sbyte)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (sbyte)(col1[i] % col2[i]);
                }
        }
        /// <summary>
        /// A negative remainder, one above 255, or NaN gives an unspecified byte in an unchecked
        /// context.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull, isAllowNull2 = _columns[1].AllowNull;
                double nullValue1 = isAllowNull1 ? _columns[0].NullValue.doubleValue : 0d;
                int nullValue2 = isAllowNull2 ? _columns[1].NullValue.intValue : 0;
                byte resultNullvalue = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isAllowNull1 && nullValue1 == col1[i]) || (isAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resultNullvalue;
                    else
                        res[i] = (byte)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (byte)(col1[i] % col2[i]);
                }
        }
        /// <summary>
        /// A negative remainder, or NaN, gives an unspecified char in an unchecked context.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull, isAllowNull2 = _columns[1].AllowNull;
                double nullValue1 = isAllowNull1 ? _columns[0].NullValue.doubleValue : 0d;
                int nullValue2 = isAllowNull2 ? _columns[1].NullValue.intValue : 0;
                char resultNullvalue = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isAllowNull1 && nullValue1 == col1[i]) || (isAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resultNullvalue;
                    else
                        res[i] = (char)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (char)(col1[i] % col2[i]);
                }
        }
        /// <summary>
        /// A zero divisor stores NaN without throwing.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull, isAllowNull2 = _columns[1].AllowNull;
                double nullValue1 = isAllowNull1 ? _columns[0].NullValue.doubleValue : 0d;
                int nullValue2 = isAllowNull2 ? _columns[1].NullValue.intValue : 0;
                double resultNullvalue = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isAllowNull1 && nullValue1 == col1[i]) || (isAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resultNullvalue;
                    else
                        res[i] = (double)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (double)(col1[i] % col2[i]);
                }
        }
        /// <summary>
        /// The remainder is rounded to float precision.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull, isAllowNull2 = _columns[1].AllowNull;
                double nullValue1 = isAllowNull1 ? _columns[0].NullValue.doubleValue : 0d;
                int nullValue2 = isAllowNull2 ? _columns[1].NullValue.intValue : 0;
                float resultNullvalue = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isAllowNull1 && nullValue1 == col1[i]) || (isAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resultNullvalue;
                    else
                        res[i] = (float)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (float)(col1[i] % col2[i]);
                }
        }
        /// <summary>
        /// A zero divisor yields NaN, which throws OverflowException on conversion to decimal.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull, isAllowNull2 = _columns[1].AllowNull;
                double nullValue1 = isAllowNull1 ? _columns[0].NullValue.doubleValue : 0d;
                int nullValue2 = isAllowNull2 ? _columns[1].NullValue.intValue : 0;
                decimal resultNullvalue = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isAllowNull1 && nullValue1 == col1[i]) || (isAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resultNullvalue;
                    else
                        res[i] = (decimal)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (decimal)(col1[i] % col2[i]);
                }
        }
        /// <summary>
        /// A short divisor converts to double exactly, and the truncated remainder always fits
        /// long. A zero divisor gives NaN and an unspecified long.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull, isAllowNull2 = _columns[1].AllowNull;
                double nullValue1 = isAllowNull1 ? _columns[0].NullValue.doubleValue : 0d;
                short nullValue2 = isAllowNull2 ? _columns[1].NullValue.shortValue : (short)0;
                long resultNullvalue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isAllowNull1 && nullValue1 == col1[i]) || (isAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resultNullvalue;
                    else
                        res[i] = (long)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (long)(col1[i] % col2[i]);
                }
        }
        /// <summary>
        /// The remainder's magnitude stays below 32768, so it fits int. Only NaN is unspecified.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull, isAllowNull2 = _columns[1].AllowNull;
                double nullValue1 = isAllowNull1 ? _columns[0].NullValue.doubleValue : 0d;
                short nullValue2 = isAllowNull2 ? _columns[1].NullValue.shortValue : (short)0;
                int resultNullvalue = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isAllowNull1 && nullValue1 == col1[i]) || (isAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resultNullvalue;
                    else
                        res[i] = (int)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (int)(col1[i] % col2[i]);
                }
        }
        /// <summary>
        /// The remainder is smaller in magnitude than a short divisor, so it fits short. Only NaN
        /// is unspecified.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull, isAllowNull2 = _columns[1].AllowNull;
                double nullValue1 = isAllowNull1 ? _columns[0].NullValue.doubleValue : 0d;
                short nullValue2 = isAllowNull2 ? _columns[1].NullValue.shortValue : (short)0;
                short resultNullvalue = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isAllowNull1 && nullValue1 == col1[i]) || (isAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resultNullvalue;
                    else
                        res[i] = (short)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (short)(col1[i] % col2[i]);
                }
        }
        /// <summary>
        /// A remainder outside -128 to 127, or NaN, gives an unspecified sbyte in an unchecked
        /// context.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull, isAllowNull2 = _columns[1].AllowNull;
                double nullValue1 = isAllowNull1 ? _columns[0].NullValue.doubleValue : 0d;
                short nullValue2 = isAllowNull2 ? _columns[1].NullValue.shortValue : (short)0;
                sbyte resultNullvalue = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isAllowNull1 && nullValue1 == col1[i]) || (isAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resultNullvalue;
                    else
                        res[i] = (sbyte)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (sbyte)(col1[i] % col2[i]);
                }
        }
        /// <summary>
        /// A negative remainder, one above 255, or NaN gives an unspecified byte in an unchecked
        /// context.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull, isAllowNull2 = _columns[1].AllowNull;
                double nullValue1 = isAllowNull1 ? _columns[0].NullValue.doubleValue : 0d;
                short nullValue2 = isAllowNull2 ? _columns[1].NullValue.shortValue : (short)0;
                byte resultNullvalue = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isAllowNull1 && nullValue1 == col1[i]) || (isAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resultNullvalue;
                    else
                        res[i] = (byte)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (byte)(col1[i] % col2[i]);
                }
        }
        /// <summary>
        /// A negative remainder, or NaN, gives an unspecified char in an unchecked context.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull, isAllowNull2 = _columns[1].AllowNull;
                double nullValue1 = isAllowNull1 ? _columns[0].NullValue.doubleValue : 0d;
                short nullValue2 = isAllowNull2 ? _columns[1].NullValue.shortValue : (short)0;
                char resultNullvalue = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isAllowNull1 && nullValue1 == col1[i]) || (isAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resultNullvalue;
                    else
                        res[i] = (char)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (char)(col1[i] % col2[i]);
                }
        }
        /// <summary>
        /// A zero divisor stores NaN without throwing.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull, isAllowNull2 = _columns[1].AllowNull;
                double nullValue1 = isAllowNull1 ? _columns[0].NullValue.doubleValue : 0d;
                short nullValue2 = isAllowNull2 ? _columns[1].NullValue.shortValue : (short)0;
                double resultNullvalue = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isAllowNull1 && nullValue1 == col1[i]) || (isAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resultNullvalue;
                    else
                        res[i] = (double)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (double)(col1[i] % col2[i]);
                }
        }
        /// <summary>
        /// The remainder is rounded to float precision.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull, isAllowNull2 = _columns[1].AllowNull;
                double nullValue1 = isAllowNull1 ? _columns[0].NullValue.doubleValue : 0d;
                short nullValue2 = isAllowNull2 ? _columns[1].NullValue.shortValue : (short)0;
                float resultNullvalue = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isAllowNull1 && nullValue1 == col1[i]) || (isAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resultNullvalue;
                    else
                        res[i] = (float)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (float)(col1[i] % col2[i]);
                }
        }
        /// <summary>
        /// A zero divisor yields NaN, which throws OverflowException on conversion to decimal.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull, isAllowNull2 = _columns[1].AllowNull;
                double nullValue1 = isAllowNull1 ? _columns[0].NullValue.doubleValue : 0d;
                short nullValue2 = isAllowNull2 ? _columns[1].NullValue.shortValue : (short)0;
                decimal resultNullvalue = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isAllowNull1 && nullValue1 == col1[i]) || (isAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resultNullvalue;
                    else
                        res[i] = (decimal)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (decimal)(col1[i] % col2[i]);
                }
        }
        /// <summary>
        /// An sbyte divisor keeps the truncated remainder within -127 to 127, so it fits long. Only
        /// NaN from a zero divisor is unspecified.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull, isAllowNull2 = _columns[1].AllowNull;
                double nullValue1 = isAllowNull1 ? _columns[0].NullValue.doubleValue : 0d;
                sbyte nullValue2 = isAllowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                long resultNullvalue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isAllowNull1 && nullValue1 == col1[i]) || (isAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resultNullvalue;
                    else
                        res[i] = (long)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (long)(col1[i] % col2[i]);
                }
        }
        /// <summary>
        /// The truncated remainder always fits int. Only NaN is unspecified.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull, isAllowNull2 = _columns[1].AllowNull;
                double nullValue1 = isAllowNull1 ? _columns[0].NullValue.doubleValue : 0d;
                sbyte nullValue2 = isAllowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                int resultNullvalue = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isAllowNull1 && nullValue1 == col1[i]) || (isAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resultNullvalue;
                    else
                        res[i] = (int)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (int)(col1[i] % col2[i]);
                }
        }
        /// <summary>
        /// The truncated remainder always fits short. Only NaN is unspecified.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull, isAllowNull2 = _columns[1].AllowNull;
                double nullValue1 = isAllowNull1 ? _columns[0].NullValue.doubleValue : 0d;
                sbyte nullValue2 = isAllowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                short resultNullvalue = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isAllowNull1 && nullValue1 == col1[i]) || (isAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resultNullvalue;
                    else
                        res[i] = (short)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (short)(col1[i] % col2[i]);
                }
        }
        /// <summary>
        /// The remainder is smaller in magnitude than an sbyte divisor, so it fits sbyte. Only NaN
        /// is unspecified.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull, isAllowNull2 = _columns[1].AllowNull;
                double nullValue1 = isAllowNull1 ? _columns[0].NullValue.doubleValue : 0d;
                sbyte nullValue2 = isAllowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                sbyte resultNullvalue = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isAllowNull1 && nullValue1 == col1[i]) || (isAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resultNullvalue;
                    else
                        res[i] = (sbyte)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (sbyte)(col1[i] % col2[i]);
                }
        }
        /// <summary>
        /// A negative remainder, or NaN, gives an unspecified byte in an unchecked context.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull, isAllowNull2 = _columns[1].AllowNull;
                double nullValue1 = isAllowNull1 ? _columns[0].NullValue.doubleValue : 0d;
                sbyte nullValue2 = isAllowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                byte resultNullvalue = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((isAllowNull1 && nullValue1 == col1[i]) || (isAllowNull2 && nullValue2 == col2[i]))
                        res[i] = resultNullvalue;
                    else
                        res[i] = (byte)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (byte)(col1[i] % col2[i]);
                }
        }
    }
}
