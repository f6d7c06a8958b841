/*
 * Performs element-wise division of two column buffers into a result buffer, with one Op overload
 * for each combination of dividend, divisor and result element type: a short dividend over char,
 * double, float or decimal divisors, and an sbyte dividend over long or int divisors. Each
 * overload walks indexes 0 to count - 1 and stores col1[i] / col2[i] converted to the result
 * element type. The C# promotion rules of each operand pair decide whether the quotient is
 * computed as an integer, float, double or decimal before that conversion. When the inherited
 * _allowNull flag is set, the overload first reads the typed null markers of the two operand
 * columns (_columns[0] and _columns[1]) and of _resultColumn. It then stores the result marker for
 * any row where a nullable operand equals its marker, instead of dividing. Rows are independent
 * and written in index order, so an exception thrown by one row leaves earlier rows written and
 * later rows untouched.
 */
using C1.DataEngine;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
    [DoNotObfuscateType]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class DivBinary : BinaryOperation
    {
	
        #region Functions
        #region Divide
        /// <summary>
        /// Both the short and the char operand are promoted to int, so the division is integer
        /// division truncated toward zero, and only the int quotient is converted to decimal: 7 /
        /// (char)2 stores 3m, not 3.5m. A divisor of (char)0 that is not skipped as null throws
        /// DivideByZeroException.
        /// </summary>
        internal override void Op(short[] col1, char[] col2, decimal[] res, int count)
        {
            // _allowNull selects between a marker-checking loop and a plain loop. When it is
            // false, no operand is compared against a marker and every row from 0 to count - 1 is
            // divided.
            if (_allowNull)
            {
                // Each operand column's AllowNull decides whether that operand is tested at all.
                // When it is false, the marker variable keeps the zero placeholder, and that
                // placeholder is never compared, because the && in the row test stops before
                // reading it.
                bool firstAllowNull = _columns[0].AllowNull;
                bool secondAllowNull = _columns[1].AllowNull;
                short firstNull = firstAllowNull ? _columns[0].NullValue.shortValue : (short)0;
                char secondNull = secondAllowNull ? _columns[1].NullValue.charValue : (char)0;
                // The result marker is read once from the decimal field of the result column's
                // NullValue, and the same value is written to every row that has a null operand.
                decimal resultNull = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; ++i)
                {
                    // A row takes the result marker when either nullable operand equals its marker
                    // exactly, and the division is skipped for that row. A divisor marker of zero
                    // therefore turns zero-divisor rows into null rows instead of exceptions.
                    if ((firstAllowNull && firstNull == col1[i]) || (secondAllowNull && secondNull == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // The int quotient is implicitly widened to decimal, so -7 / (char)2
                        // stores -3m, because int division truncates toward zero.
                        res[i] = col1[i] / col2[i];
                    }
                }
            }
            else
            {
                // Without null handling, every index below count is divided. col1, col2 and res
                // must each hold at least count elements or an IndexOutOfRangeException is thrown,
                // and a count of zero or less writes nothing.
                for (int i = 0; i < count; ++i)
                {
                    res[i] = col1[i] / col2[i];
                }
            }
        }
        /// <summary>
        /// The short operand is converted to double and divided in floating point, and the cast
        /// then truncates toward zero: 7 / 2.0 stores 3 and -7 / 2.0 stores -3. A 0.0 divisor does
        /// not throw; it yields infinity, or NaN for 0 / 0.0. Casting those, or a quotient beyond
        /// the long range, gives an unspecified long when overflow checking is off.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool firstAllowNull = _columns[0].AllowNull;
                bool secondAllowNull = _columns[1].AllowNull;
                short firstNull = firstAllowNull ? _columns[0].NullValue.shortValue : (short)0;
                // The double marker is compared with ==, so only an exactly equal divisor counts
                // as null. 0.0 and -0.0 compare equal, and a NaN marker would match no row,
                // because NaN is unequal to itself.
                double secondNull = secondAllowNull ? _columns[1].NullValue.doubleValue : 0;
                long resultNull = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; ++i)
                {
                    if ((firstAllowNull && firstNull == col1[i]) || (secondAllowNull && secondNull == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // Truncation happens after the floating-point division, not before: 5 /
                        // 2.5 = 2.0 stores 2, whereas truncating the divisor first would have
                        // given 5 / 2.
                        res[i] = (long)(col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    res[i] = (long)(col1[i] / col2[i]);
                }
            }
        }
        /// <summary>
        /// The division runs in double exactly as in the long overload, and the result is truncated
        /// to int: 100 / 3.0 is about 33.33 and stores 33. 30000 / 0.00001 = 3,000,000,000 exceeds
        /// the int range, so its stored value is unspecified when overflow checking is off.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool firstAllowNull = _columns[0].AllowNull;
                bool secondAllowNull = _columns[1].AllowNull;
                short firstNull = firstAllowNull ? _columns[0].NullValue.shortValue : (short)0;
                double secondNull = secondAllowNull ? _columns[1].NullValue.doubleValue : 0;
                int resultNull = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; ++i)
                {
                    if ((firstAllowNull && firstNull == col1[i]) || (secondAllowNull && secondNull == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        res[i] = (int)(col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    res[i] = (int)(col1[i] / col2[i]);
                }
            }
        }
        /// <summary>
        /// After truncation toward zero, the quotient must fit short's -32768..32767 for the cast
        /// to be defined. 1000 / 0.01 = 100000 does not fit and is unspecified when overflow
        /// checking is off, while 1000 / 4.0 = 250 stores 250.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool firstAllowNull = _columns[0].AllowNull;
                bool secondAllowNull = _columns[1].AllowNull;
                short firstNull = firstAllowNull ? _columns[0].NullValue.shortValue : (short)0;
                double secondNull = secondAllowNull ? _columns[1].NullValue.doubleValue : 0;
                short resultNull = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; ++i)
                {
                    // A row whose short dividend equals its marker is skipped whatever the divisor
                    // holds, so a null dividend over a 0.0 divisor produces the result marker, not
                    // an infinite quotient.
                    if ((firstAllowNull && firstNull == col1[i]) || (secondAllowNull && secondNull == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        res[i] = (short)(col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    res[i] = (short)(col1[i] / col2[i]);
                }
            }
        }
        /// <summary>
        /// The truncated quotient must lie in -128..127. 100 / 0.5 = 200 lies outside it and is
        /// unspecified when overflow checking is off, while 100 / 2.5 = 40 stores 40.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool firstAllowNull = _columns[0].AllowNull;
                bool secondAllowNull = _columns[1].AllowNull;
                short firstNull = firstAllowNull ? _columns[0].NullValue.shortValue : (short)0;
                double secondNull = secondAllowNull ? _columns[1].NullValue.doubleValue : 0;
                sbyte resultNull = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; ++i)
                {
                    if ((firstAllowNull && firstNull == col1[i]) || (secondAllowNull && secondNull == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        res[i] = (sbyte)(col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    res[i] = (sbyte)(col1[i] / col2[i]);
                }
            }
        }
        /// <summary>
        /// The quotient is truncated before the byte conversion. -1 / 4.0 = -0.25 becomes 0 and
        /// stores 0, but -6 / 4.0 = -1.5 becomes -1, which is outside byte's 0..255 range and is
        /// unspecified when overflow checking is off.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool firstAllowNull = _columns[0].AllowNull;
                bool secondAllowNull = _columns[1].AllowNull;
                short firstNull = firstAllowNull ? _columns[0].NullValue.shortValue : (short)0;
                double secondNull = secondAllowNull ? _columns[1].NullValue.doubleValue : 0;
                byte resultNull = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; ++i)
                {
                    if ((firstAllowNull && firstNull == col1[i]) || (secondAllowNull && secondNull == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        res[i] = (byte)(col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    res[i] = (byte)(col1[i] / col2[i]);
                }
            }
        }
        /// <summary>
        /// The quotient is truncated and stored as a UTF-16 code unit, so it must lie in 0..65535.
        /// 130 / 2.0 stores code unit 65, while negative quotients have no defined char value when
        /// overflow checking is off.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool firstAllowNull = _columns[0].AllowNull;
                bool secondAllowNull = _columns[1].AllowNull;
                short firstNull = firstAllowNull ? _columns[0].NullValue.shortValue : (short)0;
                double secondNull = secondAllowNull ? _columns[1].NullValue.doubleValue : 0;
                char resultNull = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; ++i)
                {
                    if ((firstAllowNull && firstNull == col1[i]) || (secondAllowNull && secondNull == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        res[i] = (char)(col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    res[i] = (char)(col1[i] / col2[i]);
                }
            }
        }
        /// <summary>
        /// Division is done entirely in double, so fractions survive: 7 / 2.0 stores 3.5. 1 / 0.0
        /// stores positive infinity and 0 / 0.0 stores NaN, and neither throws.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool firstAllowNull = _columns[0].AllowNull;
                bool secondAllowNull = _columns[1].AllowNull;
                short firstNull = firstAllowNull ? _columns[0].NullValue.shortValue : (short)0;
                double secondNull = secondAllowNull ? _columns[1].NullValue.doubleValue : 0;
                double resultNull = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; ++i)
                {
                    if ((firstAllowNull && firstNull == col1[i]) || (secondAllowNull && secondNull == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        res[i] = col1[i] / col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    res[i] = col1[i] / col2[i];
                }
            }
        }
        /// <summary>
        /// The quotient is computed in double and then rounded to the nearest float, so 1 / 3.0
        /// stores 0.33333334f. A quotient beyond float's range becomes infinity rather than
        /// throwing.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool firstAllowNull = _columns[0].AllowNull;
                bool secondAllowNull = _columns[1].AllowNull;
                short firstNull = firstAllowNull ? _columns[0].NullValue.shortValue : (short)0;
                double secondNull = secondAllowNull ? _columns[1].NullValue.doubleValue : 0;
                float resultNull = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; ++i)
                {
                    if ((firstAllowNull && firstNull == col1[i]) || (secondAllowNull && secondNull == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        res[i] = (float)(col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    res[i] = (float)(col1[i] / col2[i]);
                }
            }
        }
        /// <summary>
        /// The double quotient is converted to decimal, and that conversion throws
        /// OverflowException for NaN, infinity or a magnitude beyond decimal's range in any
        /// context. A 0.0 divisor that is not skipped as null therefore throws here, although the
        /// double-result overload stores infinity. 7 / 2.0 stores 3.5m.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool firstAllowNull = _columns[0].AllowNull;
                bool secondAllowNull = _columns[1].AllowNull;
                short firstNull = firstAllowNull ? _columns[0].NullValue.shortValue : (short)0;
                double secondNull = secondAllowNull ? _columns[1].NullValue.doubleValue : 0;
                decimal resultNull = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; ++i)
                {
                    // The marker test runs before the decimal conversion, so when the divisor
                    // marker is 0.0, rows with a 0.0 or -0.0 divisor take the result marker and do
                    // not reach the throwing conversion.
                    if ((firstAllowNull && firstNull == col1[i]) || (secondAllowNull && secondNull == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        res[i] = (decimal)(col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    res[i] = (decimal)(col1[i] / col2[i]);
                }
            }
        }
        /// <summary>
        /// The short operand is converted to float, so the division itself runs as a float
        /// operation before the truncating cast: 7 / 2f stores 3 and -7 / 2f stores -3. 1 / 0f
        /// gives infinity, whose long conversion is unspecified when overflow checking is off.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool firstAllowNull = _columns[0].AllowNull;
                bool secondAllowNull = _columns[1].AllowNull;
                short firstNull = firstAllowNull ? _columns[0].NullValue.shortValue : (short)0;
                float secondNull = secondAllowNull ? _columns[1].NullValue.floatValue : 0;
                long resultNull = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; ++i)
                {
                    if ((firstAllowNull && firstNull == col1[i]) || (secondAllowNull && secondNull == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        res[i] = (long)(col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    res[i] = (long)(col1[i] / col2[i]);
                }
            }
        }
        /// <summary>
        /// The float quotient is truncated to int: 32767 / 0.5f = 65534 stores 65534 and 10 / 4f =
        /// 2.5 stores 2. A 0f divisor yields infinity or NaN, which has no defined int value when
        /// overflow checking is off.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool firstAllowNull = _columns[0].AllowNull;
                bool secondAllowNull = _columns[1].AllowNull;
                short firstNull = firstAllowNull ? _columns[0].NullValue.shortValue : (short)0;
                float secondNull = secondAllowNull ? _columns[1].NullValue.floatValue : 0;
                int resultNull = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; ++i)
                {
                    if ((firstAllowNull && firstNull == col1[i]) || (secondAllowNull && secondNull == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        res[i] = (int)(col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    res[i] = (int)(col1[i] / col2[i]);
                }
            }
        }
        /// <summary>
        /// The truncated float quotient must fit -32768..32767. 32767 / 0.5f = 65534 does not fit
        /// and is unspecified when overflow checking is off, whereas 32767 / 2f = 16383.5 stores
        /// 16383.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool firstAllowNull = _columns[0].AllowNull;
                bool secondAllowNull = _columns[1].AllowNull;
                short firstNull = firstAllowNull ? _columns[0].NullValue.shortValue : (short)0;
                float secondNull = secondAllowNull ? _columns[1].NullValue.floatValue : 0;
                short resultNull = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; ++i)
                {
                    if ((firstAllowNull && firstNull == col1[i]) || (secondAllowNull && secondNull == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        res[i] = (short)(col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    res[i] = (short)(col1[i] / col2[i]);
                }
            }
        }
        /// <summary>
        /// Truncated quotients must fit -128..127. -200 / 1.5f, about -133.3, does not fit, while
        /// -100 / 1.5f, about -66.7, stores -66, because truncation goes toward zero.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool firstAllowNull = _columns[0].AllowNull;
                bool secondAllowNull = _columns[1].AllowNull;
                short firstNull = firstAllowNull ? _columns[0].NullValue.shortValue : (short)0;
                float secondNull = secondAllowNull ? _columns[1].NullValue.floatValue : 0;
                sbyte resultNull = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; ++i)
                {
                    if ((firstAllowNull && firstNull == col1[i]) || (secondAllowNull && secondNull == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        res[i] = (sbyte)(col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    res[i] = (sbyte)(col1[i] / col2[i]);
                }
            }
        }
        /// <summary>
        /// Truncation comes first, so -5 / 10f = -0.5 stores 0. -50 / 10f = -5 is below byte's
        /// range and is unspecified when overflow checking is off, and 255 / 1f stores 255.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool firstAllowNull = _columns[0].AllowNull;
                bool secondAllowNull = _columns[1].AllowNull;
                short firstNull = firstAllowNull ? _columns[0].NullValue.shortValue : (short)0;
                float secondNull = secondAllowNull ? _columns[1].NullValue.floatValue : 0;
                byte resultNull = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; ++i)
                {
                    if ((firstAllowNull && firstNull == col1[i]) || (secondAllowNull && secondNull == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        res[i] = (byte)(col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    res[i] = (byte)(col1[i] / col2[i]);
                }
            }
        }
        /// <summary>
        /// The float quotient is truncated toward zero before it becomes a code unit, so both 65 /
        /// 1f and 131 / 2f = 65.5 store code unit 65.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool firstAllowNull = _columns[0].AllowNull;
                bool secondAllowNull = _columns[1].AllowNull;
                short firstNull = firstAllowNull ? _columns[0].NullValue.shortValue : (short)0;
                float secondNull = secondAllowNull ? _columns[1].NullValue.floatValue : 0;
                char resultNull = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; ++i)
                {
                    if ((firstAllowNull && firstNull == col1[i]) || (secondAllowNull && secondNull == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        res[i] = (char)(col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    res[i] = (char)(col1[i] / col2[i]);
                }
            }
        }
        /// <summary>
        /// The division is a float operation and only its quotient is widened, so the stored double
        /// carries float precision: 1 / 3f stores 0.3333333432674408, not 0.3333333333333333. 1 /
        /// 0f stores positive infinity.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool firstAllowNull = _columns[0].AllowNull;
                bool secondAllowNull = _columns[1].AllowNull;
                short firstNull = firstAllowNull ? _columns[0].NullValue.shortValue : (short)0;
                float secondNull = secondAllowNull ? _columns[1].NullValue.floatValue : 0;
                double resultNull = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; ++i)
                {
                    if ((firstAllowNull && firstNull == col1[i]) || (secondAllowNull && secondNull == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        res[i] = (double)(col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    res[i] = (double)(col1[i] / col2[i]);
                }
            }
        }
        /// <summary>
        /// Plain float division: 7 / 2f stores 3.5f, and a 0f divisor yields infinity or NaN rather
        /// than an exception.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool firstAllowNull = _columns[0].AllowNull;
                bool secondAllowNull = _columns[1].AllowNull;
                short firstNull = firstAllowNull ? _columns[0].NullValue.shortValue : (short)0;
                float secondNull = secondAllowNull ? _columns[1].NullValue.floatValue : 0;
                float resultNull = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; ++i)
                {
                    if ((firstAllowNull && firstNull == col1[i]) || (secondAllowNull && secondNull == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        res[i] = (float)(col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    res[i] = (float)(col1[i] / col2[i]);
                }
            }
        }
        /// <summary>
        /// The float quotient is converted to decimal, and that conversion throws OverflowException
        /// for NaN, infinity or a value beyond decimal's range, so a 0f divisor that is not skipped
        /// as null throws. The decimal carries only the precision of the float quotient, not that
        /// of a decimal division.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool firstAllowNull = _columns[0].AllowNull;
                bool secondAllowNull = _columns[1].AllowNull;
                short firstNull = firstAllowNull ? _columns[0].NullValue.shortValue : (short)0;
                float secondNull = secondAllowNull ? _columns[1].NullValue.floatValue : 0;
                decimal resultNull = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; ++i)
                {
                    if ((firstAllowNull && firstNull == col1[i]) || (secondAllowNull && secondNull == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        res[i] = (decimal)(col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    res[i] = (decimal)(col1[i] / col2[i]);
                }
            }
        }
        /// <summary>
        /// The short/decimal long-result overload divides in decimal and truncates the quotient, and
        /// the decimal-result overload divides in decimal. The other short/decimal overloads truncate
        /// each divisor to short and divide as integers.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, long[] res, int count)
        {
            // The divisor marker test uses decimal equality, which compares values and ignores
            // trailing zeros, so a divisor of 2.0m matches a marker of 2m.
            if (_allowNull)
            {
                bool firstAllowNull = _columns[0].AllowNull;
                bool secondAllowNull = _columns[1].AllowNull;
                short firstNull = firstAllowNull ? _columns[0].NullValue.shortValue : (short)0;
                decimal secondNull = secondAllowNull ? _columns[1].NullValue.decimalValue : 0;
                long resultNull = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; ++i)
                {
                    if ((firstAllowNull && firstNull == col1[i]) || (secondAllowNull && secondNull == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // Division is done in decimal and the quotient is truncated toward zero:
                        // 7 / 2.9m stores 2, and 1 / 0.5m stores 2. A zero divisor that is not
                        // the null marker throws DivideByZeroException. A quotient outside the
                        // long range throws OverflowException, because decimal-to-integer
                        // conversions check their range in any context.
                        res[i] = (long)(col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                // Without null handling, no row can be skipped, so a single zero divisor among the
                // first count rows throws partway through the buffer.
                for (int i = 0; i < count; ++i)
                {
                    res[i] = (long)(col1[i] / col2[i]);
                }
            }
        }
        /// <summary>
        /// Truncating the divisor before dividing changes more than the fraction. 7 / 2.9m becomes
        /// 7 / 2 = 3, and 1 / 0.5m becomes 1 / 0, which throws DivideByZeroException even though
        /// the decimal divisor is non-zero. A divisor outside -32768..32767, such as 40000m, throws
        /// OverflowException in the short conversion.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool firstAllowNull = _columns[0].AllowNull;
                bool secondAllowNull = _columns[1].AllowNull;
                short firstNull = firstAllowNull ? _columns[0].NullValue.shortValue : (short)0;
                decimal secondNull = secondAllowNull ? _columns[1].NullValue.decimalValue : 0;
                int resultNull = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; ++i)
                {
                    if ((firstAllowNull && firstNull == col1[i]) || (secondAllowNull && secondNull == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // Both shorts are promoted to int and divided with truncation toward zero:
                        // -7 / (short)2.5m is -7 / 2 and stores -3.
                        res[i] = col1[i] / (short)col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    res[i] = col1[i] / (short)col2[i];
                }
            }
        }
        /// <summary>
        /// The int quotient of two shorts lies in -32768..32768, and only -32768 / -1 produces
        /// 32768. The short cast turns that value into -32768 when overflow checking is off, and
        /// every other quotient is stored unchanged.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool firstAllowNull = _columns[0].AllowNull;
                bool secondAllowNull = _columns[1].AllowNull;
                short firstNull = firstAllowNull ? _columns[0].NullValue.shortValue : (short)0;
                decimal secondNull = secondAllowNull ? _columns[1].NullValue.decimalValue : 0;
                short resultNull = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; ++i)
                {
                    if ((firstAllowNull && firstNull == col1[i]) || (secondAllowNull && secondNull == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // The marker test above compares the original decimal, not the truncated
                        // short, so a divisor of 2.5m is not null under a marker of 2m, yet it
                        // divides as 2.
                        res[i] = (short)(col1[i] / (short)col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    res[i] = (short)(col1[i] / (short)col2[i]);
                }
            }
        }
        /// <summary>
        /// When overflow checking is off, the int quotient is narrowed to sbyte by keeping its low
        /// eight bits: 300 / 1m stores 44 and 200 / 1m stores -56. Quotients in -128..127 are
        /// stored unchanged.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool firstAllowNull = _columns[0].AllowNull;
                bool secondAllowNull = _columns[1].AllowNull;
                short firstNull = firstAllowNull ? _columns[0].NullValue.shortValue : (short)0;
                decimal secondNull = secondAllowNull ? _columns[1].NullValue.decimalValue : 0;
                sbyte resultNull = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; ++i)
                {
                    if ((firstAllowNull && firstNull == col1[i]) || (secondAllowNull && secondNull == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        res[i] = (sbyte)(col1[i] / (short)col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    res[i] = (sbyte)(col1[i] / (short)col2[i]);
                }
            }
        }
        /// <summary>
        /// Narrowing keeps the low eight bits when overflow checking is off, so -1 / 1m stores 255
        /// and 256 / 1m stores 0, while 7 / 2.5m, which is 7 / 2, stores 3.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool firstAllowNull = _columns[0].AllowNull;
                bool secondAllowNull = _columns[1].AllowNull;
                short firstNull = firstAllowNull ? _columns[0].NullValue.shortValue : (short)0;
                decimal secondNull = secondAllowNull ? _columns[1].NullValue.decimalValue : 0;
                byte resultNull = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; ++i)
                {
                    if ((firstAllowNull && firstNull == col1[i]) || (secondAllowNull && secondNull == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        res[i] = (byte)(col1[i] / (short)col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    res[i] = (byte)(col1[i] / (short)col2[i]);
                }
            }
        }
        /// <summary>
        /// When overflow checking is off, the int quotient is taken as a 16-bit code unit: 65 / 1m
        /// stores code unit 65 and -1 / 1m stores 65535.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool firstAllowNull = _columns[0].AllowNull;
                bool secondAllowNull = _columns[1].AllowNull;
                short firstNull = firstAllowNull ? _columns[0].NullValue.shortValue : (short)0;
                decimal secondNull = secondAllowNull ? _columns[1].NullValue.decimalValue : 0;
                char resultNull = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; ++i)
                {
                    if ((firstAllowNull && firstNull == col1[i]) || (secondAllowNull && secondNull == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        res[i] = (char)(col1[i] / (short)col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    res[i] = (char)(col1[i] / (short)col2[i]);
                }
            }
        }
        /// <summary>
        /// Although the result is double, this is integer division on the truncated divisor, and
        /// only the int quotient is widened. 7 / 2.9m stores 3.0, not about 2.41, and 1 / 0.5m
        /// throws DivideByZeroException instead of giving 2.0.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool firstAllowNull = _columns[0].AllowNull;
                bool secondAllowNull = _columns[1].AllowNull;
                short firstNull = firstAllowNull ? _columns[0].NullValue.shortValue : (short)0;
                decimal secondNull = secondAllowNull ? _columns[1].NullValue.decimalValue : 0;
                double resultNull = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; ++i)
                {
                    if ((firstAllowNull && firstNull == col1[i]) || (secondAllowNull && secondNull == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // The int quotient converts to double exactly, so no rounding is added
                        // beyond the truncation already done by the integer division.
                        res[i] = col1[i] / (short)col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    res[i] = col1[i] / (short)col2[i];
                }
            }
        }
        /// <summary>
        /// The int quotient of the short dividend and the truncated divisor is converted to float,
        /// so 7 / 2m stores 3f rather than 3.5f. Every possible quotient is at most 32768 in
        /// magnitude and is exactly representable as float.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool firstAllowNull = _columns[0].AllowNull;
                bool secondAllowNull = _columns[1].AllowNull;
                short firstNull = firstAllowNull ? _columns[0].NullValue.shortValue : (short)0;
                decimal secondNull = secondAllowNull ? _columns[1].NullValue.decimalValue : 0;
                float resultNull = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; ++i)
                {
                    if ((firstAllowNull && firstNull == col1[i]) || (secondAllowNull && secondNull == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        res[i] = col1[i] / (short)col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    res[i] = col1[i] / (short)col2[i];
                }
            }
        }
        /// <summary>
        /// Unlike the other result types of this operand pair, the divisor is not truncated, so 1 /
        /// 0.5m stores 2m and 1 / 3m stores the quotient rounded to decimal precision. Only an
        /// exact zero divisor throws DivideByZeroException, so 0.0001m is accepted.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool firstAllowNull = _columns[0].AllowNull;
                bool secondAllowNull = _columns[1].AllowNull;
                short firstNull = firstAllowNull ? _columns[0].NullValue.shortValue : (short)0;
                decimal secondNull = secondAllowNull ? _columns[1].NullValue.decimalValue : 0;
                decimal resultNull = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; ++i)
                {
                    if ((firstAllowNull && firstNull == col1[i]) || (secondAllowNull && secondNull == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // Division is done in decimal, so 7 / 2m stores 3.5m.
                        res[i] = (decimal)(col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    res[i] = (decimal)(col1[i] / col2[i]);
                }
            }
        }
        /// <summary>
        /// The sbyte dividend is widened to long and divided as integers truncated toward zero: -7
        /// / 2 and 7 / -2 both store -3. A zero divisor that is not skipped as null throws
        /// DivideByZeroException. Because the dividend is at most 128 in magnitude, the quotient
        /// stays within -128..128.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool firstAllowNull = _columns[0].AllowNull;
                bool secondAllowNull = _columns[1].AllowNull;
                sbyte firstNull = firstAllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                long secondNull = secondAllowNull ? _columns[1].NullValue.longValue : 0;
                long resultNull = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; ++i)
                {
                    if ((firstAllowNull && firstNull == col1[i]) || (secondAllowNull && secondNull == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // The sbyte is widened to long, so -128 / -1 stores 128 without overflow,
                        // and the quotient is already a long, so no conversion follows.
                        res[i] = col1[i] / col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    res[i] = col1[i] / col2[i];
                }
            }
        }
        /// <summary>
        /// The long quotient lies in -128..128 because the dividend is an sbyte, so the int cast
        /// leaves it unchanged: -128 / 3 stores -42.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool firstAllowNull = _columns[0].AllowNull;
                bool secondAllowNull = _columns[1].AllowNull;
                sbyte firstNull = firstAllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                long secondNull = secondAllowNull ? _columns[1].NullValue.longValue : 0;
                int resultNull = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; ++i)
                {
                    if ((firstAllowNull && firstNull == col1[i]) || (secondAllowNull && secondNull == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        res[i] = (int)(col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    res[i] = (int)(col1[i] / col2[i]);
                }
            }
        }
        /// <summary>
        /// The -128..128 quotient always fits short, so the cast keeps the value: 100 / -7 stores
        /// -14.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool firstAllowNull = _columns[0].AllowNull;
                bool secondAllowNull = _columns[1].AllowNull;
                sbyte firstNull = firstAllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                long secondNull = secondAllowNull ? _columns[1].NullValue.longValue : 0;
                short resultNull = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; ++i)
                {
                    if ((firstAllowNull && firstNull == col1[i]) || (secondAllowNull && secondNull == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        res[i] = (short)(col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    res[i] = (short)(col1[i] / col2[i]);
                }
            }
        }
        /// <summary>
        /// Only -128 / -1 produces a quotient outside sbyte's range. Its value 128 becomes -128
        /// under the narrowing cast when overflow checking is off, and every other quotient, such
        /// as 127 / 2 = 63, is stored unchanged.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool firstAllowNull = _columns[0].AllowNull;
                bool secondAllowNull = _columns[1].AllowNull;
                sbyte firstNull = firstAllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                long secondNull = secondAllowNull ? _columns[1].NullValue.longValue : 0;
                sbyte resultNull = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; ++i)
                {
                    if ((firstAllowNull && firstNull == col1[i]) || (secondAllowNull && secondNull == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        res[i] = (sbyte)(col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    res[i] = (sbyte)(col1[i] / col2[i]);
                }
            }
        }
        /// <summary>
        /// Negative quotients wrap into 0..255 when overflow checking is off: -7 / 2 = -3 stores
        /// 253. -1 / 2 is 0 after truncation and stores 0, and -128 / -1 = 128 fits and stores 128.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool firstAllowNull = _columns[0].AllowNull;
                bool secondAllowNull = _columns[1].AllowNull;
                sbyte firstNull = firstAllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                long secondNull = secondAllowNull ? _columns[1].NullValue.longValue : 0;
                byte resultNull = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; ++i)
                {
                    if ((firstAllowNull && firstNull == col1[i]) || (secondAllowNull && secondNull == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // The marker test above compares the sbyte dividend and long divisor in
                        // their own types, so the wrapping here never affects which rows count as
                        // null.
                        res[i] = (byte)(col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    res[i] = (byte)(col1[i] / col2[i]);
                }
            }
        }
        /// <summary>
        /// Negative quotients wrap into the 16-bit code unit range when overflow checking is off,
        /// so -3 stores 65533, while 120 / 2 stores code unit 60.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool firstAllowNull = _columns[0].AllowNull;
                bool secondAllowNull = _columns[1].AllowNull;
                sbyte firstNull = firstAllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                long secondNull = secondAllowNull ? _columns[1].NullValue.longValue : 0;
                char resultNull = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; ++i)
                {
                    if ((firstAllowNull && firstNull == col1[i]) || (secondAllowNull && secondNull == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        res[i] = (char)(col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    res[i] = (char)(col1[i] / col2[i]);
                }
            }
        }
        /// <summary>
        /// This is integer division on long operands, and only the truncated quotient is converted:
        /// 7 / 2 stores 3.0, not 3.5. A zero divisor throws DivideByZeroException rather than
        /// producing infinity.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool firstAllowNull = _columns[0].AllowNull;
                bool secondAllowNull = _columns[1].AllowNull;
                sbyte firstNull = firstAllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                long secondNull = secondAllowNull ? _columns[1].NullValue.longValue : 0;
                double resultNull = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; ++i)
                {
                    if ((firstAllowNull && firstNull == col1[i]) || (secondAllowNull && secondNull == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        res[i] = col1[i] / col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    res[i] = col1[i] / col2[i];
                }
            }
        }
        /// <summary>
        /// The integer quotient is converted to float, so 1 / 2 stores 0f and -9 / 4 stores -2f.
        /// Every quotient is a small integer and converts exactly.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool firstAllowNull = _columns[0].AllowNull;
                bool secondAllowNull = _columns[1].AllowNull;
                sbyte firstNull = firstAllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                long secondNull = secondAllowNull ? _columns[1].NullValue.longValue : 0;
                float resultNull = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; ++i)
                {
                    if ((firstAllowNull && firstNull == col1[i]) || (secondAllowNull && secondNull == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        res[i] = col1[i] / col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    res[i] = col1[i] / col2[i];
                }
            }
        }
        /// <summary>
        /// The cast converts the already truncated long quotient, so 7 / 2 stores 3m; the decimal
        /// result adds no fractional digits.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool firstAllowNull = _columns[0].AllowNull;
                bool secondAllowNull = _columns[1].AllowNull;
                sbyte firstNull = firstAllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                long secondNull = secondAllowNull ? _columns[1].NullValue.longValue : 0;
                decimal resultNull = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; ++i)
                {
                    if ((firstAllowNull && firstNull == col1[i]) || (secondAllowNull && secondNull == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        res[i] = (decimal)(col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    res[i] = (decimal)(col1[i] / col2[i]);
                }
            }
        }
        /// <summary>
        /// The sbyte is promoted to int, and the int quotient is widened to long, so 7 / 2 stores
        /// 3. A zero divisor throws DivideByZeroException unless that row is skipped as null.
        /// </summary>
        internal override void Op(sbyte[] col1, int[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool firstAllowNull = _columns[0].AllowNull;
                bool secondAllowNull = _columns[1].AllowNull;
                sbyte firstNull = firstAllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                int secondNull = secondAllowNull ? _columns[1].NullValue.intValue : 0;
                long resultNull = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; ++i)
                {
                    if ((firstAllowNull && firstNull == col1[i]) || (secondAllowNull && secondNull == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        res[i] = col1[i] / col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    res[i] = col1[i] / col2[i];
                }
            }
        }
        /// <summary>
        /// Integer division truncates toward zero: -9 / 4 and 9 / -4 both store -2. The quotient is
        /// at most 128 in magnitude, so no int overflow is possible, even for -128 / -1.
        /// </summary>
        internal override void Op(sbyte[] col1, int[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool firstAllowNull = _columns[0].AllowNull;
                bool secondAllowNull = _columns[1].AllowNull;
                sbyte firstNull = firstAllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                int secondNull = secondAllowNull ? _columns[1].NullValue.intValue : 0;
                int resultNull = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; ++i)
                {
                    if ((firstAllowNull && firstNull == col1[i]) || (secondAllowNull && secondNull == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        res[i] = col1[i] / col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    res[i] = col1[i] / col2[i];
                }
            }
        }
        /// <summary>
        /// The int quotient lies in -128..128 and always fits short, so 50 / 7 stores 7 and -128 /
        /// -1 stores 128.
        /// </summary>
        internal override void Op(sbyte[] col1, int[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool firstAllowNull = _columns[0].AllowNull;
                bool secondAllowNull = _columns[1].AllowNull;
                sbyte firstNull = firstAllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                int secondNull = secondAllowNull ? _columns[1].NullValue.intValue : 0;
                short resultNull = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; ++i)
                {
                    if ((firstAllowNull && firstNull == col1[i]) || (secondAllowNull && secondNull == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        res[i] = (short)(col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    res[i] = (short)(col1[i] / col2[i]);
                }
            }
        }
        /// <summary>
        /// Only -128 / -1 yields 128, which the sbyte cast stores as -128 when overflow checking is
        /// off. Other quotients fit unchanged: -127 / 2 stores -63.
        /// </summary>
        internal override void Op(sbyte[] col1, int[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool firstAllowNull = _columns[0].AllowNull;
                bool secondAllowNull = _columns[1].AllowNull;
                sbyte firstNull = firstAllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                int secondNull = secondAllowNull ? _columns[1].NullValue.intValue : 0;
                sbyte resultNull = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; ++i)
                {
                    if ((firstAllowNull && firstNull == col1[i]) || (secondAllowNull && secondNull == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        res[i] = (sbyte)(col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    res[i] = (sbyte)(col1[i] / col2[i]);
                }
            }
        }
        /// <summary>
        /// The byte cast wraps negative quotients when overflow checking is off, so -10 / 3 = -3
        /// stores 253 and -128 / 1 stores 128. Non-negative quotients, at most 128, are stored
        /// unchanged.
        /// </summary>
        internal override void Op(sbyte[] col1, int[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool firstAllowNull = _columns[0].AllowNull;
                bool secondAllowNull = _columns[1].AllowNull;
                sbyte firstNull = firstAllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                int secondNull = secondAllowNull ? _columns[1].NullValue.intValue : 0;
                byte resultNull = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; ++i)
                {
                    if ((firstAllowNull && firstNull == col1[i]) || (secondAllowNull && secondNull == col2[i]))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // Truncation toward zero happens in the int division before the byte cast,
                        // so -2 / 3 is 0 and stores 0 rather than a wrapped value.
                        res[i] = (byte)(col1[i] / col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    res[i] = (byte)(col1[i] / col2[i]);
                }
            }
        }
        #endregion
        #endregion
    }
}
