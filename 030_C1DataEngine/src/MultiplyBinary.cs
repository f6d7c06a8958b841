/*
 * Multiplies two columns element by element and stores each product in a result column. There is
 * one Op override for every pairing of first-operand, second-operand and result element types
 * drawn from long, int, short, byte, char, double, float and decimal, 512 in all. The constructors
 * forward the operand and result columns, given as Column objects or as names, to the
 * BinaryOperation base and set the inherited _name. Which override runs depends on the array types
 * the caller passes. Each override forms the product in C#'s promoted type for the operand pair,
 * converts it to the result element type and writes it at the same index.
 */
namespace C1.DataEngine
{
    /// <summary>
    /// The class adds no fields of its own, so the operands, result and count given to Op are the
    /// only data each multiplication reads. An Op override writes nothing but the first count slots
    /// of its res argument. Calls on the same instance therefore do not affect each other through
    /// this class.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class MultiplyBinary : BinaryOperation
    {
        /// <summary>
        /// Overload for callers that already hold Column objects; the three columns go to the base
        /// constructor unchanged, first operand, second operand, then the column that receives the
        /// products.
        /// </summary>
        public MultiplyBinary(Column column1, Column column2, Column resultColumn)
            :
            base(column1, column2, resultColumn)
        {
            // This assignment runs after the base constructor has finished, so _name holds this
            // string whatever the base stored there. Both constructors set the same value, so the
            // name does not depend on which constructor was used.
            _name = "MultiplyBinary";
        }

        /// <summary>
        /// Overload that names the operand and result columns by string instead of passing Column
        /// objects; the base constructor receives them in the same order. This body does nothing
        /// with the strings besides forwarding them.
        /// </summary>
        public MultiplyBinary(string column1, string column2, string resultColumn)
            :
            base(column1, column2, resultColumn)
        {
            // Same name as the Column-based constructor, so both ways of building the operation
            // report one identity.
            _name = "MultiplyBinary";
        }

        /// <summary>
        /// Every override shares this contract: it visits indices 0 through count - 1, so each of
        /// col1, col2 and res must hold at least count elements. A shorter array raises
        /// IndexOutOfRangeException at the first missing index, and products already written stay
        /// in res. A count of zero or below skips the loop, leaves res untouched and never reads
        /// the arrays, so null arrays pass unnoticed in that case. Here all three types are long,
        /// so res may be the same array as col1 or col2: each slot is read before it is overwritten
        /// and no other slot is involved.
        /// </summary>
        internal override void Op(long[] col1, long[] col2, long[] res, int count)
        {
            // The loop never compares count with the array lengths; the runtime bounds check on
            // each access is the only guard.
            for (int i = 0; i < count; i++)
            {
                // The product is formed in 64-bit arithmetic. In C#'s default unchecked context,
                // used unless the build enables overflow checking, a product beyond the long range
                // keeps its low 64 bits, e.g. 4611686018427387904 * 4 gives 0.
                res[i] = col1[i] * col2[i];
            }
        }

        /// <summary>
        /// The product is still computed in long and then cut to its low 32 bits by the cast, with
        /// no range check in unchecked context. For example 3000000000 * 1 stores -1294967296,
        /// because 3000000000 - 4294967296 = -1294967296.
        /// </summary>
        internal override void Op(long[] col1, long[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The cast keeps the low 16 bits of the long product and reads them as signed, so 200 *
        /// 200 = 40000 is stored as 40000 - 65536 = -25536.
        /// </summary>
        internal override void Op(long[] col1, long[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The cast keeps the low 8 bits of the long product, so 20 * 15 = 300 is stored as 300 -
        /// 256 = 44 and -1 * 1 is stored as 255.
        /// </summary>
        internal override void Op(long[] col1, long[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The cast keeps the low 16 bits of the long product and reads them as unsigned, so 70000
        /// becomes 70000 - 65536 = 4464 and -1 becomes 65535.
        /// </summary>
        internal override void Op(long[] col1, long[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The long product is converted to double implicitly. Magnitudes above 2^53 round to the
        /// nearest representable double, e.g. 9007199254740993 * 1 is stored as 9007199254740992.
        /// </summary>
        internal override void Op(long[] col1, long[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        /// <summary>
        /// The implicit long-to-float conversion keeps 24 significant bits, so 16777217 * 1 is
        /// stored as 16777216f. The exact integer is lost for most products above 2^24.
        /// </summary>
        internal override void Op(long[] col1, long[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        /// <summary>
        /// The multiplication happens in long before the conversion, so the decimal receives the
        /// already formed 64-bit product. Every long value converts to decimal exactly.
        /// </summary>
        internal override void Op(long[] col1, long[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The int operand is widened to long before multiplying, so this family (long with int)
        /// yields the same values as long with long for equal inputs.
        /// </summary>
        internal override void Op(long[] col1, int[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(long[] col1, int[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // Product in long, then cut to 32 bits exactly as in the long-by-long-to-int
                // override.
                res[i] = (int)(col1[i] * col2[i]);
            }
        }

        internal override void Op(long[] col1, int[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] * col2[i]);
            }
        }

        internal override void Op(long[] col1, int[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        internal override void Op(long[] col1, int[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] * col2[i]);
            }
        }

        internal override void Op(long[] col1, int[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(long[] col1, int[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(long[] col1, int[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The short operand widens to long, so the product and every result conversion in this
        /// group behave as in the long-by-long group.
        /// </summary>
        internal override void Op(long[] col1, short[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(long[] col1, short[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] * col2[i]);
            }
        }

        internal override void Op(long[] col1, short[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] * col2[i]);
            }
        }

        internal override void Op(long[] col1, short[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        internal override void Op(long[] col1, short[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] * col2[i]);
            }
        }

        internal override void Op(long[] col1, short[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(long[] col1, short[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(long[] col1, short[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The byte operand widens to long, 0 to 255 becoming 0 to 255. Results in this group match
        /// the long-by-long rules.
        /// </summary>
        internal override void Op(long[] col1, byte[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(long[] col1, byte[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] * col2[i]);
            }
        }

        internal override void Op(long[] col1, byte[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] * col2[i]);
            }
        }

        internal override void Op(long[] col1, byte[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        internal override void Op(long[] col1, byte[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] * col2[i]);
            }
        }

        internal override void Op(long[] col1, byte[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(long[] col1, byte[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(long[] col1, byte[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// char converts implicitly to long, taking its UTF-16 code unit value 0 to 65535, so 5
        /// times the character 'A' (65) gives 325.
        /// </summary>
        internal override void Op(long[] col1, char[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(long[] col1, char[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The uint cast keeps the char's numeric value, since 0 to 65535 fits in uint, and
                // long times uint promotes to long. The product therefore equals the uncast
                // long-by-char product before its low 32 bits are kept.
                res[i] = (int)(col1[i] * (uint)col2[i]);
            }
        }

        internal override void Op(long[] col1, char[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // Low 16 bits of the long product, signed, as in the other short results.
                res[i] = (short)(col1[i] * (uint)col2[i]);
            }
        }

        internal override void Op(long[] col1, char[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // Low 8 bits of the long product, e.g. 2 * 'A' = 130 stays 130, while 4 * 'A' =
                // 260 becomes 4.
                res[i] = (byte)(col1[i] * (uint)col2[i]);
            }
        }

        internal override void Op(long[] col1, char[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // Multiplying a code unit and storing it back as char keeps only the low 16 bits,
                // so 2 * 40000 = 80000 becomes 14464.
                res[i] = (char)(col1[i] * col2[i]);
            }
        }

        internal override void Op(long[] col1, char[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // long times uint is a long product, then converted to double as in the
                // long-by-long-to-double override.
                res[i] = col1[i] * (uint)col2[i];
            }
        }

        internal override void Op(long[] col1, char[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * (uint)col2[i];
            }
        }

        internal override void Op(long[] col1, char[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The long-by-char product is formed in long and then converted to decimal
                // exactly.
                res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The long operand is converted to double and the product is a double. The cast truncates
        /// toward zero, so 3 * 2.5 = 7.5 stores 7 and -3 * 2.5 stores -7. NaN, infinities and
        /// products outside the long range give a value the C# specification leaves unspecified in
        /// unchecked context. Unlike the integer narrowing above, such values do not simply wrap.
        /// </summary>
        internal override void Op(long[] col1, double[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (long)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Truncation toward zero into int; a double product such as 1e10, outside the int range,
        /// gives an unspecified value rather than its low 32 bits.
        /// </summary>
        internal override void Op(long[] col1, double[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] * col2[i]);
            }
        }

        internal override void Op(long[] col1, double[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Double-to-byte conversion truncates toward zero and is defined only for results 0 to
        /// 255. 3 * 100.5 = 301.5 therefore does not reliably store 45 the way an integer product
        /// of 301 would.
        /// </summary>
        internal override void Op(long[] col1, double[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Truncation toward zero into char, defined for results 0 to 65535; 2 * 32.7 = 65.4 stores
        /// 65, the code unit of 'A'.
        /// </summary>
        internal override void Op(long[] col1, double[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The long converts to double before multiplying, so a long above 2^53 may already lose
        /// its low digits before the product is formed.
        /// </summary>
        internal override void Op(long[] col1, double[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        /// <summary>
        /// Double-to-float narrowing rounds to the nearest float; magnitudes beyond the float range
        /// become infinity, and very small ones become zero.
        /// </summary>
        internal override void Op(long[] col1, double[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The explicit double-to-decimal conversion throws OverflowException for NaN, infinities
        /// and magnitudes beyond the decimal range, even in unchecked context. Magnitudes too small
        /// for decimal become zero.
        /// </summary>
        internal override void Op(long[] col1, double[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The long converts to float, which holds integers exactly only up to 2^24, and the
        /// product is a float. The cast then truncates toward zero, with out-of-range or NaN
        /// results left unspecified.
        /// </summary>
        internal override void Op(long[] col1, float[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (long)(col1[i] * col2[i]);
            }
        }

        internal override void Op(long[] col1, float[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] * col2[i]);
            }
        }

        internal override void Op(long[] col1, float[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] * col2[i]);
            }
        }

        internal override void Op(long[] col1, float[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        internal override void Op(long[] col1, float[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] * col2[i]);
            }
        }

        internal override void Op(long[] col1, float[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        /// <summary>
        /// long times float yields float directly, so no cast is needed and the stored value has
        /// float precision.
        /// </summary>
        internal override void Op(long[] col1, float[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        /// <summary>
        /// Converting the float product to decimal throws OverflowException when it is infinite,
        /// NaN or beyond the decimal range.
        /// </summary>
        internal override void Op(long[] col1, float[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The decimal operand is converted to long first, dropping its fraction toward zero, so 4
        /// * 2.5m stores 8, not 10. That conversion throws OverflowException when the decimal lies
        /// outside the long range, even in unchecked context. The product itself is an ordinary
        /// long product.
        /// </summary>
        internal override void Op(long[] col1, decimal[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * (long)col2[i];
            }
        }

        internal override void Op(long[] col1, decimal[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // Truncated decimal times long gives a long product, which the int cast then cuts
                // to its low 32 bits; 4 * 2.9m stores 8.
                res[i] = (int)(col1[i] * (long)col2[i]);
            }
        }

        internal override void Op(long[] col1, decimal[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] * (long)col2[i]);
            }
        }

        internal override void Op(long[] col1, decimal[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The decimal still passes through long before the low 8 bits are kept, so 100 *
                // 3.5m = 300 stores 44.
                res[i] = (byte)(col1[i] * (long)col2[i]);
            }
        }

        internal override void Op(long[] col1, decimal[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] * (long)col2[i]);
            }
        }

        internal override void Op(long[] col1, decimal[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The stored double comes from the long product, so 4 * 0.5m stores 0, because
                // 0.5m truncates to 0 before multiplying.
                res[i] = col1[i] * (long)col2[i];
            }
        }

        internal override void Op(long[] col1, decimal[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * (long)col2[i];
            }
        }

        /// <summary>
        /// The decimal result still comes from long arithmetic, so -3 * 2.5m stores -6m: -3 times
        /// the truncated 2.
        /// </summary>
        internal override void Op(long[] col1, decimal[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] * (long)col2[i]);
            }
        }

        /// <summary>
        /// int widens to long, so this group mirrors the long-by-int group with the operands
        /// swapped.
        /// </summary>
        internal override void Op(int[] col1, long[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(int[] col1, long[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // Product formed in long, then cut to its low 32 bits.
                res[i] = (int)(col1[i] * col2[i]);
            }
        }

        internal override void Op(int[] col1, long[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] * col2[i]);
            }
        }

        internal override void Op(int[] col1, long[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        internal override void Op(int[] col1, long[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] * col2[i]);
            }
        }

        internal override void Op(int[] col1, long[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(int[] col1, long[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(int[] col1, long[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Both operands are int, so C# multiplies in 32-bit int arithmetic. The result is widened
        /// to long only when it is stored, so the stored value is the int product.
        /// </summary>
        internal override void Op(int[] col1, int[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        /// <summary>
        /// int times int stored as int; no conversion between the multiplication and the store.
        /// </summary>
        internal override void Op(int[] col1, int[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(int[] col1, int[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The int product keeps its low 16 bits, so 200 * 200 = 40000 stores -25536.
                res[i] = (short)(col1[i] * col2[i]);
            }
        }

        internal override void Op(int[] col1, int[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // Low 8 bits of the int product, e.g. 16 * 16 = 256 stores 0.
                res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        internal override void Op(int[] col1, int[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // Low 16 bits read as unsigned, e.g. -1 * 1 stores 65535.
                res[i] = (char)(col1[i] * col2[i]);
            }
        }

        internal override void Op(int[] col1, int[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // Every int converts to double exactly, so the stored double equals the int
                // product.
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(int[] col1, int[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The int product converts to float, rounding values above 2^24 in magnitude, e.g.
                // 16777217 stores 16777216f.
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(int[] col1, int[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The int product converts to decimal without loss.
                res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// short widens to int, so the multiplication is int by int and the results match the
        /// int-by-int group.
        /// </summary>
        internal override void Op(int[] col1, short[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(int[] col1, short[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(int[] col1, short[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] * col2[i]);
            }
        }

        internal override void Op(int[] col1, short[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        internal override void Op(int[] col1, short[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] * col2[i]);
            }
        }

        internal override void Op(int[] col1, short[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(int[] col1, short[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(int[] col1, short[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// byte widens to int; results match the int-by-int group.
        /// </summary>
        internal override void Op(int[] col1, byte[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(int[] col1, byte[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(int[] col1, byte[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] * col2[i]);
            }
        }

        internal override void Op(int[] col1, byte[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        internal override void Op(int[] col1, byte[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] * col2[i]);
            }
        }

        internal override void Op(int[] col1, byte[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(int[] col1, byte[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(int[] col1, byte[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// char widens to int with its code unit value, so 3 * 'A' = 195.
        /// </summary>
        internal override void Op(int[] col1, char[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(int[] col1, char[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(int[] col1, char[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] * col2[i]);
            }
        }

        internal override void Op(int[] col1, char[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        internal override void Op(int[] col1, char[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] * col2[i]);
            }
        }

        internal override void Op(int[] col1, char[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(int[] col1, char[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(int[] col1, char[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// int converts to double, the product is truncated toward zero on the cast, e.g. 7 * 0.5 =
        /// 3.5 stores 3.
        /// </summary>
        internal override void Op(int[] col1, double[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (long)(col1[i] * col2[i]);
            }
        }

        internal override void Op(int[] col1, double[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] * col2[i]);
            }
        }

        internal override void Op(int[] col1, double[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] * col2[i]);
            }
        }

        internal override void Op(int[] col1, double[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        internal override void Op(int[] col1, double[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] * col2[i]);
            }
        }

        internal override void Op(int[] col1, double[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        /// <summary>
        /// The double product is narrowed to float by rounding to the nearest float.
        /// </summary>
        internal override void Op(int[] col1, double[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)(col1[i] * col2[i]);
            }
        }

        internal override void Op(int[] col1, double[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        internal override void Op(int[] col1, float[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (long)(col1[i] * col2[i]);
            }
        }

        internal override void Op(int[] col1, float[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] * col2[i]);
            }
        }

        internal override void Op(int[] col1, float[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] * col2[i]);
            }
        }

        internal override void Op(int[] col1, float[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        internal override void Op(int[] col1, float[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] * col2[i]);
            }
        }

        internal override void Op(int[] col1, float[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        /// <summary>
        /// int converts to float before multiplying, so an int above 2^24 in magnitude may lose low
        /// digits first. The explicit cast rounds the product to float precision.
        /// </summary>
        internal override void Op(int[] col1, float[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)(col1[i] * col2[i]);
            }
        }

        internal override void Op(int[] col1, float[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The decimal is converted to int first, truncating toward zero, e.g. 3 * 1.9m stores 3.
        /// That conversion throws OverflowException outside the int range in every context. The
        /// product is int arithmetic widened to long.
        /// </summary>
        internal override void Op(int[] col1, decimal[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * (int)col2[i];
            }
        }

        internal override void Op(int[] col1, decimal[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // Same truncation and int product as the int-by-decimal-to-long override, stored
                // without widening.
                res[i] = col1[i] * (int)col2[i];
            }
        }

        internal override void Op(int[] col1, decimal[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The int product keeps its low 16 bits, so 200 * 200.9m stores -25536, since
                // 200.9m truncates to 200.
                res[i] = (short)(col1[i] * (int)col2[i]);
            }
        }

        internal override void Op(int[] col1, decimal[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] * (int)col2[i]);
            }
        }

        internal override void Op(int[] col1, decimal[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] * (int)col2[i]);
            }
        }

        internal override void Op(int[] col1, decimal[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The stored double is an int product of the truncated decimal, so 10 * 0.99m
                // stores 0.
                res[i] = col1[i] * (int)col2[i];
            }
        }

        internal override void Op(int[] col1, decimal[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * (int)col2[i];
            }
        }

        internal override void Op(int[] col1, decimal[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The decimal result loses col2's fraction, so 5 * 1.5m stores 5m.
                res[i] = (decimal)(col1[i] * (int)col2[i]);
            }
        }

        /// <summary>
        /// short widens to long; results match the long-by-long group.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(short[] col1, long[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] * col2[i]);
            }
        }

        internal override void Op(short[] col1, long[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] * col2[i]);
            }
        }

        internal override void Op(short[] col1, long[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        internal override void Op(short[] col1, long[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] * col2[i]);
            }
        }

        internal override void Op(short[] col1, long[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(short[] col1, long[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(short[] col1, long[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// short widens to int, so the product is int arithmetic as in the int-by-int group.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(short[] col1, int[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(short[] col1, int[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] * col2[i]);
            }
        }

        internal override void Op(short[] col1, int[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        internal override void Op(short[] col1, int[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] * col2[i]);
            }
        }

        internal override void Op(short[] col1, int[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(short[] col1, int[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(short[] col1, int[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Both shorts promote to int. The largest magnitude, -32768 * -32768 = 1073741824, fits in
        /// int, so every product here is exact before widening to long.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(short[] col1, short[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(short[] col1, short[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The int product narrows to short: 200 * 200 = 40000 stores -25536, while 100 *
                // 100 = 10000 stays unchanged.
                res[i] = (short)(col1[i] * col2[i]);
            }
        }

        internal override void Op(short[] col1, short[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        internal override void Op(short[] col1, short[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] * col2[i]);
            }
        }

        internal override void Op(short[] col1, short[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // Every short product fits exactly in double.
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(short[] col1, short[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // Products up to 1073741824 exceed 2^24, so large ones round on conversion to
                // float, e.g. 32767 * 32767 = 1073676289 stores 1073676288f.
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(short[] col1, short[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// short and byte promote to int; the range -32768 * 255 = -8355840 to 32767 * 255 =
        /// 8355585 always fits, so the long result is exact.
        /// </summary>
        internal override void Op(short[] col1, byte[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(short[] col1, byte[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(short[] col1, byte[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] * col2[i]);
            }
        }

        internal override void Op(short[] col1, byte[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The int product keeps its low 8 bits, so -1 * 1 stores 255 and 2 * 128 stores 0.
                res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        internal override void Op(short[] col1, byte[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] * col2[i]);
            }
        }

        internal override void Op(short[] col1, byte[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(short[] col1, byte[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(short[] col1, byte[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// short and char both promote to int. The extremes, -32768 * 65535 = -2147450880 and 32767
        /// * 65535 = 2147385345, lie within the int range, so the product is exact before widening.
        /// </summary>
        internal override void Op(short[] col1, char[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(short[] col1, char[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(short[] col1, char[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] * col2[i]);
            }
        }

        internal override void Op(short[] col1, char[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        internal override void Op(short[] col1, char[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // Narrowing to char keeps the low 16 bits, so -1 * 'A' = -65 stores 65471.
                res[i] = (char)(col1[i] * col2[i]);
            }
        }

        internal override void Op(short[] col1, char[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(short[] col1, char[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(short[] col1, char[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// short converts to double; the cast to long truncates toward zero, e.g. -3 * 1.5 = -4.5
        /// stores -4.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (long)(col1[i] * col2[i]);
            }
        }

        internal override void Op(short[] col1, double[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] * col2[i]);
            }
        }

        internal override void Op(short[] col1, double[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] * col2[i]);
            }
        }

        internal override void Op(short[] col1, double[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        internal override void Op(short[] col1, double[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] * col2[i]);
            }
        }

        internal override void Op(short[] col1, double[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(short[] col1, double[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // Narrowing the double product rounds to the nearest float.
                res[i] = (float)(col1[i] * col2[i]);
            }
        }

        internal override void Op(short[] col1, double[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        internal override void Op(short[] col1, float[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (long)(col1[i] * col2[i]);
            }
        }

        internal override void Op(short[] col1, float[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] * col2[i]);
            }
        }

        internal override void Op(short[] col1, float[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] * col2[i]);
            }
        }

        internal override void Op(short[] col1, float[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        internal override void Op(short[] col1, float[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] * col2[i]);
            }
        }

        internal override void Op(short[] col1, float[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(short[] col1, float[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // short converts to float exactly, so only the multiplication itself rounds, and
                // the cast fixes the result at float precision.
                res[i] = (float)(col1[i] * col2[i]);
            }
        }

        internal override void Op(short[] col1, float[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The decimal is first converted to short, truncating toward zero, e.g. 3 * 2.9m gives 3 *
        /// 2 = 6. Values outside -32768 to 32767, such as 40000m, throw OverflowException in every
        /// context. The two shorts then multiply in int arithmetic.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * (short)col2[i];
            }
        }

        internal override void Op(short[] col1, decimal[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The int cast leaves the int product unchanged.
                res[i] = (int)(col1[i] * (short)col2[i]);
            }
        }

        internal override void Op(short[] col1, decimal[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The product of two shorts is an int, so it narrows again: 200 * 200m stores
                // -25536.
                res[i] = (short)(col1[i] * (short)col2[i]);
            }
        }

        internal override void Op(short[] col1, decimal[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] * (short)col2[i]);
            }
        }

        internal override void Op(short[] col1, decimal[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] * (short)col2[i]);
            }
        }

        internal override void Op(short[] col1, decimal[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The double receives the int product of the truncated decimal, e.g. 2 * 7.8m
                // stores 14.
                res[i] = col1[i] * (short)col2[i];
            }
        }

        internal override void Op(short[] col1, decimal[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * (short)col2[i];
            }
        }

        internal override void Op(short[] col1, decimal[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The decimal result carries no fraction from col2, because it passed through
                // short.
                res[i] = (decimal)(col1[i] * (short)col2[i]);
            }
        }

        /// <summary>
        /// byte widens to long; results follow the long-by-long rules.
        /// </summary>
        internal override void Op(byte[] col1, long[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(byte[] col1, long[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] * col2[i]);
            }
        }

        internal override void Op(byte[] col1, long[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] * col2[i]);
            }
        }

        internal override void Op(byte[] col1, long[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        internal override void Op(byte[] col1, long[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] * col2[i]);
            }
        }

        internal override void Op(byte[] col1, long[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(byte[] col1, long[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(byte[] col1, long[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// byte widens to int, so the product is int arithmetic as in the int-by-int group.
        /// </summary>
        internal override void Op(byte[] col1, int[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(byte[] col1, int[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(byte[] col1, int[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] * col2[i]);
            }
        }

        internal override void Op(byte[] col1, int[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        internal override void Op(byte[] col1, int[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] * col2[i]);
            }
        }

        internal override void Op(byte[] col1, int[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(byte[] col1, int[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(byte[] col1, int[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// byte times short promotes to int, spanning -8355840 to 8355585, which always fits.
        /// </summary>
        internal override void Op(byte[] col1, short[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(byte[] col1, short[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(byte[] col1, short[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] * col2[i]);
            }
        }

        internal override void Op(byte[] col1, short[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        internal override void Op(byte[] col1, short[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] * col2[i]);
            }
        }

        internal override void Op(byte[] col1, short[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(byte[] col1, short[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(byte[] col1, short[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Two bytes promote to int; the largest product, 255 * 255 = 65025, fits easily, so the
        /// long result is exact.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(byte[] col1, byte[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(byte[] col1, byte[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // 65025 exceeds the short range, so 255 * 255 stores 65025 - 65536 = -511.
                res[i] = (short)(col1[i] * col2[i]);
            }
        }

        internal override void Op(byte[] col1, byte[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // Only the low 8 bits are kept, so 16 * 16 = 256 stores 0 and 15 * 17 = 255 stays
                // 255.
                res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        internal override void Op(byte[] col1, byte[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The largest byte product, 65025, is below 65536, so the char always holds the
                // exact product.
                res[i] = (char)(col1[i] * col2[i]);
            }
        }

        internal override void Op(byte[] col1, byte[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(byte[] col1, byte[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(byte[] col1, byte[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// byte and char promote to int; the largest product, 255 * 65535 = 16711425, fits in int.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(byte[] col1, char[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(byte[] col1, char[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] * col2[i]);
            }
        }

        internal override void Op(byte[] col1, char[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        internal override void Op(byte[] col1, char[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] * col2[i]);
            }
        }

        internal override void Op(byte[] col1, char[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(byte[] col1, char[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(byte[] col1, char[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        internal override void Op(byte[] col1, double[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // byte converts to double; the cast truncates toward zero, so 3 * 0.9 = 2.7 stores
                // 2.
                res[i] = (long)(col1[i] * col2[i]);
            }
        }

        internal override void Op(byte[] col1, double[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] * col2[i]);
            }
        }

        internal override void Op(byte[] col1, double[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] * col2[i]);
            }
        }

        internal override void Op(byte[] col1, double[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        internal override void Op(byte[] col1, double[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] * col2[i]);
            }
        }

        internal override void Op(byte[] col1, double[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(byte[] col1, double[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)(col1[i] * col2[i]);
            }
        }

        internal override void Op(byte[] col1, double[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        internal override void Op(byte[] col1, float[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (long)(col1[i] * col2[i]);
            }
        }

        internal override void Op(byte[] col1, float[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] * col2[i]);
            }
        }

        internal override void Op(byte[] col1, float[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] * col2[i]);
            }
        }

        internal override void Op(byte[] col1, float[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        internal override void Op(byte[] col1, float[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] * col2[i]);
            }
        }

        internal override void Op(byte[] col1, float[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(byte[] col1, float[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)(col1[i] * col2[i]);
            }
        }

        internal override void Op(byte[] col1, float[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The decimal is converted to byte first, truncating toward zero, so 10 * 2.7m stores 20.
        /// Any decimal that truncates below 0 or above 255, such as -1m or 256m, throws
        /// OverflowException in every context. The two bytes then multiply in int arithmetic.
        /// </summary>
        internal override void Op(byte[] col1, decimal[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * (byte)col2[i];
            }
        }

        internal override void Op(byte[] col1, decimal[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] * (byte)col2[i]);
            }
        }

        internal override void Op(byte[] col1, decimal[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] * (byte)col2[i]);
            }
        }

        internal override void Op(byte[] col1, decimal[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // Both the conversion and the product go through byte, so 16 * 16.5m gives 16 * 16
                // = 256 and stores 0.
                res[i] = (byte)(col1[i] * (byte)col2[i]);
            }
        }

        internal override void Op(byte[] col1, decimal[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] * (byte)col2[i]);
            }
        }

        internal override void Op(byte[] col1, decimal[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The int product of two bytes widens to double exactly.
                res[i] = col1[i] * (byte)col2[i];
            }
        }

        internal override void Op(byte[] col1, decimal[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * (byte)col2[i];
            }
        }

        internal override void Op(byte[] col1, decimal[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] * (byte)col2[i]);
            }
        }

        /// <summary>
        /// char widens to long with its code unit value; results follow the long-by-long rules.
        /// </summary>
        internal override void Op(char[] col1, long[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(char[] col1, long[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] * col2[i]);
            }
        }

        internal override void Op(char[] col1, long[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] * col2[i]);
            }
        }

        internal override void Op(char[] col1, long[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        internal override void Op(char[] col1, long[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] * col2[i]);
            }
        }

        internal override void Op(char[] col1, long[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(char[] col1, long[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(char[] col1, long[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// char widens to int as its code unit value 0 to 65535, so the product is int arithmetic.
        /// </summary>
        internal override void Op(char[] col1, int[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(char[] col1, int[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(char[] col1, int[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] * col2[i]);
            }
        }

        internal override void Op(char[] col1, int[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        internal override void Op(char[] col1, int[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] * col2[i]);
            }
        }

        internal override void Op(char[] col1, int[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(char[] col1, int[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(char[] col1, int[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// char and short promote to int, with the same range as short times char: -2147450880 to
        /// 2147385345.
        /// </summary>
        internal override void Op(char[] col1, short[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(char[] col1, short[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(char[] col1, short[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] * col2[i]);
            }
        }

        internal override void Op(char[] col1, short[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        internal override void Op(char[] col1, short[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] * col2[i]);
            }
        }

        internal override void Op(char[] col1, short[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(char[] col1, short[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(char[] col1, short[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        internal override void Op(char[] col1, byte[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(char[] col1, byte[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(char[] col1, byte[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] * col2[i]);
            }
        }

        internal override void Op(char[] col1, byte[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        internal override void Op(char[] col1, byte[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] * col2[i]);
            }
        }

        internal override void Op(char[] col1, byte[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(char[] col1, byte[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(char[] col1, byte[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Two chars promote to int and multiply in 32-bit int arithmetic before widening to long,
        /// e.g. 'A' * 'B' = 65 * 66 = 4290.
        /// </summary>
        internal override void Op(char[] col1, char[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(char[] col1, char[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(char[] col1, char[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] * col2[i]);
            }
        }

        internal override void Op(char[] col1, char[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        internal override void Op(char[] col1, char[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // Only the low 16 bits survive, so 256 * 256 = 65536 stores code unit 0.
                res[i] = (char)(col1[i] * col2[i]);
            }
        }

        internal override void Op(char[] col1, char[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(char[] col1, char[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(char[] col1, char[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        internal override void Op(char[] col1, double[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The code unit converts to double; the cast truncates toward zero, so 'A' * 0.5 =
                // 32.5 stores 32.
                res[i] = (long)(col1[i] * col2[i]);
            }
        }

        internal override void Op(char[] col1, double[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] * col2[i]);
            }
        }

        internal override void Op(char[] col1, double[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] * col2[i]);
            }
        }

        internal override void Op(char[] col1, double[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        internal override void Op(char[] col1, double[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] * col2[i]);
            }
        }

        internal override void Op(char[] col1, double[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(char[] col1, double[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)(col1[i] * col2[i]);
            }
        }

        internal override void Op(char[] col1, double[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        internal override void Op(char[] col1, float[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (long)(col1[i] * col2[i]);
            }
        }

        internal override void Op(char[] col1, float[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] * col2[i]);
            }
        }

        internal override void Op(char[] col1, float[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] * col2[i]);
            }
        }

        internal override void Op(char[] col1, float[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        internal override void Op(char[] col1, float[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] * col2[i]);
            }
        }

        internal override void Op(char[] col1, float[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(char[] col1, float[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)(col1[i] * col2[i]);
            }
        }

        internal override void Op(char[] col1, float[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        internal override void Op(char[] col1, decimal[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The decimal is converted to char first, truncating toward zero, and throws
                // OverflowException outside 0 to 65535, e.g. for -1m. The two code units then
                // multiply in int, e.g. 'A' * 2.9m gives 65 * 2 = 130.
                res[i] = col1[i] * (char)col2[i];
            }
        }

        internal override void Op(char[] col1, decimal[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] * (char)col2[i]);
            }
        }

        internal override void Op(char[] col1, decimal[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] * (char)col2[i]);
            }
        }

        internal override void Op(char[] col1, decimal[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] * (char)col2[i]);
            }
        }

        internal override void Op(char[] col1, decimal[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // Two conversions to char are applied: one to the decimal before multiplying and
                // one to the int product, which keeps its low 16 bits.
                res[i] = (char)(col1[i] * (char)col2[i]);
            }
        }

        internal override void Op(char[] col1, decimal[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * (char)col2[i];
            }
        }

        internal override void Op(char[] col1, decimal[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The int product of two code units is converted implicitly to float, rounding
                // above 2^24.
                res[i] = col1[i] * (char)col2[i];
            }
        }

        internal override void Op(char[] col1, decimal[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The decimal result carries no fraction from col2, because it passed through
                // char.
                res[i] = (decimal)(col1[i] * (char)col2[i]);
            }
        }

        internal override void Op(double[] col1, long[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The long converts to double before multiplying; the cast truncates toward zero,
                // so 2.5 * 3 = 7.5 stores 7.
                res[i] = (long)(col1[i] * col2[i]);
            }
        }

        internal override void Op(double[] col1, long[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] * col2[i]);
            }
        }

        internal override void Op(double[] col1, long[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] * col2[i]);
            }
        }

        internal override void Op(double[] col1, long[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        internal override void Op(double[] col1, long[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] * col2[i]);
            }
        }

        internal override void Op(double[] col1, long[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The long is converted to double, so a long above 2^53 in magnitude may lose its
                // low digits before multiplying.
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(double[] col1, long[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)(col1[i] * col2[i]);
            }
        }

        internal override void Op(double[] col1, long[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The double product converts to decimal and throws OverflowException for NaN,
                // infinities or values beyond the decimal range.
                res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        internal override void Op(double[] col1, int[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The int converts to double exactly; the cast truncates the double product toward
                // zero, e.g. -0.5 * 3 = -1.5 stores -1.
                res[i] = (long)(col1[i] * col2[i]);
            }
        }

        internal override void Op(double[] col1, int[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] * col2[i]);
            }
        }

        internal override void Op(double[] col1, int[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] * col2[i]);
            }
        }

        internal override void Op(double[] col1, int[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        internal override void Op(double[] col1, int[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] * col2[i]);
            }
        }

        internal override void Op(double[] col1, int[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(double[] col1, int[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)(col1[i] * col2[i]);
            }
        }

        internal override void Op(double[] col1, int[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        internal override void Op(double[] col1, short[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // short converts to double exactly; the long cast truncates toward zero, with NaN
                // or out-of-range products left unspecified.
                res[i] = (long)(col1[i] * col2[i]);
            }
        }

        internal override void Op(double[] col1, short[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] * col2[i]);
            }
        }

        internal override void Op(double[] col1, short[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] * col2[i]);
            }
        }

        internal override void Op(double[] col1, short[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        internal override void Op(double[] col1, short[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] * col2[i]);
            }
        }

        internal override void Op(double[] col1, short[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(double[] col1, short[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)(col1[i] * col2[i]);
            }
        }

        internal override void Op(double[] col1, short[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        internal override void Op(double[] col1, byte[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // byte converts to double exactly; only the multiplication and the truncating cast
                // change the value.
                res[i] = (long)(col1[i] * col2[i]);
            }
        }

        internal override void Op(double[] col1, byte[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] * col2[i]);
            }
        }

        internal override void Op(double[] col1, byte[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] * col2[i]);
            }
        }

        internal override void Op(double[] col1, byte[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        internal override void Op(double[] col1, byte[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] * col2[i]);
            }
        }

        internal override void Op(double[] col1, byte[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(double[] col1, byte[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)(col1[i] * col2[i]);
            }
        }

        internal override void Op(double[] col1, byte[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        internal override void Op(double[] col1, char[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The code unit converts to double exactly, so 1.5 * 'A' = 97.5 stores 97.
                res[i] = (long)(col1[i] * col2[i]);
            }
        }

        internal override void Op(double[] col1, char[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] * col2[i]);
            }
        }

        internal override void Op(double[] col1, char[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] * col2[i]);
            }
        }

        internal override void Op(double[] col1, char[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        internal override void Op(double[] col1, char[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] * col2[i]);
            }
        }

        internal override void Op(double[] col1, char[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(double[] col1, char[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)(col1[i] * col2[i]);
            }
        }

        internal override void Op(double[] col1, char[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        internal override void Op(double[] col1, double[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // Two doubles multiply in floating point; the cast truncates toward zero. A
                // product of NaN or one beyond the long range gives an unspecified long.
                res[i] = (long)(col1[i] * col2[i]);
            }
        }

        internal override void Op(double[] col1, double[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] * col2[i]);
            }
        }

        internal override void Op(double[] col1, double[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] * col2[i]);
            }
        }

        internal override void Op(double[] col1, double[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        internal override void Op(double[] col1, double[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] * col2[i]);
            }
        }

        internal override void Op(double[] col1, double[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // No conversion takes place, so the stored value is the floating-point product,
                // including NaN or infinity when the inputs produce them.
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(double[] col1, double[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)(col1[i] * col2[i]);
            }
        }

        internal override void Op(double[] col1, double[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The conversion throws OverflowException when the product is NaN, infinite or
                // beyond the decimal range; tiny magnitudes become zero.
                res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        internal override void Op(double[] col1, float[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The float widens to double exactly, and the product is a double truncated toward
                // zero by the cast.
                res[i] = (long)(col1[i] * col2[i]);
            }
        }

        internal override void Op(double[] col1, float[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] * col2[i]);
            }
        }

        internal override void Op(double[] col1, float[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] * col2[i]);
            }
        }

        internal override void Op(double[] col1, float[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        internal override void Op(double[] col1, float[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] * col2[i]);
            }
        }

        internal override void Op(double[] col1, float[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(double[] col1, float[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)(col1[i] * col2[i]);
            }
        }

        internal override void Op(double[] col1, float[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        internal override void Op(double[] col1, decimal[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The decimal is converted to double before multiplying. That conversion never
                // throws but may round, e.g. 0.1m becomes the nearest double to 0.1, so the
                // product can differ from exact decimal arithmetic.
                res[i] = (long)(col1[i] * (double)col2[i]);
            }
        }

        internal override void Op(double[] col1, decimal[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] * (double)col2[i]);
            }
        }

        internal override void Op(double[] col1, decimal[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] * (double)col2[i]);
            }
        }

        internal override void Op(double[] col1, decimal[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] * (double)col2[i]);
            }
        }

        internal override void Op(double[] col1, decimal[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] * (double)col2[i]);
            }
        }

        internal override void Op(double[] col1, decimal[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The stored double is the double product, after rounding the decimal operand to
                // double.
                res[i] = col1[i] * (double)col2[i];
            }
        }

        internal override void Op(double[] col1, decimal[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)(col1[i] * (double)col2[i]);
            }
        }

        internal override void Op(double[] col1, decimal[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The round trip through double can change the decimal, e.g. 1 * 0.1m may not come
                // back as exactly 0.1m. The conversion back throws OverflowException when the
                // product is infinite or NaN.
                res[i] = (decimal)(col1[i] * (double)col2[i]);
            }
        }

        internal override void Op(float[] col1, long[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The long converts to float, a conversion that keeps only 24 significant bits, so
                // large longs round before multiplying. The cast truncates the float product
                // toward zero.
                res[i] = (long)(col1[i] * col2[i]);
            }
        }

        internal override void Op(float[] col1, long[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] * col2[i]);
            }
        }

        internal override void Op(float[] col1, long[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] * col2[i]);
            }
        }

        internal override void Op(float[] col1, long[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        internal override void Op(float[] col1, long[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] * col2[i]);
            }
        }

        internal override void Op(float[] col1, long[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The product type is float, since float times long is float; it is widened to
                // double only when stored, so it has float precision.
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(float[] col1, long[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The cast rounds the float product to float precision before storing.
                res[i] = (float)(col1[i] * col2[i]);
            }
        }

        internal override void Op(float[] col1, long[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        internal override void Op(float[] col1, int[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // int converts to float, so ints above 2^24 in magnitude may round before the
                // multiplication; the cast truncates toward zero.
                res[i] = (long)(col1[i] * col2[i]);
            }
        }

        internal override void Op(float[] col1, int[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] * col2[i]);
            }
        }

        internal override void Op(float[] col1, int[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] * col2[i]);
            }
        }

        internal override void Op(float[] col1, int[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        internal override void Op(float[] col1, int[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] * col2[i]);
            }
        }

        internal override void Op(float[] col1, int[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The float product is widened to double only when stored, so it carries float
                // precision.
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(float[] col1, int[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)(col1[i] * col2[i]);
            }
        }

        internal override void Op(float[] col1, int[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        internal override void Op(float[] col1, short[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // short converts to float exactly, so only the multiplication rounds before the
                // truncating cast.
                res[i] = (long)(col1[i] * col2[i]);
            }
        }

        internal override void Op(float[] col1, short[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] * col2[i]);
            }
        }

        internal override void Op(float[] col1, short[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] * col2[i]);
            }
        }

        internal override void Op(float[] col1, short[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        internal override void Op(float[] col1, short[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] * col2[i]);
            }
        }

        internal override void Op(float[] col1, short[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(float[] col1, short[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)(col1[i] * col2[i]);
            }
        }

        internal override void Op(float[] col1, short[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        internal override void Op(float[] col1, byte[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // byte converts to float exactly; the cast truncates toward zero, e.g. 2.5f * 3 =
                // 7.5f stores 7.
                res[i] = (long)(col1[i] * col2[i]);
            }
        }

        internal override void Op(float[] col1, byte[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] * col2[i]);
            }
        }

        internal override void Op(float[] col1, byte[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] * col2[i]);
            }
        }

        internal override void Op(float[] col1, byte[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        internal override void Op(float[] col1, byte[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] * col2[i]);
            }
        }

        internal override void Op(float[] col1, byte[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(float[] col1, byte[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)(col1[i] * col2[i]);
            }
        }

        internal override void Op(float[] col1, byte[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        internal override void Op(float[] col1, char[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The code unit converts to float exactly, because 65535 is below 2^24.
                res[i] = (long)(col1[i] * col2[i]);
            }
        }

        internal override void Op(float[] col1, char[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] * col2[i]);
            }
        }

        internal override void Op(float[] col1, char[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] * col2[i]);
            }
        }

        internal override void Op(float[] col1, char[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        internal override void Op(float[] col1, char[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] * col2[i]);
            }
        }

        internal override void Op(float[] col1, char[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(float[] col1, char[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)(col1[i] * col2[i]);
            }
        }

        internal override void Op(float[] col1, char[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        internal override void Op(float[] col1, double[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The float widens to double exactly, and the double product is truncated toward
                // zero.
                res[i] = (long)(col1[i] * col2[i]);
            }
        }

        internal override void Op(float[] col1, double[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] * col2[i]);
            }
        }

        internal override void Op(float[] col1, double[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] * col2[i]);
            }
        }

        internal override void Op(float[] col1, double[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        internal override void Op(float[] col1, double[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] * col2[i]);
            }
        }

        internal override void Op(float[] col1, double[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(float[] col1, double[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The double product narrows to float by rounding to the nearest float, becoming
                // infinity beyond the float range.
                res[i] = (float)(col1[i] * col2[i]);
            }
        }

        internal override void Op(float[] col1, double[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        internal override void Op(float[] col1, float[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // Two floats give a float product, truncated toward zero by the cast, e.g. 1.5f *
                // 1.5f = 2.25f stores 2.
                res[i] = (long)(col1[i] * col2[i]);
            }
        }

        internal override void Op(float[] col1, float[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] * col2[i]);
            }
        }

        internal override void Op(float[] col1, float[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] * col2[i]);
            }
        }

        internal override void Op(float[] col1, float[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        internal override void Op(float[] col1, float[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] * col2[i]);
            }
        }

        internal override void Op(float[] col1, float[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The float product is widened to double only when stored, so it has float
                // precision.
                res[i] = col1[i] * col2[i];
            }
        }

        internal override void Op(float[] col1, float[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The cast rounds to float precision; the float result involves no range
                // conversion.
                res[i] = (float)(col1[i] * col2[i]);
            }
        }

        internal override void Op(float[] col1, float[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        internal override void Op(float[] col1, decimal[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The decimal converts to float, which never throws but rounds to float precision,
                // e.g. 0.1m becomes the nearest float to 0.1. The float product is then truncated
                // toward zero.
                res[i] = (long)(col1[i] * (float)col2[i]);
            }
        }

        internal override void Op(float[] col1, decimal[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] * (float)col2[i]);
            }
        }

        internal override void Op(float[] col1, decimal[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] * (float)col2[i]);
            }
        }

        internal override void Op(float[] col1, decimal[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] * (float)col2[i]);
            }
        }

        internal override void Op(float[] col1, decimal[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] * (float)col2[i]);
            }
        }

        internal override void Op(float[] col1, decimal[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The float product, already rounded to float, widens to double when stored.
                res[i] = col1[i] * (float)col2[i];
            }
        }

        internal override void Op(float[] col1, decimal[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)(col1[i] * (float)col2[i]);
            }
        }

        internal override void Op(float[] col1, decimal[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The conversion back to decimal throws OverflowException when the float product
                // is infinite or NaN.
                res[i] = (decimal)(col1[i] * (float)col2[i]);
            }
        }

        /// <summary>
        /// The cast binds tighter than the multiplication, so only col1 is converted: the decimal
        /// is truncated toward zero to long, e.g. -2.5m * 3 gives -2 * 3 = -6. The conversion
        /// throws OverflowException outside the long range. The product is long arithmetic.
        /// </summary>
        internal override void Op(decimal[] col1, long[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (long)col1[i] * col2[i];
            }
        }

        internal override void Op(decimal[] col1, long[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // Truncated decimal times long gives a long, which the int cast cuts to its low 32
                // bits.
                res[i] = (int)((long)col1[i] * col2[i]);
            }
        }

        internal override void Op(decimal[] col1, long[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)((long)col1[i] * col2[i]);
            }
        }

        internal override void Op(decimal[] col1, long[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)((long)col1[i] * col2[i]);
            }
        }

        internal override void Op(decimal[] col1, long[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)((long)col1[i] * col2[i]);
            }
        }

        internal override void Op(decimal[] col1, long[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The stored double is a long product of the truncated decimal, so 0.9m * 5 stores
                // 0.
                res[i] = (long)col1[i] * col2[i];
            }
        }

        internal override void Op(decimal[] col1, long[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (long)col1[i] * col2[i];
            }
        }

        internal override void Op(decimal[] col1, long[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The decimal result has lost col1's fraction, e.g. 1.5m * 4 stores 4m.
                res[i] = (decimal)((long)col1[i] * col2[i]);
            }
        }

        internal override void Op(decimal[] col1, int[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The decimal is converted to int, throwing OverflowException outside the int
                // range. The multiplication is int by int, and its result is widened to long only
                // when stored.
                res[i] = (int)col1[i] * col2[i];
            }
        }

        internal override void Op(decimal[] col1, int[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)col1[i] * col2[i];
            }
        }

        internal override void Op(decimal[] col1, int[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The int product keeps its low 16 bits, e.g. 200.7m * 200 gives 200 * 200 = 40000
                // and stores -25536.
                res[i] = (short)((int)col1[i] * col2[i]);
            }
        }

        internal override void Op(decimal[] col1, int[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)((int)col1[i] * col2[i]);
            }
        }

        internal override void Op(decimal[] col1, int[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)((int)col1[i] * col2[i]);
            }
        }

        internal override void Op(decimal[] col1, int[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)col1[i] * col2[i];
            }
        }

        internal override void Op(decimal[] col1, int[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)col1[i] * col2[i];
            }
        }

        internal override void Op(decimal[] col1, int[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)((int)col1[i] * col2[i]);
            }
        }

        internal override void Op(decimal[] col1, short[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The decimal is converted to short and throws OverflowException outside -32768 to
                // 32767. The two shorts multiply in int, which cannot overflow for short operands.
                res[i] = (short)col1[i] * col2[i];
            }
        }

        internal override void Op(decimal[] col1, short[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)col1[i] * col2[i];
            }
        }

        internal override void Op(decimal[] col1, short[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The int product is narrowed back to short, keeping its low 16 bits.
                res[i] = (short)((short)col1[i] * col2[i]);
            }
        }

        internal override void Op(decimal[] col1, short[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)((short)col1[i] * col2[i]);
            }
        }

        internal override void Op(decimal[] col1, short[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)((short)col1[i] * col2[i]);
            }
        }

        internal override void Op(decimal[] col1, short[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)col1[i] * col2[i];
            }
        }

        internal override void Op(decimal[] col1, short[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)col1[i] * col2[i];
            }
        }

        internal override void Op(decimal[] col1, short[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)((short)col1[i] * col2[i]);
            }
        }

        internal override void Op(decimal[] col1, byte[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The decimal is converted to byte and throws OverflowException outside 0 to 255.
                // The byte times byte product is at most 65025 in int.
                res[i] = (byte)col1[i] * col2[i];
            }
        }

        internal override void Op(decimal[] col1, byte[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)col1[i] * col2[i];
            }
        }

        internal override void Op(decimal[] col1, byte[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)((byte)col1[i] * col2[i]);
            }
        }

        internal override void Op(decimal[] col1, byte[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // Both the conversion and the product keep byte range: 16m * 16 gives 256 in int,
                // then stores 0.
                res[i] = (byte)((byte)col1[i] * col2[i]);
            }
        }

        internal override void Op(decimal[] col1, byte[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)((byte)col1[i] * col2[i]);
            }
        }

        internal override void Op(decimal[] col1, byte[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)col1[i] * col2[i];
            }
        }

        internal override void Op(decimal[] col1, byte[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)col1[i] * col2[i];
            }
        }

        internal override void Op(decimal[] col1, byte[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)((byte)col1[i] * col2[i]);
            }
        }

        internal override void Op(decimal[] col1, char[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The decimal is converted to char and throws OverflowException outside 0 to
                // 65535. The two code units multiply in int.
                res[i] = (char)col1[i] * col2[i];
            }
        }

        internal override void Op(decimal[] col1, char[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)col1[i] * col2[i];
            }
        }

        internal override void Op(decimal[] col1, char[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)((char)col1[i] * col2[i]);
            }
        }

        internal override void Op(decimal[] col1, char[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)((char)col1[i] * col2[i]);
            }
        }

        internal override void Op(decimal[] col1, char[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The int product of two code units keeps its low 16 bits, so 256m * 256 stores 0.
                res[i] = (char)((char)col1[i] * col2[i]);
            }
        }

        internal override void Op(decimal[] col1, char[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)col1[i] * col2[i];
            }
        }

        internal override void Op(decimal[] col1, char[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)col1[i] * col2[i];
            }
        }

        internal override void Op(decimal[] col1, char[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)((char)col1[i] * col2[i]);
            }
        }

        internal override void Op(decimal[] col1, double[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The decimal converts to double, a conversion that never throws but may round.
                // The double product is truncated toward zero by the cast.
                res[i] = (long)((double)col1[i] * col2[i]);
            }
        }

        internal override void Op(decimal[] col1, double[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)((double)col1[i] * col2[i]);
            }
        }

        internal override void Op(decimal[] col1, double[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)((double)col1[i] * col2[i]);
            }
        }

        internal override void Op(decimal[] col1, double[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)((double)col1[i] * col2[i]);
            }
        }

        internal override void Op(decimal[] col1, double[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)((double)col1[i] * col2[i]);
            }
        }

        internal override void Op(decimal[] col1, double[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The decimal is rounded to double before multiplying, so the result follows
                // double rules, not exact decimal arithmetic.
                res[i] = (double)col1[i] * col2[i];
            }
        }

        internal override void Op(decimal[] col1, double[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)((double)col1[i] * col2[i]);
            }
        }

        internal override void Op(decimal[] col1, double[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The round trip through double can alter the decimal value. The conversion back
                // throws OverflowException for NaN or infinite products.
                res[i] = (decimal)((double)col1[i] * col2[i]);
            }
        }

        internal override void Op(decimal[] col1, float[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The decimal converts to float, a conversion that never throws but keeps only
                // float precision. The float product is truncated toward zero.
                res[i] = (long)((float)col1[i] * col2[i]);
            }
        }

        internal override void Op(decimal[] col1, float[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)((float)col1[i] * col2[i]);
            }
        }

        internal override void Op(decimal[] col1, float[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)((float)col1[i] * col2[i]);
            }
        }

        internal override void Op(decimal[] col1, float[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)((float)col1[i] * col2[i]);
            }
        }

        internal override void Op(decimal[] col1, float[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)((float)col1[i] * col2[i]);
            }
        }

        internal override void Op(decimal[] col1, float[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The product is a float, since both operands are float after the decimal is
                // converted. It is widened to double only when stored.
                res[i] = (float)col1[i] * col2[i];
            }
        }

        internal override void Op(decimal[] col1, float[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)((float)col1[i] * col2[i]);
            }
        }

        internal override void Op(decimal[] col1, float[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The conversion back to decimal throws OverflowException when the float product
                // is infinite or NaN.
                res[i] = (decimal)((float)col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Two decimals multiply in exact decimal arithmetic, which throws OverflowException when
        /// the product exceeds the decimal range. The long cast truncates toward zero, so 2.5m * 3m
        /// = 7.5m stores 7. It throws OverflowException when the product lies outside the long
        /// range.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (long)(col1[i] * col2[i]);
            }
        }

        internal override void Op(decimal[] col1, decimal[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // Decimal-to-int conversion truncates and throws OverflowException outside the int
                // range, unlike the int casts of integer products, which wrap.
                res[i] = (int)(col1[i] * col2[i]);
            }
        }

        internal override void Op(decimal[] col1, decimal[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] * col2[i]);
            }
        }

        internal override void Op(decimal[] col1, decimal[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The conversion throws OverflowException for any truncated product outside 0 to
                // 255, so 16m * 16m = 256m throws instead of storing 0.
                res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        internal override void Op(decimal[] col1, decimal[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The conversion throws OverflowException outside 0 to 65535; -1m * 1m throws
                // instead of storing 65535.
                res[i] = (char)(col1[i] * col2[i]);
            }
        }

        internal override void Op(decimal[] col1, decimal[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // Converting the exact decimal product to double never throws but may round to the
                // nearest double.
                res[i] = (double)(col1[i] * col2[i]);
            }
        }

        internal override void Op(decimal[] col1, decimal[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // Converting the decimal product to float never throws but rounds to float
                // precision.
                res[i] = (float)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The only override with no conversion: the decimal product is stored directly. A product
        /// with more digits than decimal can hold is rounded to fit. Its magnitude past the decimal
        /// range throws OverflowException. All three types match, so res may be the same array as
        /// col1 or col2.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }
    }
}
