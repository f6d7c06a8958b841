/*
 * Element-wise addition kernels that fill a result array from two typed source arrays. The
 * overrides differ only in the element types of the two operands and of the result, so a caller
 * picks the one whose array types match the columns' storage. Each override has two paths. With
 * the inherited _allowNull flag off, it adds position by position. With it on, it reads the null
 * sentinels of both source columns and of _resultColumn once, then writes the result sentinel
 * wherever either operand holds its column's sentinel. Both paths stop early once _cancelled
 * becomes true. The shared fields _columns, _resultColumn, _allowNull and _cancelled are only read
 * here, so they must hold their intended values before a call.
 */
namespace C1.DataEngine
{
    /// <summary>
    /// Adds the values of two source columns.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class AdditionBinary : BinaryOperation
    {
        /// <summary>
        /// Adds a short column to an int column into decimals. The short is promoted and the sum is
        /// formed in int arithmetic before the implicit widening to decimal, so int overflow, not
        /// the decimal range, limits it. In an unchecked context 32767 + 2147483647 wraps to
        /// -2147450882 before it is stored.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, decimal[] res, int count)
        {
            // Sentinel comparison happens only on this path. With the flag off every pair is
            // added, even values that equal a column's NullValue.
            if (_allowNull)
            {
                // Each source decides on its own whether its sentinel counts as null, so a
                // nullable column paired with a non-nullable one is tested on one side only.
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                // When a column does not allow nulls the placeholder 0 is stored, but the
                // allowNull1 guard in the test below keeps a real 0 from being taken for null.
                short null1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                int null2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
                // The result sentinel is read once, before the loop, rather than once per row.
                decimal nullResult = _resultColumn.NullValue.decimalValue;
                // The cancellation flag is checked before each element; once it is set the loop
                // ends and res[i] through res[count - 1] keep whatever they held. A count of zero
                // or less writes nothing, while a count above any array's length throws
                // IndexOutOfRangeException.
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // && binds tighter than ||, so this reads (allowNull1 and col1 is null) or
                    // (allowNull2 and col2 is null). One null operand is enough: col1[i] = null1
                    // with col2[i] = 5 gives nullResult, not null1 + 5.
                    if (allowNull1 && col1[i] == null1 || allowNull2 && col2[i] == null2)
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                // The plain add path keeps the same per-element cancellation check.
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] + col2[i];
            }
        }

        /// <summary>
        /// Adds short + short into long. The sum is computed as int and then widened, and its range
        /// of -65536 to 65534 fits easily, so every stored value is exact, e.g. -32768 + -32768 =
        /// -65536.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, long[] res, int count)
        {
            // If _allowNull is true but neither column's AllowNull is set, every row still reaches
            // the add, just after two false flag tests.
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short null1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                // null2 mirrors null1: a non-nullable second column stores 0, and the allowNull2
                // guard keeps it from ever matching.
                short null2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
                long nullResult = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && col1[i] == null1 || allowNull2 && col2[i] == null2)
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                // res is written in place and never resized, so each array must hold at least
                // count elements.
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] + col2[i];
            }
        }

        /// <summary>
        /// The int result holds every possible sum of two shorts, so nothing is lost. With both
        /// columns nullable and both sentinels -1, the pair (-1, 7) writes nullResult while (0, 7)
        /// writes 7.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short null1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                short null2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
                int nullResult = _resultColumn.NullValue.intValue;
                // Rows are processed strictly in index order, so after a cancel the written
                // results form a prefix of res.
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && col1[i] == null1 || allowNull2 && col2[i] == null2)
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] + col2[i];
            }
        }

        /// <summary>
        /// The int sum is narrowed back to short by an explicit cast. In an unchecked context only
        /// the low 16 bits survive, so 30000 + 10000 = 40000 is stored as -25536.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short null1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                short null2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
                // The result sentinel uses shortValue to match the res element type, independent
                // of the operand types.
                short nullResult = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && col1[i] == null1 || allowNull2 && col2[i] == null2)
                        res[i] = nullResult;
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
        /// Narrowing to sbyte keeps only the low 8 bits in an unchecked context: 100 + 100 = 200
        /// becomes -56, and 128 + 0 becomes -128.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short null1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                short null2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
                // The result sentinel is an sbyte, so it comes from sbyteValue, matching res
                // rather than the short operands.
                sbyte nullResult = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && col1[i] == null1 || allowNull2 && col2[i] == null2)
                        res[i] = nullResult;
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
        /// The byte cast keeps the low 8 bits in an unchecked context, so negative sums wrap too:
        /// -1 + 0 becomes 255, and 200 + 100 = 300 becomes 44.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short null1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                short null2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
                byte nullResult = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // A null operand bypasses the cast entirely, so nullResult is stored as given
                    // and never wrapped.
                    if (allowNull1 && col1[i] == null1 || allowNull2 && col2[i] == null2)
                        res[i] = nullResult;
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

        internal override void Op(short[] col1, short[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short null1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                short null2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
                char nullResult = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && col1[i] == null1 || allowNull2 && col2[i] == null2)
                        res[i] = nullResult;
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
        /// Every sum of two shorts is exactly representable as a double, so the only conversion is
        /// the implicit int-to-double widening after the add, e.g. 100 + -250 stores -150.0.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short null1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                short null2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
                double nullResult = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && col1[i] == null1 || allowNull2 && col2[i] == null2)
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] + col2[i];
            }
        }

        /// <summary>
        /// A float has a 24-bit significand, far more than the 17 bits a short + short sum can
        /// need, so the widening is exact here too, e.g. 32767 + 32767 = 65534 is stored as 65534f.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short null1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                short null2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
                float nullResult = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && col1[i] == null1 || allowNull2 && col2[i] == null2)
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] + col2[i];
            }
        }

        /// <summary>
        /// The pair is summed as int and then converted to a decimal with scale zero, e.g. 12 + 30
        /// stores 42m. The result sentinel is read through decimalValue to match.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short null1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                short null2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
                decimal nullResult = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && col1[i] == null1 || allowNull2 && col2[i] == null2)
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] + col2[i];
            }
        }

        /// <summary>
        /// An sbyte operand is promoted to int alongside the short, so a negative sbyte subtracts:
        /// 1000 + (-128) = 872, stored widened to long.
        /// </summary>
        internal override void Op(short[] col1, sbyte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short null1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                // The second sentinel is read as an sbyte because that is col2's element type, so
                // the comparison below is between two sbyte values promoted to int.
                sbyte null2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                long nullResult = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && col1[i] == null1 || allowNull2 && col2[i] == null2)
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] + col2[i];
            }
        }

        /// <summary>
        /// The int result covers the whole range of short + sbyte, -32896 to 32894, so no value is
        /// truncated.
        /// </summary>
        internal override void Op(short[] col1, sbyte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short null1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                sbyte null2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                int nullResult = _resultColumn.NullValue.intValue;
                // Both flags and all three sentinels are fixed for the call; a change to the
                // columns during the loop is not seen.
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && col1[i] == null1 || allowNull2 && col2[i] == null2)
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] + col2[i];
            }
        }

        /// <summary>
        /// Only sums outside the short range change when narrowed. In an unchecked context 32767 +
        /// 1 = 32768 is stored as -32768, and -32768 + -1 becomes 32767.
        /// </summary>
        internal override void Op(short[] col1, sbyte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short null1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                sbyte null2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                short nullResult = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && col1[i] == null1 || allowNull2 && col2[i] == null2)
                        res[i] = nullResult;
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
        /// The cast to sbyte keeps only the low 8 bits in an unchecked context, so a large short
        /// operand can vanish: 256 + 5 = 261 is stored as 5.
        /// </summary>
        internal override void Op(short[] col1, sbyte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short null1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                sbyte null2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                sbyte nullResult = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && col1[i] == null1 || allowNull2 && col2[i] == null2)
                        res[i] = nullResult;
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
        /// In an unchecked context the byte cast stores -3 + 1 = -2 as 254, and 255 + 1 = 256 as 0.
        /// </summary>
        internal override void Op(short[] col1, sbyte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short null1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                sbyte null2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                byte nullResult = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The null test reads each operand before any addition, so a sentinel operand
                    // never contributes to a sum.
                    if (allowNull1 && col1[i] == null1 || allowNull2 && col2[i] == null2)
                        res[i] = nullResult;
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

        internal override void Op(short[] col1, sbyte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short null1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                sbyte null2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                char nullResult = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && col1[i] == null1 || allowNull2 && col2[i] == null2)
                        res[i] = nullResult;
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
        /// Sums lie in -32896 to 32894 and convert exactly, e.g. -32768 + -128 = -32896.0.
        /// </summary>
        internal override void Op(short[] col1, sbyte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short null1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                sbyte null2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                double nullResult = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && col1[i] == null1 || allowNull2 && col2[i] == null2)
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] + col2[i];
            }
        }

        /// <summary>
        /// The implicit int-to-float conversion is exact over this range, so 500 + (-7) stores
        /// 493f.
        /// </summary>
        internal override void Op(short[] col1, sbyte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short null1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                sbyte null2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                float nullResult = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && col1[i] == null1 || allowNull2 && col2[i] == null2)
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] + col2[i];
            }
        }

        /// <summary>
        /// The int sum converts to a whole decimal, e.g. 10 + -20 = -10m.
        /// </summary>
        internal override void Op(short[] col1, sbyte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short null1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                sbyte null2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                decimal nullResult = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // When a nullable column's sentinel is an ordinary value such as 0, every row
                    // holding that value counts as null.
                    if (allowNull1 && col1[i] == null1 || allowNull2 && col2[i] == null2)
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] + col2[i];
            }
        }

        /// <summary>
        /// A byte operand is unsigned, so it only adds 0 to 255: -32768 + 255 = -32513, widened to
        /// long.
        /// </summary>
        internal override void Op(short[] col1, byte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short null1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                // A non-nullable byte column gets the placeholder (byte)0, which is never compared
                // because allowNull2 is false.
                byte null2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                long nullResult = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && col1[i] == null1 || allowNull2 && col2[i] == null2)
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] + col2[i];
            }
        }

        /// <summary>
        /// The int result spans all of -32768 to 33022, so 32767 + 255 = 33022 is kept whole.
        /// </summary>
        internal override void Op(short[] col1, byte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short null1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                byte null2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                int nullResult = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && col1[i] == null1 || allowNull2 && col2[i] == null2)
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] + col2[i];
            }
        }

        /// <summary>
        /// In an unchecked context, 32767 + 1 = 32768 leaves the short range and is stored as
        /// -32768 after the cast; sums up to 32767 pass through unchanged.
        /// </summary>
        internal override void Op(short[] col1, byte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short null1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                byte null2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                short nullResult = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && col1[i] == null1 || allowNull2 && col2[i] == null2)
                        res[i] = nullResult;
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
        /// Only the low byte of the sum survives the sbyte cast in an unchecked context: 200 + 100
        /// = 300 is stored as 44, and 150 + 0 as -106.
        /// </summary>
        internal override void Op(short[] col1, byte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short null1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                byte null2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                sbyte nullResult = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && col1[i] == null1 || allowNull2 && col2[i] == null2)
                        res[i] = nullResult;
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
        /// Byte in, byte out still goes through int. 255 + 1 = 256 becomes 0 after the cast in an
        /// unchecked context, and -1 + 1 = 0 stays 0.
        /// </summary>
        internal override void Op(short[] col1, byte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short null1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                byte null2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                byte nullResult = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The first operand is tested first, and || skips the second test when the
                    // first already marks the row null.
                    if (allowNull1 && col1[i] == null1 || allowNull2 && col2[i] == null2)
                        res[i] = nullResult;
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
        /// The byte raises the short by up to 255 before the char cast, so 65 + 32 = 97 is stored
        /// as 'a'.
        /// </summary>
        internal override void Op(short[] col1, byte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short null1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                byte null2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                char nullResult = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && col1[i] == null1 || allowNull2 && col2[i] == null2)
                        res[i] = nullResult;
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
        /// Any sum in -32768 to 33022 converts exactly to double, e.g. -1 + 255 = 254.0.
        /// </summary>
        internal override void Op(short[] col1, byte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short null1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                byte null2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                double nullResult = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && col1[i] == null1 || allowNull2 && col2[i] == null2)
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] + col2[i];
            }
        }

        /// <summary>
        /// The float result is exact over the whole -32768 to 33022 range, e.g. 1 + 255 = 256f.
        /// </summary>
        internal override void Op(short[] col1, byte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short null1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                byte null2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                float nullResult = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && col1[i] == null1 || allowNull2 && col2[i] == null2)
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] + col2[i];
            }
        }

        /// <summary>
        /// The int sum becomes an integral decimal. With a non-nullable first column and a nullable
        /// second column, only col2 is checked against null2.
        /// </summary>
        internal override void Op(short[] col1, byte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short null1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                byte null2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                decimal nullResult = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && col1[i] == null1 || allowNull2 && col2[i] == null2)
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] + col2[i];
            }
        }

        /// <summary>
        /// A char operand is promoted to its unsigned code value, 0 to 65535, so 'A' (65) + -65 = 0
        /// and the sum ranges from -32768 to 98302, widened to long.
        /// </summary>
        internal override void Op(short[] col1, char[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short null1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                // '\0' is the char placeholder for a non-nullable second column and is never
                // compared.
                char null2 = allowNull2 ? _columns[1].NullValue.charValue : '\0';
                long nullResult = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && col1[i] == null1 || allowNull2 && col2[i] == null2)
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] + col2[i];
            }
        }

        internal override void Op(short[] col1, char[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short null1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                char null2 = allowNull2 ? _columns[1].NullValue.charValue : '\0';
                int nullResult = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && col1[i] == null1 || allowNull2 && col2[i] == null2)
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] + col2[i];
            }
        }

        internal override void Op(short[] col1, char[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short null1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                char null2 = allowNull2 ? _columns[1].NullValue.charValue : '\0';
                short nullResult = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && col1[i] == null1 || allowNull2 && col2[i] == null2)
                        res[i] = nullResult;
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
        /// Only the low 8 bits of the sum survive the sbyte cast in an unchecked context, e.g. 0 +
        /// (char)65 stays 65, while 0 + (char)300 is stored as 44.
        /// </summary>
        internal override void Op(short[] col1, char[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short null1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                char null2 = allowNull2 ? _columns[1].NullValue.charValue : '\0';
                sbyte nullResult = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && col1[i] == null1 || allowNull2 && col2[i] == null2)
                        res[i] = nullResult;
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

        internal override void Op(short[] col1, char[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short null1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                char null2 = allowNull2 ? _columns[1].NullValue.charValue : '\0';
                byte nullResult = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // Comparing col2[i] with null2 compares char code values, so only the exact
                    // sentinel code unit marks the row null.
                    if (allowNull1 && col1[i] == null1 || allowNull2 && col2[i] == null2)
                        res[i] = nullResult;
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

        internal override void Op(short[] col1, char[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short null1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                char null2 = allowNull2 ? _columns[1].NullValue.charValue : '\0';
                // The result sentinel is read as a char to match res, independent of the short and
                // char operand sentinels.
                char nullResult = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && col1[i] == null1 || allowNull2 && col2[i] == null2)
                        res[i] = nullResult;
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
        /// The whole -32768 to 98302 range converts exactly, e.g. -100 + 'd' (100) = 0.0.
        /// </summary>
        internal override void Op(short[] col1, char[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short null1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                char null2 = allowNull2 ? _columns[1].NullValue.charValue : '\0';
                double nullResult = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && col1[i] == null1 || allowNull2 && col2[i] == null2)
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] + col2[i];
            }
        }

        internal override void Op(short[] col1, char[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short null1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                char null2 = allowNull2 ? _columns[1].NullValue.charValue : '\0';
                float nullResult = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && col1[i] == null1 || allowNull2 && col2[i] == null2)
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                // As in every override, rows that are not null are plain sums; no sentinel is
                // written on this path.
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] + col2[i];
            }
        }
    }
}
