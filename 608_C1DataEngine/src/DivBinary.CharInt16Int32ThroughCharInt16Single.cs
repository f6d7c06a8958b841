using System.Reflection;

namespace C1.DataEngine
{
    /// <summary>
    /// Row-by-row division kernels, one overload per dividend, divisor and result array type. Each
    /// overload fills res from index 0 upward. It stops at the first row checked after _cancelled
    /// turns true, and rows from there on keep whatever res already held.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
    [SmartAssembly.Attributes.DoNotObfuscateType]
#endif
    internal partial class DivBinary : BinaryOperation
    {
        /// <summary>
        /// Byte by float: the byte is promoted to float, so 7 / 2f = 3.5f, which truncates toward
        /// zero to 3. A zero divisor yields infinity or NaN instead of an exception. Converting a
        /// quotient outside int range gives an unspecified value in the default unchecked context.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(byte[] col1, float[] col2, int[] res, int count)
        {
            // When _allowNull is false no marker is consulted, so a row holding a marker value is
            // divided like any other.
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;

                // The 0 fallback is never compared, because the a1 and a2 tests short-circuit
                // before the marker is used.
                byte n1 = a1 ? _columns[0].NullValue.byteValue : (byte)0;
                float n2 = a2 ? _columns[1].NullValue.floatValue : 0.0f;

                // Read once before the loop; every null row gets this same value.
                int nv = _resultColumn.NullValue.intValue;

                // count must not exceed the length of col1, col2 or res, or the loop throws
                // IndexOutOfRangeException. A count of zero or less writes nothing.
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The marker test runs before the division, so a row whose divisor holds its
                    // marker is never divided. With a marker of 0 those rows cannot hit a zero
                    // divisor. Equality is exact, with no tolerance.
                    if ((a1 && n1 == col1[i]) || (a2 && n2 == col2[i])) res[i] = nv;
                    else res[i] = (int)(col1[i] / col2[i]);
                }
            }
            else
            {
                // Same division and the same early stop as the nullable branch, without any marker
                // test.
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] / col2[i]);
            }
        }
#endif
        /// <summary>
        /// The float quotient is truncated to short. For example 200 / 0.5f = 400 fits, but a
        /// quotient outside short range gives an unspecified value.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(byte[] col1, float[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;

                byte n1 = a1 ? _columns[0].NullValue.byteValue : (byte)0;
                float n2 = a2 ? _columns[1].NullValue.floatValue : 0.0f;

                short nv = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && n1 == col1[i]) || (a2 && n2 == col2[i])) res[i] = nv;
                    else res[i] = (short)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] / col2[i]);
            }
        }
#endif
        /// <summary>
        /// 200 / 2f = 100 fits in sbyte, while 200 / 1f = 200 exceeds 127 and its conversion is
        /// unspecified.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(byte[] col1, float[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;

                byte n1 = a1 ? _columns[0].NullValue.byteValue : (byte)0;
                float n2 = a2 ? _columns[1].NullValue.floatValue : 0.0f;

                sbyte nv = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && n1 == col1[i]) || (a2 && n2 == col2[i])) res[i] = nv;
                    else res[i] = (sbyte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] / col2[i]);
            }
        }
#endif
        /// <summary>
        /// Quotients from 0 to 255 convert exactly: 3 / 0.5f stores 6. By contrast 255 / 0.5f = 510
        /// is out of range.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(byte[] col1, float[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;

                byte n1 = a1 ? _columns[0].NullValue.byteValue : (byte)0;
                float n2 = a2 ? _columns[1].NullValue.floatValue : 0.0f;

                byte nv = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && n1 == col1[i]) || (a2 && n2 == col2[i])) res[i] = nv;
                    else res[i] = (byte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] / col2[i]);
            }
        }
#endif
        /// <summary>
        /// The truncated quotient becomes a UTF-16 code unit, so 65 / 1f stores 'A'.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(byte[] col1, float[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;

                byte n1 = a1 ? _columns[0].NullValue.byteValue : (byte)0;
                float n2 = a2 ? _columns[1].NullValue.floatValue : 0.0f;

                char nv = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && n1 == col1[i]) || (a2 && n2 == col2[i])) res[i] = nv;
                    else res[i] = (char)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] / col2[i]);
            }
        }
#endif
        /// <summary>
        /// The division happens in float and is only then widened, so 1 / 3f is stored as
        /// 0.3333333432674408 rather than the double nearest one third.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(byte[] col1, float[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;

                byte n1 = a1 ? _columns[0].NullValue.byteValue : (byte)0;
                float n2 = a2 ? _columns[1].NullValue.floatValue : 0.0f;

                double nv = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && n1 == col1[i]) || (a2 && n2 == col2[i])) res[i] = nv;
                    else res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] / col2[i];
            }
        }
#endif
        /// <summary>
        /// A zero divisor stores positive infinity, or NaN for 0 / 0f, and raises no exception.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(byte[] col1, float[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;

                byte n1 = a1 ? _columns[0].NullValue.byteValue : (byte)0;
                float n2 = a2 ? _columns[1].NullValue.floatValue : 0.0f;

                float nv = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && n1 == col1[i]) || (a2 && n2 == col2[i])) res[i] = nv;
                    else res[i] = (float)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] / col2[i]);
            }
        }
#endif
        /// <summary>
        /// Converting the float quotient to decimal throws OverflowException for infinity, NaN or
        /// magnitudes beyond decimal's range. A zero divisor in a row that is not null therefore
        /// aborts the loop partway.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(byte[] col1, float[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;

                byte n1 = a1 ? _columns[0].NullValue.byteValue : (byte)0;
                float n2 = a2 ? _columns[1].NullValue.floatValue : 0.0f;

                decimal nv = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && n1 == col1[i]) || (a2 && n2 == col2[i])) res[i] = nv;
                    else res[i] = (decimal)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] / col2[i]);
            }
        }
#endif
        /// <summary>
        /// Byte by decimal: the divisor is converted to byte first, dropping its fraction, so this
        /// is integer division. For example 7 / 2.9m becomes 7 / 2 = 3. A divisor with magnitude
        /// below 1 becomes 0 and throws DivideByZeroException. A divisor of 256 or more, or of -1
        /// or less, throws OverflowException from the conversion.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(byte[] col1, decimal[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;

                byte n1 = a1 ? _columns[0].NullValue.byteValue : (byte)0;
                decimal n2 = a2 ? _columns[1].NullValue.decimalValue : decimal.Zero;

                long nv = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The marker is compared against the decimal before conversion, so a row
                    // holding the divisor's marker never reaches the byte conversion or the
                    // division.
                    if ((a1 && n1 == col1[i]) || (a2 && n2 == col2[i])) res[i] = nv;
                    else res[i] = col1[i] / (byte)col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] / (byte)col2[i];
            }
        }
#endif
        /// <summary>
        /// The byte by byte quotient is an int from 0 to 255, so storing it loses nothing.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(byte[] col1, decimal[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;

                byte n1 = a1 ? _columns[0].NullValue.byteValue : (byte)0;
                decimal n2 = a2 ? _columns[1].NullValue.decimalValue : decimal.Zero;

                int nv = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && n1 == col1[i]) || (a2 && n2 == col2[i])) res[i] = nv;
                    else res[i] = col1[i] / (byte)col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] / (byte)col2[i];
            }
        }
#endif
        /// <summary>
        /// The quotient is at most 255, so the short cast keeps it exactly.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(byte[] col1, decimal[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;

                byte n1 = a1 ? _columns[0].NullValue.byteValue : (byte)0;
                decimal n2 = a2 ? _columns[1].NullValue.decimalValue : decimal.Zero;

                short nv = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && n1 == col1[i]) || (a2 && n2 == col2[i])) res[i] = nv;
                    else res[i] = (short)(col1[i] / (byte)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] / (byte)col2[i]);
            }
        }
#endif
        /// <summary>
        /// Quotients from 128 to 255 wrap in the sbyte cast: 200 / 1m stores -56.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(byte[] col1, decimal[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;

                byte n1 = a1 ? _columns[0].NullValue.byteValue : (byte)0;
                decimal n2 = a2 ? _columns[1].NullValue.decimalValue : decimal.Zero;

                sbyte nv = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && n1 == col1[i]) || (a2 && n2 == col2[i])) res[i] = nv;
                    else res[i] = (sbyte)(col1[i] / (byte)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] / (byte)col2[i]);
            }
        }
#endif
        /// <summary>
        /// The quotient already fits a byte: 255 / 2.5m is 255 / 2 = 127.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(byte[] col1, decimal[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;

                byte n1 = a1 ? _columns[0].NullValue.byteValue : (byte)0;
                decimal n2 = a2 ? _columns[1].NullValue.decimalValue : decimal.Zero;

                byte nv = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && n1 == col1[i]) || (a2 && n2 == col2[i])) res[i] = nv;
                    else res[i] = (byte)(col1[i] / (byte)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] / (byte)col2[i]);
            }
        }
#endif
        /// <summary>
        /// The quotient from 0 to 255 becomes the char with that code.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(byte[] col1, decimal[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;

                byte n1 = a1 ? _columns[0].NullValue.byteValue : (byte)0;
                decimal n2 = a2 ? _columns[1].NullValue.decimalValue : decimal.Zero;

                char nv = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && n1 == col1[i]) || (a2 && n2 == col2[i])) res[i] = nv;
                    else res[i] = (char)(col1[i] / (byte)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] / (byte)col2[i]);
            }
        }
#endif
        /// <summary>
        /// The result is an integer quotient widened to double, so 7 / 2m stores 3.0, not 3.5.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(byte[] col1, decimal[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;

                byte n1 = a1 ? _columns[0].NullValue.byteValue : (byte)0;
                decimal n2 = a2 ? _columns[1].NullValue.decimalValue : decimal.Zero;

                double nv = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && n1 == col1[i]) || (a2 && n2 == col2[i])) res[i] = nv;
                    else res[i] = col1[i] / (byte)col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] / (byte)col2[i];
            }
        }
#endif
        /// <summary>
        /// The integer quotient is widened to float, so 1 / 2m stores 0.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(byte[] col1, decimal[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;

                byte n1 = a1 ? _columns[0].NullValue.byteValue : (byte)0;
                decimal n2 = a2 ? _columns[1].NullValue.decimalValue : decimal.Zero;

                float nv = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && n1 == col1[i]) || (a2 && n2 == col2[i])) res[i] = nv;
                    else res[i] = col1[i] / (byte)col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] / (byte)col2[i];
            }
        }
#endif
        /// <summary>
        /// The decimal result still holds the truncated integer quotient: 10 / 4m stores 2, not
        /// 2.5.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(byte[] col1, decimal[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;

                byte n1 = a1 ? _columns[0].NullValue.byteValue : (byte)0;
                decimal n2 = a2 ? _columns[1].NullValue.decimalValue : decimal.Zero;

                decimal nv = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && n1 == col1[i]) || (a2 && n2 == col2[i])) res[i] = nv;
                    else res[i] = (decimal)(col1[i] / (byte)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] / (byte)col2[i]);
            }
        }
#endif
        /// <summary>
        /// Char by long: the char is widened to long and divided as long, truncating toward zero,
        /// so 7 / -2 = -3. The ulong and back cast keeps the bits in the default unchecked context,
        /// so negative quotients pass through unchanged. A zero divisor throws
        /// DivideByZeroException.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(char[] col1, long[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;

                char n1 = a1 ? _columns[0].NullValue.charValue : '\0';
                long n2 = a2 ? _columns[1].NullValue.longValue : 0;

                long nv = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && n1 == col1[i]) || (a2 && n2 == col2[i])) res[i] = nv;
                    else res[i] = (long)(ulong)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(ulong)(col1[i] / col2[i]);
            }
        }
#endif
        /// <summary>
        /// The char dividend is never negative and at most 65535, so the quotient lies within
        /// -65535..65535 and the int cast is exact.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(char[] col1, long[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;

                char n1 = a1 ? _columns[0].NullValue.charValue : '\0';
                long n2 = a2 ? _columns[1].NullValue.longValue : 0;

                int nv = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && n1 == col1[i]) || (a2 && n2 == col2[i])) res[i] = nv;
                    else res[i] = (int)(long)(ulong)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(long)(ulong)(col1[i] / col2[i]);
            }
        }
#endif
        /// <summary>
        /// Values outside short range wrap: 65535 / 1 stores -1.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(char[] col1, long[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;

                char n1 = a1 ? _columns[0].NullValue.charValue : '\0';
                long n2 = a2 ? _columns[1].NullValue.longValue : 0;

                short nv = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && n1 == col1[i]) || (a2 && n2 == col2[i])) res[i] = nv;
                    else res[i] = (short)(long)(ulong)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(long)(ulong)(col1[i] / col2[i]);
            }
        }
#endif
        /// <summary>
        /// Only the low 8 bits are kept, so 300 / 1 stores 44 and 7 / -2 stores -3.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(char[] col1, long[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;

                char n1 = a1 ? _columns[0].NullValue.charValue : '\0';
                long n2 = a2 ? _columns[1].NullValue.longValue : 0;

                sbyte nv = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && n1 == col1[i]) || (a2 && n2 == col2[i])) res[i] = nv;
                    else res[i] = (sbyte)(long)(ulong)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(long)(ulong)(col1[i] / col2[i]);
            }
        }
#endif
        /// <summary>
        /// Only the low 8 bits are kept, so 300 / 1 stores 44 and a quotient of -3 stores 253.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(char[] col1, long[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;

                char n1 = a1 ? _columns[0].NullValue.charValue : '\0';
                long n2 = a2 ? _columns[1].NullValue.longValue : 0;

                byte nv = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && n1 == col1[i]) || (a2 && n2 == col2[i])) res[i] = nv;
                    else res[i] = (byte)(long)(ulong)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(long)(ulong)(col1[i] / col2[i]);
            }
        }
#endif
        /// <summary>
        /// A negative quotient wraps to a high code unit: 7 / -2 = -3 stores 65533.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(char[] col1, long[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;

                char n1 = a1 ? _columns[0].NullValue.charValue : '\0';
                long n2 = a2 ? _columns[1].NullValue.longValue : 0;

                char nv = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && n1 == col1[i]) || (a2 && n2 == col2[i])) res[i] = nv;
                    else res[i] = (char)(long)(ulong)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(long)(ulong)(col1[i] / col2[i]);
            }
        }
#endif
        /// <summary>
        /// The integer quotient is converted to double, so 7 / 2 stores 3.0.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(char[] col1, long[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;

                char n1 = a1 ? _columns[0].NullValue.charValue : '\0';
                long n2 = a2 ? _columns[1].NullValue.longValue : 0;

                double nv = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && n1 == col1[i]) || (a2 && n2 == col2[i])) res[i] = nv;
                    else res[i] = (long)(ulong)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(ulong)(col1[i] / col2[i]);
            }
        }
#endif
        /// <summary>
        /// The integer quotient is converted to float. This is exact, since its magnitude never
        /// exceeds 65535.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(char[] col1, long[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;

                char n1 = a1 ? _columns[0].NullValue.charValue : '\0';
                long n2 = a2 ? _columns[1].NullValue.longValue : 0;

                float nv = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && n1 == col1[i]) || (a2 && n2 == col2[i])) res[i] = nv;
                    else res[i] = (long)(ulong)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(ulong)(col1[i] / col2[i]);
            }
        }
#endif
        /// <summary>
        /// The integer quotient converts exactly to decimal: 10 / 4 stores 2.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(char[] col1, long[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;

                char n1 = a1 ? _columns[0].NullValue.charValue : '\0';
                long n2 = a2 ? _columns[1].NullValue.longValue : 0;

                decimal nv = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && n1 == col1[i]) || (a2 && n2 == col2[i])) res[i] = nv;
                    else res[i] = (decimal)(long)(ulong)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(long)(ulong)(col1[i] / col2[i]);
            }
        }
#endif
        /// <summary>
        /// Char by int: both operands are int, so the quotient truncates toward zero and a zero
        /// divisor throws DivideByZeroException. The result then widens to long without loss.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(char[] col1, int[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;

                char n1 = a1 ? _columns[0].NullValue.charValue : '\0';
                int n2 = a2 ? _columns[1].NullValue.intValue : 0;

                long nv = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && n1 == col1[i]) || (a2 && n2 == col2[i])) res[i] = nv;
                    else res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] / col2[i];
            }
        }
#endif
        /// <summary>
        /// The int quotient is stored directly. With a char dividend it lies in -65535..65535.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(char[] col1, int[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;

                char n1 = a1 ? _columns[0].NullValue.charValue : '\0';
                int n2 = a2 ? _columns[1].NullValue.intValue : 0;

                int nv = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && n1 == col1[i]) || (a2 && n2 == col2[i])) res[i] = nv;
                    else res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] / col2[i];
            }
        }
#endif
        /// <summary>
        /// Values outside short range wrap: 40000 / 1 stores -25536.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(char[] col1, int[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;

                char n1 = a1 ? _columns[0].NullValue.charValue : '\0';
                int n2 = a2 ? _columns[1].NullValue.intValue : 0;

                short nv = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && n1 == col1[i]) || (a2 && n2 == col2[i])) res[i] = nv;
                    else res[i] = (short)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] / col2[i]);
            }
        }
#endif
        /// <summary>
        /// Only the low 8 bits are kept: 200 / 1 stores -56.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(char[] col1, int[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;

                char n1 = a1 ? _columns[0].NullValue.charValue : '\0';
                int n2 = a2 ? _columns[1].NullValue.intValue : 0;

                sbyte nv = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && n1 == col1[i]) || (a2 && n2 == col2[i])) res[i] = nv;
                    else res[i] = (sbyte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] / col2[i]);
            }
        }
#endif
        /// <summary>
        /// Only the low 8 bits are kept: 7 / -2 = -3 stores 253.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(char[] col1, int[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;

                char n1 = a1 ? _columns[0].NullValue.charValue : '\0';
                int n2 = a2 ? _columns[1].NullValue.intValue : 0;

                byte nv = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && n1 == col1[i]) || (a2 && n2 == col2[i])) res[i] = nv;
                    else res[i] = (byte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] / col2[i]);
            }
        }
#endif
        /// <summary>
        /// A negative quotient wraps: -3 stores code unit 65533.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(char[] col1, int[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;

                char n1 = a1 ? _columns[0].NullValue.charValue : '\0';
                int n2 = a2 ? _columns[1].NullValue.intValue : 0;

                char nv = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && n1 == col1[i]) || (a2 && n2 == col2[i])) res[i] = nv;
                    else res[i] = (char)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] / col2[i]);
            }
        }
#endif
        /// <summary>
        /// The division is done in int before widening, so 7 / 2 stores 3.0, not 3.5.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(char[] col1, int[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;

                char n1 = a1 ? _columns[0].NullValue.charValue : '\0';
                int n2 = a2 ? _columns[1].NullValue.intValue : 0;

                double nv = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && n1 == col1[i]) || (a2 && n2 == col2[i])) res[i] = nv;
                    else res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] / col2[i];
            }
        }
#endif
        /// <summary>
        /// Integer division comes first and then the conversion to float, so 1 / 2 stores 0.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(char[] col1, int[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;

                char n1 = a1 ? _columns[0].NullValue.charValue : '\0';
                int n2 = a2 ? _columns[1].NullValue.intValue : 0;

                float nv = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && n1 == col1[i]) || (a2 && n2 == col2[i])) res[i] = nv;
                    else res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] / col2[i];
            }
        }
#endif
        /// <summary>
        /// The decimal holds the truncated int quotient: 10 / 4 stores 2.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(char[] col1, int[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;

                char n1 = a1 ? _columns[0].NullValue.charValue : '\0';
                int n2 = a2 ? _columns[1].NullValue.intValue : 0;

                decimal nv = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && n1 == col1[i]) || (a2 && n2 == col2[i])) res[i] = nv;
                    else res[i] = (decimal)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] / col2[i]);
            }
        }
#endif
        /// <summary>
        /// Char by short: both operands promote to int, so 7 / -2 = -3 and a zero divisor throws
        /// DivideByZeroException, including in the float and double overloads below. The int
        /// quotient widens to long.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(char[] col1, short[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;

                char n1 = a1 ? _columns[0].NullValue.charValue : '\0';
                short n2 = a2 ? _columns[1].NullValue.shortValue : (short)0;

                long nv = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && n1 == col1[i]) || (a2 && n2 == col2[i])) res[i] = nv;
                    else res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] / col2[i];
            }
        }
#endif
        /// <summary>
        /// The quotient stays within -65535..65535, for example 65535 / -1 = -65535, so it fits an
        /// int.
        /// </summary>
        internal override void Op(char[] col1, short[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;

                char n1 = a1 ? _columns[0].NullValue.charValue : '\0';
                short n2 = a2 ? _columns[1].NullValue.shortValue : (short)0;

                int nv = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && n1 == col1[i]) || (a2 && n2 == col2[i])) res[i] = nv;
                    else res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] / col2[i];
            }
        }
        /// <summary>
        /// Values outside short range wrap: 65535 / 1 stores -1.
        /// </summary>
        internal override void Op(char[] col1, short[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;

                char n1 = a1 ? _columns[0].NullValue.charValue : '\0';
                short n2 = a2 ? _columns[1].NullValue.shortValue : (short)0;

                short nv = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && n1 == col1[i]) || (a2 && n2 == col2[i])) res[i] = nv;
                    else res[i] = (short)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Only the low 8 bits are kept: 300 / 1 stores 44.
        /// </summary>
        internal override void Op(char[] col1, short[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;

                char n1 = a1 ? _columns[0].NullValue.charValue : '\0';
                short n2 = a2 ? _columns[1].NullValue.shortValue : (short)0;

                sbyte nv = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && n1 == col1[i]) || (a2 && n2 == col2[i])) res[i] = nv;
                    else res[i] = (sbyte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Only the low 8 bits are kept: 7 / -2 stores 253.
        /// </summary>
        internal override void Op(char[] col1, short[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;

                char n1 = a1 ? _columns[0].NullValue.charValue : '\0';
                short n2 = a2 ? _columns[1].NullValue.shortValue : (short)0;

                byte nv = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && n1 == col1[i]) || (a2 && n2 == col2[i])) res[i] = nv;
                    else res[i] = (byte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// A negative quotient wraps: -1 stores code unit 65535.
        /// </summary>
        internal override void Op(char[] col1, short[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;

                char n1 = a1 ? _columns[0].NullValue.charValue : '\0';
                short n2 = a2 ? _columns[1].NullValue.shortValue : (short)0;

                char nv = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && n1 == col1[i]) || (a2 && n2 == col2[i])) res[i] = nv;
                    else res[i] = (char)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Integer division comes before widening, so 7 / 2 stores 3.0.
        /// </summary>
        internal override void Op(char[] col1, short[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;

                char n1 = a1 ? _columns[0].NullValue.charValue : '\0';
                short n2 = a2 ? _columns[1].NullValue.shortValue : (short)0;

                double nv = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && n1 == col1[i]) || (a2 && n2 == col2[i])) res[i] = nv;
                    else res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] / col2[i];
            }
        }
        /// <summary>
        /// Integer division comes before the conversion to float, so 1 / 2 stores 0.
        /// </summary>
        internal override void Op(char[] col1, short[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool a1 = _columns[0].AllowNull;
                bool a2 = _columns[1].AllowNull;

                char n1 = a1 ? _columns[0].NullValue.charValue : '\0';
                short n2 = a2 ? _columns[1].NullValue.shortValue : (short)0;

                float nv = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((a1 && n1 == col1[i]) || (a2 && n2 == col2[i])) res[i] = nv;
                    else res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] / col2[i];
            }
        }
    }
}
