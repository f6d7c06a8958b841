/*
 * Adds two column arrays element by element and writes each sum into res, converted to the result
 * array's type, with one override of the base operation for each pairing of operand and result
 * types. Every override has the same two paths. When the inherited check flag is set, a row where
 * either operand equals its column's null sentinel gets the result column's null sentinel instead
 * of a sum. Otherwise every row is added directly. Both paths read the shared errorFlag before
 * each row and stop as soon as it is set, leaving the rest of res unchanged. Only the first count
 * entries of each array are read or written.
 */
namespace C1.DataEngine
{
    internal class AdditionBinary : BinaryArrayOperation
    {
        /// <summary>
        /// Adds a long column to a float column into sbyte results. The long is converted to float
        /// before the addition, so the sum is a float and the cast truncates it toward zero: 3 +
        /// 2.5f gives 5.5f and then 5. For float sums outside -128..127, the language leaves the
        /// result unspecified in an unchecked context.
        /// </summary>
        internal override void Compute(long[] col1, float[] col2, sbyte[] res, int count) {
            // The null-aware path runs only when check is set. Here the sentinels are read once
            // before the loop rather than once per row.
            if (this.check) {
                bool allowNull1 = this.columns[0].AllowNull;
                bool allowNull2 = this.columns[1].AllowNull;
                // When a column disallows nulls its sentinel stays 0, but the && in the row test
                // short-circuits, so a real 0 in that column is never taken for null.
                long n = allowNull1 ? this.columns[0].NullValue.Int64Value : 0L;
                float n2 = allowNull2 ? this.columns[1].NullValue.SingleValue : 0f;
                // This one value is written for every null row in the batch.
                sbyte sbyteValue = this.resultColumn.NullValue.SByteValue;
                for (int i = 0; i < count; ++i) {
                    // Tested before each row, so once the flag is raised the batch stops at row i
                    // and res[i] onward keeps its earlier contents.
                    if (this.errorFlag) {
                        return;
                    }
                    // One operand matching its sentinel is enough. With sentinels -1 and 0f, the
                    // pair (-1, 4f) yields the result sentinel and no addition is done.
                    if ((allowNull1 && n == col1[i]) || (allowNull2 && n2 == col2[i])) {
                        res[i] = sbyteValue;
                    }
                    else {
                        res[i] = (sbyte)(col1[i] + col2[i]);
                    }
                }
                return;
            }
            // Without check no row is treated as null. Putting errorFlag in the loop condition
            // gives the same early stop as the checked path.
            for (int i = 0; i < count && !this.errorFlag; ++i) {
                res[i] = (sbyte)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// Same flow as the sbyte override, but the cast is to byte: 250 + 3.9f gives 253.9f,
        /// truncated to 253. Large longs lose precision when converted to float before the
        /// addition: 16777217 becomes 16777216f.
        /// </summary>
        internal override void Compute(long[] col1, float[] col2, byte[] res, int count) {
            if (this.check) {
                bool allowNull1 = this.columns[0].AllowNull;
                bool allowNull2 = this.columns[1].AllowNull;
                long n = allowNull1 ? this.columns[0].NullValue.Int64Value : 0L;
                float n2 = allowNull2 ? this.columns[1].NullValue.SingleValue : 0f;
                // Read once before the loop; this is the value stored for any row that has a null
                // operand.
                byte byteValue = this.resultColumn.NullValue.ByteValue;
                for (int i = 0; i < count; ++i) {
                    if (this.errorFlag) {
                        return;
                    }
                    if ((allowNull1 && n == col1[i]) || (allowNull2 && n2 == col2[i])) {
                        res[i] = byteValue;
                    }
                    else {
                        res[i] = (byte)(col1[i] + col2[i]);
                    }
                }
                return;
            }
            for (int i = 0; i < count && !this.errorFlag; ++i) {
                res[i] = (byte)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// The float sum is truncated and stored as a UTF-16 code unit: 60 + 5.0f gives 65f and
        /// then 'A'. Negative sums, and sums of 65536 or more, fall outside char and give an
        /// unspecified value in an unchecked context.
        /// </summary>
        internal override void Compute(long[] col1, float[] col2, char[] res, int count) {
            if (this.check) {
                bool allowNull1 = this.columns[0].AllowNull;
                bool allowNull2 = this.columns[1].AllowNull;
                long n = allowNull1 ? this.columns[0].NullValue.Int64Value : 0L;
                float n2 = allowNull2 ? this.columns[1].NullValue.SingleValue : 0f;
                char charValue = this.resultColumn.NullValue.CharValue;
                for (int i = 0; i < count; ++i) {
                    if (this.errorFlag) {
                        return;
                    }
                    if ((allowNull1 && n == col1[i]) || (allowNull2 && n2 == col2[i])) {
                        res[i] = charValue;
                    }
                    else {
                        res[i] = (char)(col1[i] + col2[i]);
                    }
                }
                return;
            }
            for (int i = 0; i < count && !this.errorFlag; ++i) {
                res[i] = (char)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// The addition still happens in float and only the float sum is widened, so the result has
        /// float precision. For example, 1 + 0.1f gives the float nearest 1.1, which as a double is
        /// about 1.10000002.
        /// </summary>
        internal override void Compute(long[] col1, float[] col2, double[] res, int count) {
            if (this.check) {
                bool allowNull1 = this.columns[0].AllowNull;
                bool allowNull2 = this.columns[1].AllowNull;
                long n = allowNull1 ? this.columns[0].NullValue.Int64Value : 0L;
                float n2 = allowNull2 ? this.columns[1].NullValue.SingleValue : 0f;
                double doubleValue = this.resultColumn.NullValue.DoubleValue;
                for (int i = 0; i < count; ++i) {
                    if (this.errorFlag) {
                        return;
                    }
                    // A null row holds the result column's double sentinel, so null rows can be
                    // recognised only by comparing with that sentinel.
                    if ((allowNull1 && n == col1[i]) || (allowNull2 && n2 == col2[i])) {
                        res[i] = doubleValue;
                    }
                    else {
                        res[i] = col1[i] + col2[i];
                    }
                }
                return;
            }
            for (int i = 0; i < count && !this.errorFlag; ++i) {
                res[i] = col1[i] + col2[i];
            }
        }

        /// <summary>
        /// The sum is already a float, so the cast changes nothing. As in the other long-and-float
        /// overrides, longs above 2^24 in magnitude may lose low digits when converted for the
        /// addition.
        /// </summary>
        internal override void Compute(long[] col1, float[] col2, float[] res, int count) {
            if (this.check) {
                bool allowNull1 = this.columns[0].AllowNull;
                bool allowNull2 = this.columns[1].AllowNull;
                long n = allowNull1 ? this.columns[0].NullValue.Int64Value : 0L;
                float n2 = allowNull2 ? this.columns[1].NullValue.SingleValue : 0f;
                float floatValue = this.resultColumn.NullValue.SingleValue;
                for (int i = 0; i < count; ++i) {
                    if (this.errorFlag) {
                        return;
                    }
                    if ((allowNull1 && n == col1[i]) || (allowNull2 && n2 == col2[i])) {
                        res[i] = floatValue;
                    }
                    else {
                        res[i] = (float)(col1[i] + col2[i]);
                    }
                }
                return;
            }
            for (int i = 0; i < count && !this.errorFlag; ++i) {
                res[i] = (float)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// The float sum is converted to decimal after the addition, so float rounding happens
        /// first. The float-to-decimal conversion throws OverflowException for NaN, infinity or
        /// magnitudes beyond decimal's range. That exception leaves the loop directly and does not
        /// pass through errorFlag.
        /// </summary>
        internal override void Compute(long[] col1, float[] col2, decimal[] res, int count) {
            if (this.check) {
                bool allowNull1 = this.columns[0].AllowNull;
                bool allowNull2 = this.columns[1].AllowNull;
                long n = allowNull1 ? this.columns[0].NullValue.Int64Value : 0L;
                float n2 = allowNull2 ? this.columns[1].NullValue.SingleValue : 0f;
                decimal decimalValue = this.resultColumn.NullValue.DecimalValue;
                for (int i = 0; i < count; ++i) {
                    if (this.errorFlag) {
                        return;
                    }
                    if ((allowNull1 && n == col1[i]) || (allowNull2 && n2 == col2[i])) {
                        // A null row is written without computing anything, so a sentinel operand
                        // never reaches the decimal conversion.
                        res[i] = decimalValue;
                    }
                    else {
                        res[i] = (decimal)(col1[i] + col2[i]);
                    }
                }
                return;
            }
            for (int i = 0; i < count && !this.errorFlag; ++i) {
                res[i] = (decimal)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// The decimal operand is cast to long before the addition, which drops its fraction by
        /// truncating toward zero: 10 + 2.9m gives 10 + 2 = 12, and 10 + -2.9m gives 8. The
        /// decimal-to-long cast throws OverflowException whenever the decimal is outside long's
        /// range, in any checked context.
        /// </summary>
        internal override void Compute(long[] col1, decimal[] col2, long[] res, int count) {
            if (this.check) {
                bool allowNull1 = this.columns[0].AllowNull;
                bool allowNull2 = this.columns[1].AllowNull;
                long n = allowNull1 ? this.columns[0].NullValue.Int64Value : 0L;
                // decimal.Zero plays the same placeholder role for the decimal column that 0L
                // plays for the long column.
                decimal n2 = allowNull2 ? this.columns[1].NullValue.DecimalValue : decimal.Zero;
                long longValue = this.resultColumn.NullValue.Int64Value;
                for (int i = 0; i < count; ++i) {
                    if (this.errorFlag) {
                        return;
                    }
                    // Sentinel rows skip the decimal-to-long cast, so a decimal sentinel outside
                    // long's range cannot throw here.
                    if ((allowNull1 && n == col1[i]) || (allowNull2 && n2 == col2[i])) {
                        res[i] = longValue;
                    }
                    else {
                        // Only the integer part of the decimal counts, so 1.1m and 1.9m give the
                        // same sum.
                        res[i] = col1[i] + (long)col2[i];
                    }
                }
                return;
            }
            for (int i = 0; i < count && !this.errorFlag; ++i) {
                res[i] = col1[i] + (long)col2[i];
            }
        }

        /// <summary>
        /// The sum is built in long and then cast to int. In an unchecked context only the low 32
        /// bits remain: 2147483647 + 1m gives 2147483648 in long and -2147483648 in res.
        /// </summary>
        internal override void Compute(long[] col1, decimal[] col2, int[] res, int count) {
            if (this.check) {
                bool allowNull1 = this.columns[0].AllowNull;
                bool allowNull2 = this.columns[1].AllowNull;
                long n = allowNull1 ? this.columns[0].NullValue.Int64Value : 0L;
                decimal n2 = allowNull2 ? this.columns[1].NullValue.DecimalValue : decimal.Zero;
                int intValue = this.resultColumn.NullValue.Int32Value;
                for (int i = 0; i < count; ++i) {
                    if (this.errorFlag) {
                        return;
                    }
                    if ((allowNull1 && n == col1[i]) || (allowNull2 && n2 == col2[i])) {
                        res[i] = intValue;
                    }
                    else {
                        res[i] = (int)(col1[i] + (long)col2[i]);
                    }
                }
                return;
            }
            for (int i = 0; i < count && !this.errorFlag; ++i) {
                res[i] = (int)(col1[i] + (long)col2[i]);
            }
        }

        /// <summary>
        /// The sum is built in long and then cast to short. In an unchecked context, 40000 + 0.7m
        /// truncates to 40000, which wraps to -25536.
        /// </summary>
        internal override void Compute(long[] col1, decimal[] col2, short[] res, int count) {
            if (this.check) {
                bool allowNull1 = this.columns[0].AllowNull;
                bool allowNull2 = this.columns[1].AllowNull;
                long n = allowNull1 ? this.columns[0].NullValue.Int64Value : 0L;
                decimal n2 = allowNull2 ? this.columns[1].NullValue.DecimalValue : decimal.Zero;
                short shortValue = this.resultColumn.NullValue.Int16Value;
                for (int i = 0; i < count; ++i) {
                    if (this.errorFlag) {
                        return;
                    }
                    if ((allowNull1 && n == col1[i]) || (allowNull2 && n2 == col2[i])) {
                        res[i] = shortValue;
                    }
                    else {
                        res[i] = (short)(col1[i] + (long)col2[i]);
                    }
                }
                return;
            }
            for (int i = 0; i < count && !this.errorFlag; ++i) {
                res[i] = (short)(col1[i] + (long)col2[i]);
            }
        }

        /// <summary>
        /// 200 + 0.5m truncates the decimal to 0, sums to 200, and wraps to -56 as an sbyte in an
        /// unchecked context.
        /// </summary>
        internal override void Compute(long[] col1, decimal[] col2, sbyte[] res, int count) {
            if (this.check) {
                bool allowNull1 = this.columns[0].AllowNull;
                bool allowNull2 = this.columns[1].AllowNull;
                long n = allowNull1 ? this.columns[0].NullValue.Int64Value : 0L;
                decimal n2 = allowNull2 ? this.columns[1].NullValue.DecimalValue : decimal.Zero;
                sbyte sbyteValue = this.resultColumn.NullValue.SByteValue;
                for (int i = 0; i < count; ++i) {
                    if (this.errorFlag) {
                        return;
                    }
                    if ((allowNull1 && n == col1[i]) || (allowNull2 && n2 == col2[i])) {
                        res[i] = sbyteValue;
                    }
                    else {
                        res[i] = (sbyte)(col1[i] + (long)col2[i]);
                    }
                }
                return;
            }
            for (int i = 0; i < count && !this.errorFlag; ++i) {
                res[i] = (sbyte)(col1[i] + (long)col2[i]);
            }
        }

        /// <summary>
        /// Negative sums wrap too. In -1 + 0.9m the fraction truncates toward zero, giving -1,
        /// which is stored as 255 in an unchecked context.
        /// </summary>
        internal override void Compute(long[] col1, decimal[] col2, byte[] res, int count) {
            if (this.check) {
                bool allowNull1 = this.columns[0].AllowNull;
                bool allowNull2 = this.columns[1].AllowNull;
                long n = allowNull1 ? this.columns[0].NullValue.Int64Value : 0L;
                decimal n2 = allowNull2 ? this.columns[1].NullValue.DecimalValue : decimal.Zero;
                byte byteValue = this.resultColumn.NullValue.ByteValue;
                for (int i = 0; i < count; ++i) {
                    if (this.errorFlag) {
                        return;
                    }
                    if ((allowNull1 && n == col1[i]) || (allowNull2 && n2 == col2[i])) {
                        res[i] = byteValue;
                    }
                    else {
                        res[i] = (byte)(col1[i] + (long)col2[i]);
                    }
                }
                return;
            }
            for (int i = 0; i < count && !this.errorFlag; ++i) {
                res[i] = (byte)(col1[i] + (long)col2[i]);
            }
        }

        /// <summary>
        /// The low 16 bits of the long sum become the char: 64 + 1.2m gives 65, which is 'A'.
        /// </summary>
        internal override void Compute(long[] col1, decimal[] col2, char[] res, int count) {
            if (this.check) {
                bool allowNull1 = this.columns[0].AllowNull;
                bool allowNull2 = this.columns[1].AllowNull;
                long n = allowNull1 ? this.columns[0].NullValue.Int64Value : 0L;
                decimal n2 = allowNull2 ? this.columns[1].NullValue.DecimalValue : decimal.Zero;
                char charValue = this.resultColumn.NullValue.CharValue;
                for (int i = 0; i < count; ++i) {
                    if (this.errorFlag) {
                        return;
                    }
                    if ((allowNull1 && n == col1[i]) || (allowNull2 && n2 == col2[i])) {
                        res[i] = charValue;
                    }
                    else {
                        res[i] = (char)(col1[i] + (long)col2[i]);
                    }
                }
                return;
            }
            for (int i = 0; i < count && !this.errorFlag; ++i) {
                res[i] = (char)(col1[i] + (long)col2[i]);
            }
        }

        /// <summary>
        /// The cast to long happens before the implicit widening to double, so the decimal's
        /// fraction is lost: 1 + 2.5m gives 3.0 here, while the decimal-result override keeps 3.5.
        /// </summary>
        internal override void Compute(long[] col1, decimal[] col2, double[] res, int count) {
            if (this.check) {
                bool allowNull1 = this.columns[0].AllowNull;
                bool allowNull2 = this.columns[1].AllowNull;
                long n = allowNull1 ? this.columns[0].NullValue.Int64Value : 0L;
                decimal n2 = allowNull2 ? this.columns[1].NullValue.DecimalValue : decimal.Zero;
                double doubleValue = this.resultColumn.NullValue.DoubleValue;
                for (int i = 0; i < count; ++i) {
                    if (this.errorFlag) {
                        return;
                    }
                    if ((allowNull1 && n == col1[i]) || (allowNull2 && n2 == col2[i])) {
                        res[i] = doubleValue;
                    }
                    else {
                        res[i] = col1[i] + (long)col2[i];
                    }
                }
                return;
            }
            for (int i = 0; i < count && !this.errorFlag; ++i) {
                res[i] = col1[i] + (long)col2[i];
            }
        }

        /// <summary>
        /// The long sum converts implicitly to float. Besides the lost fraction, sums beyond 2^24
        /// may round: 16777217 + 0m is stored as 16777216f.
        /// </summary>
        internal override void Compute(long[] col1, decimal[] col2, float[] res, int count) {
            if (this.check) {
                bool allowNull1 = this.columns[0].AllowNull;
                bool allowNull2 = this.columns[1].AllowNull;
                long n = allowNull1 ? this.columns[0].NullValue.Int64Value : 0L;
                decimal n2 = allowNull2 ? this.columns[1].NullValue.DecimalValue : decimal.Zero;
                float floatValue = this.resultColumn.NullValue.SingleValue;
                for (int i = 0; i < count; ++i) {
                    if (this.errorFlag) {
                        return;
                    }
                    if ((allowNull1 && n == col1[i]) || (allowNull2 && n2 == col2[i])) {
                        res[i] = floatValue;
                    }
                    else {
                        res[i] = col1[i] + (long)col2[i];
                    }
                }
                return;
            }
            for (int i = 0; i < count && !this.errorFlag; ++i) {
                res[i] = col1[i] + (long)col2[i];
            }
        }

        /// <summary>
        /// No operand is cast here; the long is promoted to decimal and decimal addition is used.
        /// That addition throws OverflowException if the sum exceeds decimal's range, and the
        /// exception leaves the loop rather than setting errorFlag.
        /// </summary>
        internal override void Compute(long[] col1, decimal[] col2, decimal[] res, int count) {
            if (this.check) {
                bool allowNull1 = this.columns[0].AllowNull;
                bool allowNull2 = this.columns[1].AllowNull;
                long n = allowNull1 ? this.columns[0].NullValue.Int64Value : 0L;
                decimal n2 = allowNull2 ? this.columns[1].NullValue.DecimalValue : decimal.Zero;
                decimal decimalValue = this.resultColumn.NullValue.DecimalValue;
                for (int i = 0; i < count; ++i) {
                    if (this.errorFlag) {
                        return;
                    }
                    if ((allowNull1 && n == col1[i]) || (allowNull2 && n2 == col2[i])) {
                        res[i] = decimalValue;
                    }
                    else {
                        // The long operand converts to decimal exactly, so the fraction of the
                        // decimal operand reaches the result: 1 + 2.5m gives 3.5m.
                        res[i] = col1[i] + col2[i];
                    }
                }
                return;
            }
            for (int i = 0; i < count && !this.errorFlag; ++i) {
                res[i] = col1[i] + col2[i];
            }
        }

        /// <summary>
        /// The int operand is widened to long before the addition, so the sum is exact unless it
        /// passes long's range.
        /// </summary>
        internal override void Compute(int[] col1, long[] col2, long[] res, int count) {
            if (this.check) {
                bool allowNull1 = this.columns[0].AllowNull;
                bool allowNull2 = this.columns[1].AllowNull;
                // Each sentinel is read in its own column's element type: Int32Value for the int
                // column and Int64Value for the long column.
                int n = allowNull1 ? this.columns[0].NullValue.Int32Value : 0;
                long n2 = allowNull2 ? this.columns[1].NullValue.Int64Value : 0L;
                long longValue = this.resultColumn.NullValue.Int64Value;
                for (int i = 0; i < count; ++i) {
                    if (this.errorFlag) {
                        return;
                    }
                    if ((allowNull1 && n == col1[i]) || (allowNull2 && n2 == col2[i])) {
                        res[i] = longValue;
                    }
                    else {
                        res[i] = col1[i] + col2[i];
                    }
                }
                return;
            }
            // There is no null handling on this path: a sentinel value in either column is added
            // like any other number.
            for (int i = 0; i < count && !this.errorFlag; ++i) {
                res[i] = col1[i] + col2[i];
            }
        }

        /// <summary>
        /// The sum is built in long and then cast to int. In an unchecked context, 1 + 4294967296
        /// gives 4294967297, and its low 32 bits leave 1.
        /// </summary>
        internal override void Compute(int[] col1, long[] col2, int[] res, int count) {
            if (this.check) {
                bool allowNull1 = this.columns[0].AllowNull;
                bool allowNull2 = this.columns[1].AllowNull;
                int n = allowNull1 ? this.columns[0].NullValue.Int32Value : 0;
                long n2 = allowNull2 ? this.columns[1].NullValue.Int64Value : 0L;
                int intValue = this.resultColumn.NullValue.Int32Value;
                for (int i = 0; i < count; ++i) {
                    if (this.errorFlag) {
                        return;
                    }
                    if ((allowNull1 && n == col1[i]) || (allowNull2 && n2 == col2[i])) {
                        res[i] = intValue;
                    }
                    else {
                        res[i] = (int)(col1[i] + col2[i]);
                    }
                }
                return;
            }
            for (int i = 0; i < count && !this.errorFlag; ++i) {
                res[i] = (int)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// 65535 + 2 gives 65537 in long, which becomes 1 as a short under unchecked conversion.
        /// </summary>
        internal override void Compute(int[] col1, long[] col2, short[] res, int count) {
            if (this.check) {
                bool allowNull1 = this.columns[0].AllowNull;
                bool allowNull2 = this.columns[1].AllowNull;
                int n = allowNull1 ? this.columns[0].NullValue.Int32Value : 0;
                long n2 = allowNull2 ? this.columns[1].NullValue.Int64Value : 0L;
                short shortValue = this.resultColumn.NullValue.Int16Value;
                for (int i = 0; i < count; ++i) {
                    if (this.errorFlag) {
                        return;
                    }
                    if ((allowNull1 && n == col1[i]) || (allowNull2 && n2 == col2[i])) {
                        res[i] = shortValue;
                    }
                    else {
                        res[i] = (short)(col1[i] + col2[i]);
                    }
                }
                return;
            }
            for (int i = 0; i < count && !this.errorFlag; ++i) {
                res[i] = (short)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// -129 + 0 gives -129, which wraps to 127 as an sbyte under unchecked conversion.
        /// </summary>
        internal override void Compute(int[] col1, long[] col2, sbyte[] res, int count) {
            if (this.check) {
                bool allowNull1 = this.columns[0].AllowNull;
                bool allowNull2 = this.columns[1].AllowNull;
                int n = allowNull1 ? this.columns[0].NullValue.Int32Value : 0;
                long n2 = allowNull2 ? this.columns[1].NullValue.Int64Value : 0L;
                sbyte sbyteValue = this.resultColumn.NullValue.SByteValue;
                for (int i = 0; i < count; ++i) {
                    if (this.errorFlag) {
                        return;
                    }
                    if ((allowNull1 && n == col1[i]) || (allowNull2 && n2 == col2[i])) {
                        res[i] = sbyteValue;
                    }
                    else {
                        res[i] = (sbyte)(col1[i] + col2[i]);
                    }
                }
                return;
            }
            for (int i = 0; i < count && !this.errorFlag; ++i) {
                res[i] = (sbyte)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// 256 + 44 gives 300, which is kept as 44 in a byte under unchecked conversion.
        /// </summary>
        internal override void Compute(int[] col1, long[] col2, byte[] res, int count) {
            if (this.check) {
                bool allowNull1 = this.columns[0].AllowNull;
                bool allowNull2 = this.columns[1].AllowNull;
                int n = allowNull1 ? this.columns[0].NullValue.Int32Value : 0;
                long n2 = allowNull2 ? this.columns[1].NullValue.Int64Value : 0L;
                byte byteValue = this.resultColumn.NullValue.ByteValue;
                for (int i = 0; i < count; ++i) {
                    if (this.errorFlag) {
                        return;
                    }
                    if ((allowNull1 && n == col1[i]) || (allowNull2 && n2 == col2[i])) {
                        res[i] = byteValue;
                    }
                    else {
                        res[i] = (byte)(col1[i] + col2[i]);
                    }
                }
                return;
            }
            for (int i = 0; i < count && !this.errorFlag; ++i) {
                res[i] = (byte)(col1[i] + col2[i]);
            }
        }

        internal override void Compute(int[] col1, long[] col2, char[] res, int count) {
            if (this.check) {
                bool allowNull1 = this.columns[0].AllowNull;
                bool allowNull2 = this.columns[1].AllowNull;
                int n = allowNull1 ? this.columns[0].NullValue.Int32Value : 0;
                long n2 = allowNull2 ? this.columns[1].NullValue.Int64Value : 0L;
                char charValue = this.resultColumn.NullValue.CharValue;
                for (int i = 0; i < count; ++i) {
                    if (this.errorFlag) {
                        return;
                    }
                    if ((allowNull1 && n == col1[i]) || (allowNull2 && n2 == col2[i])) {
                        res[i] = charValue;
                    }
                    else {
                        res[i] = (char)(col1[i] + col2[i]);
                    }
                }
                return;
            }
            for (int i = 0; i < count && !this.errorFlag; ++i) {
                res[i] = (char)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// The long sum converts implicitly to double. It is exact up to 2^53 in magnitude; beyond
        /// that the nearest double is stored.
        /// </summary>
        internal override void Compute(int[] col1, long[] col2, double[] res, int count) {
            if (this.check) {
                bool allowNull1 = this.columns[0].AllowNull;
                bool allowNull2 = this.columns[1].AllowNull;
                int n = allowNull1 ? this.columns[0].NullValue.Int32Value : 0;
                long n2 = allowNull2 ? this.columns[1].NullValue.Int64Value : 0L;
                double doubleValue = this.resultColumn.NullValue.DoubleValue;
                for (int i = 0; i < count; ++i) {
                    if (this.errorFlag) {
                        return;
                    }
                    if ((allowNull1 && n == col1[i]) || (allowNull2 && n2 == col2[i])) {
                        res[i] = doubleValue;
                    }
                    else {
                        res[i] = col1[i] + col2[i];
                    }
                }
                return;
            }
            for (int i = 0; i < count && !this.errorFlag; ++i) {
                res[i] = col1[i] + col2[i];
            }
        }

        /// <summary>
        /// The long sum converts implicitly to float, which is exact only up to 2^24 in magnitude:
        /// 16777216 + 1 is stored as 16777216f.
        /// </summary>
        internal override void Compute(int[] col1, long[] col2, float[] res, int count) {
            if (this.check) {
                bool allowNull1 = this.columns[0].AllowNull;
                bool allowNull2 = this.columns[1].AllowNull;
                int n = allowNull1 ? this.columns[0].NullValue.Int32Value : 0;
                long n2 = allowNull2 ? this.columns[1].NullValue.Int64Value : 0L;
                float floatValue = this.resultColumn.NullValue.SingleValue;
                for (int i = 0; i < count; ++i) {
                    if (this.errorFlag) {
                        return;
                    }
                    if ((allowNull1 && n == col1[i]) || (allowNull2 && n2 == col2[i])) {
                        res[i] = floatValue;
                    }
                    else {
                        res[i] = col1[i] + col2[i];
                    }
                }
                return;
            }
            for (int i = 0; i < count && !this.errorFlag; ++i) {
                res[i] = col1[i] + col2[i];
            }
        }

        /// <summary>
        /// Every long fits in decimal, so the cast after the long addition never throws; only the
        /// addition itself follows the overflow context.
        /// </summary>
        internal override void Compute(int[] col1, long[] col2, decimal[] res, int count) {
            if (this.check) {
                bool allowNull1 = this.columns[0].AllowNull;
                bool allowNull2 = this.columns[1].AllowNull;
                int n = allowNull1 ? this.columns[0].NullValue.Int32Value : 0;
                long n2 = allowNull2 ? this.columns[1].NullValue.Int64Value : 0L;
                decimal decimalValue = this.resultColumn.NullValue.DecimalValue;
                for (int i = 0; i < count; ++i) {
                    if (this.errorFlag) {
                        return;
                    }
                    if ((allowNull1 && n == col1[i]) || (allowNull2 && n2 == col2[i])) {
                        res[i] = decimalValue;
                    }
                    else {
                        res[i] = (decimal)(col1[i] + col2[i]);
                    }
                }
                return;
            }
            for (int i = 0; i < count && !this.errorFlag; ++i) {
                res[i] = (decimal)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// Both operands are int, so the addition happens in int and only its result is widened. In
        /// an unchecked context, 2147483647 + 1 becomes -2147483648 before it reaches the long
        /// array.
        /// </summary>
        internal override void Compute(int[] col1, int[] col2, long[] res, int count) {
            if (this.check) {
                bool allowNull1 = this.columns[0].AllowNull;
                bool allowNull2 = this.columns[1].AllowNull;
                int n = allowNull1 ? this.columns[0].NullValue.Int32Value : 0;
                int n2 = allowNull2 ? this.columns[1].NullValue.Int32Value : 0;
                long longValue = this.resultColumn.NullValue.Int64Value;
                for (int i = 0; i < count; ++i) {
                    if (this.errorFlag) {
                        return;
                    }
                    if ((allowNull1 && n == col1[i]) || (allowNull2 && n2 == col2[i])) {
                        res[i] = longValue;
                    }
                    else {
                        res[i] = col1[i] + col2[i];
                    }
                }
                return;
            }
            for (int i = 0; i < count && !this.errorFlag; ++i) {
                res[i] = col1[i] + col2[i];
            }
        }

        /// <summary>
        /// Int addition goes straight into int; in an unchecked context overflow wraps, so
        /// 2147483647 + 1 gives -2147483648.
        /// </summary>
        internal override void Compute(int[] col1, int[] col2, int[] res, int count) {
            if (this.check) {
                bool allowNull1 = this.columns[0].AllowNull;
                bool allowNull2 = this.columns[1].AllowNull;
                int n = allowNull1 ? this.columns[0].NullValue.Int32Value : 0;
                int n2 = allowNull2 ? this.columns[1].NullValue.Int32Value : 0;
                int intValue = this.resultColumn.NullValue.Int32Value;
                for (int i = 0; i < count; ++i) {
                    if (this.errorFlag) {
                        return;
                    }
                    if ((allowNull1 && n == col1[i]) || (allowNull2 && n2 == col2[i])) {
                        res[i] = intValue;
                    }
                    else {
                        res[i] = col1[i] + col2[i];
                    }
                }
                return;
            }
            for (int i = 0; i < count && !this.errorFlag; ++i) {
                res[i] = col1[i] + col2[i];
            }
        }

        /// <summary>
        /// Only the low 16 bits of the int sum remain: 30000 + 10000 = 40000 is stored as -25536
        /// when the cast is unchecked.
        /// </summary>
        internal override void Compute(int[] col1, int[] col2, short[] res, int count) {
            if (this.check) {
                bool allowNull1 = this.columns[0].AllowNull;
                bool allowNull2 = this.columns[1].AllowNull;
                int n = allowNull1 ? this.columns[0].NullValue.Int32Value : 0;
                int n2 = allowNull2 ? this.columns[1].NullValue.Int32Value : 0;
                short shortValue = this.resultColumn.NullValue.Int16Value;
                for (int i = 0; i < count; ++i) {
                    if (this.errorFlag) {
                        return;
                    }
                    if ((allowNull1 && n == col1[i]) || (allowNull2 && n2 == col2[i])) {
                        res[i] = shortValue;
                    }
                    else {
                        res[i] = (short)(col1[i] + col2[i]);
                    }
                }
                return;
            }
            for (int i = 0; i < count && !this.errorFlag; ++i) {
                res[i] = (short)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// 100 + 100 = 200 is stored as -56 when the cast is unchecked.
        /// </summary>
        internal override void Compute(int[] col1, int[] col2, sbyte[] res, int count) {
            if (this.check) {
                bool allowNull1 = this.columns[0].AllowNull;
                bool allowNull2 = this.columns[1].AllowNull;
                int n = allowNull1 ? this.columns[0].NullValue.Int32Value : 0;
                int n2 = allowNull2 ? this.columns[1].NullValue.Int32Value : 0;
                sbyte sbyteValue = this.resultColumn.NullValue.SByteValue;
                for (int i = 0; i < count; ++i) {
                    if (this.errorFlag) {
                        return;
                    }
                    if ((allowNull1 && n == col1[i]) || (allowNull2 && n2 == col2[i])) {
                        res[i] = sbyteValue;
                    }
                    else {
                        res[i] = (sbyte)(col1[i] + col2[i]);
                    }
                }
                return;
            }
            for (int i = 0; i < count && !this.errorFlag; ++i) {
                res[i] = (sbyte)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// -1 + 0 = -1 is stored as 255 when the cast is unchecked.
        /// </summary>
        internal override void Compute(int[] col1, int[] col2, byte[] res, int count) {
            if (this.check) {
                bool allowNull1 = this.columns[0].AllowNull;
                bool allowNull2 = this.columns[1].AllowNull;
                int n = allowNull1 ? this.columns[0].NullValue.Int32Value : 0;
                int n2 = allowNull2 ? this.columns[1].NullValue.Int32Value : 0;
                byte byteValue = this.resultColumn.NullValue.ByteValue;
                for (int i = 0; i < count; ++i) {
                    if (this.errorFlag) {
                        return;
                    }
                    if ((allowNull1 && n == col1[i]) || (allowNull2 && n2 == col2[i])) {
                        res[i] = byteValue;
                    }
                    else {
                        res[i] = (byte)(col1[i] + col2[i]);
                    }
                }
                return;
            }
            for (int i = 0; i < count && !this.errorFlag; ++i) {
                res[i] = (byte)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// The int sum is reduced to its low 16 bits: 32 + 33 gives 65, which is 'A', and 65536 +
        /// 65 also gives 'A'.
        /// </summary>
        internal override void Compute(int[] col1, int[] col2, char[] res, int count) {
            if (this.check) {
                bool allowNull1 = this.columns[0].AllowNull;
                bool allowNull2 = this.columns[1].AllowNull;
                int n = allowNull1 ? this.columns[0].NullValue.Int32Value : 0;
                int n2 = allowNull2 ? this.columns[1].NullValue.Int32Value : 0;
                char charValue = this.resultColumn.NullValue.CharValue;
                for (int i = 0; i < count; ++i) {
                    if (this.errorFlag) {
                        return;
                    }
                    if ((allowNull1 && n == col1[i]) || (allowNull2 && n2 == col2[i])) {
                        res[i] = charValue;
                    }
                    else {
                        res[i] = (char)(col1[i] + col2[i]);
                    }
                }
                return;
            }
            for (int i = 0; i < count && !this.errorFlag; ++i) {
                res[i] = (char)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// The int sum, already wrapped if it overflowed, converts exactly to double.
        /// </summary>
        internal override void Compute(int[] col1, int[] col2, double[] res, int count) {
            if (this.check) {
                bool allowNull1 = this.columns[0].AllowNull;
                bool allowNull2 = this.columns[1].AllowNull;
                int n = allowNull1 ? this.columns[0].NullValue.Int32Value : 0;
                int n2 = allowNull2 ? this.columns[1].NullValue.Int32Value : 0;
                double doubleValue = this.resultColumn.NullValue.DoubleValue;
                for (int i = 0; i < count; ++i) {
                    if (this.errorFlag) {
                        return;
                    }
                    if ((allowNull1 && n == col1[i]) || (allowNull2 && n2 == col2[i])) {
                        res[i] = doubleValue;
                    }
                    else {
                        res[i] = col1[i] + col2[i];
                    }
                }
                return;
            }
            for (int i = 0; i < count && !this.errorFlag; ++i) {
                res[i] = col1[i] + col2[i];
            }
        }

        /// <summary>
        /// An int converts to float exactly only up to 2^24 in magnitude, so 16777216 + 1 is stored
        /// as 16777216f.
        /// </summary>
        internal override void Compute(int[] col1, int[] col2, float[] res, int count) {
            if (this.check) {
                bool allowNull1 = this.columns[0].AllowNull;
                bool allowNull2 = this.columns[1].AllowNull;
                int n = allowNull1 ? this.columns[0].NullValue.Int32Value : 0;
                int n2 = allowNull2 ? this.columns[1].NullValue.Int32Value : 0;
                float floatValue = this.resultColumn.NullValue.SingleValue;
                for (int i = 0; i < count; ++i) {
                    if (this.errorFlag) {
                        return;
                    }
                    if ((allowNull1 && n == col1[i]) || (allowNull2 && n2 == col2[i])) {
                        res[i] = floatValue;
                    }
                    else {
                        res[i] = col1[i] + col2[i];
                    }
                }
                return;
            }
            for (int i = 0; i < count && !this.errorFlag; ++i) {
                res[i] = col1[i] + col2[i];
            }
        }

        /// <summary>
        /// Any int converts to decimal exactly, so the cast cannot throw; the int addition happens
        /// first and follows the overflow context.
        /// </summary>
        internal override void Compute(int[] col1, int[] col2, decimal[] res, int count) {
            if (this.check) {
                bool allowNull1 = this.columns[0].AllowNull;
                bool allowNull2 = this.columns[1].AllowNull;
                int n = allowNull1 ? this.columns[0].NullValue.Int32Value : 0;
                int n2 = allowNull2 ? this.columns[1].NullValue.Int32Value : 0;
                decimal decimalValue = this.resultColumn.NullValue.DecimalValue;
                for (int i = 0; i < count; ++i) {
                    if (this.errorFlag) {
                        return;
                    }
                    if ((allowNull1 && n == col1[i]) || (allowNull2 && n2 == col2[i])) {
                        res[i] = decimalValue;
                    }
                    else {
                        res[i] = (decimal)(col1[i] + col2[i]);
                    }
                }
                return;
            }
            for (int i = 0; i < count && !this.errorFlag; ++i) {
                res[i] = (decimal)(col1[i] + col2[i]);
            }
        }
    }
}
