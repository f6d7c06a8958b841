namespace C1.DataEngine
{
    /// <summary>
    /// Calculates the modulus of two numeric expressions.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
    [SmartAssembly.Attributes.DoNotObfuscateType]
#endif
    partial class ModBinary : BinaryOperation
    {
        /// <summary>
        /// Every overload here computes res[i] = col1[i] % col2[i] for i from 0 to count - 1 and
        /// converts the remainder to the result element type. All three arrays must hold at least
        /// count elements, and a count of 0 or less writes nothing. A float remainder takes the
        /// sign of the dividend and is smaller in magnitude than the divisor: 300.5f % 7 = 6.5 and
        /// -7.5f % 2 = -1.5. A zero divisor or an infinite dividend gives NaN rather than
        /// DivideByZeroException. Conversion to int truncates toward zero, so 6.5 becomes 6. In
        /// unchecked code, NaN and values outside int's range have no defined converted value. With
        /// a byte divisor every finite remainder is below 255 in magnitude, so it always fits int.
        /// </summary>
        internal override void Op(float[] col1, byte[] col2, int[] res, int count)
        {
            // When _allowNull is false, markers are not looked at. Every value, including one
            // equal to a column's marker, is computed as a number. Each column's own AllowNull is
            // consulted only when this is true.
            if (_allowNull)
            {
                // Flags and markers are read once before the loop, so each row costs only array
                // reads and comparisons. A marker changed during the call is not seen.
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                // When a column disallows nulls, 0 is only a placeholder. The && in the row test
                // stops at the false flag, so a real 0 in that column is never taken for null.
                float col1NullValue = col1Null ? _columns[0].NullValue.floatValue : 0;
                byte col2NullValue = col2Null ? _columns[1].NullValue.byteValue : (byte)0;
                // resNull is stored as it is; it never passes through the remainder or the cast.
                int resNull = _resultColumn.NullValue.intValue;
                // _cancelled is checked before each row. After cancellation, rows from the current
                // index up to count - 1 keep whatever res already held, so a cancelled result is
                // only partly filled.
                for (int index = 0; index < count && !_cancelled; index++)
                {
                    // A row is null when either operand holds its column's marker. Because of ||,
                    // col2 is not compared once col1 has matched. Float equality is exact except
                    // that -0f equals 0f and a NaN marker equals nothing, not even NaN. Testing
                    // first keeps marker values out of the remainder and the cast.
                    if (col1Null && col1NullValue == col1[index] || col2Null && col2NullValue == col2[index])
                        res[index] = resNull;
                    else
                        res[index] = (int)(col1[index] % col2[index]);
                }
            }
            else
                for (int index = 0; index < count && !_cancelled; index++)
                    res[index] = (int)(col1[index] % col2[index]);
        }
        /// <summary>
        /// Any finite remainder from a byte divisor fits short for either sign: -300.5f % 7 = -6.5
        /// is stored as -6.
        /// </summary>
        internal override void Op(float[] col1, byte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                float col1NullValue = col1Null ? _columns[0].NullValue.floatValue : 0;
                byte col2NullValue = col2Null ? _columns[1].NullValue.byteValue : (byte)0;
                short resNull = _resultColumn.NullValue.shortValue;
                for (int index = 0; index < count && !_cancelled; index++)
                {
                    if (col1Null && col1NullValue == col1[index] || col2Null && col2NullValue == col2[index])
                        res[index] = resNull;
                    else
                        res[index] = (short)(col1[index] % col2[index]);
                }
            }
            else
                for (int index = 0; index < count && !_cancelled; index++)
                    res[index] = (short)(col1[index] % col2[index]);
        }
        /// <summary>
        /// sbyte holds -128..127, but a byte divisor allows remainders up to 254.x. For example,
        /// 250.5f % 251 = 250.5 lies outside sbyte's range, so only remainders from -128 to 127
        /// keep their truncated value.
        /// </summary>
        internal override void Op(float[] col1, byte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                float col1NullValue = col1Null ? _columns[0].NullValue.floatValue : 0;
                byte col2NullValue = col2Null ? _columns[1].NullValue.byteValue : (byte)0;
                sbyte resNull = _resultColumn.NullValue.sbyteValue;
                for (int index = 0; index < count && !_cancelled; index++)
                {
                    if (col1Null && col1NullValue == col1[index] || col2Null && col2NullValue == col2[index])
                        res[index] = resNull;
                    else
                        res[index] = (sbyte)(col1[index] % col2[index]);
                }
            }
            else
                for (int index = 0; index < count && !_cancelled; index++)
                    res[index] = (sbyte)(col1[index] % col2[index]);
        }
        /// <summary>
        /// The stored byte equals the truncated remainder only for non-negative dividends below 256
        /// after truncation. 300.5f % 7 gives 6, but -7.5f % 2 gives -1.5, which lies outside
        /// byte's range.
        /// </summary>
        internal override void Op(float[] col1, byte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                float col1NullValue = col1Null ? _columns[0].NullValue.floatValue : 0;
                byte col2NullValue = col2Null ? _columns[1].NullValue.byteValue : (byte)0;
                byte resNull = _resultColumn.NullValue.byteValue;
                for (int index = 0; index < count && !_cancelled; index++)
                {
                    if (col1Null && col1NullValue == col1[index] || col2Null && col2NullValue == col2[index])
                        res[index] = resNull;
                    else
                        res[index] = (byte)(col1[index] % col2[index]);
                }
            }
            else
                for (int index = 0; index < count && !_cancelled; index++)
                    res[index] = (byte)(col1[index] % col2[index]);
        }
        internal override void Op(float[] col1, byte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                float col1NullValue = col1Null ? _columns[0].NullValue.floatValue : 0;
                byte col2NullValue = col2Null ? _columns[1].NullValue.byteValue : (byte)0;
                char resNull = _resultColumn.NullValue.charValue;
                for (int index = 0; index < count && !_cancelled; index++)
                {
                    if (col1Null && col1NullValue == col1[index] || col2Null && col2NullValue == col2[index])
                        res[index] = resNull;
                    else
                        res[index] = (char)(ushort)(col1[index] % col2[index]);
                }
            }
            else
                for (int index = 0; index < count && !_cancelled; index++)
                    res[index] = (char)(ushort)(col1[index] % col2[index]);
        }
        /// <summary>
        /// byte promotes to float, so the remainder is computed in float and then widened exactly.
        /// The double carries float precision: 0.1f % 1 is stored as 0.100000001490116.
        /// </summary>
        internal override void Op(float[] col1, byte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                float col1NullValue = col1Null ? _columns[0].NullValue.floatValue : 0;
                byte col2NullValue = col2Null ? _columns[1].NullValue.byteValue : (byte)0;
                double resNull = _resultColumn.NullValue.doubleValue;
                for (int index = 0; index < count && !_cancelled; index++)
                {
                    if (col1Null && col1NullValue == col1[index] || col2Null && col2NullValue == col2[index])
                        res[index] = resNull;
                    else
                        res[index] = col1[index] % col2[index];
                }
            }
            else
                for (int index = 0; index < count && !_cancelled; index++)
                    res[index] = col1[index] % col2[index];
        }
        /// <summary>
        /// float % byte already has type float, so the cast changes no value. A zero divisor that
        /// is not col2's marker stores NaN here, not resNull.
        /// </summary>
        internal override void Op(float[] col1, byte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                float col1NullValue = col1Null ? _columns[0].NullValue.floatValue : 0;
                byte col2NullValue = col2Null ? _columns[1].NullValue.byteValue : (byte)0;
                float resNull = _resultColumn.NullValue.floatValue;
                for (int index = 0; index < count && !_cancelled; index++)
                {
                    if (col1Null && col1NullValue == col1[index] || col2Null && col2NullValue == col2[index])
                        res[index] = resNull;
                    else
                        res[index] = (float)(col1[index] % col2[index]);
                }
            }
            else
                for (int index = 0; index < count && !_cancelled; index++)
                    res[index] = (float)(col1[index] % col2[index]);
        }
        /// <summary>
        /// The explicit float-to-decimal conversion throws OverflowException when the remainder is
        /// NaN, infinite, or beyond decimal's range. A zero divisor that is not col2's marker
        /// therefore ends the call with an exception. Rows before it stay written and later rows
        /// stay untouched. The conversion keeps at most 7 significant digits, so 0.1f % 1 is stored
        /// as exactly 0.1m.
        /// </summary>
        internal override void Op(float[] col1, byte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                float col1NullValue = col1Null ? _columns[0].NullValue.floatValue : 0;
                byte col2NullValue = col2Null ? _columns[1].NullValue.byteValue : (byte)0;
                decimal resNull = _resultColumn.NullValue.decimalValue;
                for (int index = 0; index < count && !_cancelled; index++)
                {
                    // Null rows are tested before dividing. A zero divisor that is also col2's
                    // marker yields resNull and never reaches the conversion that would throw.
                    if (col1Null && col1NullValue == col1[index] || col2Null && col2NullValue == col2[index])
                        res[index] = resNull;
                    else
                        res[index] = (decimal)(col1[index] % col2[index]);
                }
            }
            else
                for (int index = 0; index < count && !_cancelled; index++)
                    res[index] = (decimal)(col1[index] % col2[index]);
        }
        /// <summary>
        /// char promotes to float, and every char value from 0 to 65535 is exact in float. Finite
        /// remainders are below 65535 in magnitude, so they always fit long.
        /// </summary>
        internal override void Op(float[] col1, char[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                float col1NullValue = col1Null ? _columns[0].NullValue.floatValue : 0;
                char col2NullValue = col2Null ? _columns[1].NullValue.charValue : (char)0;
                long resNull = _resultColumn.NullValue.longValue;
                for (int index = 0; index < count && !_cancelled; index++)
                {
                    if (col1Null && col1NullValue == col1[index] || col2Null && col2NullValue == col2[index])
                        res[index] = resNull;
                    else
                        res[index] = (long)(col1[index] % col2[index]);
                }
            }
            else
                for (int index = 0; index < count && !_cancelled; index++)
                    res[index] = (long)(col1[index] % col2[index]);
        }
        internal override void Op(float[] col1, char[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                float col1NullValue = col1Null ? _columns[0].NullValue.floatValue : 0;
                char col2NullValue = col2Null ? _columns[1].NullValue.charValue : (char)0;
                int resNull = _resultColumn.NullValue.intValue;
                for (int index = 0; index < count && !_cancelled; index++)
                {
                    if (col1Null && col1NullValue == col1[index] || col2Null && col2NullValue == col2[index])
                        res[index] = resNull;
                    else
                        res[index] = (int)(col1[index] % col2[index]);
                }
            }
            else
                for (int index = 0; index < count && !_cancelled; index++)
                    res[index] = (int)(col1[index] % col2[index]);
        }
        /// <summary>
        /// short holds -32768..32767, but a char divisor allows larger remainders. For example,
        /// 40000.5f % 50000 = 40000.5 lies outside short's range.
        /// </summary>
        internal override void Op(float[] col1, char[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                float col1NullValue = col1Null ? _columns[0].NullValue.floatValue : 0;
                char col2NullValue = col2Null ? _columns[1].NullValue.charValue : (char)0;
                short resNull = _resultColumn.NullValue.shortValue;
                for (int index = 0; index < count && !_cancelled; index++)
                {
                    if (col1Null && col1NullValue == col1[index] || col2Null && col2NullValue == col2[index])
                        res[index] = resNull;
                    else
                        res[index] = (short)(col1[index] % col2[index]);
                }
            }
            else
                for (int index = 0; index < count && !_cancelled; index++)
                    res[index] = (short)(col1[index] % col2[index]);
        }
        /// <summary>
        /// A char divisor allows remainders far beyond sbyte's range. For example, 200f % 300 =
        /// 200.
        /// </summary>
        internal override void Op(float[] col1, char[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                float col1NullValue = col1Null ? _columns[0].NullValue.floatValue : 0;
                char col2NullValue = col2Null ? _columns[1].NullValue.charValue : (char)0;
                sbyte resNull = _resultColumn.NullValue.sbyteValue;
                for (int index = 0; index < count && !_cancelled; index++)
                {
                    if (col1Null && col1NullValue == col1[index] || col2Null && col2NullValue == col2[index])
                        res[index] = resNull;
                    else
                        res[index] = (sbyte)(col1[index] % col2[index]);
                }
            }
            else
                for (int index = 0; index < count && !_cancelled; index++)
                    res[index] = (sbyte)(col1[index] % col2[index]);
        }
        /// <summary>
        /// Only remainders from 0 to 255 keep their truncated value. 300f % 1000 = 300 and negative
        /// dividends fall outside that range.
        /// </summary>
        internal override void Op(float[] col1, char[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                float col1NullValue = col1Null ? _columns[0].NullValue.floatValue : 0;
                char col2NullValue = col2Null ? _columns[1].NullValue.charValue : (char)0;
                byte resNull = _resultColumn.NullValue.byteValue;
                for (int index = 0; index < count && !_cancelled; index++)
                {
                    if (col1Null && col1NullValue == col1[index] || col2Null && col2NullValue == col2[index])
                        res[index] = resNull;
                    else
                        res[index] = (byte)(col1[index] % col2[index]);
                }
            }
            else
                for (int index = 0; index < count && !_cancelled; index++)
                    res[index] = (byte)(col1[index] % col2[index]);
        }
        /// <summary>
        /// The char result covers every non-negative finite remainder from a char divisor, because
        /// those remainders stay below 65535. Negative remainders do not fit.
        /// </summary>
        internal override void Op(float[] col1, char[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                float col1NullValue = col1Null ? _columns[0].NullValue.floatValue : 0;
                char col2NullValue = col2Null ? _columns[1].NullValue.charValue : (char)0;
                char resNull = _resultColumn.NullValue.charValue;
                for (int index = 0; index < count && !_cancelled; index++)
                {
                    if (col1Null && col1NullValue == col1[index] || col2Null && col2NullValue == col2[index])
                        res[index] = resNull;
                    else
                        res[index] = (char)(ushort)(col1[index] % col2[index]);
                }
            }
            else
                for (int index = 0; index < count && !_cancelled; index++)
                    res[index] = (char)(ushort)(col1[index] % col2[index]);
        }
        /// <summary>
        /// The remainder is computed in float and then widened. 10.7f % 3 is stored as about
        /// 1.6999998, not 1.7.
        /// </summary>
        internal override void Op(float[] col1, char[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                float col1NullValue = col1Null ? _columns[0].NullValue.floatValue : 0;
                char col2NullValue = col2Null ? _columns[1].NullValue.charValue : (char)0;
                double resNull = _resultColumn.NullValue.doubleValue;
                for (int index = 0; index < count && !_cancelled; index++)
                {
                    if (col1Null && col1NullValue == col1[index] || col2Null && col2NullValue == col2[index])
                        res[index] = resNull;
                    else
                        res[index] = col1[index] % col2[index];
                }
            }
            else
                for (int index = 0; index < count && !_cancelled; index++)
                    res[index] = col1[index] % col2[index];
        }
        internal override void Op(float[] col1, char[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                float col1NullValue = col1Null ? _columns[0].NullValue.floatValue : 0;
                char col2NullValue = col2Null ? _columns[1].NullValue.charValue : (char)0;
                float resNull = _resultColumn.NullValue.floatValue;
                for (int index = 0; index < count && !_cancelled; index++)
                {
                    if (col1Null && col1NullValue == col1[index] || col2Null && col2NullValue == col2[index])
                        res[index] = resNull;
                    else
                        res[index] = (float)(col1[index] % col2[index]);
                }
            }
            else
                for (int index = 0; index < count && !_cancelled; index++)
                    res[index] = (float)(col1[index] % col2[index]);
        }
        /// <summary>
        /// A remainder from a char divisor stays below 65535 in magnitude, which always fits
        /// decimal. Only NaN, from a zero divisor or an infinite dividend, throws here.
        /// </summary>
        internal override void Op(float[] col1, char[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                float col1NullValue = col1Null ? _columns[0].NullValue.floatValue : 0;
                char col2NullValue = col2Null ? _columns[1].NullValue.charValue : (char)0;
                decimal resNull = _resultColumn.NullValue.decimalValue;
                for (int index = 0; index < count && !_cancelled; index++)
                {
                    if (col1Null && col1NullValue == col1[index] || col2Null && col2NullValue == col2[index])
                        res[index] = resNull;
                    else
                        res[index] = (decimal)(col1[index] % col2[index]);
                }
            }
            else
                for (int index = 0; index < count && !_cancelled; index++)
                    res[index] = (decimal)(col1[index] % col2[index]);
        }
        /// <summary>
        /// The float dividend widens exactly to double, and the remainder is computed in double. A
        /// float dividend can exceed long's range while the divisor is larger: 1e19f % 1e20 = 1e19,
        /// which lies outside long.
        /// </summary>
        internal override void Op(float[] col1, double[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                float col1NullValue = col1Null ? _columns[0].NullValue.floatValue : 0;
                double col2NullValue = col2Null ? _columns[1].NullValue.doubleValue : 0;
                long resNull = _resultColumn.NullValue.longValue;
                for (int index = 0; index < count && !_cancelled; index++)
                {
                    if (col1Null && col1NullValue == col1[index] || col2Null && col2NullValue == col2[index])
                        res[index] = resNull;
                    else
                        res[index] = (long)(col1[index] % col2[index]);
                }
            }
            else
                for (int index = 0; index < count && !_cancelled; index++)
                    res[index] = (long)(col1[index] % col2[index]);
        }
        /// <summary>
        /// 3e9f % 4e9 = 3e9, which is larger than int's maximum of about 2.1e9.
        /// </summary>
        internal override void Op(float[] col1, double[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                float col1NullValue = col1Null ? _columns[0].NullValue.floatValue : 0;
                double col2NullValue = col2Null ? _columns[1].NullValue.doubleValue : 0;
                int resNull = _resultColumn.NullValue.intValue;
                for (int index = 0; index < count && !_cancelled; index++)
                {
                    if (col1Null && col1NullValue == col1[index] || col2Null && col2NullValue == col2[index])
                        res[index] = resNull;
                    else
                        res[index] = (int)(col1[index] % col2[index]);
                }
            }
            else
                for (int index = 0; index < count && !_cancelled; index++)
                    res[index] = (int)(col1[index] % col2[index]);
        }
        internal override void Op(float[] col1, double[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                float col1NullValue = col1Null ? _columns[0].NullValue.floatValue : 0;
                double col2NullValue = col2Null ? _columns[1].NullValue.doubleValue : 0;
                short resNull = _resultColumn.NullValue.shortValue;
                for (int index = 0; index < count && !_cancelled; index++)
                {
                    if (col1Null && col1NullValue == col1[index] || col2Null && col2NullValue == col2[index])
                        res[index] = resNull;
                    else
                        res[index] = (short)(col1[index] % col2[index]);
                }
            }
            else
                for (int index = 0; index < count && !_cancelled; index++)
                    res[index] = (short)(col1[index] % col2[index]);
        }
        internal override void Op(float[] col1, double[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                float col1NullValue = col1Null ? _columns[0].NullValue.floatValue : 0;
                double col2NullValue = col2Null ? _columns[1].NullValue.doubleValue : 0;
                sbyte resNull = _resultColumn.NullValue.sbyteValue;
                for (int index = 0; index < count && !_cancelled; index++)
                {
                    if (col1Null && col1NullValue == col1[index] || col2Null && col2NullValue == col2[index])
                        res[index] = resNull;
                    else
                        res[index] = (sbyte)(col1[index] % col2[index]);
                }
            }
            else
                for (int index = 0; index < count && !_cancelled; index++)
                    res[index] = (sbyte)(col1[index] % col2[index]);
        }
        internal override void Op(float[] col1, double[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                float col1NullValue = col1Null ? _columns[0].NullValue.floatValue : 0;
                double col2NullValue = col2Null ? _columns[1].NullValue.doubleValue : 0;
                byte resNull = _resultColumn.NullValue.byteValue;
                for (int index = 0; index < count && !_cancelled; index++)
                {
                    if (col1Null && col1NullValue == col1[index] || col2Null && col2NullValue == col2[index])
                        res[index] = resNull;
                    else
                        res[index] = (byte)(col1[index] % col2[index]);
                }
            }
            else
                for (int index = 0; index < count && !_cancelled; index++)
                    res[index] = (byte)(col1[index] % col2[index]);
        }
        internal override void Op(float[] col1, double[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                float col1NullValue = col1Null ? _columns[0].NullValue.floatValue : 0;
                double col2NullValue = col2Null ? _columns[1].NullValue.doubleValue : 0;
                char resNull = _resultColumn.NullValue.charValue;
                for (int index = 0; index < count && !_cancelled; index++)
                {
                    if (col1Null && col1NullValue == col1[index] || col2Null && col2NullValue == col2[index])
                        res[index] = resNull;
                    else
                        res[index] = (char)(ushort)(col1[index] % col2[index]);
                }
            }
            else
                for (int index = 0; index < count && !_cancelled; index++)
                    res[index] = (char)(ushort)(col1[index] % col2[index]);
        }
        /// <summary>
        /// Because the remainder is taken at double precision, the float dividend's rounding shows.
        /// 0.1f % 0.05 gives about 1.49e-9, not 0, since 0.1f is slightly above 0.1.
        /// </summary>
        internal override void Op(float[] col1, double[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                float col1NullValue = col1Null ? _columns[0].NullValue.floatValue : 0;
                double col2NullValue = col2Null ? _columns[1].NullValue.doubleValue : 0;
                double resNull = _resultColumn.NullValue.doubleValue;
                for (int index = 0; index < count && !_cancelled; index++)
                {
                    if (col1Null && col1NullValue == col1[index] || col2Null && col2NullValue == col2[index])
                        res[index] = resNull;
                    else
                        res[index] = (double)(col1[index] % col2[index]);
                }
            }
            else
                for (int index = 0; index < count && !_cancelled; index++)
                    res[index] = (double)(col1[index] % col2[index]);
        }
        /// <summary>
        /// The remainder is computed in double, then rounded to float by the cast.
        /// </summary>
        internal override void Op(float[] col1, double[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                float col1NullValue = col1Null ? _columns[0].NullValue.floatValue : 0;
                double col2NullValue = col2Null ? _columns[1].NullValue.doubleValue : 0;
                float resNull = _resultColumn.NullValue.floatValue;
                for (int index = 0; index < count && !_cancelled; index++)
                {
                    if (col1Null && col1NullValue == col1[index] || col2Null && col2NullValue == col2[index])
                        res[index] = resNull;
                    else
                        res[index] = (float)(col1[index] % col2[index]);
                }
            }
            else
                for (int index = 0; index < count && !_cancelled; index++)
                    res[index] = (float)(col1[index] % col2[index]);
        }
        /// <summary>
        /// Double-to-decimal conversion keeps at most 15 significant digits, so 0.1f % 1.0 is
        /// stored as 0.100000001490116. It throws OverflowException on NaN, on infinity, and on
        /// magnitudes above about 7.9e28. The last case is reachable because a float dividend can
        /// reach 3.4e38: 1e30f % 1e31 = 1e30 throws.
        /// </summary>
        internal override void Op(float[] col1, double[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                float col1NullValue = col1Null ? _columns[0].NullValue.floatValue : 0;
                double col2NullValue = col2Null ? _columns[1].NullValue.doubleValue : 0;
                decimal resNull = _resultColumn.NullValue.decimalValue;
                for (int index = 0; index < count && !_cancelled; index++)
                {
                    if (col1Null && col1NullValue == col1[index] || col2Null && col2NullValue == col2[index])
                        res[index] = resNull;
                    else
                        res[index] = (decimal)(col1[index] % col2[index]);
                }
            }
            else
                for (int index = 0; index < count && !_cancelled; index++)
                    res[index] = (decimal)(col1[index] % col2[index]);
        }
        /// <summary>
        /// float % float stays in float. With a larger divisor, the remainder is the whole
        /// dividend: 1e20f % 1e21f = 1e20, which lies outside long's range.
        /// </summary>
        internal override void Op(float[] col1, float[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                float col1NullValue = col1Null ? _columns[0].NullValue.floatValue : 0;
                float col2NullValue = col2Null ? _columns[1].NullValue.floatValue : 0;
                long resNull = _resultColumn.NullValue.longValue;
                for (int index = 0; index < count && !_cancelled; index++)
                {
                    if (col1Null && col1NullValue == col1[index] || col2Null && col2NullValue == col2[index])
                        res[index] = resNull;
                    else
                        res[index] = (long)(col1[index] % col2[index]);
                }
            }
            else
                for (int index = 0; index < count && !_cancelled; index++)
                    res[index] = (long)(col1[index] % col2[index]);
        }
        /// <summary>
        /// 3e9f % 4e9f = 3e9, which lies outside int's range.
        /// </summary>
        internal override void Op(float[] col1, float[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                float col1NullValue = col1Null ? _columns[0].NullValue.floatValue : 0;
                float col2NullValue = col2Null ? _columns[1].NullValue.floatValue : 0;
                int resNull = _resultColumn.NullValue.intValue;
                for (int index = 0; index < count && !_cancelled; index++)
                {
                    if (col1Null && col1NullValue == col1[index] || col2Null && col2NullValue == col2[index])
                        res[index] = resNull;
                    else
                        res[index] = (int)(col1[index] % col2[index]);
                }
            }
            else
                for (int index = 0; index < count && !_cancelled; index++)
                    res[index] = (int)(col1[index] % col2[index]);
        }
        /// <summary>
        /// 40000f % 50000f = 40000, which lies outside short's range.
        /// </summary>
        internal override void Op(float[] col1, float[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                float col1NullValue = col1Null ? _columns[0].NullValue.floatValue : 0;
                float col2NullValue = col2Null ? _columns[1].NullValue.floatValue : 0;
                short resNull = _resultColumn.NullValue.shortValue;
                for (int index = 0; index < count && !_cancelled; index++)
                {
                    if (col1Null && col1NullValue == col1[index] || col2Null && col2NullValue == col2[index])
                        res[index] = resNull;
                    else
                        res[index] = (short)(col1[index] % col2[index]);
                }
            }
            else
                for (int index = 0; index < count && !_cancelled; index++)
                    res[index] = (short)(col1[index] % col2[index]);
        }
        /// <summary>
        /// 200f % 300f = 200, which lies outside sbyte's range.
        /// </summary>
        internal override void Op(float[] col1, float[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                float col1NullValue = col1Null ? _columns[0].NullValue.floatValue : 0;
                float col2NullValue = col2Null ? _columns[1].NullValue.floatValue : 0;
                sbyte resNull = _resultColumn.NullValue.sbyteValue;
                for (int index = 0; index < count && !_cancelled; index++)
                {
                    if (col1Null && col1NullValue == col1[index] || col2Null && col2NullValue == col2[index])
                        res[index] = resNull;
                    else
                        res[index] = (sbyte)(col1[index] % col2[index]);
                }
            }
            else
                for (int index = 0; index < count && !_cancelled; index++)
                    res[index] = (sbyte)(col1[index] % col2[index]);
        }
        /// <summary>
        /// Only remainders from 0 to 255 keep their truncated value. 300f % 1000f and any negative
        /// dividend fall outside that range.
        /// </summary>
        internal override void Op(float[] col1, float[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                float col1NullValue = col1Null ? _columns[0].NullValue.floatValue : 0;
                float col2NullValue = col2Null ? _columns[1].NullValue.floatValue : 0;
                byte resNull = _resultColumn.NullValue.byteValue;
                for (int index = 0; index < count && !_cancelled; index++)
                {
                    if (col1Null && col1NullValue == col1[index] || col2Null && col2NullValue == col2[index])
                        res[index] = resNull;
                    else
                        res[index] = (byte)(col1[index] % col2[index]);
                }
            }
            else
                for (int index = 0; index < count && !_cancelled; index++)
                    res[index] = (byte)(col1[index] % col2[index]);
        }
        /// <summary>
        /// 70000f % 100000f = 70000, which lies outside the 0..65535 code unit range.
        /// </summary>
        internal override void Op(float[] col1, float[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                float col1NullValue = col1Null ? _columns[0].NullValue.floatValue : 0;
                float col2NullValue = col2Null ? _columns[1].NullValue.floatValue : 0;
                char resNull = _resultColumn.NullValue.charValue;
                for (int index = 0; index < count && !_cancelled; index++)
                {
                    if (col1Null && col1NullValue == col1[index] || col2Null && col2NullValue == col2[index])
                        res[index] = resNull;
                    else
                        res[index] = (char)(ushort)(col1[index] % col2[index]);
                }
            }
            else
                for (int index = 0; index < count && !_cancelled; index++)
                    res[index] = (char)(ushort)(col1[index] % col2[index]);
        }
        /// <summary>
        /// Unlike the double-divisor overload, the remainder stays in float. 0.1f % 0.05f is
        /// exactly 0, because 0.05f is exactly half of 0.1f.
        /// </summary>
        internal override void Op(float[] col1, float[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                float col1NullValue = col1Null ? _columns[0].NullValue.floatValue : 0;
                float col2NullValue = col2Null ? _columns[1].NullValue.floatValue : 0;
                double resNull = _resultColumn.NullValue.doubleValue;
                for (int index = 0; index < count && !_cancelled; index++)
                {
                    if (col1Null && col1NullValue == col1[index] || col2Null && col2NullValue == col2[index])
                        res[index] = resNull;
                    else
                        res[index] = (double)(col1[index] % col2[index]);
                }
            }
            else
                for (int index = 0; index < count && !_cancelled; index++)
                    res[index] = (double)(col1[index] % col2[index]);
        }
        internal override void Op(float[] col1, float[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                float col1NullValue = col1Null ? _columns[0].NullValue.floatValue : 0;
                float col2NullValue = col2Null ? _columns[1].NullValue.floatValue : 0;
                float resNull = _resultColumn.NullValue.floatValue;
                for (int index = 0; index < count && !_cancelled; index++)
                {
                    if (col1Null && col1NullValue == col1[index] || col2Null && col2NullValue == col2[index])
                        res[index] = resNull;
                    else
                        res[index] = (float)(col1[index] % col2[index]);
                }
            }
            else
                for (int index = 0; index < count && !_cancelled; index++)
                    res[index] = (float)(col1[index] % col2[index]);
        }
        /// <summary>
        /// As with float results from other divisors, 1e30f % 1e31f = 1e30 exceeds decimal's range
        /// and throws OverflowException. A zero divisor that is not col2's marker throws too.
        /// </summary>
        internal override void Op(float[] col1, float[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                float col1NullValue = col1Null ? _columns[0].NullValue.floatValue : 0;
                float col2NullValue = col2Null ? _columns[1].NullValue.floatValue : 0;
                decimal resNull = _resultColumn.NullValue.decimalValue;
                for (int index = 0; index < count && !_cancelled; index++)
                {
                    if (col1Null && col1NullValue == col1[index] || col2Null && col2NullValue == col2[index])
                        res[index] = resNull;
                    else
                        res[index] = (decimal)(col1[index] % col2[index]);
                }
            }
            else
                for (int index = 0; index < count && !_cancelled; index++)
                    res[index] = (decimal)(col1[index] % col2[index]);
        }
        /// <summary>
        /// C# defines no % between float and decimal, so the divisor is narrowed to float and the
        /// remainder is taken in float. Narrowing rounds to the nearest float and never throws,
        /// because decimal's range lies inside float's. The rounding reaches the result: 1 % 0.1m
        /// divides by 0.100000001f and gives about 0.09999999 rather than 0. Here that truncates to
        /// 0, but the double and float overloads keep the difference.
        /// </summary>
        internal override void Op(float[] col1, decimal[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                float col1NullValue = col1Null ? _columns[0].NullValue.floatValue : 0;
                // The marker comparison is done in decimal, before any narrowing. A row is null
                // only when it equals the marker exactly. A value that merely rounds to the same
                // float as the marker is still computed.
                decimal col2NullValue = col2Null ? _columns[1].NullValue.decimalValue : 0;
                long resNull = _resultColumn.NullValue.longValue;
                for (int index = 0; index < count && !_cancelled; index++)
                {
                    if (col1Null && col1NullValue == col1[index] || col2Null && col2NullValue == col2[index])
                        res[index] = resNull;
                    else
                        res[index] = (long)(col1[index] % (float)col2[index]);
                }
            }
            else
                for (int index = 0; index < count && !_cancelled; index++)
                    res[index] = (long)(col1[index] % (float)col2[index]);
        }
        /// <summary>
        /// A decimal divisor can reach about 7.9e28, so remainders can exceed int's range. For
        /// example, 3e9f % 4e9m = 3e9.
        /// </summary>
        internal override void Op(float[] col1, decimal[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                float col1NullValue = col1Null ? _columns[0].NullValue.floatValue : 0;
                decimal col2NullValue = col2Null ? _columns[1].NullValue.decimalValue : 0;
                int resNull = _resultColumn.NullValue.intValue;
                for (int index = 0; index < count && !_cancelled; index++)
                {
                    if (col1Null && col1NullValue == col1[index] || col2Null && col2NullValue == col2[index])
                        res[index] = resNull;
                    else
                        res[index] = (int)(col1[index] % (float)col2[index]);
                }
            }
            else
                for (int index = 0; index < count && !_cancelled; index++)
                    res[index] = (int)(col1[index] % (float)col2[index]);
        }
        /// <summary>
        /// Truncated remainders outside -32768..32767 do not keep their value.
        /// </summary>
        internal override void Op(float[] col1, decimal[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                float col1NullValue = col1Null ? _columns[0].NullValue.floatValue : 0;
                decimal col2NullValue = col2Null ? _columns[1].NullValue.decimalValue : 0;
                short resNull = _resultColumn.NullValue.shortValue;
                for (int index = 0; index < count && !_cancelled; index++)
                {
                    if (col1Null && col1NullValue == col1[index] || col2Null && col2NullValue == col2[index])
                        res[index] = resNull;
                    else
                        res[index] = (short)(col1[index] % (float)col2[index]);
                }
            }
            else
                for (int index = 0; index < count && !_cancelled; index++)
                    res[index] = (short)(col1[index] % (float)col2[index]);
        }
        internal override void Op(float[] col1, decimal[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                float col1NullValue = col1Null ? _columns[0].NullValue.floatValue : 0;
                decimal col2NullValue = col2Null ? _columns[1].NullValue.decimalValue : 0;
                sbyte resNull = _resultColumn.NullValue.sbyteValue;
                for (int index = 0; index < count && !_cancelled; index++)
                {
                    if (col1Null && col1NullValue == col1[index] || col2Null && col2NullValue == col2[index])
                        res[index] = resNull;
                    else
                        res[index] = (sbyte)(col1[index] % (float)col2[index]);
                }
            }
            else
                for (int index = 0; index < count && !_cancelled; index++)
                    res[index] = (sbyte)(col1[index] % (float)col2[index]);
        }
        /// <summary>
        /// Negative dividends give negative remainders, which do not fit byte.
        /// </summary>
        internal override void Op(float[] col1, decimal[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                float col1NullValue = col1Null ? _columns[0].NullValue.floatValue : 0;
                decimal col2NullValue = col2Null ? _columns[1].NullValue.decimalValue : 0;
                byte resNull = _resultColumn.NullValue.byteValue;
                for (int index = 0; index < count && !_cancelled; index++)
                {
                    if (col1Null && col1NullValue == col1[index] || col2Null && col2NullValue == col2[index])
                        res[index] = resNull;
                    else
                        res[index] = (byte)(col1[index] % (float)col2[index]);
                }
            }
            else
                for (int index = 0; index < count && !_cancelled; index++)
                    res[index] = (byte)(col1[index] % (float)col2[index]);
        }
        internal override void Op(float[] col1, decimal[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                float col1NullValue = col1Null ? _columns[0].NullValue.floatValue : 0;
                decimal col2NullValue = col2Null ? _columns[1].NullValue.decimalValue : 0;
                char resNull = _resultColumn.NullValue.charValue;
                for (int index = 0; index < count && !_cancelled; index++)
                {
                    if (col1Null && col1NullValue == col1[index] || col2Null && col2NullValue == col2[index])
                        res[index] = resNull;
                    else
                        res[index] = (char)(ushort)(col1[index] % (float)col2[index]);
                }
            }
            else
                for (int index = 0; index < count && !_cancelled; index++)
                    res[index] = (char)(ushort)(col1[index] % (float)col2[index]);
        }
        /// <summary>
        /// The remainder is computed in float and only then widened. 1 % 0.1m is stored as about
        /// 0.0999999866, not 0.
        /// </summary>
        internal override void Op(float[] col1, decimal[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                float col1NullValue = col1Null ? _columns[0].NullValue.floatValue : 0;
                decimal col2NullValue = col2Null ? _columns[1].NullValue.decimalValue : 0;
                double resNull = _resultColumn.NullValue.doubleValue;
                for (int index = 0; index < count && !_cancelled; index++)
                {
                    if (col1Null && col1NullValue == col1[index] || col2Null && col2NullValue == col2[index])
                        res[index] = resNull;
                    else
                        res[index] = col1[index] % (float)col2[index];
                }
            }
            else
                for (int index = 0; index < count && !_cancelled; index++)
                    res[index] = col1[index] % (float)col2[index];
        }
        internal override void Op(float[] col1, decimal[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool col1Null = _columns[0].AllowNull;
                bool col2Null = _columns[1].AllowNull;
                float col1NullValue = col1Null ? _columns[0].NullValue.floatValue : 0;
                decimal col2NullValue = col2Null ? _columns[1].NullValue.decimalValue : 0;
                float resNull = _resultColumn.NullValue.floatValue;
                for (int index = 0; index < count && !_cancelled; index++)
                {
                    if (col1Null && col1NullValue == col1[index] || col2Null && col2NullValue == col2[index])
                        res[index] = resNull;
                    else
                        res[index] = (float)(col1[index] % (float)col2[index]);
                }
            }
            else
                for (int index = 0; index < count && !_cancelled; index++)
                    res[index] = (float)(col1[index] % (float)col2[index]);
        }
    }
}
