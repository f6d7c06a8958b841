/*
 * Element-wise subtraction kernels for SubtractBinary: each overload takes a left column (byte or
 * char), a right column of another numeric type and a result array, and writes the difference
 * converted to the result type into res. Every overload walks index 0 up to count - 1, so all
 * three arrays must be at least count long, and a count of zero or less writes nothing. When
 * CheckNulls is set, a row whose left or right value equals that column's null value gets the
 * result column's null value instead of a difference. Canceled is tested before each element, so a
 * cancelled run leaves the rest of res as it was. The overload used is the one whose array types
 * match the caller's.
 */
using System;

namespace C1.DataEngine
{
    /// <summary>
    /// Overrides typed Subtract hooks of BinaryOperation. Every override here reads only inherited
    /// state (CheckNulls, Columns[0], Columns[1], ResultColumn, Canceled) and writes only into res,
    /// so no override depends on another having run first.
    /// </summary>
    internal class SubtractBinary : BinaryOperation
    {
        /// <summary>
        /// byte minus float into float: the byte is promoted to float, so the subtraction is float
        /// arithmetic, e.g. 10 - 2.5f = 7.5f.
        /// </summary>
        internal override void Subtract(byte[] col1, float[] col2, float[] res, int count)
        {
            // The null-aware branch runs only when CheckNulls is set. The else branch does the
            // same arithmetic with no comparisons, so any null values stored in the inputs are
            // subtracted as ordinary numbers.
            if (CheckNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                // When a column does not allow null, its placeholder is never compared, because &&
                // stops at the false allowNull flag. A real 0 in that column is therefore never
                // taken for null.
                byte nullValue1 = allowNull1 ? Columns[0].NullValue.ByteValue : (byte)0;
                float nullValue2 = allowNull2 ? Columns[1].NullValue.SingleValue : 0.0f;
                // The result null value is read once before the loop and written to every row
                // where either operand is null.
                float resultNull = ResultColumn.NullValue.SingleValue;
                // If Canceled turns true, the loop stops before the next element, and res[i]
                // through res[count - 1] keep whatever they held before the call.
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    // Either operand alone is enough to make the row null. Widening both floats to
                    // double gives the same answer as comparing the floats directly, so a NaN null
                    // value never matches and never marks a row null.
                    if (allowNull1 && (int)nullValue1 == (int)col1[i] || allowNull2 && (double) nullValue2 == (double) col2[i])
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // The difference is already float, so the cast changes nothing; 255 - 0.5f
                        // gives 254.5f.
                        float num = (float) (col1[i] - col2[i]);
                        res[i] = num;
                    }
                }
            }
            else
            {
                // This path produces the same values as the null-aware branch when no row matches
                // a null value, but it never writes resultNull.
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    float num = (float) (col1[i] - col2[i]);
                    res[i] = num;
                }
            }
        }

        /// <summary>
        /// byte minus float into decimal: the difference is computed in float first and only then
        /// converted. Converting a NaN or infinite float to decimal throws OverflowException, which
        /// ends the loop with earlier rows already written.
        /// </summary>
        internal override void Subtract(byte[] col1, float[] col2, decimal[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                byte nullValue1 = allowNull1 ? Columns[0].NullValue.ByteValue : (byte)0;
                // The float null value is read once here. It is then compared against every col2
                // element in the loop below.
                float nullValue2 = allowNull2 ? Columns[1].NullValue.SingleValue : 0.0f;
                decimal resultNull = ResultColumn.NullValue.DecimalValue;
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    if (allowNull1 && (int)nullValue1 == (int)col1[i] || allowNull2 && (double) nullValue2 == (double) col2[i])
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // The float result is converted to decimal only after the subtraction, so
                        // the decimal keeps float's rounding rather than exact decimal arithmetic.
                        decimal num = (decimal) (col1[i] - col2[i]);
                        res[i] = num;
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    decimal num = (decimal) (col1[i] - col2[i]);
                    res[i] = num;
                }
            }
        }

        /// <summary>
        /// byte minus decimal into long. The decimal operand is first converted to byte, which
        /// drops its fraction, so 10 - 3.7m gives 10 - 3 = 7. If the truncated value falls outside
        /// 0 to 255, that conversion throws OverflowException.
        /// </summary>
        internal override void Subtract(byte[] col1, decimal[] col2, long[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                byte nullValue1 = allowNull1 ? Columns[0].NullValue.ByteValue : (byte)0;
                // Decimal equality compares values, not scale, so a col2 entry of 1.0m or 1.00m
                // both match a null value of 1m.
                decimal nullValue2 = allowNull2 ? Columns[1].NullValue.DecimalValue : Decimal.Zero;
                long resultNull = ResultColumn.NullValue.Int64Value;
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    // The null test compares the full decimal. A row matching the null value is
                    // therefore never passed to the byte conversion below, so that conversion
                    // cannot throw for it.
                    if (allowNull1 && (int)nullValue1 == (int)col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // Both operands lie in 0 to 255, so the long difference lies in -255 to
                        // 255 and cannot overflow.
                        long num = (long) col1[i] - (long)(byte) col2[i];
                        res[i] = num;
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    long num = (long) col1[i] - (long)(byte) col2[i];
                    res[i] = num;
                }
            }
        }

        /// <summary>
        /// byte minus decimal into int. It uses the same byte truncation of col2 as the long
        /// overload, so the result is an integer between -255 and 255 and fits int.
        /// </summary>
        internal override void Subtract(byte[] col1, decimal[] col2, int[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                byte nullValue1 = allowNull1 ? Columns[0].NullValue.ByteValue : (byte)0;
                decimal nullValue2 = allowNull2 ? Columns[1].NullValue.DecimalValue : Decimal.Zero;
                int resultNull = ResultColumn.NullValue.Int32Value;
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    if (allowNull1 && (int)nullValue1 == (int)col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // The cast of col2 to byte comes first. For example, 3 - 250.9m becomes 3
                        // - 250 = -247.
                        int num = (int) col1[i] - (int)(byte) col2[i];
                        res[i] = num;
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    int num = (int) col1[i] - (int)(byte) col2[i];
                    res[i] = num;
                }
            }
        }

        /// <summary>
        /// byte minus decimal into short. The int difference, at most 255 in size, always fits
        /// short, so the narrowing cast keeps the value.
        /// </summary>
        internal override void Subtract(byte[] col1, decimal[] col2, short[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                byte nullValue1 = allowNull1 ? Columns[0].NullValue.ByteValue : (byte)0;
                decimal nullValue2 = allowNull2 ? Columns[1].NullValue.DecimalValue : Decimal.Zero;
                short resultNull = ResultColumn.NullValue.Int16Value;
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    if (allowNull1 && (int)nullValue1 == (int)col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // The subtraction happens in int and is then narrowed; with col2
                        // truncated, 0 - 255.5m gives -255.
                        short num = (short) ((int) col1[i] - (int)(byte) col2[i]);
                        res[i] = num;
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    short num = (short) ((int) col1[i] - (int)(byte) col2[i]);
                    res[i] = num;
                }
            }
        }

        /// <summary>
        /// byte minus decimal into sbyte. The int difference ranges over -255 to 255, wider than
        /// sbyte, so the narrowing cast can change it.
        /// </summary>
        internal override void Subtract(byte[] col1, decimal[] col2, sbyte[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                byte nullValue1 = allowNull1 ? Columns[0].NullValue.ByteValue : (byte)0;
                decimal nullValue2 = allowNull2 ? Columns[1].NullValue.DecimalValue : Decimal.Zero;
                sbyte resultNull = ResultColumn.NullValue.SByteValue;
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    if (allowNull1 && (int)nullValue1 == (int)col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // In an unchecked context the cast keeps the low 8 bits, so 200 - 10 = 190
                        // is stored as -66.
                        sbyte num = (sbyte) ((int) col1[i] - (int)(byte) col2[i]);
                        res[i] = num;
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    sbyte num = (sbyte) ((int) col1[i] - (int)(byte) col2[i]);
                    res[i] = num;
                }
            }
        }

        /// <summary>
        /// byte minus decimal into byte. A negative difference cannot be stored as is.
        /// </summary>
        internal override void Subtract(byte[] col1, decimal[] col2, byte[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                byte nullValue1 = allowNull1 ? Columns[0].NullValue.ByteValue : (byte)0;
                decimal nullValue2 = allowNull2 ? Columns[1].NullValue.DecimalValue : Decimal.Zero;
                byte resultNull = ResultColumn.NullValue.ByteValue;
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    if (allowNull1 && (int)nullValue1 == (int)col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // In an unchecked context the cast keeps the low 8 bits, so 5 - 10 = -5 is
                        // stored as 251.
                        byte num = (byte) ((int) col1[i] - (int)(byte) col2[i]);
                        res[i] = num;
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    byte num = (byte) ((int) col1[i] - (int)(byte) col2[i]);
                    res[i] = num;
                }
            }
        }

        /// <summary>
        /// byte minus decimal into char. The int difference is stored as a UTF-16 code unit.
        /// </summary>
        internal override void Subtract(byte[] col1, decimal[] col2, char[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                byte nullValue1 = allowNull1 ? Columns[0].NullValue.ByteValue : (byte)0;
                decimal nullValue2 = allowNull2 ? Columns[1].NullValue.DecimalValue : Decimal.Zero;
                char resultNull = ResultColumn.NullValue.CharValue;
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    if (allowNull1 && (int)nullValue1 == (int)col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // A negative difference wraps in an unchecked context, so 5 - 10 = -5
                        // becomes code unit 65531.
                        char num = (char) ((int) col1[i] - (int)(byte) col2[i]);
                        res[i] = num;
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    char num = (char) ((int) col1[i] - (int)(byte) col2[i]);
                    res[i] = num;
                }
            }
        }

        /// <summary>
        /// byte minus decimal into double. The result is the integer difference of the byte and the
        /// truncated decimal, and double holds it exactly.
        /// </summary>
        internal override void Subtract(byte[] col1, decimal[] col2, double[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                byte nullValue1 = allowNull1 ? Columns[0].NullValue.ByteValue : (byte)0;
                decimal nullValue2 = allowNull2 ? Columns[1].NullValue.DecimalValue : Decimal.Zero;
                double resultNull = ResultColumn.NullValue.DoubleValue;
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    if (allowNull1 && (int)nullValue1 == (int)col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // The fraction of col2 was dropped before the subtraction, so 10 - 2.5m
                        // yields 8.0, not 7.5.
                        double num = (double) ((int) col1[i] - (int)(byte) col2[i]);
                        res[i] = num;
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    double num = (double) ((int) col1[i] - (int)(byte) col2[i]);
                    res[i] = num;
                }
            }
        }

        /// <summary>
        /// byte minus decimal into float. Every integer from -255 to 255 is exact in float, so only
        /// the truncation of col2 affects the value.
        /// </summary>
        internal override void Subtract(byte[] col1, decimal[] col2, float[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                byte nullValue1 = allowNull1 ? Columns[0].NullValue.ByteValue : (byte)0;
                decimal nullValue2 = allowNull2 ? Columns[1].NullValue.DecimalValue : Decimal.Zero;
                float resultNull = ResultColumn.NullValue.SingleValue;
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    if (allowNull1 && (int)nullValue1 == (int)col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // The subtraction is done in int and converted last, so the float always
                        // holds a whole number.
                        float num = (float) ((int) col1[i] - (int)(byte) col2[i]);
                        res[i] = num;
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    float num = (float) ((int) col1[i] - (int)(byte) col2[i]);
                    res[i] = num;
                }
            }
        }

        /// <summary>
        /// byte minus decimal into decimal. col2 still passes through byte, so the result is an
        /// integer decimal even though both col2 and res are decimal.
        /// </summary>
        internal override void Subtract(byte[] col1, decimal[] col2, decimal[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                byte nullValue1 = allowNull1 ? Columns[0].NullValue.ByteValue : (byte)0;
                decimal nullValue2 = allowNull2 ? Columns[1].NullValue.DecimalValue : Decimal.Zero;
                decimal resultNull = ResultColumn.NullValue.DecimalValue;
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    if (allowNull1 && (int)nullValue1 == (int)col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // Here 10 - 2.5m stores 8, and a col2 of 256m throws OverflowException at
                        // the byte conversion.
                        decimal num = (decimal) ((int) col1[i] - (int)(byte) col2[i]);
                        res[i] = num;
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    decimal num = (decimal) ((int) col1[i] - (int)(byte) col2[i]);
                    res[i] = num;
                }
            }
        }

        /// <summary>
        /// char minus long into long. The char becomes its code unit, 0 to 65535, and is widened to
        /// long before subtracting.
        /// </summary>
        internal override void Subtract(char[] col1, long[] col2, long[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                // A char null value is compared by code unit in the loop, so only an exact code
                // unit match counts as null.
                char nullValue1 = allowNull1 ? Columns[0].NullValue.CharValue : char.MinValue;
                long nullValue2 = allowNull2 ? Columns[1].NullValue.Int64Value : 0L;
                long resultNull = ResultColumn.NullValue.Int64Value;
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    if (allowNull1 && (int)nullValue1 == (int)col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // Only a col2 near long.MinValue can push the difference past long's
                        // range; 'A' - 5L gives 65 - 5 = 60.
                        long num = (long) col1[i] - col2[i];
                        res[i] = num;
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    long num = (long) col1[i] - col2[i];
                    res[i] = num;
                }
            }
        }

        /// <summary>
        /// char minus long into int. The difference is computed in long and then narrowed.
        /// </summary>
        internal override void Subtract(char[] col1, long[] col2, int[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                char nullValue1 = allowNull1 ? Columns[0].NullValue.CharValue : char.MinValue;
                long nullValue2 = allowNull2 ? Columns[1].NullValue.Int64Value : 0L;
                int resultNull = ResultColumn.NullValue.Int32Value;
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    if (allowNull1 && (int)nullValue1 == (int)col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // In an unchecked context narrowing keeps the low 32 bits, so 0 -
                        // 4294967296 yields -4294967296 as a long, which is stored as 0.
                        int num = (int) ((long) col1[i] - col2[i]);
                        res[i] = num;
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    int num = (int) ((long) col1[i] - col2[i]);
                    res[i] = num;
                }
            }
        }

        /// <summary>
        /// char minus long into short. The long difference is narrowed to its low 16 bits.
        /// </summary>
        internal override void Subtract(char[] col1, long[] col2, short[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                char nullValue1 = allowNull1 ? Columns[0].NullValue.CharValue : char.MinValue;
                long nullValue2 = allowNull2 ? Columns[1].NullValue.Int64Value : 0L;
                short resultNull = ResultColumn.NullValue.Int16Value;
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    if (allowNull1 && (int)nullValue1 == (int)col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // With that wrapping, 0 - 40000 gives -40000, stored as 25536.
                        short num = (short) ((long) col1[i] - col2[i]);
                        res[i] = num;
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    short num = (short) ((long) col1[i] - col2[i]);
                    res[i] = num;
                }
            }
        }

        /// <summary>
        /// char minus long into sbyte. Only the low 8 bits of the long difference survive the cast.
        /// </summary>
        internal override void Subtract(char[] col1, long[] col2, sbyte[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                char nullValue1 = allowNull1 ? Columns[0].NullValue.CharValue : char.MinValue;
                long nullValue2 = allowNull2 ? Columns[1].NullValue.Int64Value : 0L;
                sbyte resultNull = ResultColumn.NullValue.SByteValue;
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    if (allowNull1 && (int)nullValue1 == (int)col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // For example, 'A' (65) - (-100) = 165 is stored as -91.
                        sbyte num = (sbyte) ((long) col1[i] - col2[i]);
                        res[i] = num;
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    sbyte num = (sbyte) ((long) col1[i] - col2[i]);
                    res[i] = num;
                }
            }
        }

        /// <summary>
        /// char minus long into byte. The cast keeps the low 8 bits, so small negative results wrap
        /// to high values.
        /// </summary>
        internal override void Subtract(char[] col1, long[] col2, byte[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                char nullValue1 = allowNull1 ? Columns[0].NullValue.CharValue : char.MinValue;
                long nullValue2 = allowNull2 ? Columns[1].NullValue.Int64Value : 0L;
                byte resultNull = ResultColumn.NullValue.ByteValue;
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    if (allowNull1 && (int)nullValue1 == (int)col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // For example, 0 - 1 gives -1, which is stored as 255.
                        byte num = (byte) ((long) col1[i] - col2[i]);
                        res[i] = num;
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    byte num = (byte) ((long) col1[i] - col2[i]);
                    res[i] = num;
                }
            }
        }

        /// <summary>
        /// char minus long into char. The long difference is narrowed to a 16-bit code unit.
        /// </summary>
        internal override void Subtract(char[] col1, long[] col2, char[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                char nullValue1 = allowNull1 ? Columns[0].NullValue.CharValue : char.MinValue;
                long nullValue2 = allowNull2 ? Columns[1].NullValue.Int64Value : 0L;
                char resultNull = ResultColumn.NullValue.CharValue;
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    if (allowNull1 && (int)nullValue1 == (int)col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // For example, 'a' (97) - 32 = 65 gives 'A', and 0 - 1 gives code unit
                        // 65535.
                        char num = (char) ((long) col1[i] - col2[i]);
                        res[i] = num;
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    char num = (char) ((long) col1[i] - col2[i]);
                    res[i] = num;
                }
            }
        }

        /// <summary>
        /// char minus long into double. The long difference is converted after subtracting, and it
        /// stays exact only while its size is at most 2 to the power 53.
        /// </summary>
        internal override void Subtract(char[] col1, long[] col2, double[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                char nullValue1 = allowNull1 ? Columns[0].NullValue.CharValue : char.MinValue;
                long nullValue2 = allowNull2 ? Columns[1].NullValue.Int64Value : 0L;
                double resultNull = ResultColumn.NullValue.DoubleValue;
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    if (allowNull1 && (int)nullValue1 == (int)col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // Subtracting in long first keeps the integer result exact before the
                        // single rounding step to double.
                        double num = (double) ((long) col1[i] - col2[i]);
                        res[i] = num;
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    double num = (double) ((long) col1[i] - col2[i]);
                    res[i] = num;
                }
            }
        }

        /// <summary>
        /// char minus long into float. Float holds integers exactly only up to 2 to the power 24,
        /// so larger differences round, e.g. 16777217 is stored as 16777216.
        /// </summary>
        internal override void Subtract(char[] col1, long[] col2, float[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                char nullValue1 = allowNull1 ? Columns[0].NullValue.CharValue : char.MinValue;
                long nullValue2 = allowNull2 ? Columns[1].NullValue.Int64Value : 0L;
                float resultNull = ResultColumn.NullValue.SingleValue;
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    if (allowNull1 && (int)nullValue1 == (int)col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // A single rounding happens here, after exact long subtraction.
                        float num = (float) ((long) col1[i] - col2[i]);
                        res[i] = num;
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    float num = (float) ((long) col1[i] - col2[i]);
                    res[i] = num;
                }
            }
        }

        /// <summary>
        /// char minus long into decimal. Decimal holds every long exactly, so the stored value is
        /// the exact long difference.
        /// </summary>
        internal override void Subtract(char[] col1, long[] col2, decimal[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                char nullValue1 = allowNull1 ? Columns[0].NullValue.CharValue : char.MinValue;
                long nullValue2 = allowNull2 ? Columns[1].NullValue.Int64Value : 0L;
                decimal resultNull = ResultColumn.NullValue.DecimalValue;
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    if (allowNull1 && (int)nullValue1 == (int)col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // If the long subtraction itself wrapped, for a col2 near long.MinValue,
                        // the wrapped value is what gets converted.
                        decimal num = (decimal) ((long) col1[i] - col2[i]);
                        res[i] = num;
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    decimal num = (decimal) ((long) col1[i] - col2[i]);
                    res[i] = num;
                }
            }
        }

        /// <summary>
        /// char minus int into long. The subtraction happens in int and is widened afterwards, so
        /// an int overflow occurs before widening.
        /// </summary>
        internal override void Subtract(char[] col1, int[] col2, long[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                char nullValue1 = allowNull1 ? Columns[0].NullValue.CharValue : char.MinValue;
                int nullValue2 = allowNull2 ? Columns[1].NullValue.Int32Value : 0;
                long resultNull = ResultColumn.NullValue.Int64Value;
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    if (allowNull1 && (int)nullValue1 == (int)col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // For example, 0 - int.MinValue overflows int; in an unchecked context it
                        // stays int.MinValue and is stored as -2147483648L, not 2147483648.
                        long num = (long) ((int) col1[i] - col2[i]);
                        res[i] = num;
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    long num = (long) ((int) col1[i] - col2[i]);
                    res[i] = num;
                }
            }
        }

        /// <summary>
        /// char minus int into int. The char is widened to int, and the difference stays in int.
        /// </summary>
        internal override void Subtract(char[] col1, int[] col2, int[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                char nullValue1 = allowNull1 ? Columns[0].NullValue.CharValue : char.MinValue;
                int nullValue2 = allowNull2 ? Columns[1].NullValue.Int32Value : 0;
                int resultNull = ResultColumn.NullValue.Int32Value;
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    if (allowNull1 && (int)nullValue1 == (int)col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // The range problem is the same as in the long overload: only a col2 near
                        // int.MinValue can overflow, e.g. 1 - int.MinValue.
                        int num = (int) col1[i] - col2[i];
                        res[i] = num;
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    int num = (int) col1[i] - col2[i];
                    res[i] = num;
                }
            }
        }

        /// <summary>
        /// char minus int into short. The int difference is narrowed to 16 bits.
        /// </summary>
        internal override void Subtract(char[] col1, int[] col2, short[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                char nullValue1 = allowNull1 ? Columns[0].NullValue.CharValue : char.MinValue;
                int nullValue2 = allowNull2 ? Columns[1].NullValue.Int32Value : 0;
                short resultNull = ResultColumn.NullValue.Int16Value;
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    if (allowNull1 && (int)nullValue1 == (int)col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // For example, 'A' (65) - 70000 = -69935 keeps its low 16 bits and is
                        // stored as -4399.
                        short num = (short) ((int) col1[i] - col2[i]);
                        res[i] = num;
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    short num = (short) ((int) col1[i] - col2[i]);
                    res[i] = num;
                }
            }
        }

        /// <summary>
        /// char minus int into sbyte. Only the low 8 bits of the int difference remain.
        /// </summary>
        internal override void Subtract(char[] col1, int[] col2, sbyte[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                char nullValue1 = allowNull1 ? Columns[0].NullValue.CharValue : char.MinValue;
                int nullValue2 = allowNull2 ? Columns[1].NullValue.Int32Value : 0;
                sbyte resultNull = ResultColumn.NullValue.SByteValue;
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    if (allowNull1 && (int)nullValue1 == (int)col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // For example, 'A' (65) - (-100) = 165 is stored as -91 in an unchecked
                        // context.
                        sbyte num = (sbyte) ((int) col1[i] - col2[i]);
                        res[i] = num;
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    sbyte num = (sbyte) ((int) col1[i] - col2[i]);
                    res[i] = num;
                }
            }
        }

        /// <summary>
        /// char minus int into byte. The low 8 bits of the int difference are stored.
        /// </summary>
        internal override void Subtract(char[] col1, int[] col2, byte[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                char nullValue1 = allowNull1 ? Columns[0].NullValue.CharValue : char.MinValue;
                int nullValue2 = allowNull2 ? Columns[1].NullValue.Int32Value : 0;
                byte resultNull = ResultColumn.NullValue.ByteValue;
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    if (allowNull1 && (int)nullValue1 == (int)col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // For example, 'A' (65) - 66 = -1 is stored as 255.
                        byte num = (byte) ((int) col1[i] - col2[i]);
                        res[i] = num;
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    byte num = (byte) ((int) col1[i] - col2[i]);
                    res[i] = num;
                }
            }
        }

        /// <summary>
        /// char minus int into char. The int difference is stored as a 16-bit code unit.
        /// </summary>
        internal override void Subtract(char[] col1, int[] col2, char[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                char nullValue1 = allowNull1 ? Columns[0].NullValue.CharValue : char.MinValue;
                int nullValue2 = allowNull2 ? Columns[1].NullValue.Int32Value : 0;
                char resultNull = ResultColumn.NullValue.CharValue;
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    if (allowNull1 && (int)nullValue1 == (int)col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // For example, 'z' (122) - 25 = 97 gives 'a'.
                        char num = (char) ((int) col1[i] - col2[i]);
                        res[i] = num;
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    char num = (char) ((int) col1[i] - col2[i]);
                    res[i] = num;
                }
            }
        }

        /// <summary>
        /// char minus int into double. Every int difference is exact in double, so the only
        /// overflow can come from the int subtraction before conversion.
        /// </summary>
        internal override void Subtract(char[] col1, int[] col2, double[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                char nullValue1 = allowNull1 ? Columns[0].NullValue.CharValue : char.MinValue;
                int nullValue2 = allowNull2 ? Columns[1].NullValue.Int32Value : 0;
                double resultNull = ResultColumn.NullValue.DoubleValue;
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    if (allowNull1 && (int)nullValue1 == (int)col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        double num = (double) ((int) col1[i] - col2[i]);
                        res[i] = num;
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    double num = (double) ((int) col1[i] - col2[i]);
                    res[i] = num;
                }
            }
        }

        /// <summary>
        /// char minus int into float. Int differences can exceed 2 to the power 24, where float
        /// stops holding every integer and rounds.
        /// </summary>
        internal override void Subtract(char[] col1, int[] col2, float[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                char nullValue1 = allowNull1 ? Columns[0].NullValue.CharValue : char.MinValue;
                int nullValue2 = allowNull2 ? Columns[1].NullValue.Int32Value : 0;
                float resultNull = ResultColumn.NullValue.SingleValue;
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    if (allowNull1 && (int)nullValue1 == (int)col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // For example, 16777217 is stored as 16777216.
                        float num = (float) ((int) col1[i] - col2[i]);
                        res[i] = num;
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    float num = (float) ((int) col1[i] - col2[i]);
                    res[i] = num;
                }
            }
        }

        /// <summary>
        /// char minus int into decimal. Decimal holds any int exactly, so the stored value equals
        /// the int difference.
        /// </summary>
        internal override void Subtract(char[] col1, int[] col2, decimal[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                char nullValue1 = allowNull1 ? Columns[0].NullValue.CharValue : char.MinValue;
                int nullValue2 = allowNull2 ? Columns[1].NullValue.Int32Value : 0;
                decimal resultNull = ResultColumn.NullValue.DecimalValue;
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    if (allowNull1 && (int)nullValue1 == (int)col1[i] || allowNull2 && nullValue2 == col2[i])
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        decimal num = (decimal) ((int) col1[i] - col2[i]);
                        res[i] = num;
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    decimal num = (decimal) ((int) col1[i] - col2[i]);
                    res[i] = num;
                }
            }
        }

        /// <summary>
        /// char minus short into long. Both operands are widened before subtracting, so the result
        /// lies between 0 - 32767 = -32767 and 65535 - (-32768) = 98303, with no overflow.
        /// </summary>
        internal override void Subtract(char[] col1, short[] col2, long[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                char nullValue1 = allowNull1 ? Columns[0].NullValue.CharValue : char.MinValue;
                short nullValue2 = allowNull2 ? Columns[1].NullValue.Int16Value : (short) 0;
                long resultNull = ResultColumn.NullValue.Int64Value;
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    // The short is widened to int with its sign, so a negative null value such as
                    // -1 matches only -1, not the char code unit 65535.
                    if (allowNull1 && (int)nullValue1 == (int)col1[i] || allowNull2 && (int) nullValue2 == (int) col2[i])
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        long num = (long) col1[i] - (long) col2[i];
                        res[i] = num;
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    long num = (long) col1[i] - (long) col2[i];
                    res[i] = num;
                }
            }
        }

        /// <summary>
        /// char minus short into int. The operands are widened separately, so the result range of
        /// -32767 to 98303 fits int.
        /// </summary>
        internal override void Subtract(char[] col1, short[] col2, int[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                char nullValue1 = allowNull1 ? Columns[0].NullValue.CharValue : char.MinValue;
                short nullValue2 = allowNull2 ? Columns[1].NullValue.Int16Value : (short) 0;
                int resultNull = ResultColumn.NullValue.Int32Value;
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    if (allowNull1 && (int)nullValue1 == (int)col1[i] || allowNull2 && (int) nullValue2 == (int) col2[i])
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        int num = (int) col1[i] - (int) col2[i];
                        res[i] = num;
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    int num = (int) col1[i] - (int) col2[i];
                    res[i] = num;
                }
            }
        }

        /// <summary>
        /// char minus short into short. The int difference can exceed short's range.
        /// </summary>
        internal override void Subtract(char[] col1, short[] col2, short[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                char nullValue1 = allowNull1 ? Columns[0].NullValue.CharValue : char.MinValue;
                short nullValue2 = allowNull2 ? Columns[1].NullValue.Int16Value : (short) 0;
                short resultNull = ResultColumn.NullValue.Int16Value;
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    if (allowNull1 && (int)nullValue1 == (int)col1[i] || allowNull2 && (int) nullValue2 == (int) col2[i])
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // In an unchecked context the cast keeps the low 16 bits, so char 40000 -
                        // 0 is stored as -25536.
                        short num = (short) ((int) col1[i] - (int) col2[i]);
                        res[i] = num;
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    short num = (short) ((int) col1[i] - (int) col2[i]);
                    res[i] = num;
                }
            }
        }

        /// <summary>
        /// char minus short into sbyte. Only the low 8 bits of the int difference remain.
        /// </summary>
        internal override void Subtract(char[] col1, short[] col2, sbyte[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Columns[0].AllowNull;
                bool allowNull2 = Columns[1].AllowNull;
                char nullValue1 = allowNull1 ? Columns[0].NullValue.CharValue : char.MinValue;
                short nullValue2 = allowNull2 ? Columns[1].NullValue.Int16Value : (short) 0;
                sbyte resultNull = ResultColumn.NullValue.SByteValue;
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    if (allowNull1 && (int)nullValue1 == (int)col1[i] || allowNull2 && (int) nullValue2 == (int) col2[i])
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        // For example, 'A' (65) - (-100) = 165 is stored as -91.
                        sbyte num = (sbyte) ((int) col1[i] - (int) col2[i]);
                        res[i] = num;
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; ++i)
                {
                    sbyte num = (sbyte) ((int) col1[i] - (int) col2[i]);
                    res[i] = num;
                }
            }
        }
    }
}
