using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
    /// <summary>
    /// Remainder kernels, one Op overload per combination of left, right and result element types.
    /// Each fills res[i] with col1[i] % col2[i] for i below count. C# % takes the dividend's sign,
    /// and every left operand here is a byte, so each finite remainder lies in 0 to 255.
    /// </summary>
#if REPEATED_MEMBER
    [Obfuscation(Exclude = true, ApplyToMembers=true), DoNotObfuscateType]
#endif
    internal partial class ModBinary : BinaryOperation
    {
        #region groupable
        /// <summary>
        /// Both operands promote to int. The remainder takes the dividend's sign, so it lies in 0
        /// to 255, and values 128 to 255 wrap in the unchecked sbyte cast: 200 % 300 = 200 becomes
        /// -56, while 200 % -7 = 4 stays 4.
        /// </summary>
        internal override void Op(byte[] col1, short[] col2, sbyte[] res, int count)
        {
            // When _allowNull is false, no marker is consulted, and a value equal to a column's
            // marker is computed as an ordinary number.
            if (_allowNull)
            {
                // The flags and markers are read once per call, so the loop compares only locals.
                // When _allowNull is true but neither flag is set, every row still passes both
                // tests and is computed.
                var c1AN = _columns[0].AllowNull;
                var c2AN = _columns[1].AllowNull;
                // The (byte)0 is only a placeholder. When c1AN is false, the && in the loop stops
                // before c1Null is compared, so a real 0 in col1 is never taken as null. The same
                // holds for every other placeholder zero in this class.
                byte c1Null = c1AN ? _columns[0].NullValue.byteValue : (byte)0;
                short c2Null = c2AN ? _columns[1].NullValue.shortValue : (short)0;
                // The result marker is read whatever the result column's AllowNull says. It is
                // written to each row where either input matches its own marker.
                sbyte resNull = _resultColumn.NullValue.sbyteValue;
                // The loop is bounded by count, not by the array lengths, so all three arrays need
                // at least count elements, and a count of 0 or less writes nothing. Once
                // _cancelled is seen, the row it is seen at and every row after it keep whatever
                // res already held.
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The marker tests run before the %, so a marked row is never divided. If
                    // col2's marker were 0, a zero there yields resNull instead of throwing
                    // DivideByZeroException. An unmarked zero in col2 still throws, because byte
                    // and short both promote to int, and integer % by zero throws.
                    if ((c1AN && c1Null == col1[i]) ||
                        (c2AN && c2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (sbyte)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] % col2[i]);
        }
        /// <summary>
        /// A remainder in 0 to 255 always fits a byte: 250 % -100 = 50.
        /// </summary>
        internal override void Op(byte[] col1, short[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var c1AN = _columns[0].AllowNull;
                var c2AN = _columns[1].AllowNull;
                byte c1Null = c1AN ? _columns[0].NullValue.byteValue : (byte)0;
                short c2Null = c2AN ? _columns[1].NullValue.shortValue : (short)0;
                byte resNull = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1AN && c1Null == col1[i]) ||
                        (c2AN && c2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (byte)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] % col2[i]);
        }
        /// <summary>
        /// The int remainder becomes a code unit of the same number: 65 % 1000 = 65 gives 'A'.
        /// </summary>
        internal override void Op(byte[] col1, short[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var c1AN = _columns[0].AllowNull;
                var c2AN = _columns[1].AllowNull;
                byte c1Null = c1AN ? _columns[0].NullValue.byteValue : (byte)0;
                short c2Null = c2AN ? _columns[1].NullValue.shortValue : (short)0;
                char resNull = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1AN && c1Null == col1[i]) ||
                        (c2AN && c2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (char)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] % col2[i]);
        }
        /// <summary>
        /// The int remainder converts exactly: 17 % 5 = 2 gives 2.0.
        /// </summary>
        internal override void Op(byte[] col1, short[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var c1AN = _columns[0].AllowNull;
                var c2AN = _columns[1].AllowNull;
                byte c1Null = c1AN ? _columns[0].NullValue.byteValue : (byte)0;
                short c2Null = c2AN ? _columns[1].NullValue.shortValue : (short)0;
                double resNull = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1AN && c1Null == col1[i]) ||
                        (c2AN && c2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (double)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (double)(col1[i] % col2[i]);
        }
        /// <summary>
        /// Every integer from 0 to 255 is exact in float: 255 % 256 = 255 gives 255f.
        /// </summary>
        internal override void Op(byte[] col1, short[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var c1AN = _columns[0].AllowNull;
                var c2AN = _columns[1].AllowNull;
                byte c1Null = c1AN ? _columns[0].NullValue.byteValue : (byte)0;
                short c2Null = c2AN ? _columns[1].NullValue.shortValue : (short)0;
                float resNull = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1AN && c1Null == col1[i]) ||
                        (c2AN && c2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (float)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] % col2[i]);
        }
        /// <summary>
        /// 9 % -4 = 1 gives 1m, since the sign follows the byte dividend.
        /// </summary>
        internal override void Op(byte[] col1, short[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var c1AN = _columns[0].AllowNull;
                var c2AN = _columns[1].AllowNull;
                byte c1Null = c1AN ? _columns[0].NullValue.byteValue : (byte)0;
                short c2Null = c2AN ? _columns[1].NullValue.shortValue : (short)0;
                decimal resNull = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1AN && c1Null == col1[i]) ||
                        (c2AN && c2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (decimal)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] % col2[i]);
        }
        /// <summary>
        /// The sbyte widens to int before the %: 200 % -128 = 72 gives 72L.
        /// </summary>
        internal override void Op(byte[] col1, sbyte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var c1AN = _columns[0].AllowNull;
                var c2AN = _columns[1].AllowNull;
                byte c1Null = c1AN ? _columns[0].NullValue.byteValue : (byte)0;
                sbyte c2Null = c2AN ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                long resNull = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1AN && c1Null == col1[i]) ||
                        (c2AN && c2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (long)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] % col2[i]);
        }
        /// <summary>
        /// A divisor equal to the dividend gives zero: 127 % 127 = 0.
        /// </summary>
        internal override void Op(byte[] col1, sbyte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var c1AN = _columns[0].AllowNull;
                var c2AN = _columns[1].AllowNull;
                byte c1Null = c1AN ? _columns[0].NullValue.byteValue : (byte)0;
                sbyte c2Null = c2AN ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                int resNull = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1AN && c1Null == col1[i]) ||
                        (c2AN && c2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (int)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] % col2[i]);
        }
        /// <summary>
        /// 100 % -30 = 10, a positive result despite the negative divisor.
        /// </summary>
        internal override void Op(byte[] col1, sbyte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var c1AN = _columns[0].AllowNull;
                var c2AN = _columns[1].AllowNull;
                byte c1Null = c1AN ? _columns[0].NullValue.byteValue : (byte)0;
                sbyte c2Null = c2AN ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                short resNull = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1AN && c1Null == col1[i]) ||
                        (c2AN && c2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (short)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] % col2[i]);
        }
        /// <summary>
        /// An sbyte divisor has magnitude at most 128, so the remainder lies in 0 to 127 and the
        /// sbyte cast never wraps. For example, 255 % -128 = 127.
        /// </summary>
        internal override void Op(byte[] col1, sbyte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var c1AN = _columns[0].AllowNull;
                var c2AN = _columns[1].AllowNull;
                byte c1Null = c1AN ? _columns[0].NullValue.byteValue : (byte)0;
                sbyte c2Null = c2AN ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                sbyte resNull = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1AN && c1Null == col1[i]) ||
                        (c2AN && c2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (sbyte)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] % col2[i]);
        }
        /// <summary>
        /// With an sbyte divisor the result stays in 0 to 127: 130 % 127 = 3.
        /// </summary>
        internal override void Op(byte[] col1, sbyte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var c1AN = _columns[0].AllowNull;
                var c2AN = _columns[1].AllowNull;
                byte c1Null = c1AN ? _columns[0].NullValue.byteValue : (byte)0;
                sbyte c2Null = c2AN ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                byte resNull = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1AN && c1Null == col1[i]) ||
                        (c2AN && c2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (byte)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] % col2[i]);
        }
        /// <summary>
        /// Results in 0 to 127 map to code units U+0000 through U+007F: 130 % 127 = 3 gives U+0003.
        /// </summary>
        internal override void Op(byte[] col1, sbyte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var c1AN = _columns[0].AllowNull;
                var c2AN = _columns[1].AllowNull;
                byte c1Null = c1AN ? _columns[0].NullValue.byteValue : (byte)0;
                sbyte c2Null = c2AN ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                char resNull = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1AN && c1Null == col1[i]) ||
                        (c2AN && c2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (char)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] % col2[i]);
        }
        /// <summary>
        /// 50 % -8 = 2 gives 2.0.
        /// </summary>
        internal override void Op(byte[] col1, sbyte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var c1AN = _columns[0].AllowNull;
                var c2AN = _columns[1].AllowNull;
                byte c1Null = c1AN ? _columns[0].NullValue.byteValue : (byte)0;
                sbyte c2Null = c2AN ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                double resNull = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1AN && c1Null == col1[i]) ||
                        (c2AN && c2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (double)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (double)(col1[i] % col2[i]);
        }
        /// <summary>
        /// 255 % -128 = 127 gives 127f exactly.
        /// </summary>
        internal override void Op(byte[] col1, sbyte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var c1AN = _columns[0].AllowNull;
                var c2AN = _columns[1].AllowNull;
                byte c1Null = c1AN ? _columns[0].NullValue.byteValue : (byte)0;
                sbyte c2Null = c2AN ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                float resNull = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1AN && c1Null == col1[i]) ||
                        (c2AN && c2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (float)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] % col2[i]);
        }
        /// <summary>
        /// 7 % 2 = 1 gives 1m.
        /// </summary>
        internal override void Op(byte[] col1, sbyte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var c1AN = _columns[0].AllowNull;
                var c2AN = _columns[1].AllowNull;
                byte c1Null = c1AN ? _columns[0].NullValue.byteValue : (byte)0;
                sbyte c2Null = c2AN ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                decimal resNull = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1AN && c1Null == col1[i]) ||
                        (c2AN && c2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (decimal)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] % col2[i]);
        }
        /// <summary>
        /// Both bytes promote to int: 250 % 7 = 5 gives 5L.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var c1AN = _columns[0].AllowNull;
                var c2AN = _columns[1].AllowNull;
                byte c1Null = c1AN ? _columns[0].NullValue.byteValue : (byte)0;
                byte c2Null = c2AN ? _columns[1].NullValue.byteValue : (byte)0;
                long resNull = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1AN && c1Null == col1[i]) ||
                        (c2AN && c2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (long)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] % col2[i]);
        }
        /// <summary>
        /// A zero divisor that is not col2's marker throws DivideByZeroException: 5 % 0 throws.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var c1AN = _columns[0].AllowNull;
                var c2AN = _columns[1].AllowNull;
                byte c1Null = c1AN ? _columns[0].NullValue.byteValue : (byte)0;
                byte c2Null = c2AN ? _columns[1].NullValue.byteValue : (byte)0;
                int resNull = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1AN && c1Null == col1[i]) ||
                        (c2AN && c2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (int)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] % col2[i]);
        }
        /// <summary>
        /// 255 % 16 = 15.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var c1AN = _columns[0].AllowNull;
                var c2AN = _columns[1].AllowNull;
                byte c1Null = c1AN ? _columns[0].NullValue.byteValue : (byte)0;
                byte c2Null = c2AN ? _columns[1].NullValue.byteValue : (byte)0;
                short resNull = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1AN && c1Null == col1[i]) ||
                        (c2AN && c2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (short)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] % col2[i]);
        }
        /// <summary>
        /// The remainder is below the divisor but can still reach 254, so values from 128 up wrap
        /// in the unchecked sbyte cast: 200 % 201 = 200 becomes -56, and 250 % 7 = 5 stays 5.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var c1AN = _columns[0].AllowNull;
                var c2AN = _columns[1].AllowNull;
                byte c1Null = c1AN ? _columns[0].NullValue.byteValue : (byte)0;
                byte c2Null = c2AN ? _columns[1].NullValue.byteValue : (byte)0;
                sbyte resNull = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1AN && c1Null == col1[i]) ||
                        (c2AN && c2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (sbyte)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] % col2[i]);
        }
        /// <summary>
        /// The remainder never exceeds 254 and always fits: 254 % 255 = 254.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var c1AN = _columns[0].AllowNull;
                var c2AN = _columns[1].AllowNull;
                byte c1Null = c1AN ? _columns[0].NullValue.byteValue : (byte)0;
                byte c2Null = c2AN ? _columns[1].NullValue.byteValue : (byte)0;
                byte resNull = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1AN && c1Null == col1[i]) ||
                        (c2AN && c2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (byte)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] % col2[i]);
        }
        /// <summary>
        /// 200 % 3 = 2 gives U+0002.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var c1AN = _columns[0].AllowNull;
                var c2AN = _columns[1].AllowNull;
                byte c1Null = c1AN ? _columns[0].NullValue.byteValue : (byte)0;
                byte c2Null = c2AN ? _columns[1].NullValue.byteValue : (byte)0;
                char resNull = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1AN && c1Null == col1[i]) ||
                        (c2AN && c2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (char)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] % col2[i]);
        }
        /// <summary>
        /// 250 % 7 = 5 gives 5.0.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var c1AN = _columns[0].AllowNull;
                var c2AN = _columns[1].AllowNull;
                byte c1Null = c1AN ? _columns[0].NullValue.byteValue : (byte)0;
                byte c2Null = c2AN ? _columns[1].NullValue.byteValue : (byte)0;
                double resNull = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1AN && c1Null == col1[i]) ||
                        (c2AN && c2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (double)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (double)(col1[i] % col2[i]);
        }
        /// <summary>
        /// 250 % 7 = 5 gives 5f.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var c1AN = _columns[0].AllowNull;
                var c2AN = _columns[1].AllowNull;
                byte c1Null = c1AN ? _columns[0].NullValue.byteValue : (byte)0;
                byte c2Null = c2AN ? _columns[1].NullValue.byteValue : (byte)0;
                float resNull = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1AN && c1Null == col1[i]) ||
                        (c2AN && c2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (float)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] % col2[i]);
        }
        /// <summary>
        /// 250 % 7 = 5 gives 5m.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var c1AN = _columns[0].AllowNull;
                var c2AN = _columns[1].AllowNull;
                byte c1Null = c1AN ? _columns[0].NullValue.byteValue : (byte)0;
                byte c2Null = c2AN ? _columns[1].NullValue.byteValue : (byte)0;
                decimal resNull = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1AN && c1Null == col1[i]) ||
                        (c2AN && c2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (decimal)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] % col2[i]);
        }
        /// <summary>
        /// The char promotes to int in 0 to 65535: 200 % 65 = 5 gives 5L.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var c1AN = _columns[0].AllowNull;
                var c2AN = _columns[1].AllowNull;
                byte c1Null = c1AN ? _columns[0].NullValue.byteValue : (byte)0;
                char c2Null = c2AN ? _columns[1].NullValue.charValue : (char)0;
                long resNull = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1AN && c1Null == col1[i]) ||
                        (c2AN && c2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (long)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] % col2[i]);
        }
        /// <summary>
        /// A col2 of U+0000 that is not its marker throws DivideByZeroException.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var c1AN = _columns[0].AllowNull;
                var c2AN = _columns[1].AllowNull;
                byte c1Null = c1AN ? _columns[0].NullValue.byteValue : (byte)0;
                char c2Null = c2AN ? _columns[1].NullValue.charValue : (char)0;
                int resNull = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1AN && c1Null == col1[i]) ||
                        (c2AN && c2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (int)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] % col2[i]);
        }
        /// <summary>
        /// 200 % 65 = 5.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var c1AN = _columns[0].AllowNull;
                var c2AN = _columns[1].AllowNull;
                byte c1Null = c1AN ? _columns[0].NullValue.byteValue : (byte)0;
                char c2Null = c2AN ? _columns[1].NullValue.charValue : (char)0;
                short resNull = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1AN && c1Null == col1[i]) ||
                        (c2AN && c2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (short)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] % col2[i]);
        }
        /// <summary>
        /// The char promotes to int as 0 to 65535. A divisor above col1 returns col1 itself, so 200
        /// % 1000 = 200 wraps to -56 in the unchecked sbyte cast.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var c1AN = _columns[0].AllowNull;
                var c2AN = _columns[1].AllowNull;
                byte c1Null = c1AN ? _columns[0].NullValue.byteValue : (byte)0;
                char c2Null = c2AN ? _columns[1].NullValue.charValue : (char)0;
                sbyte resNull = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1AN && c1Null == col1[i]) ||
                        (c2AN && c2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (sbyte)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] % col2[i]);
        }
        /// <summary>
        /// 200 % 1000 = 200 fits a byte unchanged.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var c1AN = _columns[0].AllowNull;
                var c2AN = _columns[1].AllowNull;
                byte c1Null = c1AN ? _columns[0].NullValue.byteValue : (byte)0;
                char c2Null = c2AN ? _columns[1].NullValue.charValue : (char)0;
                byte resNull = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1AN && c1Null == col1[i]) ||
                        (c2AN && c2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (byte)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] % col2[i]);
        }
        /// <summary>
        /// 200 % 3 = 2 gives U+0002.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var c1AN = _columns[0].AllowNull;
                var c2AN = _columns[1].AllowNull;
                byte c1Null = c1AN ? _columns[0].NullValue.byteValue : (byte)0;
                char c2Null = c2AN ? _columns[1].NullValue.charValue : (char)0;
                char resNull = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1AN && c1Null == col1[i]) ||
                        (c2AN && c2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (char)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] % col2[i]);
        }
        /// <summary>
        /// 200 % 65 = 5 gives 5.0.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var c1AN = _columns[0].AllowNull;
                var c2AN = _columns[1].AllowNull;
                byte c1Null = c1AN ? _columns[0].NullValue.byteValue : (byte)0;
                char c2Null = c2AN ? _columns[1].NullValue.charValue : (char)0;
                double resNull = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1AN && c1Null == col1[i]) ||
                        (c2AN && c2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (double)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (double)(col1[i] % col2[i]);
        }
        /// <summary>
        /// 200 % 65 = 5 gives 5f.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var c1AN = _columns[0].AllowNull;
                var c2AN = _columns[1].AllowNull;
                byte c1Null = c1AN ? _columns[0].NullValue.byteValue : (byte)0;
                char c2Null = c2AN ? _columns[1].NullValue.charValue : (char)0;
                float resNull = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1AN && c1Null == col1[i]) ||
                        (c2AN && c2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (float)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] % col2[i]);
        }
        /// <summary>
        /// 200 % 65 = 5 gives 5m.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var c1AN = _columns[0].AllowNull;
                var c2AN = _columns[1].AllowNull;
                byte c1Null = c1AN ? _columns[0].NullValue.byteValue : (byte)0;
                char c2Null = c2AN ? _columns[1].NullValue.charValue : (char)0;
                decimal resNull = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1AN && c1Null == col1[i]) ||
                        (c2AN && c2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (decimal)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] % col2[i]);
        }
        /// <summary>
        /// The byte is promoted to double and the remainder keeps any fraction, which the cast to
        /// long then truncates toward zero: 10 % 3.75 = 2.5 becomes 2. An unmarked 0.0 divisor
        /// gives NaN, and C# leaves the unchecked NaN-to-integer result unspecified.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var c1AN = _columns[0].AllowNull;
                var c2AN = _columns[1].AllowNull;
                byte c1Null = c1AN ? _columns[0].NullValue.byteValue : (byte)0;
                // The marker test uses ==, so only an exactly equal double counts as null. A NaN
                // marker would never match, since NaN is unequal to everything, itself included.
                double c2Null = c2AN ? _columns[1].NullValue.doubleValue : (double)0;
                long resNull = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1AN && c1Null == col1[i]) ||
                        (c2AN && c2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (long)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] % col2[i]);
        }
        /// <summary>
        /// The remainder takes the dividend's sign: 10 % -4 = 2 gives 2.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var c1AN = _columns[0].AllowNull;
                var c2AN = _columns[1].AllowNull;
                byte c1Null = c1AN ? _columns[0].NullValue.byteValue : (byte)0;
                double c2Null = c2AN ? _columns[1].NullValue.doubleValue : (double)0;
                int resNull = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1AN && c1Null == col1[i]) ||
                        (c2AN && c2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (int)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] % col2[i]);
        }
        /// <summary>
        /// An exact multiple gives zero: 7 % 0.5 = 0 gives 0.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var c1AN = _columns[0].AllowNull;
                var c2AN = _columns[1].AllowNull;
                byte c1Null = c1AN ? _columns[0].NullValue.byteValue : (byte)0;
                double c2Null = c2AN ? _columns[1].NullValue.doubleValue : (double)0;
                short resNull = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1AN && c1Null == col1[i]) ||
                        (c2AN && c2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (short)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] % col2[i]);
        }
        /// <summary>
        /// The fraction is dropped: 100 % 30.5 = 8.5 gives 8.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var c1AN = _columns[0].AllowNull;
                var c2AN = _columns[1].AllowNull;
                byte c1Null = c1AN ? _columns[0].NullValue.byteValue : (byte)0;
                double c2Null = c2AN ? _columns[1].NullValue.doubleValue : (double)0;
                sbyte resNull = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1AN && c1Null == col1[i]) ||
                        (c2AN && c2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (sbyte)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] % col2[i]);
        }
        /// <summary>
        /// A divisor larger than the dividend returns the dividend: 255 % 1e9 = 255 gives 255.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var c1AN = _columns[0].AllowNull;
                var c2AN = _columns[1].AllowNull;
                byte c1Null = c1AN ? _columns[0].NullValue.byteValue : (byte)0;
                double c2Null = c2AN ? _columns[1].NullValue.doubleValue : (double)0;
                byte resNull = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1AN && c1Null == col1[i]) ||
                        (c2AN && c2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (byte)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] % col2[i]);
        }
        /// <summary>
        /// Any finite remainder here lies in 0 to 255 and is truncated toward zero before it
        /// becomes a code unit: 200 % 7.5 = 5.0 gives U+0005, and 9 % 2.5 = 1.5 gives U+0001.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var c1AN = _columns[0].AllowNull;
                var c2AN = _columns[1].AllowNull;
                byte c1Null = c1AN ? _columns[0].NullValue.byteValue : (byte)0;
                double c2Null = c2AN ? _columns[1].NullValue.doubleValue : (double)0;
                char resNull = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1AN && c1Null == col1[i]) ||
                        (c2AN && c2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (char)(ushort)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(ushort)(col1[i] % col2[i]);
        }
        /// <summary>
        /// The remainder is stored as computed, fraction and NaN included: 10 % 3.75 = 2.5, and 1 %
        /// 0.0 = NaN.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var c1AN = _columns[0].AllowNull;
                var c2AN = _columns[1].AllowNull;
                byte c1Null = c1AN ? _columns[0].NullValue.byteValue : (byte)0;
                double c2Null = c2AN ? _columns[1].NullValue.doubleValue : (double)0;
                double resNull = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1AN && c1Null == col1[i]) ||
                        (c2AN && c2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (double)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (double)(col1[i] % col2[i]);
        }
        /// <summary>
        /// The double remainder is rounded to the nearest float: 10 % 3.75 = 2.5 gives 2.5f
        /// exactly.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var c1AN = _columns[0].AllowNull;
                var c2AN = _columns[1].AllowNull;
                byte c1Null = c1AN ? _columns[0].NullValue.byteValue : (byte)0;
                double c2Null = c2AN ? _columns[1].NullValue.doubleValue : (double)0;
                float resNull = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1AN && c1Null == col1[i]) ||
                        (c2AN && c2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (float)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] % col2[i]);
        }
        /// <summary>
        /// Byte % double gives NaN for an unmarked 0.0 divisor. Converting NaN to decimal throws
        /// OverflowException, which ends the loop at that row. Finite results convert: 10 % 3.75 =
        /// 2.5 becomes 2.5m.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var c1AN = _columns[0].AllowNull;
                var c2AN = _columns[1].AllowNull;
                byte c1Null = c1AN ? _columns[0].NullValue.byteValue : (byte)0;
                double c2Null = c2AN ? _columns[1].NullValue.doubleValue : (double)0;
                decimal resNull = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1AN && c1Null == col1[i]) ||
                        (c2AN && c2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (decimal)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] % col2[i]);
        }
        /// <summary>
        /// The byte is promoted to float and the % runs on floats: 10 % 3.75f = 2.5f, which
        /// truncates to 2L. An unmarked 0f divisor gives NaN, and the conversion of NaN to long is
        /// unspecified.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var c1AN = _columns[0].AllowNull;
                var c2AN = _columns[1].AllowNull;
                byte c1Null = c1AN ? _columns[0].NullValue.byteValue : (byte)0;
                // As with the double markers, == against a NaN float marker never matches.
                float c2Null = c2AN ? _columns[1].NullValue.floatValue : (float)0;
                long resNull = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((c1AN && c1Null == col1[i]) ||
                        (c2AN && c2Null == col2[i]))
                        res[i] = resNull;
                    else
                        res[i] = (long)(col1[i] % col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] % col2[i]);
        }
        #endregion
    }

}
