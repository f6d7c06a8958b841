namespace C1.DataEngine
{
    /// <summary>
    /// Adds column 0, always of short values, to column 1 row by row, once per pairing of
    /// second-operand type and result type. _columns[0] and _columns[1] describe col1 and col2,
    /// because their markers are compared against those arrays. Every overload has the same shape:
    /// a marker-aware loop when _allowNull is set, and a plain loop otherwise.
    /// </summary>
#if REPEATED_MEMBER
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true), SmartAssembly.Attributes.DoNotObfuscateType]
#endif
    internal partial class AdditionBinary : BinaryOperation
    {
        /// <summary>
        /// short plus int is computed as int and then narrowed to sbyte. Only the low 8 bits are
        /// kept, so 100 + 50 = 150 is stored as -106. This assumes the build has no overflow
        /// checking; with it on, such rows would throw instead.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, sbyte[] res, int count)
        {
            // When _allowNull is false, no marker is checked at all. Every row is added, even one
            // whose value happens to equal a column's marker.
            if (_allowNull)
            {
                // Each input's own AllowNull decides whether its marker is tested, so one input
                // can carry missing rows while the other does not.
                bool nulls1 = _columns[0].AllowNull, nulls2 = _columns[1].AllowNull;
                // The 0 here is only a placeholder. The nulls1 && guard below short-circuits
                // first, so when a column has no marker, rows holding 0 are never taken as
                // missing.
                short null1 = nulls1 ? _columns[0].NullValue.shortValue : (short)0;
                // The int marker is compared with int values, so the marker must be stored in the
                // int slot of NullValue for this pairing.
                int null2 = nulls2 ? _columns[1].NullValue.intValue : 0;
                // The output marker comes from the result column, not from either input. A missing
                // row therefore gets the output type's own marker. A real sum equal to that marker
                // is stored as it is and reads the same as a missing row.
                sbyte nullRes = _resultColumn.NullValue.sbyteValue;
                // _cancelled is checked before each row. On cancel, rows from the stopping index
                // up to count - 1 keep whatever res held before. If count is zero or negative,
                // nothing is written. col1, col2 and res must each hold at least count elements.
                for (int i = 0; i < count && !_cancelled; i++)
                    if ((nulls1 && null1 == col1[i]) || (nulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] + col2[i]);
        }

        /// <summary>
        /// The int sum is narrowed to byte, so only its low 8 bits survive. For example, 200 + 100
        /// = 300 becomes 44, and -1 + 0 becomes 255.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool nulls1 = _columns[0].AllowNull, nulls2 = _columns[1].AllowNull;
                short null1 = nulls1 ? _columns[0].NullValue.shortValue : (short)0;
                int null2 = nulls2 ? _columns[1].NullValue.intValue : 0;
                byte nullRes = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if ((nulls1 && null1 == col1[i]) || (nulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] + col2[i]);
        }

        internal override void Op(short[] col1, int[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool nulls1 = _columns[0].AllowNull, nulls2 = _columns[1].AllowNull;
                short null1 = nulls1 ? _columns[0].NullValue.shortValue : (short)0;
                int null2 = nulls2 ? _columns[1].NullValue.intValue : 0;
                char nullRes = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if ((nulls1 && null1 == col1[i]) || (nulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (char)(col1[i] + col2[i]);
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] + col2[i]);
        }

        /// <summary>
        /// The short is widened to double before the add, so no int overflow happens. For example,
        /// 1 + int.MaxValue arrives as 2147483648.0.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool nulls1 = _columns[0].AllowNull, nulls2 = _columns[1].AllowNull;
                short null1 = nulls1 ? _columns[0].NullValue.shortValue : (short)0;
                int null2 = nulls2 ? _columns[1].NullValue.intValue : 0;
                double nullRes = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if ((nulls1 && null1 == col1[i]) || (nulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = ((double)col1[i] + col2[i]);
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = ((double)col1[i] + col2[i]);
        }

        /// <summary>
        /// The sum is formed as int, then converted to float, which holds whole numbers exactly
        /// only up to 16,777,216. For example, 16,777,217 is stored as 16,777,216. Any int overflow
        /// happens before the conversion.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool nulls1 = _columns[0].AllowNull, nulls2 = _columns[1].AllowNull;
                short null1 = nulls1 ? _columns[0].NullValue.shortValue : (short)0;
                int null2 = nulls2 ? _columns[1].NullValue.intValue : 0;
                float nullRes = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if ((nulls1 && null1 == col1[i]) || (nulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (col1[i] + col2[i]);
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (col1[i] + col2[i]);
        }

        /// <summary>
        /// The short is widened to decimal before the add, so no int overflow happens.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool nulls1 = _columns[0].AllowNull, nulls2 = _columns[1].AllowNull;
                short null1 = nulls1 ? _columns[0].NullValue.shortValue : (short)0;
                int null2 = nulls2 ? _columns[1].NullValue.intValue : 0;
                decimal nullRes = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if ((nulls1 && null1 == col1[i]) || (nulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = ((decimal)col1[i] + col2[i]);
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = ((decimal)col1[i] + col2[i]);
        }

        /// <summary>
        /// Two shorts always sum to between -65,536 and 65,534 as int, which fits long exactly.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool nulls1 = _columns[0].AllowNull, nulls2 = _columns[1].AllowNull;
                short null1 = nulls1 ? _columns[0].NullValue.shortValue : (short)0;
                short null2 = nulls2 ? _columns[1].NullValue.shortValue : (short)0;
                long nullRes = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if ((nulls1 && null1 == col1[i]) || (nulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (col1[i] + col2[i]);
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (col1[i] + col2[i]);
        }

        /// <summary>
        /// The short-plus-short sum, -65,536 to 65,534, always fits int, so this pairing never
        /// overflows.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool nulls1 = _columns[0].AllowNull, nulls2 = _columns[1].AllowNull;
                short null1 = nulls1 ? _columns[0].NullValue.shortValue : (short)0;
                short null2 = nulls2 ? _columns[1].NullValue.shortValue : (short)0;
                int nullRes = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if ((nulls1 && null1 == col1[i]) || (nulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (col1[i] + col2[i]);
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (col1[i] + col2[i]);
        }

        /// <summary>
        /// The sum is narrowed back to 16 bits. For example, 30000 + 10000 = 40000 becomes -25536,
        /// and -30000 + -10000 becomes 25536.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool nulls1 = _columns[0].AllowNull, nulls2 = _columns[1].AllowNull;
                short null1 = nulls1 ? _columns[0].NullValue.shortValue : (short)0;
                short null2 = nulls2 ? _columns[1].NullValue.shortValue : (short)0;
                short nullRes = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if ((nulls1 && null1 == col1[i]) || (nulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] + col2[i]);
        }

        /// <summary>
        /// Only the low 8 bits of the sum are kept. For example, 100 + 28 = 128 becomes -128.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool nulls1 = _columns[0].AllowNull, nulls2 = _columns[1].AllowNull;
                short null1 = nulls1 ? _columns[0].NullValue.shortValue : (short)0;
                short null2 = nulls2 ? _columns[1].NullValue.shortValue : (short)0;
                sbyte nullRes = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if ((nulls1 && null1 == col1[i]) || (nulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] + col2[i]);
        }

        /// <summary>
        /// Only the low 8 bits of the sum are kept. For example, 255 + 1 = 256 becomes 0, and -2 +
        /// 1 = -1 becomes 255.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool nulls1 = _columns[0].AllowNull, nulls2 = _columns[1].AllowNull;
                short null1 = nulls1 ? _columns[0].NullValue.shortValue : (short)0;
                short null2 = nulls2 ? _columns[1].NullValue.shortValue : (short)0;
                byte nullRes = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if ((nulls1 && null1 == col1[i]) || (nulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] + col2[i]);
        }

        internal override void Op(short[] col1, short[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool nulls1 = _columns[0].AllowNull, nulls2 = _columns[1].AllowNull;
                short null1 = nulls1 ? _columns[0].NullValue.shortValue : (short)0;
                short null2 = nulls2 ? _columns[1].NullValue.shortValue : (short)0;
                char nullRes = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if ((nulls1 && null1 == col1[i]) || (nulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (char)(col1[i] + col2[i]);
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] + col2[i]);
        }

        /// <summary>
        /// The sum, -65,536 to 65,534, is exact as int and again as double.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool nulls1 = _columns[0].AllowNull, nulls2 = _columns[1].AllowNull;
                short null1 = nulls1 ? _columns[0].NullValue.shortValue : (short)0;
                short null2 = nulls2 ? _columns[1].NullValue.shortValue : (short)0;
                double nullRes = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if ((nulls1 && null1 == col1[i]) || (nulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (col1[i] + col2[i]);
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (col1[i] + col2[i]);
        }

        /// <summary>
        /// The sum stays within ±65,536, well inside the range float holds exactly, so no rounding
        /// happens here.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool nulls1 = _columns[0].AllowNull, nulls2 = _columns[1].AllowNull;
                short null1 = nulls1 ? _columns[0].NullValue.shortValue : (short)0;
                short null2 = nulls2 ? _columns[1].NullValue.shortValue : (short)0;
                float nullRes = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if ((nulls1 && null1 == col1[i]) || (nulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (col1[i] + col2[i]);
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (col1[i] + col2[i]);
        }

        /// <summary>
        /// The sum fits int and converts to decimal exactly.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool nulls1 = _columns[0].AllowNull, nulls2 = _columns[1].AllowNull;
                short null1 = nulls1 ? _columns[0].NullValue.shortValue : (short)0;
                short null2 = nulls2 ? _columns[1].NullValue.shortValue : (short)0;
                // As in every marker-aware loop, either input marker alone is enough to mark the
                // row missing. The second test runs only when the first fails.
                decimal nullRes = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if ((nulls1 && null1 == col1[i]) || (nulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (col1[i] + col2[i]);
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (col1[i] + col2[i]);
        }

        /// <summary>
        /// short plus sbyte spans -32,896 to 32,894, which is exact in long.
        /// </summary>
        internal override void Op(short[] col1, sbyte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool nulls1 = _columns[0].AllowNull, nulls2 = _columns[1].AllowNull;
                short null1 = nulls1 ? _columns[0].NullValue.shortValue : (short)0;
                sbyte null2 = nulls2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                long nullRes = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if ((nulls1 && null1 == col1[i]) || (nulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (col1[i] + col2[i]);
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (col1[i] + col2[i]);
        }

        /// <summary>
        /// short plus sbyte spans -32,896 to 32,894, which is exact in int.
        /// </summary>
        internal override void Op(short[] col1, sbyte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool nulls1 = _columns[0].AllowNull, nulls2 = _columns[1].AllowNull;
                short null1 = nulls1 ? _columns[0].NullValue.shortValue : (short)0;
                sbyte null2 = nulls2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                int nullRes = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if ((nulls1 && null1 == col1[i]) || (nulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (col1[i] + col2[i]);
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (col1[i] + col2[i]);
        }

        /// <summary>
        /// The sum can leave the short range at either end. For example, 32767 + 1 becomes -32768,
        /// and -32768 + -1 becomes 32767.
        /// </summary>
        internal override void Op(short[] col1, sbyte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool nulls1 = _columns[0].AllowNull, nulls2 = _columns[1].AllowNull;
                short null1 = nulls1 ? _columns[0].NullValue.shortValue : (short)0;
                sbyte null2 = nulls2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                short nullRes = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if ((nulls1 && null1 == col1[i]) || (nulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] + col2[i]);
        }

        /// <summary>
        /// Only the low 8 bits of the sum are kept. For example, 127 + 1 = 128 becomes -128.
        /// </summary>
        internal override void Op(short[] col1, sbyte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool nulls1 = _columns[0].AllowNull, nulls2 = _columns[1].AllowNull;
                short null1 = nulls1 ? _columns[0].NullValue.shortValue : (short)0;
                sbyte null2 = nulls2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                sbyte nullRes = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if ((nulls1 && null1 == col1[i]) || (nulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] + col2[i]);
        }

        /// <summary>
        /// Only the low 8 bits are kept, so negative sums wrap. For example, -1 + -1 = -2 becomes
        /// 254.
        /// </summary>
        internal override void Op(short[] col1, sbyte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool nulls1 = _columns[0].AllowNull, nulls2 = _columns[1].AllowNull;
                short null1 = nulls1 ? _columns[0].NullValue.shortValue : (short)0;
                sbyte null2 = nulls2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                byte nullRes = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if ((nulls1 && null1 == col1[i]) || (nulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] + col2[i]);
        }

        internal override void Op(short[] col1, sbyte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool nulls1 = _columns[0].AllowNull, nulls2 = _columns[1].AllowNull;
                short null1 = nulls1 ? _columns[0].NullValue.shortValue : (short)0;
                sbyte null2 = nulls2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                char nullRes = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if ((nulls1 && null1 == col1[i]) || (nulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (char)(col1[i] + col2[i]);
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] + col2[i]);
        }

        /// <summary>
        /// Sums from -32,896 to 32,894 are exact in double.
        /// </summary>
        internal override void Op(short[] col1, sbyte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool nulls1 = _columns[0].AllowNull, nulls2 = _columns[1].AllowNull;
                short null1 = nulls1 ? _columns[0].NullValue.shortValue : (short)0;
                sbyte null2 = nulls2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                double nullRes = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if ((nulls1 && null1 == col1[i]) || (nulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (col1[i] + col2[i]);
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (col1[i] + col2[i]);
        }

        /// <summary>
        /// Sums from -32,896 to 32,894 are exact in float.
        /// </summary>
        internal override void Op(short[] col1, sbyte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool nulls1 = _columns[0].AllowNull, nulls2 = _columns[1].AllowNull;
                short null1 = nulls1 ? _columns[0].NullValue.shortValue : (short)0;
                sbyte null2 = nulls2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                float nullRes = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if ((nulls1 && null1 == col1[i]) || (nulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (col1[i] + col2[i]);
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (col1[i] + col2[i]);
        }

        /// <summary>
        /// The sum fits int and converts to decimal exactly.
        /// </summary>
        internal override void Op(short[] col1, sbyte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool nulls1 = _columns[0].AllowNull, nulls2 = _columns[1].AllowNull;
                short null1 = nulls1 ? _columns[0].NullValue.shortValue : (short)0;
                sbyte null2 = nulls2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                decimal nullRes = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if ((nulls1 && null1 == col1[i]) || (nulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (col1[i] + col2[i]);
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (col1[i] + col2[i]);
        }

        /// <summary>
        /// short plus byte spans -32,768 to 33,022, which is exact in long.
        /// </summary>
        internal override void Op(short[] col1, byte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool nulls1 = _columns[0].AllowNull, nulls2 = _columns[1].AllowNull;
                short null1 = nulls1 ? _columns[0].NullValue.shortValue : (short)0;
                byte null2 = nulls2 ? _columns[1].NullValue.byteValue : (byte)0;
                long nullRes = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if ((nulls1 && null1 == col1[i]) || (nulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (col1[i] + col2[i]);
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (col1[i] + col2[i]);
        }

        /// <summary>
        /// short plus byte spans -32,768 to 33,022, which is exact in int.
        /// </summary>
        internal override void Op(short[] col1, byte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool nulls1 = _columns[0].AllowNull, nulls2 = _columns[1].AllowNull;
                short null1 = nulls1 ? _columns[0].NullValue.shortValue : (short)0;
                byte null2 = nulls2 ? _columns[1].NullValue.byteValue : (byte)0;
                int nullRes = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if ((nulls1 && null1 == col1[i]) || (nulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (col1[i] + col2[i]);
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (col1[i] + col2[i]);
        }

        /// <summary>
        /// Only the top of the range overflows short. For example, 32767 + 255 = 33022 becomes
        /// -32514.
        /// </summary>
        internal override void Op(short[] col1, byte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool nulls1 = _columns[0].AllowNull, nulls2 = _columns[1].AllowNull;
                short null1 = nulls1 ? _columns[0].NullValue.shortValue : (short)0;
                byte null2 = nulls2 ? _columns[1].NullValue.byteValue : (byte)0;
                short nullRes = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if ((nulls1 && null1 == col1[i]) || (nulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] + col2[i]);
        }

        /// <summary>
        /// Only the low 8 bits are kept. For example, 0 + 200 = 200 becomes -56.
        /// </summary>
        internal override void Op(short[] col1, byte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool nulls1 = _columns[0].AllowNull, nulls2 = _columns[1].AllowNull;
                short null1 = nulls1 ? _columns[0].NullValue.shortValue : (short)0;
                byte null2 = nulls2 ? _columns[1].NullValue.byteValue : (byte)0;
                sbyte nullRes = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if ((nulls1 && null1 == col1[i]) || (nulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] + col2[i]);
        }

        /// <summary>
        /// Only the low 8 bits are kept. For example, 100 + 200 = 300 becomes 44, and -1 + 0
        /// becomes 255.
        /// </summary>
        internal override void Op(short[] col1, byte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool nulls1 = _columns[0].AllowNull, nulls2 = _columns[1].AllowNull;
                short null1 = nulls1 ? _columns[0].NullValue.shortValue : (short)0;
                byte null2 = nulls2 ? _columns[1].NullValue.byteValue : (byte)0;
                byte nullRes = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if ((nulls1 && null1 == col1[i]) || (nulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] + col2[i]);
        }

        internal override void Op(short[] col1, byte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool nulls1 = _columns[0].AllowNull, nulls2 = _columns[1].AllowNull;
                short null1 = nulls1 ? _columns[0].NullValue.shortValue : (short)0;
                byte null2 = nulls2 ? _columns[1].NullValue.byteValue : (byte)0;
                char nullRes = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if ((nulls1 && null1 == col1[i]) || (nulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (char)(col1[i] + col2[i]);
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] + col2[i]);
        }

        /// <summary>
        /// Sums from -32,768 to 33,022 are exact in double.
        /// </summary>
        internal override void Op(short[] col1, byte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool nulls1 = _columns[0].AllowNull, nulls2 = _columns[1].AllowNull;
                short null1 = nulls1 ? _columns[0].NullValue.shortValue : (short)0;
                byte null2 = nulls2 ? _columns[1].NullValue.byteValue : (byte)0;
                double nullRes = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if ((nulls1 && null1 == col1[i]) || (nulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (col1[i] + col2[i]);
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (col1[i] + col2[i]);
        }

        /// <summary>
        /// Sums from -32,768 to 33,022 are exact in float.
        /// </summary>
        internal override void Op(short[] col1, byte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool nulls1 = _columns[0].AllowNull, nulls2 = _columns[1].AllowNull;
                short null1 = nulls1 ? _columns[0].NullValue.shortValue : (short)0;
                byte null2 = nulls2 ? _columns[1].NullValue.byteValue : (byte)0;
                float nullRes = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if ((nulls1 && null1 == col1[i]) || (nulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (col1[i] + col2[i]);
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (col1[i] + col2[i]);
        }

        /// <summary>
        /// The sum fits int and converts to decimal exactly.
        /// </summary>
        internal override void Op(short[] col1, byte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool nulls1 = _columns[0].AllowNull, nulls2 = _columns[1].AllowNull;
                short null1 = nulls1 ? _columns[0].NullValue.shortValue : (short)0;
                byte null2 = nulls2 ? _columns[1].NullValue.byteValue : (byte)0;
                decimal nullRes = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if ((nulls1 && null1 == col1[i]) || (nulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (col1[i] + col2[i]);
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (col1[i] + col2[i]);
        }

        /// <summary>
        /// The char operand adds as its numeric code from 0 to 65,535. The sum spans -32,768 to
        /// 98,302 and is exact in long.
        /// </summary>
        internal override void Op(short[] col1, char[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool nulls1 = _columns[0].AllowNull, nulls2 = _columns[1].AllowNull;
                short null1 = nulls1 ? _columns[0].NullValue.shortValue : (short)0;
                // The char marker is compared by its numeric code, not as text.
                char null2 = nulls2 ? _columns[1].NullValue.charValue : (char)0;
                long nullRes = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if ((nulls1 && null1 == col1[i]) || (nulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (col1[i] + col2[i]);
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (col1[i] + col2[i]);
        }

        /// <summary>
        /// short plus char spans -32,768 to 98,302, which fits int with no overflow.
        /// </summary>
        internal override void Op(short[] col1, char[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool nulls1 = _columns[0].AllowNull, nulls2 = _columns[1].AllowNull;
                short null1 = nulls1 ? _columns[0].NullValue.shortValue : (short)0;
                char null2 = nulls2 ? _columns[1].NullValue.charValue : (char)0;
                int nullRes = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if ((nulls1 && null1 == col1[i]) || (nulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (col1[i] + col2[i]);
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (col1[i] + col2[i]);
        }

        internal override void Op(short[] col1, char[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool nulls1 = _columns[0].AllowNull, nulls2 = _columns[1].AllowNull;
                short null1 = nulls1 ? _columns[0].NullValue.shortValue : (short)0;
                char null2 = nulls2 ? _columns[1].NullValue.charValue : (char)0;
                short nullRes = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if ((nulls1 && null1 == col1[i]) || (nulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] + col2[i]);
        }

        internal override void Op(short[] col1, char[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool nulls1 = _columns[0].AllowNull, nulls2 = _columns[1].AllowNull;
                short null1 = nulls1 ? _columns[0].NullValue.shortValue : (short)0;
                char null2 = nulls2 ? _columns[1].NullValue.charValue : (char)0;
                sbyte nullRes = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if ((nulls1 && null1 == col1[i]) || (nulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] + col2[i]);
        }

        internal override void Op(short[] col1, char[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool nulls1 = _columns[0].AllowNull, nulls2 = _columns[1].AllowNull;
                short null1 = nulls1 ? _columns[0].NullValue.shortValue : (short)0;
                char null2 = nulls2 ? _columns[1].NullValue.charValue : (char)0;
                byte nullRes = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if ((nulls1 && null1 == col1[i]) || (nulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] + col2[i]);
        }

        internal override void Op(short[] col1, char[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool nulls1 = _columns[0].AllowNull, nulls2 = _columns[1].AllowNull;
                short null1 = nulls1 ? _columns[0].NullValue.shortValue : (short)0;
                char null2 = nulls2 ? _columns[1].NullValue.charValue : (char)0;
                char nullRes = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if ((nulls1 && null1 == col1[i]) || (nulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (char)(col1[i] + col2[i]);
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] + col2[i]);
        }

        /// <summary>
        /// Sums from -32,768 to 98,302 are exact in double.
        /// </summary>
        internal override void Op(short[] col1, char[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool nulls1 = _columns[0].AllowNull, nulls2 = _columns[1].AllowNull;
                short null1 = nulls1 ? _columns[0].NullValue.shortValue : (short)0;
                char null2 = nulls2 ? _columns[1].NullValue.charValue : (char)0;
                double nullRes = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if ((nulls1 && null1 == col1[i]) || (nulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (col1[i] + col2[i]);
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (col1[i] + col2[i]);
        }

        /// <summary>
        /// Sums from -32,768 to 98,302 are exact in float.
        /// </summary>
        internal override void Op(short[] col1, char[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool nulls1 = _columns[0].AllowNull, nulls2 = _columns[1].AllowNull;
                short null1 = nulls1 ? _columns[0].NullValue.shortValue : (short)0;
                char null2 = nulls2 ? _columns[1].NullValue.charValue : (char)0;
                float nullRes = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if ((nulls1 && null1 == col1[i]) || (nulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (col1[i] + col2[i]);
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (col1[i] + col2[i]);
        }

        /// <summary>
        /// The sum fits int and converts to decimal exactly.
        /// </summary>
        internal override void Op(short[] col1, char[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool nulls1 = _columns[0].AllowNull, nulls2 = _columns[1].AllowNull;
                short null1 = nulls1 ? _columns[0].NullValue.shortValue : (short)0;
                char null2 = nulls2 ? _columns[1].NullValue.charValue : (char)0;
                decimal nullRes = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if ((nulls1 && null1 == col1[i]) || (nulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (col1[i] + col2[i]);
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (col1[i] + col2[i]);
        }

        /// <summary>
        /// Here the sum is a double. The cast drops the fraction toward zero: 3 + 2.7 = 5.7 becomes
        /// 5, and -3 + 0.5 = -2.5 becomes -2. Without overflow checking, a NaN, an infinity or a
        /// value outside the long range gives an unspecified long.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool nulls1 = _columns[0].AllowNull, nulls2 = _columns[1].AllowNull;
                short null1 = nulls1 ? _columns[0].NullValue.shortValue : (short)0;
                // Equality with a double marker is exact. A NaN marker never matches, because NaN
                // compares unequal to itself.
                double null2 = nulls2 ? _columns[1].NullValue.doubleValue : (double)0;
                long nullRes = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if ((nulls1 && null1 == col1[i]) || (nulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (long)(col1[i] + col2[i]);
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] + col2[i]);
        }

        /// <summary>
        /// The double sum is truncated toward zero. For example, 10 + 0.9 becomes 10, and -10 +
        /// -0.9 becomes -10. Without overflow checking, a NaN, an infinity or a value outside the
        /// int range gives an unspecified int.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool nulls1 = _columns[0].AllowNull, nulls2 = _columns[1].AllowNull;
                short null1 = nulls1 ? _columns[0].NullValue.shortValue : (short)0;
                double null2 = nulls2 ? _columns[1].NullValue.doubleValue : (double)0;
                int nullRes = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    if ((nulls1 && null1 == col1[i]) || (nulls2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (int)(col1[i] + col2[i]);
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] + col2[i]);
        }
    }
}
