namespace C1.DataEngine
{
    /// <summary>
    /// Overloads of Op that multiply two typed columns row by row into a result array. The three
    /// array element types select the overload. Every overload keeps the same contract: rows 0 to
    /// count - 1 only, the result marker when either input holds its marker, and a stop between
    /// rows on cancellation.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
    [SmartAssembly.Attributes.DoNotObfuscateType]
#endif
	internal partial class MultiplyBinary : BinaryOperation
    {
        /// <summary>
        /// Multiplies a double column by a decimal column into decimal. Both branches share the
        /// same conversion path, so results do not depend on whether null checking is on.
        /// </summary>
        internal override void Op(double[] col1, decimal[] col2, decimal[] res, int count)
        {
            // With _allowNull false the per-row marker comparison is skipped entirely. Any marker
            // values in the inputs are then multiplied as ordinary numbers.
            if (_allowNull)
            {
                // _columns[0] and _columns[1] must describe col1 and col2 in that order. Swapping
                // the arrays without swapping the columns would test each array against the other
                // column's marker.
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;

                // When a column does not allow nulls, its marker is never read and 0 only gives
                // the local a value. The AllowNull guard in the row test keeps a genuine 0 from
                // being taken as null.
                double col1Value = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
                decimal col2Value = col2AllowNull ? _columns[1].NullValue.decimalValue : 0M;
                // The result marker comes from _resultColumn whatever that column's own AllowNull
                // says. It is written unchanged into every row where an input matched its marker.
                decimal resValue = _resultColumn.NullValue.decimalValue;

                // _cancelled is checked before every row, so cancellation stops at a row boundary.
                // Rows from the stopping index to count - 1 keep whatever res already held, so
                // callers cannot treat res as complete after a cancel. A count of 0 writes
                // nothing. Each array must hold at least count elements, or indexing throws
                // IndexOutOfRangeException.
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The marker test uses ==. With a NaN float marker no row can match, since NaN
                    // compares unequal to everything, itself included. Once col1 matches,
                    // short-circuit evaluation skips the col2 test. A match on either side alone
                    // gives the row the result marker.
                    if ((col1AllowNull && col1Value == col1[i]) || (col2AllowNull && col2Value == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        // The decimal operand is narrowed to double before multiplying, so the
                        // arithmetic runs at double precision. The cast back to decimal keeps at
                        // most 15 significant digits: 0.1 * 3.0M gives the double
                        // 0.30000000000000004, which converts to 0.3M. A NaN, infinite or
                        // out-of-range product makes the cast throw OverflowException. That ends
                        // the loop with the remaining rows unwritten.
                        res[i] = (decimal)(col1[i] * (double)col2[i]);
                    }
                }
            }
            else
            {
                // The same double-precision product as the null-aware branch. Here a marker value
                // is multiplied like any other number, and a NaN or infinite product still throws
                // on the cast to decimal.
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (decimal)(col1[i] * (double)col2[i]);
                }
            }
        }
        /// <summary>
        /// The float-by-long overloads all multiply in float and then convert to the result type.
        /// The long operand loses exactness above 2^24 in magnitude no matter which result type is
        /// chosen.
        /// </summary>
        internal override void Op(float[] col1, long[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;

                float col1Value = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                long col2Value = col2AllowNull ? _columns[1].NullValue.longValue : 0;
                long resValue = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Value == col1[i]) || (col2AllowNull && col2Value == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        // A float times a long is evaluated in float, so the long is rounded to a
                        // 24-bit mantissa before multiplying: 1.0f * 16777217 yields 16777216. The
                        // cast to long then truncates toward zero, so 2.5f * 3 = 7.5 becomes 7 and
                        // -7.5 becomes -7. A product outside the long range is not clamped here.
                        res[i] = (long)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // Same float product and truncation as the null-aware branch, applied to every
                    // row including rows that hold a marker value.
                    res[i] = (long)(col1[i] * col2[i]);
                }
            }
        }
        internal override void Op(float[] col1, long[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;

                float col1Value = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                long col2Value = col2AllowNull ? _columns[1].NullValue.longValue : 0;
                int resValue = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Value == col1[i]) || (col2AllowNull && col2Value == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        // Truncated toward zero into int, so 1.9f * 2 = 3.8 stores 3. A product
                        // beyond the int range is not clamped here.
                        res[i] = (int)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (int)(col1[i] * col2[i]);
                }
            }
        }
        internal override void Op(float[] col1, long[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;

                float col1Value = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                long col2Value = col2AllowNull ? _columns[1].NullValue.longValue : 0;
                short resValue = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Value == col1[i]) || (col2AllowNull && col2Value == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        // Truncated toward zero into short. Products past the short range are not
                        // clamped, so callers must keep operands small enough.
                        res[i] = (short)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (short)(col1[i] * col2[i]);
                }
            }
        }
        internal override void Op(float[] col1, long[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;

                float col1Value = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                long col2Value = col2AllowNull ? _columns[1].NullValue.longValue : 0;
                sbyte resValue = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Value == col1[i]) || (col2AllowNull && col2Value == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        // The sbyte range is -128 to 127, so even modest operands overflow it:
                        // 1.5f * 100 = 150 does not fit. No clamping is done here.
                        res[i] = (sbyte)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
        }
        internal override void Op(float[] col1, long[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;

                float col1Value = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                long col2Value = col2AllowNull ? _columns[1].NullValue.longValue : 0;
                byte resValue = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Value == col1[i]) || (col2AllowNull && col2Value == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        // Truncated toward zero into an unsigned byte. A negative product, which
                        // occurs whenever exactly one operand is negative, is not rejected or
                        // clamped.
                        res[i] = (byte)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (byte)(col1[i] * col2[i]);
                }
            }
        }
        internal override void Op(float[] col1, long[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;

                float col1Value = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                long col2Value = col2AllowNull ? _columns[1].NullValue.longValue : 0;
                char resValue = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Value == col1[i]) || (col2AllowNull && col2Value == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        // The truncated product is stored as a UTF-16 code unit, so 32.5f * 2 = 65
                        // stores 'A'. Negative products are not range-checked before this
                        // conversion.
                        res[i] = (char)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (char)(col1[i] * col2[i]);
                }
            }
        }
        internal override void Op(float[] col1, long[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;

                float col1Value = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                long col2Value = col2AllowNull ? _columns[1].NullValue.longValue : 0;
                double resValue = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Value == col1[i]) || (col2AllowNull && col2Value == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        // The product is computed in float and only then widened to double, so the
                        // stored value carries float precision. 0.1f * 3 stores
                        // 0.30000001192092896, not 0.3.
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The float product is widened to double after rounding, so a large long
                    // operand has already lost its low bits: 1.0f * 16777217 stores 16777216.0.
                    res[i] = col1[i] * col2[i];
                }
            }
        }
        internal override void Op(float[] col1, long[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;

                float col1Value = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                long col2Value = col2AllowNull ? _columns[1].NullValue.longValue : 0;
                float resValue = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Value == col1[i]) || (col2AllowNull && col2Value == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        res[i] = (float)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (float)(col1[i] * col2[i]);
                }
            }
        }
        internal override void Op(float[] col1, long[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;

                float col1Value = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                long col2Value = col2AllowNull ? _columns[1].NullValue.longValue : 0;
                decimal resValue = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Value == col1[i]) || (col2AllowNull && col2Value == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        // The float product is converted to decimal, which keeps at most seven
                        // significant digits. 0.1f * 3 becomes 0.3M, and 1.0f * 123456789 (held as
                        // float 123456792) becomes 123456800M. A NaN or infinite product throws
                        // OverflowException.
                        res[i] = (decimal)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (decimal)(col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// The float-by-int overloads behave like the float-by-long ones. An int above 2^24 in
        /// magnitude is rounded when promoted to float: 16777217 becomes 16777216.
        /// </summary>
        internal override void Op(float[] col1, int[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;

                float col1Value = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                int col2Value = col2AllowNull ? _columns[1].NullValue.intValue : 0;
                long resValue = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Value == col1[i]) || (col2AllowNull && col2Value == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        // Float product truncated into long. The long result type cannot recover
                        // precision the float multiplication has already dropped.
                        res[i] = (long)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (long)(col1[i] * col2[i]);
                }
            }
        }
        internal override void Op(float[] col1, int[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;

                float col1Value = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                int col2Value = col2AllowNull ? _columns[1].NullValue.intValue : 0;
                int resValue = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Value == col1[i]) || (col2AllowNull && col2Value == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        // Truncated toward zero into int after float rounding. An int operand near
                        // its range limit may not round-trip: 1.0f * 2147483647 rounds to
                        // 2147483648 in float, which lies outside int.
                        res[i] = (int)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (int)(col1[i] * col2[i]);
                }
            }
        }
        internal override void Op(float[] col1, int[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;

                float col1Value = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                int col2Value = col2AllowNull ? _columns[1].NullValue.intValue : 0;
                short resValue = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Value == col1[i]) || (col2AllowNull && col2Value == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        res[i] = (short)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (short)(col1[i] * col2[i]);
                }
            }
        }
        internal override void Op(float[] col1, int[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;

                float col1Value = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                int col2Value = col2AllowNull ? _columns[1].NullValue.intValue : 0;
                sbyte resValue = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Value == col1[i]) || (col2AllowNull && col2Value == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        res[i] = (sbyte)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
        }
        internal override void Op(float[] col1, int[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;

                float col1Value = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                int col2Value = col2AllowNull ? _columns[1].NullValue.intValue : 0;
                byte resValue = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Value == col1[i]) || (col2AllowNull && col2Value == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        res[i] = (byte)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (byte)(col1[i] * col2[i]);
                }
            }
        }
        internal override void Op(float[] col1, int[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;

                float col1Value = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                int col2Value = col2AllowNull ? _columns[1].NullValue.intValue : 0;
                char resValue = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Value == col1[i]) || (col2AllowNull && col2Value == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        res[i] = (char)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (char)(col1[i] * col2[i]);
                }
            }
        }
        internal override void Op(float[] col1, int[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;

                float col1Value = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                int col2Value = col2AllowNull ? _columns[1].NullValue.intValue : 0;
                double resValue = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Value == col1[i]) || (col2AllowNull && col2Value == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        // As with the long operand, the product is rounded to float before
                        // widening, so 0.1f * 3 stores 0.30000001192092896.
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] * col2[i];
                }
            }
        }
        internal override void Op(float[] col1, int[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;

                float col1Value = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                int col2Value = col2AllowNull ? _columns[1].NullValue.intValue : 0;
                float resValue = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Value == col1[i]) || (col2AllowNull && col2Value == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        res[i] = (float)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (float)(col1[i] * col2[i]);
                }
            }
        }
        internal override void Op(float[] col1, int[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;

                float col1Value = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                int col2Value = col2AllowNull ? _columns[1].NullValue.intValue : 0;
                decimal resValue = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Value == col1[i]) || (col2AllowNull && col2Value == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        // Float-to-decimal conversion keeps seven significant digits, so 1.0f *
                        // 123456789 stores 123456800M. NaN or infinity throws OverflowException.
                        res[i] = (decimal)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (decimal)(col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// Every short value fits exactly in a float, since its magnitude is at most 32768, well
        /// under 2^24. Only col1's own precision and the final conversion affect the result.
        /// </summary>
        internal override void Op(float[] col1, short[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;

                float col1Value = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                short col2Value = col2AllowNull ? _columns[1].NullValue.shortValue : (short) 0;
                long resValue = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Value == col1[i]) || (col2AllowNull && col2Value == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        res[i] = (long)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (long)(col1[i] * col2[i]);
                }
            }
        }
        internal override void Op(float[] col1, short[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;

                float col1Value = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                short col2Value = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
                int resValue = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Value == col1[i]) || (col2AllowNull && col2Value == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        res[i] = (int)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (int)(col1[i] * col2[i]);
                }
            }
        }
        internal override void Op(float[] col1, short[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;

                float col1Value = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                short col2Value = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
                short resValue = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Value == col1[i]) || (col2AllowNull && col2Value == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        // The short result is truncated toward zero: -2.5f * 3 = -7.5 stores -7.
                        // Products beyond -32768 to 32767 are not clamped here.
                        res[i] = (short)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (short)(col1[i] * col2[i]);
                }
            }
        }
        internal override void Op(float[] col1, short[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;

                float col1Value = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                short col2Value = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
                sbyte resValue = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Value == col1[i]) || (col2AllowNull && col2Value == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        res[i] = (sbyte)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
        }
        internal override void Op(float[] col1, short[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;

                float col1Value = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                short col2Value = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
                byte resValue = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Value == col1[i]) || (col2AllowNull && col2Value == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        // A byte result cannot hold negatives, and short operands can be negative.
                        // Such products are converted without a range check.
                        res[i] = (byte)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (byte)(col1[i] * col2[i]);
                }
            }
        }
        internal override void Op(float[] col1, short[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;

                float col1Value = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                short col2Value = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
                char resValue = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Value == col1[i]) || (col2AllowNull && col2Value == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        res[i] = (char)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (char)(col1[i] * col2[i]);
                }
            }
        }
        internal override void Op(float[] col1, short[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;

                float col1Value = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                short col2Value = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
                double resValue = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Value == col1[i]) || (col2AllowNull && col2Value == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        // The short operand is exact in float, but the product is still rounded to
                        // float before widening to double.
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] * col2[i];
                }
            }
        }
        internal override void Op(float[] col1, short[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;

                float col1Value = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                short col2Value = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
                float resValue = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Value == col1[i]) || (col2AllowNull && col2Value == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        res[i] = (float)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (float)(col1[i] * col2[i]);
                }
            }
        }
        internal override void Op(float[] col1, short[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;

                float col1Value = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                short col2Value = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
                decimal resValue = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Value == col1[i]) || (col2AllowNull && col2Value == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        // Seven-significant-digit float-to-decimal conversion applies, so 0.1f * 3
                        // stores 0.3M. NaN or infinity throws OverflowException.
                        res[i] = (decimal)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (decimal)(col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// sbyte operands fit exactly in float, so precision loss here comes only from col1 and
        /// from rounding the float product.
        /// </summary>
        internal override void Op(float[] col1, sbyte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;

                float col1Value = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                sbyte col2Value = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                long resValue = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Value == col1[i]) || (col2AllowNull && col2Value == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        res[i] = (long)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (long)(col1[i] * col2[i]);
                }
            }
        }
        internal override void Op(float[] col1, sbyte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;

                float col1Value = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                sbyte col2Value = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                int resValue = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Value == col1[i]) || (col2AllowNull && col2Value == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        res[i] = (int)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (int)(col1[i] * col2[i]);
                }
            }
        }
        internal override void Op(float[] col1, sbyte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;

                float col1Value = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                sbyte col2Value = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                short resValue = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Value == col1[i]) || (col2AllowNull && col2Value == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        res[i] = (short)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (short)(col1[i] * col2[i]);
                }
            }
        }
        internal override void Op(float[] col1, sbyte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;

                float col1Value = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                sbyte col2Value = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                sbyte resValue = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Value == col1[i]) || (col2AllowNull && col2Value == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        res[i] = (sbyte)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
        }
        internal override void Op(float[] col1, sbyte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;

                float col1Value = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                sbyte col2Value = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                byte resValue = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Value == col1[i]) || (col2AllowNull && col2Value == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        // sbyte operands can be negative, so the product may be below zero before
                        // this unsigned conversion. No range check is made.
                        res[i] = (byte) (col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (byte)(col1[i] * col2[i]);
                }
            }
        }
        internal override void Op(float[] col1, sbyte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;

                float col1Value = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                sbyte col2Value = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                char resValue = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Value == col1[i]) || (col2AllowNull && col2Value == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        // The product becomes a UTF-16 code unit after truncation, so 32.5f * 2 =
                        // 65 stores 'A'.
                        res[i] = (char)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (char)(col1[i] * col2[i]);
                }
            }
        }
        internal override void Op(float[] col1, sbyte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;

                float col1Value = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                sbyte col2Value = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                double resValue = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Value == col1[i]) || (col2AllowNull && col2Value == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        // The product is computed in float, so the double result holds float
                        // precision: 0.1f * 3 stores 0.30000001192092896.
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] * col2[i];
                }
            }
        }
        internal override void Op(float[] col1, sbyte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;

                float col1Value = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                sbyte col2Value = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                float resValue = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && col1Value == col1[i]) || (col2AllowNull && col2Value == col2[i]))
                    {
                        res[i] = resValue;
                    }
                    else
                    {
                        // The float product is stored as is. Null rows get the result column's
                        // float marker instead.
                        res[i] = (float)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (float)(col1[i] * col2[i]);
                }
            }
        }
    }
}
