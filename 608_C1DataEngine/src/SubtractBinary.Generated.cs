/*
 * Computes element-wise differences col1[i] - col2[i] between a left column of bytes and a right
 * column of byte, char, double or float values, and writes each difference into a result array
 * whose element type picks the overload. Each overload has two paths chosen by akj. The null-aware
 * path first reads AllowNull and NullValue from f[0] and f[1] and the result's null value from g,
 * then writes that result null value wherever either operand equals its column's marker. The other
 * path subtracts every row unconditionally. Both loops test akk before each row and stop as soon
 * as it is true, and the caller must pass arrays holding at least count elements.
 */
namespace C1.DataEngine
{
    internal partial class SubtractBinary : BinaryOperation
    {
        /// <summary>
        /// Byte minus byte is evaluated as int, so each difference lies in -255..255 and the int
        /// result stores it exactly; for example 10 - 250 gives -240.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, int[] res, int count)
        {
            // When akj is true the marker-checking loop runs; when it is false every row is
            // subtracted without looking at null markers.
            if (akj)
            {
                // Null flags and marker values are read once before the loop, so each row costs
                // only comparisons and a subtraction; a column that disallows nulls gets
                // default(byte) as a placeholder, and the short-circuit && keeps it from ever
                // being compared.
                bool nullAllowedL = ((OperandColumns)this).f[0].AllowNull;
                bool nullAllowedR = ((OperandColumns)this).f[1].AllowNull;
                byte nullValueL = nullAllowedL ? ((OperandColumns)this).f[0].NullValue.ByteValue : default(byte);
                byte nullValueR = nullAllowedR ? ((OperandColumns)this).f[1].NullValue.ByteValue : default(byte);
                int nullValueRes = ((OperandColumns)this).g.NullValue.b;
                // Rows 0 to count - 1 are processed, and a count of zero or less writes nothing;
                // akk is tested before each row, so once it turns true the remaining res entries
                // keep whatever they held.
                for (int i = 0; i < count && !akk; i++)
                {
                    // Either operand matching its marker makes the row null: with nullValueL = 0,
                    // col1[i] = 0 and col2[i] = 7, the row gets nullValueRes instead of -7,
                    // whatever the right value is.
                    res[i] = ((nullAllowedL && nullValueL == col1[i]) || (nullAllowedR && nullValueR == col2[i])) ? nullValueRes : (int)((col1[i] - col2[i]));
                }
            }
            else
            {
                // This loop skips the marker test, so a byte equal to a column's null marker is
                // subtracted like any other value.
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = (int)((col1[i] - col2[i]));
                }
            }
        }
        /// <summary>
        /// The int difference of two bytes stays within -255..255, well inside short's range, so
        /// the narrowing cast never changes the value; 0 - 255 stores -255.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, short[] res, int count)
        {
            if (akj)
            {
                bool nullAllowedL = ((OperandColumns)this).f[0].AllowNull;
                bool nullAllowedR = ((OperandColumns)this).f[1].AllowNull;
                byte nullValueL = nullAllowedL ? ((OperandColumns)this).f[0].NullValue.ByteValue : default(byte);
                byte nullValueR = nullAllowedR ? ((OperandColumns)this).f[1].NullValue.ByteValue : default(byte);
                // The result marker is read from g.NullValue as a short, so it can be stored in
                // res without a cast.
                short nullValueRes = ((OperandColumns)this).g.NullValue.c;
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = ((nullAllowedL && nullValueL == col1[i]) || (nullAllowedR && nullValueR == col2[i])) ? nullValueRes : (short)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = (short)((col1[i] - col2[i]));
                }
            }
        }
        /// <summary>
        /// sbyte holds only -128..127 while byte differences span -255..255; in an unchecked
        /// context the cast keeps the low eight bits, so 200 - 0 = 200 is stored as -56 and 0 - 200
        /// = -200 as 56.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, sbyte[] res, int count)
        {
            if (akj)
            {
                bool nullAllowedL = ((OperandColumns)this).f[0].AllowNull;
                bool nullAllowedR = ((OperandColumns)this).f[1].AllowNull;
                byte nullValueL = nullAllowedL ? ((OperandColumns)this).f[0].NullValue.ByteValue : default(byte);
                byte nullValueR = nullAllowedR ? ((OperandColumns)this).f[1].NullValue.ByteValue : default(byte);
                sbyte nullValueRes = ((OperandColumns)this).g.NullValue.d;
                // The marker test runs before the subtraction, so a null row never reaches the
                // narrowing cast.
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = ((nullAllowedL && nullValueL == col1[i]) || (nullAllowedR && nullValueR == col2[i])) ? nullValueRes : (sbyte)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = (sbyte)((col1[i] - col2[i]));
                }
            }
        }
        /// <summary>
        /// Negative differences do not fit byte; in an unchecked context 3 - 5 = -2 is stored as
        /// 254, while 5 - 3 stores 2 unchanged.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, byte[] res, int count)
        {
            if (akj)
            {
                bool nullAllowedL = ((OperandColumns)this).f[0].AllowNull;
                bool nullAllowedR = ((OperandColumns)this).f[1].AllowNull;
                byte nullValueL = nullAllowedL ? ((OperandColumns)this).f[0].NullValue.ByteValue : default(byte);
                byte nullValueR = nullAllowedR ? ((OperandColumns)this).f[1].NullValue.ByteValue : default(byte);
                // The result marker uses the same ByteValue accessor as the left operand's marker.
                byte nullValueRes = ((OperandColumns)this).g.NullValue.ByteValue;
                // The loop bound and the stop flag are checked together in the condition, so akk
                // turning true ends the batch before row i is written.
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = ((nullAllowedL && nullValueL == col1[i]) || (nullAllowedR && nullValueR == col2[i])) ? nullValueRes : (byte)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = (byte)((col1[i] - col2[i]));
                }
            }
        }
        /// <summary>
        /// char is an unsigned 16-bit type, so a non-negative difference becomes that code unit
        /// (200 - 135 = 65 gives 'A'); in an unchecked context a negative one wraps, so 0 - 1 gives
        /// U+FFFF.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, char[] res, int count)
        {
            if (akj)
            {
                bool nullAllowedL = ((OperandColumns)this).f[0].AllowNull;
                bool nullAllowedR = ((OperandColumns)this).f[1].AllowNull;
                byte nullValueL = nullAllowedL ? ((OperandColumns)this).f[0].NullValue.ByteValue : default(byte);
                byte nullValueR = nullAllowedR ? ((OperandColumns)this).f[1].NullValue.ByteValue : default(byte);
                // The result marker is read as a char, so it is written into res unchanged.
                char nullValueRes = ((OperandColumns)this).g.NullValue.CharValue;
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = ((nullAllowedL && nullValueL == col1[i]) || (nullAllowedR && nullValueR == col2[i])) ? nullValueRes : (char)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = (char)((col1[i] - col2[i]));
                }
            }
        }
        /// <summary>
        /// Every int in -255..255 is exactly representable as a double, so this overload is
        /// lossless; 1 - 2 stores -1.0.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, double[] res, int count)
        {
            if (akj)
            {
                bool nullAllowedL = ((OperandColumns)this).f[0].AllowNull;
                bool nullAllowedR = ((OperandColumns)this).f[1].AllowNull;
                byte nullValueL = nullAllowedL ? ((OperandColumns)this).f[0].NullValue.ByteValue : default(byte);
                byte nullValueR = nullAllowedR ? ((OperandColumns)this).f[1].NullValue.ByteValue : default(byte);
                // The double result marker is only copied into res, never compared, so no
                // floating-point equality test is made against it.
                double nullValueRes = ((OperandColumns)this).g.NullValue.DoubleValue;
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = ((nullAllowedL && nullValueL == col1[i]) || (nullAllowedR && nullValueR == col2[i])) ? nullValueRes : (double)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = (double)((col1[i] - col2[i]));
                }
            }
        }
        /// <summary>
        /// float represents every integer in -255..255 exactly, so the conversion from the int
        /// difference loses nothing; 4 - 9 stores -5.0f.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, float[] res, int count)
        {
            if (akj)
            {
                bool nullAllowedL = ((OperandColumns)this).f[0].AllowNull;
                bool nullAllowedR = ((OperandColumns)this).f[1].AllowNull;
                byte nullValueL = nullAllowedL ? ((OperandColumns)this).f[0].NullValue.ByteValue : default(byte);
                byte nullValueR = nullAllowedR ? ((OperandColumns)this).f[1].NullValue.ByteValue : default(byte);
                // The marker is read as a single-precision value to match res.
                float nullValueRes = ((OperandColumns)this).g.NullValue.SingleValue;
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = ((nullAllowedL && nullValueL == col1[i]) || (nullAllowedR && nullValueR == col2[i])) ? nullValueRes : (float)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = (float)((col1[i] - col2[i]));
                }
            }
        }
        /// <summary>
        /// The int difference converts to decimal exactly; 7 - 9 stores -2m.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, decimal[] res, int count)
        {
            if (akj)
            {
                bool nullAllowedL = ((OperandColumns)this).f[0].AllowNull;
                bool nullAllowedR = ((OperandColumns)this).f[1].AllowNull;
                byte nullValueL = nullAllowedL ? ((OperandColumns)this).f[0].NullValue.ByteValue : default(byte);
                byte nullValueR = nullAllowedR ? ((OperandColumns)this).f[1].NullValue.ByteValue : default(byte);
                decimal nullValueRes = ((OperandColumns)this).g.NullValue.i;
                for (int i = 0; i < count && !akk; i++)
                {
                    // A null row is assigned nullValueRes directly, without going through the
                    // int-to-decimal conversion.
                    res[i] = ((nullAllowedL && nullValueL == col1[i]) || (nullAllowedR && nullValueR == col2[i])) ? nullValueRes : (decimal)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = (decimal)((col1[i] - col2[i]));
                }
            }
        }
        /// <summary>
        /// byte and char both promote to int, so differences run from -65535 to 255 and widen to
        /// long without change; 5 - 'A' (65) stores -60.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, long[] res, int count)
        {
            if (akj)
            {
                bool nullAllowedL = ((OperandColumns)this).f[0].AllowNull;
                bool nullAllowedR = ((OperandColumns)this).f[1].AllowNull;
                byte nullValueL = nullAllowedL ? ((OperandColumns)this).f[0].NullValue.ByteValue : default(byte);
                // The right marker is read as a char and compared with col2[i] as a char, so only
                // an exact code-unit match counts as null.
                char nullValueR = nullAllowedR ? ((OperandColumns)this).f[1].NullValue.CharValue : default(char);
                long nullValueRes = ((OperandColumns)this).g.NullValue.a;
                for (int i = 0; i < count && !akk; i++)
                {
                    // The row is null if either side matches its marker; otherwise the int
                    // difference is widened to long.
                    res[i] = ((nullAllowedL && nullValueL == col1[i]) || (nullAllowedR && nullValueR == col2[i])) ? nullValueRes : (long)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = (long)((col1[i] - col2[i]));
                }
            }
        }
        /// <summary>
        /// The int difference of a byte and a char already lies in -65535..255, so this overload
        /// stores it unchanged.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, int[] res, int count)
        {
            if (akj)
            {
                bool nullAllowedL = ((OperandColumns)this).f[0].AllowNull;
                bool nullAllowedR = ((OperandColumns)this).f[1].AllowNull;
                byte nullValueL = nullAllowedL ? ((OperandColumns)this).f[0].NullValue.ByteValue : default(byte);
                char nullValueR = nullAllowedR ? ((OperandColumns)this).f[1].NullValue.CharValue : default(char);
                int nullValueRes = ((OperandColumns)this).g.NullValue.b;
                for (int i = 0; i < count && !akk; i++)
                {
                    // For example, col1[i] = 10 and col2[i] = 'a' (97) give -87 unless either
                    // value equals its column's marker.
                    res[i] = ((nullAllowedL && nullValueL == col1[i]) || (nullAllowedR && nullValueR == col2[i])) ? nullValueRes : (int)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = (int)((col1[i] - col2[i]));
                }
            }
        }
        /// <summary>
        /// short covers only -32768..32767, which is narrower than -65535..255; in an unchecked
        /// context the low 16 bits are kept, so 0 - 40000 = -40000 is stored as 25536.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, short[] res, int count)
        {
            if (akj)
            {
                bool nullAllowedL = ((OperandColumns)this).f[0].AllowNull;
                bool nullAllowedR = ((OperandColumns)this).f[1].AllowNull;
                byte nullValueL = nullAllowedL ? ((OperandColumns)this).f[0].NullValue.ByteValue : default(byte);
                char nullValueR = nullAllowedR ? ((OperandColumns)this).f[1].NullValue.CharValue : default(char);
                short nullValueRes = ((OperandColumns)this).g.NullValue.c;
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = ((nullAllowedL && nullValueL == col1[i]) || (nullAllowedR && nullValueR == col2[i])) ? nullValueRes : (short)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                {
                    // Values inside short's range, such as 200 - 'A' = 135, are stored as they
                    // are.
                    res[i] = (short)((col1[i] - col2[i]));
                }
            }
        }
        /// <summary>
        /// In an unchecked context the cast keeps the low eight bits, so 0 - 300 = -300 leaves the
        /// pattern 212 and is stored as -44, while 100 - 'A' = 35 stays 35.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, sbyte[] res, int count)
        {
            if (akj)
            {
                bool nullAllowedL = ((OperandColumns)this).f[0].AllowNull;
                bool nullAllowedR = ((OperandColumns)this).f[1].AllowNull;
                byte nullValueL = nullAllowedL ? ((OperandColumns)this).f[0].NullValue.ByteValue : default(byte);
                char nullValueR = nullAllowedR ? ((OperandColumns)this).f[1].NullValue.CharValue : default(char);
                sbyte nullValueRes = ((OperandColumns)this).g.NullValue.d;
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = ((nullAllowedL && nullValueL == col1[i]) || (nullAllowedR && nullValueR == col2[i])) ? nullValueRes : (sbyte)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = (sbyte)((col1[i] - col2[i]));
                }
            }
        }
        /// <summary>
        /// Only differences from 0 to 255, such as 100 - 'A' = 35, survive the byte cast intact; in
        /// an unchecked context the rest wrap modulo 256, so 0 - 1 stores 255.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, byte[] res, int count)
        {
            if (akj)
            {
                bool nullAllowedL = ((OperandColumns)this).f[0].AllowNull;
                bool nullAllowedR = ((OperandColumns)this).f[1].AllowNull;
                byte nullValueL = nullAllowedL ? ((OperandColumns)this).f[0].NullValue.ByteValue : default(byte);
                char nullValueR = nullAllowedR ? ((OperandColumns)this).f[1].NullValue.CharValue : default(char);
                byte nullValueRes = ((OperandColumns)this).g.NullValue.ByteValue;
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = ((nullAllowedL && nullValueL == col1[i]) || (nullAllowedR && nullValueR == col2[i])) ? nullValueRes : (byte)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = (byte)((col1[i] - col2[i]));
                }
            }
        }
        /// <summary>
        /// The difference is produced as an int and cast back to char: 200 - 'A' = 135 stores
        /// U+0087, and in an unchecked context 0 - 'B' (66) = -66 wraps to U+FFBE.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, char[] res, int count)
        {
            if (akj)
            {
                bool nullAllowedL = ((OperandColumns)this).f[0].AllowNull;
                bool nullAllowedR = ((OperandColumns)this).f[1].AllowNull;
                byte nullValueL = nullAllowedL ? ((OperandColumns)this).f[0].NullValue.ByteValue : default(byte);
                char nullValueR = nullAllowedR ? ((OperandColumns)this).f[1].NullValue.CharValue : default(char);
                char nullValueRes = ((OperandColumns)this).g.NullValue.CharValue;
                for (int i = 0; i < count && !akk; i++)
                {
                    // Both markers are compared in their own operand types before the cast, so a
                    // null row never goes through the wrap-around.
                    res[i] = ((nullAllowedL && nullValueL == col1[i]) || (nullAllowedR && nullValueR == col2[i])) ? nullValueRes : (char)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = (char)((col1[i] - col2[i]));
                }
            }
        }
        /// <summary>
        /// Integers down to -65535 are exactly representable as double, so this conversion is
        /// lossless; 0 - 'z' (122) stores -122.0.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, double[] res, int count)
        {
            if (akj)
            {
                bool nullAllowedL = ((OperandColumns)this).f[0].AllowNull;
                bool nullAllowedR = ((OperandColumns)this).f[1].AllowNull;
                byte nullValueL = nullAllowedL ? ((OperandColumns)this).f[0].NullValue.ByteValue : default(byte);
                char nullValueR = nullAllowedR ? ((OperandColumns)this).f[1].NullValue.CharValue : default(char);
                double nullValueRes = ((OperandColumns)this).g.NullValue.DoubleValue;
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = ((nullAllowedL && nullValueL == col1[i]) || (nullAllowedR && nullValueR == col2[i])) ? nullValueRes : (double)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = (double)((col1[i] - col2[i]));
                }
            }
        }
        /// <summary>
        /// float carries a 24-bit significand, which covers every integer in -65535..255, so the
        /// int difference converts exactly.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, float[] res, int count)
        {
            if (akj)
            {
                bool nullAllowedL = ((OperandColumns)this).f[0].AllowNull;
                bool nullAllowedR = ((OperandColumns)this).f[1].AllowNull;
                byte nullValueL = nullAllowedL ? ((OperandColumns)this).f[0].NullValue.ByteValue : default(byte);
                char nullValueR = nullAllowedR ? ((OperandColumns)this).f[1].NullValue.CharValue : default(char);
                float nullValueRes = ((OperandColumns)this).g.NullValue.SingleValue;
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = ((nullAllowedL && nullValueL == col1[i]) || (nullAllowedR && nullValueR == col2[i])) ? nullValueRes : (float)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = (float)((col1[i] - col2[i]));
                }
            }
        }
        /// <summary>
        /// The int difference converts to decimal without rounding; 1 - 'A' stores -64m.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, decimal[] res, int count)
        {
            if (akj)
            {
                bool nullAllowedL = ((OperandColumns)this).f[0].AllowNull;
                bool nullAllowedR = ((OperandColumns)this).f[1].AllowNull;
                byte nullValueL = nullAllowedL ? ((OperandColumns)this).f[0].NullValue.ByteValue : default(byte);
                char nullValueR = nullAllowedR ? ((OperandColumns)this).f[1].NullValue.CharValue : default(char);
                decimal nullValueRes = ((OperandColumns)this).g.NullValue.i;
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = ((nullAllowedL && nullValueL == col1[i]) || (nullAllowedR && nullValueR == col2[i])) ? nullValueRes : (decimal)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = (decimal)((col1[i] - col2[i]));
                }
            }
        }
        /// <summary>
        /// Here the byte is converted to double before subtracting, so the difference is floating
        /// point and can carry a fraction; the (long) cast truncates toward zero, so 10 - 2.7 = 7.3
        /// stores 7 and 2 - 2.7 = -0.7 stores 0.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, long[] res, int count)
        {
            if (akj)
            {
                bool nullAllowedL = ((OperandColumns)this).f[0].AllowNull;
                bool nullAllowedR = ((OperandColumns)this).f[1].AllowNull;
                byte nullValueL = nullAllowedL ? ((OperandColumns)this).f[0].NullValue.ByteValue : default(byte);
                // The right marker is compared with == on doubles, so a row counts as null only
                // when col2[i] equals it exactly.
                double nullValueR = nullAllowedR ? ((OperandColumns)this).f[1].NullValue.DoubleValue : default(double);
                long nullValueRes = ((OperandColumns)this).g.NullValue.a;
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = ((nullAllowedL && nullValueL == col1[i]) || (nullAllowedR && nullValueR == col2[i])) ? nullValueRes : (long)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                {
                    // Under C# conversion rules, in an unchecked context a NaN or out-of-range
                    // double gives an unspecified integer value rather than an exception.
                    res[i] = (long)((col1[i] - col2[i]));
                }
            }
        }
        /// <summary>
        /// Truncation toward zero applies again: 5 - 0.5 = 4.5 stores 4, and 5 - 5.5 = -0.5 stores
        /// 0.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, int[] res, int count)
        {
            if (akj)
            {
                bool nullAllowedL = ((OperandColumns)this).f[0].AllowNull;
                bool nullAllowedR = ((OperandColumns)this).f[1].AllowNull;
                byte nullValueL = nullAllowedL ? ((OperandColumns)this).f[0].NullValue.ByteValue : default(byte);
                double nullValueR = nullAllowedR ? ((OperandColumns)this).f[1].NullValue.DoubleValue : default(double);
                int nullValueRes = ((OperandColumns)this).g.NullValue.b;
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = ((nullAllowedL && nullValueL == col1[i]) || (nullAllowedR && nullValueR == col2[i])) ? nullValueRes : (int)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = (int)((col1[i] - col2[i]));
                }
            }
        }
        /// <summary>
        /// The double difference is truncated toward zero before it is stored as a short: 0 - 1.9
        /// stores -1, and 255 - 0.25 = 254.75 stores 254.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, short[] res, int count)
        {
            if (akj)
            {
                bool nullAllowedL = ((OperandColumns)this).f[0].AllowNull;
                bool nullAllowedR = ((OperandColumns)this).f[1].AllowNull;
                byte nullValueL = nullAllowedL ? ((OperandColumns)this).f[0].NullValue.ByteValue : default(byte);
                double nullValueR = nullAllowedR ? ((OperandColumns)this).f[1].NullValue.DoubleValue : default(double);
                short nullValueRes = ((OperandColumns)this).g.NullValue.c;
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = ((nullAllowedL && nullValueL == col1[i]) || (nullAllowedR && nullValueR == col2[i])) ? nullValueRes : (short)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = (short)((col1[i] - col2[i]));
                }
            }
        }
        /// <summary>
        /// 100 - (-27.5) = 127.5 truncates to 127, the largest sbyte; a truncated value outside
        /// -128..127 gives an unspecified result in an unchecked context.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, sbyte[] res, int count)
        {
            if (akj)
            {
                bool nullAllowedL = ((OperandColumns)this).f[0].AllowNull;
                bool nullAllowedR = ((OperandColumns)this).f[1].AllowNull;
                byte nullValueL = nullAllowedL ? ((OperandColumns)this).f[0].NullValue.ByteValue : default(byte);
                double nullValueR = nullAllowedR ? ((OperandColumns)this).f[1].NullValue.DoubleValue : default(double);
                sbyte nullValueRes = ((OperandColumns)this).g.NullValue.d;
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = ((nullAllowedL && nullValueL == col1[i]) || (nullAllowedR && nullValueR == col2[i])) ? nullValueRes : (sbyte)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = (sbyte)((col1[i] - col2[i]));
                }
            }
        }
        /// <summary>
        /// 10 - 2.5 = 7.5 stores 7; a difference between -1 and 0, such as 3 - 3.4, truncates to 0
        /// and still fits byte.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, byte[] res, int count)
        {
            if (akj)
            {
                bool nullAllowedL = ((OperandColumns)this).f[0].AllowNull;
                bool nullAllowedR = ((OperandColumns)this).f[1].AllowNull;
                byte nullValueL = nullAllowedL ? ((OperandColumns)this).f[0].NullValue.ByteValue : default(byte);
                double nullValueR = nullAllowedR ? ((OperandColumns)this).f[1].NullValue.DoubleValue : default(double);
                byte nullValueRes = ((OperandColumns)this).g.NullValue.ByteValue;
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = ((nullAllowedL && nullValueL == col1[i]) || (nullAllowedR && nullValueR == col2[i])) ? nullValueRes : (byte)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = (byte)((col1[i] - col2[i]));
                }
            }
        }
        /// <summary>
        /// The truncated difference becomes a code unit: 70 - 5.0 = 65.0 stores 'A', and 70 - 4.5 =
        /// 65.5 also stores 'A'.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, char[] res, int count)
        {
            if (akj)
            {
                bool nullAllowedL = ((OperandColumns)this).f[0].AllowNull;
                bool nullAllowedR = ((OperandColumns)this).f[1].AllowNull;
                byte nullValueL = nullAllowedL ? ((OperandColumns)this).f[0].NullValue.ByteValue : default(byte);
                double nullValueR = nullAllowedR ? ((OperandColumns)this).f[1].NullValue.DoubleValue : default(double);
                char nullValueRes = ((OperandColumns)this).g.NullValue.CharValue;
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = ((nullAllowedL && nullValueL == col1[i]) || (nullAllowedR && nullValueR == col2[i])) ? nullValueRes : (char)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = (char)((col1[i] - col2[i]));
                }
            }
        }
        /// <summary>
        /// No narrowing is involved, so res[i] is exactly the double difference computed from the
        /// widened byte; 3 - 0.5 stores 2.5.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, double[] res, int count)
        {
            if (akj)
            {
                bool nullAllowedL = ((OperandColumns)this).f[0].AllowNull;
                bool nullAllowedR = ((OperandColumns)this).f[1].AllowNull;
                byte nullValueL = nullAllowedL ? ((OperandColumns)this).f[0].NullValue.ByteValue : default(byte);
                double nullValueR = nullAllowedR ? ((OperandColumns)this).f[1].NullValue.DoubleValue : default(double);
                double nullValueRes = ((OperandColumns)this).g.NullValue.DoubleValue;
                for (int i = 0; i < count && !akk; i++)
                {
                    // A double column marker matches only on exact equality, so a col2 value that
                    // is close to but not equal to nullValueR is subtracted normally.
                    res[i] = ((nullAllowedL && nullValueL == col1[i]) || (nullAllowedR && nullValueR == col2[i])) ? nullValueRes : (double)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = (double)((col1[i] - col2[i]));
                }
            }
        }
        /// <summary>
        /// The double difference is rounded to the nearest float, so large or finely fractional
        /// values can lose precision; 3 - 0.5 = 2.5 is stored exactly because 2.5 is representable.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, float[] res, int count)
        {
            if (akj)
            {
                bool nullAllowedL = ((OperandColumns)this).f[0].AllowNull;
                bool nullAllowedR = ((OperandColumns)this).f[1].AllowNull;
                byte nullValueL = nullAllowedL ? ((OperandColumns)this).f[0].NullValue.ByteValue : default(byte);
                double nullValueR = nullAllowedR ? ((OperandColumns)this).f[1].NullValue.DoubleValue : default(double);
                float nullValueRes = ((OperandColumns)this).g.NullValue.SingleValue;
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = ((nullAllowedL && nullValueL == col1[i]) || (nullAllowedR && nullValueR == col2[i])) ? nullValueRes : (float)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = (float)((col1[i] - col2[i]));
                }
            }
        }
        /// <summary>
        /// Converting the double difference to decimal throws OverflowException when it is NaN,
        /// infinite or beyond decimal's range, which ends the call with earlier rows already
        /// written; 10 - 0.25 stores 9.75m.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, decimal[] res, int count)
        {
            if (akj)
            {
                bool nullAllowedL = ((OperandColumns)this).f[0].AllowNull;
                bool nullAllowedR = ((OperandColumns)this).f[1].AllowNull;
                byte nullValueL = nullAllowedL ? ((OperandColumns)this).f[0].NullValue.ByteValue : default(byte);
                double nullValueR = nullAllowedR ? ((OperandColumns)this).f[1].NullValue.DoubleValue : default(double);
                decimal nullValueRes = ((OperandColumns)this).g.NullValue.i;
                for (int i = 0; i < count && !akk; i++)
                {
                    // Null rows take nullValueRes directly, so the conversion and its possible
                    // exception happen only on non-null rows.
                    res[i] = ((nullAllowedL && nullValueL == col1[i]) || (nullAllowedR && nullValueR == col2[i])) ? nullValueRes : (decimal)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = (decimal)((col1[i] - col2[i]));
                }
            }
        }
        /// <summary>
        /// The byte is converted to float and the difference is computed as a float; the (long)
        /// cast truncates toward zero, so 3 - 0.5f = 2.5 stores 2.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, long[] res, int count)
        {
            if (akj)
            {
                bool nullAllowedL = ((OperandColumns)this).f[0].AllowNull;
                bool nullAllowedR = ((OperandColumns)this).f[1].AllowNull;
                byte nullValueL = nullAllowedL ? ((OperandColumns)this).f[0].NullValue.ByteValue : default(byte);
                // The right marker is read as a float and compared with == against col2[i], so it
                // matches only exact values.
                float nullValueR = nullAllowedR ? ((OperandColumns)this).f[1].NullValue.SingleValue : default(float);
                long nullValueRes = ((OperandColumns)this).g.NullValue.a;
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = ((nullAllowedL && nullValueL == col1[i]) || (nullAllowedR && nullValueR == col2[i])) ? nullValueRes : (long)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = (long)((col1[i] - col2[i]));
                }
            }
        }
        /// <summary>
        /// 0 - 1.5f = -1.5 truncates to -1; as with the other floating-to-integer casts, an
        /// unchecked context gives an unspecified result for NaN or out-of-range values.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, int[] res, int count)
        {
            if (akj)
            {
                bool nullAllowedL = ((OperandColumns)this).f[0].AllowNull;
                bool nullAllowedR = ((OperandColumns)this).f[1].AllowNull;
                byte nullValueL = nullAllowedL ? ((OperandColumns)this).f[0].NullValue.ByteValue : default(byte);
                float nullValueR = nullAllowedR ? ((OperandColumns)this).f[1].NullValue.SingleValue : default(float);
                int nullValueRes = ((OperandColumns)this).g.NullValue.b;
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = ((nullAllowedL && nullValueL == col1[i]) || (nullAllowedR && nullValueR == col2[i])) ? nullValueRes : (int)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = (int)((col1[i] - col2[i]));
                }
            }
        }
        /// <summary>
        /// For a short result, 200 - 0.75f = 199.25 truncates to 199.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, short[] res, int count)
        {
            if (akj)
            {
                bool nullAllowedL = ((OperandColumns)this).f[0].AllowNull;
                bool nullAllowedR = ((OperandColumns)this).f[1].AllowNull;
                byte nullValueL = nullAllowedL ? ((OperandColumns)this).f[0].NullValue.ByteValue : default(byte);
                float nullValueR = nullAllowedR ? ((OperandColumns)this).f[1].NullValue.SingleValue : default(float);
                short nullValueRes = ((OperandColumns)this).g.NullValue.c;
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = ((nullAllowedL && nullValueL == col1[i]) || (nullAllowedR && nullValueR == col2[i])) ? nullValueRes : (short)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = (short)((col1[i] - col2[i]));
                }
            }
        }
        /// <summary>
        /// 130 - 2.5f = 127.5 truncates to 127, which fits; 200 - 0.5f = 199.5 truncates to 199,
        /// which lies beyond sbyte's range and so yields an unspecified value in an unchecked
        /// context.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, sbyte[] res, int count)
        {
            if (akj)
            {
                bool nullAllowedL = ((OperandColumns)this).f[0].AllowNull;
                bool nullAllowedR = ((OperandColumns)this).f[1].AllowNull;
                byte nullValueL = nullAllowedL ? ((OperandColumns)this).f[0].NullValue.ByteValue : default(byte);
                float nullValueR = nullAllowedR ? ((OperandColumns)this).f[1].NullValue.SingleValue : default(float);
                sbyte nullValueRes = ((OperandColumns)this).g.NullValue.d;
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = ((nullAllowedL && nullValueL == col1[i]) || (nullAllowedR && nullValueR == col2[i])) ? nullValueRes : (sbyte)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = (sbyte)((col1[i] - col2[i]));
                }
            }
        }
        /// <summary>
        /// For a byte result, 9 - 0.5f = 8.5 stores 8.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, byte[] res, int count)
        {
            if (akj)
            {
                bool nullAllowedL = ((OperandColumns)this).f[0].AllowNull;
                bool nullAllowedR = ((OperandColumns)this).f[1].AllowNull;
                byte nullValueL = nullAllowedL ? ((OperandColumns)this).f[0].NullValue.ByteValue : default(byte);
                float nullValueR = nullAllowedR ? ((OperandColumns)this).f[1].NullValue.SingleValue : default(float);
                byte nullValueRes = ((OperandColumns)this).g.NullValue.ByteValue;
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = ((nullAllowedL && nullValueL == col1[i]) || (nullAllowedR && nullValueR == col2[i])) ? nullValueRes : (byte)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = (byte)((col1[i] - col2[i]));
                }
            }
        }
        /// <summary>
        /// The truncated float difference becomes a code unit, so 100 - 2.0f = 98 stores 'b'.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, char[] res, int count)
        {
            if (akj)
            {
                bool nullAllowedL = ((OperandColumns)this).f[0].AllowNull;
                bool nullAllowedR = ((OperandColumns)this).f[1].AllowNull;
                byte nullValueL = nullAllowedL ? ((OperandColumns)this).f[0].NullValue.ByteValue : default(byte);
                float nullValueR = nullAllowedR ? ((OperandColumns)this).f[1].NullValue.SingleValue : default(float);
                char nullValueRes = ((OperandColumns)this).g.NullValue.CharValue;
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = ((nullAllowedL && nullValueL == col1[i]) || (nullAllowedR && nullValueR == col2[i])) ? nullValueRes : (char)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = (char)((col1[i] - col2[i]));
                }
            }
        }
        /// <summary>
        /// float widens to double exactly, so res[i] holds the float difference without further
        /// rounding; 1 - 0.5f stores 0.5.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, double[] res, int count)
        {
            if (akj)
            {
                bool nullAllowedL = ((OperandColumns)this).f[0].AllowNull;
                bool nullAllowedR = ((OperandColumns)this).f[1].AllowNull;
                byte nullValueL = nullAllowedL ? ((OperandColumns)this).f[0].NullValue.ByteValue : default(byte);
                float nullValueR = nullAllowedR ? ((OperandColumns)this).f[1].NullValue.SingleValue : default(float);
                double nullValueRes = ((OperandColumns)this).g.NullValue.DoubleValue;
                // Both loops share the akk check, so a stop request ends either path at the same
                // row boundary.
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = ((nullAllowedL && nullValueL == col1[i]) || (nullAllowedR && nullValueR == col2[i])) ? nullValueRes : (double)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !akk; i++)
                {
                    res[i] = (double)((col1[i] - col2[i]));
                }
            }
        }
    }
}
