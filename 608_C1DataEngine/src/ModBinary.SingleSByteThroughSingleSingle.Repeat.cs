/*
 * Computes element-wise floating-point remainders of a float left column by a right column,
 * writing each result into a buffer of the requested result type. The overload is picked by the
 * element types of the second operand and result arrays, and the overloads shown share one
 * pattern. When the shared _allowNull flag is set, the null sentinels of both input columns and of
 * _resultColumn are read once, and any row matching an input sentinel gets the result sentinel.
 * Otherwise every row gets the converted remainder. Each loop reads _cancelled before every row,
 * and count must not exceed the length of any of the three arrays.
 */
using System.Reflection;
using SmartAssembly.Attributes;
#nullable enable

namespace C1.DataEngine
{
    /// <summary>
    /// Operands come from _columns[0] (col1) and _columns[1] (col2). The % here is C#'s
    /// floating-point remainder, whose sign follows the dividend: 7.5f % 2 is 1.5 and -7.5f % 2 is
    /// -1.5. A zero divisor or an infinite dividend yields NaN instead of throwing.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
    internal class ModBinary : BinaryOperation
    {
        /// <summary>
        /// The sbyte divisor is widened to float, so the remainder is a float that is then
        /// converted to decimal. For example, 5.25f % (sbyte)-2 gives 1.25, stored as 1.25m. The
        /// decimal conversion throws OverflowException for a NaN remainder, so a zero divisor on a
        /// row that is not null stops the method, leaving earlier rows written.
        /// </summary>
        internal override void Op(float[] col1, sbyte[] col2, decimal[] res, int count)
        {
            // With _allowNull false, the method skips every sentinel lookup and computes each row,
            // so a stored sentinel value is treated as an ordinary operand.
            if (_allowNull)
            {
                // Each operand is tested against its own column's sentinel only when that column
                // allows nulls, so values in a non-nullable column are never read as null.
                bool cNull = _columns[0].AllowNull, colNull = _columns[1].AllowNull;
                // For a non-nullable column the sentinel falls back to 0f; it is never compared,
                // because the && on cNull short-circuits first.
                var cVal = cNull ? _columns[0].NullValue.floatValue : default(float);
                var colVal = colNull ? _columns[1].NullValue.sbyteValue : default(sbyte);
                // Sentinels are read once here so the row loop only compares locals. Any row
                // matching either input sentinel gets this value, so null propagates from either
                // operand to the result.
                var resNullVal = _resultColumn.NullValue.decimalValue;
                // Because && binds tighter than || and the conditional operator binds loosest, the
                // test reads (cNull && cVal == col1[i]) || (colNull && colVal == col2[i]). When
                // the test is true the remainder is never computed. For example, a col2 sentinel
                // of 0 with col2[i] = 0 yields resNullVal rather than an OverflowException.
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = cNull && cVal == col1[i] || colNull && colVal == col2[i] ? resNullVal : (decimal)(col1[i] % col2[i]);
            }
            else
            {
                // This is the same conversion without sentinel tests. When _cancelled turns true
                // the loop exits, and res keeps its prior contents from that index on.
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// The float remainder is truncated toward zero when cast to long, so 9.75f % 4 = 1.75
        /// stores 1 and -9.75f % 4 = -1.75 stores -1. A byte divisor is at most 255, so any finite
        /// remainder fits in long.
        /// </summary>
        internal override void Op(float[] col1, byte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool cNull = _columns[0].AllowNull, colNull = _columns[1].AllowNull;
                var cVal = cNull ? _columns[0].NullValue.floatValue : default(float);
                var colVal = colNull ? _columns[1].NullValue.byteValue : default(byte);
                var resNullVal = _resultColumn.NullValue.longValue;
                // _cancelled is checked before each row, so cancellation takes effect between
                // rows, never inside one.
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = cNull && cVal == col1[i] || colNull && colVal == col2[i] ? resNullVal : (long)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// Finite remainders against a byte divisor have a magnitude below 255, so they fit in int.
        /// For example, 1000.5f % 255 = 235.5 stores 235.
        /// </summary>
        internal override void Op(float[] col1, byte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool cNull = _columns[0].AllowNull, colNull = _columns[1].AllowNull;
                var cVal = cNull ? _columns[0].NullValue.floatValue : default(float);
                var colVal = colNull ? _columns[1].NullValue.byteValue : default(byte);
                var resNullVal = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = cNull && cVal == col1[i] || colNull && colVal == col2[i] ? resNullVal : (int)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// Remainders against a byte divisor stay well inside short range. Truncation toward zero
        /// turns -20.9f % 6, about -2.9, into -2.
        /// </summary>
        internal override void Op(float[] col1, byte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool cNull = _columns[0].AllowNull, colNull = _columns[1].AllowNull;
                var cVal = cNull ? _columns[0].NullValue.floatValue : default(float);
                var colVal = colNull ? _columns[1].NullValue.byteValue : default(byte);
                var resNullVal = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = cNull && cVal == col1[i] || colNull && colVal == col2[i] ? resNullVal : (short)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// A remainder against a byte divisor can reach 254 and more, but only truncated values in
        /// -128..127 keep their value in sbyte. For example, 50.5f % 200 stores 50, while 130.5f %
        /// 200 = 130.5 falls outside that range.
        /// </summary>
        internal override void Op(float[] col1, byte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool cNull = _columns[0].AllowNull, colNull = _columns[1].AllowNull;
                var cVal = cNull ? _columns[0].NullValue.floatValue : default(float);
                var colVal = colNull ? _columns[1].NullValue.byteValue : default(byte);
                var resNullVal = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = cNull && cVal == col1[i] || colNull && colVal == col2[i] ? resNullVal : (sbyte)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// The remainder's sign follows col1[i], so truncated results land in 0..255 only for
        /// non-negative dividends. For example, 300.9f % 7, about 6.9, stores 6, whereas -3f % 7 =
        /// -3 lies outside byte range.
        /// </summary>
        internal override void Op(float[] col1, byte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool cNull = _columns[0].AllowNull, colNull = _columns[1].AllowNull;
                var cVal = cNull ? _columns[0].NullValue.floatValue : default(float);
                var colVal = colNull ? _columns[1].NullValue.byteValue : default(byte);
                var resNullVal = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = cNull && cVal == col1[i] || colNull && colVal == col2[i] ? resNullVal : (byte)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// The remainder converts float to ushort and then ushort to char, so the stored char is
        /// the UTF-16 code unit numbered by the truncated remainder. For example, 70.5f % 100 =
        /// 70.5 becomes 70, the code unit 'F'.
        /// </summary>
        internal override void Op(float[] col1, byte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool cNull = _columns[0].AllowNull, colNull = _columns[1].AllowNull;
                var cVal = cNull ? _columns[0].NullValue.floatValue : default(float);
                var colVal = colNull ? _columns[1].NullValue.byteValue : default(byte);
                var resNullVal = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = cNull && cVal == col1[i] || colNull && colVal == col2[i] ? resNullVal : (char)(ushort)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(ushort)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// The float remainder widens exactly to double, so the stored value carries float
        /// precision: 0.1f % 1 stores 0.100000001490116..., not 0.1.
        /// </summary>
        internal override void Op(float[] col1, byte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool cNull = _columns[0].AllowNull, colNull = _columns[1].AllowNull;
                var cVal = cNull ? _columns[0].NullValue.floatValue : default(float);
                var colVal = colNull ? _columns[1].NullValue.byteValue : default(byte);
                var resNullVal = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = cNull && cVal == col1[i] || colNull && colVal == col2[i] ? resNullVal : (double)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (double)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// The cast is an identity here, so a zero divisor stores NaN without any exception. For
        /// example, 7.25f % 2 stores 1.25.
        /// </summary>
        internal override void Op(float[] col1, byte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool cNull = _columns[0].AllowNull, colNull = _columns[1].AllowNull;
                var cVal = cNull ? _columns[0].NullValue.floatValue : default(float);
                var colVal = colNull ? _columns[1].NullValue.byteValue : default(byte);
                var resNullVal = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = cNull && cVal == col1[i] || colNull && colVal == col2[i] ? resNullVal : (float)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// As in the sbyte-divisor decimal overload, the float remainder converts to decimal, which
        /// throws OverflowException for NaN. A zero byte divisor on a row that is not null
        /// therefore ends the method partway.
        /// </summary>
        internal override void Op(float[] col1, byte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool cNull = _columns[0].AllowNull, colNull = _columns[1].AllowNull;
                var cVal = cNull ? _columns[0].NullValue.floatValue : default(float);
                var colVal = colNull ? _columns[1].NullValue.byteValue : default(byte);
                var resNullVal = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = cNull && cVal == col1[i] || colNull && colVal == col2[i] ? resNullVal : (decimal)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// A char divisor is widened to float by its numeric code unit, so 100f % 'A' computes 100
        /// % 65 = 35 and stores 35L.
        /// </summary>
        internal override void Op(float[] col1, char[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool cNull = _columns[0].AllowNull, colNull = _columns[1].AllowNull;
                var cVal = cNull ? _columns[0].NullValue.floatValue : default(float);
                var colVal = colNull ? _columns[1].NullValue.charValue : default(char);
                var resNullVal = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = cNull && cVal == col1[i] || colNull && colVal == col2[i] ? resNullVal : (long)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// Truncation happens after the float remainder, so 1000.75f % (char)100 = 0.75 stores 0.
        /// </summary>
        internal override void Op(float[] col1, char[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool cNull = _columns[0].AllowNull, colNull = _columns[1].AllowNull;
                var cVal = cNull ? _columns[0].NullValue.floatValue : default(float);
                var colVal = colNull ? _columns[1].NullValue.charValue : default(char);
                var resNullVal = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = cNull && cVal == col1[i] || colNull && colVal == col2[i] ? resNullVal : (int)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// A char divisor can be as large as 65535, so finite remainders can exceed 32767. Only
        /// truncated values inside short range keep their value; 40000f % (char)50000 leaves 40000,
        /// which does not.
        /// </summary>
        internal override void Op(float[] col1, char[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool cNull = _columns[0].AllowNull, colNull = _columns[1].AllowNull;
                var cVal = cNull ? _columns[0].NullValue.floatValue : default(float);
                var colVal = colNull ? _columns[1].NullValue.charValue : default(char);
                var resNullVal = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = cNull && cVal == col1[i] || colNull && colVal == col2[i] ? resNullVal : (short)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// Only truncated remainders within -128..127 keep their value in sbyte. For example, -5.5f
        /// % 'A' = -5.5 stores -5.
        /// </summary>
        internal override void Op(float[] col1, char[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool cNull = _columns[0].AllowNull, colNull = _columns[1].AllowNull;
                var cVal = cNull ? _columns[0].NullValue.floatValue : default(float);
                var colVal = colNull ? _columns[1].NullValue.charValue : default(char);
                var resNullVal = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = cNull && cVal == col1[i] || colNull && colVal == col2[i] ? resNullVal : (sbyte)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// The dividend's sign carries into the remainder, so in-range bytes come only from
        /// non-negative col1 values whose remainder truncates below 256. For example, 300f %
        /// (char)100 = 0 stores 0.
        /// </summary>
        internal override void Op(float[] col1, char[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool cNull = _columns[0].AllowNull, colNull = _columns[1].AllowNull;
                var cVal = cNull ? _columns[0].NullValue.floatValue : default(float);
                var colVal = colNull ? _columns[1].NullValue.charValue : default(char);
                var resNullVal = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = cNull && cVal == col1[i] || colNull && colVal == col2[i] ? resNullVal : (byte)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// Both steps go through ushort. For example, 97.9f % (char)200 truncates to 97, stored as
        /// the code unit 'a'.
        /// </summary>
        internal override void Op(float[] col1, char[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool cNull = _columns[0].AllowNull, colNull = _columns[1].AllowNull;
                var cVal = cNull ? _columns[0].NullValue.floatValue : default(float);
                var colVal = colNull ? _columns[1].NullValue.charValue : default(char);
                var resNullVal = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = cNull && cVal == col1[i] || colNull && colVal == col2[i] ? resNullVal : (char)(ushort)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(ushort)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// The col2 values are char code units used as numbers, so a code unit 0 divisor makes the
        /// remainder NaN, which this overload stores as NaN.
        /// </summary>
        internal override void Op(float[] col1, char[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool cNull = _columns[0].AllowNull, colNull = _columns[1].AllowNull;
                var cVal = cNull ? _columns[0].NullValue.floatValue : default(float);
                var colVal = colNull ? _columns[1].NullValue.charValue : default(char);
                var resNullVal = _resultColumn.NullValue.doubleValue;
                // No cast is written because the float remainder converts implicitly to double.
                // The stored value equals what an explicit (double) cast would give.
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = cNull && cVal == col1[i] || colNull && colVal == col2[i] ? resNullVal : col1[i] % col2[i];
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] % col2[i];
            }
        }
        /// <summary>
        /// Every char value up to 65535 is exactly representable in float, so the divisor is used
        /// without rounding. For example, 10.5f % (char)4 = 2.5 is stored as is.
        /// </summary>
        internal override void Op(float[] col1, char[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool cNull = _columns[0].AllowNull, colNull = _columns[1].AllowNull;
                var cVal = cNull ? _columns[0].NullValue.floatValue : default(float);
                var colVal = colNull ? _columns[1].NullValue.charValue : default(char);
                var resNullVal = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = cNull && cVal == col1[i] || colNull && colVal == col2[i] ? resNullVal : (float)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// A code unit 0 divisor yields NaN, and the decimal conversion then throws
        /// OverflowException unless the row was matched as null first.
        /// </summary>
        internal override void Op(float[] col1, char[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool cNull = _columns[0].AllowNull, colNull = _columns[1].AllowNull;
                var cVal = cNull ? _columns[0].NullValue.floatValue : default(float);
                var colVal = colNull ? _columns[1].NullValue.charValue : default(char);
                var resNullVal = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = cNull && cVal == col1[i] || colNull && colVal == col2[i] ? resNullVal : (decimal)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// With a double divisor, col1[i] is promoted to double and the remainder is computed in
        /// double. The remainder is bounded by both |col1[i]| and |col2[i]|, and only truncated
        /// values within long range keep their value.
        /// </summary>
        internal override void Op(float[] col1, double[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool cNull = _columns[0].AllowNull, colNull = _columns[1].AllowNull;
                var cVal = cNull ? _columns[0].NullValue.floatValue : default(float);
                var colVal = colNull ? _columns[1].NullValue.doubleValue : default(double);
                var resNullVal = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = cNull && cVal == col1[i] || colNull && colVal == col2[i] ? resNullVal : (long)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// The float dividend widens exactly before the double remainder is taken. For example,
        /// 12.5f % 5.0 = 2.5 truncates to 2.
        /// </summary>
        internal override void Op(float[] col1, double[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool cNull = _columns[0].AllowNull, colNull = _columns[1].AllowNull;
                var cVal = cNull ? _columns[0].NullValue.floatValue : default(float);
                var colVal = colNull ? _columns[1].NullValue.doubleValue : default(double);
                var resNullVal = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = cNull && cVal == col1[i] || colNull && colVal == col2[i] ? resNullVal : (int)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// Truncation is toward zero, so -12.5f % 5.0 = -2.5 stores -2. Values outside
        /// -32768..32767 do not keep their value in short.
        /// </summary>
        internal override void Op(float[] col1, double[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool cNull = _columns[0].AllowNull, colNull = _columns[1].AllowNull;
                var cVal = cNull ? _columns[0].NullValue.floatValue : default(float);
                var colVal = colNull ? _columns[1].NullValue.doubleValue : default(double);
                var resNullVal = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = cNull && cVal == col1[i] || colNull && colVal == col2[i] ? resNullVal : (short)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// The remainder is truncated before narrowing: 8.75f % 3.0 = 2.75 stores 2. Only results
        /// within -128..127 keep their value.
        /// </summary>
        internal override void Op(float[] col1, double[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool cNull = _columns[0].AllowNull, colNull = _columns[1].AllowNull;
                var cVal = cNull ? _columns[0].NullValue.floatValue : default(float);
                var colVal = colNull ? _columns[1].NullValue.doubleValue : default(double);
                var resNullVal = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = cNull && cVal == col1[i] || colNull && colVal == col2[i] ? resNullVal : (sbyte)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// A negative divisor does not change the result's sign: 7.5f % -2.0 = 1.5 stores 1. A
        /// negative col1[i], however, gives a negative remainder outside byte range.
        /// </summary>
        internal override void Op(float[] col1, double[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool cNull = _columns[0].AllowNull, colNull = _columns[1].AllowNull;
                var cVal = cNull ? _columns[0].NullValue.floatValue : default(float);
                var colVal = colNull ? _columns[1].NullValue.doubleValue : default(double);
                var resNullVal = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = cNull && cVal == col1[i] || colNull && colVal == col2[i] ? resNullVal : (byte)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// The double remainder goes through ushort to char. For example, 66.6f is about
        /// 66.59999847 as a double, and its remainder by 100.0 truncates to 66, the code unit 'B'.
        /// </summary>
        internal override void Op(float[] col1, double[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool cNull = _columns[0].AllowNull, colNull = _columns[1].AllowNull;
                var cVal = cNull ? _columns[0].NullValue.floatValue : default(float);
                var colVal = colNull ? _columns[1].NullValue.doubleValue : default(double);
                var resNullVal = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = cNull && cVal == col1[i] || colNull && colVal == col2[i] ? resNullVal : (char)(ushort)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(ushort)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// The cast is an identity, since float % double already produces a double, so results keep
        /// the full precision of the promoted operands. For example, 5.5f % 0.0 stores NaN.
        /// </summary>
        internal override void Op(float[] col1, double[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool cNull = _columns[0].AllowNull, colNull = _columns[1].AllowNull;
                var cVal = cNull ? _columns[0].NullValue.floatValue : default(float);
                var colVal = colNull ? _columns[1].NullValue.doubleValue : default(double);
                var resNullVal = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = cNull && cVal == col1[i] || colNull && colVal == col2[i] ? resNullVal : (double)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (double)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// The remainder's magnitude never exceeds |col1[i]|, which is itself a float, so narrowing
        /// back to float cannot overflow; it only rounds to the nearest float. NaN stays NaN.
        /// </summary>
        internal override void Op(float[] col1, double[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool cNull = _columns[0].AllowNull, colNull = _columns[1].AllowNull;
                var cVal = cNull ? _columns[0].NullValue.floatValue : default(float);
                var colVal = colNull ? _columns[1].NullValue.doubleValue : default(double);
                var resNullVal = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = cNull && cVal == col1[i] || colNull && colVal == col2[i] ? resNullVal : (float)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// Converting the double remainder to decimal throws OverflowException for NaN, which
        /// arises from a zero divisor or an infinite col1[i] on a row that is not null.
        /// </summary>
        internal override void Op(float[] col1, double[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool cNull = _columns[0].AllowNull, colNull = _columns[1].AllowNull;
                var cVal = cNull ? _columns[0].NullValue.floatValue : default(float);
                var colVal = colNull ? _columns[1].NullValue.doubleValue : default(double);
                var resNullVal = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = cNull && cVal == col1[i] || colNull && colVal == col2[i] ? resNullVal : (decimal)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// Both operands are float, so the remainder is computed entirely in float. For example,
        /// 10.5f % 3f = 1.5 stores 1L.
        /// </summary>
        internal override void Op(float[] col1, float[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool cNull = _columns[0].AllowNull, colNull = _columns[1].AllowNull;
                var cVal = cNull ? _columns[0].NullValue.floatValue : default(float);
                var colVal = colNull ? _columns[1].NullValue.floatValue : default(float);
                var resNullVal = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = cNull && cVal == col1[i] || colNull && colVal == col2[i] ? resNullVal : (long)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// Finite remainders are bounded by |col1[i]| and |col2[i]|, and both can exceed int range.
        /// Within range, truncation gives -10.5f % 3f = -1.5 stored as -1.
        /// </summary>
        internal override void Op(float[] col1, float[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool cNull = _columns[0].AllowNull, colNull = _columns[1].AllowNull;
                var cVal = cNull ? _columns[0].NullValue.floatValue : default(float);
                var colVal = colNull ? _columns[1].NullValue.floatValue : default(float);
                var resNullVal = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = cNull && cVal == col1[i] || colNull && colVal == col2[i] ? resNullVal : (int)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// The float remainder is truncated toward zero: 100.25f % 7f, about 2.25, stores 2. Only
        /// values within short range keep their value.
        /// </summary>
        internal override void Op(float[] col1, float[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool cNull = _columns[0].AllowNull, colNull = _columns[1].AllowNull;
                var cVal = cNull ? _columns[0].NullValue.floatValue : default(float);
                var colVal = colNull ? _columns[1].NullValue.floatValue : default(float);
                var resNullVal = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = cNull && cVal == col1[i] || colNull && colVal == col2[i] ? resNullVal : (short)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// Only truncated remainders in -128..127 are kept intact. For example, -0.75f % 0.5f =
        /// -0.25 truncates to 0.
        /// </summary>
        internal override void Op(float[] col1, float[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool cNull = _columns[0].AllowNull, colNull = _columns[1].AllowNull;
                var cVal = cNull ? _columns[0].NullValue.floatValue : default(float);
                var colVal = colNull ? _columns[1].NullValue.floatValue : default(float);
                var resNullVal = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = cNull && cVal == col1[i] || colNull && colVal == col2[i] ? resNullVal : (sbyte)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// Non-negative inputs give non-negative remainders. For example, 255.5f % 300f = 255.5
        /// stores 255, the largest byte value.
        /// </summary>
        internal override void Op(float[] col1, float[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool cNull = _columns[0].AllowNull, colNull = _columns[1].AllowNull;
                var cVal = cNull ? _columns[0].NullValue.floatValue : default(float);
                var colVal = colNull ? _columns[1].NullValue.floatValue : default(float);
                var resNullVal = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = cNull && cVal == col1[i] || colNull && colVal == col2[i] ? resNullVal : (byte)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// The two-step conversion through ushort yields the code unit of the truncated remainder.
        /// For example, 48.9f % 1000f stores the code unit 48, '0'.
        /// </summary>
        internal override void Op(float[] col1, float[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool cNull = _columns[0].AllowNull, colNull = _columns[1].AllowNull;
                var cVal = cNull ? _columns[0].NullValue.floatValue : default(float);
                var colVal = colNull ? _columns[1].NullValue.floatValue : default(float);
                var resNullVal = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = cNull && cVal == col1[i] || colNull && colVal == col2[i] ? resNullVal : (char)(ushort)(col1[i] % col2[i]);
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(ushort)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// The float remainder widens exactly to double, so a zero divisor still produces NaN here
        /// rather than an exception.
        /// </summary>
        internal override void Op(float[] col1, float[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool cNull = _columns[0].AllowNull, colNull = _columns[1].AllowNull;
                var cVal = cNull ? _columns[0].NullValue.floatValue : default(float);
                var colVal = colNull ? _columns[1].NullValue.floatValue : default(float);
                var resNullVal = _resultColumn.NullValue.doubleValue;
                // As in the char-divisor double overload, the float result is widened implicitly,
                // with no explicit cast.
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = cNull && cVal == col1[i] || colNull && colVal == col2[i] ? resNullVal : col1[i] % col2[i];
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] % col2[i];
            }
        }
        /// <summary>
        /// The cast is an identity, so each result keeps the float remainder unchanged. For
        /// example, 5.5f % 2f stores 1.5f, and a zero divisor stores NaN.
        /// </summary>
        internal override void Op(float[] col1, float[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool cNull = _columns[0].AllowNull, colNull = _columns[1].AllowNull;
                var cVal = cNull ? _columns[0].NullValue.floatValue : default(float);
                var colVal = colNull ? _columns[1].NullValue.floatValue : default(float);
                var resNullVal = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = cNull && cVal == col1[i] || colNull && colVal == col2[i] ? resNullVal : (float)(col1[i] % col2[i]);
            }
            else
            {
                // Without sentinel checks, rows whose col1 or col2 hold a sentinel are computed
                // like any others, and a cancel leaves the rest of res untouched.
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] % col2[i]);
            }
        }
    }
}
