/*
 * Multiplies a 16-bit signed column element by element with a byte, char, double or float column,
 * and writes each product into a result array of the type the overload names. Each ProcessBlock
 * overload covers one pair of operand type and result type, and each has two loops. When akj is
 * true, the loop reads AllowNull and NullValue from f[0] and f[1] and the result's NullValue from
 * g, and it writes that result null wherever either input holds its column's null value. Otherwise
 * it multiplies every row. Both loops test akk before each row and end the block once it is true.
 */
namespace C1.DataEngine
{
 /// <summary>
 /// Every overload fills res[0] to res[count - 1] from col1[i] and col2[i] at the same index. All
 /// three arrays need at least count elements, or indexing throws IndexOutOfRangeException. A count
 /// of zero or less writes nothing.
 /// </summary>
 internal class MultiplyBinary : BinaryOperation
    {
        /// <summary>
        /// C# promotes short and byte to int before multiplying. The largest magnitude is 32768 ×
        /// 255 = 8,355,840, so the int product never overflows and widening it to long is exact.
        /// </summary>
        internal override void ProcessBlock(short[] col1, byte[] col2, long[] res, int count)
        {
            // Only this branch looks for null values. In the else branch, a row that holds a
            // column's null value is multiplied like any other number.
            if (akj)
            {
                // The two flags are read once per block, so a change to f during the loop does not
                // affect the rows of this call.
                bool allowNull1 = f[0].AllowNull;
                bool allowNull2 = f[1].AllowNull;

                // When a column cannot hold nulls, its placeholder is zero but is never compared.
                // The && in the loop test short-circuits on the flag first, so a real zero in that
                // column is still multiplied.
                short value1 = allowNull1? f[0].NullValue.Int16Value : (short)0;
                byte value2 = allowNull2? f[1].NullValue.ByteValue : (byte)0;
                // The result null is fetched once before the loop, and every null row in the block
                // gets this same value.
                long newNull = g.NullValue.a;

                // akk is checked before every row. If it becomes true, the loop ends at that index
                // and the remaining res entries keep their earlier contents.
                for (int i = 0; i < count && !akk; i++)
                {
                    // Either match alone is enough. With value1 = -1, the row (-1, 7) gets newNull
                    // even though 7 is an ordinary byte. A row is multiplied only when neither
                    // column matches.
                    if ((allowNull1 && value1 == col1[i])
                        || (allowNull2 && value2 == col2[i]))
                        res[i] = newNull;
                    else
                        res[i] = col1[i] * col2[i];
                }
            }
            else
            {
                // This loop does no null comparisons, so it costs one multiply and one store per
                // row, plus the akk test.
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = col1[i] * col2[i];
                }
            }
        }
        /// <summary>
        /// No cast is needed for an int result, because the extreme product -32768 × 255 =
        /// -8,355,840 lies well inside the int range.
        /// </summary>
        internal override void ProcessBlock(short[] col1, byte[] col2, int[] res, int count)
        {
            if (akj)
            {
                bool allowNull1 = f[0].AllowNull;
                bool allowNull2 = f[1].AllowNull;

                short value1 = allowNull1? f[0].NullValue.Int16Value : (short)0;
                byte value2 = allowNull2? f[1].NullValue.ByteValue : (byte)0;
                // newNull is read from g.NullValue.b as an int, which matches the element type of
                // res.
                int newNull = g.NullValue.b;

                for (int i = 0; i < count && !akk; i++)
                {
                    if ((allowNull1 && value1 == col1[i])
                        || (allowNull2 && value2 == col2[i]))
                        res[i] = newNull;
                    else
                        res[i] = col1[i] * col2[i];
                }
            }
            else
            {
                // A column's null value that appears here gives its ordinary product. For example,
                // a col1 null of -1 times 4 stores -4.
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = col1[i] * col2[i];
                }
            }
        }
        /// <summary>
        /// The int product is narrowed with (short). In an unchecked context this keeps only the
        /// low 16 bits, so 1000 × 100 = 100,000 is stored as -31,072 (100,000 - 65,536 = 34,464,
        /// which read as signed is -31,072).
        /// </summary>
        internal override void ProcessBlock(short[] col1, byte[] col2, short[] res, int count)
        {
            if (akj)
            {
                bool allowNull1 = f[0].AllowNull;
                bool allowNull2 = f[1].AllowNull;

                short value1 = allowNull1? f[0].NullValue.Int16Value : (short)0;
                byte value2 = allowNull2? f[1].NullValue.ByteValue : (byte)0;
                // The result null is taken as a short, the same type as res, so no conversion
                // happens on the null path.
                short newNull = g.NullValue.Int16Value;

                for (int i = 0; i < count && !akk; i++)
                {
                    if ((allowNull1 && value1 == col1[i])
                        || (allowNull2 && value2 == col2[i]))
                        res[i] = newNull;
                    else
                        res[i] = (short)(col1[i] * col2[i]);
                }
            }
            else
            {
                // The same (short) truncation applies in the plain loop, so both branches agree
                // for non-null rows.
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = (short)(col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// (sbyte) keeps the low 8 bits as a signed value. 200 × 3 = 600 (0x258) keeps 0x58 = 88,
        /// and 100 × 2 = 200 becomes -56.
        /// </summary>
        internal override void ProcessBlock(short[] col1, byte[] col2, sbyte[] res, int count)
        {
            if (akj)
            {
                bool allowNull1 = f[0].AllowNull;
                bool allowNull2 = f[1].AllowNull;

                short value1 = allowNull1? f[0].NullValue.Int16Value : (short)0;
                byte value2 = allowNull2? f[1].NullValue.ByteValue : (byte)0;
                sbyte newNull = g.NullValue.d;

                for (int i = 0; i < count && !akk; i++)
                {
                    if ((allowNull1 && value1 == col1[i])
                        || (allowNull2 && value2 == col2[i]))
                        res[i] = newNull;
                    else
                        res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// (byte) keeps the low 8 bits unsigned, so negative products wrap upward. -1 × 3 = -3 is
        /// stored as 253, and 2 × 200 = 400 as 144.
        /// </summary>
        internal override void ProcessBlock(short[] col1, byte[] col2, byte[] res, int count)
        {
            if (akj)
            {
                bool allowNull1 = f[0].AllowNull;
                bool allowNull2 = f[1].AllowNull;

                short value1 = allowNull1? f[0].NullValue.Int16Value : (short)0;
                byte value2 = allowNull2? f[1].NullValue.ByteValue : (byte)0;
                byte newNull = g.NullValue.ByteValue;

                for (int i = 0; i < count && !akk; i++)
                {
                    if ((allowNull1 && value1 == col1[i])
                        || (allowNull2 && value2 == col2[i]))
                        res[i] = newNull;
                    else
                        res[i] = (byte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = (byte)(col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// (char) keeps the low 16 bits as an unsigned UTF-16 code unit. -2 × 1 = -2 becomes U+FFFE
        /// (65,534), and 300 × 200 = 60,000 fits unchanged.
        /// </summary>
        internal override void ProcessBlock(short[] col1, byte[] col2, char[] res, int count)
        {
            if (akj)
            {
                bool allowNull1 = f[0].AllowNull;
                bool allowNull2 = f[1].AllowNull;

                short value1 = allowNull1? f[0].NullValue.Int16Value : (short)0;
                byte value2 = allowNull2? f[1].NullValue.ByteValue : (byte)0;
                char newNull = g.NullValue.CharValue;

                for (int i = 0; i < count && !akk; i++)
                {
                    if ((allowNull1 && value1 == col1[i])
                        || (allowNull2 && value2 == col2[i]))
                        res[i] = newNull;
                    else
                        res[i] = (char)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = (char)(col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// The int product converts to double implicitly. Every int is exactly representable as a
        /// double, so each result equals the true product.
        /// </summary>
        internal override void ProcessBlock(short[] col1, byte[] col2, double[] res, int count)
        {
            if (akj)
            {
                bool allowNull1 = f[0].AllowNull;
                bool allowNull2 = f[1].AllowNull;

                short value1 = allowNull1? f[0].NullValue.Int16Value : (short)0;
                byte value2 = allowNull2? f[1].NullValue.ByteValue : (byte)0;
                double newNull = g.NullValue.DoubleValue;

                for (int i = 0; i < count && !akk; i++)
                {
                    if ((allowNull1 && value1 == col1[i])
                        || (allowNull2 && value2 == col2[i]))
                        res[i] = newNull;
                    else
                        res[i] = col1[i] * col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = col1[i] * col2[i];
                }
            }
        }
        /// <summary>
        /// The int product converts to float implicitly. A float holds integers exactly up to 2^24
        /// = 16,777,216, and no short × byte product exceeds 8,355,840 in magnitude, so every
        /// result is exact.
        /// </summary>
        internal override void ProcessBlock(short[] col1, byte[] col2, float[] res, int count)
        {
            if (akj)
            {
                bool allowNull1 = f[0].AllowNull;
                bool allowNull2 = f[1].AllowNull;

                short value1 = allowNull1? f[0].NullValue.Int16Value : (short)0;
                byte value2 = allowNull2? f[1].NullValue.ByteValue : (byte)0;
                float newNull = g.NullValue.SingleValue;

                for (int i = 0; i < count && !akk; i++)
                {
                    if ((allowNull1 && value1 == col1[i])
                        || (allowNull2 && value2 == col2[i]))
                        res[i] = newNull;
                    else
                        res[i] = col1[i] * col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = col1[i] * col2[i];
                }
            }
        }
        /// <summary>
        /// Both branches give the same value. The int product converts to decimal exactly,
        /// implicitly in the null branch and through the explicit cast in the else branch.
        /// </summary>
        internal override void ProcessBlock(short[] col1, byte[] col2, decimal[] res, int count)
        {
            if (akj)
            {
                bool allowNull1 = f[0].AllowNull;
                bool allowNull2 = f[1].AllowNull;

                short value1 = allowNull1? f[0].NullValue.Int16Value : (short)0;
                byte value2 = allowNull2? f[1].NullValue.ByteValue : (byte)0;
                decimal newNull = g.NullValue.i;

                for (int i = 0; i < count && !akk; i++)
                {
                    if ((allowNull1 && value1 == col1[i])
                        || (allowNull2 && value2 == col2[i]))
                        res[i] = newNull;
                    else
                        res[i] = col1[i] * col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = (decimal)(col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// A char promotes to an int from 0 to 65,535. The product therefore lies between -32,768 ×
        /// 65,535 = -2,147,450,880 and 32,767 × 65,535 = 2,147,385,345, inside the int range, and
        /// widening to long is exact.
        /// </summary>
        internal override void ProcessBlock(short[] col1, char[] col2, long[] res, int count)
        {
            if (akj)
            {
                bool allowNull1 = f[0].AllowNull;
                bool allowNull2 = f[1].AllowNull;

                short value1 = allowNull1? f[0].NullValue.Int16Value : (short)0;
                // When the char column cannot hold nulls, the (char)0 placeholder is never
                // compared. A '\0' element is then multiplied and gives 0.
                char value2 = allowNull2? f[1].NullValue.CharValue : (char)0;
                long newNull = g.NullValue.a;

                for (int i = 0; i < count && !akk; i++)
                {
                    if ((allowNull1 && value1 == col1[i])
                        || (allowNull2 && value2 == col2[i]))
                        res[i] = newNull;
                    else
                        res[i] = col1[i] * col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = col1[i] * col2[i];
                }
            }
        }
        /// <summary>
        /// The int result needs no cast, because every short × char product, at most 2,147,450,880
        /// in magnitude, stays within int.
        /// </summary>
        internal override void ProcessBlock(short[] col1, char[] col2, int[] res, int count)
        {
            if (akj)
            {
                bool allowNull1 = f[0].AllowNull;
                bool allowNull2 = f[1].AllowNull;

                short value1 = allowNull1? f[0].NullValue.Int16Value : (short)0;
                char value2 = allowNull2? f[1].NullValue.CharValue : (char)0;
                // Null rows take the int read from g.NullValue.b.
                int newNull = g.NullValue.b;

                for (int i = 0; i < count && !akk; i++)
                {
                    if ((allowNull1 && value1 == col1[i])
                        || (allowNull2 && value2 == col2[i]))
                        res[i] = newNull;
                    else
                        res[i] = col1[i] * col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = col1[i] * col2[i];
                }
            }
        }
        /// <summary>
        /// (short) truncates to 16 bits. 2 × 40,000 = 80,000 becomes 14,464, and 1 × 40,000 becomes
        /// -25,536, because a char above 32,767 reads as negative once cast.
        /// </summary>
        internal override void ProcessBlock(short[] col1, char[] col2, short[] res, int count)
        {
            if (akj)
            {
                bool allowNull1 = f[0].AllowNull;
                bool allowNull2 = f[1].AllowNull;

                short value1 = allowNull1? f[0].NullValue.Int16Value : (short)0;
                char value2 = allowNull2? f[1].NullValue.CharValue : (char)0;
                short newNull = g.NullValue.Int16Value;

                for (int i = 0; i < count && !akk; i++)
                {
                    if ((allowNull1 && value1 == col1[i])
                        || (allowNull2 && value2 == col2[i]))
                        res[i] = newNull;
                    else
                        res[i] = (short)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = (short)(col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// (sbyte) keeps the low byte signed. 3 × 'A' (65) = 195 becomes -61.
        /// </summary>
        internal override void ProcessBlock(short[] col1, char[] col2, sbyte[] res, int count)
        {
            if (akj)
            {
                bool allowNull1 = f[0].AllowNull;
                bool allowNull2 = f[1].AllowNull;

                short value1 = allowNull1? f[0].NullValue.Int16Value : (short)0;
                char value2 = allowNull2? f[1].NullValue.CharValue : (char)0;
                sbyte newNull = g.NullValue.d;

                for (int i = 0; i < count && !akk; i++)
                {
                    if ((allowNull1 && value1 == col1[i])
                        || (allowNull2 && value2 == col2[i]))
                        res[i] = newNull;
                    else
                        res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// (byte) keeps the low byte. 10 × 'A' = 650 becomes 138, and -1 × 'A' = -65 becomes 191.
        /// </summary>
        internal override void ProcessBlock(short[] col1, char[] col2, byte[] res, int count)
        {
            if (akj)
            {
                bool allowNull1 = f[0].AllowNull;
                bool allowNull2 = f[1].AllowNull;

                short value1 = allowNull1? f[0].NullValue.Int16Value : (short)0;
                char value2 = allowNull2? f[1].NullValue.CharValue : (char)0;
                byte newNull = g.NullValue.ByteValue;

                for (int i = 0; i < count && !akk; i++)
                {
                    if ((allowNull1 && value1 == col1[i])
                        || (allowNull2 && value2 == col2[i]))
                        res[i] = newNull;
                    else
                        res[i] = (byte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = (byte)(col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// (char) keeps the low 16 bits. 2 × 40,000 = 80,000 becomes U+3880 (14,464), and any
        /// negative short times a non-zero char wraps into the upper half of the code range.
        /// </summary>
        internal override void ProcessBlock(short[] col1, char[] col2, char[] res, int count)
        {
            if (akj)
            {
                bool allowNull1 = f[0].AllowNull;
                bool allowNull2 = f[1].AllowNull;

                short value1 = allowNull1? f[0].NullValue.Int16Value : (short)0;
                char value2 = allowNull2? f[1].NullValue.CharValue : (char)0;
                char newNull = g.NullValue.CharValue;

                for (int i = 0; i < count && !akk; i++)
                {
                    if ((allowNull1 && value1 == col1[i])
                        || (allowNull2 && value2 == col2[i]))
                        res[i] = newNull;
                    else
                        res[i] = (char)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = (char)(col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// The int product widens exactly to double, so a value such as 2,147,385,345 is stored
        /// without rounding.
        /// </summary>
        internal override void ProcessBlock(short[] col1, char[] col2, double[] res, int count)
        {
            if (akj)
            {
                bool allowNull1 = f[0].AllowNull;
                bool allowNull2 = f[1].AllowNull;

                short value1 = allowNull1? f[0].NullValue.Int16Value : (short)0;
                char value2 = allowNull2? f[1].NullValue.CharValue : (char)0;
                double newNull = g.NullValue.DoubleValue;

                for (int i = 0; i < count && !akk; i++)
                {
                    if ((allowNull1 && value1 == col1[i])
                        || (allowNull2 && value2 == col2[i]))
                        res[i] = newNull;
                    else
                        res[i] = col1[i] * col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = col1[i] * col2[i];
                }
            }
        }
        /// <summary>
        /// Unlike the byte overload, the product can exceed 2^24, so the implicit int-to-float
        /// conversion rounds to the nearest float. 257 × 65,281 = 16,777,217 is stored as
        /// 16,777,216.
        /// </summary>
        internal override void ProcessBlock(short[] col1, char[] col2, float[] res, int count)
        {
            if (akj)
            {
                bool allowNull1 = f[0].AllowNull;
                bool allowNull2 = f[1].AllowNull;

                short value1 = allowNull1? f[0].NullValue.Int16Value : (short)0;
                char value2 = allowNull2? f[1].NullValue.CharValue : (char)0;
                float newNull = g.NullValue.SingleValue;

                for (int i = 0; i < count && !akk; i++)
                {
                    if ((allowNull1 && value1 == col1[i])
                        || (allowNull2 && value2 == col2[i]))
                        res[i] = newNull;
                    else
                        res[i] = col1[i] * col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = col1[i] * col2[i];
                }
            }
        }
        /// <summary>
        /// Both branches use an explicit cast to decimal, and every int value converts to decimal
        /// exactly.
        /// </summary>
        internal override void ProcessBlock(short[] col1, char[] col2, decimal[] res, int count)
        {
            if (akj)
            {
                bool allowNull1 = f[0].AllowNull;
                bool allowNull2 = f[1].AllowNull;

                short value1 = allowNull1? f[0].NullValue.Int16Value : (short)0;
                char value2 = allowNull2? f[1].NullValue.CharValue : (char)0;
                decimal newNull = g.NullValue.i;

                for (int i = 0; i < count && !akk; i++)
                {
                    if ((allowNull1 && value1 == col1[i])
                        || (allowNull2 && value2 == col2[i]))
                        res[i] = newNull;
                    else
                        res[i] = (decimal)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = (decimal)(col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// Here short converts to double, so the product is computed in double. The (long) cast
        /// then drops the fraction toward zero: 3 × 2.5 = 7.5 gives 7, and -3 × 2.5 = -7.5 gives
        /// -7.
        /// </summary>
        internal override void ProcessBlock(short[] col1, double[] col2, long[] res, int count)
        {
            if (akj)
            {
                bool allowNull1 = f[0].AllowNull;
                bool allowNull2 = f[1].AllowNull;

                short value1 = allowNull1? f[0].NullValue.Int16Value : (short)0;
                // The col2 match uses exact double equality. A value that differs from the null
                // value in its last bit does not match, and neither does any value when the null
                // value is NaN, since NaN never equals itself. Such rows are multiplied.
                double value2 = allowNull2? f[1].NullValue.DoubleValue : (double)0;
                long newNull = g.NullValue.a;

                for (int i = 0; i < count && !akk; i++)
                {
                    if ((allowNull1 && value1 == col1[i])
                        || (allowNull2 && value2 == col2[i]))
                        res[i] = newNull;
                    else
                        res[i] = (long)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = (long)(col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// (int) truncates the double product toward zero, so 7 × 0.9 ≈ 6.3 gives 6 and -7 × 0.9
        /// gives -6.
        /// </summary>
        internal override void ProcessBlock(short[] col1, double[] col2, int[] res, int count)
        {
            if (akj)
            {
                bool allowNull1 = f[0].AllowNull;
                bool allowNull2 = f[1].AllowNull;

                short value1 = allowNull1? f[0].NullValue.Int16Value : (short)0;
                double value2 = allowNull2? f[1].NullValue.DoubleValue : (double)0;
                int newNull = g.NullValue.b;

                for (int i = 0; i < count && !akk; i++)
                {
                    if ((allowNull1 && value1 == col1[i])
                        || (allowNull2 && value2 == col2[i]))
                        res[i] = newNull;
                    else
                        res[i] = (int)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = (int)(col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// The double product is truncated toward zero before it is stored as a short. -5 × 1.9 =
        /// -9.5 gives -9.
        /// </summary>
        internal override void ProcessBlock(short[] col1, double[] col2, short[] res, int count)
        {
            if (akj)
            {
                bool allowNull1 = f[0].AllowNull;
                bool allowNull2 = f[1].AllowNull;

                short value1 = allowNull1? f[0].NullValue.Int16Value : (short)0;
                double value2 = allowNull2? f[1].NullValue.DoubleValue : (double)0;
                short newNull = g.NullValue.Int16Value;

                for (int i = 0; i < count && !akk; i++)
                {
                    if ((allowNull1 && value1 == col1[i])
                        || (allowNull2 && value2 == col2[i]))
                        res[i] = newNull;
                    else
                        res[i] = (short)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = (short)(col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// (sbyte) drops the fraction of the double product, so 2 × 10.75 = 21.5 gives 21.
        /// </summary>
        internal override void ProcessBlock(short[] col1, double[] col2, sbyte[] res, int count)
        {
            if (akj)
            {
                bool allowNull1 = f[0].AllowNull;
                bool allowNull2 = f[1].AllowNull;

                short value1 = allowNull1? f[0].NullValue.Int16Value : (short)0;
                double value2 = allowNull2? f[1].NullValue.DoubleValue : (double)0;
                sbyte newNull = g.NullValue.d;

                for (int i = 0; i < count && !akk; i++)
                {
                    if ((allowNull1 && value1 == col1[i])
                        || (allowNull2 && value2 == col2[i]))
                        res[i] = newNull;
                    else
                        res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// (byte) drops the fraction, so 4 × 0.6, which is 2.4000000000000004 in double, gives 2.
        /// </summary>
        internal override void ProcessBlock(short[] col1, double[] col2, byte[] res, int count)
        {
            if (akj)
            {
                bool allowNull1 = f[0].AllowNull;
                bool allowNull2 = f[1].AllowNull;

                short value1 = allowNull1? f[0].NullValue.Int16Value : (short)0;
                double value2 = allowNull2? f[1].NullValue.DoubleValue : (double)0;
                byte newNull = g.NullValue.ByteValue;

                for (int i = 0; i < count && !akk; i++)
                {
                    if ((allowNull1 && value1 == col1[i])
                        || (allowNull2 && value2 == col2[i]))
                        res[i] = newNull;
                    else
                        res[i] = (byte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = (byte)(col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// The double product is truncated to a code unit, so 13 × 5.0 = 65.0 gives 'A' and 13 ×
        /// 5.09 ≈ 66.17 gives 'B'.
        /// </summary>
        internal override void ProcessBlock(short[] col1, double[] col2, char[] res, int count)
        {
            if (akj)
            {
                bool allowNull1 = f[0].AllowNull;
                bool allowNull2 = f[1].AllowNull;

                short value1 = allowNull1? f[0].NullValue.Int16Value : (short)0;
                double value2 = allowNull2? f[1].NullValue.DoubleValue : (double)0;
                char newNull = g.NullValue.CharValue;

                for (int i = 0; i < count && !akk; i++)
                {
                    if ((allowNull1 && value1 == col1[i])
                        || (allowNull2 && value2 == col2[i]))
                        res[i] = newNull;
                    else
                        res[i] = (char)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = (char)(col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// short × double is already a double, so the cast changes nothing. A NaN in col2 gives
        /// NaN, and an infinity gives infinity, or NaN when col1 is 0.
        /// </summary>
        internal override void ProcessBlock(short[] col1, double[] col2, double[] res, int count)
        {
            if (akj)
            {
                bool allowNull1 = f[0].AllowNull;
                bool allowNull2 = f[1].AllowNull;

                short value1 = allowNull1? f[0].NullValue.Int16Value : (short)0;
                double value2 = allowNull2? f[1].NullValue.DoubleValue : (double)0;
                double newNull = g.NullValue.DoubleValue;

                for (int i = 0; i < count && !akk; i++)
                {
                    if ((allowNull1 && value1 == col1[i])
                        || (allowNull2 && value2 == col2[i]))
                        res[i] = newNull;
                    else
                        res[i] = (double)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = (double)(col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// The double product is rounded to the nearest float. 1 × 0.1 becomes about 0.100000001,
        /// and large products lose digits beyond float's 24-bit significand.
        /// </summary>
        internal override void ProcessBlock(short[] col1, double[] col2, float[] res, int count)
        {
            if (akj)
            {
                bool allowNull1 = f[0].AllowNull;
                bool allowNull2 = f[1].AllowNull;

                short value1 = allowNull1? f[0].NullValue.Int16Value : (short)0;
                double value2 = allowNull2? f[1].NullValue.DoubleValue : (double)0;
                float newNull = g.NullValue.SingleValue;

                for (int i = 0; i < count && !akk; i++)
                {
                    if ((allowNull1 && value1 == col1[i])
                        || (allowNull2 && value2 == col2[i]))
                        res[i] = newNull;
                    else
                        res[i] = (float)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = (float)(col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// The explicit double-to-decimal conversion throws OverflowException when the product is
        /// NaN, infinite or larger in magnitude than about 7.9 × 10^28. That exception ends the
        /// block with the earlier rows already written.
        /// </summary>
        internal override void ProcessBlock(short[] col1, double[] col2, decimal[] res, int count)
        {
            if (akj)
            {
                bool allowNull1 = f[0].AllowNull;
                bool allowNull2 = f[1].AllowNull;

                short value1 = allowNull1? f[0].NullValue.Int16Value : (short)0;
                double value2 = allowNull2? f[1].NullValue.DoubleValue : (double)0;
                // Null rows bypass the conversion entirely, so a NaN in a null row of col2 cannot
                // cause the exception in this branch.
                decimal newNull = g.NullValue.i;

                for (int i = 0; i < count && !akk; i++)
                {
                    if ((allowNull1 && value1 == col1[i])
                        || (allowNull2 && value2 == col2[i]))
                        res[i] = newNull;
                    else
                        res[i] = (decimal)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = (decimal)(col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// When one operand is float, C# gives short × float the type float, not double. The
        /// product therefore carries float precision before (long) truncates it: 3 × 2.5f = 7.5f
        /// gives 7.
        /// </summary>
        internal override void ProcessBlock(short[] col1, float[] col2, long[] res, int count)
        {
            if (akj)
            {
                bool allowNull1 = f[0].AllowNull;
                bool allowNull2 = f[1].AllowNull;

                short value1 = allowNull1? f[0].NullValue.Int16Value : (short)0;
                // The col2 match compares floats exactly, against the SingleValue of the column's
                // null. A NaN null value never matches.
                float value2 = allowNull2? f[1].NullValue.SingleValue : (float)0;
                long newNull = g.NullValue.a;

                for (int i = 0; i < count && !akk; i++)
                {
                    if ((allowNull1 && value1 == col1[i])
                        || (allowNull2 && value2 == col2[i]))
                        res[i] = newNull;
                    else
                        res[i] = (long)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = (long)(col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// (int) truncates after float rounding. 3 × 0.1f is a float just above 0.3 and gives 0,
        /// and 10 × 0.75f = 7.5 gives 7.
        /// </summary>
        internal override void ProcessBlock(short[] col1, float[] col2, int[] res, int count)
        {
            if (akj)
            {
                bool allowNull1 = f[0].AllowNull;
                bool allowNull2 = f[1].AllowNull;

                short value1 = allowNull1? f[0].NullValue.Int16Value : (short)0;
                float value2 = allowNull2? f[1].NullValue.SingleValue : (float)0;
                int newNull = g.NullValue.b;

                for (int i = 0; i < count && !akk; i++)
                {
                    if ((allowNull1 && value1 == col1[i])
                        || (allowNull2 && value2 == col2[i]))
                        res[i] = newNull;
                    else
                        res[i] = (int)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = (int)(col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// The float product is truncated toward zero, so -7 × 1.5f = -10.5 gives -10.
        /// </summary>
        internal override void ProcessBlock(short[] col1, float[] col2, short[] res, int count)
        {
            if (akj)
            {
                bool allowNull1 = f[0].AllowNull;
                bool allowNull2 = f[1].AllowNull;

                short value1 = allowNull1? f[0].NullValue.Int16Value : (short)0;
                float value2 = allowNull2? f[1].NullValue.SingleValue : (float)0;
                short newNull = g.NullValue.Int16Value;

                for (int i = 0; i < count && !akk; i++)
                {
                    if ((allowNull1 && value1 == col1[i])
                        || (allowNull2 && value2 == col2[i]))
                        res[i] = newNull;
                    else
                        res[i] = (short)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = (short)(col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// (sbyte) drops the fraction of the float product, so 12 × 10.5f = 126.0 gives 126 and 5 ×
        /// 2.9f ≈ 14.5 gives 14.
        /// </summary>
        internal override void ProcessBlock(short[] col1, float[] col2, sbyte[] res, int count)
        {
            if (akj)
            {
                bool allowNull1 = f[0].AllowNull;
                bool allowNull2 = f[1].AllowNull;

                short value1 = allowNull1? f[0].NullValue.Int16Value : (short)0;
                float value2 = allowNull2? f[1].NullValue.SingleValue : (float)0;
                sbyte newNull = g.NullValue.d;

                for (int i = 0; i < count && !akk; i++)
                {
                    if ((allowNull1 && value1 == col1[i])
                        || (allowNull2 && value2 == col2[i]))
                        res[i] = newNull;
                    else
                        res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// (byte) drops the fraction, so 9 × 28.4f, where 28.4f is stored as about 28.3999996,
        /// gives about 255.6 and stores 255.
        /// </summary>
        internal override void ProcessBlock(short[] col1, float[] col2, byte[] res, int count)
        {
            if (akj)
            {
                bool allowNull1 = f[0].AllowNull;
                bool allowNull2 = f[1].AllowNull;

                short value1 = allowNull1? f[0].NullValue.Int16Value : (short)0;
                float value2 = allowNull2? f[1].NullValue.SingleValue : (float)0;
                byte newNull = g.NullValue.ByteValue;

                for (int i = 0; i < count && !akk; i++)
                {
                    if ((allowNull1 && value1 == col1[i])
                        || (allowNull2 && value2 == col2[i]))
                        res[i] = newNull;
                    else
                        res[i] = (byte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = (byte)(col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// The float product is truncated to a code unit, so 6 × 11.0f = 66.0 gives 'B'.
        /// </summary>
        internal override void ProcessBlock(short[] col1, float[] col2, char[] res, int count)
        {
            if (akj)
            {
                bool allowNull1 = f[0].AllowNull;
                bool allowNull2 = f[1].AllowNull;

                short value1 = allowNull1? f[0].NullValue.Int16Value : (short)0;
                float value2 = allowNull2? f[1].NullValue.SingleValue : (float)0;
                // The result null is read as a char, so null rows get that code unit unchanged.
                char newNull = g.NullValue.CharValue;

                for (int i = 0; i < count && !akk; i++)
                {
                    if ((allowNull1 && value1 == col1[i])
                        || (allowNull2 && value2 == col2[i]))
                        res[i] = newNull;
                    else
                        res[i] = (char)(col1[i] * col2[i]);
                }
            }
            else
            {
                // With akj false, every row, including any that hold a column's null value, goes
                // through the float multiply and (char) truncation.
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = (char)(col1[i] * col2[i]);
                }
            }
        }
    }
}
