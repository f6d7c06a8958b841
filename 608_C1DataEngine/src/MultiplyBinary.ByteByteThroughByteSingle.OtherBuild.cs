/*
 * Multiplies two columns element by element into a result array. The left column is always byte,
 * and the right column is byte, char, double or float. The element type of the result array
 * decides which overload runs. Every overload has the same shape: when the inherited isNullable
 * flag is set, it reads the null sentinels of the two operands in op and of the result in res1
 * once, then writes the result sentinel wherever either input equals its operand's sentinel.
 * Otherwise it multiplies without checks. All loops test the inherited mustCancel flag before each
 * element and stop early when it is set.
 */
namespace C1.DataEngine
{
    /// <summary>
    /// Uses state from BinaryOperation: op holds the two operand descriptors in left, right order,
    /// res1 describes the result, and isNullable selects the checked or the plain loop. Indexes 0
    /// to count - 1 are read and written with no length check, so all three arrays must hold at
    /// least count elements or the loop throws IndexOutOfRangeException.
    /// </summary>
    internal class MultiplyBinary : BinaryOperation
    {
        /// <summary>
        /// byte times byte promotes both operands to int, so the product lies between 0 and 255 *
        /// 255 = 65025 and always fits the int result without a cast.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, int[] res, int count)
        {
            // The nullable path is chosen once per call rather than per element, so the plain loop
            // pays no sentinel comparisons.
            if (isNullable)
            {
                bool allowNull1 = op[0].AllowNull;
                bool allowNull2 = op[1].AllowNull;
                // When an operand does not allow nulls, its sentinel is 0 only as a placeholder.
                // The && in the loop test short-circuits on the false flag, so a real 0 in that
                // column is still multiplied.
                byte leftNull = allowNull1 ? op[0].NullValue.ByteValue : (byte)0;
                byte rightNull = allowNull2 ? op[1].NullValue.ByteValue : (byte)0;
                // The result sentinel comes from the field of res1.NullValue that matches the int
                // result array, and it is read once before the loop.
                var resNull = res1.NullValue.intValue;
                // If mustCancel is set partway through, res keeps whatever it held before the call
                // from index i onward.
                for (int i = 0; i < count && !mustCancel; i++)
                {
                    // && binds tighter than ||, so a row becomes null when either operand is null.
                    // For example, with leftNull 0, col1 {0, 3} and col2 {5, 4}, res becomes
                    // {resNull, 12}.
                    if (allowNull1 && leftNull == col1[i] || allowNull2 && rightNull == col2[i]) res[i] = resNull;
                    else res[i] = col1[i] * col2[i];
                }
            }
            else
            {
                // Without nulls every product is computed directly. When count is 0 or less, the
                // body never runs and res is left untouched.
                for (int i = 0; i < count && !mustCancel; i++)
                    res[i] = col1[i] * col2[i];
            }
        }

        /// <summary>
        /// The int product of two bytes can reach 65025, above short.MaxValue. In an unchecked
        /// context the cast keeps only the low 16 bits, so 200 * 200 = 40000 is stored as 40000 -
        /// 65536 = -25536.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, short[] res, int count)
        {
            if (isNullable)
            {
                bool allowNull1 = op[0].AllowNull;
                bool allowNull2 = op[1].AllowNull;
                byte leftNull = allowNull1 ? op[0].NullValue.ByteValue : (byte)0;
                byte rightNull = allowNull2 ? op[1].NullValue.ByteValue : (byte)0;
                // shortValue supplies the sentinel written for null rows of this short result.
                var resNull = res1.NullValue.shortValue;
                for (int i = 0; i < count && !mustCancel; i++)
                {
                    if (allowNull1 && leftNull == col1[i] || allowNull2 && rightNull == col2[i]) res[i] = resNull;
                    else res[i] = (short)(col1[i] * col2[i]);
                }
            }
            else
            {
                // Same wrap as the nullable branch, for example 255 * 255 = 65025 is stored as
                // -511.
                for (int i = 0; i < count && !mustCancel; i++)
                    res[i] = (short)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Casting to sbyte keeps the low 8 bits as a signed value, so products above 127 wrap: 20
        /// * 10 = 200 becomes -56, and 16 * 16 = 256 becomes 0.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, sbyte[] res, int count)
        {
            if (isNullable)
            {
                bool allowNull1 = op[0].AllowNull;
                bool allowNull2 = op[1].AllowNull;
                byte leftNull = allowNull1 ? op[0].NullValue.ByteValue : (byte)0;
                byte rightNull = allowNull2 ? op[1].NullValue.ByteValue : (byte)0;
                // sbyteValue is the result sentinel here; the operand sentinels stay byte because
                // both inputs are byte columns.
                var resNull = res1.NullValue.sbyteValue;
                for (int i = 0; i < count && !mustCancel; i++)
                {
                    if (allowNull1 && leftNull == col1[i] || allowNull2 && rightNull == col2[i]) res[i] = resNull;
                    else res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !mustCancel; i++)
                    res[i] = (sbyte)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The cast to byte keeps the product modulo 256: 20 * 20 = 400 is stored as 144, while any
        /// product up to 255 is stored exactly.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, byte[] res, int count)
        {
            if (isNullable)
            {
                bool allowNull1 = op[0].AllowNull;
                bool allowNull2 = op[1].AllowNull;
                byte leftNull = allowNull1 ? op[0].NullValue.ByteValue : (byte)0;
                byte rightNull = allowNull2 ? op[1].NullValue.ByteValue : (byte)0;
                var resNull = res1.NullValue.ByteValue;
                for (int i = 0; i < count && !mustCancel; i++)
                {
                    if (allowNull1 && leftNull == col1[i] || allowNull2 && rightNull == col2[i]) res[i] = resNull;
                    else res[i] = (byte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !mustCancel; i++)
                    res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Every byte product, at most 65025, fits in char's range of 0 to 65535. The cast
        /// therefore stores the numeric product unchanged as a UTF-16 code unit, for example 200 *
        /// 3 = 600 becomes char 600.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, char[] res, int count)
        {
            if (isNullable)
            {
                bool allowNull1 = op[0].AllowNull;
                bool allowNull2 = op[1].AllowNull;
                byte leftNull = allowNull1 ? op[0].NullValue.ByteValue : (byte)0;
                byte rightNull = allowNull2 ? op[1].NullValue.ByteValue : (byte)0;
                var resNull = res1.NullValue.CharValue;
                for (int i = 0; i < count && !mustCancel; i++)
                {
                    if (allowNull1 && leftNull == col1[i] || allowNull2 && rightNull == col2[i]) res[i] = resNull;
                    else res[i] = (char)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !mustCancel; i++)
                    res[i] = (char)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The (double) cast applies to col1[i] before the multiply, so the arithmetic is done in
        /// double. Products never exceed 65025, so the result is exact.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, double[] res, int count)
        {
            if (isNullable)
            {
                bool allowNull1 = op[0].AllowNull;
                bool allowNull2 = op[1].AllowNull;
                byte leftNull = allowNull1 ? op[0].NullValue.ByteValue : (byte)0;
                byte rightNull = allowNull2 ? op[1].NullValue.ByteValue : (byte)0;
                var resNull = res1.NullValue.DoubleValue;
                for (int i = 0; i < count && !mustCancel; i++)
                {
                    if (allowNull1 && leftNull == col1[i] || allowNull2 && rightNull == col2[i]) res[i] = resNull;
                    else res[i] = (double)col1[i] * col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !mustCancel; i++)
                    res[i] = (double)col1[i] * col2[i];
            }
        }

        /// <summary>
        /// float holds every integer up to 2^24 = 16777216 exactly, so each byte product, at most
        /// 65025, is stored without rounding.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, float[] res, int count)
        {
            if (isNullable)
            {
                bool allowNull1 = op[0].AllowNull;
                bool allowNull2 = op[1].AllowNull;
                byte leftNull = allowNull1 ? op[0].NullValue.ByteValue : (byte)0;
                byte rightNull = allowNull2 ? op[1].NullValue.ByteValue : (byte)0;
                var resNull = res1.NullValue.SingleValue;
                for (int i = 0; i < count && !mustCancel; i++)
                {
                    if (allowNull1 && leftNull == col1[i] || allowNull2 && rightNull == col2[i]) res[i] = resNull;
                    else res[i] = (float)col1[i] * col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !mustCancel; i++)
                    res[i] = (float)col1[i] * col2[i];
            }
        }

        /// <summary>
        /// decimal multiplication of two byte values is exact, and the product cannot overflow
        /// decimal.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, decimal[] res, int count)
        {
            if (isNullable)
            {
                bool allowNull1 = op[0].AllowNull;
                bool allowNull2 = op[1].AllowNull;
                byte leftNull = allowNull1 ? op[0].NullValue.ByteValue : (byte)0;
                byte rightNull = allowNull2 ? op[1].NullValue.ByteValue : (byte)0;
                // decimalValue supplies the sentinel for rows where either byte operand equals its
                // null value.
                var resNull = res1.NullValue.decimalValue;
                for (int i = 0; i < count && !mustCancel; i++)
                {
                    if (allowNull1 && leftNull == col1[i] || allowNull2 && rightNull == col2[i]) res[i] = resNull;
                    else res[i] = (decimal)col1[i] * col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !mustCancel; i++)
                    res[i] = (decimal)col1[i] * col2[i];
            }
        }

        /// <summary>
        /// byte times char also promotes both operands to int. The largest product, 255 * 65535 =
        /// 16711425, fits int, and the implicit widening to long keeps it exactly.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, long[] res, int count)
        {
            if (isNullable)
            {
                bool allowNull1 = op[0].AllowNull;
                bool allowNull2 = op[1].AllowNull;
                byte leftNull = allowNull1 ? op[0].NullValue.ByteValue : (byte)0;
                // '\0' is only the placeholder for a right operand that disallows nulls. The flag
                // check in the loop keeps it from ever being compared.
                char rightNull = allowNull2 ? op[1].NullValue.CharValue : '\0';
                var resNull = res1.NullValue.longValue;
                for (int i = 0; i < count && !mustCancel; i++)
                {
                    // The byte sentinel is compared with the byte column and the char sentinel
                    // with the char column, each through an int promotion.
                    if (allowNull1 && leftNull == col1[i] || allowNull2 && rightNull == col2[i]) res[i] = resNull;
                    else res[i] = col1[i] * col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !mustCancel; i++)
                    res[i] = col1[i] * col2[i];
            }
        }

        /// <summary>
        /// The product is assigned without a cast, because it is at most 16711425 and cannot exceed
        /// int.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, int[] res, int count)
        {
            if (isNullable)
            {
                bool allowNull1 = op[0].AllowNull;
                bool allowNull2 = op[1].AllowNull;
                byte leftNull = allowNull1 ? op[0].NullValue.ByteValue : (byte)0;
                char rightNull = allowNull2 ? op[1].NullValue.CharValue : '\0';
                var resNull = res1.NullValue.intValue;
                for (int i = 0; i < count && !mustCancel; i++)
                {
                    if (allowNull1 && leftNull == col1[i] || allowNull2 && rightNull == col2[i]) res[i] = resNull;
                    else res[i] = col1[i] * col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !mustCancel; i++)
                    res[i] = col1[i] * col2[i];
            }
        }

        /// <summary>
        /// The short cast keeps only the low 16 bits of the int product: 2 * 20000 = 40000 is
        /// stored as -25536.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, short[] res, int count)
        {
            if (isNullable)
            {
                bool allowNull1 = op[0].AllowNull;
                bool allowNull2 = op[1].AllowNull;
                byte leftNull = allowNull1 ? op[0].NullValue.ByteValue : (byte)0;
                char rightNull = allowNull2 ? op[1].NullValue.CharValue : '\0';
                var resNull = res1.NullValue.shortValue;
                for (int i = 0; i < count && !mustCancel; i++)
                {
                    if (allowNull1 && leftNull == col1[i] || allowNull2 && rightNull == col2[i]) res[i] = resNull;
                    else res[i] = (short)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !mustCancel; i++)
                    res[i] = (short)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Only the low 8 bits survive as a signed value, for example 3 * 65 = 195 is stored as
        /// -61.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, sbyte[] res, int count)
        {
            if (isNullable)
            {
                bool allowNull1 = op[0].AllowNull;
                bool allowNull2 = op[1].AllowNull;
                byte leftNull = allowNull1 ? op[0].NullValue.ByteValue : (byte)0;
                char rightNull = allowNull2 ? op[1].NullValue.CharValue : '\0';
                var resNull = res1.NullValue.sbyteValue;
                for (int i = 0; i < count && !mustCancel; i++)
                {
                    if (allowNull1 && leftNull == col1[i] || allowNull2 && rightNull == col2[i]) res[i] = resNull;
                    else res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !mustCancel; i++)
                    res[i] = (sbyte)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The product is kept modulo 256: 3 * 65 = 195 is stored exactly, while 4 * 65 = 260 is
        /// stored as 4.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, byte[] res, int count)
        {
            if (isNullable)
            {
                bool allowNull1 = op[0].AllowNull;
                bool allowNull2 = op[1].AllowNull;
                byte leftNull = allowNull1 ? op[0].NullValue.ByteValue : (byte)0;
                char rightNull = allowNull2 ? op[1].NullValue.CharValue : '\0';
                var resNull = res1.NullValue.ByteValue;
                for (int i = 0; i < count && !mustCancel; i++)
                {
                    if (allowNull1 && leftNull == col1[i] || allowNull2 && rightNull == col2[i]) res[i] = resNull;
                    else res[i] = (byte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !mustCancel; i++)
                    res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Unlike the byte-by-byte char overload, this product can exceed 65535 and is truncated to
        /// 16 bits. For example, 2 * 40000 = 80000 is stored as char 14464, which is 80000 - 65536.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, char[] res, int count)
        {
            if (isNullable)
            {
                bool allowNull1 = op[0].AllowNull;
                bool allowNull2 = op[1].AllowNull;
                byte leftNull = allowNull1 ? op[0].NullValue.ByteValue : (byte)0;
                char rightNull = allowNull2 ? op[1].NullValue.CharValue : '\0';
                var resNull = res1.NullValue.CharValue;
                for (int i = 0; i < count && !mustCancel; i++)
                {
                    if (allowNull1 && leftNull == col1[i] || allowNull2 && rightNull == col2[i]) res[i] = resNull;
                    else res[i] = (char)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !mustCancel; i++)
                    res[i] = (char)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The byte is widened to double before the multiply, and products up to 16711425 are
        /// represented exactly.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, double[] res, int count)
        {
            if (isNullable)
            {
                bool allowNull1 = op[0].AllowNull;
                bool allowNull2 = op[1].AllowNull;
                byte leftNull = allowNull1 ? op[0].NullValue.ByteValue : (byte)0;
                char rightNull = allowNull2 ? op[1].NullValue.CharValue : '\0';
                var resNull = res1.NullValue.DoubleValue;
                for (int i = 0; i < count && !mustCancel; i++)
                {
                    if (allowNull1 && leftNull == col1[i] || allowNull2 && rightNull == col2[i]) res[i] = resNull;
                    else res[i] = (double)col1[i] * col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !mustCancel; i++)
                    res[i] = (double)col1[i] * col2[i];
            }
        }

        /// <summary>
        /// The largest byte-by-char product, 16711425, is just below 2^24 = 16777216, so every
        /// product is representable in float without rounding.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, float[] res, int count)
        {
            if (isNullable)
            {
                bool allowNull1 = op[0].AllowNull;
                bool allowNull2 = op[1].AllowNull;
                byte leftNull = allowNull1 ? op[0].NullValue.ByteValue : (byte)0;
                char rightNull = allowNull2 ? op[1].NullValue.CharValue : '\0';
                var resNull = res1.NullValue.SingleValue;
                for (int i = 0; i < count && !mustCancel; i++)
                {
                    if (allowNull1 && leftNull == col1[i] || allowNull2 && rightNull == col2[i]) res[i] = resNull;
                    else res[i] = (float)col1[i] * col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !mustCancel; i++)
                    res[i] = (float)col1[i] * col2[i];
            }
        }

        /// <summary>
        /// decimal multiplication of a byte and a char is exact for every input pair.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, decimal[] res, int count)
        {
            if (isNullable)
            {
                bool allowNull1 = op[0].AllowNull;
                bool allowNull2 = op[1].AllowNull;
                byte leftNull = allowNull1 ? op[0].NullValue.ByteValue : (byte)0;
                char rightNull = allowNull2 ? op[1].NullValue.CharValue : '\0';
                var resNull = res1.NullValue.decimalValue;
                for (int i = 0; i < count && !mustCancel; i++)
                {
                    if (allowNull1 && leftNull == col1[i] || allowNull2 && rightNull == col2[i]) res[i] = resNull;
                    else res[i] = (decimal)col1[i] * col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !mustCancel; i++)
                    res[i] = (decimal)col1[i] * col2[i];
            }
        }

        /// <summary>
        /// The byte is widened to double, and the cast to long then truncates the double product
        /// toward zero: 3 * 2.5 = 7.5 gives 7, and 3 * -2.5 = -7.5 gives -7. For NaN or products
        /// outside long's range, the language leaves the result of this unchecked conversion
        /// unspecified.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, long[] res, int count)
        {
            if (isNullable)
            {
                bool allowNull1 = op[0].AllowNull;
                bool allowNull2 = op[1].AllowNull;
                byte leftNull = allowNull1 ? op[0].NullValue.ByteValue : (byte)0;
                // The double sentinel is compared with ==, so a right value counts as null only
                // when it equals NullValue.DoubleValue exactly.
                double rightNull = allowNull2 ? op[1].NullValue.DoubleValue : 0.0;
                var resNull = res1.NullValue.longValue;
                for (int i = 0; i < count && !mustCancel; i++)
                {
                    if (allowNull1 && leftNull == col1[i] || allowNull2 && rightNull == col2[i]) res[i] = resNull;
                    else res[i] = (long)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !mustCancel; i++)
                    res[i] = (long)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Truncation toward zero again: 3 * 1.5 = 4.5 is stored as 4, and fractional parts are
        /// never rounded up.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, int[] res, int count)
        {
            if (isNullable)
            {
                bool allowNull1 = op[0].AllowNull;
                bool allowNull2 = op[1].AllowNull;
                byte leftNull = allowNull1 ? op[0].NullValue.ByteValue : (byte)0;
                double rightNull = allowNull2 ? op[1].NullValue.DoubleValue : 0.0;
                var resNull = res1.NullValue.intValue;
                for (int i = 0; i < count && !mustCancel; i++)
                {
                    if (allowNull1 && leftNull == col1[i] || allowNull2 && rightNull == col2[i]) res[i] = resNull;
                    else res[i] = (int)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !mustCancel; i++)
                    res[i] = (int)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The double is converted straight to short rather than through an int, so there is no
        /// 16-bit wrap as in the integer overloads. Only products inside short's range have a
        /// result defined by the language.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, short[] res, int count)
        {
            if (isNullable)
            {
                bool allowNull1 = op[0].AllowNull;
                bool allowNull2 = op[1].AllowNull;
                byte leftNull = allowNull1 ? op[0].NullValue.ByteValue : (byte)0;
                double rightNull = allowNull2 ? op[1].NullValue.DoubleValue : 0.0;
                var resNull = res1.NullValue.shortValue;
                for (int i = 0; i < count && !mustCancel; i++)
                {
                    if (allowNull1 && leftNull == col1[i] || allowNull2 && rightNull == col2[i]) res[i] = resNull;
                    else res[i] = (short)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !mustCancel; i++)
                    res[i] = (short)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Fractional parts are dropped before the value is stored: 5 * 0.5 = 2.5 gives 2, and 127
        /// * 1.0 gives 127.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, sbyte[] res, int count)
        {
            if (isNullable)
            {
                bool allowNull1 = op[0].AllowNull;
                bool allowNull2 = op[1].AllowNull;
                byte leftNull = allowNull1 ? op[0].NullValue.ByteValue : (byte)0;
                double rightNull = allowNull2 ? op[1].NullValue.DoubleValue : 0.0;
                var resNull = res1.NullValue.sbyteValue;
                for (int i = 0; i < count && !mustCancel; i++)
                {
                    if (allowNull1 && leftNull == col1[i] || allowNull2 && rightNull == col2[i]) res[i] = resNull;
                    else res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !mustCancel; i++)
                    res[i] = (sbyte)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The double product is truncated toward zero before conversion to byte: 2 * 0.75 = 1.5 is
        /// stored as 1.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, byte[] res, int count)
        {
            if (isNullable)
            {
                bool allowNull1 = op[0].AllowNull;
                bool allowNull2 = op[1].AllowNull;
                byte leftNull = allowNull1 ? op[0].NullValue.ByteValue : (byte)0;
                double rightNull = allowNull2 ? op[1].NullValue.DoubleValue : 0.0;
                var resNull = res1.NullValue.ByteValue;
                for (int i = 0; i < count && !mustCancel; i++)
                {
                    if (allowNull1 && leftNull == col1[i] || allowNull2 && rightNull == col2[i]) res[i] = resNull;
                    else res[i] = (byte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !mustCancel; i++)
                    res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The truncated double product becomes the numeric value of the char: 2 * 32.7 is about
        /// 65.4 and is stored as char 65.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, char[] res, int count)
        {
            if (isNullable)
            {
                bool allowNull1 = op[0].AllowNull;
                bool allowNull2 = op[1].AllowNull;
                byte leftNull = allowNull1 ? op[0].NullValue.ByteValue : (byte)0;
                double rightNull = allowNull2 ? op[1].NullValue.DoubleValue : 0.0;
                var resNull = res1.NullValue.CharValue;
                for (int i = 0; i < count && !mustCancel; i++)
                {
                    if (allowNull1 && leftNull == col1[i] || allowNull2 && rightNull == col2[i]) res[i] = resNull;
                    else res[i] = (char)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !mustCancel; i++)
                    res[i] = (char)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The product is already a double, so the (double) cast is an identity conversion and the
        /// value is stored as computed.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, double[] res, int count)
        {
            if (isNullable)
            {
                bool allowNull1 = op[0].AllowNull;
                bool allowNull2 = op[1].AllowNull;
                byte leftNull = allowNull1 ? op[0].NullValue.ByteValue : (byte)0;
                double rightNull = allowNull2 ? op[1].NullValue.DoubleValue : 0.0;
                var resNull = res1.NullValue.DoubleValue;
                for (int i = 0; i < count && !mustCancel; i++)
                {
                    if (allowNull1 && leftNull == col1[i] || allowNull2 && rightNull == col2[i]) res[i] = resNull;
                    else res[i] = (double)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !mustCancel; i++)
                    res[i] = (double)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The product is computed in double and then rounded to the nearest float. Precision can
        /// be lost, and a product above float's range becomes infinity.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, float[] res, int count)
        {
            if (isNullable)
            {
                bool allowNull1 = op[0].AllowNull;
                bool allowNull2 = op[1].AllowNull;
                byte leftNull = allowNull1 ? op[0].NullValue.ByteValue : (byte)0;
                double rightNull = allowNull2 ? op[1].NullValue.DoubleValue : 0.0;
                var resNull = res1.NullValue.SingleValue;
                for (int i = 0; i < count && !mustCancel; i++)
                {
                    if (allowNull1 && leftNull == col1[i] || allowNull2 && rightNull == col2[i]) res[i] = resNull;
                    else res[i] = (float)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !mustCancel; i++)
                    res[i] = (float)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Converting a double to decimal throws OverflowException when the product is NaN,
        /// infinite or beyond decimal's range. The exception leaves the loop with earlier rows
        /// already written.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, decimal[] res, int count)
        {
            if (isNullable)
            {
                bool allowNull1 = op[0].AllowNull;
                bool allowNull2 = op[1].AllowNull;
                byte leftNull = allowNull1 ? op[0].NullValue.ByteValue : (byte)0;
                double rightNull = allowNull2 ? op[1].NullValue.DoubleValue : 0.0;
                // decimalValue is the result sentinel; the right operand's sentinel is a double
                // and is matched against the double column.
                var resNull = res1.NullValue.decimalValue;
                for (int i = 0; i < count && !mustCancel; i++)
                {
                    if (allowNull1 && leftNull == col1[i] || allowNull2 && rightNull == col2[i]) res[i] = resNull;
                    else res[i] = (decimal)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !mustCancel; i++)
                    res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The byte is widened to float, so the product is computed and rounded in float precision
        /// before the cast to long truncates it toward zero.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, long[] res, int count)
        {
            if (isNullable)
            {
                bool allowNull1 = op[0].AllowNull;
                bool allowNull2 = op[1].AllowNull;
                byte leftNull = allowNull1 ? op[0].NullValue.ByteValue : (byte)0;
                // The int literal 0 converts implicitly to float. It serves only as a placeholder
                // when the right operand disallows nulls.
                float rightNull = allowNull2 ? op[1].NullValue.SingleValue : 0;
                var resNull = res1.NullValue.longValue;
                for (int i = 0; i < count && !mustCancel; i++)
                {
                    if (allowNull1 && leftNull == col1[i] || allowNull2 && rightNull == col2[i]) res[i] = resNull;
                    else res[i] = (long)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !mustCancel; i++)
                    res[i] = (long)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The float product is truncated toward zero: 3 * 1.5f = 4.5f is stored as 4.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, int[] res, int count)
        {
            if (isNullable)
            {
                bool allowNull1 = op[0].AllowNull;
                bool allowNull2 = op[1].AllowNull;
                byte leftNull = allowNull1 ? op[0].NullValue.ByteValue : (byte)0;
                float rightNull = allowNull2 ? op[1].NullValue.SingleValue : 0;
                var resNull = res1.NullValue.intValue;
                for (int i = 0; i < count && !mustCancel; i++)
                {
                    if (allowNull1 && leftNull == col1[i] || allowNull2 && rightNull == col2[i]) res[i] = resNull;
                    else res[i] = (int)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !mustCancel; i++)
                    res[i] = (int)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// As with the double overloads, the float goes straight to short, so products outside
        /// short's range have no result defined by the language.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, short[] res, int count)
        {
            if (isNullable)
            {
                bool allowNull1 = op[0].AllowNull;
                bool allowNull2 = op[1].AllowNull;
                byte leftNull = allowNull1 ? op[0].NullValue.ByteValue : (byte)0;
                float rightNull = allowNull2 ? op[1].NullValue.SingleValue : 0;
                var resNull = res1.NullValue.shortValue;
                for (int i = 0; i < count && !mustCancel; i++)
                {
                    if (allowNull1 && leftNull == col1[i] || allowNull2 && rightNull == col2[i]) res[i] = resNull;
                    else res[i] = (short)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !mustCancel; i++)
                    res[i] = (short)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Fractions are dropped before the narrow conversion: 7 * 0.5f = 3.5f is stored as 3.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, sbyte[] res, int count)
        {
            if (isNullable)
            {
                bool allowNull1 = op[0].AllowNull;
                bool allowNull2 = op[1].AllowNull;
                byte leftNull = allowNull1 ? op[0].NullValue.ByteValue : (byte)0;
                float rightNull = allowNull2 ? op[1].NullValue.SingleValue : 0;
                var resNull = res1.NullValue.sbyteValue;
                for (int i = 0; i < count && !mustCancel; i++)
                {
                    if (allowNull1 && leftNull == col1[i] || allowNull2 && rightNull == col2[i]) res[i] = resNull;
                    else res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !mustCancel; i++)
                    res[i] = (sbyte)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// 2 * 0.75f = 1.5f is truncated to 1 before it is stored as a byte.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, byte[] res, int count)
        {
            if (isNullable)
            {
                bool allowNull1 = op[0].AllowNull;
                bool allowNull2 = op[1].AllowNull;
                byte leftNull = allowNull1 ? op[0].NullValue.ByteValue : (byte)0;
                float rightNull = allowNull2 ? op[1].NullValue.SingleValue : 0;
                var resNull = res1.NullValue.ByteValue;
                for (int i = 0; i < count && !mustCancel; i++)
                {
                    if (allowNull1 && leftNull == col1[i] || allowNull2 && rightNull == col2[i]) res[i] = resNull;
                    else res[i] = (byte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !mustCancel; i++)
                    res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The truncated float product becomes the char's numeric value: 2 * 32.5f = 65f is stored
        /// as char 65.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, char[] res, int count)
        {
            if (isNullable)
            {
                bool allowNull1 = op[0].AllowNull;
                bool allowNull2 = op[1].AllowNull;
                byte leftNull = allowNull1 ? op[0].NullValue.ByteValue : (byte)0;
                float rightNull = allowNull2 ? op[1].NullValue.SingleValue : 0;
                var resNull = res1.NullValue.CharValue;
                for (int i = 0; i < count && !mustCancel; i++)
                {
                    if (allowNull1 && leftNull == col1[i] || allowNull2 && rightNull == col2[i]) res[i] = resNull;
                    else res[i] = (char)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !mustCancel; i++)
                    res[i] = (char)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// No cast is written because the float product widens to double implicitly and exactly.
        /// The rounding has already happened in float, though: 3 * 0.1f yields the float nearest
        /// 0.3, not the double nearest 0.3.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, double[] res, int count)
        {
            if (isNullable)
            {
                bool allowNull1 = op[0].AllowNull;
                bool allowNull2 = op[1].AllowNull;
                byte leftNull = allowNull1 ? op[0].NullValue.ByteValue : (byte)0;
                float rightNull = allowNull2 ? op[1].NullValue.SingleValue : 0;
                // DoubleValue supplies the result sentinel, while the right operand's sentinel is
                // the float SingleValue read above.
                var resNull = res1.NullValue.DoubleValue;
                for (int i = 0; i < count && !mustCancel; i++)
                {
                    if (allowNull1 && leftNull == col1[i] || allowNull2 && rightNull == col2[i]) res[i] = resNull;
                    else res[i] = col1[i] * col2[i];
                }
            }
            else
            {
                // Same float-precision product as the nullable branch, widened to double on
                // assignment.
                for (int i = 0; i < count && !mustCancel; i++)
                    res[i] = col1[i] * col2[i];
            }
        }
    }
}
