namespace C1.DataEngine
{
    /// <summary>
    /// Element-wise addition for a byte first column against each second-column and result type. A
    /// null marker in either input becomes the result's marker, and any row may be left unwritten
    /// on cancellation. The sum is formed in the promoted type of the two inputs and only then
    /// converted to the result type.
    /// </summary>
#if REPEATED_MEMBER
    [System.Reflection.Obfuscation(ApplyToMembers = true, Exclude = true), SmartAssembly.Attributes.DoNotObfuscateType]
#endif
    internal partial class AdditionBinary : BinaryOperation
    {
        /// <summary>
        /// byte + short is added as int, in the range -32768 to 33022. In the default unchecked
        /// context the cast to sbyte keeps the low 8 bits, so 100 + 50 = 150 stores -106.
        /// </summary>
        internal override void Op(byte[] col1, short[] col2, sbyte[] res, int count)
        {
            // When this is false, no element is compared with any marker, and marker values are
            // added like ordinary numbers.
            if (_allowNull)
            {
                // The per-column flags are read once per call. The loop below therefore sees the
                // setting as it was at entry.
                var nullChecking1 = _columns[0].AllowNull;
                var nullChecking2 = _columns[1].AllowNull;

                // The marker is read only when the column allows nulls. Otherwise the default is a
                // placeholder that the row test never reaches, because the && in the test checks
                // nullChecking1 first. This means a genuine 0 is not taken for null.
                byte nullValue1 = nullChecking1 ? _columns[0].NullValue.byteValue : default(byte);
                short nullValue2 = nullChecking2 ? _columns[1].NullValue.shortValue : default(short);

                // The result marker is read once and written for every null row. The result
                // column's own AllowNull is not consulted here.
                sbyte nullValueRes = _resultColumn.NullValue.sbyteValue;
                // Cancellation is checked before every row. Once it is seen, the remaining entries
                // of res keep whatever they held before the call. A count of zero or less writes
                // nothing. A count larger than any array's length throws IndexOutOfRangeException
                // after the earlier rows are written.
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // A row is null when either input equals its own column's marker. Any real
                    // value equal to a marker is also treated as null. Only rows that pass this
                    // test are added, so no marker value ever takes part in a sum.
                    if ((nullChecking1 && nullValue1 == col1[i]) || (nullChecking2 && nullValue2 == col2[i]))
                        res[i] = nullValueRes;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
            else
            {
                // With no null handling, every row up to count or cancellation is summed.
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// The int sum wraps to 8 bits when unchecked, so 200 + 100 = 300 stores 44 and 0 + (-1) =
        /// -1 stores 255.
        /// </summary>
        internal override void Op(byte[] col1, short[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var nullChecking1 = _columns[0].AllowNull;
                var nullChecking2 = _columns[1].AllowNull;

                byte nullValue1 = nullChecking1 ? _columns[0].NullValue.byteValue : default(byte);
                short nullValue2 = nullChecking2 ? _columns[1].NullValue.shortValue : default(short);

                byte nullValueRes = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullChecking1 && nullValue1 == col1[i]) || (nullChecking2 && nullValue2 == col2[i]))
                        res[i] = nullValueRes;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] + col2[i]);
            }
        }
        internal override void Op(byte[] col1, short[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var nullChecking1 = _columns[0].AllowNull;
                var nullChecking2 = _columns[1].AllowNull;

                byte nullValue1 = nullChecking1 ? _columns[0].NullValue.byteValue : default(byte);
                short nullValue2 = nullChecking2 ? _columns[1].NullValue.shortValue : default(short);

                char nullValueRes = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullChecking1 && nullValue1 == col1[i]) || (nullChecking2 && nullValue2 == col2[i]))
                        res[i] = nullValueRes;
                    else
                        res[i] = (char)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// The int sum (-32768 to 33022) converts to double exactly.
        /// </summary>
        internal override void Op(byte[] col1, short[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var nullChecking1 = _columns[0].AllowNull;
                var nullChecking2 = _columns[1].AllowNull;

                byte nullValue1 = nullChecking1 ? _columns[0].NullValue.byteValue : default(byte);
                short nullValue2 = nullChecking2 ? _columns[1].NullValue.shortValue : default(short);

                double nullValueRes = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullChecking1 && nullValue1 == col1[i]) || (nullChecking2 && nullValue2 == col2[i]))
                        res[i] = nullValueRes;
                    else
                        res[i] = (double)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (double)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Every int sum in -32768 to 33022 is exactly representable as float, so no rounding
        /// occurs.
        /// </summary>
        internal override void Op(byte[] col1, short[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var nullChecking1 = _columns[0].AllowNull;
                var nullChecking2 = _columns[1].AllowNull;

                byte nullValue1 = nullChecking1 ? _columns[0].NullValue.byteValue : default(byte);
                short nullValue2 = nullChecking2 ? _columns[1].NullValue.shortValue : default(short);

                float nullValueRes = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullChecking1 && nullValue1 == col1[i]) || (nullChecking2 && nullValue2 == col2[i]))
                        res[i] = nullValueRes;
                    else
                        res[i] = (float)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// The int sum converts to decimal exactly.
        /// </summary>
        internal override void Op(byte[] col1, short[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var nullChecking1 = _columns[0].AllowNull;
                var nullChecking2 = _columns[1].AllowNull;

                byte nullValue1 = nullChecking1 ? _columns[0].NullValue.byteValue : default(byte);
                short nullValue2 = nullChecking2 ? _columns[1].NullValue.shortValue : default(short);

                decimal nullValueRes = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullChecking1 && nullValue1 == col1[i]) || (nullChecking2 && nullValue2 == col2[i]))
                        res[i] = nullValueRes;
                    else
                        res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// byte + sbyte is added as int, in the range -128 to 382, which fits long with no loss.
        /// </summary>
        internal override void Op(byte[] col1, sbyte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var nullChecking1 = _columns[0].AllowNull;
                var nullChecking2 = _columns[1].AllowNull;

                byte nullValue1 = nullChecking1 ? _columns[0].NullValue.byteValue : default(byte);
                sbyte nullValue2 = nullChecking2 ? _columns[1].NullValue.sbyteValue : default(sbyte);

                long nullValueRes = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullChecking1 && nullValue1 == col1[i]) || (nullChecking2 && nullValue2 == col2[i]))
                        res[i] = nullValueRes;
                    else
                        res[i] = (long)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// The int sum (-128 to 382) is stored unchanged.
        /// </summary>
        internal override void Op(byte[] col1, sbyte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var nullChecking1 = _columns[0].AllowNull;
                var nullChecking2 = _columns[1].AllowNull;

                byte nullValue1 = nullChecking1 ? _columns[0].NullValue.byteValue : default(byte);
                sbyte nullValue2 = nullChecking2 ? _columns[1].NullValue.sbyteValue : default(sbyte);

                int nullValueRes = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullChecking1 && nullValue1 == col1[i]) || (nullChecking2 && nullValue2 == col2[i]))
                        res[i] = nullValueRes;
                    else
                        res[i] = (int)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// The sum range -128 to 382 fits short, so the cast never wraps.
        /// </summary>
        internal override void Op(byte[] col1, sbyte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var nullChecking1 = _columns[0].AllowNull;
                var nullChecking2 = _columns[1].AllowNull;

                byte nullValue1 = nullChecking1 ? _columns[0].NullValue.byteValue : default(byte);
                sbyte nullValue2 = nullChecking2 ? _columns[1].NullValue.sbyteValue : default(sbyte);

                short nullValueRes = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullChecking1 && nullValue1 == col1[i]) || (nullChecking2 && nullValue2 == col2[i]))
                        res[i] = nullValueRes;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Sums above 127 wrap when unchecked, so 200 + 0 = 200 stores -56.
        /// </summary>
        internal override void Op(byte[] col1, sbyte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var nullChecking1 = _columns[0].AllowNull;
                var nullChecking2 = _columns[1].AllowNull;

                byte nullValue1 = nullChecking1 ? _columns[0].NullValue.byteValue : default(byte);
                sbyte nullValue2 = nullChecking2 ? _columns[1].NullValue.sbyteValue : default(sbyte);

                sbyte nullValueRes = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullChecking1 && nullValue1 == col1[i]) || (nullChecking2 && nullValue2 == col2[i]))
                        res[i] = nullValueRes;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Sums outside 0 to 255 wrap when unchecked: 0 + (-1) stores 255 and 255 + 127 = 382
        /// stores 126.
        /// </summary>
        internal override void Op(byte[] col1, sbyte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var nullChecking1 = _columns[0].AllowNull;
                var nullChecking2 = _columns[1].AllowNull;

                byte nullValue1 = nullChecking1 ? _columns[0].NullValue.byteValue : default(byte);
                sbyte nullValue2 = nullChecking2 ? _columns[1].NullValue.sbyteValue : default(sbyte);

                byte nullValueRes = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullChecking1 && nullValue1 == col1[i]) || (nullChecking2 && nullValue2 == col2[i]))
                        res[i] = nullValueRes;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] + col2[i]);
            }
        }
        internal override void Op(byte[] col1, sbyte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var nullChecking1 = _columns[0].AllowNull;
                var nullChecking2 = _columns[1].AllowNull;

                byte nullValue1 = nullChecking1 ? _columns[0].NullValue.byteValue : default(byte);
                sbyte nullValue2 = nullChecking2 ? _columns[1].NullValue.sbyteValue : default(sbyte);

                char nullValueRes = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullChecking1 && nullValue1 == col1[i]) || (nullChecking2 && nullValue2 == col2[i]))
                        res[i] = nullValueRes;
                    else
                        res[i] = (char)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// The int sum (-128 to 382) converts to double exactly.
        /// </summary>
        internal override void Op(byte[] col1, sbyte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var nullChecking1 = _columns[0].AllowNull;
                var nullChecking2 = _columns[1].AllowNull;

                byte nullValue1 = nullChecking1 ? _columns[0].NullValue.byteValue : default(byte);
                sbyte nullValue2 = nullChecking2 ? _columns[1].NullValue.sbyteValue : default(sbyte);

                double nullValueRes = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullChecking1 && nullValue1 == col1[i]) || (nullChecking2 && nullValue2 == col2[i]))
                        res[i] = nullValueRes;
                    else
                        res[i] = (double)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (double)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// The int sum (-128 to 382) converts to float exactly.
        /// </summary>
        internal override void Op(byte[] col1, sbyte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var nullChecking1 = _columns[0].AllowNull;
                var nullChecking2 = _columns[1].AllowNull;

                byte nullValue1 = nullChecking1 ? _columns[0].NullValue.byteValue : default(byte);
                sbyte nullValue2 = nullChecking2 ? _columns[1].NullValue.sbyteValue : default(sbyte);

                float nullValueRes = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullChecking1 && nullValue1 == col1[i]) || (nullChecking2 && nullValue2 == col2[i]))
                        res[i] = nullValueRes;
                    else
                        res[i] = (float)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// The int sum converts to decimal exactly.
        /// </summary>
        internal override void Op(byte[] col1, sbyte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var nullChecking1 = _columns[0].AllowNull;
                var nullChecking2 = _columns[1].AllowNull;

                byte nullValue1 = nullChecking1 ? _columns[0].NullValue.byteValue : default(byte);
                sbyte nullValue2 = nullChecking2 ? _columns[1].NullValue.sbyteValue : default(sbyte);

                decimal nullValueRes = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullChecking1 && nullValue1 == col1[i]) || (nullChecking2 && nullValue2 == col2[i]))
                        res[i] = nullValueRes;
                    else
                        res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// byte + byte is added as int, in the range 0 to 510, so the widening to long never loses
        /// anything.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var nullChecking1 = _columns[0].AllowNull;
                var nullChecking2 = _columns[1].AllowNull;

                byte nullValue1 = nullChecking1 ? _columns[0].NullValue.byteValue : default(byte);
                byte nullValue2 = nullChecking2 ? _columns[1].NullValue.byteValue : default(byte);

                long nullValueRes = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullChecking1 && nullValue1 == col1[i]) || (nullChecking2 && nullValue2 == col2[i]))
                        res[i] = nullValueRes;
                    else
                        res[i] = (long)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// The int sum (0 to 510) is stored unchanged.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var nullChecking1 = _columns[0].AllowNull;
                var nullChecking2 = _columns[1].AllowNull;

                byte nullValue1 = nullChecking1 ? _columns[0].NullValue.byteValue : default(byte);
                byte nullValue2 = nullChecking2 ? _columns[1].NullValue.byteValue : default(byte);

                int nullValueRes = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullChecking1 && nullValue1 == col1[i]) || (nullChecking2 && nullValue2 == col2[i]))
                        res[i] = nullValueRes;
                    else
                        res[i] = (int)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// The sum range 0 to 510 fits short, so the cast never wraps.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var nullChecking1 = _columns[0].AllowNull;
                var nullChecking2 = _columns[1].AllowNull;

                byte nullValue1 = nullChecking1 ? _columns[0].NullValue.byteValue : default(byte);
                byte nullValue2 = nullChecking2 ? _columns[1].NullValue.byteValue : default(byte);

                short nullValueRes = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullChecking1 && nullValue1 == col1[i]) || (nullChecking2 && nullValue2 == col2[i]))
                        res[i] = nullValueRes;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Sums above 127 wrap when unchecked, so 128 + 0 = 128 stores -128.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var nullChecking1 = _columns[0].AllowNull;
                var nullChecking2 = _columns[1].AllowNull;

                byte nullValue1 = nullChecking1 ? _columns[0].NullValue.byteValue : default(byte);
                byte nullValue2 = nullChecking2 ? _columns[1].NullValue.byteValue : default(byte);

                sbyte nullValueRes = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullChecking1 && nullValue1 == col1[i]) || (nullChecking2 && nullValue2 == col2[i]))
                        res[i] = nullValueRes;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// The byte operands are still added as int, so the sum can exceed 255 before the cast.
        /// When unchecked, 200 + 100 = 300 stores 44.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var nullChecking1 = _columns[0].AllowNull;
                var nullChecking2 = _columns[1].AllowNull;

                byte nullValue1 = nullChecking1 ? _columns[0].NullValue.byteValue : default(byte);
                byte nullValue2 = nullChecking2 ? _columns[1].NullValue.byteValue : default(byte);

                byte nullValueRes = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullChecking1 && nullValue1 == col1[i]) || (nullChecking2 && nullValue2 == col2[i]))
                        res[i] = nullValueRes;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// The sum range 0 to 510 fits char, so no wrapping occurs.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var nullChecking1 = _columns[0].AllowNull;
                var nullChecking2 = _columns[1].AllowNull;

                byte nullValue1 = nullChecking1 ? _columns[0].NullValue.byteValue : default(byte);
                byte nullValue2 = nullChecking2 ? _columns[1].NullValue.byteValue : default(byte);

                char nullValueRes = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullChecking1 && nullValue1 == col1[i]) || (nullChecking2 && nullValue2 == col2[i]))
                        res[i] = nullValueRes;
                    else
                        res[i] = (char)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// The int sum (0 to 510) converts to double exactly.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var nullChecking1 = _columns[0].AllowNull;
                var nullChecking2 = _columns[1].AllowNull;

                byte nullValue1 = nullChecking1 ? _columns[0].NullValue.byteValue : default(byte);
                byte nullValue2 = nullChecking2 ? _columns[1].NullValue.byteValue : default(byte);

                double nullValueRes = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullChecking1 && nullValue1 == col1[i]) || (nullChecking2 && nullValue2 == col2[i]))
                        res[i] = nullValueRes;
                    else
                        res[i] = (double)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (double)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// The int sum (0 to 510) converts to float exactly.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var nullChecking1 = _columns[0].AllowNull;
                var nullChecking2 = _columns[1].AllowNull;

                byte nullValue1 = nullChecking1 ? _columns[0].NullValue.byteValue : default(byte);
                byte nullValue2 = nullChecking2 ? _columns[1].NullValue.byteValue : default(byte);

                float nullValueRes = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullChecking1 && nullValue1 == col1[i]) || (nullChecking2 && nullValue2 == col2[i]))
                        res[i] = nullValueRes;
                    else
                        res[i] = (float)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// The int sum converts to decimal exactly.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var nullChecking1 = _columns[0].AllowNull;
                var nullChecking2 = _columns[1].AllowNull;

                byte nullValue1 = nullChecking1 ? _columns[0].NullValue.byteValue : default(byte);
                byte nullValue2 = nullChecking2 ? _columns[1].NullValue.byteValue : default(byte);

                decimal nullValueRes = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullChecking1 && nullValue1 == col1[i]) || (nullChecking2 && nullValue2 == col2[i]))
                        res[i] = nullValueRes;
                    else
                        res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// byte + char is added as int, in the range 0 to 65790, which fits long with no loss.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var nullChecking1 = _columns[0].AllowNull;
                var nullChecking2 = _columns[1].AllowNull;

                byte nullValue1 = nullChecking1 ? _columns[0].NullValue.byteValue : default(byte);
                char nullValue2 = nullChecking2 ? _columns[1].NullValue.charValue : default(char);

                long nullValueRes = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullChecking1 && nullValue1 == col1[i]) || (nullChecking2 && nullValue2 == col2[i]))
                        res[i] = nullValueRes;
                    else
                        res[i] = (long)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// The int sum (0 to 65790) is stored unchanged.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var nullChecking1 = _columns[0].AllowNull;
                var nullChecking2 = _columns[1].AllowNull;

                byte nullValue1 = nullChecking1 ? _columns[0].NullValue.byteValue : default(byte);
                char nullValue2 = nullChecking2 ? _columns[1].NullValue.charValue : default(char);

                int nullValueRes = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullChecking1 && nullValue1 == col1[i]) || (nullChecking2 && nullValue2 == col2[i]))
                        res[i] = nullValueRes;
                    else
                        res[i] = (int)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Sums above 32767 wrap when unchecked, so 0 + 40000 = 40000 stores -25536.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var nullChecking1 = _columns[0].AllowNull;
                var nullChecking2 = _columns[1].AllowNull;

                byte nullValue1 = nullChecking1 ? _columns[0].NullValue.byteValue : default(byte);
                char nullValue2 = nullChecking2 ? _columns[1].NullValue.charValue : default(char);

                short nullValueRes = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullChecking1 && nullValue1 == col1[i]) || (nullChecking2 && nullValue2 == col2[i]))
                        res[i] = nullValueRes;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Sums outside -128 to 127 wrap when unchecked, so 0 + 200 stores -56.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var nullChecking1 = _columns[0].AllowNull;
                var nullChecking2 = _columns[1].AllowNull;

                byte nullValue1 = nullChecking1 ? _columns[0].NullValue.byteValue : default(byte);
                char nullValue2 = nullChecking2 ? _columns[1].NullValue.charValue : default(char);

                sbyte nullValueRes = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullChecking1 && nullValue1 == col1[i]) || (nullChecking2 && nullValue2 == col2[i]))
                        res[i] = nullValueRes;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Sums above 255 wrap when unchecked, so 0 + 300 stores 44.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var nullChecking1 = _columns[0].AllowNull;
                var nullChecking2 = _columns[1].AllowNull;

                byte nullValue1 = nullChecking1 ? _columns[0].NullValue.byteValue : default(byte);
                char nullValue2 = nullChecking2 ? _columns[1].NullValue.charValue : default(char);

                byte nullValueRes = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullChecking1 && nullValue1 == col1[i]) || (nullChecking2 && nullValue2 == col2[i]))
                        res[i] = nullValueRes;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] + col2[i]);
            }
        }
        internal override void Op(byte[] col1, char[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var nullChecking1 = _columns[0].AllowNull;
                var nullChecking2 = _columns[1].AllowNull;

                byte nullValue1 = nullChecking1 ? _columns[0].NullValue.byteValue : default(byte);
                char nullValue2 = nullChecking2 ? _columns[1].NullValue.charValue : default(char);

                char nullValueRes = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullChecking1 && nullValue1 == col1[i]) || (nullChecking2 && nullValue2 == col2[i]))
                        res[i] = nullValueRes;
                    else
                        res[i] = (char)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// The int sum (0 to 65790) converts to double exactly.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var nullChecking1 = _columns[0].AllowNull;
                var nullChecking2 = _columns[1].AllowNull;

                byte nullValue1 = nullChecking1 ? _columns[0].NullValue.byteValue : default(byte);
                char nullValue2 = nullChecking2 ? _columns[1].NullValue.charValue : default(char);

                double nullValueRes = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullChecking1 && nullValue1 == col1[i]) || (nullChecking2 && nullValue2 == col2[i]))
                        res[i] = nullValueRes;
                    else
                        res[i] = (double)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (double)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// The int sum (0 to 65790) is below 2^24, so it converts to float exactly.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var nullChecking1 = _columns[0].AllowNull;
                var nullChecking2 = _columns[1].AllowNull;

                byte nullValue1 = nullChecking1 ? _columns[0].NullValue.byteValue : default(byte);
                char nullValue2 = nullChecking2 ? _columns[1].NullValue.charValue : default(char);

                float nullValueRes = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullChecking1 && nullValue1 == col1[i]) || (nullChecking2 && nullValue2 == col2[i]))
                        res[i] = nullValueRes;
                    else
                        res[i] = (float)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// The int sum converts to decimal exactly.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var nullChecking1 = _columns[0].AllowNull;
                var nullChecking2 = _columns[1].AllowNull;

                byte nullValue1 = nullChecking1 ? _columns[0].NullValue.byteValue : default(byte);
                char nullValue2 = nullChecking2 ? _columns[1].NullValue.charValue : default(char);

                decimal nullValueRes = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullChecking1 && nullValue1 == col1[i]) || (nullChecking2 && nullValue2 == col2[i]))
                        res[i] = nullValueRes;
                    else
                        res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// The addition is done in double. The conversion to long truncates toward zero, so 1 + 2.9
        /// = 3.9 stores 3 and 1 + (-2.9) = -1.9 stores -1. A NaN, infinite or out-of-range sum
        /// gives an unspecified value in an unchecked context rather than an exception.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var nullChecking1 = _columns[0].AllowNull;
                var nullChecking2 = _columns[1].AllowNull;

                byte nullValue1 = nullChecking1 ? _columns[0].NullValue.byteValue : default(byte);
                double nullValue2 = nullChecking2 ? _columns[1].NullValue.doubleValue : default(double);

                long nullValueRes = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullChecking1 && nullValue1 == col1[i]) || (nullChecking2 && nullValue2 == col2[i]))
                        res[i] = nullValueRes;
                    else
                        res[i] = (long)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// The double sum truncates toward zero, so 1 + 2.9 stores 3. A NaN or out-of-range sum
        /// gives an unspecified int in an unchecked context.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var nullChecking1 = _columns[0].AllowNull;
                var nullChecking2 = _columns[1].AllowNull;

                byte nullValue1 = nullChecking1 ? _columns[0].NullValue.byteValue : default(byte);
                double nullValue2 = nullChecking2 ? _columns[1].NullValue.doubleValue : default(double);

                int nullValueRes = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullChecking1 && nullValue1 == col1[i]) || (nullChecking2 && nullValue2 == col2[i]))
                        res[i] = nullValueRes;
                    else
                        res[i] = (int)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// The double sum truncates toward zero. A sum outside short's range, or NaN, gives an
        /// unspecified value when unchecked rather than wrapping predictably.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var nullChecking1 = _columns[0].AllowNull;
                var nullChecking2 = _columns[1].AllowNull;

                byte nullValue1 = nullChecking1 ? _columns[0].NullValue.byteValue : default(byte);
                double nullValue2 = nullChecking2 ? _columns[1].NullValue.doubleValue : default(double);

                short nullValueRes = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullChecking1 && nullValue1 == col1[i]) || (nullChecking2 && nullValue2 == col2[i]))
                        res[i] = nullValueRes;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// The double sum truncates toward zero, so 1 + (-2.9) stores -1. Out-of-range or NaN sums
        /// give an unspecified sbyte when unchecked.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var nullChecking1 = _columns[0].AllowNull;
                var nullChecking2 = _columns[1].AllowNull;

                byte nullValue1 = nullChecking1 ? _columns[0].NullValue.byteValue : default(byte);
                double nullValue2 = nullChecking2 ? _columns[1].NullValue.doubleValue : default(double);

                sbyte nullValueRes = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullChecking1 && nullValue1 == col1[i]) || (nullChecking2 && nullValue2 == col2[i]))
                        res[i] = nullValueRes;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// The double sum truncates toward zero, so 1 + 2.9 stores 3. Sums outside 0 to 255, or
        /// NaN, give an unspecified byte when unchecked.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var nullChecking1 = _columns[0].AllowNull;
                var nullChecking2 = _columns[1].AllowNull;

                byte nullValue1 = nullChecking1 ? _columns[0].NullValue.byteValue : default(byte);
                double nullValue2 = nullChecking2 ? _columns[1].NullValue.doubleValue : default(double);

                byte nullValueRes = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullChecking1 && nullValue1 == col1[i]) || (nullChecking2 && nullValue2 == col2[i]))
                        res[i] = nullValueRes;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// The double sum truncates toward zero before becoming a char code. Negative, NaN or
        /// too-large sums give an unspecified value when unchecked.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var nullChecking1 = _columns[0].AllowNull;
                var nullChecking2 = _columns[1].AllowNull;

                byte nullValue1 = nullChecking1 ? _columns[0].NullValue.byteValue : default(byte);
                double nullValue2 = nullChecking2 ? _columns[1].NullValue.doubleValue : default(double);

                char nullValueRes = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullChecking1 && nullValue1 == col1[i]) || (nullChecking2 && nullValue2 == col2[i]))
                        res[i] = nullValueRes;
                    else
                        res[i] = (char)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// The byte widens to double exactly. The sum follows double rounding, and a NaN or
        /// infinity in the second column carries through to the result.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var nullChecking1 = _columns[0].AllowNull;
                var nullChecking2 = _columns[1].AllowNull;

                byte nullValue1 = nullChecking1 ? _columns[0].NullValue.byteValue : default(byte);
                double nullValue2 = nullChecking2 ? _columns[1].NullValue.doubleValue : default(double);

                double nullValueRes = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullChecking1 && nullValue1 == col1[i]) || (nullChecking2 && nullValue2 == col2[i]))
                        res[i] = nullValueRes;
                    else
                        res[i] = (double)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (double)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// The double sum is rounded to the nearest float. A magnitude beyond float's range becomes
        /// infinity rather than throwing.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var nullChecking1 = _columns[0].AllowNull;
                var nullChecking2 = _columns[1].AllowNull;

                byte nullValue1 = nullChecking1 ? _columns[0].NullValue.byteValue : default(byte);
                double nullValue2 = nullChecking2 ? _columns[1].NullValue.doubleValue : default(double);

                float nullValueRes = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullChecking1 && nullValue1 == col1[i]) || (nullChecking2 && nullValue2 == col2[i]))
                        res[i] = nullValueRes;
                    else
                        res[i] = (float)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// The sum is a double, and converting it to decimal throws OverflowException when it is
        /// NaN, infinity or beyond decimal's range, even in an unchecked context. Rows before the
        /// failing one keep their results and later rows are not written.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var nullChecking1 = _columns[0].AllowNull;
                var nullChecking2 = _columns[1].AllowNull;

                byte nullValue1 = nullChecking1 ? _columns[0].NullValue.byteValue : default(byte);
                double nullValue2 = nullChecking2 ? _columns[1].NullValue.doubleValue : default(double);

                decimal nullValueRes = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullChecking1 && nullValue1 == col1[i]) || (nullChecking2 && nullValue2 == col2[i]))
                        res[i] = nullValueRes;
                    else
                        res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// The byte is converted to float and the addition happens in float, so precision is lost
        /// before truncation. For example, 1 + 16777216f rounds to 16777216f and stores 16777216. A
        /// NaN or out-of-range sum gives an unspecified long in an unchecked context.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var nullChecking1 = _columns[0].AllowNull;
                var nullChecking2 = _columns[1].AllowNull;

                byte nullValue1 = nullChecking1 ? _columns[0].NullValue.byteValue : default(byte);
                float nullValue2 = nullChecking2 ? _columns[1].NullValue.floatValue : default(float);

                long nullValueRes = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((nullChecking1 && nullValue1 == col1[i]) || (nullChecking2 && nullValue2 == col2[i]))
                        res[i] = nullValueRes;
                    else
                        res[i] = (long)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] + col2[i]);
            }
        }
    }
}
