/*
 * Computes element-by-element remainders of a long column divided by a byte, char, double or float
 * column, and writes each result into an output array of a chosen numeric or char type. Each Op
 * overload first checks _allowNull. If it is set, the loop reads the AllowNull flags and NullValue
 * sentinels of _columns[0] and _columns[1] and writes _resultColumn's sentinel wherever either
 * input holds its own sentinel. If it is not set, every element is divided. Both loops walk the
 * first count elements in order and test _cancelled before each one. With byte and char divisors
 * the remainder is an integer one. With double and float divisors the long dividend is converted
 * to floating point before the % is applied.
 */
using System.Runtime.CompilerServices;

namespace C1.DataEngine
{
    /// <summary>
    /// Every Op overload in this class applies the C# % operator with col1 as dividend and col2 as
    /// divisor. The fields _allowNull, _columns, _resultColumn and _cancelled are not declared in
    /// this class, so they come from BinaryOperation. Here they are only read, never assigned.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class ModBinary : BinaryOperation
    {
        #region full long
        /// <summary>
        /// The byte divisor is widened to long, so the remainder is an integer one that takes the
        /// dividend's sign. For example, 17 % 5 gives 2 and -17 % 5 gives -2. A zero in col2 throws
        /// DivideByZeroException. col1, col2 and res must each hold at least count elements, or
        /// indexing throws IndexOutOfRangeException.
        /// </summary>
        internal override void Op(long[] col1, byte[] col2, long[] res, int count)
        {
            // When _allowNull is false, no sentinel is read and a value equal to a sentinel is
            // divided like any other number.
            if (_allowNull)
            {
                // Both flags are read once, before the loop, so they are not looked up again for
                // each element.
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                // When a column does not allow nulls, its sentinel is set to a default
                // placeholder. The placeholder is never compared, because the && in the loop test
                // short-circuits first.
                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : default(byte);

                // The result sentinel is read from the longValue slot, which matches the element
                // type of res.
                var nullValueRes = _resultColumn.NullValue.longValue;
                // The loop tests _cancelled before each element. A cancel therefore leaves res[i]
                // and every later slot holding whatever the caller's array already held.
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // A null in either input makes the result null without dividing. For example,
                    // if col2's sentinel is 0, a zero divisor is caught here and does not throw,
                    // but only on this null-aware path.
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) res[i] = nullValueRes;
                    else res[i] = (long)(col1[i] % col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (long)(col1[i] % col2[i]);
        }
        /// <summary>
        /// The remainder is computed in long and then narrowed to int. Because the divisor is at
        /// most 255, the magnitude stays below 255 and the cast keeps the value: 1000 % 7 gives 6.
        /// </summary>
        internal override void Op(long[] col1, byte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : default(byte);

                // The result sentinel comes from the intValue slot, to match res.
                var nullValueRes = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) res[i] = nullValueRes;
                    else res[i] = (int)(col1[i] % col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (int)(col1[i] % col2[i]);
        }
        /// <summary>
        /// The narrowing to short keeps every value here, since byte remainders lie between -254
        /// and 254. For example, -1000 % 7 gives -6.
        /// </summary>
        internal override void Op(long[] col1, byte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : default(byte);

                var nullValueRes = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) res[i] = nullValueRes;
                    else res[i] = (short)(col1[i] % col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (short)(col1[i] % col2[i]);
        }
        /// <summary>
        /// Remainders of up to 254 in magnitude can exceed sbyte's range. In an unchecked context
        /// the cast keeps the low 8 bits, so 200 % 201 = 200 is stored as -56.
        /// </summary>
        internal override void Op(long[] col1, byte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : default(byte);

                var nullValueRes = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) res[i] = nullValueRes;
                    else res[i] = (sbyte)(col1[i] % col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (sbyte)(col1[i] % col2[i]);
        }
        /// <summary>
        /// A negative dividend gives a negative remainder, which wraps when cast to byte in an
        /// unchecked context. For example, -7 % 3 = -1 is stored as 255, while 7 % 3 stores 1.
        /// </summary>
        internal override void Op(long[] col1, byte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : default(byte);

                var nullValueRes = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) res[i] = nullValueRes;
                    else res[i] = (byte)(col1[i] % col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (byte)(col1[i] % col2[i]);
        }
        internal override void Op(long[] col1, byte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : default(byte);

                var nullValueRes = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) res[i] = nullValueRes;
                    else res[i] = (char)(col1[i] % col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (char)(col1[i] % col2[i]);
        }
        /// <summary>
        /// The % is computed in long arithmetic before the conversion to double. The remainder's
        /// magnitude is below 255, so the conversion is exact.
        /// </summary>
        internal override void Op(long[] col1, byte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : default(byte);

                var nullValueRes = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) res[i] = nullValueRes;
                    else res[i] = (double)(col1[i] % col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (double)(col1[i] % col2[i]);
        }
        /// <summary>
        /// The remainder is computed in long and then converted to float. Values below 255 in
        /// magnitude convert exactly, so no float rounding occurs here.
        /// </summary>
        internal override void Op(long[] col1, byte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : default(byte);

                var nullValueRes = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) res[i] = nullValueRes;
                    else res[i] = (float)(col1[i] % col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (float)(col1[i] % col2[i]);
        }
        /// <summary>
        /// Converting the long remainder to decimal is exact, so 23 % 4 stores 3m.
        /// </summary>
        internal override void Op(long[] col1, byte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : default(byte);

                var nullValueRes = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) res[i] = nullValueRes;
                    else res[i] = (decimal)(col1[i] % col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (decimal)(col1[i] % col2[i]);
        }

        /// <summary>
        /// The char divisor takes part through its 16-bit code value. For example, 70000 % 'A' uses
        /// 65 and gives 70000 - 1076 * 65 = 60. The character '\0' as divisor throws
        /// DivideByZeroException unless the null path maps it first.
        /// </summary>
        internal override void Op(long[] col1, char[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                // The char sentinel is compared by code value with each col2 element.
                char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : default(char);

                var nullValueRes = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) res[i] = nullValueRes;
                    else res[i] = (long)(col1[i] % col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (long)(col1[i] % col2[i]);
        }
        /// <summary>
        /// The divisor is at most 65535, so the remainder's magnitude is at most 65534 and fits in
        /// int without change. For example, -100000 % 'd' (100) gives 0.
        /// </summary>
        internal override void Op(long[] col1, char[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : default(char);

                var nullValueRes = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) res[i] = nullValueRes;
                    else res[i] = (int)(col1[i] % col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (int)(col1[i] % col2[i]);
        }
        /// <summary>
        /// Remainders above 32767 do not fit short. In an unchecked context 40000 % 50000 = 40000
        /// is stored as 40000 - 65536 = -25536.
        /// </summary>
        internal override void Op(long[] col1, char[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : default(char);

                var nullValueRes = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) res[i] = nullValueRes;
                    else res[i] = (short)(col1[i] % col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (short)(col1[i] % col2[i]);
        }
        /// <summary>
        /// Only the low 8 bits survive the sbyte cast in an unchecked context. 300 % 1000 = 300 is
        /// stored as 44, and 127 % 1000 stays 127.
        /// </summary>
        internal override void Op(long[] col1, char[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : default(char);

                var nullValueRes = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) res[i] = nullValueRes;
                    else res[i] = (sbyte)(col1[i] % col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (sbyte)(col1[i] % col2[i]);
        }
        /// <summary>
        /// The byte cast keeps the low 8 bits in an unchecked context. 513 % 1000 = 513 is stored
        /// as 1, and -3 % 10 = -3 is stored as 253.
        /// </summary>
        internal override void Op(long[] col1, char[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : default(char);

                var nullValueRes = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) res[i] = nullValueRes;
                    else res[i] = (byte)(col1[i] % col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (byte)(col1[i] % col2[i]);
        }
        internal override void Op(long[] col1, char[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : default(char);

                var nullValueRes = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) res[i] = nullValueRes;
                    else res[i] = (char)(col1[i] % col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (char)(col1[i] % col2[i]);
        }
        /// <summary>
        /// The remainder is formed in long arithmetic and converted afterwards. Its magnitude is
        /// below 65535, so the double holds it exactly.
        /// </summary>
        internal override void Op(long[] col1, char[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : default(char);

                var nullValueRes = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) res[i] = nullValueRes;
                    else res[i] = (double)(col1[i] % col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (double)(col1[i] % col2[i]);
        }
        /// <summary>
        /// The remainder's magnitude is below 65535, well within float's 24-bit significand, so the
        /// conversion after the long % is exact.
        /// </summary>
        internal override void Op(long[] col1, char[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : default(char);

                var nullValueRes = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) res[i] = nullValueRes;
                    else res[i] = (float)(col1[i] % col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (float)(col1[i] % col2[i]);
        }
        /// <summary>
        /// The long remainder converts to decimal exactly, for example 70000 % 'A' gives 60m.
        /// </summary>
        internal override void Op(long[] col1, char[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : default(char);

                var nullValueRes = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) res[i] = nullValueRes;
                    else res[i] = (decimal)(col1[i] % col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (decimal)(col1[i] % col2[i]);
        }

        /// <summary>
        /// Here col1[i] is converted to double before the %, so the remainder is a floating-point
        /// one with the dividend's sign, and the cast to long then truncates it toward zero. For
        /// example, 7 % 2.5 = 2.0 becomes 2. Dividends above 2^53 can lose precision in that
        /// conversion. A zero divisor gives NaN, not an exception. Casting NaN or an out-of-range
        /// double to long in an unchecked context gives an unspecified value.
        /// </summary>
        internal override void Op(long[] col1, double[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                // Sentinel matching uses ==. NaN compares unequal to every value, itself included,
                // so a NaN sentinel matches no element.
                double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : default(double);

                var nullValueRes = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) res[i] = nullValueRes;
                    else res[i] = (long)(col1[i] % col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (long)(col1[i] % col2[i]);
        }
        /// <summary>
        /// Truncation toward zero drops the fraction. 7 % 2.75 = 1.5 becomes 1, and -7 % 2.75 =
        /// -1.5 becomes -1.
        /// </summary>
        internal override void Op(long[] col1, double[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : default(double);

                var nullValueRes = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) res[i] = nullValueRes;
                    else res[i] = (int)(col1[i] % col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (int)(col1[i] % col2[i]);
        }
        /// <summary>
        /// Remainders are smaller in magnitude than the divisor. With large divisors a remainder
        /// can exceed short's range, and the cast result is then unspecified in an unchecked
        /// context. For example, 40000 % 50000.0 = 40000.0 does not fit short.
        /// </summary>
        internal override void Op(long[] col1, double[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : default(double);

                var nullValueRes = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) res[i] = nullValueRes;
                    else res[i] = (short)(col1[i] % col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (short)(col1[i] % col2[i]);
        }
        /// <summary>
        /// A fractional remainder such as 5 % 3.5 = 1.5 is stored as 1. Only values that truncate
        /// into -128..127 give a defined result in an unchecked context.
        /// </summary>
        internal override void Op(long[] col1, double[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : default(double);

                var nullValueRes = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) res[i] = nullValueRes;
                    else res[i] = (sbyte)(col1[i] % col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (sbyte)(col1[i] % col2[i]);
        }
        /// <summary>
        /// Small negative remainders truncate to zero: -1 % 2.5 = -1.0 stores 255 only if
        /// conversion wraps, which the unchecked double-to-byte rules leave unspecified. -0.5,
        /// however, truncates to 0, which fits.
        /// </summary>
        internal override void Op(long[] col1, double[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : default(double);

                var nullValueRes = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) res[i] = nullValueRes;
                    else res[i] = (byte)(col1[i] % col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (byte)(col1[i] % col2[i]);
        }
        /// <summary>
        /// The double remainder is converted to ushort, and the ushort is then reinterpreted as a
        /// UTF-16 code unit. For example, 65 % 100.0 = 65.0 becomes 'A', and 66 % 100.5 = 66.0
        /// becomes 'B'.
        /// </summary>
        internal override void Op(long[] col1, double[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : default(double);

                var nullValueRes = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) res[i] = nullValueRes;
                    else res[i] = (char)((ushort)(col1[i] % col2[i]));
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (char)((ushort)(col1[i] % col2[i]));
        }
        /// <summary>
        /// No narrowing takes place, so the remainder is stored as computed. For example, 10 % 3.5
        /// = 3.0. A zero divisor stores NaN. An infinite divisor returns the dividend, so 10 %
        /// infinity = 10.0.
        /// </summary>
        internal override void Op(long[] col1, double[] col2, double[] res, int count)
        {


            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : default(double);

                // The sentinel is read from the doubleValue slot and written unchanged to each
                // null row.
                var nullValueRes = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) res[i] = nullValueRes;
                    else res[i] = (double)(col1[i] % col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (double)(col1[i] % col2[i]);
        }
        /// <summary>
        /// The remainder is computed in double and then rounded to the nearest float. 10 % 3.5 =
        /// 3.0 survives exactly, but remainders with more than 24 significant bits are rounded.
        /// </summary>
        internal override void Op(long[] col1, double[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : default(double);

                var nullValueRes = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) res[i] = nullValueRes;
                    else res[i] = (float)(col1[i] % col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (float)(col1[i] % col2[i]);
        }
        /// <summary>
        /// Converting a double to decimal throws OverflowException for NaN, for infinities and for
        /// magnitudes beyond decimal's range. A zero divisor on the non-null path therefore raises
        /// an exception and ends the loop. On the null path it does so only if the divisor does not
        /// match col2's sentinel.
        /// </summary>
        internal override void Op(long[] col1, double[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : default(double);

                var nullValueRes = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) res[i] = nullValueRes;
                    else res[i] = (decimal)(col1[i] % col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (decimal)(col1[i] % col2[i]);
        }

        /// <summary>
        /// Here col1[i] is converted to float, whose significand has 24 bits. Dividends above
        /// 16,777,216 may round before the remainder is taken: 16777217 becomes 16777216, so
        /// 16777217 % 2f gives 0, not 1. The float remainder is then truncated toward zero into
        /// long.
        /// </summary>
        internal override void Op(long[] col1, float[] col2, long[] res, int count)
        {

            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                // The float sentinel is compared with col2[i] in float. As with double, a NaN
                // sentinel matches nothing.
                float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : default(float);

                var nullValueRes = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) res[i] = nullValueRes;
                    else res[i] = (long)(col1[i] % col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (long)(col1[i] % col2[i]);
        }
        /// <summary>
        /// Truncation toward zero takes place after the float remainder. For example, 7 % 1.5f =
        /// 1.0f becomes 1, and 7 % 2.75f = 1.5f also becomes 1.
        /// </summary>
        internal override void Op(long[] col1, float[] col2, int[] res, int count)
        {

            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : default(float);

                var nullValueRes = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) res[i] = nullValueRes;
                    else res[i] = (int)(col1[i] % col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (int)(col1[i] % col2[i]);
        }
        /// <summary>
        /// The float remainder is truncated into short. For example, 100 % 30.5f = 8.5f stores 8.
        /// Values outside short's range give an unspecified result in an unchecked context.
        /// </summary>
        internal override void Op(long[] col1, float[] col2, short[] res, int count)
        {

            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : default(float);

                var nullValueRes = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) res[i] = nullValueRes;
                    else res[i] = (short)(col1[i] % col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (short)(col1[i] % col2[i]);
        }
        /// <summary>
        /// The float remainder is truncated into sbyte. For example, -9 % 4f = -1.0f stores -1,
        /// within sbyte's range.
        /// </summary>
        internal override void Op(long[] col1, float[] col2, sbyte[] res, int count)
        {

            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : default(float);

                var nullValueRes = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) res[i] = nullValueRes;
                    else res[i] = (sbyte)(col1[i] % col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (sbyte)(col1[i] % col2[i]);
        }
        /// <summary>
        /// Truncation into byte. For example, 300 % 280f = 20.0f stores 20. Negative remainders
        /// beyond -1 are outside byte's range and give an unspecified value in an unchecked
        /// context.
        /// </summary>
        internal override void Op(long[] col1, float[] col2, byte[] res, int count)
        {

            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : default(float);

                var nullValueRes = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) res[i] = nullValueRes;
                    else res[i] = (byte)(col1[i] % col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (byte)(col1[i] % col2[i]);
        }
        /// <summary>
        /// The float remainder goes through ushort before it becomes a char. For example, 97 % 200f
        /// = 97.0f becomes 'a'.
        /// </summary>
        internal override void Op(long[] col1, float[] col2, char[] res, int count)
        {

            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : default(float);

                var nullValueRes = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) res[i] = nullValueRes;
                    else res[i] = (char)((ushort)(col1[i] % col2[i]));
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (char)((ushort)(col1[i] % col2[i]));
        }
        /// <summary>
        /// The % is done in float precision and only then widened to double. For example, 16777217
        /// % 3f is computed on 16777216 and gives 1.0, not the exact long remainder 2.
        /// </summary>
        internal override void Op(long[] col1, float[] col2, double[] res, int count)
        {


            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : default(float);

                var nullValueRes = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) res[i] = nullValueRes;
                    else res[i] = (double)(col1[i] % col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (double)(col1[i] % col2[i]);
        }
        /// <summary>
        /// The float remainder is stored directly. A zero divisor gives NaN, and an infinite
        /// divisor returns the dividend as a float.
        /// </summary>
        internal override void Op(long[] col1, float[] col2, float[] res, int count)
        {

            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : default(long);
                float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : default(float);

                var nullValueRes = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) res[i] = nullValueRes;
                    else res[i] = (float)(col1[i] % col2[i]);
                }
            }
            else for (int i = 0; i < count && !_cancelled; i++) res[i] = (float)(col1[i] % col2[i]);
        }
        #endregion
    }
}
