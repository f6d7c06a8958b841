namespace C1.DataEngine
{
    /// <summary>
    /// Subtracts col2 from col1 row by row, with one overload per pairing of input and result
    /// types. Every overload has the same shape: a marker-aware loop when _allowNull is set and a
    /// plain loop otherwise, and both check _cancelled per row. The narrowing casts below wrap in
    /// the default unchecked context. Built with overflow checking, they throw OverflowException
    /// instead.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
    [SmartAssembly.Attributes.DoNotObfuscateType]
#endif
    internal partial class SubtractBinary : BinaryOperation
    {
        /// <summary>
        /// Subtracts a decimal column from an sbyte column into a byte column. Rows holding either
        /// input's marker get the result marker when _allowNull is set.
        /// </summary>
        internal override void Op(sbyte[] col1, decimal[] col2, byte[] res, int count)
        {
            // When _allowNull is false, no marker is compared. Every row gets a computed
            // difference, even a row holding a column's marker value.
            if (_allowNull)
            {
                // null check
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                // The markers are read once per call, so a change to a column's NullValue during
                // the loop is not seen.
                sbyte nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : (decimal)0;
                // The null row takes the result column's own marker, not either input's, so it is
                // always of the result type.
                byte nullResult = _resultColumn.NullValue.byteValue;
                // count bounds all three arrays, so each must hold at least count elements.
                // Otherwise IndexOutOfRangeException is thrown at the first short array, after the
                // earlier rows are written. A count of zero or less writes nothing.
                for (int counter = 0; counter < count; ++counter)
                {
                    // Cancellation is checked before each row. On return, the rows from counter
                    // onward keep whatever res held before, and the earlier rows are already
                    // written.
                    if (_cancelled)
                        return;
                    // The marker tests run before the subtraction. A decimal null marker outside
                    // the long range therefore never reaches the throwing cast below. && binds
                    // tighter than ||, so each marker is compared only when its own column allows
                    // nulls. The 0 placeholders above are never compared, and a real 0 in a
                    // non-nullable column stays a value.
                    if (allowNull1 && nullValue1 == col1[counter] ||
                        allowNull2 && nullValue2 == col2[counter])
                        res[counter] = nullResult;
                    else
                        res[counter] = (byte)(long)(col1[counter] - col2[counter]);
                }
            }
            else
            {
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    // This branch has no marker test, so an out-of-range decimal in col2 throws
                    // here on any row, including one that holds col2's null marker.
                    res[counter] = (byte)(long)(col1[counter] - col2[counter]);
                }
            }
        }

        internal override void Op(sbyte[] col1, decimal[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                // null check
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                sbyte nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : (decimal)0;
                char nullResult = _resultColumn.NullValue.charValue;
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    if (allowNull1 && nullValue1 == col1[counter] ||
                        allowNull2 && nullValue2 == col2[counter])
                        res[counter] = nullResult;
                    else
                        res[counter] = (char)(long)(col1[counter] - col2[counter]);
                }
            }
            else
            {
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    res[counter] = (char)(long)(col1[counter] - col2[counter]);
                }
            }
        }

        /// <summary>
        /// The difference is taken in decimal, so the fraction is kept: 5 - 2.9m stores 2.1.
        /// </summary>
        internal override void Op(sbyte[] col1, decimal[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                // null check
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                sbyte nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : (decimal)0;
                double nullResult = _resultColumn.NullValue.doubleValue;
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    if (allowNull1 && nullValue1 == col1[counter] ||
                        allowNull2 && nullValue2 == col2[counter])
                        res[counter] = nullResult;
                    else
                        res[counter] = (double)(col1[counter] - col2[counter]);
                }
            }
            else
            {
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    res[counter] = (double)(col1[counter] - col2[counter]);
                }
            }
        }

        /// <summary>
        /// The difference is taken in decimal and then rounded to float.
        /// </summary>
        internal override void Op(sbyte[] col1, decimal[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                // null check
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                sbyte nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : (decimal)0;
                float nullResult = _resultColumn.NullValue.floatValue;
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    if (allowNull1 && nullValue1 == col1[counter] ||
                        allowNull2 && nullValue2 == col2[counter])
                        res[counter] = nullResult;
                    else
                        res[counter] = (float)(col1[counter] - col2[counter]);
                }
            }
            else
            {
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    res[counter] = (float)(col1[counter] - col2[counter]);
                }
            }
        }

        /// <summary>
        /// The difference is taken in decimal, so 5 - 2.9m stores 2.1.
        /// </summary>
        internal override void Op(sbyte[] col1, decimal[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                // null check
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                sbyte nullValue1 = allowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : (decimal)0;
                decimal nullResult = _resultColumn.NullValue.decimalValue;
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    if (allowNull1 && nullValue1 == col1[counter] ||
                        allowNull2 && nullValue2 == col2[counter])
                        res[counter] = nullResult;
                    else
                        res[counter] = (decimal)(col1[counter] - col2[counter]);
                }
            }
            else
            {
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    res[counter] = (decimal)(col1[counter] - col2[counter]);
                }
            }
        }

        /// <summary>
        /// byte - long is evaluated in long, so the subtraction itself wraps past the long range: 0
        /// - long.MinValue stores long.MinValue. The (long) cast changes nothing.
        /// </summary>
        internal override void Op(byte[] col1, long[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                // null check
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
                long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : (long)0;
                long nullResult = _resultColumn.NullValue.longValue;
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    if (allowNull1 && nullValue1 == col1[counter] ||
                        allowNull2 && nullValue2 == col2[counter])
                        res[counter] = nullResult;
                    else
                        res[counter] = (long)(col1[counter] - col2[counter]);
                }
            }
            else
            {
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    res[counter] = (long)(col1[counter] - col2[counter]);
                }
            }
        }

        /// <summary>
        /// The long difference keeps its low 32 bits, so 0 - (-3000000000) = 3000000000 stores
        /// -1294967296.
        /// </summary>
        internal override void Op(byte[] col1, long[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                // null check
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
                long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : (long)0;
                int nullResult = _resultColumn.NullValue.intValue;
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    if (allowNull1 && nullValue1 == col1[counter] ||
                        allowNull2 && nullValue2 == col2[counter])
                        res[counter] = nullResult;
                    else
                        res[counter] = (int)(col1[counter] - col2[counter]);
                }
            }
            else
            {
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    res[counter] = (int)(col1[counter] - col2[counter]);
                }
            }
        }

        /// <summary>
        /// The long difference keeps its low 16 bits, so 0 - (-40000) = 40000 stores -25536.
        /// </summary>
        internal override void Op(byte[] col1, long[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                // null check
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
                long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : (long)0;
                short nullResult = _resultColumn.NullValue.shortValue;
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    if (allowNull1 && nullValue1 == col1[counter] ||
                        allowNull2 && nullValue2 == col2[counter])
                        res[counter] = nullResult;
                    else
                        res[counter] = (short)(col1[counter] - col2[counter]);
                }
            }
            else
            {
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    res[counter] = (short)(col1[counter] - col2[counter]);
                }
            }
        }

        /// <summary>
        /// The long difference keeps its low eight bits as signed, so 200 - 10 = 190 stores -66.
        /// </summary>
        internal override void Op(byte[] col1, long[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                // null check
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
                long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : (long)0;
                sbyte nullResult = _resultColumn.NullValue.sbyteValue;
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    if (allowNull1 && nullValue1 == col1[counter] ||
                        allowNull2 && nullValue2 == col2[counter])
                        res[counter] = nullResult;
                    else
                        res[counter] = (sbyte)(col1[counter] - col2[counter]);
                }
            }
            else
            {
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    res[counter] = (sbyte)(col1[counter] - col2[counter]);
                }
            }
        }

        /// <summary>
        /// The long difference keeps its low eight bits, so 5 - 10 = -5 stores 251.
        /// </summary>
        internal override void Op(byte[] col1, long[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                // null check
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
                long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : (long)0;
                byte nullResult = _resultColumn.NullValue.byteValue;
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    if (allowNull1 && nullValue1 == col1[counter] ||
                        allowNull2 && nullValue2 == col2[counter])
                        res[counter] = nullResult;
                    else
                        res[counter] = (byte)(col1[counter] - col2[counter]);
                }
            }
            else
            {
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    res[counter] = (byte)(col1[counter] - col2[counter]);
                }
            }
        }

        internal override void Op(byte[] col1, long[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                // null check
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
                long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : (long)0;
                char nullResult = _resultColumn.NullValue.charValue;
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    if (allowNull1 && nullValue1 == col1[counter] ||
                        allowNull2 && nullValue2 == col2[counter])
                        res[counter] = nullResult;
                    else
                        res[counter] = (char)(col1[counter] - col2[counter]);
                }
            }
            else
            {
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    res[counter] = (char)(col1[counter] - col2[counter]);
                }
            }
        }

        /// <summary>
        /// Differences larger than 2^53 in magnitude round to the nearest double. Smaller ones are
        /// exact.
        /// </summary>
        internal override void Op(byte[] col1, long[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                // null check
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
                long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : (long)0;
                double nullResult = _resultColumn.NullValue.doubleValue;
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    if (allowNull1 && nullValue1 == col1[counter] ||
                        allowNull2 && nullValue2 == col2[counter])
                        res[counter] = nullResult;
                    else
                        res[counter] = (double)(col1[counter] - col2[counter]);
                }
            }
            else
            {
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    res[counter] = (double)(col1[counter] - col2[counter]);
                }
            }
        }

        /// <summary>
        /// Differences beyond 2^24 in magnitude round to the nearest float, so 0 - 16777217 stores
        /// -16777216.
        /// </summary>
        internal override void Op(byte[] col1, long[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                // null check
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
                long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : (long)0;
                float nullResult = _resultColumn.NullValue.floatValue;
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    if (allowNull1 && nullValue1 == col1[counter] ||
                        allowNull2 && nullValue2 == col2[counter])
                        res[counter] = nullResult;
                    else
                        res[counter] = (float)(col1[counter] - col2[counter]);
                }
            }
            else
            {
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    res[counter] = (float)(col1[counter] - col2[counter]);
                }
            }
        }

        /// <summary>
        /// decimal covers the whole long range, so the conversion is exact. Any wrap has already
        /// happened in the long subtraction.
        /// </summary>
        internal override void Op(byte[] col1, long[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                // null check
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
                long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : (long)0;
                decimal nullResult = _resultColumn.NullValue.decimalValue;
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    if (allowNull1 && nullValue1 == col1[counter] ||
                        allowNull2 && nullValue2 == col2[counter])
                        res[counter] = nullResult;
                    else
                        res[counter] = (decimal)(col1[counter] - col2[counter]);
                }
            }
            else
            {
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    res[counter] = (decimal)(col1[counter] - col2[counter]);
                }
            }
        }

        /// <summary>
        /// byte - int is evaluated in int and only then widened. The long result therefore never
        /// leaves the int range: 0 - int.MinValue wraps to int.MinValue before widening.
        /// </summary>
        internal override void Op(byte[] col1, int[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                // null check
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
                int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : (int)0;
                long nullResult = _resultColumn.NullValue.longValue;
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    if (allowNull1 && nullValue1 == col1[counter] ||
                        allowNull2 && nullValue2 == col2[counter])
                        res[counter] = nullResult;
                    else
                        res[counter] = (long)(col1[counter] - col2[counter]);
                }
            }
            else
            {
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    res[counter] = (long)(col1[counter] - col2[counter]);
                }
            }
        }

        /// <summary>
        /// The int subtraction is stored as is, and it wraps only at the int limits, as in 0 -
        /// int.MinValue.
        /// </summary>
        internal override void Op(byte[] col1, int[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                // null check
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
                int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : (int)0;
                int nullResult = _resultColumn.NullValue.intValue;
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    if (allowNull1 && nullValue1 == col1[counter] ||
                        allowNull2 && nullValue2 == col2[counter])
                        res[counter] = nullResult;
                    else
                        res[counter] = (int)(col1[counter] - col2[counter]);
                }
            }
            else
            {
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    res[counter] = (int)(col1[counter] - col2[counter]);
                }
            }
        }

        /// <summary>
        /// The int difference keeps its low 16 bits, so 0 - (-40000) = 40000 stores -25536.
        /// </summary>
        internal override void Op(byte[] col1, int[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                // null check
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
                int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : (int)0;
                short nullResult = _resultColumn.NullValue.shortValue;
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    if (allowNull1 && nullValue1 == col1[counter] ||
                        allowNull2 && nullValue2 == col2[counter])
                        res[counter] = nullResult;
                    else
                        res[counter] = (short)(col1[counter] - col2[counter]);
                }
            }
            else
            {
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    res[counter] = (short)(col1[counter] - col2[counter]);
                }
            }
        }

        /// <summary>
        /// The int difference keeps its low eight bits as signed, so 200 - 10 = 190 stores -66.
        /// </summary>
        internal override void Op(byte[] col1, int[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                // null check
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
                int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : (int)0;
                sbyte nullResult = _resultColumn.NullValue.sbyteValue;
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    if (allowNull1 && nullValue1 == col1[counter] ||
                        allowNull2 && nullValue2 == col2[counter])
                        res[counter] = nullResult;
                    else
                        res[counter] = (sbyte)(col1[counter] - col2[counter]);
                }
            }
            else
            {
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    res[counter] = (sbyte)(col1[counter] - col2[counter]);
                }
            }
        }

        /// <summary>
        /// The int difference keeps its low eight bits, so 5 - 10 = -5 stores 251.
        /// </summary>
        internal override void Op(byte[] col1, int[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                // null check
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
                int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : (int)0;
                byte nullResult = _resultColumn.NullValue.byteValue;
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    if (allowNull1 && nullValue1 == col1[counter] ||
                        allowNull2 && nullValue2 == col2[counter])
                        res[counter] = nullResult;
                    else
                        res[counter] = (byte)(col1[counter] - col2[counter]);
                }
            }
            else
            {
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    res[counter] = (byte)(col1[counter] - col2[counter]);
                }
            }
        }

        internal override void Op(byte[] col1, int[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                // null check
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
                int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : (int)0;
                char nullResult = _resultColumn.NullValue.charValue;
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    if (allowNull1 && nullValue1 == col1[counter] ||
                        allowNull2 && nullValue2 == col2[counter])
                        res[counter] = nullResult;
                    else
                        res[counter] = (char)(col1[counter] - col2[counter]);
                }
            }
            else
            {
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    res[counter] = (char)(col1[counter] - col2[counter]);
                }
            }
        }

        /// <summary>
        /// Every int difference is exact in a double, but a difference that wrapped in int arrives
        /// already wrapped.
        /// </summary>
        internal override void Op(byte[] col1, int[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                // null check
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
                int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : (int)0;
                double nullResult = _resultColumn.NullValue.doubleValue;
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    if (allowNull1 && nullValue1 == col1[counter] ||
                        allowNull2 && nullValue2 == col2[counter])
                        res[counter] = nullResult;
                    else
                        res[counter] = (double)(col1[counter] - col2[counter]);
                }
            }
            else
            {
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    res[counter] = (double)(col1[counter] - col2[counter]);
                }
            }
        }

        /// <summary>
        /// Differences beyond 2^24 in magnitude round to the nearest float, so 0 - 16777217 stores
        /// -16777216.
        /// </summary>
        internal override void Op(byte[] col1, int[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                // null check
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
                int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : (int)0;
                float nullResult = _resultColumn.NullValue.floatValue;
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    if (allowNull1 && nullValue1 == col1[counter] ||
                        allowNull2 && nullValue2 == col2[counter])
                        res[counter] = nullResult;
                    else
                        res[counter] = (float)(col1[counter] - col2[counter]);
                }
            }
            else
            {
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    res[counter] = (float)(col1[counter] - col2[counter]);
                }
            }
        }

        /// <summary>
        /// The int difference converts to decimal exactly, and any wrap has already happened in
        /// int.
        /// </summary>
        internal override void Op(byte[] col1, int[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                // null check
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
                int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : (int)0;
                decimal nullResult = _resultColumn.NullValue.decimalValue;
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    if (allowNull1 && nullValue1 == col1[counter] ||
                        allowNull2 && nullValue2 == col2[counter])
                        res[counter] = nullResult;
                    else
                        res[counter] = (decimal)(col1[counter] - col2[counter]);
                }
            }
            else
            {
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    res[counter] = (decimal)(col1[counter] - col2[counter]);
                }
            }
        }

        /// <summary>
        /// byte - short is evaluated in int and ranges from -32767 to 33023, so the long result is
        /// always exact.
        /// </summary>
        internal override void Op(byte[] col1, short[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                // null check
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
                short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
                long nullResult = _resultColumn.NullValue.longValue;
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    if (allowNull1 && nullValue1 == col1[counter] ||
                        allowNull2 && nullValue2 == col2[counter])
                        res[counter] = nullResult;
                    else
                        res[counter] = (long)(col1[counter] - col2[counter]);
                }
            }
            else
            {
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    res[counter] = (long)(col1[counter] - col2[counter]);
                }
            }
        }

        /// <summary>
        /// The difference ranges from -32767 to 33023 and always fits an int exactly.
        /// </summary>
        internal override void Op(byte[] col1, short[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                // null check
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
                short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
                int nullResult = _resultColumn.NullValue.intValue;
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    if (allowNull1 && nullValue1 == col1[counter] ||
                        allowNull2 && nullValue2 == col2[counter])
                        res[counter] = nullResult;
                    else
                        res[counter] = (int)(col1[counter] - col2[counter]);
                }
            }
            else
            {
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    res[counter] = (int)(col1[counter] - col2[counter]);
                }
            }
        }

        /// <summary>
        /// Differences above 32767 wrap, so 255 - (-32768) = 33023 stores -32513. Differences at or
        /// below 32767 are exact.
        /// </summary>
        internal override void Op(byte[] col1, short[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                // null check
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
                short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
                short nullResult = _resultColumn.NullValue.shortValue;
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    if (allowNull1 && nullValue1 == col1[counter] ||
                        allowNull2 && nullValue2 == col2[counter])
                        res[counter] = nullResult;
                    else
                        res[counter] = (short)(col1[counter] - col2[counter]);
                }
            }
            else
            {
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    res[counter] = (short)(col1[counter] - col2[counter]);
                }
            }
        }

        /// <summary>
        /// The int difference keeps its low eight bits as signed, so 200 - 10 = 190 stores -66.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(byte[] col1, short[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                // null check
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
                short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
                sbyte nullResult = _resultColumn.NullValue.sbyteValue;
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    if (allowNull1 && nullValue1 == col1[counter] ||
                        allowNull2 && nullValue2 == col2[counter])
                        res[counter] = nullResult;
                    else
                        res[counter] = (sbyte)(col1[counter] - col2[counter]);
                }
            }
            else
            {
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    res[counter] = (sbyte)(col1[counter] - col2[counter]);
                }
            }
        }
#endif

        /// <summary>
        /// The int difference keeps its low eight bits, so 5 - 10 = -5 stores 251.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(byte[] col1, short[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                // null check
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
                short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
                byte nullResult = _resultColumn.NullValue.byteValue;
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    if (allowNull1 && nullValue1 == col1[counter] ||
                        allowNull2 && nullValue2 == col2[counter])
                        res[counter] = nullResult;
                    else
                        res[counter] = (byte)(col1[counter] - col2[counter]);
                }
            }
            else
            {
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    res[counter] = (byte)(col1[counter] - col2[counter]);
                }
            }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(byte[] col1, short[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                // null check
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
                short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
                char nullResult = _resultColumn.NullValue.charValue;
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    if (allowNull1 && nullValue1 == col1[counter] ||
                        allowNull2 && nullValue2 == col2[counter])
                        res[counter] = nullResult;
                    else
                        res[counter] = (char)(col1[counter] - col2[counter]);
                }
            }
            else
            {
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    res[counter] = (char)(col1[counter] - col2[counter]);
                }
            }
        }
#endif

        /// <summary>
        /// The difference ranges from -32767 to 33023, so every value is exact in a double.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(byte[] col1, short[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                // null check
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
                short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
                double nullResult = _resultColumn.NullValue.doubleValue;
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    if (allowNull1 && nullValue1 == col1[counter] ||
                        allowNull2 && nullValue2 == col2[counter])
                        res[counter] = nullResult;
                    else
                        res[counter] = (double)(col1[counter] - col2[counter]);
                }
            }
            else
            {
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    res[counter] = (double)(col1[counter] - col2[counter]);
                }
            }
        }
#endif

        /// <summary>
        /// The difference stays far below 2^24, so every value is exact in a float.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(byte[] col1, short[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                // null check
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
                short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
                float nullResult = _resultColumn.NullValue.floatValue;
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    if (allowNull1 && nullValue1 == col1[counter] ||
                        allowNull2 && nullValue2 == col2[counter])
                        res[counter] = nullResult;
                    else
                        res[counter] = (float)(col1[counter] - col2[counter]);
                }
            }
            else
            {
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    res[counter] = (float)(col1[counter] - col2[counter]);
                }
            }
        }
#endif

        /// <summary>
        /// The difference ranges from -32767 to 33023 and converts to decimal exactly.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(byte[] col1, short[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                // null check
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
                short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
                decimal nullResult = _resultColumn.NullValue.decimalValue;
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    if (allowNull1 && nullValue1 == col1[counter] ||
                        allowNull2 && nullValue2 == col2[counter])
                        res[counter] = nullResult;
                    else
                        res[counter] = (decimal)(col1[counter] - col2[counter]);
                }
            }
            else
            {
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    res[counter] = (decimal)(col1[counter] - col2[counter]);
                }
            }
        }
#endif

        /// <summary>
        /// byte - sbyte is evaluated in int and ranges from -127 to 383, so the long result is
        /// always exact.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(byte[] col1, sbyte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                // null check
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
                sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                long nullResult = _resultColumn.NullValue.longValue;
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    if (allowNull1 && nullValue1 == col1[counter] ||
                        allowNull2 && nullValue2 == col2[counter])
                        res[counter] = nullResult;
                    else
                        res[counter] = (long)(col1[counter] - col2[counter]);
                }
            }
            else
            {
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    res[counter] = (long)(col1[counter] - col2[counter]);
                }
            }
        }
#endif

        /// <summary>
        /// The difference ranges from -127 to 383 and always fits an int exactly.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(byte[] col1, sbyte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                // null check
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
                sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                int nullResult = _resultColumn.NullValue.intValue;
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    if (allowNull1 && nullValue1 == col1[counter] ||
                        allowNull2 && nullValue2 == col2[counter])
                        res[counter] = nullResult;
                    else
                        res[counter] = (int)(col1[counter] - col2[counter]);
                }
            }
            else
            {
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    res[counter] = (int)(col1[counter] - col2[counter]);
                }
            }
        }
#endif

        /// <summary>
        /// The difference ranges from -127 to 383, which fits a short, so no value wraps here.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(byte[] col1, sbyte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                // null check
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                byte nullValue1 = allowNull1 ? _columns[0].NullValue.byteValue : (byte)0;
                sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                short nullResult = _resultColumn.NullValue.shortValue;
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    if (allowNull1 && nullValue1 == col1[counter] ||
                        allowNull2 && nullValue2 == col2[counter])
                        res[counter] = nullResult;
                    else
                        res[counter] = (short)(col1[counter] - col2[counter]);
                }
            }
            else
            {
                for (int counter = 0; counter < count; ++counter)
                {
                    if (_cancelled)
                        return;
                    res[counter] = (short)(col1[counter] - col2[counter]);
                }
            }
        }
#endif
    }
}
