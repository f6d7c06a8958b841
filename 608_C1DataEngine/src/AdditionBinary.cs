/*
 * Adds two integer columns element by element, with one kernel for each pairing of operand element
 * types (long with long, int, short or sbyte) and result element type. Each kernel reads two input
 * arrays and fills res[0] to res[count - 1] with the pairwise sums, converted to the result type.
 * When the inherited m_checkNulls flag is set, a row where either operand equals its column's null
 * sentinel gets the result column's null sentinel instead of a sum. Every loop also polls the
 * inherited m_cancelled flag and stops early when it is set. The kernels share state only through
 * base-class fields: m_columns, m_resultColumn, m_checkNulls and m_cancelled.
 */
namespace C1.DataEngine
{
    /// <summary>
    /// Holds no state of its own. In the null-checking branch every kernel dereferences
    /// m_columns[0], m_columns[1] and m_resultColumn from BinaryOperation, so the base class must
    /// have populated those before such a kernel runs. Index 0 supplies the sentinel compared with
    /// col1 and index 1 the one compared with col2.
    /// </summary>
    internal class AdditionBinary : BinaryOperation
    {
        /// <summary>
        /// Passes the two operand columns and the result column name to the base constructor, then
        /// sets the label kept in m_name.
        /// </summary>
        public AdditionBinary(ColumnImpl column1, ColumnImpl column2, string resultColumn) : base(column1, column2, resultColumn)
        {
            this.m_name = "AdditionBinary";
        }

        /// <summary>
        /// Only sets m_name. The columns and flags that the kernels read must be supplied to the
        /// base class by other means before a null-checking kernel is invoked.
        /// </summary>
        public AdditionBinary()
        {
            this.m_name = "AdditionBinary";
        }

        /// <summary>
        /// Computes res[i] = col1[i] + col2[i] for i from 0 to count - 1. count must not exceed the
        /// length of any of the three arrays, or indexing throws IndexOutOfRangeException. For
        /// example, col1 = {5, 7}, col2 = {2, -3} and count 2 give res = {7, 4}. The sum is formed
        /// in long, so in an unchecked context long.MaxValue + 1 wraps to long.MinValue.
        /// </summary>
        internal override void KernelLongLongToLong(long[] col1, long[] col2, long[] res, int count)
        {
            // The null-aware path adds up to two comparisons per row, so it runs only when the
            // base class sets m_checkNulls. Otherwise any sentinel values in the data are simply
            // added like ordinary numbers.
            if (m_checkNulls)
            {
                // AllowNull decides whether an operand has a sentinel at all. For a non-nullable
                // operand the && in the row test short-circuits, so the placeholder 0 stored below
                // never marks a row as null, even when the data holds 0.
                bool nullable1 = m_columns[0].AllowNull;
                bool nullable2 = m_columns[1].AllowNull;
                // The sentinels are read once, before the loop, and typed like the array they are
                // compared with. Each row then costs plain equality tests rather than repeated
                // property lookups.
                long null1 = nullable1 ? m_columns[0].NullValue.Int64Value : 0L;
                long null2 = nullable2 ? m_columns[1].NullValue.Int64Value : 0L;
                // The value written for null rows comes from the result column and is typed like
                // res. It need not equal either input sentinel.
                long nullResult = m_resultColumn.NullValue.Int64Value;
                // m_cancelled is tested before every row. If it turns true partway through, the
                // method returns, and res entries from that row onward keep whatever they held
                // before; they are not filled with sentinels.
                for (int i = 0; i < count && !m_cancelled; i++)
                {
                    // A null in either operand makes the whole row null, and the addition is
                    // skipped, so on this path a sentinel never takes part in arithmetic. For
                    // example, if column 1's sentinel were -1 and col1[i] is -1, res[i] gets the
                    // result sentinel whatever col2[i] holds.
                    if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                // Without null checking this is a bare loop over count rows that can still be
                // stopped through m_cancelled.
                for (int i = 0; i < count && !m_cancelled; i++)
                    res[i] = col1[i] + col2[i];
            }
        }

        /// <summary>
        /// Same steps as the long-to-long kernel, except that the long sum is narrowed by an
        /// explicit (int) cast, which keeps only the low 32 bits. For example, 2147483647 + 1 is
        /// formed as the long 2147483648 and stores as -2147483648 in an unchecked context.
        /// </summary>
        internal override void KernelLongLongToInt(long[] col1, long[] col2, int[] res, int count)
        {
            if (m_checkNulls)
            {
                bool nullable1 = m_columns[0].AllowNull;
                bool nullable2 = m_columns[1].AllowNull;
                long null1 = nullable1 ? m_columns[0].NullValue.Int64Value : 0L;
                long null2 = nullable2 ? m_columns[1].NullValue.Int64Value : 0L;
                // The result sentinel is read as Int32Value so that it can be assigned straight
                // into the int[] result.
                int nullResult = m_resultColumn.NullValue.Int32Value;
                for (int i = 0; i < count && !m_cancelled; i++)
                {
                    if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = (int)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !m_cancelled; i++)
                    res[i] = (int)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// The (short) cast keeps the low 16 bits of the long sum. For example, 30000 + 10000 =
        /// 40000 stores as -25536 in an unchecked context.
        /// </summary>
        internal override void KernelLongLongToShort(long[] col1, long[] col2, short[] res, int count)
        {
            if (m_checkNulls)
            {
                bool nullable1 = m_columns[0].AllowNull;
                bool nullable2 = m_columns[1].AllowNull;
                long null1 = nullable1 ? m_columns[0].NullValue.Int64Value : 0L;
                long null2 = nullable2 ? m_columns[1].NullValue.Int64Value : 0L;
                short nullResult = m_resultColumn.NullValue.Int16Value;
                for (int i = 0; i < count && !m_cancelled; i++)
                {
                    if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !m_cancelled; i++)
                    res[i] = (short)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// The (sbyte) cast keeps the low 8 bits as a signed value. For example, 100 + 100 = 200
        /// stores as -56 in an unchecked context.
        /// </summary>
        internal override void KernelLongLongToSByte(long[] col1, long[] col2, sbyte[] res, int count)
        {
            if (m_checkNulls)
            {
                bool nullable1 = m_columns[0].AllowNull;
                bool nullable2 = m_columns[1].AllowNull;
                long null1 = nullable1 ? m_columns[0].NullValue.Int64Value : 0L;
                long null2 = nullable2 ? m_columns[1].NullValue.Int64Value : 0L;
                sbyte nullResult = m_resultColumn.NullValue.SByteValue;
                for (int i = 0; i < count && !m_cancelled; i++)
                {
                    if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !m_cancelled; i++)
                    res[i] = (sbyte)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// The (byte) cast keeps the low 8 bits as an unsigned value. For example, 200 + 100 = 300
        /// stores as 44, and -1 + 0 stores as 255, in an unchecked context.
        /// </summary>
        internal override void KernelLongLongToByte(long[] col1, long[] col2, byte[] res, int count)
        {
            if (m_checkNulls)
            {
                bool nullable1 = m_columns[0].AllowNull;
                bool nullable2 = m_columns[1].AllowNull;
                long null1 = nullable1 ? m_columns[0].NullValue.Int64Value : 0L;
                long null2 = nullable2 ? m_columns[1].NullValue.Int64Value : 0L;
                byte nullResult = m_resultColumn.NullValue.ByteValue;
                for (int i = 0; i < count && !m_cancelled; i++)
                {
                    if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !m_cancelled; i++)
                    res[i] = (byte)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// The long sum is cast to char, which yields the UTF-16 code unit equal to its low 16
        /// bits. For example, 60 + 5 = 65 becomes 'A', and -1 + 0 becomes U+FFFF in an unchecked
        /// context.
        /// </summary>
        internal override void KernelLongLongToChar(long[] col1, long[] col2, char[] res, int count)
        {
            if (m_checkNulls)
            {
                bool nullable1 = m_columns[0].AllowNull;
                bool nullable2 = m_columns[1].AllowNull;
                long null1 = nullable1 ? m_columns[0].NullValue.Int64Value : 0L;
                long null2 = nullable2 ? m_columns[1].NullValue.Int64Value : 0L;
                // The char sentinel comes from CharValue on the result column, matching the
                // element type of res.
                char nullResult = m_resultColumn.NullValue.CharValue;
                for (int i = 0; i < count && !m_cancelled; i++)
                {
                    if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = (char)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !m_cancelled; i++)
                    res[i] = (char)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// The addition is done in long first, and only the finished sum converts implicitly to
        /// double. An overflowing sum therefore wraps before conversion, and sums beyond 2^53 in
        /// magnitude may round to the nearest representable double.
        /// </summary>
        internal override void KernelLongLongToDouble(long[] col1, long[] col2, double[] res, int count)
        {
            if (m_checkNulls)
            {
                bool nullable1 = m_columns[0].AllowNull;
                bool nullable2 = m_columns[1].AllowNull;
                long null1 = nullable1 ? m_columns[0].NullValue.Int64Value : 0L;
                long null2 = nullable2 ? m_columns[1].NullValue.Int64Value : 0L;
                double nullResult = m_resultColumn.NullValue.DoubleValue;
                for (int i = 0; i < count && !m_cancelled; i++)
                {
                    if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !m_cancelled; i++)
                    res[i] = col1[i] + col2[i];
            }
        }

        /// <summary>
        /// Works like the double kernel, but float has a 24-bit significand. For example, a sum of
        /// 16777217 (2^24 + 1) is stored as 16777216f.
        /// </summary>
        internal override void KernelLongLongToFloat(long[] col1, long[] col2, float[] res, int count)
        {
            if (m_checkNulls)
            {
                bool nullable1 = m_columns[0].AllowNull;
                bool nullable2 = m_columns[1].AllowNull;
                long null1 = nullable1 ? m_columns[0].NullValue.Int64Value : 0L;
                long null2 = nullable2 ? m_columns[1].NullValue.Int64Value : 0L;
                float nullResult = m_resultColumn.NullValue.SingleValue;
                for (int i = 0; i < count && !m_cancelled; i++)
                {
                    if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !m_cancelled; i++)
                    res[i] = col1[i] + col2[i];
            }
        }

        /// <summary>
        /// Every long value is exactly representable as a decimal, so conversion never changes the
        /// value. Only overflow in the long addition itself can make the stored result differ from
        /// the true sum.
        /// </summary>
        internal override void KernelLongLongToDecimal(long[] col1, long[] col2, decimal[] res, int count)
        {
            if (m_checkNulls)
            {
                bool nullable1 = m_columns[0].AllowNull;
                bool nullable2 = m_columns[1].AllowNull;
                long null1 = nullable1 ? m_columns[0].NullValue.Int64Value : 0L;
                long null2 = nullable2 ? m_columns[1].NullValue.Int64Value : 0L;
                decimal nullResult = m_resultColumn.NullValue.DecimalValue;
                for (int i = 0; i < count && !m_cancelled; i++)
                {
                    if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !m_cancelled; i++)
                    res[i] = (decimal)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// col2 is int[]. In col1[i] + col2[i] the int operand widens to long, so the sum is formed
        /// in long exactly as in the long-long kernels and is then stored without narrowing.
        /// </summary>
        internal override void KernelLongIntToLong(long[] col1, int[] col2, long[] res, int count)
        {
            if (m_checkNulls)
            {
                bool nullable1 = m_columns[0].AllowNull;
                bool nullable2 = m_columns[1].AllowNull;
                long null1 = nullable1 ? m_columns[0].NullValue.Int64Value : 0L;
                // The column-2 sentinel is read as Int32Value so it compares directly with the int
                // elements of col2. The non-nullable placeholder is an int 0.
                int null2 = nullable2 ? m_columns[1].NullValue.Int32Value : 0;
                long nullResult = m_resultColumn.NullValue.Int64Value;
                for (int i = 0; i < count && !m_cancelled; i++)
                {
                    if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !m_cancelled; i++)
                    res[i] = col1[i] + col2[i];
            }
        }

        /// <summary>
        /// The (int) cast applies to the long sum, not to the operands. For example, -2147483648 +
        /// (-1) is formed as -2147483649 and wraps to 2147483647 in an unchecked context.
        /// </summary>
        internal override void KernelLongIntToInt(long[] col1, int[] col2, int[] res, int count)
        {
            if (m_checkNulls)
            {
                bool nullable1 = m_columns[0].AllowNull;
                bool nullable2 = m_columns[1].AllowNull;
                long null1 = nullable1 ? m_columns[0].NullValue.Int64Value : 0L;
                int null2 = nullable2 ? m_columns[1].NullValue.Int32Value : 0;
                int nullResult = m_resultColumn.NullValue.Int32Value;
                for (int i = 0; i < count && !m_cancelled; i++)
                {
                    if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = (int)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !m_cancelled; i++)
                    res[i] = (int)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// The long sum of a long and an int is truncated to its low 16 bits. For example, 32767 +
        /// 1 stores as -32768 in an unchecked context.
        /// </summary>
        internal override void KernelLongIntToShort(long[] col1, int[] col2, short[] res, int count)
        {
            if (m_checkNulls)
            {
                bool nullable1 = m_columns[0].AllowNull;
                bool nullable2 = m_columns[1].AllowNull;
                long null1 = nullable1 ? m_columns[0].NullValue.Int64Value : 0L;
                int null2 = nullable2 ? m_columns[1].NullValue.Int32Value : 0;
                short nullResult = m_resultColumn.NullValue.Int16Value;
                for (int i = 0; i < count && !m_cancelled; i++)
                {
                    if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !m_cancelled; i++)
                    res[i] = (short)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// Narrows the long sum to sbyte. For example, 127 + 1 = 128 stores as -128 in an unchecked
        /// context.
        /// </summary>
        internal override void KernelLongIntToSByte(long[] col1, int[] col2, sbyte[] res, int count)
        {
            if (m_checkNulls)
            {
                bool nullable1 = m_columns[0].AllowNull;
                bool nullable2 = m_columns[1].AllowNull;
                long null1 = nullable1 ? m_columns[0].NullValue.Int64Value : 0L;
                int null2 = nullable2 ? m_columns[1].NullValue.Int32Value : 0;
                sbyte nullResult = m_resultColumn.NullValue.SByteValue;
                for (int i = 0; i < count && !m_cancelled; i++)
                {
                    if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !m_cancelled; i++)
                    res[i] = (sbyte)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// Narrows the long sum to byte. For example, 255 + 1 = 256 stores as 0 in an unchecked
        /// context.
        /// </summary>
        internal override void KernelLongIntToByte(long[] col1, int[] col2, byte[] res, int count)
        {
            if (m_checkNulls)
            {
                bool nullable1 = m_columns[0].AllowNull;
                bool nullable2 = m_columns[1].AllowNull;
                long null1 = nullable1 ? m_columns[0].NullValue.Int64Value : 0L;
                int null2 = nullable2 ? m_columns[1].NullValue.Int32Value : 0;
                byte nullResult = m_resultColumn.NullValue.ByteValue;
                for (int i = 0; i < count && !m_cancelled; i++)
                {
                    if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !m_cancelled; i++)
                    res[i] = (byte)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// Casts the long sum to a 16-bit char code unit. For example, 65535 + 1 = 65536 stores as
        /// U+0000 in an unchecked context.
        /// </summary>
        internal override void KernelLongIntToChar(long[] col1, int[] col2, char[] res, int count)
        {
            if (m_checkNulls)
            {
                bool nullable1 = m_columns[0].AllowNull;
                bool nullable2 = m_columns[1].AllowNull;
                long null1 = nullable1 ? m_columns[0].NullValue.Int64Value : 0L;
                int null2 = nullable2 ? m_columns[1].NullValue.Int32Value : 0;
                char nullResult = m_resultColumn.NullValue.CharValue;
                for (int i = 0; i < count && !m_cancelled; i++)
                {
                    if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = (char)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !m_cancelled; i++)
                    res[i] = (char)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// The int widens to long, the sum is formed in long, and the result then converts
        /// implicitly to double. Any precision loss happens only in that last step.
        /// </summary>
        internal override void KernelLongIntToDouble(long[] col1, int[] col2, double[] res, int count)
        {
            if (m_checkNulls)
            {
                bool nullable1 = m_columns[0].AllowNull;
                bool nullable2 = m_columns[1].AllowNull;
                long null1 = nullable1 ? m_columns[0].NullValue.Int64Value : 0L;
                int null2 = nullable2 ? m_columns[1].NullValue.Int32Value : 0;
                double nullResult = m_resultColumn.NullValue.DoubleValue;
                for (int i = 0; i < count && !m_cancelled; i++)
                {
                    if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !m_cancelled; i++)
                    res[i] = col1[i] + col2[i];
            }
        }

        /// <summary>
        /// The sum is formed in long and then converted to float. Values above 2^24 in magnitude
        /// may lose their low-order digits.
        /// </summary>
        internal override void KernelLongIntToFloat(long[] col1, int[] col2, float[] res, int count)
        {
            if (m_checkNulls)
            {
                bool nullable1 = m_columns[0].AllowNull;
                bool nullable2 = m_columns[1].AllowNull;
                long null1 = nullable1 ? m_columns[0].NullValue.Int64Value : 0L;
                int null2 = nullable2 ? m_columns[1].NullValue.Int32Value : 0;
                float nullResult = m_resultColumn.NullValue.SingleValue;
                for (int i = 0; i < count && !m_cancelled; i++)
                {
                    if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !m_cancelled; i++)
                    res[i] = col1[i] + col2[i];
            }
        }

        /// <summary>
        /// The long sum converts exactly to decimal. As in the long-long decimal kernel, only an
        /// overflow in the long addition itself can alter the value.
        /// </summary>
        internal override void KernelLongIntToDecimal(long[] col1, int[] col2, decimal[] res, int count)
        {
            if (m_checkNulls)
            {
                bool nullable1 = m_columns[0].AllowNull;
                bool nullable2 = m_columns[1].AllowNull;
                long null1 = nullable1 ? m_columns[0].NullValue.Int64Value : 0L;
                int null2 = nullable2 ? m_columns[1].NullValue.Int32Value : 0;
                decimal nullResult = m_resultColumn.NullValue.DecimalValue;
                for (int i = 0; i < count && !m_cancelled; i++)
                {
                    if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !m_cancelled; i++)
                    res[i] = (decimal)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// col2 is short[]. Each short widens to long for the addition, and the column-2 sentinel
        /// is read as Int16Value to match.
        /// </summary>
        internal override void KernelLongShortToLong(long[] col1, short[] col2, long[] res, int count)
        {
            if (m_checkNulls)
            {
                bool nullable1 = m_columns[0].AllowNull;
                bool nullable2 = m_columns[1].AllowNull;
                long null1 = nullable1 ? m_columns[0].NullValue.Int64Value : 0L;
                // The (short)0 cast gives both branches of the conditional the type short, so the
                // result can be stored in a short local.
                short null2 = nullable2 ? m_columns[1].NullValue.Int16Value : (short)0;
                long nullResult = m_resultColumn.NullValue.Int64Value;
                for (int i = 0; i < count && !m_cancelled; i++)
                {
                    if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !m_cancelled; i++)
                    res[i] = col1[i] + col2[i];
            }
        }

        /// <summary>
        /// The long sum of a long and a short is narrowed to int by keeping its low 32 bits.
        /// </summary>
        internal override void KernelLongShortToInt(long[] col1, short[] col2, int[] res, int count)
        {
            if (m_checkNulls)
            {
                bool nullable1 = m_columns[0].AllowNull;
                bool nullable2 = m_columns[1].AllowNull;
                long null1 = nullable1 ? m_columns[0].NullValue.Int64Value : 0L;
                short null2 = nullable2 ? m_columns[1].NullValue.Int16Value : (short)0;
                int nullResult = m_resultColumn.NullValue.Int32Value;
                for (int i = 0; i < count && !m_cancelled; i++)
                {
                    if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = (int)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !m_cancelled; i++)
                    res[i] = (int)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// The result is short like col2, but the sum is still formed in long and then truncated.
        /// For example, 32767 + 1 stores as -32768 in an unchecked context, even though col1 held
        /// only 32767.
        /// </summary>
        internal override void KernelLongShortToShort(long[] col1, short[] col2, short[] res, int count)
        {
            if (m_checkNulls)
            {
                bool nullable1 = m_columns[0].AllowNull;
                bool nullable2 = m_columns[1].AllowNull;
                long null1 = nullable1 ? m_columns[0].NullValue.Int64Value : 0L;
                short null2 = nullable2 ? m_columns[1].NullValue.Int16Value : (short)0;
                short nullResult = m_resultColumn.NullValue.Int16Value;
                for (int i = 0; i < count && !m_cancelled; i++)
                {
                    if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !m_cancelled; i++)
                    res[i] = (short)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// Narrows the long sum to sbyte. For example, 100 + 28 = 128 stores as -128 in an
        /// unchecked context.
        /// </summary>
        internal override void KernelLongShortToSByte(long[] col1, short[] col2, sbyte[] res, int count)
        {
            if (m_checkNulls)
            {
                bool nullable1 = m_columns[0].AllowNull;
                bool nullable2 = m_columns[1].AllowNull;
                long null1 = nullable1 ? m_columns[0].NullValue.Int64Value : 0L;
                short null2 = nullable2 ? m_columns[1].NullValue.Int16Value : (short)0;
                sbyte nullResult = m_resultColumn.NullValue.SByteValue;
                for (int i = 0; i < count && !m_cancelled; i++)
                {
                    if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !m_cancelled; i++)
                    res[i] = (sbyte)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// Narrows the long sum to byte. A negative sum such as -2 + 1 = -1 stores as 255 in an
        /// unchecked context.
        /// </summary>
        internal override void KernelLongShortToByte(long[] col1, short[] col2, byte[] res, int count)
        {
            if (m_checkNulls)
            {
                bool nullable1 = m_columns[0].AllowNull;
                bool nullable2 = m_columns[1].AllowNull;
                long null1 = nullable1 ? m_columns[0].NullValue.Int64Value : 0L;
                short null2 = nullable2 ? m_columns[1].NullValue.Int16Value : (short)0;
                byte nullResult = m_resultColumn.NullValue.ByteValue;
                for (int i = 0; i < count && !m_cancelled; i++)
                {
                    if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !m_cancelled; i++)
                    res[i] = (byte)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// Casts the long sum to a 16-bit char code unit. For example, 97 + 1 = 98 stores as 'b'.
        /// </summary>
        internal override void KernelLongShortToChar(long[] col1, short[] col2, char[] res, int count)
        {
            if (m_checkNulls)
            {
                bool nullable1 = m_columns[0].AllowNull;
                bool nullable2 = m_columns[1].AllowNull;
                long null1 = nullable1 ? m_columns[0].NullValue.Int64Value : 0L;
                short null2 = nullable2 ? m_columns[1].NullValue.Int16Value : (short)0;
                char nullResult = m_resultColumn.NullValue.CharValue;
                for (int i = 0; i < count && !m_cancelled; i++)
                {
                    if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = (char)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !m_cancelled; i++)
                    res[i] = (char)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// The short widens to long, the sum is formed in long, and the result then converts to
        /// double.
        /// </summary>
        internal override void KernelLongShortToDouble(long[] col1, short[] col2, double[] res, int count)
        {
            if (m_checkNulls)
            {
                bool nullable1 = m_columns[0].AllowNull;
                bool nullable2 = m_columns[1].AllowNull;
                long null1 = nullable1 ? m_columns[0].NullValue.Int64Value : 0L;
                short null2 = nullable2 ? m_columns[1].NullValue.Int16Value : (short)0;
                double nullResult = m_resultColumn.NullValue.DoubleValue;
                for (int i = 0; i < count && !m_cancelled; i++)
                {
                    if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !m_cancelled; i++)
                    res[i] = col1[i] + col2[i];
            }
        }

        /// <summary>
        /// The sum is formed in long and then converted to float, with the same 24-bit significand
        /// limit as the other float kernels.
        /// </summary>
        internal override void KernelLongShortToFloat(long[] col1, short[] col2, float[] res, int count)
        {
            if (m_checkNulls)
            {
                bool nullable1 = m_columns[0].AllowNull;
                bool nullable2 = m_columns[1].AllowNull;
                long null1 = nullable1 ? m_columns[0].NullValue.Int64Value : 0L;
                short null2 = nullable2 ? m_columns[1].NullValue.Int16Value : (short)0;
                float nullResult = m_resultColumn.NullValue.SingleValue;
                for (int i = 0; i < count && !m_cancelled; i++)
                {
                    if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !m_cancelled; i++)
                    res[i] = col1[i] + col2[i];
            }
        }

        /// <summary>
        /// The long sum converts exactly to decimal. Only an overflow in the long addition can
        /// change the result.
        /// </summary>
        internal override void KernelLongShortToDecimal(long[] col1, short[] col2, decimal[] res, int count)
        {
            if (m_checkNulls)
            {
                bool nullable1 = m_columns[0].AllowNull;
                bool nullable2 = m_columns[1].AllowNull;
                long null1 = nullable1 ? m_columns[0].NullValue.Int64Value : 0L;
                short null2 = nullable2 ? m_columns[1].NullValue.Int16Value : (short)0;
                decimal nullResult = m_resultColumn.NullValue.DecimalValue;
                for (int i = 0; i < count && !m_cancelled; i++)
                {
                    if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !m_cancelled; i++)
                    res[i] = (decimal)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// col2 is sbyte[]. Each element widens to long for the sum, and the column-2 sentinel is
        /// read as SByteValue so the comparison stays in sbyte.
        /// </summary>
        internal override void KernelLongSByteToLong(long[] col1, sbyte[] col2, long[] res, int count)
        {
            if (m_checkNulls)
            {
                bool nullable1 = m_columns[0].AllowNull;
                bool nullable2 = m_columns[1].AllowNull;
                long null1 = nullable1 ? m_columns[0].NullValue.Int64Value : 0L;
                // The (sbyte)0 cast gives both branches of the conditional the type sbyte, so the
                // result can be stored in an sbyte local.
                sbyte null2 = nullable2 ? m_columns[1].NullValue.SByteValue : (sbyte)0;
                long nullResult = m_resultColumn.NullValue.Int64Value;
                for (int i = 0; i < count && !m_cancelled; i++)
                {
                    if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !m_cancelled; i++)
                    res[i] = col1[i] + col2[i];
            }
        }

        /// <summary>
        /// The long sum of a long and an sbyte is narrowed to int by keeping its low 32 bits.
        /// </summary>
        internal override void KernelLongSByteToInt(long[] col1, sbyte[] col2, int[] res, int count)
        {
            if (m_checkNulls)
            {
                bool nullable1 = m_columns[0].AllowNull;
                bool nullable2 = m_columns[1].AllowNull;
                long null1 = nullable1 ? m_columns[0].NullValue.Int64Value : 0L;
                sbyte null2 = nullable2 ? m_columns[1].NullValue.SByteValue : (sbyte)0;
                int nullResult = m_resultColumn.NullValue.Int32Value;
                for (int i = 0; i < count && !m_cancelled; i++)
                {
                    if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = (int)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !m_cancelled; i++)
                    res[i] = (int)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// The long sum of a long and an sbyte is truncated to 16 bits. For example, 32760 + 10 =
        /// 32770 stores as -32766 in an unchecked context.
        /// </summary>
        internal override void KernelLongSByteToShort(long[] col1, sbyte[] col2, short[] res, int count)
        {
            if (m_checkNulls)
            {
                bool nullable1 = m_columns[0].AllowNull;
                bool nullable2 = m_columns[1].AllowNull;
                long null1 = nullable1 ? m_columns[0].NullValue.Int64Value : 0L;
                sbyte null2 = nullable2 ? m_columns[1].NullValue.SByteValue : (sbyte)0;
                short nullResult = m_resultColumn.NullValue.Int16Value;
                for (int i = 0; i < count && !m_cancelled; i++)
                {
                    if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !m_cancelled; i++)
                    res[i] = (short)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// This overload, like the two that follow, is chosen by its parameter types: here long[]
        /// and sbyte[] in, sbyte[] out. It applies the same null and cancellation rules as the
        /// Kernel methods, and the long sum is truncated to 8 bits. For example, -128 + (-1) = -129
        /// stores as 127 in an unchecked context.
        /// </summary>
        internal override void Combine(long[] col1, sbyte[] col2, sbyte[] res, int count)
        {
            if (m_checkNulls)
            {
                bool nullable1 = m_columns[0].AllowNull;
                bool nullable2 = m_columns[1].AllowNull;
                long null1 = nullable1 ? m_columns[0].NullValue.Int64Value : 0L;
                sbyte null2 = nullable2 ? m_columns[1].NullValue.SByteValue : (sbyte)0;
                // The sentinel type matches the sbyte[] result, so a null row writes SByteValue
                // from the result column.
                sbyte nullResult = m_resultColumn.NullValue.SByteValue;
                for (int i = 0; i < count && !m_cancelled; i++)
                {
                    if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !m_cancelled; i++)
                    res[i] = (sbyte)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// Long plus sbyte into byte: the long sum keeps only its low 8 bits as an unsigned value.
        /// For example, 0 + (-1) stores as 255, and 250 + 10 stores as 4, in an unchecked context.
        /// </summary>
        internal override void Combine(long[] col1, sbyte[] col2, byte[] res, int count)
        {
            if (m_checkNulls)
            {
                bool nullable1 = m_columns[0].AllowNull;
                bool nullable2 = m_columns[1].AllowNull;
                long null1 = nullable1 ? m_columns[0].NullValue.Int64Value : 0L;
                sbyte null2 = nullable2 ? m_columns[1].NullValue.SByteValue : (sbyte)0;
                // The byte sentinel for null rows is read from the result column's ByteValue.
                byte nullResult = m_resultColumn.NullValue.ByteValue;
                for (int i = 0; i < count && !m_cancelled; i++)
                {
                    if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !m_cancelled; i++)
                    res[i] = (byte)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// Long plus sbyte into char: the long sum is cast to its low 16 bits as a UTF-16 code
        /// unit. For example, 64 + 1 = 65 becomes 'A', and 0 + (-1) becomes U+FFFF in an unchecked
        /// context.
        /// </summary>
        internal override void Combine(long[] col1, sbyte[] col2, char[] res, int count)
        {
            if (m_checkNulls)
            {
                bool nullable1 = m_columns[0].AllowNull;
                bool nullable2 = m_columns[1].AllowNull;
                long null1 = nullable1 ? m_columns[0].NullValue.Int64Value : 0L;
                sbyte null2 = nullable2 ? m_columns[1].NullValue.SByteValue : (sbyte)0;
                // Null rows receive the result column's CharValue sentinel, not a converted copy
                // of either input sentinel.
                char nullResult = m_resultColumn.NullValue.CharValue;
                for (int i = 0; i < count && !m_cancelled; i++)
                {
                    if ((nullable1 && null1 == col1[i]) || (nullable2 && null2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = (char)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !m_cancelled; i++)
                    res[i] = (char)(col1[i] + col2[i]);
            }
        }
    }
}
