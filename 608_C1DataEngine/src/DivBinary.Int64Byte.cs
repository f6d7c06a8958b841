using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
    /// <summary>
    /// Divides a 64-bit column by a second column row by row, with one Op overload for each pair of
    /// divisor type and result type. Each overload writes res[0..count-1], so col1, col2 and res
    /// must each hold at least count elements. A count of zero or less writes nothing.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]

#if REPEATED_MEMBER
    [DoNotObfuscateType]
#endif
    internal partial class DivBinary : BinaryOperation
    {
        /// <summary>
        /// Divisor byte, result long. The divisor is widened to long, so this is integer division
        /// that truncates toward zero: 7 / 2 gives 3 and -7 / 2 gives -3. A zero divisor throws
        /// DivideByZeroException unless the null test catches that row first. A byte is never
        /// negative, so the long.MinValue / -1 overflow cannot occur.
        /// </summary>
        internal override void Op(long[] col1, byte[] col2, long[] res, int count)
        {
            // When _allowNull is false, no row is tested for markers. A marker value in either
            // column is then divided like any ordinary number.
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;
                // A column that disallows nulls gets 0 here only as a placeholder. The isNullable
                // flags gate every comparison, so a real 0 in that column is never taken for null.
                long nullValue1 = isNullable1 ? _columns[0].NullValue.longValue : 0;
                byte nullValue2 = isNullable2 ? _columns[1].NullValue.byteValue : (byte)0;
                // The result marker is read even when neither input allows nulls. It is only
                // written for rows that match an input marker.
                long nullValueRes = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    // Cancellation is checked before each row. After an early return, rows before
                    // i hold results and rows from i on keep whatever res already held. Nothing
                    // signals to the caller that the stop happened.
                    if (_cancelled)
                        return;
                    // A row is null if either side equals its own column's marker. If the
                    // divisor's marker is 0, zero divisors take this branch and never reach the
                    // division.
                    if ((isNullable1 && (nullValue1 == col1[i])) || (isNullable2 && (nullValue2 == col2[i])))
                        res[i] = nullValueRes;
                    else
                        res[i] = (long)((col1[i] / (long)col2[i]));
                }
            }
            else
            {
                // This is the same division without marker tests. Any zero divisor throws here and
                // leaves the later rows unwritten.
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    res[i] = (long)((col1[i] / (long)col2[i]));
                }
            }
        }

        /// <summary>
        /// Divisor byte, result int. In an unchecked context the narrowing keeps only the low 32
        /// bits: 3000000000 / 1 gives -1294967296.
        /// </summary>
        internal override void Op(long[] col1, byte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;
                long nullValue1 = isNullable1 ? _columns[0].NullValue.longValue : 0;
                byte nullValue2 = isNullable2 ? _columns[1].NullValue.byteValue : (byte)0;
                int nullValueRes = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && (nullValue1 == col1[i])) || (isNullable2 && (nullValue2 == col2[i])))
                        res[i] = nullValueRes;
                    else
                        res[i] = (int)(col1[i] / (long)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    res[i] = (int)(col1[i] / (long)col2[i]);
                }
            }
        }

        /// <summary>
        /// Divisor byte, result short. The unchecked narrowing keeps the low 16 bits: 40000 / 1
        /// gives -25536.
        /// </summary>
        internal override void Op(long[] col1, byte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;
                long nullValue1 = isNullable1 ? _columns[0].NullValue.longValue : 0;
                byte nullValue2 = isNullable2 ? _columns[1].NullValue.byteValue : (byte)0;
                short nullValueRes = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && (nullValue1 == col1[i])) || (isNullable2 && (nullValue2 == col2[i])))
                        res[i] = nullValueRes;
                    else
                        res[i] = (short)(col1[i] / (long)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    res[i] = (short)(col1[i] / (long)col2[i]);
                }
            }
        }

        /// <summary>
        /// Divisor byte, result sbyte. The unchecked narrowing keeps the low 8 bits: 200 / 1 gives
        /// -56.
        /// </summary>
        internal override void Op(long[] col1, byte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;
                long nullValue1 = isNullable1 ? _columns[0].NullValue.longValue : 0;
                byte nullValue2 = isNullable2 ? _columns[1].NullValue.byteValue : (byte)0;
                sbyte nullValueRes = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && (nullValue1 == col1[i])) || (isNullable2 && (nullValue2 == col2[i])))
                        res[i] = nullValueRes;
                    else
                        res[i] = (sbyte)(col1[i] / (long)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    res[i] = (sbyte)(col1[i] / (long)col2[i]);
                }
            }
        }

        /// <summary>
        /// Divisor byte, result byte. Negative quotients wrap: -7 / 2 gives -3, which is stored as
        /// 253.
        /// </summary>
        internal override void Op(long[] col1, byte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;
                long nullValue1 = isNullable1 ? _columns[0].NullValue.longValue : 0;
                byte nullValue2 = isNullable2 ? _columns[1].NullValue.byteValue : (byte)0;
                byte nullValueRes = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && (nullValue1 == col1[i])) || (isNullable2 && (nullValue2 == col2[i])))
                        res[i] = nullValueRes;
                    else
                        res[i] = (byte)(col1[i] / (long)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    res[i] = (byte)(col1[i] / (long)col2[i]);
                }
            }
        }

        /// <summary>
        /// Divisor byte, result char. The low 16 bits of the quotient become the code unit: 65601 /
        /// 1 gives 65.
        /// </summary>
        internal override void Op(long[] col1, byte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;
                long nullValue1 = isNullable1 ? _columns[0].NullValue.longValue : 0;
                byte nullValue2 = isNullable2 ? _columns[1].NullValue.byteValue : (byte)0;
                char nullValueRes = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && (nullValue1 == col1[i])) || (isNullable2 && (nullValue2 == col2[i])))
                        res[i] = nullValueRes;
                    else
                        res[i] = (char)(col1[i] / (long)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    res[i] = (char)(col1[i] / (long)col2[i]);
                }
            }
        }

        /// <summary>
        /// Divisor byte, result double. The quotient is already an integer before conversion, so 7
        /// / 2 stores 3.0, not 3.5. Quotients beyond 2^53 in magnitude round to the nearest double.
        /// </summary>
        internal override void Op(long[] col1, byte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;
                long nullValue1 = isNullable1 ? _columns[0].NullValue.longValue : 0;
                byte nullValue2 = isNullable2 ? _columns[1].NullValue.byteValue : (byte)0;
                double nullValueRes = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && (nullValue1 == col1[i])) || (isNullable2 && (nullValue2 == col2[i])))
                        res[i] = nullValueRes;
                    else
                        res[i] = (double)(col1[i] / (long)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    res[i] = (double)(col1[i] / (long)col2[i]);
                }
            }
        }

        /// <summary>
        /// Divisor byte, result float. The fraction is lost as in the double overload, and
        /// quotients beyond 2^24 round: 16777217 / 1 stores 16777216.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(long[] col1, byte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;
                long nullValue1 = isNullable1 ? _columns[0].NullValue.longValue : 0;
                byte nullValue2 = isNullable2 ? _columns[1].NullValue.byteValue : (byte)0;
                float nullValueRes = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && (nullValue1 == col1[i])) || (isNullable2 && (nullValue2 == col2[i])))
                        res[i] = nullValueRes;
                    else
                        res[i] = (float)(col1[i] / (long)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    res[i] = (float)(col1[i] / (long)col2[i]);
                }
            }
        }
#endif

        /// <summary>
        /// Divisor byte, result decimal. Every long fits in decimal, so the conversion of the
        /// truncated quotient is exact and cannot overflow. For example, 7 / 2 stores 3.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(long[] col1, byte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;
                long nullValue1 = isNullable1 ? _columns[0].NullValue.longValue : 0;
                byte nullValue2 = isNullable2 ? _columns[1].NullValue.byteValue : (byte)0;
                decimal nullValueRes = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && (nullValue1 == col1[i])) || (isNullable2 && (nullValue2 == col2[i])))
                        res[i] = nullValueRes;
                    else
                        res[i] = (decimal)(col1[i] / (long)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    res[i] = (decimal)(col1[i] / (long)col2[i]);
                }
            }
        }
#endif

        /// <summary>
        /// Divisor char, result long. The char widens to its code unit, 0 to 65535. The rules match
        /// the byte divisor: truncating integer division, and DivideByZeroException for a zero
        /// divisor outside the null branch.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(long[] col1, char[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;
                long nullValue1 = isNullable1 ? _columns[0].NullValue.longValue : 0;
                // The char marker is compared by code unit against each divisor.
                char nullValue2 = isNullable2 ? _columns[1].NullValue.charValue : (char)0;
                long nullValueRes = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && (nullValue1 == col1[i])) || (isNullable2 && (nullValue2 == col2[i])))
                        res[i] = nullValueRes;
                    else
                        res[i] = (long)((col1[i] / (long)col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    res[i] = (long)((col1[i] / (long)col2[i]));
                }
            }
        }
#endif

        /// <summary>
        /// Divisor char, result int. Unchecked narrowing keeps the low 32 bits, as with the byte
        /// divisor.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(long[] col1, char[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;
                long nullValue1 = isNullable1 ? _columns[0].NullValue.longValue : 0;
                char nullValue2 = isNullable2 ? _columns[1].NullValue.charValue : (char)0;
                int nullValueRes = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && (nullValue1 == col1[i])) || (isNullable2 && (nullValue2 == col2[i])))
                        res[i] = nullValueRes;
                    else
                        res[i] = (int)(col1[i] / (long)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    res[i] = (int)(col1[i] / (long)col2[i]);
                }
            }
        }
#endif

        /// <summary>
        /// Divisor char, result short. Unchecked narrowing keeps the low 16 bits: 40000 / 1 gives
        /// -25536.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(long[] col1, char[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;
                long nullValue1 = isNullable1 ? _columns[0].NullValue.longValue : 0;
                char nullValue2 = isNullable2 ? _columns[1].NullValue.charValue : (char)0;
                short nullValueRes = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && (nullValue1 == col1[i])) || (isNullable2 && (nullValue2 == col2[i])))
                        res[i] = nullValueRes;
                    else
                        res[i] = (short)(col1[i] / (long)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    res[i] = (short)(col1[i] / (long)col2[i]);
                }
            }
        }
#endif

        /// <summary>
        /// Divisor char, result sbyte. Unchecked narrowing keeps the low 8 bits: 200 / 1 gives -56.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(long[] col1, char[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;
                long nullValue1 = isNullable1 ? _columns[0].NullValue.longValue : 0;
                char nullValue2 = isNullable2 ? _columns[1].NullValue.charValue : (char)0;
                sbyte nullValueRes = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && (nullValue1 == col1[i])) || (isNullable2 && (nullValue2 == col2[i])))
                        res[i] = nullValueRes;
                    else
                        res[i] = (sbyte)(col1[i] / (long)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    res[i] = (sbyte)(col1[i] / (long)col2[i]);
                }
            }
        }
#endif

        /// <summary>
        /// Divisor char, result byte. Negative quotients wrap: -7 / 2 is stored as 253.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(long[] col1, char[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;
                long nullValue1 = isNullable1 ? _columns[0].NullValue.longValue : 0;
                char nullValue2 = isNullable2 ? _columns[1].NullValue.charValue : (char)0;
                byte nullValueRes = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && (nullValue1 == col1[i])) || (isNullable2 && (nullValue2 == col2[i])))
                        res[i] = nullValueRes;
                    else
                        res[i] = (byte)(col1[i] / (long)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    res[i] = (byte)(col1[i] / (long)col2[i]);
                }
            }
        }
#endif

        /// <summary>
        /// Divisor char, result char. The low 16 bits of the quotient are kept: 65601 / 1 gives 65.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(long[] col1, char[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;
                long nullValue1 = isNullable1 ? _columns[0].NullValue.longValue : 0;
                char nullValue2 = isNullable2 ? _columns[1].NullValue.charValue : (char)0;
                char nullValueRes = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && (nullValue1 == col1[i])) || (isNullable2 && (nullValue2 == col2[i])))
                        res[i] = nullValueRes;
                    else
                        res[i] = (char)(col1[i] / (long)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    res[i] = (char)(col1[i] / (long)col2[i]);
                }
            }
        }
#endif

        /// <summary>
        /// Divisor char, result double. The quotient is truncated before conversion, so 7 / 2
        /// stores 3.0.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(long[] col1, char[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;
                long nullValue1 = isNullable1 ? _columns[0].NullValue.longValue : 0;
                char nullValue2 = isNullable2 ? _columns[1].NullValue.charValue : (char)0;
                double nullValueRes = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && (nullValue1 == col1[i])) || (isNullable2 && (nullValue2 == col2[i])))
                        res[i] = nullValueRes;
                    else
                        res[i] = (double)(col1[i] / (long)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    res[i] = (double)(col1[i] / (long)col2[i]);
                }
            }
        }
#endif

        /// <summary>
        /// Divisor char, result float. The quotient is truncated first, and values beyond 2^24 in
        /// magnitude then round.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(long[] col1, char[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;
                long nullValue1 = isNullable1 ? _columns[0].NullValue.longValue : 0;
                char nullValue2 = isNullable2 ? _columns[1].NullValue.charValue : (char)0;
                float nullValueRes = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && (nullValue1 == col1[i])) || (isNullable2 && (nullValue2 == col2[i])))
                        res[i] = nullValueRes;
                    else
                        res[i] = (float)(col1[i] / (long)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    res[i] = (float)(col1[i] / (long)col2[i]);
                }
            }
        }
#endif

        /// <summary>
        /// Divisor char, result decimal. The truncated quotient converts exactly: 7 / 2 stores 3.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(long[] col1, char[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;
                long nullValue1 = isNullable1 ? _columns[0].NullValue.longValue : 0;
                char nullValue2 = isNullable2 ? _columns[1].NullValue.charValue : (char)0;
                decimal nullValueRes = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && (nullValue1 == col1[i])) || (isNullable2 && (nullValue2 == col2[i])))
                        res[i] = nullValueRes;
                    else
                        res[i] = (decimal)(col1[i] / (long)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    res[i] = (decimal)(col1[i] / (long)col2[i]);
                }
            }
        }
#endif

        /// <summary>
        /// Divisor double, result long. col1[i] is converted to double before dividing, so values
        /// beyond 2^53 lose precision: 9007199254740993 becomes 9007199254740992. The division is
        /// floating point, so a zero divisor yields an infinity or NaN and never throws. The cast
        /// truncates toward zero, so 7 / 2.0 = 3.5 gives 3. For NaN, infinities or out-of-range
        /// quotients, the unchecked result is unspecified.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(long[] col1, double[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;
                long nullValue1 = isNullable1 ? _columns[0].NullValue.longValue : 0;
                // Floating markers are matched with ==. A NaN marker would never match any row,
                // and 0.0 and -0.0 match each other.
                double nullValue2 = isNullable2 ? _columns[1].NullValue.doubleValue : 0;
                long nullValueRes = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && (nullValue1 == col1[i])) || (isNullable2 && (nullValue2 == col2[i])))
                        res[i] = nullValueRes;
                    else
                        res[i] = (long)((col1[i] / col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    res[i] = (long)((col1[i] / col2[i]));
                }
            }
        }
#endif

        /// <summary>
        /// Divisor double, result int. The quotient truncates toward zero and must fall within int
        /// range. Outside that range, or for NaN, the unchecked result is unspecified.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(long[] col1, double[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;
                long nullValue1 = isNullable1 ? _columns[0].NullValue.longValue : 0;
                double nullValue2 = isNullable2 ? _columns[1].NullValue.doubleValue : 0;
                int nullValueRes = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && (nullValue1 == col1[i])) || (isNullable2 && (nullValue2 == col2[i])))
                        res[i] = nullValueRes;
                    else
                        res[i] = (int)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    res[i] = (int)(col1[i] / col2[i]);
                }
            }
        }
#endif

        /// <summary>
        /// Divisor double, result short. The truncated quotient must fall within -32768 to 32767,
        /// otherwise the unchecked result is unspecified.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(long[] col1, double[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;
                long nullValue1 = isNullable1 ? _columns[0].NullValue.longValue : 0;
                double nullValue2 = isNullable2 ? _columns[1].NullValue.doubleValue : 0;
                short nullValueRes = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && (nullValue1 == col1[i])) || (isNullable2 && (nullValue2 == col2[i])))
                        res[i] = nullValueRes;
                    else
                        res[i] = (short)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    res[i] = (short)(col1[i] / col2[i]);
                }
            }
        }
#endif

        /// <summary>
        /// Divisor double, result sbyte. The truncated quotient must fall within -128 to 127,
        /// otherwise the unchecked result is unspecified.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(long[] col1, double[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;
                long nullValue1 = isNullable1 ? _columns[0].NullValue.longValue : 0;
                double nullValue2 = isNullable2 ? _columns[1].NullValue.doubleValue : 0;
                sbyte nullValueRes = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && (nullValue1 == col1[i])) || (isNullable2 && (nullValue2 == col2[i])))
                        res[i] = nullValueRes;
                    else
                        res[i] = (sbyte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    res[i] = (sbyte)(col1[i] / col2[i]);
                }
            }
        }
#endif

        /// <summary>
        /// Divisor double, result byte. Negative quotients do not wrap here: -7 / 2.0 truncates to
        /// -3, which is outside byte range, so the unchecked result is unspecified.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(long[] col1, double[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;
                long nullValue1 = isNullable1 ? _columns[0].NullValue.longValue : 0;
                double nullValue2 = isNullable2 ? _columns[1].NullValue.doubleValue : 0;
                byte nullValueRes = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && (nullValue1 == col1[i])) || (isNullable2 && (nullValue2 == col2[i])))
                        res[i] = nullValueRes;
                    else
                        res[i] = (byte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    res[i] = (byte)(col1[i] / col2[i]);
                }
            }
        }
#endif

        /// <summary>
        /// Divisor double, result char, converted through ushort. The truncated quotient must fall
        /// within 0 to 65535, otherwise the unchecked result is unspecified.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(long[] col1, double[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;
                long nullValue1 = isNullable1 ? _columns[0].NullValue.longValue : 0;
                double nullValue2 = isNullable2 ? _columns[1].NullValue.doubleValue : 0;
                char nullValueRes = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && (nullValue1 == col1[i])) || (isNullable2 && (nullValue2 == col2[i])))
                        res[i] = nullValueRes;
                    else
                        res[i] = (char)((ushort)(col1[i] / col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    res[i] = (char)((ushort)(col1[i] / col2[i]));
                }
            }
        }
#endif

        /// <summary>
        /// Divisor double, result double. The fraction is kept: 7 / 2.0 stores 3.5. A zero divisor
        /// stores an infinity, or NaN for 0 / 0, as is.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(long[] col1, double[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;
                long nullValue1 = isNullable1 ? _columns[0].NullValue.longValue : 0;
                double nullValue2 = isNullable2 ? _columns[1].NullValue.doubleValue : 0;
                double nullValueRes = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && (nullValue1 == col1[i])) || (isNullable2 && (nullValue2 == col2[i])))
                        res[i] = nullValueRes;
                    else
                        res[i] = (double)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    res[i] = (double)(col1[i] / col2[i]);
                }
            }
        }
#endif

        /// <summary>
        /// Divisor double, result float. The double quotient is rounded to float. Infinities and
        /// NaN carry over unchanged.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(long[] col1, double[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;
                long nullValue1 = isNullable1 ? _columns[0].NullValue.longValue : 0;
                double nullValue2 = isNullable2 ? _columns[1].NullValue.doubleValue : 0;
                float nullValueRes = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && (nullValue1 == col1[i])) || (isNullable2 && (nullValue2 == col2[i])))
                        res[i] = nullValueRes;
                    else
                        res[i] = (float)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    res[i] = (float)(col1[i] / col2[i]);
                }
            }
        }
#endif

        /// <summary>
        /// Divisor double, result decimal. Converting double to decimal throws OverflowException
        /// for NaN, infinities and magnitudes beyond the decimal range. So a zero divisor on a
        /// non-null row throws here, unlike the other floating-divisor overloads. The converted
        /// value keeps at most 15 significant digits.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(long[] col1, double[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;
                long nullValue1 = isNullable1 ? _columns[0].NullValue.longValue : 0;
                double nullValue2 = isNullable2 ? _columns[1].NullValue.doubleValue : 0;
                decimal nullValueRes = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && (nullValue1 == col1[i])) || (isNullable2 && (nullValue2 == col2[i])))
                        res[i] = nullValueRes;
                    else
                        res[i] = (decimal)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    res[i] = (decimal)(col1[i] / col2[i]);
                }
            }
        }
#endif

        /// <summary>
        /// Divisor float, result long. col1[i] is converted to float and the division is typed
        /// float, so values beyond 2^24 lose precision before dividing: 16777217 becomes 16777216.
        /// Zero divisors yield infinities or NaN, and the cast to long is unspecified for those
        /// when unchecked.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(long[] col1, float[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;
                long nullValue1 = isNullable1 ? _columns[0].NullValue.longValue : 0;
                // As with double divisors, == matching means a NaN marker never matches any row.
                float nullValue2 = isNullable2 ? _columns[1].NullValue.floatValue : 0;
                long nullValueRes = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && (nullValue1 == col1[i])) || (isNullable2 && (nullValue2 == col2[i])))
                        res[i] = nullValueRes;
                    else
                        res[i] = (long)((col1[i] / col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    res[i] = (long)((col1[i] / col2[i]));
                }
            }
        }
#endif

        /// <summary>
        /// Divisor float, result int. The float quotient truncates toward zero. Outside int range,
        /// or for NaN, the unchecked result is unspecified.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(long[] col1, float[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;
                long nullValue1 = isNullable1 ? _columns[0].NullValue.longValue : 0;
                float nullValue2 = isNullable2 ? _columns[1].NullValue.floatValue : 0;
                int nullValueRes = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && (nullValue1 == col1[i])) || (isNullable2 && (nullValue2 == col2[i])))
                        res[i] = nullValueRes;
                    else
                        res[i] = (int)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    res[i] = (int)(col1[i] / col2[i]);
                }
            }
        }
#endif

        /// <summary>
        /// Divisor float, result short. The truncated quotient must fall within short range,
        /// otherwise the unchecked result is unspecified.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(long[] col1, float[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;
                long nullValue1 = isNullable1 ? _columns[0].NullValue.longValue : 0;
                float nullValue2 = isNullable2 ? _columns[1].NullValue.floatValue : 0;
                short nullValueRes = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && (nullValue1 == col1[i])) || (isNullable2 && (nullValue2 == col2[i])))
                        res[i] = nullValueRes;
                    else
                        res[i] = (short)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    res[i] = (short)(col1[i] / col2[i]);
                }
            }
        }
#endif

        /// <summary>
        /// Divisor float, result sbyte. The truncated quotient must fall within -128 to 127,
        /// otherwise the unchecked result is unspecified.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(long[] col1, float[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;
                long nullValue1 = isNullable1 ? _columns[0].NullValue.longValue : 0;
                float nullValue2 = isNullable2 ? _columns[1].NullValue.floatValue : 0;
                sbyte nullValueRes = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && (nullValue1 == col1[i])) || (isNullable2 && (nullValue2 == col2[i])))
                        res[i] = nullValueRes;
                    else
                        res[i] = (sbyte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    res[i] = (sbyte)(col1[i] / col2[i]);
                }
            }
        }
#endif

        /// <summary>
        /// Divisor float, result byte. Negative quotients such as -3.5 truncate to -3 and fall
        /// outside byte range, so the unchecked result is unspecified.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(long[] col1, float[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;
                long nullValue1 = isNullable1 ? _columns[0].NullValue.longValue : 0;
                float nullValue2 = isNullable2 ? _columns[1].NullValue.floatValue : 0;
                byte nullValueRes = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && (nullValue1 == col1[i])) || (isNullable2 && (nullValue2 == col2[i])))
                        res[i] = nullValueRes;
                    else
                        res[i] = (byte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    res[i] = (byte)(col1[i] / col2[i]);
                }
            }
        }
#endif

        /// <summary>
        /// Divisor float, result char, converted through ushort. The truncated quotient must fall
        /// within 0 to 65535.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(long[] col1, float[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;
                long nullValue1 = isNullable1 ? _columns[0].NullValue.longValue : 0;
                float nullValue2 = isNullable2 ? _columns[1].NullValue.floatValue : 0;
                char nullValueRes = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && (nullValue1 == col1[i])) || (isNullable2 && (nullValue2 == col2[i])))
                        res[i] = nullValueRes;
                    else
                        res[i] = (char)((ushort)(col1[i] / col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    res[i] = (char)((ushort)(col1[i] / col2[i]));
                }
            }
        }
#endif

        /// <summary>
        /// Divisor float, result double. The quotient is typed float and only then widened, so
        /// widening cannot restore digits lost when col1 was converted to float: 16777217 / 1f
        /// stores 16777216.0.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(long[] col1, float[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;
                long nullValue1 = isNullable1 ? _columns[0].NullValue.longValue : 0;
                float nullValue2 = isNullable2 ? _columns[1].NullValue.floatValue : 0;
                double nullValueRes = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && (nullValue1 == col1[i])) || (isNullable2 && (nullValue2 == col2[i])))
                        res[i] = nullValueRes;
                    else
                        res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    res[i] = col1[i] / col2[i];
                }
            }
        }
#endif

        /// <summary>
        /// Divisor float, result float. The fraction is kept: 7 / 2f stores 3.5. A zero divisor
        /// stores an infinity, or NaN for 0 / 0.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(long[] col1, float[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;
                long nullValue1 = isNullable1 ? _columns[0].NullValue.longValue : 0;
                float nullValue2 = isNullable2 ? _columns[1].NullValue.floatValue : 0;
                float nullValueRes = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && (nullValue1 == col1[i])) || (isNullable2 && (nullValue2 == col2[i])))
                        res[i] = nullValueRes;
                    else
                        res[i] = (float)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    res[i] = (float)(col1[i] / col2[i]);
                }
            }
        }
#endif
    }
}
