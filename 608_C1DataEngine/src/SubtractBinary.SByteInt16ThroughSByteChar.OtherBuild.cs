/*
 * Subtracts one column array from another element by element and writes each difference into a
 * result array, with col1 always sbyte and col2 of type short, sbyte, byte or char. Every Apply
 * overload follows the same path. When akj is true, it reads the AllowNull flags and null values
 * of f[0] and f[1], and the null value of g, once before the loop. It then writes that null value
 * of g wherever either operand equals its column's null value. When akj is false, it subtracts
 * every row with no null checks. Both loops stop as soon as akk is true, and the overloads differ
 * only in element types, which decide how the int difference is narrowed or widened by the final
 * cast.
 */
namespace C1.DataEngine;

// sbyte
internal class SubtractBinary : BinaryArrayOperation
{
    /// <summary>
    /// Subtracts a short column from an sbyte column and narrows each int difference to sbyte.
    /// Under C#'s default unchecked arithmetic the cast keeps the low 8 bits, so 100 - (-100) = 200
    /// becomes -56. col1, col2 and res must each hold at least count elements, or indexing throws
    /// IndexOutOfRangeException; a count of zero or less writes nothing.
    /// </summary>
    internal override void Apply(sbyte[] col1, short[] col2, sbyte[] res, int count)
    {
        // akj selects the null-aware loop; when it is false, values equal to a column's null value
        // are subtracted like any other number.
        if (akj)
        {
            // The AllowNull flags of f[0] and f[1] are read once, before the loop, so every row is
            // judged by the same settings.
            bool an1 = f[0].AllowNull;
            bool an2 = f[1].AllowNull;
            // When a column does not allow nulls the placeholder falls back to 0, but that 0 is
            // never compared, because the an1 or an2 test in the row check short-circuits first; a
            // real 0 in the data stays an ordinary value.
            sbyte nullPlaceHolder = an1 ? f[0].NullValue.SByteValue : (sbyte)0;
            short nullPlaceHolder2 = an2 ? f[1].NullValue.Int16Value : (short)0;
            // The value written for a null row is taken from g.NullValue once, outside the loop,
            // as the same type as res.
            sbyte nullResult = g.NullValue.SByteValue;
            int i = 0;
            // akk is tested before every row, so if it turns true part way through, the loop ends
            // and res keeps whatever it already held from that index on.
            while (i < count && !akk)
            {
                // A row counts as null if either operand matches its column's placeholder. Both
                // sides of each comparison are widened to int, so an sbyte placeholder of -1
                // matches an element of -1 exactly.
                if ((an1 && nullPlaceHolder == col1[i]) || (an2 && nullPlaceHolder2 == col2[i]))
                {
                    // The null result replaces the difference; no subtraction is done for this
                    // row.
                    res[i] = nullResult;
                }
                else
                {
                    // col1[i] and col2[i] are both promoted to int before subtracting, so the
                    // difference itself cannot overflow; only the cast to sbyte can drop bits.
                    res[i] = (sbyte)(col1[i] - col2[i]);
                }
                // i advances only after the row is written, so each akk check guards the next row
                // still to be written.
                i++;
            }
        }
        else
        {
            // Without null handling every row below count is computed the same way, still stopping
            // early once akk is true.
            for (int i = 0; i < count && !akk; i++)
            {
                res[i] = (sbyte)(col1[i] - col2[i]);
            }
        }
    }
    /// <summary>
    /// Same flow as the sbyte-result overload, but the int difference is cast to byte, so negatives
    /// wrap upward: 5 - 10 = -5 becomes 251.
    /// </summary>
    internal override void Apply(sbyte[] col1, short[] col2, byte[] res, int count)
    {
        if (akj)
        {
            bool an1 = f[0].AllowNull;
            bool an2 = f[1].AllowNull;
            sbyte nullPlaceHolder = an1 ? f[0].NullValue.SByteValue : (sbyte)0;
            short nullPlaceHolder2 = an2 ? f[1].NullValue.Int16Value : (short)0;
            byte nullResult = g.NullValue.ByteValue;
            int i = 0;
            while (i < count && !akk)
            {
                if ((an1 && nullPlaceHolder == col1[i]) || (an2 && nullPlaceHolder2 == col2[i]))
                {
                    res[i] = nullResult;
                }
                else
                {
                    res[i] = (byte)(col1[i] - col2[i]);
                }
                i++;
            }
        }
        else
        {
            for (int i = 0; i < count && !akk; i++)
            {
                res[i] = (byte)(col1[i] - col2[i]);
            }
        }
    }
    /// <summary>
    /// Stores each difference as a UTF-16 code unit. A negative difference such as 5 - 10 = -5
    /// becomes the char 0xFFFB (65531) under unchecked conversion, while 65 - 0 gives 'A'.
    /// </summary>
    internal override void Apply(sbyte[] col1, short[] col2, char[] res, int count)
    {
        if (akj)
        {
            bool an1 = f[0].AllowNull;
            bool an2 = f[1].AllowNull;
            sbyte nullPlaceHolder = an1 ? f[0].NullValue.SByteValue : (sbyte)0;
            short nullPlaceHolder2 = an2 ? f[1].NullValue.Int16Value : (short)0;
            char nullResult = g.NullValue.CharValue;
            int i = 0;
            while (i < count && !akk)
            {
                if ((an1 && nullPlaceHolder == col1[i]) || (an2 && nullPlaceHolder2 == col2[i]))
                {
                    res[i] = nullResult;
                }
                else
                {
                    res[i] = (char)(col1[i] - col2[i]);
                }
                i++;
            }
        }
        else
        {
            for (int i = 0; i < count && !akk; i++)
            {
                res[i] = (char)(col1[i] - col2[i]);
            }
        }
    }

    /// <summary>
    /// The subtraction finishes in int before the conversion, so the result is exact: -128 - 32767
    /// gives -32895.0.
    /// </summary>
    internal override void Apply(sbyte[] col1, short[] col2, double[] res, int count)
    {
        if (akj)
        {
            bool an1 = f[0].AllowNull;
            bool an2 = f[1].AllowNull;
            sbyte nullPlaceHolder = an1 ? f[0].NullValue.SByteValue : (sbyte)0;
            short nullPlaceHolder2 = an2 ? f[1].NullValue.Int16Value : (short)0;
            double nullResult = g.NullValue.g;
            int i = 0;
            while (i < count && !akk)
            {
                if ((an1 && nullPlaceHolder == col1[i]) || (an2 && nullPlaceHolder2 == col2[i]))
                {
                    res[i] = nullResult;
                }
                else
                {
                    res[i] = (double)(col1[i] - col2[i]);
                }
                i++;
            }
        }
        else
        {
            for (int i = 0; i < count && !akk; i++)
            {
                res[i] = (double)(col1[i] - col2[i]);
            }
        }
    }
    /// <summary>
    /// Every possible difference here lies within ±32895, far below 2^24, so the conversion to
    /// float loses no precision.
    /// </summary>
    internal override void Apply(sbyte[] col1, short[] col2, float[] res, int count)
    {
        if (akj)
        {
            bool an1 = f[0].AllowNull;
            bool an2 = f[1].AllowNull;
            sbyte nullPlaceHolder = an1 ? f[0].NullValue.SByteValue : (sbyte)0;
            short nullPlaceHolder2 = an2 ? f[1].NullValue.Int16Value : (short)0;
            float nullResult = g.NullValue.h;
            int i = 0;
            while (i < count && !akk)
            {
                if ((an1 && nullPlaceHolder == col1[i]) || (an2 && nullPlaceHolder2 == col2[i]))
                {
                    res[i] = nullResult;
                }
                else
                {
                    res[i] = (float)(col1[i] - col2[i]);
                }
                i++;
            }
        }
        else
        {
            for (int i = 0; i < count && !akk; i++)
            {
                res[i] = (float)(col1[i] - col2[i]);
            }
        }
    }
    /// <summary>
    /// The int difference converts to decimal exactly, so 7 - 300 = -293 becomes -293m.
    /// </summary>
    internal override void Apply(sbyte[] col1, short[] col2, decimal[] res, int count)
    {
        if (akj)
        {
            bool an1 = f[0].AllowNull;
            bool an2 = f[1].AllowNull;
            sbyte nullPlaceHolder = an1 ? f[0].NullValue.SByteValue : (sbyte)0;
            short nullPlaceHolder2 = an2 ? f[1].NullValue.Int16Value : (short)0;
            decimal nullResult = g.NullValue.i;
            int i = 0;
            while (i < count && !akk)
            {
                if ((an1 && nullPlaceHolder == col1[i]) || (an2 && nullPlaceHolder2 == col2[i]))
                {
                    res[i] = nullResult;
                }
                else
                {
                    res[i] = (decimal)(col1[i] - col2[i]);
                }
                i++;
            }
        }
        else
        {
            for (int i = 0; i < count && !akk; i++)
            {
                res[i] = (decimal)(col1[i] - col2[i]);
            }
        }
    }
    /// <summary>
    /// Both operands are sbyte, so each difference lies between -255 (-128 - 127) and 255 (127 -
    /// (-128)); widening that int to long is lossless.
    /// </summary>
    internal override void Apply(sbyte[] col1, sbyte[] col2, long[] res, int count)
    {
        if (akj)
        {
            bool an1 = f[0].AllowNull;
            bool an2 = f[1].AllowNull;
            sbyte nullPlaceHolder = an1 ? f[0].NullValue.SByteValue : (sbyte)0;
            // The second placeholder is now read through SByteValue, like the first, since both
            // columns have the same element type.
            sbyte nullPlaceHolder2 = an2 ? f[1].NullValue.SByteValue : (sbyte)0;
            long nullResult = g.NullValue.a;
            int i = 0;
            while (i < count && !akk)
            {
                if ((an1 && nullPlaceHolder == col1[i]) || (an2 && nullPlaceHolder2 == col2[i]))
                {
                    res[i] = nullResult;
                }
                else
                {
                    res[i] = (long)(col1[i] - col2[i]);
                }
                i++;
            }
        }
        else
        {
            for (int i = 0; i < count && !akk; i++)
            {
                res[i] = (long)(col1[i] - col2[i]);
            }
        }
    }
    /// <summary>
    /// The expression is already an int, so the cast changes nothing, and results run from -255 to
    /// 255.
    /// </summary>
    internal override void Apply(sbyte[] col1, sbyte[] col2, int[] res, int count)
    {
        if (akj)
        {
            bool an1 = f[0].AllowNull;
            bool an2 = f[1].AllowNull;
            sbyte nullPlaceHolder = an1 ? f[0].NullValue.SByteValue : (sbyte)0;
            sbyte nullPlaceHolder2 = an2 ? f[1].NullValue.SByteValue : (sbyte)0;
            int nullResult = g.NullValue.b;
            int i = 0;
            while (i < count && !akk)
            {
                if ((an1 && nullPlaceHolder == col1[i]) || (an2 && nullPlaceHolder2 == col2[i]))
                {
                    res[i] = nullResult;
                }
                else
                {
                    res[i] = (int)(col1[i] - col2[i]);
                }
                i++;
            }
        }
        else
        {
            for (int i = 0; i < count && !akk; i++)
            {
                res[i] = (int)(col1[i] - col2[i]);
            }
        }
    }
    /// <summary>
    /// The range -255 to 255 fits in short, so narrowing here never wraps.
    /// </summary>
    internal override void Apply(sbyte[] col1, sbyte[] col2, short[] res, int count)
    {
        if (akj)
        {
            bool an1 = f[0].AllowNull;
            bool an2 = f[1].AllowNull;
            sbyte nullPlaceHolder = an1 ? f[0].NullValue.SByteValue : (sbyte)0;
            sbyte nullPlaceHolder2 = an2 ? f[1].NullValue.SByteValue : (sbyte)0;
            short nullResult = g.NullValue.Int16Value;
            int i = 0;
            while (i < count && !akk)
            {
                if ((an1 && nullPlaceHolder == col1[i]) || (an2 && nullPlaceHolder2 == col2[i]))
                {
                    res[i] = nullResult;
                }
                else
                {
                    res[i] = (short)(col1[i] - col2[i]);
                }
                i++;
            }
        }
        else
        {
            for (int i = 0; i < count && !akk; i++)
            {
                res[i] = (short)(col1[i] - col2[i]);
            }
        }
    }
    /// <summary>
    /// Both operands and the result are sbyte, yet the difference can leave the sbyte range. When
    /// unchecked, -128 - 1 = -129 wraps to 127 and 127 - (-1) = 128 wraps to -128.
    /// </summary>
    internal override void Apply(sbyte[] col1, sbyte[] col2, sbyte[] res, int count)
    {
        if (akj)
        {
            bool an1 = f[0].AllowNull;
            bool an2 = f[1].AllowNull;
            sbyte nullPlaceHolder = an1 ? f[0].NullValue.SByteValue : (sbyte)0;
            sbyte nullPlaceHolder2 = an2 ? f[1].NullValue.SByteValue : (sbyte)0;
            sbyte nullResult = g.NullValue.SByteValue;
            int i = 0;
            while (i < count && !akk)
            {
                // A column whose AllowNull is false never matches here, whatever its values,
                // because its an flag fails the test first.
                if ((an1 && nullPlaceHolder == col1[i]) || (an2 && nullPlaceHolder2 == col2[i]))
                {
                    res[i] = nullResult;
                }
                else
                {
                    res[i] = (sbyte)(col1[i] - col2[i]);
                }
                i++;
            }
        }
        else
        {
            for (int i = 0; i < count && !akk; i++)
            {
                res[i] = (sbyte)(col1[i] - col2[i]);
            }
        }
    }
    /// <summary>
    /// Any negative difference wraps by adding 256, so 3 - 5 = -2 becomes 254. The largest
    /// difference, 127 - (-128) = 255, fits exactly.
    /// </summary>
    internal override void Apply(sbyte[] col1, sbyte[] col2, byte[] res, int count)
    {
        if (akj)
        {
            bool an1 = f[0].AllowNull;
            bool an2 = f[1].AllowNull;
            sbyte nullPlaceHolder = an1 ? f[0].NullValue.SByteValue : (sbyte)0;
            sbyte nullPlaceHolder2 = an2 ? f[1].NullValue.SByteValue : (sbyte)0;
            byte nullResult = g.NullValue.ByteValue;
            int i = 0;
            while (i < count && !akk)
            {
                if ((an1 && nullPlaceHolder == col1[i]) || (an2 && nullPlaceHolder2 == col2[i]))
                {
                    res[i] = nullResult;
                }
                else
                {
                    res[i] = (byte)(col1[i] - col2[i]);
                }
                i++;
            }
        }
        else
        {
            for (int i = 0; i < count && !akk; i++)
            {
                res[i] = (byte)(col1[i] - col2[i]);
            }
        }
    }
    /// <summary>
    /// Differences run from -255 to 255; negatives land near the top of the char range, so -1
    /// becomes 0xFFFF.
    /// </summary>
    internal override void Apply(sbyte[] col1, sbyte[] col2, char[] res, int count)
    {
        if (akj)
        {
            bool an1 = f[0].AllowNull;
            bool an2 = f[1].AllowNull;
            sbyte nullPlaceHolder = an1 ? f[0].NullValue.SByteValue : (sbyte)0;
            sbyte nullPlaceHolder2 = an2 ? f[1].NullValue.SByteValue : (sbyte)0;
            char nullResult = g.NullValue.CharValue;
            int i = 0;
            while (i < count && !akk)
            {
                if ((an1 && nullPlaceHolder == col1[i]) || (an2 && nullPlaceHolder2 == col2[i]))
                {
                    res[i] = nullResult;
                }
                else
                {
                    res[i] = (char)(col1[i] - col2[i]);
                }
                i++;
            }
        }
        else
        {
            for (int i = 0; i < count && !akk; i++)
            {
                res[i] = (char)(col1[i] - col2[i]);
            }
        }
    }

    /// <summary>
    /// The int difference, at most 255 in magnitude, converts to double exactly.
    /// </summary>
    internal override void Apply(sbyte[] col1, sbyte[] col2, double[] res, int count)
    {
        if (akj)
        {
            bool an1 = f[0].AllowNull;
            bool an2 = f[1].AllowNull;
            sbyte nullPlaceHolder = an1 ? f[0].NullValue.SByteValue : (sbyte)0;
            sbyte nullPlaceHolder2 = an2 ? f[1].NullValue.SByteValue : (sbyte)0;
            double nullResult = g.NullValue.g;
            int i = 0;
            while (i < count && !akk)
            {
                if ((an1 && nullPlaceHolder == col1[i]) || (an2 && nullPlaceHolder2 == col2[i]))
                {
                    res[i] = nullResult;
                }
                else
                {
                    res[i] = (double)(col1[i] - col2[i]);
                }
                i++;
            }
        }
        else
        {
            for (int i = 0; i < count && !akk; i++)
            {
                res[i] = (double)(col1[i] - col2[i]);
            }
        }
    }
    /// <summary>
    /// Each ordinary row converts a small integer, at most 255 in magnitude, to float without
    /// rounding.
    /// </summary>
    internal override void Apply(sbyte[] col1, sbyte[] col2, float[] res, int count)
    {
        if (akj)
        {
            bool an1 = f[0].AllowNull;
            bool an2 = f[1].AllowNull;
            sbyte nullPlaceHolder = an1 ? f[0].NullValue.SByteValue : (sbyte)0;
            sbyte nullPlaceHolder2 = an2 ? f[1].NullValue.SByteValue : (sbyte)0;
            float nullResult = g.NullValue.h;
            int i = 0;
            while (i < count && !akk)
            {
                if ((an1 && nullPlaceHolder == col1[i]) || (an2 && nullPlaceHolder2 == col2[i]))
                {
                    res[i] = nullResult;
                }
                else
                {
                    res[i] = (float)(col1[i] - col2[i]);
                }
                i++;
            }
        }
        else
        {
            for (int i = 0; i < count && !akk; i++)
            {
                res[i] = (float)(col1[i] - col2[i]);
            }
        }
    }
    /// <summary>
    /// Ordinary rows receive -255m to 255m. A row whose operand matches a placeholder gets the
    /// decimal null result instead, even though its difference would be in range.
    /// </summary>
    internal override void Apply(sbyte[] col1, sbyte[] col2, decimal[] res, int count)
    {
        if (akj)
        {
            bool an1 = f[0].AllowNull;
            bool an2 = f[1].AllowNull;
            sbyte nullPlaceHolder = an1 ? f[0].NullValue.SByteValue : (sbyte)0;
            sbyte nullPlaceHolder2 = an2 ? f[1].NullValue.SByteValue : (sbyte)0;
            decimal nullResult = g.NullValue.i;
            int i = 0;
            while (i < count && !akk)
            {
                if ((an1 && nullPlaceHolder == col1[i]) || (an2 && nullPlaceHolder2 == col2[i]))
                {
                    res[i] = nullResult;
                }
                else
                {
                    res[i] = (decimal)(col1[i] - col2[i]);
                }
                i++;
            }
        }
        else
        {
            for (int i = 0; i < count && !akk; i++)
            {
                res[i] = (decimal)(col1[i] - col2[i]);
            }
        }
    }
    /// <summary>
    /// A byte second column shifts the range to -383 (-128 - 255) through 127 (127 - 0), which the
    /// long result holds unchanged.
    /// </summary>
    internal override void Apply(sbyte[] col1, byte[] col2, long[] res, int count)
    {
        if (akj)
        {
            bool an1 = f[0].AllowNull;
            bool an2 = f[1].AllowNull;
            sbyte nullPlaceHolder = an1 ? f[0].NullValue.SByteValue : (sbyte)0;
            // The second placeholder is read through ByteValue, with (byte)0 as the unused
            // fallback when f[1] disallows nulls.
            byte nullPlaceHolder2 = an2 ? f[1].NullValue.ByteValue : (byte)0;
            long nullResult = g.NullValue.a;
            int i = 0;
            while (i < count && !akk)
            {
                if ((an1 && nullPlaceHolder == col1[i]) || (an2 && nullPlaceHolder2 == col2[i]))
                {
                    res[i] = nullResult;
                }
                else
                {
                    res[i] = (long)(col1[i] - col2[i]);
                }
                i++;
            }
        }
        else
        {
            for (int i = 0; i < count && !akk; i++)
            {
                res[i] = (long)(col1[i] - col2[i]);
            }
        }
    }
    /// <summary>
    /// int already spans -383 to 127, so the cast has no effect.
    /// </summary>
    internal override void Apply(sbyte[] col1, byte[] col2, int[] res, int count)
    {
        if (akj)
        {
            bool an1 = f[0].AllowNull;
            bool an2 = f[1].AllowNull;
            sbyte nullPlaceHolder = an1 ? f[0].NullValue.SByteValue : (sbyte)0;
            byte nullPlaceHolder2 = an2 ? f[1].NullValue.ByteValue : (byte)0;
            int nullResult = g.NullValue.b;
            int i = 0;
            while (i < count && !akk)
            {
                if ((an1 && nullPlaceHolder == col1[i]) || (an2 && nullPlaceHolder2 == col2[i]))
                {
                    res[i] = nullResult;
                }
                else
                {
                    res[i] = (int)(col1[i] - col2[i]);
                }
                i++;
            }
        }
        else
        {
            for (int i = 0; i < count && !akk; i++)
            {
                res[i] = (int)(col1[i] - col2[i]);
            }
        }
    }
    /// <summary>
    /// -383 to 127 fits in short, so no row wraps.
    /// </summary>
    internal override void Apply(sbyte[] col1, byte[] col2, short[] res, int count)
    {
        if (akj)
        {
            bool an1 = f[0].AllowNull;
            bool an2 = f[1].AllowNull;
            sbyte nullPlaceHolder = an1 ? f[0].NullValue.SByteValue : (sbyte)0;
            byte nullPlaceHolder2 = an2 ? f[1].NullValue.ByteValue : (byte)0;
            short nullResult = g.NullValue.Int16Value;
            int i = 0;
            while (i < count && !akk)
            {
                if ((an1 && nullPlaceHolder == col1[i]) || (an2 && nullPlaceHolder2 == col2[i]))
                {
                    res[i] = nullResult;
                }
                else
                {
                    res[i] = (short)(col1[i] - col2[i]);
                }
                i++;
            }
        }
        else
        {
            for (int i = 0; i < count && !akk; i++)
            {
                res[i] = (short)(col1[i] - col2[i]);
            }
        }
    }
    /// <summary>
    /// Narrowing to sbyte wraps values outside -128..127. -128 - 255 = -383 keeps its low 8 bits
    /// and becomes -127, and 0 - 200 = -200 becomes 56.
    /// </summary>
    internal override void Apply(sbyte[] col1, byte[] col2, sbyte[] res, int count)
    {
        if (akj)
        {
            bool an1 = f[0].AllowNull;
            bool an2 = f[1].AllowNull;
            sbyte nullPlaceHolder = an1 ? f[0].NullValue.SByteValue : (sbyte)0;
            byte nullPlaceHolder2 = an2 ? f[1].NullValue.ByteValue : (byte)0;
            sbyte nullResult = g.NullValue.SByteValue;
            int i = 0;
            while (i < count && !akk)
            {
                if ((an1 && nullPlaceHolder == col1[i]) || (an2 && nullPlaceHolder2 == col2[i]))
                {
                    res[i] = nullResult;
                }
                else
                {
                    res[i] = (sbyte)(col1[i] - col2[i]);
                }
                i++;
            }
        }
        else
        {
            for (int i = 0; i < count && !akk; i++)
            {
                res[i] = (sbyte)(col1[i] - col2[i]);
            }
        }
    }
    /// <summary>
    /// Negative differences wrap by 256, so 0 - 200 = -200 becomes 56, while 100 - 50 stays 50.
    /// </summary>
    internal override void Apply(sbyte[] col1, byte[] col2, byte[] res, int count)
    {
        if (akj)
        {
            bool an1 = f[0].AllowNull;
            bool an2 = f[1].AllowNull;
            sbyte nullPlaceHolder = an1 ? f[0].NullValue.SByteValue : (sbyte)0;
            byte nullPlaceHolder2 = an2 ? f[1].NullValue.ByteValue : (byte)0;
            byte nullResult = g.NullValue.ByteValue;
            int i = 0;
            while (i < count && !akk)
            {
                if ((an1 && nullPlaceHolder == col1[i]) || (an2 && nullPlaceHolder2 == col2[i]))
                {
                    res[i] = nullResult;
                }
                else
                {
                    res[i] = (byte)(col1[i] - col2[i]);
                }
                i++;
            }
        }
        else
        {
            for (int i = 0; i < count && !akk; i++)
            {
                res[i] = (byte)(col1[i] - col2[i]);
            }
        }
    }
    /// <summary>
    /// 0 - 1 = -1 becomes the char 0xFFFF; non-negative differences up to 127 map to the code unit
    /// of the same number.
    /// </summary>
    internal override void Apply(sbyte[] col1, byte[] col2, char[] res, int count)
    {
        if (akj)
        {
            bool an1 = f[0].AllowNull;
            bool an2 = f[1].AllowNull;
            sbyte nullPlaceHolder = an1 ? f[0].NullValue.SByteValue : (sbyte)0;
            byte nullPlaceHolder2 = an2 ? f[1].NullValue.ByteValue : (byte)0;
            char nullResult = g.NullValue.CharValue;
            int i = 0;
            while (i < count && !akk)
            {
                if ((an1 && nullPlaceHolder == col1[i]) || (an2 && nullPlaceHolder2 == col2[i]))
                {
                    res[i] = nullResult;
                }
                else
                {
                    res[i] = (char)(col1[i] - col2[i]);
                }
                i++;
            }
        }
        else
        {
            for (int i = 0; i < count && !akk; i++)
            {
                res[i] = (char)(col1[i] - col2[i]);
            }
        }
    }

    /// <summary>
    /// The double conversion is exact across -383 to 127.
    /// </summary>
    internal override void Apply(sbyte[] col1, byte[] col2, double[] res, int count)
    {
        if (akj)
        {
            bool an1 = f[0].AllowNull;
            bool an2 = f[1].AllowNull;
            sbyte nullPlaceHolder = an1 ? f[0].NullValue.SByteValue : (sbyte)0;
            byte nullPlaceHolder2 = an2 ? f[1].NullValue.ByteValue : (byte)0;
            double nullResult = g.NullValue.g;
            int i = 0;
            while (i < count && !akk)
            {
                if ((an1 && nullPlaceHolder == col1[i]) || (an2 && nullPlaceHolder2 == col2[i]))
                {
                    res[i] = nullResult;
                }
                else
                {
                    res[i] = (double)(col1[i] - col2[i]);
                }
                i++;
            }
        }
        else
        {
            for (int i = 0; i < count && !akk; i++)
            {
                res[i] = (double)(col1[i] - col2[i]);
            }
        }
    }
    /// <summary>
    /// Every integer from -383 to 127 is representable in float, so each ordinary row stores its
    /// exact difference.
    /// </summary>
    internal override void Apply(sbyte[] col1, byte[] col2, float[] res, int count)
    {
        if (akj)
        {
            bool an1 = f[0].AllowNull;
            bool an2 = f[1].AllowNull;
            sbyte nullPlaceHolder = an1 ? f[0].NullValue.SByteValue : (sbyte)0;
            byte nullPlaceHolder2 = an2 ? f[1].NullValue.ByteValue : (byte)0;
            float nullResult = g.NullValue.h;
            int i = 0;
            while (i < count && !akk)
            {
                if ((an1 && nullPlaceHolder == col1[i]) || (an2 && nullPlaceHolder2 == col2[i]))
                {
                    res[i] = nullResult;
                }
                else
                {
                    res[i] = (float)(col1[i] - col2[i]);
                }
                i++;
            }
        }
        else
        {
            for (int i = 0; i < count && !akk; i++)
            {
                res[i] = (float)(col1[i] - col2[i]);
            }
        }
    }
    internal override void Apply(sbyte[] col1, byte[] col2, decimal[] res, int count)
    {
        if (akj)
        {
            bool an1 = f[0].AllowNull;
            bool an2 = f[1].AllowNull;
            sbyte nullPlaceHolder = an1 ? f[0].NullValue.SByteValue : (sbyte)0;
            byte nullPlaceHolder2 = an2 ? f[1].NullValue.ByteValue : (byte)0;
            decimal nullResult = g.NullValue.i;
            int i = 0;
            while (i < count && !akk)
            {
                if ((an1 && nullPlaceHolder == col1[i]) || (an2 && nullPlaceHolder2 == col2[i]))
                {
                    res[i] = nullResult;
                }
                else
                {
                    res[i] = (decimal)(col1[i] - col2[i]);
                }
                i++;
            }
        }
        else
        {
            for (int i = 0; i < count && !akk; i++)
            {
                res[i] = (decimal)(col1[i] - col2[i]);
            }
        }
    }
    /// <summary>
    /// The char column enters the arithmetic as its UTF-16 code unit number, so 10 - 'A' computes
    /// 10 - 65 = -55. Differences range from -65663 (-128 - 65535) to 127 and fit long exactly.
    /// </summary>
    internal override void Apply(sbyte[] col1, char[] col2, long[] res, int count)
    {
        if (akj)
        {
            bool an1 = f[0].AllowNull;
            bool an2 = f[1].AllowNull;
            sbyte nullPlaceHolder = an1 ? f[0].NullValue.SByteValue : (sbyte)0;
            // A char placeholder is compared with col2[i] as a code unit, so only the identical
            // character marks the row null; (char)0 is the unused fallback.
            char nullPlaceHolder2 = an2 ? f[1].NullValue.CharValue : (char)0;
            long nullResult = g.NullValue.a;
            int i = 0;
            while (i < count && !akk)
            {
                if ((an1 && nullPlaceHolder == col1[i]) || (an2 && nullPlaceHolder2 == col2[i]))
                {
                    res[i] = nullResult;
                }
                else
                {
                    res[i] = (long)(col1[i] - col2[i]);
                }
                i++;
            }
        }
        else
        {
            for (int i = 0; i < count && !akk; i++)
            {
                res[i] = (long)(col1[i] - col2[i]);
            }
        }
    }
    /// <summary>
    /// The int difference is stored as is; the cast is a no-op.
    /// </summary>
    internal override void Apply(sbyte[] col1, char[] col2, int[] res, int count)
    {
        if (akj)
        {
            bool an1 = f[0].AllowNull;
            bool an2 = f[1].AllowNull;
            sbyte nullPlaceHolder = an1 ? f[0].NullValue.SByteValue : (sbyte)0;
            char nullPlaceHolder2 = an2 ? f[1].NullValue.CharValue : (char)0;
            int nullResult = g.NullValue.b;
            int i = 0;
            while (i < count && !akk)
            {
                if ((an1 && nullPlaceHolder == col1[i]) || (an2 && nullPlaceHolder2 == col2[i]))
                {
                    res[i] = nullResult;
                }
                else
                {
                    res[i] = (int)(col1[i] - col2[i]);
                }
                i++;
            }
        }
        else
        {
            for (int i = 0; i < count && !akk; i++)
            {
                res[i] = (int)(col1[i] - col2[i]);
            }
        }
    }
    /// <summary>
    /// Differences outside the short range wrap when narrowed: 0 - 40000 = -40000 keeps its low 16
    /// bits and becomes 25536.
    /// </summary>
    internal override void Apply(sbyte[] col1, char[] col2, short[] res, int count)
    {
        if (akj)
        {
            bool an1 = f[0].AllowNull;
            bool an2 = f[1].AllowNull;
            sbyte nullPlaceHolder = an1 ? f[0].NullValue.SByteValue : (sbyte)0;
            char nullPlaceHolder2 = an2 ? f[1].NullValue.CharValue : (char)0;
            short nullResult = g.NullValue.Int16Value;
            int i = 0;
            while (i < count && !akk)
            {
                if ((an1 && nullPlaceHolder == col1[i]) || (an2 && nullPlaceHolder2 == col2[i]))
                {
                    res[i] = nullResult;
                }
                else
                {
                    res[i] = (short)(col1[i] - col2[i]);
                }
                i++;
            }
        }
        else
        {
            for (int i = 0; i < count && !akk; i++)
            {
                res[i] = (short)(col1[i] - col2[i]);
            }
        }
    }
    /// <summary>
    /// With char code units up to 65535, many differences leave the sbyte range. 0 - 200 = -200
    /// becomes 56, while 0 - 'A' = -65 stays -65.
    /// </summary>
    internal override void Apply(sbyte[] col1, char[] col2, sbyte[] res, int count)
    {
        if (akj)
        {
            bool an1 = f[0].AllowNull;
            bool an2 = f[1].AllowNull;
            sbyte nullPlaceHolder = an1 ? f[0].NullValue.SByteValue : (sbyte)0;
            char nullPlaceHolder2 = an2 ? f[1].NullValue.CharValue : (char)0;
            sbyte nullResult = g.NullValue.SByteValue;
            int i = 0;
            while (i < count && !akk)
            {
                if ((an1 && nullPlaceHolder == col1[i]) || (an2 && nullPlaceHolder2 == col2[i]))
                {
                    res[i] = nullResult;
                }
                else
                {
                    res[i] = (sbyte)(col1[i] - col2[i]);
                }
                i++;
            }
        }
        else
        {
            for (int i = 0; i < count && !akk; i++)
            {
                res[i] = (sbyte)(col1[i] - col2[i]);
            }
        }
    }
    /// <summary>
    /// 0 - 'A' = -65 wraps to 191, while 100 - 'A' = 35 is stored unchanged.
    /// </summary>
    internal override void Apply(sbyte[] col1, char[] col2, byte[] res, int count)
    {
        if (akj)
        {
            bool an1 = f[0].AllowNull;
            bool an2 = f[1].AllowNull;
            sbyte nullPlaceHolder = an1 ? f[0].NullValue.SByteValue : (sbyte)0;
            char nullPlaceHolder2 = an2 ? f[1].NullValue.CharValue : (char)0;
            byte nullResult = g.NullValue.ByteValue;
            int i = 0;
            while (i < count && !akk)
            {
                if ((an1 && nullPlaceHolder == col1[i]) || (an2 && nullPlaceHolder2 == col2[i]))
                {
                    res[i] = nullResult;
                }
                else
                {
                    res[i] = (byte)(col1[i] - col2[i]);
                }
                i++;
            }
        }
        else
        {
            for (int i = 0; i < count && !akk; i++)
            {
                res[i] = (byte)(col1[i] - col2[i]);
            }
        }
    }
    /// <summary>
    /// The result is again a code unit. 1 - 'A' = -64 wraps to 0xFFC0 (65472), and 97 - ' ' = 65
    /// yields 'A'.
    /// </summary>
    internal override void Apply(sbyte[] col1, char[] col2, char[] res, int count)
    {
        if (akj)
        {
            bool an1 = f[0].AllowNull;
            bool an2 = f[1].AllowNull;
            sbyte nullPlaceHolder = an1 ? f[0].NullValue.SByteValue : (sbyte)0;
            char nullPlaceHolder2 = an2 ? f[1].NullValue.CharValue : (char)0;
            // The null result is read as a char from g.NullValue, separately from the second
            // operand's placeholder taken from f[1].
            char nullResult = g.NullValue.CharValue;
            int i = 0;
            while (i < count && !akk)
            {
                if ((an1 && nullPlaceHolder == col1[i]) || (an2 && nullPlaceHolder2 == col2[i]))
                {
                    res[i] = nullResult;
                }
                else
                {
                    res[i] = (char)(col1[i] - col2[i]);
                }
                i++;
            }
        }
        else
        {
            for (int i = 0; i < count && !akk; i++)
            {
                res[i] = (char)(col1[i] - col2[i]);
            }
        }
    }

    /// <summary>
    /// The full range -65663 to 127 converts to double exactly.
    /// </summary>
    internal override void Apply(sbyte[] col1, char[] col2, double[] res, int count)
    {
        if (akj)
        {
            bool an1 = f[0].AllowNull;
            bool an2 = f[1].AllowNull;
            sbyte nullPlaceHolder = an1 ? f[0].NullValue.SByteValue : (sbyte)0;
            char nullPlaceHolder2 = an2 ? f[1].NullValue.CharValue : (char)0;
            double nullResult = g.NullValue.g;
            int i = 0;
            while (i < count && !akk)
            {
                if ((an1 && nullPlaceHolder == col1[i]) || (an2 && nullPlaceHolder2 == col2[i]))
                {
                    res[i] = nullResult;
                }
                else
                {
                    res[i] = (double)(col1[i] - col2[i]);
                }
                i++;
            }
        }
        else
        {
            for (int i = 0; i < count && !akk; i++)
            {
                res[i] = (double)(col1[i] - col2[i]);
            }
        }
    }
    /// <summary>
    /// Float's 24-bit significand covers every integer up to 16777216 in magnitude, so the range
    /// -65663 to 127 converts without rounding.
    /// </summary>
    internal override void Apply(sbyte[] col1, char[] col2, float[] res, int count)
    {
        if (akj)
        {
            bool an1 = f[0].AllowNull;
            bool an2 = f[1].AllowNull;
            sbyte nullPlaceHolder = an1 ? f[0].NullValue.SByteValue : (sbyte)0;
            char nullPlaceHolder2 = an2 ? f[1].NullValue.CharValue : (char)0;
            float nullResult = g.NullValue.h;
            int i = 0;
            while (i < count && !akk)
            {
                if ((an1 && nullPlaceHolder == col1[i]) || (an2 && nullPlaceHolder2 == col2[i]))
                {
                    res[i] = nullResult;
                }
                else
                {
                    res[i] = (float)(col1[i] - col2[i]);
                }
                i++;
            }
        }
        else
        {
            for (int i = 0; i < count && !akk; i++)
            {
                res[i] = (float)(col1[i] - col2[i]);
            }
        }
    }
}
