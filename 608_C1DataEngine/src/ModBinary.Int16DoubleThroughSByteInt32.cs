using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
    // obfuscate == false;
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
    [DoNotObfuscateType]
#endif
    internal partial class ModBinary : BinaryOperation
    {
        #region short, double

        /// <summary>
        /// Each Op overload writes res[i] for i in [0, count) from col1[i] and col2[i]. All three
        /// arrays must hold at least count elements. A count of zero or less writes nothing. The
        /// overload is chosen by the element types of col1, col2 and res, and every overload keeps
        /// the same two-branch layout.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, short[] res, int count)
        {
            // The null-aware branch runs only when _allowNull is set. In the other branch, a value
            // equal to a column's null marker is divided like any other number.
            if (_allowNull)
            {
                // _columns[0] describes col1 and _columns[1] describes col2. The flags and markers
                // are read once, before the loop, and not per element.
                bool c1AllowsNull = _columns[0].AllowNull;
                bool c2AllowsNull = _columns[1].AllowNull;
                // The 0 fallback is never compared, because each test is guarded by its AllowNull
                // flag. This means a real 0 in a column that does not allow nulls is not taken for
                // null.
                short nullValue1 = c1AllowsNull ? _columns[0].NullValue.shortValue : (short)0;
                // Double equality is exact, and a NaN marker never matches because NaN == NaN is
                // false.
                double nullValue2 = c2AllowsNull ? _columns[1].NullValue.doubleValue : 0;
                short nullValueRes = _resultColumn.NullValue.shortValue;
                // Cancellation is checked before each element. After a stop, res keeps its
                // previous contents from that index on, and no marker is written there.
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // && binds tighter than ||, so either side being null gives a null result. The
                    // remainder is not evaluated for such a row, so a null-marked divisor causes
                    // no NaN and no exception.
                    if (c1AllowsNull && nullValue1 == col1[i] || c2AllowsNull && nullValue2 == col2[i]) res[i] = nullValueRes;
                    else
                        res[i] = (short)(col1[i] % col2[i]);
                }
            }
            else
            {
                // col1 is promoted to double. The remainder takes the dividend's sign: 7 % 2.5 = 2
                // and -7 % 2.5 = -2. A zero divisor gives NaN and does not throw. The cast to
                // short truncates toward zero. NaN has no short value, and the cast result is then
                // unspecified in an unchecked context.
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// Whenever the divisor is finite and nonzero, |remainder| &lt;= |col1|. Even so, a
        /// remainder can exceed sbyte's range: 300 % 1000.0 = 300.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowsNull = _columns[0].AllowNull;
                bool c2AllowsNull = _columns[1].AllowNull;
                short nullValue1 = c1AllowsNull ? _columns[0].NullValue.shortValue : (short)0;
                double nullValue2 = c2AllowsNull ? _columns[1].NullValue.doubleValue : 0;
                sbyte nullValueRes = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (c1AllowsNull && nullValue1 == col1[i] || c2AllowsNull && nullValue2 == col2[i]) res[i] = nullValueRes;
                    else
                        res[i] = (sbyte)(col1[i] % col2[i]);
                }
            }
            else
            {
                // Same arithmetic as the null-aware branch, with no marker test.
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// Any negative dividend gives a remainder of zero or below. A negative remainder is
        /// outside byte's range, and the double-to-byte cast result is then unspecified.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowsNull = _columns[0].AllowNull;
                bool c2AllowsNull = _columns[1].AllowNull;
                short nullValue1 = c1AllowsNull ? _columns[0].NullValue.shortValue : (short)0;
                double nullValue2 = c2AllowsNull ? _columns[1].NullValue.doubleValue : 0;
                byte nullValueRes = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (c1AllowsNull && nullValue1 == col1[i] || c2AllowsNull && nullValue2 == col2[i]) res[i] = nullValueRes;
                    else
                        res[i] = (byte)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// res receives the remainder as a UTF-16 code unit number. A negative remainder is outside
        /// char's range.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowsNull = _columns[0].AllowNull;
                bool c2AllowsNull = _columns[1].AllowNull;
                short nullValue1 = c1AllowsNull ? _columns[0].NullValue.shortValue : (short)0;
                double nullValue2 = c2AllowsNull ? _columns[1].NullValue.doubleValue : 0;
                char nullValueRes = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (c1AllowsNull && nullValue1 == col1[i] || c2AllowsNull && nullValue2 == col2[i]) res[i] = nullValueRes;
                    else
                        res[i] = (char)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// No cast is needed because short % double is already double. A zero divisor stores NaN,
        /// and an infinite divisor returns the dividend: 7 % ∞ = 7.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowsNull = _columns[0].AllowNull;
                bool c2AllowsNull = _columns[1].AllowNull;
                short nullValue1 = c1AllowsNull ? _columns[0].NullValue.shortValue : (short)0;
                double nullValue2 = c2AllowsNull ? _columns[1].NullValue.doubleValue : 0;
                double nullValueRes = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (c1AllowsNull && nullValue1 == col1[i] || c2AllowsNull && nullValue2 == col2[i]) res[i] = nullValueRes;
                    else
                        res[i] = (col1[i] % col2[i]);
                }
            }
            else
            {
                // The same IEEE remainder rules apply here, including NaN for a zero divisor.
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// The double remainder is narrowed to float. A divisor with a fraction can give a
        /// remainder that float cannot hold exactly, and that value is rounded.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowsNull = _columns[0].AllowNull;
                bool c2AllowsNull = _columns[1].AllowNull;
                short nullValue1 = c1AllowsNull ? _columns[0].NullValue.shortValue : (short)0;
                double nullValue2 = c2AllowsNull ? _columns[1].NullValue.doubleValue : 0;
                float nullValueRes = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (c1AllowsNull && nullValue1 == col1[i] || c2AllowsNull && nullValue2 == col2[i]) res[i] = nullValueRes;
                    else
                        res[i] = (float)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// Converting NaN or infinity to decimal throws OverflowException. So a zero divisor stops
        /// the loop with an exception here instead of storing a value.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowsNull = _columns[0].AllowNull;
                bool c2AllowsNull = _columns[1].AllowNull;
                short nullValue1 = c1AllowsNull ? _columns[0].NullValue.shortValue : (short)0;
                double nullValue2 = c2AllowsNull ? _columns[1].NullValue.doubleValue : 0;
                decimal nullValueRes = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (c1AllowsNull && nullValue1 == col1[i] || c2AllowsNull && nullValue2 == col2[i]) res[i] = nullValueRes;
                    else
                        res[i] = (decimal)(col1[i] % col2[i]);
                }
            }
            else
            {
                // The double remainder is rounded to the precision decimal conversion keeps, so it
                // may not equal the exact binary value.
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] % col2[i]);
            }
        }

        #endregion

        #region short, float
        /// <summary>
        /// col1 is promoted to float and the remainder is computed in float. Every short value is
        /// exact in float, so the dividend loses nothing. A zero divisor gives NaN, and (long)NaN
        /// is unspecified in an unchecked context.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowsNull = _columns[0].AllowNull;
                bool c2AllowsNull = _columns[1].AllowNull;
                short nullValue1 = c1AllowsNull ? _columns[0].NullValue.shortValue : (short)0;
                // The float marker is compared exactly against col2[i], and a NaN marker never
                // matches.
                float nullValue2 = c2AllowsNull ? _columns[1].NullValue.floatValue : 0;
                long nullValueRes = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (c1AllowsNull && nullValue1 == col1[i] || c2AllowsNull && nullValue2 == col2[i]) res[i] = nullValueRes;
                    else
                        res[i] = (long)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// For a finite, nonzero divisor, |remainder| &lt;= |col1| &lt;= 32768, so the int cast
        /// only drops the fraction.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowsNull = _columns[0].AllowNull;
                bool c2AllowsNull = _columns[1].AllowNull;
                short nullValue1 = c1AllowsNull ? _columns[0].NullValue.shortValue : (short)0;
                float nullValue2 = c2AllowsNull ? _columns[1].NullValue.floatValue : 0;
                int nullValueRes = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (c1AllowsNull && nullValue1 == col1[i] || c2AllowsNull && nullValue2 == col2[i]) res[i] = nullValueRes;
                    else
                        res[i] = (int)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// The same bound applies: any remainder from a finite, nonzero divisor already lies in
        /// short's range.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowsNull = _columns[0].AllowNull;
                bool c2AllowsNull = _columns[1].AllowNull;
                short nullValue1 = c1AllowsNull ? _columns[0].NullValue.shortValue : (short)0;
                float nullValue2 = c2AllowsNull ? _columns[1].NullValue.floatValue : 0;
                short nullValueRes = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (c1AllowsNull && nullValue1 == col1[i] || c2AllowsNull && nullValue2 == col2[i]) res[i] = nullValueRes;
                    else
                        res[i] = (short)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// A remainder can exceed sbyte's range: 200 % 1000f = 200.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowsNull = _columns[0].AllowNull;
                bool c2AllowsNull = _columns[1].AllowNull;
                short nullValue1 = c1AllowsNull ? _columns[0].NullValue.shortValue : (short)0;
                float nullValue2 = c2AllowsNull ? _columns[1].NullValue.floatValue : 0;
                sbyte nullValueRes = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (c1AllowsNull && nullValue1 == col1[i] || c2AllowsNull && nullValue2 == col2[i]) res[i] = nullValueRes;
                    else
                        res[i] = (sbyte)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// A negative dividend yields a negative remainder, which is outside byte's range.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowsNull = _columns[0].AllowNull;
                bool c2AllowsNull = _columns[1].AllowNull;
                short nullValue1 = c1AllowsNull ? _columns[0].NullValue.shortValue : (short)0;
                float nullValue2 = c2AllowsNull ? _columns[1].NullValue.floatValue : 0;
                byte nullValueRes = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (c1AllowsNull && nullValue1 == col1[i] || c2AllowsNull && nullValue2 == col2[i]) res[i] = nullValueRes;
                    else
                        res[i] = (byte)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// A negative remainder has no char value. Positive remainders up to 32767 map to that code
        /// unit.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowsNull = _columns[0].AllowNull;
                bool c2AllowsNull = _columns[1].AllowNull;
                short nullValue1 = c1AllowsNull ? _columns[0].NullValue.shortValue : (short)0;
                float nullValue2 = c2AllowsNull ? _columns[1].NullValue.floatValue : 0;
                char nullValueRes = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (c1AllowsNull && nullValue1 == col1[i] || c2AllowsNull && nullValue2 == col2[i]) res[i] = nullValueRes;
                    else
                        res[i] = (char)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// The float remainder widens to double exactly, so no rounding happens here.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowsNull = _columns[0].AllowNull;
                bool c2AllowsNull = _columns[1].AllowNull;
                short nullValue1 = c1AllowsNull ? _columns[0].NullValue.shortValue : (short)0;
                float nullValue2 = c2AllowsNull ? _columns[1].NullValue.floatValue : 0;
                double nullValueRes = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (c1AllowsNull && nullValue1 == col1[i] || c2AllowsNull && nullValue2 == col2[i]) res[i] = nullValueRes;
                    else
                        res[i] = (col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// short % float is already float, so the cast changes nothing.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowsNull = _columns[0].AllowNull;
                bool c2AllowsNull = _columns[1].AllowNull;
                short nullValue1 = c1AllowsNull ? _columns[0].NullValue.shortValue : (short)0;
                float nullValue2 = c2AllowsNull ? _columns[1].NullValue.floatValue : 0;
                float nullValueRes = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (c1AllowsNull && nullValue1 == col1[i] || c2AllowsNull && nullValue2 == col2[i]) res[i] = nullValueRes;
                    else
                        res[i] = (float)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// A zero divisor makes the float remainder NaN, and converting it to decimal throws
        /// OverflowException.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowsNull = _columns[0].AllowNull;
                bool c2AllowsNull = _columns[1].AllowNull;
                short nullValue1 = c1AllowsNull ? _columns[0].NullValue.shortValue : (short)0;
                float nullValue2 = c2AllowsNull ? _columns[1].NullValue.floatValue : 0;
                decimal nullValueRes = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (c1AllowsNull && nullValue1 == col1[i] || c2AllowsNull && nullValue2 == col2[i]) res[i] = nullValueRes;
                    else
                        res[i] = (decimal)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] % col2[i]);
            }
        }

        #endregion

        #region short, decimal

        /// <summary>
        /// The divisor is truncated to short before the remainder, so its fraction is dropped: 7 %
        /// 2.9 gives 7 % 2 = 1. A divisor whose magnitude is below 1 becomes 0, and integer % 0
        /// throws DivideByZeroException. A divisor outside short's range makes the decimal-to-short
        /// conversion throw OverflowException.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowsNull = _columns[0].AllowNull;
                bool c2AllowsNull = _columns[1].AllowNull;
                short nullValue1 = c1AllowsNull ? _columns[0].NullValue.shortValue : (short)0;
                // Decimal equality is numeric, so a marker of 2.0 matches a stored 2. The marker
                // test runs on the decimal value, before any truncation.
                decimal nullValue2 = c2AllowsNull ? _columns[1].NullValue.decimalValue : 0;
                long nullValueRes = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // A null-marked divisor is never converted to short, so it cannot throw.
                    if (c1AllowsNull && nullValue1 == col1[i] || c2AllowsNull && nullValue2 == col2[i]) res[i] = nullValueRes;
                    else
                        res[i] = (long)(col1[i] % (short)col2[i]);
                }
            }
            else
            {
                // Both operands are promoted to int, so -32768 % -1 gives 0 with no overflow.
                // Conversion and zero-divisor exceptions still apply with no null guard.
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] % (short)col2[i]);
            }
        }

        /// <summary>
        /// An integer remainder with the dividend's sign always fits int here.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowsNull = _columns[0].AllowNull;
                bool c2AllowsNull = _columns[1].AllowNull;
                short nullValue1 = c1AllowsNull ? _columns[0].NullValue.shortValue : (short)0;
                decimal nullValue2 = c2AllowsNull ? _columns[1].NullValue.decimalValue : 0;
                int nullValueRes = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (c1AllowsNull && nullValue1 == col1[i] || c2AllowsNull && nullValue2 == col2[i]) res[i] = nullValueRes;
                    else
                        res[i] = (int)(col1[i] % (short)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] % (short)col2[i]);
            }
        }

        /// <summary>
        /// |remainder| &lt;= |col1|, so the result always lies in short's range and the cast keeps
        /// the value.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowsNull = _columns[0].AllowNull;
                bool c2AllowsNull = _columns[1].AllowNull;
                short nullValue1 = c1AllowsNull ? _columns[0].NullValue.shortValue : (short)0;
                decimal nullValue2 = c2AllowsNull ? _columns[1].NullValue.decimalValue : 0;
                short nullValueRes = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (c1AllowsNull && nullValue1 == col1[i] || c2AllowsNull && nullValue2 == col2[i]) res[i] = nullValueRes;
                    else
                        res[i] = (short)(col1[i] % (short)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] % (short)col2[i]);
            }
        }

        /// <summary>
        /// Remainders above 127 or below -128 are cut to their low 8 bits in an unchecked context:
        /// 300 % 1000 = 300 stores 44.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowsNull = _columns[0].AllowNull;
                bool c2AllowsNull = _columns[1].AllowNull;
                short nullValue1 = c1AllowsNull ? _columns[0].NullValue.shortValue : (short)0;
                decimal nullValue2 = c2AllowsNull ? _columns[1].NullValue.decimalValue : 0;
                sbyte nullValueRes = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (c1AllowsNull && nullValue1 == col1[i] || c2AllowsNull && nullValue2 == col2[i]) res[i] = nullValueRes;
                    else
                        res[i] = (sbyte)(col1[i] % (short)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] % (short)col2[i]);
            }
        }

        /// <summary>
        /// Negative remainders wrap in an unchecked context: -3 is stored as 253.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowsNull = _columns[0].AllowNull;
                bool c2AllowsNull = _columns[1].AllowNull;
                short nullValue1 = c1AllowsNull ? _columns[0].NullValue.shortValue : (short)0;
                decimal nullValue2 = c2AllowsNull ? _columns[1].NullValue.decimalValue : 0;
                byte nullValueRes = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (c1AllowsNull && nullValue1 == col1[i] || c2AllowsNull && nullValue2 == col2[i]) res[i] = nullValueRes;
                    else
                        res[i] = (byte)(col1[i] % (short)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] % (short)col2[i]);
            }
        }

        /// <summary>
        /// Negative remainders wrap to high code units in an unchecked context: -3 becomes 65533.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowsNull = _columns[0].AllowNull;
                bool c2AllowsNull = _columns[1].AllowNull;
                short nullValue1 = c1AllowsNull ? _columns[0].NullValue.shortValue : (short)0;
                decimal nullValue2 = c2AllowsNull ? _columns[1].NullValue.decimalValue : 0;
                char nullValueRes = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (c1AllowsNull && nullValue1 == col1[i] || c2AllowsNull && nullValue2 == col2[i]) res[i] = nullValueRes;
                    else
                        res[i] = (char)(col1[i] % (short)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] % (short)col2[i]);
            }
        }

        /// <summary>
        /// The int remainder converts to double exactly.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowsNull = _columns[0].AllowNull;
                bool c2AllowsNull = _columns[1].AllowNull;
                short nullValue1 = c1AllowsNull ? _columns[0].NullValue.shortValue : (short)0;
                decimal nullValue2 = c2AllowsNull ? _columns[1].NullValue.decimalValue : 0;
                double nullValueRes = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (c1AllowsNull && nullValue1 == col1[i] || c2AllowsNull && nullValue2 == col2[i]) res[i] = nullValueRes;
                    else
                        res[i] = (col1[i] % (short)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (col1[i] % (short)col2[i]);
            }
        }

        /// <summary>
        /// |remainder| &lt;= 32768, which is below 2^24, so the float conversion is exact.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowsNull = _columns[0].AllowNull;
                bool c2AllowsNull = _columns[1].AllowNull;
                short nullValue1 = c1AllowsNull ? _columns[0].NullValue.shortValue : (short)0;
                decimal nullValue2 = c2AllowsNull ? _columns[1].NullValue.decimalValue : 0;
                float nullValueRes = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (c1AllowsNull && nullValue1 == col1[i] || c2AllowsNull && nullValue2 == col2[i]) res[i] = nullValueRes;
                    else
                        res[i] = (float)(col1[i] % (short)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] % (short)col2[i]);
            }
        }

        /// <summary>
        /// The remainder is taken in decimal, so the divisor keeps its fraction.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowsNull = _columns[0].AllowNull;
                bool c2AllowsNull = _columns[1].AllowNull;
                short nullValue1 = c1AllowsNull ? _columns[0].NullValue.shortValue : (short)0;
                decimal nullValue2 = c2AllowsNull ? _columns[1].NullValue.decimalValue : 0;
                decimal nullValueRes = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (c1AllowsNull && nullValue1 == col1[i] || c2AllowsNull && nullValue2 == col2[i]) res[i] = nullValueRes;
                    else
                        res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] % col2[i];
            }
        }

        #endregion

        #region sbyte

        /// <summary>
        /// col1 is promoted to long, and integer % throws DivideByZeroException when col2[i] is 0.
        /// Because the dividend is an sbyte, |remainder| &lt;= 128, and any long divisor, including
        /// long.MinValue, leaves col1 % col2 in [-128, 127].
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowsNull = _columns[0].AllowNull;
                bool c2AllowsNull = _columns[1].AllowNull;
                sbyte nullValue1 = c1AllowsNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                // The sbyte marker and the long marker are each compared in the type of their own
                // column. After promotion, col1[i] compares to nullValue1 by value.
                long nullValue2 = c2AllowsNull ? _columns[1].NullValue.longValue : 0;
                long nullValueRes = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (c1AllowsNull && nullValue1 == col1[i] || c2AllowsNull && nullValue2 == col2[i]) res[i] = nullValueRes;
                    else
                        res[i] = (col1[i] % col2[i]);
                }
            }
            else
            {
                // No marker test runs here, so a zero in col2 throws even where it would mark
                // null.
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// The remainder lies in [-128, 127], so narrowing to int keeps the value.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowsNull = _columns[0].AllowNull;
                bool c2AllowsNull = _columns[1].AllowNull;
                sbyte nullValue1 = c1AllowsNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                long nullValue2 = c2AllowsNull ? _columns[1].NullValue.longValue : 0;
                int nullValueRes = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (c1AllowsNull && nullValue1 == col1[i] || c2AllowsNull && nullValue2 == col2[i]) res[i] = nullValueRes;
                    else
                        res[i] = (int)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// The same range holds, so the short cast keeps the value.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowsNull = _columns[0].AllowNull;
                bool c2AllowsNull = _columns[1].AllowNull;
                sbyte nullValue1 = c1AllowsNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                long nullValue2 = c2AllowsNull ? _columns[1].NullValue.longValue : 0;
                short nullValueRes = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (c1AllowsNull && nullValue1 == col1[i] || c2AllowsNull && nullValue2 == col2[i]) res[i] = nullValueRes;
                    else
                        res[i] = (short)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// The remainder always lies in [-128, 127], so the sbyte cast keeps the value.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowsNull = _columns[0].AllowNull;
                bool c2AllowsNull = _columns[1].AllowNull;
                sbyte nullValue1 = c1AllowsNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                long nullValue2 = c2AllowsNull ? _columns[1].NullValue.longValue : 0;
                sbyte nullValueRes = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (c1AllowsNull && nullValue1 == col1[i] || c2AllowsNull && nullValue2 == col2[i]) res[i] = nullValueRes;
                    else
                        res[i] = (sbyte)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// Negative remainders wrap in an unchecked context: -3 becomes 253.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowsNull = _columns[0].AllowNull;
                bool c2AllowsNull = _columns[1].AllowNull;
                sbyte nullValue1 = c1AllowsNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                long nullValue2 = c2AllowsNull ? _columns[1].NullValue.longValue : 0;
                byte nullValueRes = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (c1AllowsNull && nullValue1 == col1[i] || c2AllowsNull && nullValue2 == col2[i]) res[i] = nullValueRes;
                    else
                        res[i] = (byte)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// Negative remainders wrap in an unchecked context: -3 becomes 65533.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowsNull = _columns[0].AllowNull;
                bool c2AllowsNull = _columns[1].AllowNull;
                sbyte nullValue1 = c1AllowsNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                long nullValue2 = c2AllowsNull ? _columns[1].NullValue.longValue : 0;
                char nullValueRes = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (c1AllowsNull && nullValue1 == col1[i] || c2AllowsNull && nullValue2 == col2[i]) res[i] = nullValueRes;
                    else
                        res[i] = (char)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// The long remainder is small enough to convert to double exactly.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowsNull = _columns[0].AllowNull;
                bool c2AllowsNull = _columns[1].AllowNull;
                sbyte nullValue1 = c1AllowsNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                long nullValue2 = c2AllowsNull ? _columns[1].NullValue.longValue : 0;
                double nullValueRes = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (c1AllowsNull && nullValue1 == col1[i] || c2AllowsNull && nullValue2 == col2[i]) res[i] = nullValueRes;
                    else
                        res[i] = (col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// The long remainder converts to float implicitly and exactly, because |remainder| &lt;=
        /// 128.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowsNull = _columns[0].AllowNull;
                bool c2AllowsNull = _columns[1].AllowNull;
                sbyte nullValue1 = c1AllowsNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                long nullValue2 = c2AllowsNull ? _columns[1].NullValue.longValue : 0;
                float nullValueRes = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (c1AllowsNull && nullValue1 == col1[i] || c2AllowsNull && nullValue2 == col2[i]) res[i] = nullValueRes;
                    else
                        res[i] = (col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// The long remainder converts to decimal exactly.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowsNull = _columns[0].AllowNull;
                bool c2AllowsNull = _columns[1].AllowNull;
                sbyte nullValue1 = c1AllowsNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                long nullValue2 = c2AllowsNull ? _columns[1].NullValue.longValue : 0;
                decimal nullValueRes = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (c1AllowsNull && nullValue1 == col1[i] || c2AllowsNull && nullValue2 == col2[i]) res[i] = nullValueRes;
                    else
                        res[i] = (decimal)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] % col2[i]);
            }
        }
        /// <summary>
        /// sbyte % int is computed in int, then widened to long without change. A zero divisor
        /// throws DivideByZeroException.
        /// </summary>
        internal override void Op(sbyte[] col1, int[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowsNull = _columns[0].AllowNull;
                bool c2AllowsNull = _columns[1].AllowNull;
                sbyte nullValue1 = c1AllowsNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                int nullValue2 = c2AllowsNull ? _columns[1].NullValue.intValue : 0;
                long nullValueRes = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (c1AllowsNull && nullValue1 == col1[i] || c2AllowsNull && nullValue2 == col2[i]) res[i] = nullValueRes;
                    else
                        res[i] = (col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// The dividend is at least -128, so the int.MinValue % -1 case never arises.
        /// </summary>
        internal override void Op(sbyte[] col1, int[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowsNull = _columns[0].AllowNull;
                bool c2AllowsNull = _columns[1].AllowNull;
                sbyte nullValue1 = c1AllowsNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                int nullValue2 = c2AllowsNull ? _columns[1].NullValue.intValue : 0;
                int nullValueRes = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (c1AllowsNull && nullValue1 == col1[i] || c2AllowsNull && nullValue2 == col2[i]) res[i] = nullValueRes;
                    else
                        res[i] = (col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// The remainder lies in [-128, 127], so the short cast keeps the value.
        /// </summary>
        internal override void Op(sbyte[] col1, int[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowsNull = _columns[0].AllowNull;
                bool c2AllowsNull = _columns[1].AllowNull;
                sbyte nullValue1 = c1AllowsNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                int nullValue2 = c2AllowsNull ? _columns[1].NullValue.intValue : 0;
                short nullValueRes = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (c1AllowsNull && nullValue1 == col1[i] || c2AllowsNull && nullValue2 == col2[i]) res[i] = nullValueRes;
                    else
                        res[i] = (short)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// The remainder lies in [-128, 127], so the sbyte cast keeps the value.
        /// </summary>
        internal override void Op(sbyte[] col1, int[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowsNull = _columns[0].AllowNull;
                bool c2AllowsNull = _columns[1].AllowNull;
                sbyte nullValue1 = c1AllowsNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                int nullValue2 = c2AllowsNull ? _columns[1].NullValue.intValue : 0;
                sbyte nullValueRes = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (c1AllowsNull && nullValue1 == col1[i] || c2AllowsNull && nullValue2 == col2[i]) res[i] = nullValueRes;
                    else
                        res[i] = (sbyte)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// Negative remainders wrap in an unchecked context: -1 becomes 255.
        /// </summary>
        internal override void Op(sbyte[] col1, int[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowsNull = _columns[0].AllowNull;
                bool c2AllowsNull = _columns[1].AllowNull;
                sbyte nullValue1 = c1AllowsNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                int nullValue2 = c2AllowsNull ? _columns[1].NullValue.intValue : 0;
                byte nullValueRes = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (c1AllowsNull && nullValue1 == col1[i] || c2AllowsNull && nullValue2 == col2[i]) res[i] = nullValueRes;
                    else
                        res[i] = (byte)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// Negative remainders wrap in an unchecked context: -1 becomes 65535.
        /// </summary>
        internal override void Op(sbyte[] col1, int[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowsNull = _columns[0].AllowNull;
                bool c2AllowsNull = _columns[1].AllowNull;
                sbyte nullValue1 = c1AllowsNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                int nullValue2 = c2AllowsNull ? _columns[1].NullValue.intValue : 0;
                char nullValueRes = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (c1AllowsNull && nullValue1 == col1[i] || c2AllowsNull && nullValue2 == col2[i]) res[i] = nullValueRes;
                    else
                        res[i] = (char)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// The int remainder converts to double exactly.
        /// </summary>
        internal override void Op(sbyte[] col1, int[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowsNull = _columns[0].AllowNull;
                bool c2AllowsNull = _columns[1].AllowNull;
                sbyte nullValue1 = c1AllowsNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                int nullValue2 = c2AllowsNull ? _columns[1].NullValue.intValue : 0;
                double nullValueRes = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (c1AllowsNull && nullValue1 == col1[i] || c2AllowsNull && nullValue2 == col2[i]) res[i] = nullValueRes;
                    else
                        res[i] = (col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// The int remainder converts to float exactly, because |remainder| &lt;= 128.
        /// </summary>
        internal override void Op(sbyte[] col1, int[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowsNull = _columns[0].AllowNull;
                bool c2AllowsNull = _columns[1].AllowNull;
                sbyte nullValue1 = c1AllowsNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                int nullValue2 = c2AllowsNull ? _columns[1].NullValue.intValue : 0;
                float nullValueRes = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (c1AllowsNull && nullValue1 == col1[i] || c2AllowsNull && nullValue2 == col2[i]) res[i] = nullValueRes;
                    else
                        res[i] = (col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// The int remainder converts to decimal exactly. Integer % still throws on a zero divisor.
        /// </summary>
        internal override void Op(sbyte[] col1, int[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool c1AllowsNull = _columns[0].AllowNull;
                bool c2AllowsNull = _columns[1].AllowNull;
                sbyte nullValue1 = c1AllowsNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                int nullValue2 = c2AllowsNull ? _columns[1].NullValue.intValue : 0;
                decimal nullValueRes = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (c1AllowsNull && nullValue1 == col1[i] || c2AllowsNull && nullValue2 == col2[i]) res[i] = nullValueRes;
                    else
                        res[i] = (decimal)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] % col2[i]);
            }
        }

        #endregion
    }
}
