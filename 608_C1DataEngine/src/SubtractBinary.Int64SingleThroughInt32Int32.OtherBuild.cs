/*
 * Subtracts one column's values from another's, element by element, for four operand pairs: long
 * with float, long with decimal, int with long, and int with int. The result goes into an array of
 * one of several numeric types or char. Each overload runs one of two loops. When HasNulls is set,
 * it reads each operand column's null marker once and writes the result column's marker wherever
 * either operand holds its own marker. Otherwise it subtracts every element directly. Both loops
 * visit indexes 0 to count-1 and re-check Cancelled before each element. C# overload resolution
 * picks the method from the three array types, and each body's casts decide how the difference is
 * converted.
 */
namespace C1.DataEngine
{
    /// <summary>
    /// Each override computes res[i] = col1[i] - col2[i]. Columns[0] supplies the first operand's
    /// null settings, Columns[1] the second's, and ResultColumn the value written for a null
    /// result.
    /// </summary>
    internal class SubtractBinary : BinaryArrayOperation
    {
        /// <summary>
        /// The long operand is promoted to float, so the subtraction runs in float arithmetic. The
        /// cast to sbyte then truncates toward zero: 10 - 2.5f gives 7.5f, which is stored as 7.
        /// Longs larger than 2^24 in magnitude may already be rounded when they are converted to
        /// float.
        /// </summary>
        internal override void Compute(long[] col1, float[] col2, sbyte[] res, int count)
        {
            // The null markers are fetched once here rather than per element. A column whose
            // AllowNull is false gets a placeholder of 0, which the && guard in the loop never
            // compares against.
            if (HasNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                long null1 = allowNull1 ? Columns[0].NullValue.Int64Value : 0L;
                float null2 = allowNull2 ? Columns[1].NullValue.SingleValue : 0f;
                sbyte nullResult = ResultColumn.NullValue.SByteValue;
                // Cancelled is re-read on every pass. A cancel during the run stops at the current
                // index and leaves the remaining slots of res holding whatever they held before.
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    // A match on either side makes the whole result null. For example, if
                    // Columns[0]'s marker is -1 and col1[i] is -1, nullResult is written whatever
                    // col2[i] contains.
                    if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
            else
            {
                // On this path there is no sentinel check, so an element that happens to equal a
                // column's null marker is subtracted like any other value.
                for (int i = 0; i < count && !Cancelled; i++)
                    res[i] = (sbyte)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// The float difference is truncated toward zero into a byte: 200 - 0.5f = 199.5f, which is
        /// stored as 199.
        /// </summary>
        internal override void Compute(long[] col1, float[] col2, byte[] res, int count)
        {
            if (HasNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                long null1 = allowNull1 ? Columns[0].NullValue.Int64Value : 0L;
                float null2 = allowNull2 ? Columns[1].NullValue.SingleValue : 0f;
                // The result marker is read as a byte, matching the element type of res, so it can
                // be stored without conversion.
                byte nullResult = ResultColumn.NullValue.ByteValue;
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = (byte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                    res[i] = (byte)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// The float difference passes through ushort before becoming a char, so the stored
        /// character is the UTF-16 code unit of the truncated value: 70 - 5f = 65f becomes 65,
        /// which is 'A'.
        /// </summary>
        internal override void Compute(long[] col1, float[] col2, char[] res, int count)
        {
            if (HasNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                long null1 = allowNull1 ? Columns[0].NullValue.Int64Value : 0L;
                float null2 = allowNull2 ? Columns[1].NullValue.SingleValue : 0f;
                // The result marker is taken through CharValue because res holds chars, not
                // numbers.
                char nullResult = ResultColumn.NullValue.CharValue;
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = (char)(ushort)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                    res[i] = (char)(ushort)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// No cast is written here. The float-typed difference is widened implicitly to double when
        /// it is assigned, so the subtraction itself is still a float expression.
        /// </summary>
        internal override void Compute(long[] col1, float[] col2, double[] res, int count)
        {
            if (HasNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                long null1 = allowNull1 ? Columns[0].NullValue.Int64Value : 0L;
                float null2 = allowNull2 ? Columns[1].NullValue.SingleValue : 0f;
                double nullResult = ResultColumn.NullValue.DoubleValue;
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                    res[i] = col1[i] - col2[i];
            }
        }

        /// <summary>
        /// The arithmetic type and the result type are both float, so 5L - 1.5f stores 3.5f
        /// directly.
        /// </summary>
        internal override void Compute(long[] col1, float[] col2, float[] res, int count)
        {
            if (HasNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                long null1 = allowNull1 ? Columns[0].NullValue.Int64Value : 0L;
                float null2 = allowNull2 ? Columns[1].NullValue.SingleValue : 0f;
                float nullResult = ResultColumn.NullValue.SingleValue;
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = (float)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                    res[i] = (float)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// The explicit float-to-decimal conversion turns 10 - 2.25f = 7.75f into 7.75m. It throws
        /// OverflowException if the float difference is NaN, infinite or outside decimal's range.
        /// </summary>
        internal override void Compute(long[] col1, float[] col2, decimal[] res, int count)
        {
            if (HasNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                long null1 = allowNull1 ? Columns[0].NullValue.Int64Value : 0L;
                float null2 = allowNull2 ? Columns[1].NullValue.SingleValue : 0f;
                decimal nullResult = ResultColumn.NullValue.DecimalValue;
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                    res[i] = (decimal)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// The decimal operand is cast to long before subtracting, which drops its fraction, so the
        /// arithmetic is 64-bit integer: 10 - 2.9m becomes 10 - 2 = 8. A decimal outside long's
        /// range makes that cast throw OverflowException.
        /// </summary>
        internal override void Compute(long[] col1, decimal[] col2, long[] res, int count)
        {
            if (HasNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                long null1 = allowNull1 ? Columns[0].NullValue.Int64Value : 0L;
                // The null test compares the decimal before truncation. With a marker of -1m, an
                // element of -1.5m is not treated as null, even though it subtracts as -1.
                decimal null2 = allowNull2 ? Columns[1].NullValue.DecimalValue : decimal.Zero;
                long nullResult = ResultColumn.NullValue.Int64Value;
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] - (long)col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                    res[i] = col1[i] - (long)col2[i];
            }
        }

        /// <summary>
        /// After the integer subtraction, the long difference is narrowed to int. In an unchecked
        /// context only the low 32 bits survive, so 4294967301 - 0m stores 5.
        /// </summary>
        internal override void Compute(long[] col1, decimal[] col2, int[] res, int count)
        {
            if (HasNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                long null1 = allowNull1 ? Columns[0].NullValue.Int64Value : 0L;
                decimal null2 = allowNull2 ? Columns[1].NullValue.DecimalValue : decimal.Zero;
                // The result marker is read as Int32Value because res is int, while the first
                // operand's marker above is still read as Int64Value.
                int nullResult = ResultColumn.NullValue.Int32Value;
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = (int)(col1[i] - (long)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                    res[i] = (int)(col1[i] - (long)col2[i]);
            }
        }

        /// <summary>
        /// The difference is narrowed to 16 bits. Under unchecked arithmetic, 65543 - 0.8m
        /// truncates the operand to 0 and stores 65543's low 16 bits, which is 7.
        /// </summary>
        internal override void Compute(long[] col1, decimal[] col2, short[] res, int count)
        {
            if (HasNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                long null1 = allowNull1 ? Columns[0].NullValue.Int64Value : 0L;
                decimal null2 = allowNull2 ? Columns[1].NullValue.DecimalValue : decimal.Zero;
                short nullResult = ResultColumn.NullValue.Int16Value;
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = (short)(col1[i] - (long)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                    res[i] = (short)(col1[i] - (long)col2[i]);
            }
        }

        /// <summary>
        /// The difference is narrowed to a signed byte. Unchecked, 200 - 0m stores -56, because 200
        /// does not fit in sbyte and wraps by 256.
        /// </summary>
        internal override void Compute(long[] col1, decimal[] col2, sbyte[] res, int count)
        {
            if (HasNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                long null1 = allowNull1 ? Columns[0].NullValue.Int64Value : 0L;
                decimal null2 = allowNull2 ? Columns[1].NullValue.DecimalValue : decimal.Zero;
                sbyte nullResult = ResultColumn.NullValue.SByteValue;
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = (sbyte)(col1[i] - (long)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                    res[i] = (sbyte)(col1[i] - (long)col2[i]);
            }
        }

        /// <summary>
        /// For example, 300 - 44.7m truncates the operand to 44, giving 300 - 44 = 256. Under
        /// unchecked arithmetic that is stored as 0 in the byte result.
        /// </summary>
        internal override void Compute(long[] col1, decimal[] col2, byte[] res, int count)
        {
            if (HasNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                long null1 = allowNull1 ? Columns[0].NullValue.Int64Value : 0L;
                decimal null2 = allowNull2 ? Columns[1].NullValue.DecimalValue : decimal.Zero;
                byte nullResult = ResultColumn.NullValue.ByteValue;
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = (byte)(col1[i] - (long)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                    res[i] = (byte)(col1[i] - (long)col2[i]);
            }
        }

        /// <summary>
        /// Unlike the float overload, the long difference is cast straight to char, keeping its low
        /// 16 bits when unchecked: 100 - 35.9m = 100 - 35 = 65, which is 'A'.
        /// </summary>
        internal override void Compute(long[] col1, decimal[] col2, char[] res, int count)
        {
            if (HasNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                long null1 = allowNull1 ? Columns[0].NullValue.Int64Value : 0L;
                decimal null2 = allowNull2 ? Columns[1].NullValue.DecimalValue : decimal.Zero;
                char nullResult = ResultColumn.NullValue.CharValue;
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = (char)(col1[i] - (long)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                    res[i] = (char)(col1[i] - (long)col2[i]);
            }
        }

        /// <summary>
        /// Truncation happens before the implicit long-to-double conversion, so 7 - 0.5m stores
        /// 7.0, not 6.5.
        /// </summary>
        internal override void Compute(long[] col1, decimal[] col2, double[] res, int count)
        {
            if (HasNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                long null1 = allowNull1 ? Columns[0].NullValue.Int64Value : 0L;
                decimal null2 = allowNull2 ? Columns[1].NullValue.DecimalValue : decimal.Zero;
                double nullResult = ResultColumn.NullValue.DoubleValue;
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] - (long)col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                    res[i] = col1[i] - (long)col2[i];
            }
        }

        /// <summary>
        /// Here too col2's fraction is dropped before subtracting, and the long difference converts
        /// implicitly to float: 3 - 1.75m stores 2f.
        /// </summary>
        internal override void Compute(long[] col1, decimal[] col2, float[] res, int count)
        {
            if (HasNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                long null1 = allowNull1 ? Columns[0].NullValue.Int64Value : 0L;
                decimal null2 = allowNull2 ? Columns[1].NullValue.DecimalValue : decimal.Zero;
                float nullResult = ResultColumn.NullValue.SingleValue;
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] - (long)col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                    res[i] = col1[i] - (long)col2[i];
            }
        }

        /// <summary>
        /// Even with a decimal result, col2 is truncated to long and the long difference is
        /// converted back to decimal, so 10 - 2.5m stores 8m.
        /// </summary>
        internal override void Compute(long[] col1, decimal[] col2, decimal[] res, int count)
        {
            if (HasNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                long null1 = allowNull1 ? Columns[0].NullValue.Int64Value : 0L;
                decimal null2 = allowNull2 ? Columns[1].NullValue.DecimalValue : decimal.Zero;
                decimal nullResult = ResultColumn.NullValue.DecimalValue;
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = (decimal)(col1[i] - (long)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                    res[i] = (decimal)(col1[i] - (long)col2[i]);
            }
        }

        /// <summary>
        /// col1 widens to long, so the subtraction is done in 64 bits: int.MinValue - 1L yields
        /// -2147483649 without wrapping.
        /// </summary>
        internal override void Compute(int[] col1, long[] col2, long[] res, int count)
        {
            if (HasNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                // The first operand's marker is read through Int32Value and compared against int
                // elements, while the second operand's marker is read through Int64Value.
                int null1 = allowNull1 ? Columns[0].NullValue.Int32Value : 0;
                long null2 = allowNull2 ? Columns[1].NullValue.Int64Value : 0L;
                long nullResult = ResultColumn.NullValue.Int64Value;
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                    res[i] = col1[i] - col2[i];
            }
        }

        /// <summary>
        /// The 64-bit difference is narrowed by the (int) cast. Unchecked, 0 - (-2147483648L) =
        /// 2147483648 is stored as -2147483648.
        /// </summary>
        internal override void Compute(int[] col1, long[] col2, int[] res, int count)
        {
            if (HasNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                int null1 = allowNull1 ? Columns[0].NullValue.Int32Value : 0;
                long null2 = allowNull2 ? Columns[1].NullValue.Int64Value : 0L;
                int nullResult = ResultColumn.NullValue.Int32Value;
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = (int)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                    res[i] = (int)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// The difference is narrowed to short. Unchecked, 5 - (-40000L) = 40005 exceeds 32767 and
        /// is stored as 40005 - 65536 = -25531.
        /// </summary>
        internal override void Compute(int[] col1, long[] col2, short[] res, int count)
        {
            if (HasNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                int null1 = allowNull1 ? Columns[0].NullValue.Int32Value : 0;
                long null2 = allowNull2 ? Columns[1].NullValue.Int64Value : 0L;
                short nullResult = ResultColumn.NullValue.Int16Value;
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = (short)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                    res[i] = (short)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// The difference is narrowed to sbyte. Unchecked, 1 - (-127L) = 128 is stored as -128.
        /// </summary>
        internal override void Compute(int[] col1, long[] col2, sbyte[] res, int count)
        {
            if (HasNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                int null1 = allowNull1 ? Columns[0].NullValue.Int32Value : 0;
                long null2 = allowNull2 ? Columns[1].NullValue.Int64Value : 0L;
                sbyte nullResult = ResultColumn.NullValue.SByteValue;
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                    res[i] = (sbyte)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// The difference is narrowed to byte, so a negative difference wraps when unchecked: 0 -
        /// 1L = -1 is stored as 255.
        /// </summary>
        internal override void Compute(int[] col1, long[] col2, byte[] res, int count)
        {
            if (HasNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                int null1 = allowNull1 ? Columns[0].NullValue.Int32Value : 0;
                long null2 = allowNull2 ? Columns[1].NullValue.Int64Value : 0L;
                byte nullResult = ResultColumn.NullValue.ByteValue;
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = (byte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                    res[i] = (byte)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// The long difference is cast to char: 66 - 1L = 65 gives 'A', while a difference of -1
        /// gives code unit 65535 when unchecked.
        /// </summary>
        internal override void Compute(int[] col1, long[] col2, char[] res, int count)
        {
            if (HasNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                int null1 = allowNull1 ? Columns[0].NullValue.Int32Value : 0;
                long null2 = allowNull2 ? Columns[1].NullValue.Int64Value : 0L;
                // The result marker is fetched as a char, so null slots hold that character rather
                // than a numeric code.
                char nullResult = ResultColumn.NullValue.CharValue;
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = (char)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                    res[i] = (char)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// The long difference converts implicitly to double. This is exact up to 2^53 in magnitude
        /// and rounds to the nearest double beyond that.
        /// </summary>
        internal override void Compute(int[] col1, long[] col2, double[] res, int count)
        {
            if (HasNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                int null1 = allowNull1 ? Columns[0].NullValue.Int32Value : 0;
                long null2 = allowNull2 ? Columns[1].NullValue.Int64Value : 0L;
                double nullResult = ResultColumn.NullValue.DoubleValue;
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                    res[i] = col1[i] - col2[i];
            }
        }

        /// <summary>
        /// The long difference converts implicitly to float, which is exact only up to 2^24 in
        /// magnitude: 16777217 - 0L stores 16777216f.
        /// </summary>
        internal override void Compute(int[] col1, long[] col2, float[] res, int count)
        {
            if (HasNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                int null1 = allowNull1 ? Columns[0].NullValue.Int32Value : 0;
                long null2 = allowNull2 ? Columns[1].NullValue.Int64Value : 0L;
                float nullResult = ResultColumn.NullValue.SingleValue;
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                    res[i] = col1[i] - col2[i];
            }
        }

        /// <summary>
        /// Converting a long to decimal keeps every digit, because decimal carries 28 or more
        /// significant digits: 7 - 10L stores -3m.
        /// </summary>
        internal override void Compute(int[] col1, long[] col2, decimal[] res, int count)
        {
            if (HasNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                int null1 = allowNull1 ? Columns[0].NullValue.Int32Value : 0;
                long null2 = allowNull2 ? Columns[1].NullValue.Int64Value : 0L;
                decimal nullResult = ResultColumn.NullValue.DecimalValue;
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                    res[i] = (decimal)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Both operands are int, so the subtraction runs in 32-bit arithmetic and only its result
        /// is widened to long: 3 - 5 stores -2L.
        /// </summary>
        internal override void Compute(int[] col1, int[] col2, long[] res, int count)
        {
            if (HasNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                // Both markers are read through Int32Value, since both operand arrays are int.
                int null1 = allowNull1 ? Columns[0].NullValue.Int32Value : 0;
                int null2 = allowNull2 ? Columns[1].NullValue.Int32Value : 0;
                // The result marker is read through Int64Value because res is long, unlike the
                // operand markers.
                long nullResult = ResultColumn.NullValue.Int64Value;
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                    res[i] = col1[i] - col2[i];
            }
        }

        /// <summary>
        /// Operands and result share the int type, so the difference is stored as computed: 3 - 5
        /// gives -2.
        /// </summary>
        internal override void Compute(int[] col1, int[] col2, int[] res, int count)
        {
            if (HasNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                int null1 = allowNull1 ? Columns[0].NullValue.Int32Value : 0;
                int null2 = allowNull2 ? Columns[1].NullValue.Int32Value : 0;
                int nullResult = ResultColumn.NullValue.Int32Value;
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                // The plain loop has the same bounds and the same cancellation check as the
                // sentinel loop, but performs no marker comparisons.
                for (int i = 0; i < count && !Cancelled; i++)
                    res[i] = col1[i] - col2[i];
            }
        }

        /// <summary>
        /// The int difference is narrowed to short. Unchecked, 70000 - 4464 = 65536 is stored as 0.
        /// </summary>
        internal override void Compute(int[] col1, int[] col2, short[] res, int count)
        {
            if (HasNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                int null1 = allowNull1 ? Columns[0].NullValue.Int32Value : 0;
                int null2 = allowNull2 ? Columns[1].NullValue.Int32Value : 0;
                short nullResult = ResultColumn.NullValue.Int16Value;
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = (short)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                    res[i] = (short)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// The int difference is narrowed to sbyte. Unchecked, -100 - 29 = -129 wraps to 127.
        /// </summary>
        internal override void Compute(int[] col1, int[] col2, sbyte[] res, int count)
        {
            if (HasNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                int null1 = allowNull1 ? Columns[0].NullValue.Int32Value : 0;
                int null2 = allowNull2 ? Columns[1].NullValue.Int32Value : 0;
                sbyte nullResult = ResultColumn.NullValue.SByteValue;
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                    res[i] = (sbyte)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// The int difference is narrowed to byte: 10 - 3 stores 7, while 10 - 11 = -1 stores 255
        /// when unchecked.
        /// </summary>
        internal override void Compute(int[] col1, int[] col2, byte[] res, int count)
        {
            if (HasNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                int null1 = allowNull1 ? Columns[0].NullValue.Int32Value : 0;
                int null2 = allowNull2 ? Columns[1].NullValue.Int32Value : 0;
                byte nullResult = ResultColumn.NullValue.ByteValue;
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = (byte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                    res[i] = (byte)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// The int difference is cast to char, keeping its low 16 bits when unchecked: 97 - 32 = 65
        /// gives 'A'.
        /// </summary>
        internal override void Compute(int[] col1, int[] col2, char[] res, int count)
        {
            if (HasNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                int null1 = allowNull1 ? Columns[0].NullValue.Int32Value : 0;
                int null2 = allowNull2 ? Columns[1].NullValue.Int32Value : 0;
                char nullResult = ResultColumn.NullValue.CharValue;
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = (char)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                    res[i] = (char)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Every int difference converts exactly to double, so 3 - 5 stores -2.0.
        /// </summary>
        internal override void Compute(int[] col1, int[] col2, double[] res, int count)
        {
            if (HasNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                int null1 = allowNull1 ? Columns[0].NullValue.Int32Value : 0;
                int null2 = allowNull2 ? Columns[1].NullValue.Int32Value : 0;
                double nullResult = ResultColumn.NullValue.DoubleValue;
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                    res[i] = col1[i] - col2[i];
            }
        }

        /// <summary>
        /// The int difference converts implicitly to float. This is exact up to 2^24 in magnitude;
        /// 16777217 - 0 rounds to 16777216f.
        /// </summary>
        internal override void Compute(int[] col1, int[] col2, float[] res, int count)
        {
            if (HasNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                int null1 = allowNull1 ? Columns[0].NullValue.Int32Value : 0;
                int null2 = allowNull2 ? Columns[1].NullValue.Int32Value : 0;
                // The result marker is read as a float via SingleValue, matching res.
                float nullResult = ResultColumn.NullValue.SingleValue;
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                    res[i] = col1[i] - col2[i];
            }
        }

        /// <summary>
        /// The int difference is converted to decimal without loss: 2 - 9 stores -7m.
        /// </summary>
        internal override void Compute(int[] col1, int[] col2, decimal[] res, int count)
        {
            if (HasNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                int null1 = allowNull1 ? Columns[0].NullValue.Int32Value : 0;
                int null2 = allowNull2 ? Columns[1].NullValue.Int32Value : 0;
                decimal nullResult = ResultColumn.NullValue.DecimalValue;
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    // The test rules out both operands' markers before subtracting. A null slot
                    // receives nullResult, and its operands are never subtracted.
                    if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        res[i] = nullResult;
                    else
                        res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
            else
            {
                // In the non-null case, every index below count is converted unless Cancelled
                // becomes true first.
                for (int i = 0; i < count && !Cancelled; i++)
                    res[i] = (decimal)(col1[i] - col2[i]);
            }
        }
    }
}
