/*
 * Adds two typed input columns row by row into a result array the caller supplies, with one
 * AddColumns override for each combination of left element type, right element type and result
 * element type. Every override has the same shape. When HandleNulls is set, it reads the
 * nullability flags and null sentinels of Columns[0] and Columns[1] and the sentinel of
 * ResultColumn once. It then walks the first count rows, writing the result sentinel wherever an
 * input holds its own sentinel and the converted sum everywhere else. Otherwise it writes the sum
 * with no sentinel tests, and both loops check the inherited Cancelled flag before each row.
 */
namespace C1.DataEngine
{
    /// <summary>
    /// Each override takes its arithmetic type from C# numeric promotion of the two element types.
    /// It then widens, narrows or converts the sum to the result element type, so the chosen result
    /// type decides whether range or precision can be lost on store.
    /// </summary>
    internal class AdditionBinary : BinaryOperation
    {
        /// <summary>
        /// The short is promoted to float and the sum is formed in float precision before it is
        /// widened to double, so the double carries only float accuracy. For example, 1 + 0.1f is
        /// stored as about 1.10000002 rather than 1.1.
        /// </summary>
        internal override void AddColumns(short[] col1, float[] col2, double[] res, int count)
        {
            // HandleNulls chooses between the sentinel-checking loop and the plain loop; for rows
            // that hold no sentinel, both loops store identical sums.
            if (HandleNulls)
            {
                // The code pairs Columns[0] with col1 and Columns[1] with col2; the flags are read
                // once per call instead of once per row.
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                // When a column disallows nulls, its sentinel is set to zero. The allowNull flag
                // short-circuits the comparison, so a genuine zero in that column is never taken
                // for null.
                short null1 = allowNull1 ? Columns[0].NullValue.Int16Value : (short)0;
                // The float sentinel is matched with ==, and NaN compares unequal to every value,
                // itself included, so a NaN sentinel would match no row.
                float null2 = allowNull2 ? Columns[1].NullValue.SingleValue : 0f;
                // The result sentinel is read on every HandleNulls call but is written only for
                // rows where an input matches its own sentinel.
                double nullResult = ResultColumn.NullValue.DoubleValue;
                // Cancelled is tested before each row, so setting it mid-run leaves res[i] and
                // every later entry as they were. A count of zero writes nothing, and res, col1
                // and col2 must each hold at least count elements.
                for (int i = 0; i < count && !Cancelled; ++i)
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] + col2[i];
            }
            else
                for (int i = 0; i < count && !Cancelled; ++i)
                    res[i] = col1[i] + col2[i];
        }

        /// <summary>
        /// The float sum needs no narrowing, so the cast only restates the type. Every short lies
        /// within float's 24-bit exact-integer range, so only the fractional part of col2 can be
        /// rounded.
        /// </summary>
        internal override void AddColumns(short[] col1, float[] col2, float[] res, int count)
        {
            if (HandleNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                short null1 = allowNull1 ? Columns[0].NullValue.Int16Value : (short)0;
                float null2 = allowNull2 ? Columns[1].NullValue.SingleValue : 0f;
                float nullResult = ResultColumn.NullValue.SingleValue;
                // A match in either input is enough to make the row null; a row where both inputs
                // match gets the same single result sentinel.
                for (int i = 0; i < count && !Cancelled; ++i)
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = (float)(col1[i] + col2[i]);
            }
            else
                for (int i = 0; i < count && !Cancelled; ++i)
                    res[i] = (float)(col1[i] + col2[i]);
        }

        /// <summary>
        /// The sum is formed in float and then converted explicitly to decimal. That conversion
        /// throws OverflowException for NaN, infinities or magnitudes outside decimal range, which
        /// ends the call part way with earlier rows already written.
        /// </summary>
        internal override void AddColumns(short[] col1, float[] col2, decimal[] res, int count)
        {
            if (HandleNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                short null1 = allowNull1 ? Columns[0].NullValue.Int16Value : (short)0;
                float null2 = allowNull2 ? Columns[1].NullValue.SingleValue : 0f;
                // Null rows receive this value directly, so a sentinel row never goes through the
                // float-to-decimal conversion.
                decimal nullResult = ResultColumn.NullValue.DecimalValue;
                for (int i = 0; i < count && !Cancelled; ++i)
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = (decimal)(col1[i] + col2[i]);
            }
            else
                for (int i = 0; i < count && !Cancelled; ++i)
                    res[i] = (decimal)(col1[i] + col2[i]);
        }

        /// <summary>
        /// The decimal operand is cast to short before adding. That cast truncates toward zero and
        /// throws OverflowException outside -32768 to 32767. The two shorts are then added as int
        /// and widened to long. Example: col1 = 3 and col2 = -2.7m give (short)-2.7m = -2, so the
        /// row stores 1.
        /// </summary>
        internal override void AddColumns(short[] col1, decimal[] col2, long[] res, int count)
        {
            if (HandleNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                short null1 = allowNull1 ? Columns[0].NullValue.Int16Value : (short)0;
                // The decimal sentinel is compared with decimal equality, so 5.0m matches a
                // sentinel of 5m even though their scales differ.
                decimal null2 = allowNull2 ? Columns[1].NullValue.DecimalValue : decimal.Zero;
                long nullResult = ResultColumn.NullValue.Int64Value;
                // Because the sentinel test comes before the cast, a sentinel decimal outside
                // short range does not reach the conversion on this path; the plain loop below
                // casts every row.
                for (int i = 0; i < count && !Cancelled; ++i)
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] + (short)col2[i];
            }
            else
                for (int i = 0; i < count && !Cancelled; ++i)
                    res[i] = col1[i] + (short)col2[i];
        }

        /// <summary>
        /// Uses the same truncating cast as the long variant. The int sum of two shorts lies
        /// between -65536 and 65534, so it is stored with no conversion.
        /// </summary>
        internal override void AddColumns(short[] col1, decimal[] col2, int[] res, int count)
        {
            if (HandleNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                short null1 = allowNull1 ? Columns[0].NullValue.Int16Value : (short)0;
                decimal null2 = allowNull2 ? Columns[1].NullValue.DecimalValue : decimal.Zero;
                int nullResult = ResultColumn.NullValue.Int32Value;
                for (int i = 0; i < count && !Cancelled; ++i)
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] + (short)col2[i];
            }
            else
                for (int i = 0; i < count && !Cancelled; ++i)
                    res[i] = col1[i] + (short)col2[i];
        }

        /// <summary>
        /// The int sum is narrowed back to short. When arithmetic is unchecked, a sum outside short
        /// range keeps its low 16 bits; for example, 30000 + 10000m = 40000 is stored as -25536.
        /// </summary>
        internal override void AddColumns(short[] col1, decimal[] col2, short[] res, int count)
        {
            if (HandleNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                short null1 = allowNull1 ? Columns[0].NullValue.Int16Value : (short)0;
                decimal null2 = allowNull2 ? Columns[1].NullValue.DecimalValue : decimal.Zero;
                short nullResult = ResultColumn.NullValue.Int16Value;
                for (int i = 0; i < count && !Cancelled; ++i)
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = (short)(col1[i] + (short)col2[i]);
            }
            else
                for (int i = 0; i < count && !Cancelled; ++i)
                    res[i] = (short)(col1[i] + (short)col2[i]);
        }

        /// <summary>
        /// Narrowing to sbyte keeps the low 8 bits of the int sum when unchecked: 100 + 50m = 150
        /// is stored as -106.
        /// </summary>
        internal override void AddColumns(short[] col1, decimal[] col2, sbyte[] res, int count)
        {
            if (HandleNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                short null1 = allowNull1 ? Columns[0].NullValue.Int16Value : (short)0;
                decimal null2 = allowNull2 ? Columns[1].NullValue.DecimalValue : decimal.Zero;
                sbyte nullResult = ResultColumn.NullValue.SByteValue;
                for (int i = 0; i < count && !Cancelled; ++i)
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = (sbyte)(col1[i] + (short)col2[i]);
            }
            else
                for (int i = 0; i < count && !Cancelled; ++i)
                    res[i] = (sbyte)(col1[i] + (short)col2[i]);
        }

        /// <summary>
        /// Narrowing to byte keeps the low 8 bits, so a negative sum lands near the top of the byte
        /// range: -1 + 0m = -1 is stored as 255 when unchecked.
        /// </summary>
        internal override void AddColumns(short[] col1, decimal[] col2, byte[] res, int count)
        {
            if (HandleNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                short null1 = allowNull1 ? Columns[0].NullValue.Int16Value : (short)0;
                decimal null2 = allowNull2 ? Columns[1].NullValue.DecimalValue : decimal.Zero;
                byte nullResult = ResultColumn.NullValue.ByteValue;
                for (int i = 0; i < count && !Cancelled; ++i)
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = (byte)(col1[i] + (short)col2[i]);
            }
            else
                for (int i = 0; i < count && !Cancelled; ++i)
                    res[i] = (byte)(col1[i] + (short)col2[i]);
        }

        /// <summary>
        /// The int sum is stored as a UTF-16 code unit. For example, 65 + 0.9m truncates the
        /// decimal to 0 and stores 'A', while negative sums keep only their low 16 bits when
        /// unchecked.
        /// </summary>
        internal override void AddColumns(short[] col1, decimal[] col2, char[] res, int count)
        {
            if (HandleNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                short null1 = allowNull1 ? Columns[0].NullValue.Int16Value : (short)0;
                decimal null2 = allowNull2 ? Columns[1].NullValue.DecimalValue : decimal.Zero;
                char nullResult = ResultColumn.NullValue.CharValue;
                for (int i = 0; i < count && !Cancelled; ++i)
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = (char)(col1[i] + (short)col2[i]);
            }
            else
                for (int i = 0; i < count && !Cancelled; ++i)
                    res[i] = (char)(col1[i] + (short)col2[i]);
        }

        /// <summary>
        /// The int sum converts implicitly to double, which is exact for every possible sum of two
        /// shorts.
        /// </summary>
        internal override void AddColumns(short[] col1, decimal[] col2, double[] res, int count)
        {
            if (HandleNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                short null1 = allowNull1 ? Columns[0].NullValue.Int16Value : (short)0;
                decimal null2 = allowNull2 ? Columns[1].NullValue.DecimalValue : decimal.Zero;
                double nullResult = ResultColumn.NullValue.DoubleValue;
                for (int i = 0; i < count && !Cancelled; ++i)
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] + (short)col2[i];
            }
            else
                for (int i = 0; i < count && !Cancelled; ++i)
                    res[i] = col1[i] + (short)col2[i];
        }

        /// <summary>
        /// Every int sum of two shorts has magnitude far below 2^24, so the implicit conversion to
        /// float is exact.
        /// </summary>
        internal override void AddColumns(short[] col1, decimal[] col2, float[] res, int count)
        {
            if (HandleNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                short null1 = allowNull1 ? Columns[0].NullValue.Int16Value : (short)0;
                decimal null2 = allowNull2 ? Columns[1].NullValue.DecimalValue : decimal.Zero;
                float nullResult = ResultColumn.NullValue.SingleValue;
                for (int i = 0; i < count && !Cancelled; ++i)
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] + (short)col2[i];
            }
            else
                for (int i = 0; i < count && !Cancelled; ++i)
                    res[i] = col1[i] + (short)col2[i];
        }

        /// <summary>
        /// The right operand is still truncated to short before adding even though the result is
        /// decimal. So 1 + 2.5m stores 3m, and the int sum then converts to decimal exactly.
        /// </summary>
        internal override void AddColumns(short[] col1, decimal[] col2, decimal[] res, int count)
        {
            if (HandleNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                short null1 = allowNull1 ? Columns[0].NullValue.Int16Value : (short)0;
                decimal null2 = allowNull2 ? Columns[1].NullValue.DecimalValue : decimal.Zero;
                // A decimal result sentinel is copied as-is, scale included, so a sentinel of
                // 0.00m is stored with its two decimal places.
                decimal nullResult = ResultColumn.NullValue.DecimalValue;
                for (int i = 0; i < count && !Cancelled; ++i)
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = (decimal)(col1[i] + (short)col2[i]);
            }
            else
                for (int i = 0; i < count && !Cancelled; ++i)
                    res[i] = (decimal)(col1[i] + (short)col2[i]);
        }

        /// <summary>
        /// The sbyte widens to long and the sum is computed in 64-bit arithmetic. When unchecked, a
        /// sum past long.MaxValue wraps, so 1 + long.MaxValue stores long.MinValue.
        /// </summary>
        internal override void AddColumns(sbyte[] col1, long[] col2, long[] res, int count)
        {
            if (HandleNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                // The sbyte sentinel and row value are compared after promotion to int, which
                // keeps their signs, so a sentinel of -1 matches only -1.
                sbyte null1 = allowNull1 ? Columns[0].NullValue.SByteValue : (sbyte)0;
                // If the long column disallows nulls, this 0L placeholder is never compared,
                // because the allowNull2 test short-circuits first.
                long null2 = allowNull2 ? Columns[1].NullValue.Int64Value : 0L;
                long nullResult = ResultColumn.NullValue.Int64Value;
                for (int i = 0; i < count && !Cancelled; ++i)
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] + col2[i];
            }
            else
                for (int i = 0; i < count && !Cancelled; ++i)
                    res[i] = col1[i] + col2[i];
        }

        /// <summary>
        /// The long sum is narrowed to int, keeping its low 32 bits when unchecked; 0 + 4294967296
        /// stores 0.
        /// </summary>
        internal override void AddColumns(sbyte[] col1, long[] col2, int[] res, int count)
        {
            if (HandleNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                sbyte null1 = allowNull1 ? Columns[0].NullValue.SByteValue : (sbyte)0;
                long null2 = allowNull2 ? Columns[1].NullValue.Int64Value : 0L;
                int nullResult = ResultColumn.NullValue.Int32Value;
                for (int i = 0; i < count && !Cancelled; ++i)
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = (int)(col1[i] + col2[i]);
            }
            else
                for (int i = 0; i < count && !Cancelled; ++i)
                    res[i] = (int)(col1[i] + col2[i]);
        }

        /// <summary>
        /// Only the low 16 bits of the long sum are kept when unchecked, so 1 + 65535 = 65536
        /// stores 0.
        /// </summary>
        internal override void AddColumns(sbyte[] col1, long[] col2, short[] res, int count)
        {
            if (HandleNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                sbyte null1 = allowNull1 ? Columns[0].NullValue.SByteValue : (sbyte)0;
                long null2 = allowNull2 ? Columns[1].NullValue.Int64Value : 0L;
                short nullResult = ResultColumn.NullValue.Int16Value;
                for (int i = 0; i < count && !Cancelled; ++i)
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
            }
            else
                for (int i = 0; i < count && !Cancelled; ++i)
                    res[i] = (short)(col1[i] + col2[i]);
        }

        /// <summary>
        /// Narrowing keeps the low 8 bits of the long sum, so -128 + -1 = -129 stores 127 when
        /// unchecked.
        /// </summary>
        internal override void AddColumns(sbyte[] col1, long[] col2, sbyte[] res, int count)
        {
            if (HandleNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                sbyte null1 = allowNull1 ? Columns[0].NullValue.SByteValue : (sbyte)0;
                long null2 = allowNull2 ? Columns[1].NullValue.Int64Value : 0L;
                sbyte nullResult = ResultColumn.NullValue.SByteValue;
                for (int i = 0; i < count && !Cancelled; ++i)
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
            }
            else
                for (int i = 0; i < count && !Cancelled; ++i)
                    res[i] = (sbyte)(col1[i] + col2[i]);
        }

        /// <summary>
        /// Narrowing to byte keeps the low 8 bits of the long sum, so 5 + 256 = 261 stores 5 when
        /// unchecked.
        /// </summary>
        internal override void AddColumns(sbyte[] col1, long[] col2, byte[] res, int count)
        {
            if (HandleNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                sbyte null1 = allowNull1 ? Columns[0].NullValue.SByteValue : (sbyte)0;
                long null2 = allowNull2 ? Columns[1].NullValue.Int64Value : 0L;
                byte nullResult = ResultColumn.NullValue.ByteValue;
                for (int i = 0; i < count && !Cancelled; ++i)
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
            }
            else
                for (int i = 0; i < count && !Cancelled; ++i)
                    res[i] = (byte)(col1[i] + col2[i]);
        }

        /// <summary>
        /// The low 16 bits of the long sum become the stored code unit, so 1 + 64 = 65 stores 'A'.
        /// </summary>
        internal override void AddColumns(sbyte[] col1, long[] col2, char[] res, int count)
        {
            if (HandleNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                sbyte null1 = allowNull1 ? Columns[0].NullValue.SByteValue : (sbyte)0;
                long null2 = allowNull2 ? Columns[1].NullValue.Int64Value : 0L;
                char nullResult = ResultColumn.NullValue.CharValue;
                for (int i = 0; i < count && !Cancelled; ++i)
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = (char)(col1[i] + col2[i]);
            }
            else
                for (int i = 0; i < count && !Cancelled; ++i)
                    res[i] = (char)(col1[i] + col2[i]);
        }

        /// <summary>
        /// The long sum converts implicitly to double. This is exact up to a magnitude of 2^53 and
        /// rounds to the nearest representable value beyond that.
        /// </summary>
        internal override void AddColumns(sbyte[] col1, long[] col2, double[] res, int count)
        {
            if (HandleNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                sbyte null1 = allowNull1 ? Columns[0].NullValue.SByteValue : (sbyte)0;
                long null2 = allowNull2 ? Columns[1].NullValue.Int64Value : 0L;
                double nullResult = ResultColumn.NullValue.DoubleValue;
                for (int i = 0; i < count && !Cancelled; ++i)
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] + col2[i];
            }
            else
                for (int i = 0; i < count && !Cancelled; ++i)
                    res[i] = col1[i] + col2[i];
        }

        /// <summary>
        /// The implicit long-to-float conversion rounds once the sum's magnitude exceeds 2^24. For
        /// example, 1 + 16777216 = 16777217 is stored as 16777216f.
        /// </summary>
        internal override void AddColumns(sbyte[] col1, long[] col2, float[] res, int count)
        {
            if (HandleNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                sbyte null1 = allowNull1 ? Columns[0].NullValue.SByteValue : (sbyte)0;
                long null2 = allowNull2 ? Columns[1].NullValue.Int64Value : 0L;
                float nullResult = ResultColumn.NullValue.SingleValue;
                for (int i = 0; i < count && !Cancelled; ++i)
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] + col2[i];
            }
            else
                for (int i = 0; i < count && !Cancelled; ++i)
                    res[i] = col1[i] + col2[i];
        }

        /// <summary>
        /// Every long value fits in decimal exactly, so the stored value equals the 64-bit sum; any
        /// wrap happens in the long addition before the conversion.
        /// </summary>
        internal override void AddColumns(sbyte[] col1, long[] col2, decimal[] res, int count)
        {
            if (HandleNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                sbyte null1 = allowNull1 ? Columns[0].NullValue.SByteValue : (sbyte)0;
                long null2 = allowNull2 ? Columns[1].NullValue.Int64Value : 0L;
                decimal nullResult = ResultColumn.NullValue.DecimalValue;
                for (int i = 0; i < count && !Cancelled; ++i)
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = (decimal)(col1[i] + col2[i]);
            }
            else
                for (int i = 0; i < count && !Cancelled; ++i)
                    res[i] = (decimal)(col1[i] + col2[i]);
        }

        /// <summary>
        /// The sum is computed in int arithmetic and only then widened. When unchecked, 1 +
        /// int.MaxValue therefore wraps to int.MinValue before it reaches the long array.
        /// </summary>
        internal override void AddColumns(sbyte[] col1, int[] col2, long[] res, int count)
        {
            if (HandleNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                sbyte null1 = allowNull1 ? Columns[0].NullValue.SByteValue : (sbyte)0;
                // The int sentinel is compared directly with each row, so only an exact integer
                // match marks the row as null.
                int null2 = allowNull2 ? Columns[1].NullValue.Int32Value : 0;
                long nullResult = ResultColumn.NullValue.Int64Value;
                for (int i = 0; i < count && !Cancelled; ++i)
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] + col2[i];
            }
            else
                for (int i = 0; i < count && !Cancelled; ++i)
                    res[i] = col1[i] + col2[i];
        }

        /// <summary>
        /// The sbyte is promoted to int and the int sum is stored with no conversion.
        /// </summary>
        internal override void AddColumns(sbyte[] col1, int[] col2, int[] res, int count)
        {
            if (HandleNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                sbyte null1 = allowNull1 ? Columns[0].NullValue.SByteValue : (sbyte)0;
                int null2 = allowNull2 ? Columns[1].NullValue.Int32Value : 0;
                int nullResult = ResultColumn.NullValue.Int32Value;
                for (int i = 0; i < count && !Cancelled; ++i)
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] + col2[i];
            }
            else
                for (int i = 0; i < count && !Cancelled; ++i)
                    res[i] = col1[i] + col2[i];
        }

        /// <summary>
        /// The int sum is narrowed to short, keeping its low 16 bits when unchecked, so 0 + 70000
        /// stores 4464.
        /// </summary>
        internal override void AddColumns(sbyte[] col1, int[] col2, short[] res, int count)
        {
            if (HandleNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                sbyte null1 = allowNull1 ? Columns[0].NullValue.SByteValue : (sbyte)0;
                int null2 = allowNull2 ? Columns[1].NullValue.Int32Value : 0;
                short nullResult = ResultColumn.NullValue.Int16Value;
                for (int i = 0; i < count && !Cancelled; ++i)
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
            }
            else
                for (int i = 0; i < count && !Cancelled; ++i)
                    res[i] = (short)(col1[i] + col2[i]);
        }

        /// <summary>
        /// Narrowing to sbyte keeps the low 8 bits, so 127 + 1 = 128 stores -128 when unchecked.
        /// </summary>
        internal override void AddColumns(sbyte[] col1, int[] col2, sbyte[] res, int count)
        {
            if (HandleNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                sbyte null1 = allowNull1 ? Columns[0].NullValue.SByteValue : (sbyte)0;
                int null2 = allowNull2 ? Columns[1].NullValue.Int32Value : 0;
                sbyte nullResult = ResultColumn.NullValue.SByteValue;
                for (int i = 0; i < count && !Cancelled; ++i)
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
            }
            else
                for (int i = 0; i < count && !Cancelled; ++i)
                    res[i] = (sbyte)(col1[i] + col2[i]);
        }

        /// <summary>
        /// Narrowing to byte keeps the low 8 bits, so -128 + 0 = -128 stores 128 when unchecked.
        /// </summary>
        internal override void AddColumns(sbyte[] col1, int[] col2, byte[] res, int count)
        {
            if (HandleNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                sbyte null1 = allowNull1 ? Columns[0].NullValue.SByteValue : (sbyte)0;
                int null2 = allowNull2 ? Columns[1].NullValue.Int32Value : 0;
                byte nullResult = ResultColumn.NullValue.ByteValue;
                for (int i = 0; i < count && !Cancelled; ++i)
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
            }
            else
                for (int i = 0; i < count && !Cancelled; ++i)
                    res[i] = (byte)(col1[i] + col2[i]);
        }

        /// <summary>
        /// The int sum's low 16 bits become the stored code unit: 0 + 97 stores 'a', and a sum of
        /// 65536 stores code unit 0 when unchecked.
        /// </summary>
        internal override void AddColumns(sbyte[] col1, int[] col2, char[] res, int count)
        {
            if (HandleNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                sbyte null1 = allowNull1 ? Columns[0].NullValue.SByteValue : (sbyte)0;
                int null2 = allowNull2 ? Columns[1].NullValue.Int32Value : 0;
                char nullResult = ResultColumn.NullValue.CharValue;
                for (int i = 0; i < count && !Cancelled; ++i)
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = (char)(col1[i] + col2[i]);
            }
            else
                for (int i = 0; i < count && !Cancelled; ++i)
                    res[i] = (char)(col1[i] + col2[i]);
        }

        /// <summary>
        /// Every int converts exactly to double, so this result equals the int sum for every row.
        /// </summary>
        internal override void AddColumns(sbyte[] col1, int[] col2, double[] res, int count)
        {
            if (HandleNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                sbyte null1 = allowNull1 ? Columns[0].NullValue.SByteValue : (sbyte)0;
                int null2 = allowNull2 ? Columns[1].NullValue.Int32Value : 0;
                double nullResult = ResultColumn.NullValue.DoubleValue;
                for (int i = 0; i < count && !Cancelled; ++i)
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] + col2[i];
            }
            else
                for (int i = 0; i < count && !Cancelled; ++i)
                    res[i] = col1[i] + col2[i];
        }

        /// <summary>
        /// The implicit int-to-float conversion rounds once the sum's magnitude exceeds 2^24, so 1
        /// + 16777216 stores 16777216f.
        /// </summary>
        internal override void AddColumns(sbyte[] col1, int[] col2, float[] res, int count)
        {
            if (HandleNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                sbyte null1 = allowNull1 ? Columns[0].NullValue.SByteValue : (sbyte)0;
                // A float result sentinel is written unchanged for null rows, so it needs no
                // rounding even where computed sums would be rounded.
                int null2 = allowNull2 ? Columns[1].NullValue.Int32Value : 0;
                float nullResult = ResultColumn.NullValue.SingleValue;
                for (int i = 0; i < count && !Cancelled; ++i)
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] + col2[i];
            }
            else
                for (int i = 0; i < count && !Cancelled; ++i)
                    res[i] = col1[i] + col2[i];
        }

        /// <summary>
        /// The explicit int-to-decimal conversion is exact for every int, so the stored value
        /// equals the int sum.
        /// </summary>
        internal override void AddColumns(sbyte[] col1, int[] col2, decimal[] res, int count)
        {
            if (HandleNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                sbyte null1 = allowNull1 ? Columns[0].NullValue.SByteValue : (sbyte)0;
                // The decimal sentinel is read from ResultColumn, not derived from either input
                // sentinel, so the null marker in the result can differ from both inputs.
                int null2 = allowNull2 ? Columns[1].NullValue.Int32Value : 0;
                decimal nullResult = ResultColumn.NullValue.DecimalValue;
                for (int i = 0; i < count && !Cancelled; ++i)
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = (decimal)(col1[i] + col2[i]);
            }
            else
                for (int i = 0; i < count && !Cancelled; ++i)
                    res[i] = (decimal)(col1[i] + col2[i]);
        }

        /// <summary>
        /// Both operands are promoted to int, which gives sums from -32896 to 32894, so the widened
        /// long result is always exact.
        /// </summary>
        internal override void AddColumns(sbyte[] col1, short[] col2, long[] res, int count)
        {
            if (HandleNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                sbyte null1 = allowNull1 ? Columns[0].NullValue.SByteValue : (sbyte)0;
                short null2 = allowNull2 ? Columns[1].NullValue.Int16Value : (short)0;
                long nullResult = ResultColumn.NullValue.Int64Value;
                // This loop has the same structure as the earlier overrides: a sentinel in either
                // input short-circuits to the result sentinel before any addition is done.
                for (int i = 0; i < count && !Cancelled; ++i)
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] + col2[i];
            }
            else
                for (int i = 0; i < count && !Cancelled; ++i)
                    res[i] = col1[i] + col2[i];
        }

        /// <summary>
        /// No sum of an sbyte and a short can leave int range, so this result is exact and needs no
        /// conversion on store.
        /// </summary>
        internal override void AddColumns(sbyte[] col1, short[] col2, int[] res, int count)
        {
            if (HandleNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                sbyte null1 = allowNull1 ? Columns[0].NullValue.SByteValue : (sbyte)0;
                short null2 = allowNull2 ? Columns[1].NullValue.Int16Value : (short)0;
                int nullResult = ResultColumn.NullValue.Int32Value;
                for (int i = 0; i < count && !Cancelled; ++i)
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] + col2[i];
            }
            else
                for (int i = 0; i < count && !Cancelled; ++i)
                    res[i] = col1[i] + col2[i];
        }

        /// <summary>
        /// Only sums near the short limits leave short range. When unchecked, -128 + -32768 =
        /// -32896 keeps its low 16 bits and is stored as 32640.
        /// </summary>
        internal override void AddColumns(sbyte[] col1, short[] col2, short[] res, int count)
        {
            if (HandleNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                sbyte null1 = allowNull1 ? Columns[0].NullValue.SByteValue : (sbyte)0;
                // If the short column disallows nulls, its zero placeholder is never tested, so
                // zeros in col2 are added like any other value.
                short null2 = allowNull2 ? Columns[1].NullValue.Int16Value : (short)0;
                short nullResult = ResultColumn.NullValue.Int16Value;
                for (int i = 0; i < count && !Cancelled; ++i)
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
            }
            else
                for (int i = 0; i < count && !Cancelled; ++i)
                    res[i] = (short)(col1[i] + col2[i]);
        }
    }
}
