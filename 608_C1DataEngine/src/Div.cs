/*
 * Computes a derived column by dividing input columns row by row. For each of the first count
 * rows, the value from the first input array is divided in turn by the value at the same row in
 * every later input array, and the result goes into a result array. There are 81 Operate
 * overrides, one for each pairing of source element type (long, int, short, sbyte, byte, char,
 * double, float, decimal) with a result type from the same set. Every operand is cast to the
 * result type before dividing, so the result type decides whether integer, floating-point or
 * decimal division runs. When the inherited _disallowOverflow flag is true, a row in which any
 * AllowNull input holds that column's null sentinel gets _holder.NullValue instead of a quotient.
 * The inherited _wrongValue flag is only read here, and once it is true the loop stops and leaves
 * the remaining rows unwritten.
 */
namespace C1.DataEngine
{
    /// <summary>
    /// Each Operate override folds from left to right over the input arrays. For one row holding
    /// 100, 5 and 3, an int result gets 100 / 5 = 20 and then 20 / 3 = 6, while a double result
    /// gets 6.666…. Results are written into the caller's res array at the same row index as the
    /// inputs.
    /// </summary>
    class Div : ColumnOperation
    {
        /// <summary>
        /// Passes the input columns and the result column name to the base constructor, then sets
        /// the operation's name.
        /// </summary>
        public Div(ColumnImpl[] columns, string resultColumn)
            : base(columns, resultColumn)
        {
            // This assignment runs after the base constructor finishes, so it replaces anything
            // the base may have put in opName.
            opName = "Div";
        }

        /// <summary>
        /// Parameterless form that runs the base parameterless constructor and sets the same
        /// opName, so both construction paths carry the same name.
        /// </summary>
        public Div()
            : base()
        {
            opName = "Div";
        }

        /// <summary>
        /// Divides long inputs into a long result. For each of the first count rows, res[index]
        /// starts as values[0][index] and is divided in place by values[1][index], values[2][index]
        /// and so on, truncating toward zero at each step. For example, 17, 2 and 3 give 17 / 2 = 8
        /// and then 8 / 3 = 2. A zero divisor throws DivideByZeroException, and rows already
        /// written keep their values. Rows at or beyond count are not touched.
        /// </summary>
        internal override void Operate(long[][] values, long[] res, int count)
        {
            // This flag selects the null-aware path. When it is false, nothing looks for null
            // sentinels, and a sentinel is divided like any other number.
            if (_disallowOverflow)
            {
                // The sentinel for a null row is read once before the loop, from the result side,
                // through Int64Value to match the long result array.
                long nullValue = _holder.NullValue.Int64Value;
                // _columns[i] is read beside values[i], so _columns must have at least
                // values.Length entries, in the same order as the input arrays.
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.Int64Value == values[i][index])
                        {
                            // A null in any input column makes the whole row null, including a
                            // null in a divisor column, and that divisor is then never used. If a
                            // divisor column allowed nulls and used 0 as its sentinel, inputs 10
                            // and 0 would give the sentinel rather than an exception.
                            res[index] = nullValue;
                            found = true;
                            // One null input already decides the row, so the scan stops at the
                            // first match.
                            break;
                        }
                    }
                    if (!found)
                    {
                        // At least one input array is needed here. With values.Length of 0, this
                        // index throws IndexOutOfRangeException, and with exactly one array the
                        // row is a plain copy of values[0].
                        res[index] = values[0][index];
                        for (int i = 1; i < values.Length; i++)
                        {
                            // The running quotient stays in res, so the order of the inputs
                            // matters: 8, 4 and 2 give (8 / 4) / 2 = 1, not 8 / (4 / 2) = 4.
                            res[index] /= ((long)values[i][index]);
                        }
                    }
                    // The flag is tested after the row is written. If _wrongValue is already true
                    // on entry, one row is still computed before the loop stops.
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                // Here the flag is tested before each row, so a flag already set on entry means no
                // row is written. There is no null lookup at all on this path.
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = values[0][index];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((long)values[i][index]);
                    }
                }
            }
        }


        /// <summary>
        /// Casts each long operand to int before dividing. In an unchecked context the cast keeps
        /// only the low 32 bits, so 4294967306 enters as 10. The null test still compares the full
        /// long value against the column's Int64Value sentinel, so nulls are found before any
        /// narrowing.
        /// </summary>
        internal override void Operate(long[][] values, int[] res, int count)
        {
            if (_disallowOverflow)
            {
                // A null row receives the result column's Int32Value sentinel, not the source
                // column's long sentinel.
                int nullValue = _holder.NullValue.Int32Value;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.Int64Value == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (int)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            // A divisor whose low 32 bits are all zero, such as 4294967296,
                            // becomes 0 after an unchecked cast, so it throws
                            // DivideByZeroException even though the long value is nonzero.
                            res[index] /= ((int)values[i][index]);
                        }
                    }
                    // This check runs only after a full row has been stored in res.
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (int)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((int)values[i][index]);
                    }
                }
            }
        }

        /// <summary>
        /// Narrows every long operand to short. The division itself runs in int after promotion,
        /// and the compound assignment narrows the int quotient back to short. For example, 100 and
        /// 7 give 14. The one quotient that leaves the short range, -32768 / -1 = 32768, wraps to
        /// -32768 in an unchecked context.
        /// </summary>
        internal override void Operate(long[][] values, short[] res, int count)
        {
            if (_disallowOverflow)
            {
                // Int16Value supplies the sentinel that is written into null rows of the short
                // result.
                short nullValue = _holder.NullValue.Int16Value;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.Int64Value == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        // The first operand is narrowed before any division, so 70000 enters as
                        // 4464 in an unchecked context rather than as 70000.
                        res[index] = (short)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[index] /= ((short)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                // Without the null path, a row whose input equals a null sentinel is narrowed and
                // divided like ordinary data.
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (short)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((short)values[i][index]);
                    }
                }
            }
        }

        /// <summary>
        /// Narrows long operands to sbyte, whose range is -128 to 127, then divides in int and
        /// narrows back. For example, 120 and 7 give 17. Longs outside that range change value at
        /// the cast.
        /// </summary>
        internal override void Operate(long[][] values, sbyte[] res, int count)
        {
            if (_disallowOverflow)
            {
                // SByteValue supplies the null marker for this signed 8-bit result.
                sbyte nullValue = _holder.NullValue.SByteValue;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.Int64Value == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (sbyte)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            // Any long divisor whose low 8 bits are zero, such as 256, narrows to
                            // 0 when unchecked and throws DivideByZeroException.
                            res[index] /= ((sbyte)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (sbyte)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((sbyte)values[i][index]);
                    }
                }
            }
        }

        /// <summary>
        /// Results lie between 0 and 255, and byte division never produces a negative quotient. In
        /// an unchecked context a negative long becomes a large byte at the cast, so -1 enters as
        /// 255, and 255 / 2 gives 127.
        /// </summary>
        internal override void Operate(long[][] values, byte[] res, int count)
        {
            if (_disallowOverflow)
            {
                // The result column's ByteValue becomes the value of every null row.
                byte nullValue = _holder.NullValue.ByteValue;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.Int64Value == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        // The first operand is narrowed on its own before the divisors, so it is
                        // the byte value, not the long, that gets divided.
                        res[index] = (byte)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[index] /= ((byte)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (byte)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((byte)values[i][index]);
                    }
                }
            }
        }

        /// <summary>
        /// Uses char operands as 16-bit unsigned code values. Each step promotes both to int,
        /// divides, and narrows the quotient back to char. For example, 100 and 3 leave the char
        /// with code value 33.
        /// </summary>
        internal override void Operate(long[][] values, char[] res, int count)
        {
            if (_disallowOverflow)
            {
                // CharValue is written unchanged into a null row, and no arithmetic touches it.
                char nullValue = _holder.NullValue.CharValue;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.Int64Value == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        // In an unchecked context a negative long becomes a high code value, so -1
                        // enters as 65535.
                        res[index] = (char)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[index] /= ((char)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (char)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((char)values[i][index]);
                    }
                }
            }
        }

        /// <summary>
        /// Floating-point division, so 7 and 2 give 3.5 rather than 3. A zero divisor gives
        /// positive or negative infinity, or NaN for 0 / 0, instead of throwing. Longs larger than
        /// 2^53 in magnitude may round when converted, so 9007199254740993 enters as
        /// 9007199254740992.
        /// </summary>
        internal override void Operate(long[][] values, double[] res, int count)
        {
            if (_disallowOverflow)
            {
                // The sentinel does not change between rows, so it is fetched once per call
                // outside the row loop.
                double nullValue = _holder.NullValue.DoubleValue;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.Int64Value == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (double)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            // Each divisor is converted separately, so rounding can enter in each
                            // operand as well as in each quotient.
                            res[index] /= ((double)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (double)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((double)values[i][index]);
                    }
                }
            }
        }

        /// <summary>
        /// Works like the double pairing but in single precision. Converting a long keeps about 24
        /// bits of mantissa, so 16777217 enters as 16777216, and each quotient is rounded to float.
        /// Division by zero gives infinity or NaN and never throws.
        /// </summary>
        internal override void Operate(long[][] values, float[] res, int count)
        {
            if (_disallowOverflow)
            {
                // SingleValue supplies the float sentinel for null rows.
                float nullValue = _holder.NullValue.SingleValue;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.Int64Value == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (float)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[index] /= ((float)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                // This path skips the null lookup but still stops as soon as _wrongValue is seen
                // true.
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (float)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((float)values[i][index]);
                    }
                }
            }
        }

        /// <summary>
        /// Decimal division keeps the fraction, so 10 and 4 give 2.5. Every long converts to
        /// decimal exactly. A zero divisor throws DivideByZeroException, and quotients that need
        /// more digits than decimal holds are rounded, so 1 and 3 give
        /// 0.3333333333333333333333333333.
        /// </summary>
        internal override void Operate(long[][] values, decimal[] res, int count)
        {
            if (_disallowOverflow)
            {
                // DecimalValue supplies the sentinel stored in null rows.
                decimal nullValue = _holder.NullValue.DecimalValue;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.Int64Value == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (decimal)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            // A quotient larger than decimal can hold throws OverflowException,
                            // and the rows after this one are left unwritten.
                            res[index] /= ((decimal)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (decimal)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((decimal)values[i][index]);
                    }
                }
            }
        }

        /// <summary>
        /// Widens int inputs to long, which is exact. The quotient therefore equals int division in
        /// every case except int.MinValue / -1, which gives 2147483648 here because that value fits
        /// in long.
        /// </summary>
        internal override void Operate(int[][] values, long[] res, int count)
        {
            if (_disallowOverflow)
            {
                // The null marker comes from Int64Value because the result array is long.
                long nullValue = _holder.NullValue.Int64Value;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.Int32Value == values[i][index])
                        {
                            // The source check compares the raw int with the column's Int32Value
                            // before any widening happens.
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (long)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[index] /= ((long)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (long)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((long)values[i][index]);
                    }
                }
            }
        }
        /// <summary>
        /// Plain int division, truncating toward zero at every step. For example, -7 and 2 give -3,
        /// not -4, and 9, 2 and 2 give 4 and then 2.
        /// </summary>
        internal override void Operate(int[][] values, int[] res, int count)
        {
            if (_disallowOverflow)
            {
                // The value written for a null row is the result's own sentinel, read from
                // _holder, not the sentinel of any input column.
                int nullValue = _holder.NullValue.Int32Value;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.Int32Value == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (int)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            // A zero divisor throws DivideByZeroException unless the null scan has
                            // already claimed the row, and rows written before the throw keep
                            // their values.
                            res[index] /= ((int)values[i][index]);
                        }
                    }
                    // Breaking after the write means the row that was just computed stays in res
                    // even when the flag has turned true.
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (int)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((int)values[i][index]);
                    }
                }
            }
        }
        /// <summary>
        /// Narrows each int to short before dividing, so only inputs between -32768 and 32767 keep
        /// their value. In an unchecked context 70000 enters as 4464.
        /// </summary>
        internal override void Operate(int[][] values, short[] res, int count)
        {
            if (_disallowOverflow)
            {
                // Int16Value gives the sentinel stored for null rows.
                short nullValue = _holder.NullValue.Int16Value;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.Int32Value == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (short)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            // The division runs in int and is narrowed back to short. -32768 / -1
                            // gives 32768 in int, which narrows to -32768 in an unchecked context.
                            res[index] /= ((short)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (short)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((short)values[i][index]);
                    }
                }
            }
        }

        /// <summary>
        /// Narrows ints to sbyte before any division. In an unchecked context 200 becomes -56, so
        /// inputs 200 and 2 give -28.
        /// </summary>
        internal override void Operate(int[][] values, sbyte[] res, int count)
        {
            if (_disallowOverflow)
            {
                // SByteValue supplies the sentinel for null rows.
                sbyte nullValue = _holder.NullValue.SByteValue;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.Int32Value == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (sbyte)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            // Divisors that narrow to 0, such as 256 when unchecked, throw
                            // DivideByZeroException.
                            res[index] /= ((sbyte)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (sbyte)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((sbyte)values[i][index]);
                    }
                }
            }
        }

        /// <summary>
        /// Narrows ints to byte, so 300 enters as 44 and -2 as 254 in an unchecked context. Byte
        /// division then runs in int on non-negative values, so quotients are never negative.
        /// </summary>
        internal override void Operate(int[][] values, byte[] res, int count)
        {
            if (_disallowOverflow)
            {
                // ByteValue is the sentinel written into null rows.
                byte nullValue = _holder.NullValue.ByteValue;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.Int32Value == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (byte)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            // Both operands are 0 to 255, so the int quotient always fits back
                            // into byte.
                            res[index] /= ((byte)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (byte)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((byte)values[i][index]);
                    }
                }
            }
        }

        /// <summary>
        /// Narrows ints to char. Values from 0 to 65535 keep their value, and others wrap in an
        /// unchecked context, so 65601 enters as 65. Char division is unsigned, so every quotient
        /// stays between 0 and 65535.
        /// </summary>
        internal override void Operate(int[][] values, char[] res, int count)
        {
            if (_disallowOverflow)
            {
                // CharValue supplies the sentinel for null rows.
                char nullValue = _holder.NullValue.CharValue;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.Int32Value == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        // The first operand is narrowed independently of the divisors, so a
                        // negative int dividend becomes a large code value before dividing.
                        res[index] = (char)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[index] /= ((char)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (char)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((char)values[i][index]);
                    }
                }
            }
        }

        /// <summary>
        /// Converts each int exactly to double and rounds once per division, so 1 and 3 give
        /// 0.3333333333333333. A zero divisor gives infinity or NaN instead of an exception, so
        /// processing goes on to later rows.
        /// </summary>
        internal override void Operate(int[][] values, double[] res, int count)
        {
            if (_disallowOverflow)
            {
                // DoubleValue supplies the sentinel stored for null rows.
                double nullValue = _holder.NullValue.DoubleValue;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.Int32Value == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (double)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            // A chain such as 1, 0 and 0 gives positive infinity and then infinity
                            // / 0, which is still positive infinity.
                            res[index] /= ((double)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (double)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((double)values[i][index]);
                    }
                }
            }
        }

        /// <summary>
        /// Converts ints to float, where values larger than 2^24 in magnitude may round, so
        /// 16777217 enters as 16777216. Division by zero gives infinity or NaN and never throws.
        /// </summary>
        internal override void Operate(int[][] values, float[] res, int count)
        {
            if (_disallowOverflow)
            {
                // SingleValue supplies the sentinel for null rows.
                float nullValue = _holder.NullValue.SingleValue;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.Int32Value == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (float)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            // Every quotient is rounded to float, so a chain of divisions can
                            // collect rounding error at each step.
                            res[index] /= ((float)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (float)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((float)values[i][index]);
                    }
                }
            }
        }

        /// <summary>
        /// Converts ints to decimal exactly and divides in decimal, so 7 and 2 give 3.5. A zero
        /// divisor throws DivideByZeroException. When the flag is on, the null scan runs first, so
        /// a divisor equal to its AllowNull column's sentinel never reaches this division.
        /// </summary>
        internal override void Operate(int[][] values, decimal[] res, int count)
        {
            if (_disallowOverflow)
            {
                // DecimalValue supplies the sentinel for null rows.
                decimal nullValue = _holder.NullValue.DecimalValue;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.Int32Value == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (decimal)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            // The scale of the result follows decimal division rules, so 6 and 3
                            // give 2 with no fractional digits to show.
                            res[index] /= ((decimal)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (decimal)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((decimal)values[i][index]);
                    }
                }
            }
        }

        /// <summary>
        /// Widening from short is exact, so this is long division of the original values, and
        /// -32768 and -1 give 32768.
        /// </summary>
        internal override void Operate(short[][] values, long[] res, int count)
        {
            if (_disallowOverflow)
            {
                // Int64Value supplies the sentinel for null rows.
                long nullValue = _holder.NullValue.Int64Value;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.Int16Value == values[i][index])
                        {
                            // The null test compares each short with the column's Int16Value
                            // sentinel.
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (long)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[index] /= ((long)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (long)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((long)values[i][index]);
                    }
                }
            }
        }
        /// <summary>
        /// Widens shorts exactly to int and divides with truncation toward zero, so 1000 and 3 give
        /// 333.
        /// </summary>
        internal override void Operate(short[][] values, int[] res, int count)
        {
            if (_disallowOverflow)
            {
                // Int32Value supplies the sentinel for null rows.
                int nullValue = _holder.NullValue.Int32Value;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.Int16Value == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (int)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            // Every short quotient fits in int, so no step here can overflow.
                            res[index] /= ((int)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (int)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((int)values[i][index]);
                    }
                }
            }
        }
        /// <summary>
        /// Divides shorts into a short result. Each step runs in int and the compound assignment
        /// narrows back, so the only quotient out of range, -32768 / -1, wraps to -32768 in an
        /// unchecked context. The source check and the written sentinel both use Int16Value but
        /// come from different objects: _columns[i] and _holder.
        /// </summary>
        internal override void Operate(short[][] values, short[] res, int count)
        {
            if (_disallowOverflow)
            {
                short nullValue = _holder.NullValue.Int16Value;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.Int16Value == values[i][index])
                        {
                            // The written value is _holder's sentinel even when the matching input
                            // column's sentinel is a different short.
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (short)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[index] /= ((short)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (short)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((short)values[i][index]);
                    }
                }
            }
        }

        /// <summary>
        /// Narrows shorts to sbyte before dividing, so in an unchecked context 300 enters as 44.
        /// </summary>
        internal override void Operate(short[][] values, sbyte[] res, int count)
        {
            if (_disallowOverflow)
            {
                // SByteValue supplies the sentinel for null rows.
                sbyte nullValue = _holder.NullValue.SByteValue;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.Int16Value == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (sbyte)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            // A divisor of 256 narrows to 0 when unchecked and throws
                            // DivideByZeroException.
                            res[index] /= ((sbyte)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (sbyte)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((sbyte)values[i][index]);
                    }
                }
            }
        }

        /// <summary>
        /// Narrows shorts to byte, so in an unchecked context -1 enters as 255 and 256 as 0. Any
        /// divisor that narrows to 0 throws DivideByZeroException.
        /// </summary>
        internal override void Operate(short[][] values, byte[] res, int count)
        {
            if (_disallowOverflow)
            {
                // ByteValue supplies the sentinel for null rows.
                byte nullValue = _holder.NullValue.ByteValue;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.Int16Value == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        // The dividend is narrowed first, so a negative short becomes a positive
                        // byte before division starts.
                        res[index] = (byte)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[index] /= ((byte)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (byte)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((byte)values[i][index]);
                    }
                }
            }
        }

        /// <summary>
        /// A negative short becomes a high code value, so -1 enters as 65535. Inputs -1 and 2
        /// therefore give 32767 here, where signed division would give 0.
        /// </summary>
        internal override void Operate(short[][] values, char[] res, int count)
        {
            if (_disallowOverflow)
            {
                // CharValue supplies the sentinel for null rows.
                char nullValue = _holder.NullValue.CharValue;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.Int16Value == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (char)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            // Char division is unsigned, so the sign of the original shorts plays
                            // no part in the quotient.
                            res[index] /= ((char)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (char)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((char)values[i][index]);
                    }
                }
            }
        }

        /// <summary>
        /// Converts shorts to double exactly, so 5 and 2 give 2.5, and 0 and 0 give NaN rather than
        /// an exception.
        /// </summary>
        internal override void Operate(short[][] values, double[] res, int count)
        {
            if (_disallowOverflow)
            {
                // DoubleValue supplies the sentinel for null rows.
                double nullValue = _holder.NullValue.DoubleValue;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.Int16Value == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (double)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            // An infinite or NaN quotient is stored as it is, and the loop goes on
                            // to the next row.
                            res[index] /= ((double)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (double)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((double)values[i][index]);
                    }
                }
            }
        }

        /// <summary>
        /// Every short fits in float's 24-bit mantissa and converts exactly, so rounding happens
        /// only in the quotients. A zero divisor gives infinity or NaN.
        /// </summary>
        internal override void Operate(short[][] values, float[] res, int count)
        {
            if (_disallowOverflow)
            {
                // SingleValue supplies the sentinel for null rows.
                float nullValue = _holder.NullValue.SingleValue;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.Int16Value == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (float)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[index] /= ((float)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (float)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((float)values[i][index]);
                    }
                }
            }
        }

        /// <summary>
        /// Converts shorts exactly to decimal and divides to up to 28 or 29 significant digits, so
        /// 1 and 8 give 0.125. A zero divisor throws DivideByZeroException.
        /// </summary>
        internal override void Operate(short[][] values, decimal[] res, int count)
        {
            if (_disallowOverflow)
            {
                // DecimalValue supplies the sentinel for null rows.
                decimal nullValue = _holder.NullValue.DecimalValue;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.Int16Value == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (decimal)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            // The exception from a zero divisor leaves res filled only up to the
                            // previous row.
                            res[index] /= ((decimal)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (decimal)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((decimal)values[i][index]);
                    }
                }
            }
        }

        /// <summary>
        /// Widening from sbyte keeps sign and value, so -128 and -1 give 128 with no wrap.
        /// </summary>
        internal override void Operate(sbyte[][] values, long[] res, int count)
        {
            if (_disallowOverflow)
            {
                // Int64Value supplies the sentinel for null rows.
                long nullValue = _holder.NullValue.Int64Value;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.SByteValue == values[i][index])
                        {
                            // The source comparison uses SByteValue, matching the element type of
                            // the input arrays.
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (long)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[index] /= ((long)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (long)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((long)values[i][index]);
                    }
                }
            }
        }
        /// <summary>
        /// Widens sbytes to int, truncating toward zero, so 5 and -2 give -2.
        /// </summary>
        internal override void Operate(sbyte[][] values, int[] res, int count)
        {
            if (_disallowOverflow)
            {
                // Int32Value supplies the sentinel for null rows.
                int nullValue = _holder.NullValue.Int32Value;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.SByteValue == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (int)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            // Even -128 / -1 = 128 fits in int, so the quotient is exact apart
                            // from truncation.
                            res[index] /= ((int)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (int)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((int)values[i][index]);
                    }
                }
            }
        }
        /// <summary>
        /// Widens sbytes to short exactly. Each step divides in int and narrows back, and every
        /// sbyte quotient, including 128, fits in short.
        /// </summary>
        internal override void Operate(sbyte[][] values, short[] res, int count)
        {
            if (_disallowOverflow)
            {
                // Int16Value supplies the sentinel for null rows.
                short nullValue = _holder.NullValue.Int16Value;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.SByteValue == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (short)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[index] /= ((short)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (short)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((short)values[i][index]);
                    }
                }
            }
        }
        /// <summary>
        /// Divides sbytes into an sbyte result. The only quotient out of range, -128 / -1 = 128,
        /// wraps to -128 in an unchecked context, and every other quotient fits.
        /// </summary>
        internal override void Operate(sbyte[][] values, sbyte[] res, int count)
        {
            if (_disallowOverflow)
            {
                // The sentinel for the result is read through SByteValue, the same accessor the
                // source check uses on each column.
                sbyte nullValue = _holder.NullValue.SByteValue;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.SByteValue == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (sbyte)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            // The division happens in int after promotion, and the compound
                            // assignment narrows the result back to sbyte.
                            res[index] /= ((sbyte)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (sbyte)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((sbyte)values[i][index]);
                    }
                }
            }
        }

        /// <summary>
        /// Reinterprets negative sbytes as bytes in an unchecked context, so -1 enters as 255 and
        /// -128 as 128. Inputs -1 and 2 therefore give 127.
        /// </summary>
        internal override void Operate(sbyte[][] values, byte[] res, int count)
        {
            if (_disallowOverflow)
            {
                // ByteValue supplies the sentinel for null rows.
                byte nullValue = _holder.NullValue.ByteValue;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.SByteValue == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (byte)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[index] /= ((byte)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (byte)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((byte)values[i][index]);
                    }
                }
            }
        }

        /// <summary>
        /// Negative sbytes become high code values in an unchecked context, so -1 enters as 65535,
        /// and division is then unsigned.
        /// </summary>
        internal override void Operate(sbyte[][] values, char[] res, int count)
        {
            if (_disallowOverflow)
            {
                // CharValue supplies the sentinel for null rows.
                char nullValue = _holder.NullValue.CharValue;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.SByteValue == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (char)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[index] /= ((char)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (char)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((char)values[i][index]);
                    }
                }
            }
        }

        /// <summary>
        /// Exact conversion to double. 1 and 0 give positive infinity, -1 and 0 give negative
        /// infinity, and none of them throws.
        /// </summary>
        internal override void Operate(sbyte[][] values, double[] res, int count)
        {
            if (_disallowOverflow)
            {
                // DoubleValue supplies the sentinel for null rows.
                double nullValue = _holder.NullValue.DoubleValue;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.SByteValue == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (double)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[index] /= ((double)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (double)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((double)values[i][index]);
                    }
                }
            }
        }

        /// <summary>
        /// Every sbyte converts to float exactly, so precision is lost only in the quotients. For
        /// example, 1 and 3 give the float nearest to one third.
        /// </summary>
        internal override void Operate(sbyte[][] values, float[] res, int count)
        {
            if (_disallowOverflow)
            {
                // SingleValue supplies the sentinel for null rows.
                float nullValue = _holder.NullValue.SingleValue;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.SByteValue == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (float)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[index] /= ((float)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (float)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((float)values[i][index]);
                    }
                }
            }
        }

        /// <summary>
        /// Exact conversion to decimal and decimal division, so -7 and 2 give -3.5. A zero divisor
        /// throws DivideByZeroException.
        /// </summary>
        internal override void Operate(sbyte[][] values, decimal[] res, int count)
        {
            if (_disallowOverflow)
            {
                // DecimalValue supplies the sentinel for null rows.
                decimal nullValue = _holder.NullValue.DecimalValue;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.SByteValue == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (decimal)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[index] /= ((decimal)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (decimal)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((decimal)values[i][index]);
                    }
                }
            }
        }

        /// <summary>
        /// Widens bytes, which are always 0 to 255, to long exactly, so quotients are non-negative
        /// and 255 and 4 give 63.
        /// </summary>
        internal override void Operate(byte[][] values, long[] res, int count)
        {
            if (_disallowOverflow)
            {
                // Int64Value supplies the sentinel for null rows.
                long nullValue = _holder.NullValue.Int64Value;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.ByteValue == values[i][index])
                        {
                            // The source check uses ByteValue from each input column.
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (long)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[index] /= ((long)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (long)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((long)values[i][index]);
                    }
                }
            }
        }
        /// <summary>
        /// Widens bytes to int exactly, and no step can overflow, so only a zero divisor can throw.
        /// </summary>
        internal override void Operate(byte[][] values, int[] res, int count)
        {
            if (_disallowOverflow)
            {
                // Int32Value supplies the sentinel for null rows.
                int nullValue = _holder.NullValue.Int32Value;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.ByteValue == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (int)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[index] /= ((int)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (int)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((int)values[i][index]);
                    }
                }
            }
        }
        /// <summary>
        /// Bytes fit in short, so after widening, dividing in int and narrowing back every quotient
        /// keeps its value. For example, 200 and 3 give 66.
        /// </summary>
        internal override void Operate(byte[][] values, short[] res, int count)
        {
            if (_disallowOverflow)
            {
                // Int16Value supplies the sentinel for null rows.
                short nullValue = _holder.NullValue.Int16Value;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.ByteValue == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (short)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[index] /= ((short)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (short)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((short)values[i][index]);
                    }
                }
            }
        }

        /// <summary>
        /// Bytes above 127 turn negative when narrowed to sbyte in an unchecked context, so 200
        /// enters as -56, and 200 and 2 give -28.
        /// </summary>
        internal override void Operate(byte[][] values, sbyte[] res, int count)
        {
            if (_disallowOverflow)
            {
                // SByteValue supplies the sentinel for null rows.
                sbyte nullValue = _holder.NullValue.SByteValue;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.ByteValue == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (sbyte)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            // The divisor is narrowed too, so a byte divisor of 255 becomes -1
                            // when unchecked and flips the sign of the quotient.
                            res[index] /= ((sbyte)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (sbyte)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((sbyte)values[i][index]);
                    }
                }
            }
        }

        /// <summary>
        /// Byte division runs in int after promotion, and the quotient always fits back in 0 to
        /// 255, so 255 and 2 give 127 with no wrap.
        /// </summary>
        internal override void Operate(byte[][] values, byte[] res, int count)
        {
            if (_disallowOverflow)
            {
                // ByteValue supplies both the written sentinel and, on each column, the value that
                // counts as null.
                byte nullValue = _holder.NullValue.ByteValue;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.ByteValue == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (byte)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[index] /= ((byte)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (byte)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((byte)values[i][index]);
                    }
                }
            }
        }

        /// <summary>
        /// Bytes convert to char code values 0 to 255 exactly, so division behaves like unsigned
        /// integer division, and 250 and 3 give code value 83.
        /// </summary>
        internal override void Operate(byte[][] values, char[] res, int count)
        {
            if (_disallowOverflow)
            {
                // CharValue supplies the sentinel for null rows.
                char nullValue = _holder.NullValue.CharValue;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.ByteValue == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (char)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[index] /= ((char)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (char)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((char)values[i][index]);
                    }
                }
            }
        }

        /// <summary>
        /// Exact conversion to double, so 1 and 4 give 0.25. A zero divisor gives infinity or NaN
        /// and never throws.
        /// </summary>
        internal override void Operate(byte[][] values, double[] res, int count)
        {
            if (_disallowOverflow)
            {
                // DoubleValue supplies the sentinel for null rows.
                double nullValue = _holder.NullValue.DoubleValue;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.ByteValue == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (double)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[index] /= ((double)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (double)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((double)values[i][index]);
                    }
                }
            }
        }

        /// <summary>
        /// Every byte converts to float exactly. Division by zero gives infinity or NaN.
        /// </summary>
        internal override void Operate(byte[][] values, float[] res, int count)
        {
            if (_disallowOverflow)
            {
                // SingleValue supplies the sentinel for null rows.
                float nullValue = _holder.NullValue.SingleValue;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.ByteValue == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (float)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[index] /= ((float)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (float)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((float)values[i][index]);
                    }
                }
            }
        }

        /// <summary>
        /// Exact conversion and decimal division, so 255 and 2 give 127.5. A zero divisor throws
        /// DivideByZeroException.
        /// </summary>
        internal override void Operate(byte[][] values, decimal[] res, int count)
        {
            if (_disallowOverflow)
            {
                // DecimalValue supplies the sentinel for null rows.
                decimal nullValue = _holder.NullValue.DecimalValue;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.ByteValue == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (decimal)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[index] /= ((decimal)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (decimal)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((decimal)values[i][index]);
                    }
                }
            }
        }

        /// <summary>
        /// Char inputs take part as their code values 0 to 65535, widened exactly to long, so code
        /// values 100 and 7 give 14.
        /// </summary>
        internal override void Operate(char[][] values, long[] res, int count)
        {
            if (_disallowOverflow)
            {
                // Int64Value supplies the sentinel for null rows.
                long nullValue = _holder.NullValue.Int64Value;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.CharValue == values[i][index])
                        {
                            // The null test compares chars with the column's CharValue, so
                            // matching is by exact code value.
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (long)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[index] /= ((long)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (long)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((long)values[i][index]);
                    }
                }
            }
        }
        /// <summary>
        /// Widens char code values to int exactly, with non-negative quotients, so 65535 and 2 give
        /// 32767.
        /// </summary>
        internal override void Operate(char[][] values, int[] res, int count)
        {
            if (_disallowOverflow)
            {
                // Int32Value supplies the sentinel for null rows.
                int nullValue = _holder.NullValue.Int32Value;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.CharValue == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (int)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[index] /= ((int)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (int)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((int)values[i][index]);
                    }
                }
            }
        }
        /// <summary>
        /// Code values above 32767 turn negative when narrowed to short in an unchecked context, so
        /// 40000 enters as -25536, and the division is then signed.
        /// </summary>
        internal override void Operate(char[][] values, short[] res, int count)
        {
            if (_disallowOverflow)
            {
                // Int16Value supplies the sentinel for null rows.
                short nullValue = _holder.NullValue.Int16Value;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.CharValue == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (short)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[index] /= ((short)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (short)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((short)values[i][index]);
                    }
                }
            }
        }

        /// <summary>
        /// Narrows code values to sbyte, so in an unchecked context 200 enters as -56 and 65 keeps
        /// its value.
        /// </summary>
        internal override void Operate(char[][] values, sbyte[] res, int count)
        {
            if (_disallowOverflow)
            {
                // SByteValue supplies the sentinel for null rows.
                sbyte nullValue = _holder.NullValue.SByteValue;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.CharValue == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (sbyte)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            // A code value that is a multiple of 256 narrows to 0 and throws
                            // DivideByZeroException when used as a divisor.
                            res[index] /= ((sbyte)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (sbyte)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((sbyte)values[i][index]);
                    }
                }
            }
        }

        /// <summary>
        /// Narrows code values to byte, keeping only the low 8 bits in an unchecked context, so 300
        /// enters as 44.
        /// </summary>
        internal override void Operate(char[][] values, byte[] res, int count)
        {
            if (_disallowOverflow)
            {
                // ByteValue supplies the sentinel for null rows.
                byte nullValue = _holder.NullValue.ByteValue;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.CharValue == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (byte)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[index] /= ((byte)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (byte)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((byte)values[i][index]);
                    }
                }
            }
        }

        /// <summary>
        /// Divides chars into a char result. Code values are promoted to int, divided without a
        /// sign, and narrowed back, and the quotient always fits, so 90 and 2 give code value 45.
        /// </summary>
        internal override void Operate(char[][] values, char[] res, int count)
        {
            if (_disallowOverflow)
            {
                // CharValue supplies both the written sentinel and, on each column, the code value
                // that counts as null.
                char nullValue = _holder.NullValue.CharValue;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.CharValue == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (char)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[index] /= ((char)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (char)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((char)values[i][index]);
                    }
                }
            }
        }

        /// <summary>
        /// Converts code values exactly to double, so 1 and 2 give 0.5. A zero divisor gives
        /// infinity or NaN.
        /// </summary>
        internal override void Operate(char[][] values, double[] res, int count)
        {
            if (_disallowOverflow)
            {
                // DoubleValue supplies the sentinel for null rows.
                double nullValue = _holder.NullValue.DoubleValue;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.CharValue == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (double)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[index] /= ((double)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (double)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((double)values[i][index]);
                    }
                }
            }
        }

        /// <summary>
        /// Every code value fits in float's mantissa, so conversion is exact and rounding happens
        /// only when dividing.
        /// </summary>
        internal override void Operate(char[][] values, float[] res, int count)
        {
            if (_disallowOverflow)
            {
                // SingleValue supplies the sentinel for null rows.
                float nullValue = _holder.NullValue.SingleValue;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.CharValue == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (float)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[index] /= ((float)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (float)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((float)values[i][index]);
                    }
                }
            }
        }

        /// <summary>
        /// Exact conversion and decimal division, so code values 9 and 4 give 2.25. A zero divisor
        /// throws DivideByZeroException.
        /// </summary>
        internal override void Operate(char[][] values, decimal[] res, int count)
        {
            if (_disallowOverflow)
            {
                // DecimalValue supplies the sentinel for null rows.
                decimal nullValue = _holder.NullValue.DecimalValue;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.CharValue == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (decimal)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[index] /= ((decimal)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (decimal)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((decimal)values[i][index]);
                    }
                }
            }
        }

        /// <summary>
        /// Truncates each double toward zero before dividing, so 7.9 and 2.5 become 7 and 2 and
        /// give 3, not 3.16. A divisor with magnitude below 1, such as 0.5, becomes 0 and throws
        /// DivideByZeroException. NaN or out-of-range doubles give an unspecified long in an
        /// unchecked context.
        /// </summary>
        internal override void Operate(double[][] values, long[] res, int count)
        {
            if (_disallowOverflow)
            {
                // Int64Value supplies the sentinel for null rows.
                long nullValue = _holder.NullValue.Int64Value;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.DoubleValue == values[i][index])
                        {
                            // The comparison is exact double ==. A NaN sentinel would never match,
                            // because NaN is not equal to itself.
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (long)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[index] /= ((long)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (long)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((long)values[i][index]);
                    }
                }
            }
        }
        /// <summary>
        /// Truncates doubles toward zero to int before dividing, so -3.7 enters as -3. Divisors
        /// between -1 and 1 become 0 and throw DivideByZeroException.
        /// </summary>
        internal override void Operate(double[][] values, int[] res, int count)
        {
            if (_disallowOverflow)
            {
                // Int32Value supplies the sentinel for null rows.
                int nullValue = _holder.NullValue.Int32Value;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.DoubleValue == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (int)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            // Each divisor is truncated on its own, so 10, 2.9 and 2.9 give 10 / 2
                            // / 2 = 2.
                            res[index] /= ((int)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (int)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((int)values[i][index]);
                    }
                }
            }
        }
        /// <summary>
        /// Truncates doubles to short. In-range values lose only their fraction, and values outside
        /// short's range give unspecified results when unchecked.
        /// </summary>
        internal override void Operate(double[][] values, short[] res, int count)
        {
            if (_disallowOverflow)
            {
                // Int16Value supplies the sentinel for null rows.
                short nullValue = _holder.NullValue.Int16Value;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.DoubleValue == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (short)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[index] /= ((short)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (short)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((short)values[i][index]);
                    }
                }
            }
        }

        /// <summary>
        /// Truncates doubles to sbyte, so 127.9 enters as 127. Values beyond -128 to 127 are
        /// unspecified when unchecked.
        /// </summary>
        internal override void Operate(double[][] values, sbyte[] res, int count)
        {
            if (_disallowOverflow)
            {
                // SByteValue supplies the sentinel for null rows.
                sbyte nullValue = _holder.NullValue.SByteValue;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.DoubleValue == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (sbyte)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            // A divisor such as 0.99 truncates to 0 and throws
                            // DivideByZeroException.
                            res[index] /= ((sbyte)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (sbyte)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((sbyte)values[i][index]);
                    }
                }
            }
        }

        /// <summary>
        /// Truncates doubles to byte, so 2.5 enters as 2. Negative or larger values fall outside 0
        /// to 255 and are unspecified when unchecked.
        /// </summary>
        internal override void Operate(double[][] values, byte[] res, int count)
        {
            if (_disallowOverflow)
            {
                // ByteValue supplies the sentinel for null rows.
                byte nullValue = _holder.NullValue.ByteValue;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.DoubleValue == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (byte)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[index] /= ((byte)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (byte)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((byte)values[i][index]);
                    }
                }
            }
        }

        /// <summary>
        /// Truncates doubles to char code values, so 65.7 enters as 65. The dividend goes through
        /// ushort before char, while the divisors are cast straight to char. Both give the same
        /// code value for inputs from 0 to 65535.
        /// </summary>
        internal override void Operate(double[][] values, char[] res, int count)
        {
            if (_disallowOverflow)
            {
                // CharValue supplies the sentinel for null rows.
                char nullValue = _holder.NullValue.CharValue;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.DoubleValue == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        // The dividend passes through ushort first, which truncates toward zero
                        // just as the direct char cast used for the divisors does.
                        res[index] = (char)(ushort)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[index] /= ((char)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (char)(ushort)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((char)values[i][index]);
                    }
                }
            }
        }

        /// <summary>
        /// The casts change nothing here, so each row is IEEE double division of the inputs: 1 and
        /// 0 give positive infinity, and 0 and 0 give NaN.
        /// </summary>
        internal override void Operate(double[][] values, double[] res, int count)
        {
            if (_disallowOverflow)
            {
                // DoubleValue supplies the sentinel for null rows.
                double nullValue = _holder.NullValue.DoubleValue;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.DoubleValue == values[i][index])
                        {
                            // Exact == comparison means a sentinel such as -1.0 matches only an
                            // input of exactly -1.0.
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (double)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[index] /= ((double)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (double)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((double)values[i][index]);
                    }
                }
            }
        }

        /// <summary>
        /// Narrows each double to float before dividing. Values beyond float's range become
        /// infinity, so 1e40 enters as positive infinity, and 0.1 rounds to the nearest float.
        /// </summary>
        internal override void Operate(double[][] values, float[] res, int count)
        {
            if (_disallowOverflow)
            {
                // SingleValue supplies the sentinel for null rows.
                float nullValue = _holder.NullValue.SingleValue;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.DoubleValue == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (float)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            // Very small doubles can narrow to 0 and give infinity as divisors
                            // instead of throwing.
                            res[index] /= ((float)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (float)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((float)values[i][index]);
                    }
                }
            }
        }

        /// <summary>
        /// The (decimal) conversion throws OverflowException for NaN, infinity or magnitudes beyond
        /// about 7.9e28. Values too small for decimal become 0, and as divisors they then throw
        /// DivideByZeroException.
        /// </summary>
        internal override void Operate(double[][] values, decimal[] res, int count)
        {
            if (_disallowOverflow)
            {
                // DecimalValue supplies the sentinel for null rows.
                decimal nullValue = _holder.NullValue.DecimalValue;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.DoubleValue == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        // The dividend's conversion is where NaN or infinity in the first input
                        // array raises OverflowException.
                        res[index] = (decimal)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[index] /= ((decimal)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (decimal)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((decimal)values[i][index]);
                    }
                }
            }
        }

        /// <summary>
        /// Truncates floats toward zero to long, so 2.75 enters as 2. Divisors with magnitude below
        /// 1 become 0 and throw DivideByZeroException, and NaN or out-of-range floats give
        /// unspecified longs when unchecked.
        /// </summary>
        internal override void Operate(float[][] values, long[] res, int count)
        {
            if (_disallowOverflow)
            {
                // Int64Value supplies the sentinel for null rows.
                long nullValue = _holder.NullValue.Int64Value;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.SingleValue == values[i][index])
                        {
                            // The comparison is exact float ==, so a NaN sentinel would never
                            // match.
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (long)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[index] /= ((long)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (long)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((long)values[i][index]);
                    }
                }
            }
        }
        /// <summary>
        /// Truncates floats to int before dividing, so 9.99 and 3.5 become 9 and 3 and give 3.
        /// </summary>
        internal override void Operate(float[][] values, int[] res, int count)
        {
            if (_disallowOverflow)
            {
                // Int32Value supplies the sentinel for null rows.
                int nullValue = _holder.NullValue.Int32Value;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.SingleValue == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (int)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[index] /= ((int)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (int)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((int)values[i][index]);
                    }
                }
            }
        }
        /// <summary>
        /// Truncates floats to short. Only the fraction is lost inside -32768 to 32767, and values
        /// outside that range are unspecified when unchecked.
        /// </summary>
        internal override void Operate(float[][] values, short[] res, int count)
        {
            if (_disallowOverflow)
            {
                // Int16Value supplies the sentinel for null rows.
                short nullValue = _holder.NullValue.Int16Value;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.SingleValue == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (short)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[index] /= ((short)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (short)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((short)values[i][index]);
                    }
                }
            }
        }

        /// <summary>
        /// Truncates floats to sbyte, so -5.5 enters as -5. Results are unspecified outside -128 to
        /// 127 when unchecked.
        /// </summary>
        internal override void Operate(float[][] values, sbyte[] res, int count)
        {
            if (_disallowOverflow)
            {
                // SByteValue supplies the sentinel for null rows.
                sbyte nullValue = _holder.NullValue.SByteValue;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.SingleValue == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (sbyte)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[index] /= ((sbyte)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (sbyte)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((sbyte)values[i][index]);
                    }
                }
            }
        }

        /// <summary>
        /// Truncates floats to byte, so 200.9 enters as 200. A divisor such as 0.4 becomes 0 and
        /// throws DivideByZeroException.
        /// </summary>
        internal override void Operate(float[][] values, byte[] res, int count)
        {
            if (_disallowOverflow)
            {
                // ByteValue supplies the sentinel for null rows.
                byte nullValue = _holder.NullValue.ByteValue;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.SingleValue == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (byte)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[index] /= ((byte)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (byte)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((byte)values[i][index]);
                    }
                }
            }
        }

        /// <summary>
        /// Truncates floats to char code values. The dividend goes through ushort before char,
        /// while the divisors are cast straight to char, and both agree for inputs from 0 to 65535.
        /// </summary>
        internal override void Operate(float[][] values, char[] res, int count)
        {
            if (_disallowOverflow)
            {
                // CharValue supplies the sentinel for null rows.
                char nullValue = _holder.NullValue.CharValue;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.SingleValue == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (char)(ushort)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[index] /= ((char)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (char)(ushort)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((char)values[i][index]);
                    }
                }
            }
        }

        /// <summary>
        /// Widening float to double is exact but keeps the float's rounding, so 0.1f enters as
        /// 0.100000001490116119384765625.
        /// </summary>
        internal override void Operate(float[][] values, double[] res, int count)
        {
            if (_disallowOverflow)
            {
                // DoubleValue supplies the sentinel for null rows.
                double nullValue = _holder.NullValue.DoubleValue;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.SingleValue == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (double)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[index] /= ((double)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (double)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((double)values[i][index]);
                    }
                }
            }
        }

        /// <summary>
        /// The casts change nothing, so this is single-precision division: 1 and 3 give the float
        /// nearest one third, and a zero divisor gives infinity or NaN.
        /// </summary>
        internal override void Operate(float[][] values, float[] res, int count)
        {
            if (_disallowOverflow)
            {
                // SingleValue supplies the sentinel for null rows.
                float nullValue = _holder.NullValue.SingleValue;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.SingleValue == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (float)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[index] /= ((float)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (float)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((float)values[i][index]);
                    }
                }
            }
        }

        /// <summary>
        /// Converting a float to decimal throws OverflowException for NaN, infinity or values
        /// beyond decimal's range, and tiny values become 0, which then throws
        /// DivideByZeroException as a divisor.
        /// </summary>
        internal override void Operate(float[][] values, decimal[] res, int count)
        {
            if (_disallowOverflow)
            {
                // DecimalValue supplies the sentinel for null rows.
                decimal nullValue = _holder.NullValue.DecimalValue;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.SingleValue == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (decimal)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[index] /= ((decimal)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (decimal)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((decimal)values[i][index]);
                    }
                }
            }
        }

        /// <summary>
        /// Converting decimal to long rounds toward zero, so 7.9 enters as 7, and it throws
        /// OverflowException when the value is out of range whatever the checked context.
        /// </summary>
        internal override void Operate(decimal[][] values, long[] res, int count)
        {
            if (_disallowOverflow)
            {
                // Int64Value supplies the sentinel for null rows.
                long nullValue = _holder.NullValue.Int64Value;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.DecimalValue == values[i][index])
                        {
                            // Decimal == compares numeric value regardless of scale, so an input
                            // of 1.00 matches a sentinel of 1.0.
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (long)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[index] /= ((long)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (long)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((long)values[i][index]);
                    }
                }
            }
        }
        /// <summary>
        /// Decimal to int truncates toward zero and throws OverflowException outside int's range,
        /// so 3000000000 throws instead of wrapping.
        /// </summary>
        internal override void Operate(decimal[][] values, int[] res, int count)
        {
            if (_disallowOverflow)
            {
                // Int32Value supplies the sentinel for null rows.
                int nullValue = _holder.NullValue.Int32Value;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.DecimalValue == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (int)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            // A divisor such as 0.5 truncates to 0 and throws
                            // DivideByZeroException.
                            res[index] /= ((int)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (int)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((int)values[i][index]);
                    }
                }
            }
        }
        /// <summary>
        /// Decimal to short truncates toward zero and throws OverflowException for values outside
        /// -32768 to 32767.
        /// </summary>
        internal override void Operate(decimal[][] values, short[] res, int count)
        {
            if (_disallowOverflow)
            {
                // Int16Value supplies the sentinel for null rows.
                short nullValue = _holder.NullValue.Int16Value;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.DecimalValue == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (short)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[index] /= ((short)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (short)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((short)values[i][index]);
                    }
                }
            }
        }

        /// <summary>
        /// Decimal to sbyte throws OverflowException outside -128 to 127, so 200 throws rather than
        /// becoming -56.
        /// </summary>
        internal override void Operate(decimal[][] values, sbyte[] res, int count)
        {
            if (_disallowOverflow)
            {
                // SByteValue supplies the sentinel for null rows.
                sbyte nullValue = _holder.NullValue.SByteValue;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.DecimalValue == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (sbyte)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[index] /= ((sbyte)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (sbyte)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((sbyte)values[i][index]);
                    }
                }
            }
        }

        /// <summary>
        /// Decimal to byte throws OverflowException for any value outside 0 to 255, so -1 throws
        /// rather than becoming 255.
        /// </summary>
        internal override void Operate(decimal[][] values, byte[] res, int count)
        {
            if (_disallowOverflow)
            {
                // ByteValue supplies the sentinel for null rows.
                byte nullValue = _holder.NullValue.ByteValue;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.DecimalValue == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (byte)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[index] /= ((byte)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (byte)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((byte)values[i][index]);
                    }
                }
            }
        }

        /// <summary>
        /// Decimal to char truncates toward zero and throws OverflowException for values outside 0
        /// to 65535. In range, 66.9 becomes code value 66.
        /// </summary>
        internal override void Operate(decimal[][] values, char[] res, int count)
        {
            if (_disallowOverflow)
            {
                // CharValue supplies the sentinel for null rows.
                char nullValue = _holder.NullValue.CharValue;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.DecimalValue == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (char)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[index] /= ((char)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (char)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((char)values[i][index]);
                    }
                }
            }
        }

        /// <summary>
        /// Converting decimal to double never throws but may lose digits, so a 28-digit value is
        /// rounded to the nearest double before dividing.
        /// </summary>
        internal override void Operate(decimal[][] values, double[] res, int count)
        {
            if (_disallowOverflow)
            {
                // DoubleValue supplies the sentinel for null rows.
                double nullValue = _holder.NullValue.DoubleValue;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.DecimalValue == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (double)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[index] /= ((double)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (double)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((double)values[i][index]);
                    }
                }
            }
        }

        /// <summary>
        /// Decimal to float rounds to the nearest float, so 0.1 enters as about 0.100000001, and a
        /// zero divisor gives infinity or NaN.
        /// </summary>
        internal override void Operate(decimal[][] values, float[] res, int count)
        {
            if (_disallowOverflow)
            {
                // SingleValue supplies the sentinel for null rows.
                float nullValue = _holder.NullValue.SingleValue;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.DecimalValue == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (float)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[index] /= ((float)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (float)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((float)values[i][index]);
                    }
                }
            }
        }

        /// <summary>
        /// No conversion happens, so this is pure decimal division: 10 and 3 give
        /// 3.3333333333333333333333333333, and a zero divisor throws DivideByZeroException.
        /// </summary>
        internal override void Operate(decimal[][] values, decimal[] res, int count)
        {
            if (_disallowOverflow)
            {
                // DecimalValue supplies the sentinel for null rows.
                decimal nullValue = _holder.NullValue.DecimalValue;
                for (int index = 0; index < count; index++)
                {
                    //calculate res[index]
                    bool found = false;
                    //each element in values
                    for (int i = 0; i < values.Length; i++)
                    {
                        //if AllowNull, select NullValue if found
                        if (_columns[i].AllowNull && _columns[i].NullValue.DecimalValue == values[i][index])
                        {
                            res[index] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[index] = (decimal)(values[0][index]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            // A quotient beyond decimal's range throws OverflowException.
                            res[index] /= ((decimal)values[i][index]);
                        }
                    }
                    if (_wrongValue)
                        break;
                }
            }
            else
            {
                for (int index = 0; index < count && !_wrongValue; index++)
                {
                    res[index] = (decimal)(values[0][index]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[index] /= ((decimal)values[i][index]);
                    }
                }
            }
        }
    }
}
