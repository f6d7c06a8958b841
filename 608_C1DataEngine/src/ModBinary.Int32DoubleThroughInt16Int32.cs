using SmartAssembly.Attributes;

namespace C1.DataEngine
{
    /// <summary>
    /// Operators are selected by column types through overloads: col1 is the left operand, col2 the
    /// right, and res receives col1 % col2 converted to the result column's type.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
    [DoNotObfuscateType()]
#endif
    partial class ModBinary : BinaryOperation
    {
        /// <summary>
        /// int % double is computed in double, so a zero divisor gives NaN and the decimal cast
        /// then throws OverflowException. The same happens for infinite or huge remainders, so
        /// nonfinite results cannot be stored in decimal.
        /// </summary>
        internal override void Op(int[] col1, double[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                // These values are read once per call, not per row, so the loop only compares
                // locals. Changes to the columns' null settings during the call are not seen.
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                // A column that does not allow nulls gets a placeholder of zero. The allowNull
                // flag guards every comparison, so a real zero is never mistaken for null.
                int intNull1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
                double doubleNull2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0;
                decimal decimalNullResult = _resultColumn.NullValue.decimalValue;
                // Cancellation is checked before each row. Once _cancelled is set, the rows from
                // that index up to count keep whatever res held before, so callers must not treat
                // a cancelled result as complete.
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The null test runs before the division, so a null marker row never reaches
                    // the % and cannot throw or produce NaN. This holds even when a marker is
                    // zero, so a zero marker in col2 shields that row from division by zero.
                    if ((allowNull1 && intNull1 == col1[i]) || (allowNull2 && doubleNull2 == col2[i]))
                        res[i] = decimalNullResult;
                    else
                        res[i] = (decimal)(col1[i] % col2[i]);
                }
            }
            else
            {
                // Without null handling every row is divided, including rows that hold a marker
                // value. Marker rows then produce ordinary remainders, or an exception if the
                // divisor is zero.
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// int % float promotes col1 to float, so ints above 2^24 lose precision before the
        /// remainder. For example, 16777217 becomes 16777216f, and 16777217 % 10f gives 6 instead
        /// of 7.
        /// </summary>
        internal override void Op(int[] col1, float[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                int intNull1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
                float floatNull2 = allowNull2 ? _columns[1].NullValue.floatValue : 0.0f;
                long longNullResult = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // Comparing a float to the marker uses exact equality. A NaN marker would
                    // never match, because NaN == NaN is false.
                    if ((allowNull1 && intNull1 == col1[i]) || (allowNull2 && floatNull2 == col2[i]))
                        res[i] = longNullResult;
                    else
                        res[i] = (long)(col1[i] % col2[i]);
                }
            }
            else
            {
                // A zero divisor gives NaN. In an unchecked context, casting NaN to long gives an
                // unspecified value, and the same applies to the narrower integer results below.
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// The float remainder keeps the sign of the dividend, so -7 % 2f = -1. The int cast then
        /// truncates any fraction toward zero.
        /// </summary>
        internal override void Op(int[] col1, float[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                int intNull1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
                float floatNull2 = allowNull2 ? _columns[1].NullValue.floatValue : 0.0f;
                int intNullResult = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && intNull1 == col1[i]) || (allowNull2 && floatNull2 == col2[i]))
                        res[i] = intNullResult;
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
        /// Narrowing to short drops high bits in an unchecked context, so a remainder of 40000
        /// wraps to -25536.
        /// </summary>
        internal override void Op(int[] col1, float[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                int intNull1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
                float floatNull2 = allowNull2 ? _columns[1].NullValue.floatValue : 0.0f;
                short shortNullResult = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && intNull1 == col1[i]) || (allowNull2 && floatNull2 == col2[i]))
                        res[i] = shortNullResult;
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
        /// The sbyte cast keeps only the low 8 bits. For example, 200 % 1000f = 200 becomes -56.
        /// </summary>
        internal override void Op(int[] col1, float[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                int intNull1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
                float floatNull2 = allowNull2 ? _columns[1].NullValue.floatValue : 0.0f;
                sbyte sbyteNullResult = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && intNull1 == col1[i]) || (allowNull2 && floatNull2 == col2[i]))
                        res[i] = sbyteNullResult;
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
        /// A negative remainder wraps when cast to byte, so -1 % 5f = -1 becomes 255.
        /// </summary>
        internal override void Op(int[] col1, float[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                int intNull1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
                float floatNull2 = allowNull2 ? _columns[1].NullValue.floatValue : 0.0f;
                byte byteNullResult = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && intNull1 == col1[i]) || (allowNull2 && floatNull2 == col2[i]))
                        res[i] = byteNullResult;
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
        /// The float goes through ushort before char, because C# has no direct float-to-char
        /// conversion path here. A negative remainder maps to a high code unit under unchecked
        /// wrap.
        /// </summary>
        internal override void Op(int[] col1, float[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                int intNull1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
                float floatNull2 = allowNull2 ? _columns[1].NullValue.floatValue : 0.0f;
                char charNullResult = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && intNull1 == col1[i]) || (allowNull2 && floatNull2 == col2[i]))
                        res[i] = charNullResult;
                    else
                        res[i] = (char)(ushort)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(ushort)(col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// The float remainder is widened to double after it is computed, so the float rounding
        /// error is kept. For example, 1 % 0.1f gives about 0.09999999 rather than 0.
        /// </summary>
        internal override void Op(int[] col1, float[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                int intNull1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
                float floatNull2 = allowNull2 ? _columns[1].NullValue.floatValue : 0.0f;
                double doubleNullResult = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && intNull1 == col1[i]) || (allowNull2 && floatNull2 == col2[i]))
                        res[i] = doubleNullResult;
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

        /// <summary>
        /// The result is already float, so the cast only restates the type. A zero divisor stores
        /// NaN rather than throwing.
        /// </summary>
        internal override void Op(int[] col1, float[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                int intNull1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
                float floatNull2 = allowNull2 ? _columns[1].NullValue.floatValue : 0.0f;
                float floatNullResult = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && intNull1 == col1[i]) || (allowNull2 && floatNull2 == col2[i]))
                        res[i] = floatNullResult;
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
        /// As with the double divisor above, a NaN or infinite remainder makes the decimal
        /// conversion throw OverflowException.
        /// </summary>
        internal override void Op(int[] col1, float[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                int intNull1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
                float floatNull2 = allowNull2 ? _columns[1].NullValue.floatValue : 0.0f;
                decimal decimalNullResult = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && intNull1 == col1[i]) || (allowNull2 && floatNull2 == col2[i]))
                        res[i] = decimalNullResult;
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
        /// The int dividend is promoted to decimal and the remainder is computed in decimal, so a
        /// fractional divisor keeps its fraction: 7 % 2.9m = 1.2m, which the cast to long truncates
        /// to 1.
        /// </summary>
        internal override void Op(int[] col1, decimal[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                int intNull1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
                decimal decimalNull2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0.0m;
                long longNullResult = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && intNull1 == col1[i]) || (allowNull2 && decimalNull2 == col2[i]))
                        res[i] = longNullResult;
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
        /// Decimal % by zero throws DivideByZeroException, unlike the float overloads, which yield
        /// NaN.
        /// </summary>
        internal override void Op(int[] col1, decimal[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                int intNull1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
                decimal decimalNull2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0.0m;
                int intNullResult = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && intNull1 == col1[i]) || (allowNull2 && decimalNull2 == col2[i]))
                        res[i] = intNullResult;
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
        /// The decimal remainder is truncated to int and then narrowed, so only its low 16 bits are
        /// kept.
        /// </summary>
        internal override void Op(int[] col1, decimal[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                int intNull1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
                decimal decimalNull2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0.0m;
                short shortNullResult = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && intNull1 == col1[i]) || (allowNull2 && decimalNull2 == col2[i]))
                        res[i] = shortNullResult;
                    else
                        res[i] = (short)(int)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(int)(col1[i] % col2[i]);
            }
        }

        internal override void Op(int[] col1, decimal[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                int intNull1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
                decimal decimalNull2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0.0m;
                sbyte sbyteNullResult = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && intNull1 == col1[i]) || (allowNull2 && decimalNull2 == col2[i]))
                        res[i] = sbyteNullResult;
                    else
                        res[i] = (sbyte)(int)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(int)(col1[i] % col2[i]);
            }
        }

        internal override void Op(int[] col1, decimal[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                int intNull1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
                decimal decimalNull2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0.0m;
                byte byteNullResult = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && intNull1 == col1[i]) || (allowNull2 && decimalNull2 == col2[i]))
                        res[i] = byteNullResult;
                    else
                        res[i] = (byte)(int)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(int)(col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// The decimal remainder is truncated to int and then converted to char. A negative result
        /// wraps to a high code unit in an unchecked context.
        /// </summary>
        internal override void Op(int[] col1, decimal[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                int intNull1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
                decimal decimalNull2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0.0m;
                char charNullResult = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && intNull1 == col1[i]) || (allowNull2 && decimalNull2 == col2[i]))
                        res[i] = charNullResult;
                    else
                        res[i] = (char)(int)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(int)(col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// The remainder is computed in decimal and converted to double, so its fraction is kept.
        /// </summary>
        internal override void Op(int[] col1, decimal[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                int intNull1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
                decimal decimalNull2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0.0m;
                double doubleNullResult = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && intNull1 == col1[i]) || (allowNull2 && decimalNull2 == col2[i]))
                        res[i] = doubleNullResult;
                    else
                        res[i] = (double)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (double)(col1[i] % col2[i]);
            }
        }

        /// <summary>
        /// The remainder is computed in decimal; converting it to float can round it.
        /// </summary>
        internal override void Op(int[] col1, decimal[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                int intNull1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
                decimal decimalNull2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0.0m;
                float floatNullResult = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && intNull1 == col1[i]) || (allowNull2 && decimalNull2 == col2[i]))
                        res[i] = floatNullResult;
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
        /// The int dividend is promoted to decimal and the remainder is computed in decimal, so a
        /// fractional divisor keeps its fraction.
        /// </summary>
        internal override void Op(int[] col1, decimal[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                int intNull1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
                decimal decimalNull2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0.0m;
                decimal decimalNullResult = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && intNull1 == col1[i]) || (allowNull2 && decimalNull2 == col2[i]))
                        res[i] = decimalNullResult;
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

        /// <summary>
        /// The short operand is widened to long, so the % is exact for every short and long pair
        /// except when the divisor is zero.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short shortNull1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                // Comparing a long marker against col2 is exact, so only the marker value itself
                // counts as null.
                long longNull2 = allowNull2 ? _columns[1].NullValue.longValue : 0L;
                long longNullResult = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // A short marker compares with col1 after promotion to int, so only equal
                    // values match.
                    if ((allowNull1 && shortNull1 == col1[i]) || (allowNull2 && longNull2 == col2[i]))
                        res[i] = longNullResult;
                    else
                        res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                // A zero long divisor throws DivideByZeroException here, because no null check
                // runs ahead of the division.
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] % col2[i];
            }
        }

        /// <summary>
        /// The long remainder is cast to int. Its magnitude never exceeds that of the short
        /// dividend, so the cast cannot change the value.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short shortNull1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                long longNull2 = allowNull2 ? _columns[1].NullValue.longValue : 0L;
                int intNullResult = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && shortNull1 == col1[i]) || (allowNull2 && longNull2 == col2[i]))
                        res[i] = intNullResult;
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
        /// The remainder's magnitude is at most |col1|, which fits in short. The narrowing cast
        /// therefore keeps the value.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short shortNull1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                long longNull2 = allowNull2 ? _columns[1].NullValue.longValue : 0L;
                short shortNullResult = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && shortNull1 == col1[i]) || (allowNull2 && longNull2 == col2[i]))
                        res[i] = shortNullResult;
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
        /// Remainders outside -128..127 wrap. For example, 300 % 1000L = 300 becomes 44.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short shortNull1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                long longNull2 = allowNull2 ? _columns[1].NullValue.longValue : 0L;
                sbyte sbyteNullResult = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && shortNull1 == col1[i]) || (allowNull2 && longNull2 == col2[i]))
                        res[i] = sbyteNullResult;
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
        /// A negative short dividend gives a negative remainder, which wraps when cast to byte: -3
        /// % 10L = -3 becomes 253.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short shortNull1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                long longNull2 = allowNull2 ? _columns[1].NullValue.longValue : 0L;
                byte byteNullResult = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && shortNull1 == col1[i]) || (allowNull2 && longNull2 == col2[i]))
                        res[i] = byteNullResult;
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
        /// A negative remainder becomes a high char code unit: -1 becomes U+FFFF.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short shortNull1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                long longNull2 = allowNull2 ? _columns[1].NullValue.longValue : 0L;
                char charNullResult = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && shortNull1 == col1[i]) || (allowNull2 && longNull2 == col2[i]))
                        res[i] = charNullResult;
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
        /// The remainder is computed exactly in long and then widened to double without loss for
        /// values in short range.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short shortNull1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                long longNull2 = allowNull2 ? _columns[1].NullValue.longValue : 0L;
                double doubleNullResult = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && shortNull1 == col1[i]) || (allowNull2 && longNull2 == col2[i]))
                        res[i] = doubleNullResult;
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

        /// <summary>
        /// Remainders fit in short range, so converting to float is exact.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short shortNull1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                long longNull2 = allowNull2 ? _columns[1].NullValue.longValue : 0L;
                float floatNullResult = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && shortNull1 == col1[i]) || (allowNull2 && longNull2 == col2[i]))
                        res[i] = floatNullResult;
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

        internal override void Op(short[] col1, long[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short shortNull1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                long longNull2 = allowNull2 ? _columns[1].NullValue.longValue : 0L;
                decimal decimalNullResult = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && shortNull1 == col1[i]) || (allowNull2 && longNull2 == col2[i]))
                        res[i] = decimalNullResult;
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
        /// short % int is computed in int and then widened to long. A zero divisor throws
        /// DivideByZeroException.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short shortNull1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                int intNull2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
                long longNullResult = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // When col2's marker is zero and allows nulls, rows whose divisor is zero
                    // count as null rather than throwing.
                    if ((allowNull1 && shortNull1 == col1[i]) || (allowNull2 && intNull2 == col2[i]))
                        res[i] = longNullResult;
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

        /// <summary>
        /// Both operands are promoted to int, and the result's magnitude stays within the short
        /// dividend's range.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short shortNull1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                int intNull2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
                int intNullResult = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && shortNull1 == col1[i]) || (allowNull2 && intNull2 == col2[i]))
                        res[i] = intNullResult;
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

        /// <summary>
        /// The cast to short cannot lose data, because the remainder's magnitude is bounded by
        /// |col1|.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short shortNull1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                int intNull2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
                short shortNullResult = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && shortNull1 == col1[i]) || (allowNull2 && intNull2 == col2[i]))
                        res[i] = shortNullResult;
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
        /// The sbyte cast wraps any remainder outside -128..127.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short shortNull1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                int intNull2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
                sbyte sbyteNullResult = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && shortNull1 == col1[i]) || (allowNull2 && intNull2 == col2[i]))
                        res[i] = sbyteNullResult;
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
        /// Negative remainders wrap when cast to byte. For example, -2 becomes 254.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short shortNull1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                int intNull2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
                byte byteNullResult = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && shortNull1 == col1[i]) || (allowNull2 && intNull2 == col2[i]))
                        res[i] = byteNullResult;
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
        /// The char conversion of a negative int remainder wraps modulo 65536.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short shortNull1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                int intNull2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
                char charNullResult = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && shortNull1 == col1[i]) || (allowNull2 && intNull2 == col2[i]))
                        res[i] = charNullResult;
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
        /// The int remainder widens exactly to double.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short shortNull1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                int intNull2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
                double doubleNullResult = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && shortNull1 == col1[i]) || (allowNull2 && intNull2 == col2[i]))
                        res[i] = doubleNullResult;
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

        /// <summary>
        /// The int remainder is bounded by the short range, so the implicit conversion to float is
        /// exact.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short shortNull1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                int intNull2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
                float floatNullResult = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((allowNull1 && shortNull1 == col1[i]) || (allowNull2 && intNull2 == col2[i]))
                        res[i] = floatNullResult;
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
    }
}
