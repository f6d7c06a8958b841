/*
 * Multiplies two input columns element by element into a result column. There is one Op overload
 * for each pairing of a byte or char first column with the second-column and result types listed
 * in its signature. When CheckNulls is set, each overload reads once whether each input allows
 * nulls and what the input and output sentinel values are. For every index it then writes the
 * output sentinel if either input equals its sentinel, and the product otherwise. When CheckNulls
 * is clear, it writes products with no comparisons. All overloads rely on CheckNulls, Cancelled,
 * _inputs[0], _inputs[1] and _output, so these must be set before Op is called.
 */
namespace C1.DataEngine
{
    /// <summary>
    /// The element types of the three arrays select the overload, so a caller must pass arrays
    /// typed to match the first input, the second input and the output column. Every overload
    /// touches only indices 0 through count - 1. All three arrays therefore need at least count
    /// elements, or an IndexOutOfRangeException stops the loop partway with earlier results already
    /// written.
    /// </summary>
    internal class MultiplyBinary : BinaryOperation
    {
        /// <summary>
        /// Primary case - check for null values
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, float[] res, int count)
        {
            // CheckNulls chooses between the sentinel-aware loop and the plain loop below. The
            // plain loop never reads AllowNull or any NullValue, so sentinel values in the inputs
            // are multiplied like ordinary numbers.
            if (CheckNulls)
            {
                // The flags and sentinels are read once before the loop, not per element. An input
                // that does not allow nulls gets a placeholder of zero that is never compared,
                // because its false flag short-circuits the test inside the loop.
                bool checkNull1 = _inputs[0].AllowNull;
                bool checkNull2 = _inputs[1].AllowNull;
                byte val1 = (checkNull1) ? _inputs[0].NullValue.ByteValue : (byte)0;
                float val2 = (checkNull2) ? _inputs[1].NullValue.SingleValue : (float)0;
                // Null results are written as the output column's own sentinel, read in the
                // output's type, never as either input's sentinel.
                float nullValue = _output.NullValue.SingleValue;

                // Cancelled is tested before each element, so a cancel stops the loop at the next
                // index and leaves that entry and every later entry of res unchanged.
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    // Null is detected only by equality with the column's sentinel, so a real data
                    // value equal to the sentinel is also treated as null. A null in either input
                    // is enough to make the result null.
                    if ((checkNull1 && val1 == col1[i]) || (checkNull2 && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        res[i] = (float)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                // Without null checks every product is written, including products of values that
                // would have matched a sentinel.
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = (float)(col1[i] * col2[i]);
                }
            }

        }


        /// <summary>
        /// Same flow as the float-result overload, but the float product is converted to decimal.
        /// That conversion throws OverflowException when the product is NaN, infinite or outside
        /// decimal's range, and the exception ends the loop with earlier results already written.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, decimal[] res, int count)
        {
            if (CheckNulls)
            {
                bool checkNull1 = _inputs[0].AllowNull;
                bool checkNull2 = _inputs[1].AllowNull;
                byte val1 = (checkNull1) ? _inputs[0].NullValue.ByteValue : (byte)0;
                float val2 = (checkNull2) ? _inputs[1].NullValue.SingleValue : (float)0;
                // The output sentinel is read as a decimal so it can be stored directly into res.
                decimal nullValue = _output.NullValue.DecimalValue;

                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((checkNull1 && val1 == col1[i]) || (checkNull2 && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        res[i] = (decimal)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = (decimal)(col1[i] * col2[i]);
                }
            }

        }


        /// <summary>
        /// Multiplies a byte column by a decimal column into a long column, using the same sentinel
        /// test. Here the second sentinel is compared with decimal equality.
        /// </summary>
        internal override void Op(byte[] col1, decimal[] col2, long[] res, int count)
        {
            if (CheckNulls)
            {
                bool checkNull1 = _inputs[0].AllowNull;
                bool checkNull2 = _inputs[1].AllowNull;
                byte val1 = (checkNull1) ? _inputs[0].NullValue.ByteValue : (byte)0;
                // Decimal equality ignores scale, so with a sentinel of 5m a stored 5.00m also
                // counts as null.
                decimal val2 = (checkNull2) ? _inputs[1].NullValue.DecimalValue : decimal.Zero;
                long nullValue = _output.NullValue.Int64Value;

                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((checkNull1 && val1 == col1[i]) || (checkNull2 && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        // The right-hand side is computed in int arithmetic and widened to long
                        // when assigned.
                        res[i] = col1[i] * (byte)col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = col1[i] * (byte)col2[i];
                }
            }

        }


        /// <summary>
        /// Same as the long-result overload, except the int product is stored directly with no
        /// widening.
        /// </summary>
        internal override void Op(byte[] col1, decimal[] col2, int[] res, int count)
        {
            if (CheckNulls)
            {
                bool checkNull1 = _inputs[0].AllowNull;
                bool checkNull2 = _inputs[1].AllowNull;
                byte val1 = (checkNull1) ? _inputs[0].NullValue.ByteValue : (byte)0;
                decimal val2 = (checkNull2) ? _inputs[1].NullValue.DecimalValue : decimal.Zero;
                // The sentinel is taken from the output column as an int, independent of the two
                // input sentinels.
                int nullValue = _output.NullValue.Int32Value;

                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((checkNull1 && val1 == col1[i]) || (checkNull2 && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        res[i] = col1[i] * (byte)col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = col1[i] * (byte)col2[i];
                }
            }

        }


        /// <summary>
        /// Stores the product as short. In an unchecked context the cast keeps only the low 16
        /// bits, so 255 times 200, which is 51000, is stored as -14536.
        /// </summary>
        internal override void Op(byte[] col1, decimal[] col2, short[] res, int count)
        {
            if (CheckNulls)
            {
                bool checkNull1 = _inputs[0].AllowNull;
                bool checkNull2 = _inputs[1].AllowNull;
                byte val1 = (checkNull1) ? _inputs[0].NullValue.ByteValue : (byte)0;
                decimal val2 = (checkNull2) ? _inputs[1].NullValue.DecimalValue : decimal.Zero;
                short nullValue = _output.NullValue.Int16Value;

                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((checkNull1 && val1 == col1[i]) || (checkNull2 && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        res[i] = (short)(col1[i] * (byte)col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = (short)(col1[i] * (byte)col2[i]);
                }
            }

        }


        /// <summary>
        /// Stores the product as sbyte. In an unchecked context the cast keeps the low 8 bits, so
        /// 10 times 13, which is 130, is stored as -126.
        /// </summary>
        internal override void Op(byte[] col1, decimal[] col2, sbyte[] res, int count)
        {
            if (CheckNulls)
            {
                bool checkNull1 = _inputs[0].AllowNull;
                bool checkNull2 = _inputs[1].AllowNull;
                byte val1 = (checkNull1) ? _inputs[0].NullValue.ByteValue : (byte)0;
                decimal val2 = (checkNull2) ? _inputs[1].NullValue.DecimalValue : decimal.Zero;
                sbyte nullValue = _output.NullValue.SByteValue;

                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((checkNull1 && val1 == col1[i]) || (checkNull2 && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        res[i] = (sbyte)(col1[i] * (byte)col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = (sbyte)(col1[i] * (byte)col2[i]);
                }
            }

        }


        /// <summary>
        /// Stores the product as byte. In an unchecked context the cast keeps the low 8 bits, so 16
        /// times 20, which is 320, is stored as 64.
        /// </summary>
        internal override void Op(byte[] col1, decimal[] col2, byte[] res, int count)
        {
            if (CheckNulls)
            {
                bool checkNull1 = _inputs[0].AllowNull;
                bool checkNull2 = _inputs[1].AllowNull;
                byte val1 = (checkNull1) ? _inputs[0].NullValue.ByteValue : (byte)0;
                decimal val2 = (checkNull2) ? _inputs[1].NullValue.DecimalValue : decimal.Zero;
                byte nullValue = _output.NullValue.ByteValue;

                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((checkNull1 && val1 == col1[i]) || (checkNull2 && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        res[i] = (byte)(col1[i] * (byte)col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = (byte)(col1[i] * (byte)col2[i]);
                }
            }

        }


        /// <summary>
        /// Stores the product as a UTF-16 code unit, so 5 times 13 gives 65, which is 'A'. In an
        /// unchecked context, products over 65535 keep only their low 16 bits.
        /// </summary>
        internal override void Op(byte[] col1, decimal[] col2, char[] res, int count)
        {
            if (CheckNulls)
            {
                bool checkNull1 = _inputs[0].AllowNull;
                bool checkNull2 = _inputs[1].AllowNull;
                byte val1 = (checkNull1) ? _inputs[0].NullValue.ByteValue : (byte)0;
                decimal val2 = (checkNull2) ? _inputs[1].NullValue.DecimalValue : decimal.Zero;
                char nullValue = _output.NullValue.CharValue;

                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((checkNull1 && val1 == col1[i]) || (checkNull2 && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        res[i] = (char)(col1[i] * (byte)col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = (char)(col1[i] * (byte)col2[i]);
                }
            }

        }


        /// <summary>
        /// The byte is promoted to decimal and multiplied in decimal, and only the final product is
        /// converted to double. That conversion can lose digits, since double keeps about 15 to 17
        /// significant digits against decimal's 28 to 29. Decimal multiplication throws
        /// OverflowException if the product leaves decimal's range.
        /// </summary>
        internal override void Op(byte[] col1, decimal[] col2, double[] res, int count)
        {
            if (CheckNulls)
            {
                bool checkNull1 = _inputs[0].AllowNull;
                bool checkNull2 = _inputs[1].AllowNull;
                byte val1 = (checkNull1) ? _inputs[0].NullValue.ByteValue : (byte)0;
                decimal val2 = (checkNull2) ? _inputs[1].NullValue.DecimalValue : decimal.Zero;
                double nullValue = _output.NullValue.DoubleValue;

                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((checkNull1 && val1 == col1[i]) || (checkNull2 && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        res[i] = (double)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = (double)(col1[i] * col2[i]);
                }
            }

        }


        /// <summary>
        /// Same path as the double-result overload, but the decimal product is rounded to float.
        /// For example, 3 times 0.1m is exactly 0.3m, which is then stored as the float nearest
        /// 0.3.
        /// </summary>
        internal override void Op(byte[] col1, decimal[] col2, float[] res, int count)
        {
            if (CheckNulls)
            {
                bool checkNull1 = _inputs[0].AllowNull;
                bool checkNull2 = _inputs[1].AllowNull;
                byte val1 = (checkNull1) ? _inputs[0].NullValue.ByteValue : (byte)0;
                decimal val2 = (checkNull2) ? _inputs[1].NullValue.DecimalValue : decimal.Zero;
                float nullValue = _output.NullValue.SingleValue;

                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((checkNull1 && val1 == col1[i]) || (checkNull2 && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        res[i] = (float)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = (float)(col1[i] * col2[i]);
                }
            }

        }


        /// <summary>
        /// The product stays in decimal with no conversion. Decimal multiplication throws
        /// OverflowException when the result exceeds decimal's range, for example 2 times a col2
        /// value near decimal.MaxValue, and that ends the loop early.
        /// </summary>
        internal override void Op(byte[] col1, decimal[] col2, decimal[] res, int count)
        {
            if (CheckNulls)
            {
                bool checkNull1 = _inputs[0].AllowNull;
                bool checkNull2 = _inputs[1].AllowNull;
                byte val1 = (checkNull1) ? _inputs[0].NullValue.ByteValue : (byte)0;
                decimal val2 = (checkNull2) ? _inputs[1].NullValue.DecimalValue : decimal.Zero;
                // Both the sentinel and the products are decimals, so a null row receives exactly
                // the output column's sentinel value.
                decimal nullValue = _output.NullValue.DecimalValue;

                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((checkNull1 && val1 == col1[i]) || (checkNull2 && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = col1[i] * col2[i];
                }
            }

        }


        /// <summary>
        /// Multiplies a char column by a long column into a long column. Each char is promoted to
        /// its code unit value and then to long, so 'A' (65) times 3 gives 195. A product beyond
        /// long's range wraps in an unchecked context.
        /// </summary>
        internal override void Op(char[] col1, long[] col2, long[] res, int count)
        {
            if (CheckNulls)
            {
                bool checkNull1 = _inputs[0].AllowNull;
                bool checkNull2 = _inputs[1].AllowNull;
                // The char sentinel is compared by code unit value. (char)0 is only a placeholder
                // when the first input disallows nulls and is never compared.
                char val1 = (checkNull1) ? _inputs[0].NullValue.CharValue : (char)0;
                long val2 = (checkNull2) ? _inputs[1].NullValue.Int64Value : (long)0;
                long nullValue = _output.NullValue.Int64Value;

                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((checkNull1 && val1 == col1[i]) || (checkNull2 && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = col1[i] * col2[i];
                }
            }

        }


        /// <summary>
        /// The product is computed in long. In an unchecked context, the (int) cast keeps its low
        /// 32 bits, so code unit 2 times 2147483648, which is 4294967296, is stored as 0.
        /// </summary>
        internal override void Op(char[] col1, long[] col2, int[] res, int count)
        {
            if (CheckNulls)
            {
                bool checkNull1 = _inputs[0].AllowNull;
                bool checkNull2 = _inputs[1].AllowNull;
                char val1 = (checkNull1) ? _inputs[0].NullValue.CharValue : (char)0;
                long val2 = (checkNull2) ? _inputs[1].NullValue.Int64Value : (long)0;
                int nullValue = _output.NullValue.Int32Value;

                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((checkNull1 && val1 == col1[i]) || (checkNull2 && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        res[i] = (int)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = (int)(col1[i] * col2[i]);
                }
            }

        }


        /// <summary>
        /// In an unchecked context the (short) cast keeps the low 16 bits of the long product, so
        /// 'A' (65) times 1000, which is 65000, is stored as -536.
        /// </summary>
        internal override void Op(char[] col1, long[] col2, short[] res, int count)
        {
            if (CheckNulls)
            {
                bool checkNull1 = _inputs[0].AllowNull;
                bool checkNull2 = _inputs[1].AllowNull;
                char val1 = (checkNull1) ? _inputs[0].NullValue.CharValue : (char)0;
                long val2 = (checkNull2) ? _inputs[1].NullValue.Int64Value : (long)0;
                short nullValue = _output.NullValue.Int16Value;

                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((checkNull1 && val1 == col1[i]) || (checkNull2 && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        res[i] = (short)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = (short)(col1[i] * col2[i]);
                }
            }

        }


        /// <summary>
        /// In an unchecked context the (sbyte) cast keeps the low 8 bits, so 'A' (65) times 2,
        /// which is 130, is stored as -126.
        /// </summary>
        internal override void Op(char[] col1, long[] col2, sbyte[] res, int count)
        {
            if (CheckNulls)
            {
                bool checkNull1 = _inputs[0].AllowNull;
                bool checkNull2 = _inputs[1].AllowNull;
                char val1 = (checkNull1) ? _inputs[0].NullValue.CharValue : (char)0;
                long val2 = (checkNull2) ? _inputs[1].NullValue.Int64Value : (long)0;
                sbyte nullValue = _output.NullValue.SByteValue;

                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((checkNull1 && val1 == col1[i]) || (checkNull2 && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        res[i] = (sbyte)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }

        }


        /// <summary>
        /// In an unchecked context the (byte) cast keeps the low 8 bits, so 'A' (65) times 4, which
        /// is 260, is stored as 4.
        /// </summary>
        internal override void Op(char[] col1, long[] col2, byte[] res, int count)
        {
            if (CheckNulls)
            {
                bool checkNull1 = _inputs[0].AllowNull;
                bool checkNull2 = _inputs[1].AllowNull;
                char val1 = (checkNull1) ? _inputs[0].NullValue.CharValue : (char)0;
                long val2 = (checkNull2) ? _inputs[1].NullValue.Int64Value : (long)0;
                byte nullValue = _output.NullValue.ByteValue;

                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((checkNull1 && val1 == col1[i]) || (checkNull2 && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        res[i] = (byte)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = (byte)(col1[i] * col2[i]);
                }
            }

        }


        /// <summary>
        /// The product becomes a code unit, so ' ' (32) times 2 gives 64, stored as '@'. In an
        /// unchecked context, products outside 0 to 65535 keep their low 16 bits.
        /// </summary>
        internal override void Op(char[] col1, long[] col2, char[] res, int count)
        {
            if (CheckNulls)
            {
                bool checkNull1 = _inputs[0].AllowNull;
                bool checkNull2 = _inputs[1].AllowNull;
                char val1 = (checkNull1) ? _inputs[0].NullValue.CharValue : (char)0;
                long val2 = (checkNull2) ? _inputs[1].NullValue.Int64Value : (long)0;
                char nullValue = _output.NullValue.CharValue;

                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((checkNull1 && val1 == col1[i]) || (checkNull2 && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        res[i] = (char)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = (char)(col1[i] * col2[i]);
                }
            }

        }


        /// <summary>
        /// The long product converts implicitly to double when assigned. Products larger than 2^53
        /// in magnitude may round to the nearest representable double.
        /// </summary>
        internal override void Op(char[] col1, long[] col2, double[] res, int count)
        {
            if (CheckNulls)
            {
                bool checkNull1 = _inputs[0].AllowNull;
                bool checkNull2 = _inputs[1].AllowNull;
                char val1 = (checkNull1) ? _inputs[0].NullValue.CharValue : (char)0;
                long val2 = (checkNull2) ? _inputs[1].NullValue.Int64Value : (long)0;
                double nullValue = _output.NullValue.DoubleValue;

                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((checkNull1 && val1 == col1[i]) || (checkNull2 && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = col1[i] * col2[i];
                }
            }

        }


        /// <summary>
        /// The long product converts implicitly to float. Above 2^24 the result can round, so code
        /// unit 1 times 16777217 is stored as 16777216.
        /// </summary>
        internal override void Op(char[] col1, long[] col2, float[] res, int count)
        {
            if (CheckNulls)
            {
                bool checkNull1 = _inputs[0].AllowNull;
                bool checkNull2 = _inputs[1].AllowNull;
                char val1 = (checkNull1) ? _inputs[0].NullValue.CharValue : (char)0;
                long val2 = (checkNull2) ? _inputs[1].NullValue.Int64Value : (long)0;
                float nullValue = _output.NullValue.SingleValue;

                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((checkNull1 && val1 == col1[i]) || (checkNull2 && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = col1[i] * col2[i];
                }
            }

        }


        /// <summary>
        /// Every long value converts to decimal exactly, so the decimal result matches the long
        /// product digit for digit.
        /// </summary>
        internal override void Op(char[] col1, long[] col2, decimal[] res, int count)
        {
            if (CheckNulls)
            {
                bool checkNull1 = _inputs[0].AllowNull;
                bool checkNull2 = _inputs[1].AllowNull;
                char val1 = (checkNull1) ? _inputs[0].NullValue.CharValue : (char)0;
                long val2 = (checkNull2) ? _inputs[1].NullValue.Int64Value : (long)0;
                decimal nullValue = _output.NullValue.DecimalValue;

                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((checkNull1 && val1 == col1[i]) || (checkNull2 && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        res[i] = (decimal)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = (decimal)(col1[i] * col2[i]);
                }
            }

        }


        /// <summary>
        /// Multiplies a char column by an int column. The char is promoted to int, the product is
        /// computed as int and then widened to long, so 'A' (65) times -3 stores -195.
        /// </summary>
        internal override void Op(char[] col1, int[] col2, long[] res, int count)
        {
            if (CheckNulls)
            {
                bool checkNull1 = _inputs[0].AllowNull;
                bool checkNull2 = _inputs[1].AllowNull;
                char val1 = (checkNull1) ? _inputs[0].NullValue.CharValue : (char)0;
                int val2 = (checkNull2) ? _inputs[1].NullValue.Int32Value : (int)0;
                // The long sentinel written for null rows comes from the output column, not from
                // either input.
                long nullValue = _output.NullValue.Int64Value;

                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((checkNull1 && val1 == col1[i]) || (checkNull2 && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = col1[i] * col2[i];
                }
            }

        }


        /// <summary>
        /// Char times int is already an int, so the (int) cast does not change the value. In an
        /// unchecked context, products beyond int's range wrap.
        /// </summary>
        internal override void Op(char[] col1, int[] col2, int[] res, int count)
        {
            if (CheckNulls)
            {
                bool checkNull1 = _inputs[0].AllowNull;
                bool checkNull2 = _inputs[1].AllowNull;
                char val1 = (checkNull1) ? _inputs[0].NullValue.CharValue : (char)0;
                int val2 = (checkNull2) ? _inputs[1].NullValue.Int32Value : (int)0;
                int nullValue = _output.NullValue.Int32Value;

                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((checkNull1 && val1 == col1[i]) || (checkNull2 && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        res[i] = (int)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = (int)(col1[i] * col2[i]);
                }
            }

        }


        /// <summary>
        /// In an unchecked context the (short) cast keeps the low 16 bits, so 'd' (100) times 700,
        /// which is 70000, is stored as 4464.
        /// </summary>
        internal override void Op(char[] col1, int[] col2, short[] res, int count)
        {
            if (CheckNulls)
            {
                bool checkNull1 = _inputs[0].AllowNull;
                bool checkNull2 = _inputs[1].AllowNull;
                char val1 = (checkNull1) ? _inputs[0].NullValue.CharValue : (char)0;
                int val2 = (checkNull2) ? _inputs[1].NullValue.Int32Value : (int)0;
                short nullValue = _output.NullValue.Int16Value;

                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((checkNull1 && val1 == col1[i]) || (checkNull2 && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        res[i] = (short)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = (short)(col1[i] * col2[i]);
                }
            }

        }


        /// <summary>
        /// In an unchecked context the (sbyte) cast keeps the low 8 bits, so 'd' (100) times 3,
        /// which is 300, is stored as 44.
        /// </summary>
        internal override void Op(char[] col1, int[] col2, sbyte[] res, int count)
        {
            if (CheckNulls)
            {
                bool checkNull1 = _inputs[0].AllowNull;
                bool checkNull2 = _inputs[1].AllowNull;
                char val1 = (checkNull1) ? _inputs[0].NullValue.CharValue : (char)0;
                int val2 = (checkNull2) ? _inputs[1].NullValue.Int32Value : (int)0;
                sbyte nullValue = _output.NullValue.SByteValue;

                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((checkNull1 && val1 == col1[i]) || (checkNull2 && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        res[i] = (sbyte)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }

        }


        /// <summary>
        /// In an unchecked context the (byte) cast keeps the low 8 bits, so 'A' (65) times 5, which
        /// is 325, is stored as 69.
        /// </summary>
        internal override void Op(char[] col1, int[] col2, byte[] res, int count)
        {
            if (CheckNulls)
            {
                bool checkNull1 = _inputs[0].AllowNull;
                bool checkNull2 = _inputs[1].AllowNull;
                char val1 = (checkNull1) ? _inputs[0].NullValue.CharValue : (char)0;
                int val2 = (checkNull2) ? _inputs[1].NullValue.Int32Value : (int)0;
                byte nullValue = _output.NullValue.ByteValue;

                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((checkNull1 && val1 == col1[i]) || (checkNull2 && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        res[i] = (byte)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = (byte)(col1[i] * col2[i]);
                }
            }

        }


        /// <summary>
        /// A negative second value gives a negative int product, which the (char) cast wraps in an
        /// unchecked context. For example, 'A' (65) times -1, which is -65, is stored as code unit
        /// 65471 (U+FFBF).
        /// </summary>
        internal override void Op(char[] col1, int[] col2, char[] res, int count)
        {
            if (CheckNulls)
            {
                bool checkNull1 = _inputs[0].AllowNull;
                bool checkNull2 = _inputs[1].AllowNull;
                char val1 = (checkNull1) ? _inputs[0].NullValue.CharValue : (char)0;
                int val2 = (checkNull2) ? _inputs[1].NullValue.Int32Value : (int)0;
                char nullValue = _output.NullValue.CharValue;

                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((checkNull1 && val1 == col1[i]) || (checkNull2 && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        res[i] = (char)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = (char)(col1[i] * col2[i]);
                }
            }

        }


        /// <summary>
        /// The int product converts implicitly to double, and since double represents every int
        /// exactly, the stored value equals the int product.
        /// </summary>
        internal override void Op(char[] col1, int[] col2, double[] res, int count)
        {
            if (CheckNulls)
            {
                bool checkNull1 = _inputs[0].AllowNull;
                bool checkNull2 = _inputs[1].AllowNull;
                char val1 = (checkNull1) ? _inputs[0].NullValue.CharValue : (char)0;
                int val2 = (checkNull2) ? _inputs[1].NullValue.Int32Value : (int)0;
                double nullValue = _output.NullValue.DoubleValue;

                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((checkNull1 && val1 == col1[i]) || (checkNull2 && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = col1[i] * col2[i];
                }
            }

        }


        /// <summary>
        /// The int product converts implicitly to float. Values beyond 2^24 in magnitude can round,
        /// so code unit 1 times 16777217 is stored as 16777216.
        /// </summary>
        internal override void Op(char[] col1, int[] col2, float[] res, int count)
        {
            if (CheckNulls)
            {
                bool checkNull1 = _inputs[0].AllowNull;
                bool checkNull2 = _inputs[1].AllowNull;
                char val1 = (checkNull1) ? _inputs[0].NullValue.CharValue : (char)0;
                int val2 = (checkNull2) ? _inputs[1].NullValue.Int32Value : (int)0;
                float nullValue = _output.NullValue.SingleValue;

                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((checkNull1 && val1 == col1[i]) || (checkNull2 && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = col1[i] * col2[i];
                }
            }

        }


        /// <summary>
        /// Every int converts to decimal exactly, so the decimal result equals the int product.
        /// </summary>
        internal override void Op(char[] col1, int[] col2, decimal[] res, int count)
        {
            if (CheckNulls)
            {
                bool checkNull1 = _inputs[0].AllowNull;
                bool checkNull2 = _inputs[1].AllowNull;
                char val1 = (checkNull1) ? _inputs[0].NullValue.CharValue : (char)0;
                int val2 = (checkNull2) ? _inputs[1].NullValue.Int32Value : (int)0;
                decimal nullValue = _output.NullValue.DecimalValue;

                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((checkNull1 && val1 == col1[i]) || (checkNull2 && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        res[i] = (decimal)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = (decimal)(col1[i] * col2[i]);
                }
            }

        }


        /// <summary>
        /// Both operands are promoted to int before the multiply. The extremes are 65535 times
        /// 32767, which is 2147385345, and 65535 times -32768, which is -2147450880. Both lie
        /// inside int's range, so the int product never wraps and widening it to long is exact.
        /// </summary>
        internal override void Op(char[] col1, short[] col2, long[] res, int count)
        {
            if (CheckNulls)
            {
                bool checkNull1 = _inputs[0].AllowNull;
                bool checkNull2 = _inputs[1].AllowNull;
                char val1 = (checkNull1) ? _inputs[0].NullValue.CharValue : (char)0;
                short val2 = (checkNull2) ? _inputs[1].NullValue.Int16Value : (short)0;
                long nullValue = _output.NullValue.Int64Value;

                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((checkNull1 && val1 == col1[i]) || (checkNull2 && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = col1[i] * col2[i];
                }
            }

        }


        /// <summary>
        /// By the same bounds as the long-result overload, every char-times-short product fits in
        /// int, so it is stored with no cast.
        /// </summary>
        internal override void Op(char[] col1, short[] col2, int[] res, int count)
        {
            if (CheckNulls)
            {
                bool checkNull1 = _inputs[0].AllowNull;
                bool checkNull2 = _inputs[1].AllowNull;
                char val1 = (checkNull1) ? _inputs[0].NullValue.CharValue : (char)0;
                short val2 = (checkNull2) ? _inputs[1].NullValue.Int16Value : (short)0;
                int nullValue = _output.NullValue.Int32Value;

                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((checkNull1 && val1 == col1[i]) || (checkNull2 && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = col1[i] * col2[i];
                }
            }

        }


        /// <summary>
        /// In an unchecked context the (short) cast keeps the low 16 bits, so 'A' (65) times -1000,
        /// which is -65000, is stored as 536.
        /// </summary>
        internal override void Op(char[] col1, short[] col2, short[] res, int count)
        {
            if (CheckNulls)
            {
                bool checkNull1 = _inputs[0].AllowNull;
                bool checkNull2 = _inputs[1].AllowNull;
                char val1 = (checkNull1) ? _inputs[0].NullValue.CharValue : (char)0;
                short val2 = (checkNull2) ? _inputs[1].NullValue.Int16Value : (short)0;
                short nullValue = _output.NullValue.Int16Value;

                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((checkNull1 && val1 == col1[i]) || (checkNull2 && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        res[i] = (short)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = (short)(col1[i] * col2[i]);
                }
            }

        }


        /// <summary>
        /// In an unchecked context the (sbyte) cast keeps the low 8 bits, so 'A' (65) times -2,
        /// which is -130, is stored as 126.
        /// </summary>
        internal override void Op(char[] col1, short[] col2, sbyte[] res, int count)
        {
            if (CheckNulls)
            {
                bool checkNull1 = _inputs[0].AllowNull;
                bool checkNull2 = _inputs[1].AllowNull;
                char val1 = (checkNull1) ? _inputs[0].NullValue.CharValue : (char)0;
                short val2 = (checkNull2) ? _inputs[1].NullValue.Int16Value : (short)0;
                sbyte nullValue = _output.NullValue.SByteValue;

                for (int i = 0; i < count && !Cancelled; i++)
                {
                    // The test matches either input's sentinel, and a match writes the sbyte
                    // sentinel from the output column.
                    if ((checkNull1 && val1 == col1[i]) || (checkNull2 && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        res[i] = (sbyte)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                // With CheckNulls clear, every index up to count is multiplied unless Cancelled
                // becomes true first.
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }

        }
    }
}
