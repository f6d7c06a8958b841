using System.Reflection;
using SmartAssembly.Attributes;


namespace C1.DataEngine
{
    /// <summary>
    /// Division kernels for a float first column, one overload per divisor type (byte, char,
    /// double, float, decimal) and result type. Each overload fills res[0..count) from the rows at
    /// the same index in col1 and col2, so count must not exceed any of the three array lengths.
    /// </summary>
    [Obfuscation(ApplyToMembers = true, Exclude = true)]
#if REPEATED_MEMBER
    [DoNotObfuscateType]
#endif
    internal partial class DivBinary : BinaryOperation
    {
        /// <summary>
        /// The byte divisor widens to float and the quotient is computed in float, then truncated
        /// toward zero. For example, 7f / 2 gives 3.5, which becomes 3, and -7f / 2 becomes -3. A
        /// zero divisor yields Infinity or NaN. In an unchecked context the converted value is then
        /// unspecified. In a checked context it throws OverflowException.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(float[] col1, byte[] col2, int[]    res, int count)
        {
            // When this is false, no marker test runs at all. When it is true, each column's own
            // AllowNull still decides whether that column's marker is tested.
            if (_allowNull)
            {
                bool   n1 = _columns[0].AllowNull;
                bool   n2 = _columns[1].AllowNull;
                // The 0 fallback is never compared: when n1 is false, the && below short-circuits
                // before nv1 is read.
                float  nv1 = n1? _columns[0].NullValue.floatValue : 0;
                // Same as nv1: the fallback only fills the variable and is never matched when n2
                // is false.
                byte   nv2 = n2? _columns[1].NullValue.byteValue : (byte)0;
                int    n = _resultColumn.NullValue.intValue;
                // Cancellation is checked before every row. Rows from the stop point on keep
                // whatever res already held, so a cancelled result is only partly written.
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The marker test runs before the division. A divisor row equal to a zero
                    // marker is therefore never divided and always gets the result marker.
                    if (((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i])))
                        res[i] = n;
                    else
                        res[i] = (int)(col1[i] / col2[i]);
                }
            }
            else
            {
                // Marker values are divided like ordinary numbers here, including zero divisors.
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (int)(col1[i] / col2[i]);
            }
        }
#endif
        /// <summary>
        /// Truncates toward zero. Quotients beyond -32768..32767, such as 40000f / 1, do not fit
        /// short and follow the same unchecked rule as the int overload.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(float[] col1, byte[] col2, short[]  res, int count)
        {
            if (_allowNull)
            {
                bool   n1 = _columns[0].AllowNull;
                bool   n2 = _columns[1].AllowNull;
                float  nv1 = n1? _columns[0].NullValue.floatValue : 0;
                byte   nv2 = n2? _columns[1].NullValue.byteValue : (byte)0;
                short  n = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i])))
                        res[i] = n;
                    else
                        res[i] = (short)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (short)(col1[i] / col2[i]);
            }
        }
#endif
        /// <summary>
        /// The sbyte range is -128..127. A quotient such as 200f / 1 falls outside it, and its
        /// converted value is not defined by the language in an unchecked context.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(float[] col1, byte[] col2, sbyte[]  res, int count)
        {
            if (_allowNull)
            {
                bool   n1 = _columns[0].AllowNull;
                bool   n2 = _columns[1].AllowNull;
                float  nv1 = n1? _columns[0].NullValue.floatValue : 0;
                byte   nv2 = n2? _columns[1].NullValue.byteValue : (byte)0;
                sbyte  n = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i])))
                        res[i] = n;
                    else
                        res[i] = (sbyte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (sbyte)(col1[i] / col2[i]);
            }
        }
#endif
        /// <summary>
        /// The byte range is 0..255, so a negative quotient such as -6f / 2 = -3 has no byte value.
        /// Fractions truncate, so 5f / 2 gives 2.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(float[] col1, byte[] col2, byte[]   res, int count)
        {
            if (_allowNull)
            {
                bool   n1 = _columns[0].AllowNull;
                bool   n2 = _columns[1].AllowNull;
                float  nv1 = n1? _columns[0].NullValue.floatValue : 0;
                byte   nv2 = n2? _columns[1].NullValue.byteValue : (byte)0;
                byte   n = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i])))
                        res[i] = n;
                    else
                        res[i] = (byte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (byte)(col1[i] / col2[i]);
            }
        }
#endif
        /// <summary>
        /// The truncated quotient becomes a UTF-16 code unit. For example, 130f / 2 = 65 gives 'A'.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(float[] col1, byte[] col2, char[]   res, int count)
        {
            if (_allowNull)
            {
                bool   n1 = _columns[0].AllowNull;
                bool   n2 = _columns[1].AllowNull;
                float  nv1 = n1? _columns[0].NullValue.floatValue : 0;
                byte   nv2 = n2? _columns[1].NullValue.byteValue : (byte)0;
                char   n = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i])))
                        res[i] = n;
                    else
                        res[i] = (char)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (char)(col1[i] / col2[i]);
            }
        }
#endif
        /// <summary>
        /// The division happens in float and is only widened afterwards, so the result carries
        /// float precision. For example, 1f / 3 gives 0.3333333432674408, not 0.3333333333333333.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(float[] col1, byte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool   n1 = _columns[0].AllowNull;
                bool   n2 = _columns[1].AllowNull;
                float  nv1 = n1? _columns[0].NullValue.floatValue : 0;
                byte   nv2 = n2? _columns[1].NullValue.byteValue : (byte)0;
                double n = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i])))
                        res[i] = n;
                    else
                        res[i] = (double)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (double)(col1[i] / col2[i]);
            }
        }
#endif
        /// <summary>
        /// The quotient is already float, so the cast changes nothing. Zero divisors leave Infinity
        /// or NaN in res.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(float[] col1, byte[] col2, float[]  res, int count)
        {
            if (_allowNull)
            {
                bool   n1 = _columns[0].AllowNull;
                bool   n2 = _columns[1].AllowNull;
                float  nv1 = n1? _columns[0].NullValue.floatValue : 0;
                byte   nv2 = n2? _columns[1].NullValue.byteValue : (byte)0;
                float  n = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i])))
                        res[i] = n;
                    else
                        res[i] = (float)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (float)(col1[i] / col2[i]);
            }
        }
#endif
        /// <summary>
        /// A float converts to decimal with at most 7 significant digits, so 1f / 3 gives
        /// 0.3333333. Infinity, NaN or a magnitude above about 7.9e28 throws OverflowException.
        /// That happens for any unmasked zero divisor.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(float[] col1, byte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool    n1 = _columns[0].AllowNull;
                bool    n2 = _columns[1].AllowNull;
                float   nv1 = n1? _columns[0].NullValue.floatValue : 0;
                byte    nv2 = n2? _columns[1].NullValue.byteValue : (byte)0;
                decimal n = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // Marker rows skip the conversion, so they can never raise the decimal
                    // overflow.
                    if (((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i])))
                        res[i] = n;
                    else
                        res[i] = (decimal)(col1[i] / col2[i]);
                }
            }
            else
            {
                // The first zero divisor throws here and ends the loop, with the earlier rows
                // already written.
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (decimal)(col1[i] / col2[i]);
            }
        }
#endif

        /// <summary>
        /// The char divisor takes part by its code unit value, so 'A' divides by 65 and '\0'
        /// divides by zero. The arithmetic is float, as in the byte overloads.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(float[] col1, char[] col2, long[]  res, int count)
        {
            if (_allowNull)
            {
                bool   n1 = _columns[0].AllowNull;
                bool   n2 = _columns[1].AllowNull;
                float  nv1 = n1? _columns[0].NullValue.floatValue : 0;
                // The '\0' fallback is never compared when n2 is false, for the same short-circuit
                // reason as nv1.
                char   nv2 = n2? _columns[1].NullValue.charValue : '\0';
                long   n = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // Both marker tests compare raw values, so a char marker matches only the
                    // identical code unit.
                    if (((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i])))
                        res[i] = n;
                    else
                        res[i] = (long)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (long)(col1[i] / col2[i]);
            }
        }
#endif
#if REPEATED_MEMBER
        internal override void Op(float[] col1, char[] col2, int[]    res, int count)
        {
            if (_allowNull)
            {
                bool   n1 = _columns[0].AllowNull;
                bool   n2 = _columns[1].AllowNull;
                float  nv1 = n1? _columns[0].NullValue.floatValue : 0;
                char   nv2 = n2? _columns[1].NullValue.charValue : '\0';
                int    n = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i])))
                        res[i] = n;
                    else
                        res[i] = (int)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (int)(col1[i] / col2[i]);
            }
        }
#endif
#if REPEATED_MEMBER
        internal override void Op(float[] col1, char[] col2, short[]  res, int count)
        {
            if (_allowNull)
            {
                bool   n1 = _columns[0].AllowNull;
                bool   n2 = _columns[1].AllowNull;
                float  nv1 = n1? _columns[0].NullValue.floatValue : 0;
                char   nv2 = n2? _columns[1].NullValue.charValue : '\0';
                short  n = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i])))
                        res[i] = n;
                    else
                        res[i] = (short)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (short)(col1[i] / col2[i]);
            }
        }
#endif
#if REPEATED_MEMBER
        internal override void Op(float[] col1, char[] col2, sbyte[]  res, int count)
        {
            if (_allowNull)
            {
                bool   n1 = _columns[0].AllowNull;
                bool   n2 = _columns[1].AllowNull;
                float  nv1 = n1? _columns[0].NullValue.floatValue : 0;
                char   nv2 = n2? _columns[1].NullValue.charValue : '\0';
                sbyte  n = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i])))
                        res[i] = n;
                    else
                        res[i] = (sbyte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (sbyte)(col1[i] / col2[i]);
            }
        }
#endif
#if REPEATED_MEMBER
        internal override void Op(float[] col1, char[] col2, byte[]   res, int count)
        {
            if (_allowNull)
            {
                bool   n1 = _columns[0].AllowNull;
                bool   n2 = _columns[1].AllowNull;
                float  nv1 = n1? _columns[0].NullValue.floatValue : 0;
                char   nv2 = n2? _columns[1].NullValue.charValue : '\0';
                byte   n = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i])))
                        res[i] = n;
                    else
                        res[i] = (byte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (byte)(col1[i] / col2[i]);
            }
        }
#endif
#if REPEATED_MEMBER
        internal override void Op(float[] col1, char[] col2, char[]   res, int count)
        {
            if (_allowNull)
            {
                bool   n1 = _columns[0].AllowNull;
                bool   n2 = _columns[1].AllowNull;
                float  nv1 = n1? _columns[0].NullValue.floatValue : 0;
                char   nv2 = n2? _columns[1].NullValue.charValue : '\0';
                char   n = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i])))
                        res[i] = n;
                    else
                        res[i] = (char)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (char)(col1[i] / col2[i]);
            }
        }
#endif
        /// <summary>
        /// As with the byte divisor, the quotient is rounded to float before widening to double.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(float[] col1, char[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool   n1 = _columns[0].AllowNull;
                bool   n2 = _columns[1].AllowNull;
                float  nv1 = n1? _columns[0].NullValue.floatValue : 0;
                char   nv2 = n2? _columns[1].NullValue.charValue : '\0';
                double n = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i])))
                        res[i] = n;
                    else
                        res[i] = (double)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (double)(col1[i] / col2[i]);
            }
        }
#endif
#if REPEATED_MEMBER
        internal override void Op(float[] col1, char[] col2, float[]  res, int count)
        {
            if (_allowNull)
            {
                bool   n1 = _columns[0].AllowNull;
                bool   n2 = _columns[1].AllowNull;
                float  nv1 = n1? _columns[0].NullValue.floatValue : 0;
                char   nv2 = n2? _columns[1].NullValue.charValue : '\0';
                float  n = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i])))
                        res[i] = n;
                    else
                        res[i] = (float)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (float)(col1[i] / col2[i]);
            }
        }
#endif
        /// <summary>
        /// The same 7-digit conversion and overflow rule as the byte-divisor decimal overload
        /// applies.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(float[] col1, char[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool    n1 = _columns[0].AllowNull;
                bool    n2 = _columns[1].AllowNull;
                float   nv1 = n1? _columns[0].NullValue.floatValue : 0;
                char    nv2 = n2? _columns[1].NullValue.charValue : '\0';
                decimal n = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i])))
                        res[i] = n;
                    else
                        res[i] = (decimal)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (decimal)(col1[i] / col2[i]);
            }
        }
#endif

        /// <summary>
        /// The float dividend widens to double and the division is done in double. Its exact binary
        /// value carries over, so 0.1f / 1.0 gives 0.10000000149011612, not 0.1.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(float[] col1, double[] col2, long[]  res, int count)
        {
            if (_allowNull)
            {
                bool   n1 = _columns[0].AllowNull;
                bool   n2 = _columns[1].AllowNull;
                float  nv1 = n1? _columns[0].NullValue.floatValue : 0;
                // A double marker matches a row only on exact equality. A value that differs in
                // the last bit is divided normally.
                double nv2 = n2? _columns[1].NullValue.doubleValue : 0;
                long   n = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // For float and double markers, a NaN marker never matches, because NaN
                    // compares unequal to everything, itself included. Such rows are divided and
                    // their quotient is stored instead of the result marker.
                    if (((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i])))
                        res[i] = n;
                    else
                        res[i] = (long)(col1[i] / col2[i]);
                }
            }
            else
            {
                // Without marker tests, a marker row divides like any other value, and a zero
                // divisor yields Infinity or NaN before the cast.
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (long)(col1[i] / col2[i]);
            }
        }
#endif
#if REPEATED_MEMBER
        internal override void Op(float[] col1, double[] col2, int[]    res, int count)
        {
            if (_allowNull)
            {
                bool   n1 = _columns[0].AllowNull;
                bool   n2 = _columns[1].AllowNull;
                float  nv1 = n1? _columns[0].NullValue.floatValue : 0;
                double nv2 = n2? _columns[1].NullValue.doubleValue : 0;
                int    n = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i])))
                        res[i] = n;
                    else
                        res[i] = (int)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (int)(col1[i] / col2[i]);
            }
        }
#endif
#if REPEATED_MEMBER
        internal override void Op(float[] col1, double[] col2, short[]  res, int count)
        {
            if (_allowNull)
            {
                bool   n1 = _columns[0].AllowNull;
                bool   n2 = _columns[1].AllowNull;
                float  nv1 = n1? _columns[0].NullValue.floatValue : 0;
                double nv2 = n2? _columns[1].NullValue.doubleValue : 0;
                short  n = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i])))
                        res[i] = n;
                    else
                        res[i] = (short)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (short)(col1[i] / col2[i]);
            }
        }
#endif
#if REPEATED_MEMBER
        internal override void Op(float[] col1, double[] col2, sbyte[]  res, int count)
        {
            if (_allowNull)
            {
                bool   n1 = _columns[0].AllowNull;
                bool   n2 = _columns[1].AllowNull;
                float  nv1 = n1? _columns[0].NullValue.floatValue : 0;
                double nv2 = n2? _columns[1].NullValue.doubleValue : 0;
                sbyte  n = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i])))
                        res[i] = n;
                    else
                        res[i] = (sbyte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (sbyte)(col1[i] / col2[i]);
            }
        }
#endif
#if REPEATED_MEMBER
        internal override void Op(float[] col1, double[] col2, byte[]   res, int count)
        {
            if (_allowNull)
            {
                bool   n1 = _columns[0].AllowNull;
                bool   n2 = _columns[1].AllowNull;
                float  nv1 = n1? _columns[0].NullValue.floatValue : 0;
                double nv2 = n2? _columns[1].NullValue.doubleValue : 0;
                byte   n = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i])))
                        res[i] = n;
                    else
                        res[i] = (byte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (byte)(col1[i] / col2[i]);
            }
        }
#endif
#if REPEATED_MEMBER
        internal override void Op(float[] col1, double[] col2, char[]   res, int count)
        {
            if (_allowNull)
            {
                bool   n1 = _columns[0].AllowNull;
                bool   n2 = _columns[1].AllowNull;
                float  nv1 = n1? _columns[0].NullValue.floatValue : 0;
                double nv2 = n2? _columns[1].NullValue.doubleValue : 0;
                char   n = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i])))
                        res[i] = n;
                    else
                        res[i] = (char)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (char)(col1[i] / col2[i]);
            }
        }
#endif
        /// <summary>
        /// The double quotient is stored without any intermediate rounding to float.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(float[] col1, double[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool   n1 = _columns[0].AllowNull;
                bool   n2 = _columns[1].AllowNull;
                float  nv1 = n1? _columns[0].NullValue.floatValue : 0;
                double nv2 = n2? _columns[1].NullValue.doubleValue : 0;
                double n = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i])))
                        res[i] = n;
                    else
                        res[i] = (double)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (double)(col1[i] / col2[i]);
            }
        }
#endif
        /// <summary>
        /// The double quotient is rounded once to float. Magnitudes beyond float's range become
        /// Infinity, so 1f / 1e-300 stores Infinity.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(float[] col1, double[] col2, float[]  res, int count)
        {
            if (_allowNull)
            {
                bool   n1 = _columns[0].AllowNull;
                bool   n2 = _columns[1].AllowNull;
                float  nv1 = n1? _columns[0].NullValue.floatValue : 0;
                double nv2 = n2? _columns[1].NullValue.doubleValue : 0;
                float  n = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i])))
                        res[i] = n;
                    else
                        res[i] = (float)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (float)(col1[i] / col2[i]);
            }
        }
#endif
        /// <summary>
        /// A double converts to decimal with at most 15 significant digits, so 1f / 3.0 gives
        /// 0.333333333333333. Infinity, NaN or values above about 7.9e28 throw OverflowException.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(float[] col1, double[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool    n1 = _columns[0].AllowNull;
                bool    n2 = _columns[1].AllowNull;
                float   nv1 = n1? _columns[0].NullValue.floatValue : 0;
                double  nv2 = n2? _columns[1].NullValue.doubleValue : 0;
                decimal n = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i])))
                        res[i] = n;
                    else
                        res[i] = (decimal)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (decimal)(col1[i] / col2[i]);
            }
        }
#endif

        /// <summary>
        /// Both operands are float, so the whole computation stays in float. 1f / 0f is Infinity,
        /// 0f / 0f is NaN, and a NaN in either column gives NaN.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(float[] col1, float[] col2, long[]  res, int count)
        {
            if (_allowNull)
            {
                bool  n1 = _columns[0].AllowNull;
                bool  n2 = _columns[1].AllowNull;
                float nv1 = n1? _columns[0].NullValue.floatValue : 0;
                // The fallback is never compared when n2 is false.
                float nv2 = n2? _columns[1].NullValue.floatValue : 0;
                long  n = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // A marker of 0 in the divisor column masks exactly the rows that would
                    // otherwise divide by zero. -0f compares equal to 0f, so it is masked too.
                    if (((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i])))
                        res[i] = n;
                    else
                        res[i] = (long)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (long)(col1[i] / col2[i]);
            }
        }
#endif
#if REPEATED_MEMBER
        internal override void Op(float[] col1, float[] col2, int[]    res, int count)
        {
            if (_allowNull)
            {
                bool  n1 = _columns[0].AllowNull;
                bool  n2 = _columns[1].AllowNull;
                float nv1 = n1? _columns[0].NullValue.floatValue : 0;
                float nv2 = n2? _columns[1].NullValue.floatValue : 0;
                int   n = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i])))
                        res[i] = n;
                    else
                        res[i] = (int)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (int)(col1[i] / col2[i]);
            }
        }
#endif
#if REPEATED_MEMBER
        internal override void Op(float[] col1, float[] col2, short[]  res, int count)
        {
            if (_allowNull)
            {
                bool  n1 = _columns[0].AllowNull;
                bool  n2 = _columns[1].AllowNull;
                float nv1 = n1? _columns[0].NullValue.floatValue : 0;
                float nv2 = n2? _columns[1].NullValue.floatValue : 0;
                short n = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i])))
                        res[i] = n;
                    else
                        res[i] = (short)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (short)(col1[i] / col2[i]);
            }
        }
#endif
#if REPEATED_MEMBER
        internal override void Op(float[] col1, float[] col2, sbyte[]  res, int count)
        {
            if (_allowNull)
            {
                bool  n1 = _columns[0].AllowNull;
                bool  n2 = _columns[1].AllowNull;
                float nv1 = n1? _columns[0].NullValue.floatValue : 0;
                float nv2 = n2? _columns[1].NullValue.floatValue : 0;
                sbyte n = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i])))
                        res[i] = n;
                    else
                        res[i] = (sbyte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (sbyte)(col1[i] / col2[i]);
            }
        }
#endif
#if REPEATED_MEMBER
        internal override void Op(float[] col1, float[] col2, byte[]   res, int count)
        {
            if (_allowNull)
            {
                bool  n1 = _columns[0].AllowNull;
                bool  n2 = _columns[1].AllowNull;
                float nv1 = n1? _columns[0].NullValue.floatValue : 0;
                float nv2 = n2? _columns[1].NullValue.floatValue : 0;
                byte  n = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i])))
                        res[i] = n;
                    else
                        res[i] = (byte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (byte)(col1[i] / col2[i]);
            }
        }
#endif
#if REPEATED_MEMBER
        internal override void Op(float[] col1, float[] col2, char[]   res, int count)
        {
            if (_allowNull)
            {
                bool  n1 = _columns[0].AllowNull;
                bool  n2 = _columns[1].AllowNull;
                float nv1 = n1? _columns[0].NullValue.floatValue : 0;
                float nv2 = n2? _columns[1].NullValue.floatValue : 0;
                char  n = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i])))
                        res[i] = n;
                    else
                        res[i] = (char)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (char)(col1[i] / col2[i]);
            }
        }
#endif
#if REPEATED_MEMBER
        internal override void Op(float[] col1, float[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool   n1 = _columns[0].AllowNull;
                bool   n2 = _columns[1].AllowNull;
                float  nv1 = n1? _columns[0].NullValue.floatValue : 0;
                float  nv2 = n2? _columns[1].NullValue.floatValue : 0;
                double n = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i])))
                        res[i] = n;
                    else
                        res[i] = (double)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (double)(col1[i] / col2[i]);
            }
        }
#endif
        /// <summary>
        /// res receives the raw float quotient, Infinity and NaN included, for every unmasked row.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(float[] col1, float[] col2, float[]  res, int count)
        {
            if (_allowNull)
            {
                bool  n1 = _columns[0].AllowNull;
                bool  n2 = _columns[1].AllowNull;
                float nv1 = n1? _columns[0].NullValue.floatValue : 0;
                float nv2 = n2? _columns[1].NullValue.floatValue : 0;
                float n = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i])))
                        res[i] = n;
                    else
                        res[i] = (float)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (float)(col1[i] / col2[i]);
            }
        }
#endif
        /// <summary>
        /// The same 7-significant-digit conversion and OverflowException rule apply as in the other
        /// float-quotient decimal overloads.
        /// </summary>
        internal override void Op(float[] col1, float[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool    n1 = _columns[0].AllowNull;
                bool    n2 = _columns[1].AllowNull;
                float   nv1 = n1? _columns[0].NullValue.floatValue : 0;
                float   nv2 = n2? _columns[1].NullValue.floatValue : 0;
                decimal n = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i])))
                        res[i] = n;
                    else
                        res[i] = (decimal)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (decimal)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// C# has no arithmetic between float and decimal, so each divisor is converted to float
        /// first. Digits beyond about 7 significant places are lost, so 1.23456789m divides as
        /// 1.2345679f. Decimal's range lies inside float's, so this conversion cannot overflow.
        /// </summary>
        internal override void Op(float[] col1, decimal[] col2, long[]  res, int count)
        {
            if (_allowNull)
            {
                bool    n1 = _columns[0].AllowNull;
                bool    n2 = _columns[1].AllowNull;
                float   nv1 = n1? _columns[0].NullValue.floatValue : 0;
                // Decimal equality compares numeric value and ignores scale. A marker of 1.0m
                // therefore also matches a row holding 1.00m.
                decimal nv2 = n2? _columns[1].NullValue.decimalValue : 0;
                long    n = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The marker test uses the exact decimal before conversion. Two decimals that
                    // round to the same float are still told apart here.
                    if (((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i])))
                        res[i] = n;
                    else
                        res[i] = (long)(col1[i] / (float)col2[i]);
                }
            }
            else
            {
                // Every row, marker values included, goes through the same decimal-to-float
                // conversion and float division.
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (long)(col1[i] / (float)col2[i]);
            }
        }
        internal override void Op(float[] col1, decimal[] col2, int[]    res, int count)
        {
            if (_allowNull)
            {
                bool    n1 = _columns[0].AllowNull;
                bool    n2 = _columns[1].AllowNull;
                float   nv1 = n1? _columns[0].NullValue.floatValue : 0;
                decimal nv2 = n2? _columns[1].NullValue.decimalValue : 0;
                int     n = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i])))
                        res[i] = n;
                    else
                        res[i] = (int)(col1[i] / (float)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (int)(col1[i] / (float)col2[i]);
            }
        }
        internal override void Op(float[] col1, decimal[] col2, short[]  res, int count)
        {
            if (_allowNull)
            {
                bool    n1 = _columns[0].AllowNull;
                bool    n2 = _columns[1].AllowNull;
                float   nv1 = n1? _columns[0].NullValue.floatValue : 0;
                decimal nv2 = n2? _columns[1].NullValue.decimalValue : 0;
                short   n = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i])))
                        res[i] = n;
                    else
                        res[i] = (short)(col1[i] / (float)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (short)(col1[i] / (float)col2[i]);
            }
        }
        internal override void Op(float[] col1, decimal[] col2, sbyte[]  res, int count)
        {
            if (_allowNull)
            {
                bool    n1 = _columns[0].AllowNull;
                bool    n2 = _columns[1].AllowNull;
                float   nv1 = n1? _columns[0].NullValue.floatValue : 0;
                decimal nv2 = n2? _columns[1].NullValue.decimalValue : 0;
                sbyte   n = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i])))
                        res[i] = n;
                    else
                        res[i] = (sbyte)(col1[i] / (float)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (sbyte)(col1[i] / (float)col2[i]);
            }
        }
        internal override void Op(float[] col1, decimal[] col2, byte[]   res, int count)
        {
            if (_allowNull)
            {
                bool    n1 = _columns[0].AllowNull;
                bool    n2 = _columns[1].AllowNull;
                float   nv1 = n1? _columns[0].NullValue.floatValue : 0;
                decimal nv2 = n2? _columns[1].NullValue.decimalValue : 0;
                byte    n = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i])))
                        res[i] = n;
                    else
                        res[i] = (byte)(col1[i] / (float)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (byte)(col1[i] / (float)col2[i]);
            }
        }
        internal override void Op(float[] col1, decimal[] col2, char[]   res, int count)
        {
            if (_allowNull)
            {
                bool    n1 = _columns[0].AllowNull;
                bool    n2 = _columns[1].AllowNull;
                float   nv1 = n1? _columns[0].NullValue.floatValue : 0;
                decimal nv2 = n2? _columns[1].NullValue.decimalValue : 0;
                char    n = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i])))
                        res[i] = n;
                    else
                        res[i] = (char)(col1[i] / (float)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (char)(col1[i] / (float)col2[i]);
            }
        }
        /// <summary>
        /// The quotient is computed in float and only then widened, so it has float precision, not
        /// double.
        /// </summary>
        internal override void Op(float[] col1, decimal[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool    n1 = _columns[0].AllowNull;
                bool    n2 = _columns[1].AllowNull;
                float   nv1 = n1? _columns[0].NullValue.floatValue : 0;
                decimal nv2 = n2? _columns[1].NullValue.decimalValue : 0;
                double  n = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i])))
                        res[i] = n;
                    else
                        res[i] = (double)(col1[i] / (float)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (double)(col1[i] / (float)col2[i]);
            }
        }
        /// <summary>
        /// The divisor is rounded to float and the quotient stays float. Zero divisors leave
        /// Infinity or NaN in res.
        /// </summary>
        internal override void Op(float[] col1, decimal[] col2, float[]  res, int count)
        {
            if (_allowNull)
            {
                bool    n1 = _columns[0].AllowNull;
                bool    n2 = _columns[1].AllowNull;
                float   nv1 = n1? _columns[0].NullValue.floatValue : 0;
                decimal nv2 = n2? _columns[1].NullValue.decimalValue : 0;
                float   n = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (((n1 && nv1 == col1[i]) || (n2 && nv2 == col2[i])))
                        res[i] = n;
                    else
                        res[i] = (float)(col1[i] / (float)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (float)(col1[i] / (float)col2[i]);
            }
        }
    }
}
