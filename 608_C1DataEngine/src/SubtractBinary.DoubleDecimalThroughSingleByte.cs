namespace C1.DataEngine
{
    using SmartAssembly.Attributes;

    /// <summary>
    /// Subtract operation.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
    [DoNotObfuscateType]
#endif
    internal partial class SubtractBinary : BinaryOperation
    {
        /// <summary>
        /// Each overload writes res[i] = col1[i] - col2[i] for i from 0 to count - 1, cast to the
        /// result array's type. count must not exceed any array's length, or indexing throws
        /// IndexOutOfRangeException. A count of zero or less writes nothing. decimal and double
        /// have no implicit conversion between them, so col2 is converted to double and the
        /// subtraction runs in double. The cast to sbyte truncates toward zero: 5.9 - 1.2m gives
        /// 4.7 and stores 4. A difference outside -128..127 stores an unspecified value, or throws
        /// OverflowException in a checked context.
        /// </summary>
        internal override void Op(double[] col1, decimal[] col2, sbyte[] res, int count)
        {
            // When _allowNull is false, no row is tested for a marker, so a marker value held in
            // either column is subtracted as an ordinary number.
            if (_allowNull)
            {
                // The per-column flags and markers are read once before the loop, so the loop does
                // not see changes made to them while it runs.
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                // The 0 for a column without nulls is only a placeholder. The && below
                // short-circuits before it is compared, so a real 0 in that column is never
                // treated as null.
                double nullvalue1 = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
                decimal nullvalue2 = col2AllowNull ? _columns[1].NullValue.decimalValue : 0;
                // The result marker is read whenever _allowNull is true, even if neither input
                // column allows nulls.
                sbyte resultNull = _resultColumn.NullValue.sbyteValue;
                // _cancelled is tested before every row. On cancellation the loop stops, and rows
                // from that index on keep whatever res held before, so the result can be partly
                // filled.
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // Markers are compared against the raw inputs before any conversion. A decimal
                    // marker is therefore matched exactly, not after rounding to double. Decimal
                    // equality ignores scale, so 1.0m and 1.00m both match a marker of 1m. A
                    // double marker matches only an equal value, and 0.0 equals -0.0.
                    if ((col1AllowNull && nullvalue1 == col1[i]) || (col2AllowNull && nullvalue2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (sbyte)(col1[i] - (double)col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] - (double)col2[i]);
        }

        /// <summary>
        /// The byte cast truncates toward zero, so 3.5 - 1m stores 2 and -0.5 stores 0. A
        /// difference that truncates to -1 or below, or to 256 or above, falls outside 0..255 and
        /// stores an unspecified value.
        /// </summary>
        internal override void Op(double[] col1, decimal[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                double nullvalue1 = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
                decimal nullvalue2 = col2AllowNull ? _columns[1].NullValue.decimalValue : 0;
                byte resultNull = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && nullvalue1 == col1[i]) || (col2AllowNull && nullvalue2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (byte)(col1[i] - (double)col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] - (double)col2[i]);
        }

        /// <summary>
        /// The difference is truncated toward zero into a UTF-16 code unit in 0..65535. For
        /// example, 70.9 - 5m stores 65, which is 'A'.
        /// </summary>
        internal override void Op(double[] col1, decimal[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                double nullvalue1 = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
                decimal nullvalue2 = col2AllowNull ? _columns[1].NullValue.decimalValue : 0;
                char resultNull = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && nullvalue1 == col1[i]) || (col2AllowNull && nullvalue2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (char)(col1[i] - (double)col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] - (double)col2[i]);
        }

        /// <summary>
        /// The outer (double) cast has no effect. Precision is limited by col2's conversion to
        /// double: 12345678901234567890.5m becomes 1.2345678901234567E+19, losing the fraction and
        /// the last digits.
        /// </summary>
        internal override void Op(double[] col1, decimal[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                double nullvalue1 = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
                decimal nullvalue2 = col2AllowNull ? _columns[1].NullValue.decimalValue : 0;
                double resultNull = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && nullvalue1 == col1[i]) || (col2AllowNull && nullvalue2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (double)(col1[i] - (double)col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (double)(col1[i] - (double)col2[i]);
        }

        /// <summary>
        /// The difference is computed in double and then narrowed to float, which has about 7
        /// significant digits. For example, 16777217.0 - 0m stores 16777216. Differences beyond
        /// float's range become infinity.
        /// </summary>
        internal override void Op(double[] col1, decimal[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                double nullvalue1 = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
                decimal nullvalue2 = col2AllowNull ? _columns[1].NullValue.decimalValue : 0;
                float resultNull = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && nullvalue1 == col1[i]) || (col2AllowNull && nullvalue2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (float)(col1[i] - (double)col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] - (double)col2[i]);
        }

        /// <summary>
        /// The result passes through double, so it carries double precision rather than decimal's
        /// 28-29 digits. (decimal) throws OverflowException for NaN, infinity, or a magnitude above
        /// about 7.9e28; earlier rows stay written and later rows are untouched.
        /// </summary>
        internal override void Op(double[] col1, decimal[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                double nullvalue1 = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
                decimal nullvalue2 = col2AllowNull ? _columns[1].NullValue.decimalValue : 0;
                decimal resultNull = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && nullvalue1 == col1[i]) || (col2AllowNull && nullvalue2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (decimal)(col1[i] - (double)col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] - (double)col2[i]);
        }

        /// <summary>
        /// C# promotes the long operand to float, so the subtraction runs in float. Longs above
        /// 2^24 in magnitude lose digits: 16777217 becomes 16777216, so 0f - 16777217 stores
        /// -16777216. The cast to long truncates toward zero.
        /// </summary>
        internal override void Op(float[] col1, long[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                float nullvalue1 = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                long nullvalue2 = col2AllowNull ? _columns[1].NullValue.longValue : 0;
                long resultNull = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The col2 marker is compared as a long before promotion, so only the exact
                    // marker value counts as null. The subtraction itself could not tell 16777217
                    // from 16777216.
                    if ((col1AllowNull && nullvalue1 == col1[i]) || (col2AllowNull && nullvalue2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (long)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] - col2[i]);
        }

        /// <summary>
        /// The cast to int truncates toward zero: 2.7f - 1 stores 1, and 1f - 2.7 would store -1. A
        /// difference outside the int range stores an unspecified value.
        /// </summary>
        internal override void Op(float[] col1, long[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                float nullvalue1 = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                long nullvalue2 = col2AllowNull ? _columns[1].NullValue.longValue : 0;
                int resultNull = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && nullvalue1 == col1[i]) || (col2AllowNull && nullvalue2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (int)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] - col2[i]);
        }

        /// <summary>
        /// The difference is truncated toward zero into -32768..32767. For example, 40000f - 1
        /// falls outside that range and stores an unspecified value.
        /// </summary>
        internal override void Op(float[] col1, long[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                float nullvalue1 = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                long nullvalue2 = col2AllowNull ? _columns[1].NullValue.longValue : 0;
                short resultNull = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && nullvalue1 == col1[i]) || (col2AllowNull && nullvalue2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (short)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] - col2[i]);
        }

        /// <summary>
        /// The difference is truncated toward zero into -128..127. For example, 100.5f - (-20)
        /// gives 120.5 and stores 120.
        /// </summary>
        internal override void Op(float[] col1, long[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                float nullvalue1 = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                long nullvalue2 = col2AllowNull ? _columns[1].NullValue.longValue : 0;
                sbyte resultNull = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && nullvalue1 == col1[i]) || (col2AllowNull && nullvalue2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] - col2[i]);
        }

        /// <summary>
        /// The difference is truncated toward zero into 0..255. For example, 10.25f - 3 stores 7,
        /// while 1f - 5 falls outside the range.
        /// </summary>
        internal override void Op(float[] col1, long[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                float nullvalue1 = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                long nullvalue2 = col2AllowNull ? _columns[1].NullValue.longValue : 0;
                byte resultNull = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && nullvalue1 == col1[i]) || (col2AllowNull && nullvalue2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (byte)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] - col2[i]);
        }

        /// <summary>
        /// The difference is truncated toward zero into a UTF-16 code unit. For example, 66.5f - 1
        /// stores 65, which is 'A'. Negative differences below -0.99 fall outside the range.
        /// </summary>
        internal override void Op(float[] col1, long[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                float nullvalue1 = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                long nullvalue2 = col2AllowNull ? _columns[1].NullValue.longValue : 0;
                char resultNull = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && nullvalue1 == col1[i]) || (col2AllowNull && nullvalue2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (char)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] - col2[i]);
        }

        /// <summary>
        /// The subtraction is done in float and only the result widens to double, so float error
        /// shows. For example, 0.1f - 0 stores about 0.100000001490116, not 0.1.
        /// </summary>
        internal override void Op(float[] col1, long[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                float nullvalue1 = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                long nullvalue2 = col2AllowNull ? _columns[1].NullValue.longValue : 0;
                double resultNull = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && nullvalue1 == col1[i]) || (col2AllowNull && nullvalue2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] - col2[i];
        }

        /// <summary>
        /// The (float) cast narrows any extra precision the runtime used for the float subtraction
        /// back to float.
        /// </summary>
        internal override void Op(float[] col1, long[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                float nullvalue1 = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                long nullvalue2 = col2AllowNull ? _columns[1].NullValue.longValue : 0;
                float resultNull = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && nullvalue1 == col1[i]) || (col2AllowNull && nullvalue2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (float)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] - col2[i]);
        }

        /// <summary>
        /// The float difference widens to decimal. Float reaches about 3.4e38 but decimal only
        /// about 7.9e28, so 1e30f - 0 throws OverflowException, as do NaN and infinity.
        /// </summary>
        internal override void Op(float[] col1, long[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                float nullvalue1 = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                long nullvalue2 = col2AllowNull ? _columns[1].NullValue.longValue : 0;
                decimal resultNull = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && nullvalue1 == col1[i]) || (col2AllowNull && nullvalue2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] - col2[i]);
        }

        /// <summary>
        /// The int operand is promoted to float, which is exact only up to 2^24 in magnitude. For
        /// example, 16777217 becomes 16777216 before the subtraction. The cast to long truncates
        /// toward zero.
        /// </summary>
        internal override void Op(float[] col1, int[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                float nullvalue1 = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                int nullvalue2 = col2AllowNull ? _columns[1].NullValue.intValue : 0;
                long resultNull = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && nullvalue1 == col1[i]) || (col2AllowNull && nullvalue2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (long)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] - col2[i]);
        }

        /// <summary>
        /// Near the int bounds the float result can leave the int range. For example, 0f -
        /// (-2147483647) rounds to 2147483648f, which is out of range, so the stored value is
        /// unspecified.
        /// </summary>
        internal override void Op(float[] col1, int[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                float nullvalue1 = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                int nullvalue2 = col2AllowNull ? _columns[1].NullValue.intValue : 0;
                int resultNull = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && nullvalue1 == col1[i]) || (col2AllowNull && nullvalue2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (int)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] - col2[i]);
        }

        /// <summary>
        /// The difference is truncated toward zero into -32768..32767. For example, -0.5f - 3 gives
        /// -3.5 and stores -3.
        /// </summary>
        internal override void Op(float[] col1, int[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                float nullvalue1 = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                int nullvalue2 = col2AllowNull ? _columns[1].NullValue.intValue : 0;
                short resultNull = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && nullvalue1 == col1[i]) || (col2AllowNull && nullvalue2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (short)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] - col2[i]);
        }

        /// <summary>
        /// The difference is truncated toward zero into -128..127. For example, 127.9f - 0 stores
        /// 127, while 128f - 0 is out of range.
        /// </summary>
        internal override void Op(float[] col1, int[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                float nullvalue1 = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                int nullvalue2 = col2AllowNull ? _columns[1].NullValue.intValue : 0;
                sbyte resultNull = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && nullvalue1 == col1[i]) || (col2AllowNull && nullvalue2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] - col2[i]);
        }

        /// <summary>
        /// The difference is truncated toward zero into 0..255. For example, 255.9f - 0 stores 255,
        /// while 256f - 0 is out of range.
        /// </summary>
        internal override void Op(float[] col1, int[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                float nullvalue1 = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                int nullvalue2 = col2AllowNull ? _columns[1].NullValue.intValue : 0;
                byte resultNull = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && nullvalue1 == col1[i]) || (col2AllowNull && nullvalue2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (byte)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] - col2[i]);
        }

        /// <summary>
        /// The difference is truncated toward zero into 0..65535. For example, 48.7f - 0 stores 48,
        /// which is '0'.
        /// </summary>
        internal override void Op(float[] col1, int[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                float nullvalue1 = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                int nullvalue2 = col2AllowNull ? _columns[1].NullValue.intValue : 0;
                char resultNull = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && nullvalue1 == col1[i]) || (col2AllowNull && nullvalue2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (char)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] - col2[i]);
        }

        /// <summary>
        /// The difference is computed in float and widened, so 1.1f - 1 stores about 0.100000024
        /// rather than 0.1.
        /// </summary>
        internal override void Op(float[] col1, int[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                float nullvalue1 = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                int nullvalue2 = col2AllowNull ? _columns[1].NullValue.intValue : 0;
                double resultNull = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && nullvalue1 == col1[i]) || (col2AllowNull && nullvalue2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] - col2[i];
        }

        /// <summary>
        /// The float result needs no rounding beyond float's own, except for ints above 2^24 that
        /// are rounded on promotion.
        /// </summary>
        internal override void Op(float[] col1, int[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                float nullvalue1 = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                int nullvalue2 = col2AllowNull ? _columns[1].NullValue.intValue : 0;
                float resultNull = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && nullvalue1 == col1[i]) || (col2AllowNull && nullvalue2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (float)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] - col2[i]);
        }

        /// <summary>
        /// The float difference widens to decimal. Magnitudes above about 7.9e28, NaN and infinity
        /// throw OverflowException.
        /// </summary>
        internal override void Op(float[] col1, int[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                float nullvalue1 = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                int nullvalue2 = col2AllowNull ? _columns[1].NullValue.intValue : 0;
                decimal resultNull = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && nullvalue1 == col1[i]) || (col2AllowNull && nullvalue2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] - col2[i]);
        }

        /// <summary>
        /// A short converts to float exactly, so precision limits here come only from col1. For
        /// example, 1.5f - 2 stores -0 as a long after truncation toward zero, which is 0.
        /// </summary>
        internal override void Op(float[] col1, short[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                float nullvalue1 = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                short nullvalue2 = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
                long resultNull = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && nullvalue1 == col1[i]) || (col2AllowNull && nullvalue2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (long)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] - col2[i]);
        }

        /// <summary>
        /// The difference is truncated toward zero: 32767.9f - (-1) gives 32768.9 and stores 32768.
        /// Only col1 values beyond int range can go out of range.
        /// </summary>
        internal override void Op(float[] col1, short[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                float nullvalue1 = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                short nullvalue2 = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
                int resultNull = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && nullvalue1 == col1[i]) || (col2AllowNull && nullvalue2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (int)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] - col2[i]);
        }

        /// <summary>
        /// The short result can overflow even though col2 is a short. For example, 32767f - (-1)
        /// gives 32768, which is outside -32768..32767, so the stored value is unspecified.
        /// </summary>
        internal override void Op(float[] col1, short[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                float nullvalue1 = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                short nullvalue2 = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
                short resultNull = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && nullvalue1 == col1[i]) || (col2AllowNull && nullvalue2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (short)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] - col2[i]);
        }

        /// <summary>
        /// The difference is truncated toward zero into -128..127. For example, 0f - 200 is out of
        /// range.
        /// </summary>
        internal override void Op(float[] col1, short[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                float nullvalue1 = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                short nullvalue2 = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
                sbyte resultNull = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && nullvalue1 == col1[i]) || (col2AllowNull && nullvalue2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] - col2[i]);
        }

        /// <summary>
        /// The difference is truncated toward zero into 0..255. For example, 300f - 45 stores 255.
        /// </summary>
        internal override void Op(float[] col1, short[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                float nullvalue1 = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                short nullvalue2 = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
                byte resultNull = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && nullvalue1 == col1[i]) || (col2AllowNull && nullvalue2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (byte)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] - col2[i]);
        }

        /// <summary>
        /// The difference is truncated toward zero into 0..65535. For example, 97.2f - 0 stores 97,
        /// which is 'a'.
        /// </summary>
        internal override void Op(float[] col1, short[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                float nullvalue1 = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                short nullvalue2 = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
                char resultNull = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && nullvalue1 == col1[i]) || (col2AllowNull && nullvalue2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (char)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] - col2[i]);
        }

        /// <summary>
        /// The subtraction runs in float and only the result widens. For example, 0.3f - 0 stores
        /// about 0.300000011920929.
        /// </summary>
        internal override void Op(float[] col1, short[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                float nullvalue1 = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                short nullvalue2 = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
                double resultNull = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && nullvalue1 == col1[i]) || (col2AllowNull && nullvalue2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] - col2[i];
        }

        /// <summary>
        /// The (float) cast narrows any extra runtime precision back to float.
        /// </summary>
        internal override void Op(float[] col1, short[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                float nullvalue1 = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                short nullvalue2 = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
                float resultNull = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && nullvalue1 == col1[i]) || (col2AllowNull && nullvalue2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (float)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] - col2[i]);
        }

        /// <summary>
        /// Float values above decimal's range, NaN and infinity throw OverflowException in the
        /// conversion.
        /// </summary>
        internal override void Op(float[] col1, short[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                float nullvalue1 = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                short nullvalue2 = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
                decimal resultNull = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && nullvalue1 == col1[i]) || (col2AllowNull && nullvalue2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] - col2[i]);
        }

        /// <summary>
        /// An sbyte converts to float exactly. The cast to long truncates toward zero, so 9.99f -
        /// (-1) stores 10.
        /// </summary>
        internal override void Op(float[] col1, sbyte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                float nullvalue1 = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                sbyte nullvalue2 = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                long resultNull = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && nullvalue1 == col1[i]) || (col2AllowNull && nullvalue2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (long)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] - col2[i]);
        }

        /// <summary>
        /// The difference is truncated toward zero. For example, -7.5f - 1 gives -8.5 and stores
        /// -8.
        /// </summary>
        internal override void Op(float[] col1, sbyte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                float nullvalue1 = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                sbyte nullvalue2 = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                int resultNull = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && nullvalue1 == col1[i]) || (col2AllowNull && nullvalue2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (int)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] - col2[i]);
        }

        /// <summary>
        /// The difference is truncated toward zero into -32768..32767. For example, 32800f - 127
        /// stores 32673.
        /// </summary>
        internal override void Op(float[] col1, sbyte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                float nullvalue1 = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                sbyte nullvalue2 = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                short resultNull = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && nullvalue1 == col1[i]) || (col2AllowNull && nullvalue2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (short)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] - col2[i]);
        }

        /// <summary>
        /// sbyte input does not keep the sbyte result in range. For example, 0f - (-128) gives 128,
        /// which is out of range, so the stored value is unspecified.
        /// </summary>
        internal override void Op(float[] col1, sbyte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                float nullvalue1 = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                sbyte nullvalue2 = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                sbyte resultNull = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && nullvalue1 == col1[i]) || (col2AllowNull && nullvalue2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] - col2[i]);
        }

        /// <summary>
        /// The difference is truncated toward zero into 0..255. For example, 0f - 5 gives -5, which
        /// is out of range.
        /// </summary>
        internal override void Op(float[] col1, sbyte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                float nullvalue1 = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                sbyte nullvalue2 = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                byte resultNull = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && nullvalue1 == col1[i]) || (col2AllowNull && nullvalue2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (byte)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] - col2[i]);
        }

        /// <summary>
        /// The difference is truncated toward zero into 0..65535. For example, 90.5f - (-10) stores
        /// 100, which is 'd'.
        /// </summary>
        internal override void Op(float[] col1, sbyte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                float nullvalue1 = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                sbyte nullvalue2 = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                char resultNull = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && nullvalue1 == col1[i]) || (col2AllowNull && nullvalue2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (char)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] - col2[i]);
        }

        /// <summary>
        /// The subtraction runs in float and widens afterwards. For example, 0.2f - 0 stores about
        /// 0.200000002980232.
        /// </summary>
        internal override void Op(float[] col1, sbyte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                float nullvalue1 = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                sbyte nullvalue2 = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                double resultNull = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && nullvalue1 == col1[i]) || (col2AllowNull && nullvalue2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] - col2[i];
        }

        /// <summary>
        /// The (float) cast narrows any extra runtime precision back to float.
        /// </summary>
        internal override void Op(float[] col1, sbyte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                float nullvalue1 = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                sbyte nullvalue2 = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                float resultNull = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && nullvalue1 == col1[i]) || (col2AllowNull && nullvalue2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (float)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] - col2[i]);
        }

        /// <summary>
        /// Float values beyond decimal's range, NaN and infinity throw OverflowException.
        /// </summary>
        internal override void Op(float[] col1, sbyte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                float nullvalue1 = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                sbyte nullvalue2 = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                decimal resultNull = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && nullvalue1 == col1[i]) || (col2AllowNull && nullvalue2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] - col2[i]);
        }

        /// <summary>
        /// A byte converts to float exactly. The cast to long truncates toward zero, so 300.9f - 45
        /// stores 255 and -0.9f - 0 stores 0.
        /// </summary>
        internal override void Op(float[] col1, byte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                float nullvalue1 = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                byte nullvalue2 = col2AllowNull ? _columns[1].NullValue.byteValue : (byte)0;
                long resultNull = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && nullvalue1 == col1[i]) || (col2AllowNull && nullvalue2 == col2[i]))
                        res[i] = resultNull;
                    else
                        res[i] = (long)(col1[i] - col2[i]);
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] - col2[i]);
        }
    }
}
