/*
 * Multiplies two typed columns element by element into a result column of a third type. There is
 * one Multiply override for each combination of operand and result types: float with double, float
 * with float, float with decimal, and decimal with long, each into several result types. Every
 * override has the same two paths. When CheckNulls is set, it reads each operand's AllowNull flag
 * and NullValue sentinel and the result's NullValue once, then writes the result sentinel for any
 * row where an operand that allows nulls equals its sentinel. Otherwise it multiplies every row
 * directly. Both paths poll IsCanceled before each row and stop early, leaving later result slots
 * untouched.
 */
namespace C1.DataEngine
{
    /// <summary>
    /// Holds no state of its own; every override reads CheckNulls, IsCanceled, Operands[0],
    /// Operands[1] and Result, and writes only into the res array the caller passes in.
    /// </summary>
    internal class MultiplyBinary : BinaryOperation
    {
        /// <summary>
        /// Sets res[i] to the byte conversion of col1[i] times col2[i] for each i below count.
        /// col1[i] is widened to double first, so the product is computed in double and only then
        /// narrowed. Every array must hold at least count items, or indexing throws
        /// IndexOutOfRangeException. A count of zero or less writes nothing.
        /// </summary>
        internal override void Multiply(float[] col1, double[] col2, byte[] res, int count)
        {
            if (CheckNulls)
            {
                // AllowNull decides, per operand, whether its sentinel is compared at all. When it
                // is false, the sentinel below keeps its 0 placeholder and is never read, because
                // the && in the row test short-circuits before the comparison.
                bool checkNull1 = Operands[0].AllowNull;
                bool checkNull2 = Operands[1].AllowNull;
                // Each sentinel is read through the accessor that matches its column's element
                // type (SingleValue for the float column, DoubleValue for the double column), so
                // the comparisons below need no conversion.
                float null1 = checkNull1 ? Operands[0].NullValue.SingleValue : 0f;
                double null2 = checkNull2 ? Operands[1].NullValue.DoubleValue : 0.0;
                // The result sentinel is fetched once, before the loop, so every null row gets the
                // same value without touching Result again.
                byte nullResult = Result.NullValue.ByteValue;
                int i = 0;
                while (i < count)
                {
                    // Cancellation is polled before each row. On cancel the method returns at
                    // once, so res keeps whatever it already held from index i onward.
                    if (!IsCanceled)
                    {
                        // Because && binds tighter than ||, this reads as (checkNull1 && match1)
                        // || (checkNull2 && match2), so one null operand is enough to make the row
                        // null. Each sentinel is matched by exact == equality in its own column's
                        // type.
                        if (checkNull1 && null1 == col1[i] || checkNull2 && null2 == col2[i])
                        {
                            res[i] = nullResult;
                        }
                        else
                        {
                            // The double product is converted to byte with its fraction dropped
                            // toward zero: 2.5f * 3.0 = 7.5 stores 7. For a product outside
                            // 0..255, checked arithmetic throws OverflowException; otherwise the
                            // stored byte is unspecified.
                            res[i] = (byte)(col1[i] * col2[i]);
                        }
                        i++;
                        continue;
                    }
                    return;
                }
                // This return keeps the null-aware path from falling through into the plain loop
                // below, which would overwrite the sentinel rows with raw products.
                return;
            }
            // Without null checks every row is multiplied. The loop condition stops quietly on
            // cancellation in the same way as the null-aware path.
            for (int i = 0; i < count && !IsCanceled; i++)
            {
                res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Same row-by-row scheme as the byte overload, but each product is stored as a 16-bit char
        /// code unit rather than as a number.
        /// </summary>
        internal override void Multiply(float[] col1, double[] col2, char[] res, int count)
        {
            if (CheckNulls)
            {
                bool checkNull1 = Operands[0].AllowNull;
                bool checkNull2 = Operands[1].AllowNull;
                float null1 = checkNull1 ? Operands[0].NullValue.SingleValue : 0f;
                double null2 = checkNull2 ? Operands[1].NullValue.DoubleValue : 0.0;
                // CharValue supplies the sentinel in the result column's own char representation,
                // so null rows hold that code unit.
                char nullResult = Result.NullValue.CharValue;
                int i = 0;
                while (i < count)
                {
                    if (!IsCanceled)
                    {
                        if (checkNull1 && null1 == col1[i] || checkNull2 && null2 == col2[i])
                        {
                            res[i] = nullResult;
                        }
                        else
                        {
                            // The double product is truncated to a UTF-16 code unit: 16.5f * 4.0 =
                            // 66.0 becomes (char)66, which is 'B'.
                            res[i] = (char)(col1[i] * col2[i]);
                        }
                        i++;
                        continue;
                    }
                    return;
                }
                return;
            }
            for (int i = 0; i < count && !IsCanceled; i++)
            {
                res[i] = (char)(col1[i] * col2[i]);
            }
        }
        /// <summary>
        /// Unlike the other float-by-double overloads, this one needs no narrowing. The float
        /// operand widens exactly to double, so res[i] holds the full double product.
        /// </summary>
        internal override void Multiply(float[] col1, double[] col2, double[] res, int count)
        {
            if (CheckNulls)
            {
                bool checkNull1 = Operands[0].AllowNull;
                bool checkNull2 = Operands[1].AllowNull;
                float null1 = checkNull1 ? Operands[0].NullValue.SingleValue : 0f;
                double null2 = checkNull2 ? Operands[1].NullValue.DoubleValue : 0.0;
                double nullResult = Result.NullValue.DoubleValue;
                int i = 0;
                while (i < count)
                {
                    if (!IsCanceled)
                    {
                        if (checkNull1 && null1 == col1[i] || checkNull2 && null2 == col2[i])
                        {
                            res[i] = nullResult;
                        }
                        else
                        {
                            // No cast is needed because float * double already has type double.
                            // For example, 0.1f * 10.0 gives about 1.0000000149, because 0.1f is
                            // not exactly one tenth and that error is carried into the double
                            // result.
                            res[i] = col1[i] * col2[i];
                        }
                        i++;
                        continue;
                    }
                    return;
                }
                return;
            }
            for (int i = 0; i < count && !IsCanceled; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }
        /// <summary>
        /// Float-by-double multiply stored as float, so the double precision of the product is
        /// given up on each store.
        /// </summary>
        internal override void Multiply(float[] col1, double[] col2, float[] res, int count)
        {
            if (CheckNulls)
            {
                bool checkNull1 = Operands[0].AllowNull;
                bool checkNull2 = Operands[1].AllowNull;
                float null1 = checkNull1 ? Operands[0].NullValue.SingleValue : 0f;
                double null2 = checkNull2 ? Operands[1].NullValue.DoubleValue : 0.0;
                // The float result sentinel is written as is; a null row is not passed through the
                // product conversion.
                float nullResult = Result.NullValue.SingleValue;
                int i = 0;
                while (i < count)
                {
                    if (!IsCanceled)
                    {
                        if (checkNull1 && null1 == col1[i] || checkNull2 && null2 == col2[i])
                        {
                            res[i] = nullResult;
                        }
                        else
                        {
                            // The product is computed in double and rounded once to float on
                            // store. A product beyond float's range becomes positive or negative
                            // infinity rather than throwing.
                            res[i] = (float)(col1[i] * col2[i]);
                        }
                        i++;
                        continue;
                    }
                    return;
                }
                return;
            }
            for (int i = 0; i < count && !IsCanceled; i++)
            {
                res[i] = (float)(col1[i] * col2[i]);
            }
        }
        /// <summary>
        /// Float-by-double multiply stored as decimal. This is the only float-by-double overload
        /// whose conversion can throw on an ordinary out-of-range value.
        /// </summary>
        internal override void Multiply(float[] col1, double[] col2, decimal[] res, int count)
        {
            if (CheckNulls)
            {
                bool checkNull1 = Operands[0].AllowNull;
                bool checkNull2 = Operands[1].AllowNull;
                float null1 = checkNull1 ? Operands[0].NullValue.SingleValue : 0f;
                double null2 = checkNull2 ? Operands[1].NullValue.DoubleValue : 0.0;
                decimal nullResult = Result.NullValue.DecimalValue;
                int i = 0;
                while (i < count)
                {
                    if (!IsCanceled)
                    {
                        if (checkNull1 && null1 == col1[i] || checkNull2 && null2 == col2[i])
                        {
                            res[i] = nullResult;
                        }
                        else
                        {
                            // The explicit double-to-decimal conversion throws OverflowException
                            // when the product is NaN, infinite or larger in magnitude than
                            // decimal can hold. One such row ends the call, with the earlier rows
                            // already written.
                            res[i] = (decimal)(col1[i] * col2[i]);
                        }
                        i++;
                        continue;
                    }
                    return;
                }
                return;
            }
            for (int i = 0; i < count && !IsCanceled; i++)
            {
                res[i] = (decimal)(col1[i] * col2[i]);
            }
        }
        /// <summary>
        /// From here both operands are float, so both sentinels are float and both comparisons run
        /// in float.
        /// </summary>
        internal override void Multiply(float[] col1, float[] col2, long[] res, int count)
        {
            if (CheckNulls)
            {
                bool checkNull1 = Operands[0].AllowNull;
                bool checkNull2 = Operands[1].AllowNull;
                float null1 = checkNull1 ? Operands[0].NullValue.SingleValue : 0f;
                float null2 = checkNull2 ? Operands[1].NullValue.SingleValue : 0f;
                // Int64Value gives the result sentinel as a long so it can be stored directly into
                // res.
                long nullResult = Result.NullValue.Int64Value;
                int i = 0;
                while (i < count)
                {
                    if (!IsCanceled)
                    {
                        if (checkNull1 && null1 == col1[i] || checkNull2 && null2 == col2[i])
                        {
                            res[i] = nullResult;
                        }
                        else
                        {
                            // col1[i] * col2[i] has type float, so the product carries float
                            // precision before the conversion to long truncates it toward zero.
                            // For example, 2.75f * 2f = 5.5f stores 5, and -2.75f * 2f stores -5.
                            res[i] = (long)(col1[i] * col2[i]);
                        }
                        i++;
                        continue;
                    }
                    return;
                }
                return;
            }
            for (int i = 0; i < count && !IsCanceled; i++)
            {
                res[i] = (long)(col1[i] * col2[i]);
            }
        }
        /// <summary>
        /// Float-by-float multiply narrowed to a 32-bit int per row.
        /// </summary>
        internal override void Multiply(float[] col1, float[] col2, int[] res, int count)
        {
            if (CheckNulls)
            {
                bool checkNull1 = Operands[0].AllowNull;
                bool checkNull2 = Operands[1].AllowNull;
                float null1 = checkNull1 ? Operands[0].NullValue.SingleValue : 0f;
                float null2 = checkNull2 ? Operands[1].NullValue.SingleValue : 0f;
                int nullResult = Result.NullValue.Int32Value;
                int i = 0;
                while (i < count)
                {
                    if (!IsCanceled)
                    {
                        if (checkNull1 && null1 == col1[i] || checkNull2 && null2 == col2[i])
                        {
                            res[i] = nullResult;
                        }
                        else
                        {
                            // Truncation is toward zero: -1.5f * 3f = -4.5f stores -4. For a
                            // product outside int's range, checked arithmetic throws
                            // OverflowException; otherwise the stored int is unspecified.
                            res[i] = (int)(col1[i] * col2[i]);
                        }
                        i++;
                        continue;
                    }
                    return;
                }
                return;
            }
            for (int i = 0; i < count && !IsCanceled; i++)
            {
                res[i] = (int)(col1[i] * col2[i]);
            }
        }
        /// <summary>
        /// Float-by-float multiply narrowed to short, whose range is -32768 to 32767.
        /// </summary>
        internal override void Multiply(float[] col1, float[] col2, short[] res, int count)
        {
            if (CheckNulls)
            {
                bool checkNull1 = Operands[0].AllowNull;
                bool checkNull2 = Operands[1].AllowNull;
                float null1 = checkNull1 ? Operands[0].NullValue.SingleValue : 0f;
                float null2 = checkNull2 ? Operands[1].NullValue.SingleValue : 0f;
                short nullResult = Result.NullValue.Int16Value;
                int i = 0;
                while (i < count)
                {
                    if (!IsCanceled)
                    {
                        if (checkNull1 && null1 == col1[i] || checkNull2 && null2 == col2[i])
                        {
                            res[i] = nullResult;
                        }
                        else
                        {
                            // 300f * 100f = 30000 fits and is stored as is. 300f * 200f = 60000 is
                            // past short's range and falls under the same out-of-range rule as the
                            // int overload.
                            res[i] = (short)(col1[i] * col2[i]);
                        }
                        i++;
                        continue;
                    }
                    return;
                }
                return;
            }
            for (int i = 0; i < count && !IsCanceled; i++)
            {
                res[i] = (short)(col1[i] * col2[i]);
            }
        }
        /// <summary>
        /// Float-by-float multiply narrowed to sbyte, whose range is -128 to 127.
        /// </summary>
        internal override void Multiply(float[] col1, float[] col2, sbyte[] res, int count)
        {
            if (CheckNulls)
            {
                bool checkNull1 = Operands[0].AllowNull;
                bool checkNull2 = Operands[1].AllowNull;
                float null1 = checkNull1 ? Operands[0].NullValue.SingleValue : 0f;
                float null2 = checkNull2 ? Operands[1].NullValue.SingleValue : 0f;
                sbyte nullResult = Result.NullValue.SByteValue;
                int i = 0;
                while (i < count)
                {
                    if (!IsCanceled)
                    {
                        if (checkNull1 && null1 == col1[i] || checkNull2 && null2 == col2[i])
                        {
                            res[i] = nullResult;
                        }
                        else
                        {
                            // 12.5f * 10f = 125 fits, while 13f * 10f = 130 does not. The fraction
                            // is dropped before the range matters: 12.9f * 10f is 129 and is also
                            // out of range.
                            res[i] = (sbyte)(col1[i] * col2[i]);
                        }
                        i++;
                        continue;
                    }
                    return;
                }
                return;
            }
            for (int i = 0; i < count && !IsCanceled; i++)
            {
                res[i] = (sbyte)(col1[i] * col2[i]);
            }
        }
        /// <summary>
        /// Float-by-float multiply narrowed to byte, whose range is 0 to 255.
        /// </summary>
        internal override void Multiply(float[] col1, float[] col2, byte[] res, int count)
        {
            if (CheckNulls)
            {
                bool checkNull1 = Operands[0].AllowNull;
                bool checkNull2 = Operands[1].AllowNull;
                float null1 = checkNull1 ? Operands[0].NullValue.SingleValue : 0f;
                float null2 = checkNull2 ? Operands[1].NullValue.SingleValue : 0f;
                byte nullResult = Result.NullValue.ByteValue;
                int i = 0;
                while (i < count)
                {
                    if (!IsCanceled)
                    {
                        if (checkNull1 && null1 == col1[i] || checkNull2 && null2 == col2[i])
                        {
                            res[i] = nullResult;
                        }
                        else
                        {
                            // Small products vanish under truncation: 0.5f * 0.9f = 0.45 stores 0,
                            // which a reader of res cannot tell apart from a real zero.
                            res[i] = (byte)(col1[i] * col2[i]);
                        }
                        i++;
                        continue;
                    }
                    return;
                }
                return;
            }
            for (int i = 0; i < count && !IsCanceled; i++)
            {
                res[i] = (byte)(col1[i] * col2[i]);
            }
        }
        /// <summary>
        /// Float-by-float multiply stored as a char code unit.
        /// </summary>
        internal override void Multiply(float[] col1, float[] col2, char[] res, int count)
        {
            if (CheckNulls)
            {
                bool checkNull1 = Operands[0].AllowNull;
                bool checkNull2 = Operands[1].AllowNull;
                float null1 = checkNull1 ? Operands[0].NullValue.SingleValue : 0f;
                float null2 = checkNull2 ? Operands[1].NullValue.SingleValue : 0f;
                char nullResult = Result.NullValue.CharValue;
                int i = 0;
                while (i < count)
                {
                    if (!IsCanceled)
                    {
                        if (checkNull1 && null1 == col1[i] || checkNull2 && null2 == col2[i])
                        {
                            res[i] = nullResult;
                        }
                        else
                        {
                            // The float product is truncated to a code unit: 8f * 8f = 64 stores
                            // '@'.
                            res[i] = (char)(col1[i] * col2[i]);
                        }
                        i++;
                        continue;
                    }
                    return;
                }
                return;
            }
            for (int i = 0; i < count && !IsCanceled; i++)
            {
                res[i] = (char)(col1[i] * col2[i]);
            }
        }
        /// <summary>
        /// Float-by-float multiply stored as double. The stored value is no more precise than the
        /// float product.
        /// </summary>
        internal override void Multiply(float[] col1, float[] col2, double[] res, int count)
        {
            if (CheckNulls)
            {
                bool checkNull1 = Operands[0].AllowNull;
                bool checkNull2 = Operands[1].AllowNull;
                float null1 = checkNull1 ? Operands[0].NullValue.SingleValue : 0f;
                float null2 = checkNull2 ? Operands[1].NullValue.SingleValue : 0f;
                double nullResult = Result.NullValue.DoubleValue;
                int i = 0;
                while (i < count)
                {
                    if (!IsCanceled)
                    {
                        if (checkNull1 && null1 == col1[i] || checkNull2 && null2 == col2[i])
                        {
                            res[i] = nullResult;
                        }
                        else
                        {
                            // The multiplication has type float and only the stored value widens,
                            // so the double column holds float precision. 0.1f * 0.1f here does
                            // not equal the double result of 0.1 * 0.1.
                            res[i] = col1[i] * col2[i];
                        }
                        i++;
                        continue;
                    }
                    return;
                }
                return;
            }
            for (int i = 0; i < count && !IsCanceled; i++)
            {
                res[i] = col1[i] * col2[i];
            }
        }
        /// <summary>
        /// Float-by-float multiply kept in float end to end.
        /// </summary>
        internal override void Multiply(float[] col1, float[] col2, float[] res, int count)
        {
            if (CheckNulls)
            {
                bool checkNull1 = Operands[0].AllowNull;
                bool checkNull2 = Operands[1].AllowNull;
                float null1 = checkNull1 ? Operands[0].NullValue.SingleValue : 0f;
                float null2 = checkNull2 ? Operands[1].NullValue.SingleValue : 0f;
                float nullResult = Result.NullValue.SingleValue;
                int i = 0;
                while (i < count)
                {
                    if (!IsCanceled)
                    {
                        if (checkNull1 && null1 == col1[i] || checkNull2 && null2 == col2[i])
                        {
                            res[i] = nullResult;
                        }
                        else
                        {
                            // The explicit float cast forces the stored value to float precision
                            // even if the runtime evaluated the product with a wider intermediate.
                            res[i] = (float)(col1[i] * col2[i]);
                        }
                        i++;
                        continue;
                    }
                    return;
                }
                return;
            }
            for (int i = 0; i < count && !IsCanceled; i++)
            {
                res[i] = (float)(col1[i] * col2[i]);
            }
        }
        /// <summary>
        /// Float-by-float multiply stored as decimal.
        /// </summary>
        internal override void Multiply(float[] col1, float[] col2, decimal[] res, int count)
        {
            if (CheckNulls)
            {
                bool checkNull1 = Operands[0].AllowNull;
                bool checkNull2 = Operands[1].AllowNull;
                float null1 = checkNull1 ? Operands[0].NullValue.SingleValue : 0f;
                float null2 = checkNull2 ? Operands[1].NullValue.SingleValue : 0f;
                decimal nullResult = Result.NullValue.DecimalValue;
                int i = 0;
                while (i < count)
                {
                    if (!IsCanceled)
                    {
                        if (checkNull1 && null1 == col1[i] || checkNull2 && null2 == col2[i])
                        {
                            res[i] = nullResult;
                        }
                        else
                        {
                            // The float-to-decimal conversion throws OverflowException when the
                            // product is NaN, infinite or beyond decimal's range. Because float *
                            // float reaches infinity above about 3.4e38, large inputs throw here
                            // instead of saturating.
                            res[i] = (decimal)(col1[i] * col2[i]);
                        }
                        i++;
                        continue;
                    }
                    return;
                }
                return;
            }
            for (int i = 0; i < count && !IsCanceled; i++)
            {
                res[i] = (decimal)(col1[i] * col2[i]);
            }
        }
        /// <summary>
        /// Float-by-decimal overloads convert the decimal operand to float before multiplying, so
        /// the arithmetic runs in float and the decimal's extra digits are lost.
        /// </summary>
        internal override void Multiply(float[] col1, decimal[] col2, long[] res, int count)
        {
            if (CheckNulls)
            {
                bool checkNull1 = Operands[0].AllowNull;
                bool checkNull2 = Operands[1].AllowNull;
                float null1 = checkNull1 ? Operands[0].NullValue.SingleValue : 0f;
                // The decimal sentinel is matched against the original decimal value, not the
                // float it is later converted to, so only an exact decimal match makes the row
                // null. default(decimal) is the placeholder used when AllowNull is false.
                decimal null2 = checkNull2 ? Operands[1].NullValue.DecimalValue : default(decimal);
                long nullResult = Result.NullValue.Int64Value;
                int i = 0;
                while (i < count)
                {
                    if (!IsCanceled)
                    {
                        if (checkNull1 && null1 == col1[i] || checkNull2 && null2 == col2[i])
                        {
                            res[i] = nullResult;
                        }
                        else
                        {
                            // (float)col2[i] rounds the decimal to the nearest float. For example,
                            // 2.5f * (float)1.3m multiplies 2.5 by about 1.29999995, giving about
                            // 3.2499999, and the truncation to long stores 3.
                            res[i] = (long)(col1[i] * (float)col2[i]);
                        }
                        i++;
                        continue;
                    }
                    return;
                }
                return;
            }
            for (int i = 0; i < count && !IsCanceled; i++)
            {
                res[i] = (long)(col1[i] * (float)col2[i]);
            }
        }

        /// <summary>
        /// Float-by-decimal multiply in float, narrowed to int.
        /// </summary>
        internal override void Multiply(float[] col1, decimal[] col2, int[] res, int count)
        {
            if (CheckNulls)
            {
                bool checkNull1 = Operands[0].AllowNull;
                bool checkNull2 = Operands[1].AllowNull;
                float null1 = checkNull1 ? Operands[0].NullValue.SingleValue : 0f;
                decimal null2 = checkNull2 ? Operands[1].NullValue.DecimalValue : default(decimal);
                int nullResult = Result.NullValue.Int32Value;
                int i = 0;
                while (i < count)
                {
                    if (!IsCanceled)
                    {
                        if (checkNull1 && null1 == col1[i] || checkNull2 && null2 == col2[i])
                        {
                            res[i] = nullResult;
                        }
                        else
                        {
                            // The sign follows the product and truncation goes toward zero: -2f *
                            // (float)1.75m = -3.5f stores -3.
                            res[i] = (int)(col1[i] * (float)col2[i]);
                        }
                        i++;
                        continue;
                    }
                    return;
                }
                return;
            }
            for (int i = 0; i < count && !IsCanceled; i++)
            {
                res[i] = (int)(col1[i] * (float)col2[i]);
            }
        }
        /// <summary>
        /// Float-by-decimal multiply in float, narrowed to short.
        /// </summary>
        internal override void Multiply(float[] col1, decimal[] col2, short[] res, int count)
        {
            if (CheckNulls)
            {
                bool checkNull1 = Operands[0].AllowNull;
                bool checkNull2 = Operands[1].AllowNull;
                float null1 = checkNull1 ? Operands[0].NullValue.SingleValue : 0f;
                decimal null2 = checkNull2 ? Operands[1].NullValue.DecimalValue : default(decimal);
                short nullResult = Result.NullValue.Int16Value;
                int i = 0;
                while (i < count)
                {
                    if (!IsCanceled)
                    {
                        if (checkNull1 && null1 == col1[i] || checkNull2 && null2 == col2[i])
                        {
                            res[i] = nullResult;
                        }
                        else
                        {
                            // Every decimal value lies inside float's range, so (float)col2[i]
                            // never overflows. Only the final narrowing to short can go out of
                            // range.
                            res[i] = (short)(col1[i] * (float)col2[i]);
                        }
                        i++;
                        continue;
                    }
                    return;
                }
                return;
            }
            for (int i = 0; i < count && !IsCanceled; i++)
            {
                res[i] = (short)(col1[i] * (float)col2[i]);
            }
        }

        /// <summary>
        /// Float-by-decimal multiply in float, narrowed to sbyte.
        /// </summary>
        internal override void Multiply(float[] col1, decimal[] col2, sbyte[] res, int count)
        {
            if (CheckNulls)
            {
                bool checkNull1 = Operands[0].AllowNull;
                bool checkNull2 = Operands[1].AllowNull;
                float null1 = checkNull1 ? Operands[0].NullValue.SingleValue : 0f;
                decimal null2 = checkNull2 ? Operands[1].NullValue.DecimalValue : default(decimal);
                sbyte nullResult = Result.NullValue.SByteValue;
                int i = 0;
                while (i < count)
                {
                    if (!IsCanceled)
                    {
                        if (checkNull1 && null1 == col1[i] || checkNull2 && null2 == col2[i])
                        {
                            res[i] = nullResult;
                        }
                        else
                        {
                            // A decimal such as 0.1m becomes the nearest float, so 1270f *
                            // (float)0.1m lands near 127 but may fall just below it and truncate
                            // to 126.
                            res[i] = (sbyte)(col1[i] * (float)col2[i]);
                        }
                        i++;
                        continue;
                    }
                    return;
                }
                return;
            }
            for (int i = 0; i < count && !IsCanceled; i++)
            {
                res[i] = (sbyte)(col1[i] * (float)col2[i]);
            }
        }
        /// <summary>
        /// Float-by-decimal multiply in float, narrowed to byte.
        /// </summary>
        internal override void Multiply(float[] col1, decimal[] col2, byte[] res, int count)
        {
            if (CheckNulls)
            {
                bool checkNull1 = Operands[0].AllowNull;
                bool checkNull2 = Operands[1].AllowNull;
                float null1 = checkNull1 ? Operands[0].NullValue.SingleValue : 0f;
                decimal null2 = checkNull2 ? Operands[1].NullValue.DecimalValue : default(decimal);
                byte nullResult = Result.NullValue.ByteValue;
                int i = 0;
                while (i < count)
                {
                    if (!IsCanceled)
                    {
                        if (checkNull1 && null1 == col1[i] || checkNull2 && null2 == col2[i])
                        {
                            res[i] = nullResult;
                        }
                        else
                        {
                            // Negative products are out of byte's range and fall under the
                            // unspecified-or-throw rule for floating-to-integer conversion.
                            res[i] = (byte)(col1[i] * (float)col2[i]);
                        }
                        i++;
                        continue;
                    }
                    return;
                }
                return;
            }
            for (int i = 0; i < count && !IsCanceled; i++)
            {
                res[i] = (byte)(col1[i] * (float)col2[i]);
            }
        }
        /// <summary>
        /// Float-by-decimal multiply in float, stored as a char code unit.
        /// </summary>
        internal override void Multiply(float[] col1, decimal[] col2, char[] res, int count)
        {
            if (CheckNulls)
            {
                bool checkNull1 = Operands[0].AllowNull;
                bool checkNull2 = Operands[1].AllowNull;
                float null1 = checkNull1 ? Operands[0].NullValue.SingleValue : 0f;
                decimal null2 = checkNull2 ? Operands[1].NullValue.DecimalValue : default(decimal);
                char nullResult = Result.NullValue.CharValue;
                int i = 0;
                while (i < count)
                {
                    if (!IsCanceled)
                    {
                        if (checkNull1 && null1 == col1[i] || checkNull2 && null2 == col2[i])
                        {
                            res[i] = nullResult;
                        }
                        else
                        {
                            // As in the other char overloads, the fraction is dropped before the
                            // code unit is formed.
                            res[i] = (char)(col1[i] * (float)col2[i]);
                        }
                        i++;
                        continue;
                    }
                    return;
                }
                return;
            }
            for (int i = 0; i < count && !IsCanceled; i++)
            {
                res[i] = (char)(col1[i] * (float)col2[i]);
            }
        }

        /// <summary>
        /// Float-by-decimal multiply stored as double.
        /// </summary>
        internal override void Multiply(float[] col1, decimal[] col2, double[] res, int count)
        {
            if (CheckNulls)
            {
                bool checkNull1 = Operands[0].AllowNull;
                bool checkNull2 = Operands[1].AllowNull;
                float null1 = checkNull1 ? Operands[0].NullValue.SingleValue : 0f;
                decimal null2 = checkNull2 ? Operands[1].NullValue.DecimalValue : default(decimal);
                double nullResult = Result.NullValue.DoubleValue;
                int i = 0;
                while (i < count)
                {
                    if (!IsCanceled)
                    {
                        if (checkNull1 && null1 == col1[i] || checkNull2 && null2 == col2[i])
                        {
                            res[i] = nullResult;
                        }
                        else
                        {
                            // The product is computed in float and widened to double only on
                            // assignment, so the double column never holds more than float
                            // precision here.
                            res[i] = col1[i] * (float)col2[i];
                        }
                        i++;
                        continue;
                    }
                    return;
                }
                return;
            }
            for (int i = 0; i < count && !IsCanceled; i++)
            {
                res[i] = col1[i] * (float)col2[i];
            }
        }

        /// <summary>
        /// Float-by-decimal multiply kept in float.
        /// </summary>
        internal override void Multiply(float[] col1, decimal[] col2, float[] res, int count)
        {
            if (CheckNulls)
            {
                bool checkNull1 = Operands[0].AllowNull;
                bool checkNull2 = Operands[1].AllowNull;
                float null1 = checkNull1 ? Operands[0].NullValue.SingleValue : 0f;
                decimal null2 = checkNull2 ? Operands[1].NullValue.DecimalValue : default(decimal);
                float nullResult = Result.NullValue.SingleValue;
                int i = 0;
                while (i < count)
                {
                    if (!IsCanceled)
                    {
                        if (checkNull1 && null1 == col1[i] || checkNull2 && null2 == col2[i])
                        {
                            res[i] = nullResult;
                        }
                        else
                        {
                            // Both casts matter differently: the inner one turns the decimal
                            // operand into a float, and the outer one forces the product to float
                            // precision.
                            res[i] = (float)(col1[i] * (float)col2[i]);
                        }
                        i++;
                        continue;
                    }
                    return;
                }
                return;
            }
            for (int i = 0; i < count && !IsCanceled; i++)
            {
                res[i] = (float)(col1[i] * (float)col2[i]);
            }
        }
        /// <summary>
        /// Float-by-decimal multiply whose float product is converted back to decimal.
        /// </summary>
        internal override void Multiply(float[] col1, decimal[] col2, decimal[] res, int count)
        {
            if (CheckNulls)
            {
                bool checkNull1 = Operands[0].AllowNull;
                bool checkNull2 = Operands[1].AllowNull;
                float null1 = checkNull1 ? Operands[0].NullValue.SingleValue : 0f;
                decimal null2 = checkNull2 ? Operands[1].NullValue.DecimalValue : default(decimal);
                decimal nullResult = Result.NullValue.DecimalValue;
                int i = 0;
                while (i < count)
                {
                    if (!IsCanceled)
                    {
                        if (checkNull1 && null1 == col1[i] || checkNull2 && null2 == col2[i])
                        {
                            res[i] = nullResult;
                        }
                        else
                        {
                            // The result goes decimal to float and back to decimal, so res[i]
                            // carries float precision rather than decimal precision. A float
                            // product that overflows to infinity, for example 1e30f times
                            // (float)1e28m, makes the decimal conversion throw OverflowException.
                            res[i] = (decimal)(col1[i] * (float)col2[i]);
                        }
                        i++;
                        continue;
                    }
                    return;
                }
                return;
            }
            for (int i = 0; i < count && !IsCanceled; i++)
            {
                res[i] = (decimal)(col1[i] * (float)col2[i]);
            }
        }
        /// <summary>
        /// Decimal-by-long overloads truncate the decimal operand to long and multiply in 64-bit
        /// integer arithmetic, so the fraction of col1[i] is dropped before the product, not after.
        /// </summary>
        internal override void Multiply(decimal[] col1, long[] col2, long[] res, int count)
        {
            if (CheckNulls)
            {
                bool checkNull1 = Operands[0].AllowNull;
                bool checkNull2 = Operands[1].AllowNull;
                decimal null1 = checkNull1 ? Operands[0].NullValue.DecimalValue : default(decimal);
                // 0L is only a placeholder; it is never compared unless the second operand allows
                // nulls.
                long null2 = checkNull2 ? Operands[1].NullValue.Int64Value : 0L;
                long nullResult = Result.NullValue.Int64Value;
                int i = 0;
                while (i < count)
                {
                    if (!IsCanceled)
                    {
                        // The grouping is the same as in the float overloads, written out with
                        // parentheses. The decimal sentinel is compared before truncation, so 5.5m
                        // and 5m are told apart here even though both multiply as 5.
                        if ((checkNull1 && null1 == col1[i]) || (checkNull2 && null2 == col2[i]))
                        {
                            res[i] = nullResult;
                        }
                        else
                        {
                            // For col1 = 2.9m and col2 = 3, (long)2.9m = 2, so the row stores 6,
                            // not the 8 that truncating 8.7 would give. A decimal outside long's
                            // range makes this conversion throw OverflowException, ending the call
                            // with the earlier rows already written.
                            res[i] = (long)col1[i] * col2[i];
                        }
                        i++;
                        continue;
                    }
                    return;
                }
                return;
            }
            for (int i = 0; i < count && !IsCanceled; i++)
            {
                res[i] = (long)col1[i] * col2[i];
            }
        }
        /// <summary>
        /// Decimal-by-long multiply done in long, then narrowed to int.
        /// </summary>
        internal override void Multiply(decimal[] col1, long[] col2, int[] res, int count)
        {
            if (CheckNulls)
            {
                bool checkNull1 = Operands[0].AllowNull;
                bool checkNull2 = Operands[1].AllowNull;
                decimal null1 = checkNull1 ? Operands[0].NullValue.DecimalValue : default(decimal);
                long null2 = checkNull2 ? Operands[1].NullValue.Int64Value : 0L;
                int nullResult = Result.NullValue.Int32Value;
                int i = 0;
                while (i < count)
                {
                    if (!IsCanceled)
                    {
                        if ((checkNull1 && null1 == col1[i]) || (checkNull2 && null2 == col2[i]))
                        {
                            res[i] = nullResult;
                        }
                        else
                        {
                            // The multiplication happens in long and only the result is narrowed.
                            // In an unchecked context the narrowing keeps the low 32 bits, so a
                            // product of 3000000000 becomes -1294967296.
                            res[i] = (int)((long)col1[i] * col2[i]);
                        }
                        i++;
                        continue;
                    }
                    return;
                }
                return;
            }
            for (int i = 0; i < count && !IsCanceled; i++)
            {
                res[i] = (int)((long)col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Decimal-by-long multiply done in long, then narrowed to short.
        /// </summary>
        internal override void Multiply(decimal[] col1, long[] col2, short[] res, int count)
        {
            if (CheckNulls)
            {
                bool checkNull1 = Operands[0].AllowNull;
                bool checkNull2 = Operands[1].AllowNull;
                decimal null1 = checkNull1 ? Operands[0].NullValue.DecimalValue : default(decimal);
                long null2 = checkNull2 ? Operands[1].NullValue.Int64Value : 0L;
                short nullResult = Result.NullValue.Int16Value;
                int i = 0;
                while (i < count)
                {
                    if (!IsCanceled)
                    {
                        if ((checkNull1 && null1 == col1[i]) || (checkNull2 && null2 == col2[i]))
                        {
                            res[i] = nullResult;
                        }
                        else
                        {
                            // Truncation of the decimal runs toward zero before the multiply:
                            // (long)-1.5m = -1, so with col2 = 7 the row stores -7.
                            res[i] = (short)((long)col1[i] * col2[i]);
                        }
                        i++;
                        continue;
                    }
                    return;
                }
                return;
            }
            for (int i = 0; i < count && !IsCanceled; i++)
            {
                res[i] = (short)((long)col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Decimal-by-long multiply done in long, then narrowed to sbyte.
        /// </summary>
        internal override void Multiply(decimal[] col1, long[] col2, sbyte[] res, int count)
        {
            if (CheckNulls)
            {
                bool checkNull1 = Operands[0].AllowNull;
                bool checkNull2 = Operands[1].AllowNull;
                decimal null1 = checkNull1 ? Operands[0].NullValue.DecimalValue : default(decimal);
                long null2 = checkNull2 ? Operands[1].NullValue.Int64Value : 0L;
                sbyte nullResult = Result.NullValue.SByteValue;
                int i = 0;
                while (i < count)
                {
                    if (!IsCanceled)
                    {
                        if ((checkNull1 && null1 == col1[i]) || (checkNull2 && null2 == col2[i]))
                        {
                            res[i] = nullResult;
                        }
                        else
                        {
                            // In an unchecked context the narrowing keeps the low 8 bits, so a
                            // product of 200 is stored as -56.
                            res[i] = (sbyte)((long)col1[i] * col2[i]);
                        }
                        i++;
                        continue;
                    }
                    return;
                }
                return;
            }
            for (int i = 0; i < count && !IsCanceled; i++)
            {
                res[i] = (sbyte)((long)col1[i] * col2[i]);
            }
        }
        /// <summary>
        /// Decimal-by-long multiply done in long, then narrowed to byte.
        /// </summary>
        internal override void Multiply(decimal[] col1, long[] col2, byte[] res, int count)
        {
            if (CheckNulls)
            {
                bool checkNull1 = Operands[0].AllowNull;
                bool checkNull2 = Operands[1].AllowNull;
                decimal null1 = checkNull1 ? Operands[0].NullValue.DecimalValue : default(decimal);
                long null2 = checkNull2 ? Operands[1].NullValue.Int64Value : 0L;
                byte nullResult = Result.NullValue.ByteValue;
                int i = 0;
                while (i < count)
                {
                    if (!IsCanceled)
                    {
                        if ((checkNull1 && null1 == col1[i]) || (checkNull2 && null2 == col2[i]))
                        {
                            res[i] = nullResult;
                        }
                        else
                        {
                            // In an unchecked context only the low 8 bits survive, so a product of
                            // 300 is stored as 44.
                            res[i] = (byte)((long)col1[i] * col2[i]);
                        }
                        i++;
                        continue;
                    }
                    return;
                }
                return;
            }
            for (int i = 0; i < count && !IsCanceled; i++)
            {
                res[i] = (byte)((long)col1[i] * col2[i]);
            }
        }
        /// <summary>
        /// Decimal-by-long multiply done in long, stored as a char code unit.
        /// </summary>
        internal override void Multiply(decimal[] col1, long[] col2, char[] res, int count)
        {
            if (CheckNulls)
            {
                bool checkNull1 = Operands[0].AllowNull;
                bool checkNull2 = Operands[1].AllowNull;
                decimal null1 = checkNull1 ? Operands[0].NullValue.DecimalValue : default(decimal);
                long null2 = checkNull2 ? Operands[1].NullValue.Int64Value : 0L;
                char nullResult = Result.NullValue.CharValue;
                int i = 0;
                while (i < count)
                {
                    if (!IsCanceled)
                    {
                        if ((checkNull1 && null1 == col1[i]) || (checkNull2 && null2 == col2[i]))
                        {
                            res[i] = nullResult;
                        }
                        else
                        {
                            res[i] = (char)((long)col1[i] * col2[i]);
                        }
                        i++;
                        continue;
                    }
                    return;
                }
                return;
            }
            for (int i = 0; i < count && !IsCanceled; i++)
            {
                res[i] = (char)((long)col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Decimal-by-long multiply done in long, stored as double.
        /// </summary>
        internal override void Multiply(decimal[] col1, long[] col2, double[] res, int count)
        {
            if (CheckNulls)
            {
                bool checkNull1 = Operands[0].AllowNull;
                bool checkNull2 = Operands[1].AllowNull;
                decimal null1 = checkNull1 ? Operands[0].NullValue.DecimalValue : default(decimal);
                long null2 = checkNull2 ? Operands[1].NullValue.Int64Value : 0L;
                double nullResult = Result.NullValue.DoubleValue;
                int i = 0;
                while (i < count)
                {
                    if (!IsCanceled)
                    {
                        if ((checkNull1 && null1 == col1[i]) || (checkNull2 && null2 == col2[i]))
                        {
                            res[i] = nullResult;
                        }
                        else
                        {
                            // The long product converts implicitly to double. Magnitudes above
                            // 2^53 can lose their lowest digits in that conversion.
                            res[i] = (long)col1[i] * col2[i];
                        }
                        i++;
                        continue;
                    }
                    return;
                }
                return;
            }
            for (int i = 0; i < count && !IsCanceled; i++)
            {
                res[i] = (long)col1[i] * col2[i];
            }
        }

        /// <summary>
        /// Decimal-by-long multiply done in long, stored as float.
        /// </summary>
        internal override void Multiply(decimal[] col1, long[] col2, float[] res, int count)
        {
            if (CheckNulls)
            {
                bool checkNull1 = Operands[0].AllowNull;
                bool checkNull2 = Operands[1].AllowNull;
                decimal null1 = checkNull1 ? Operands[0].NullValue.DecimalValue : default(decimal);
                long null2 = checkNull2 ? Operands[1].NullValue.Int64Value : 0L;
                float nullResult = Result.NullValue.SingleValue;
                int i = 0;
                while (i < count)
                {
                    if (!IsCanceled)
                    {
                        if ((checkNull1 && null1 == col1[i]) || (checkNull2 && null2 == col2[i]))
                        {
                            res[i] = nullResult;
                        }
                        else
                        {
                            // The long product converts implicitly to float, which is exact only
                            // up to 2^24: a product of 16777217 is stored as 16777216.
                            res[i] = (long)col1[i] * col2[i];
                        }
                        i++;
                        continue;
                    }
                    return;
                }
                return;
            }
            for (int i = 0; i < count && !IsCanceled; i++)
            {
                res[i] = (long)col1[i] * col2[i];
            }
        }

        /// <summary>
        /// Decimal-by-long multiply done in long, stored as decimal.
        /// </summary>
        internal override void Multiply(decimal[] col1, long[] col2, decimal[] res, int count)
        {
            if (CheckNulls)
            {
                bool checkNull1 = Operands[0].AllowNull;
                bool checkNull2 = Operands[1].AllowNull;
                decimal null1 = checkNull1 ? Operands[0].NullValue.DecimalValue : default(decimal);
                long null2 = checkNull2 ? Operands[1].NullValue.Int64Value : 0L;
                decimal nullResult = Result.NullValue.DecimalValue;
                int i = 0;
                while (i < count)
                {
                    if (!IsCanceled)
                    {
                        if ((checkNull1 && null1 == col1[i]) || (checkNull2 && null2 == col2[i]))
                        {
                            res[i] = nullResult;
                        }
                        else
                        {
                            // Converting the long product to decimal is exact, but the decimal
                            // input's fraction is already gone: (long)-7.99m = -7, and with col2 =
                            // 4 the row stores -28m.
                            res[i] = (decimal)((long)col1[i] * col2[i]);
                        }
                        i++;
                        continue;
                    }
                    return;
                }
                return;
            }
            for (int i = 0; i < count && !IsCanceled; i++)
            {
                res[i] = (decimal)((long)col1[i] * col2[i]);
            }
        }
    }
}
