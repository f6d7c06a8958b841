/*
 * Multiplies a decimal left column element by element with a byte, char, double, float or decimal
 * right column, and writes each product into a result array of the element type the overload
 * names. Every Op overload has the same shape. When the isNull flag is set, it reads AllowNull and
 * the null sentinel of columns[0] and columns[1] and the sentinel of resultColumn. It then writes
 * the result sentinel for any row where an operand equals its column's sentinel. When the flag is
 * clear, it multiplies every row. Both loops recheck terminated before each row, so setting it
 * stops the work and leaves later res entries unchanged.
 */
namespace C1.DataEngine
{
    /// <summary>
    /// Holds no state of its own in these members: every Op reads the isNull, terminated, columns
    /// and resultColumn members and writes only into res. The decimal operand is converted to the
    /// right operand's type (or kept as is for decimal), which sets the arithmetic type and its
    /// rounding.
    /// </summary>
    internal class MultiplyBinary : BinaryOperation
    {
    #region Operator Method

        /// <summary>
        /// Truncates the decimal toward zero and converts it to byte, so 2.9M times 3 gives 2 * 3 =
        /// 6. A decimal that is still below 0 or above 255 after truncation makes the conversion
        /// throw OverflowException. The byte-by-byte product is an int of at most 255 * 255 =
        /// 65025, which always fits in char, so the narrowing keeps the full value.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, char[] res, int count)
        {
            if (isNull)
            {
                // The sentinels are read once per call rather than once per row. When a column
                // does not allow null, its sentinel is left at zero but never compared, because
                // the AllowNull test short-circuits, so a real zero in that column is multiplied
                // normally.
                bool isAllowNullColumn1 = columns[0].AllowNull;
                bool isAllowNullColumn2 = columns[1].AllowNull;
            	decimal nullValueOfColumn1 = isAllowNullColumn1 ? columns[0].NullValue.DecimalValue : 0M;
            	byte nullValueOfColumn2 = isAllowNullColumn2 ? columns[1].NullValue.ByteValue : (byte)0;
            	// The result sentinel is read through the accessor that matches res's element
            	// type; each overload below uses the accessor for its own result type.
            	char nullValue = resultColumn.NullValue.CharValue;

            	// col1, col2 and res must each hold at least count elements or the indexing throws
            	// IndexOutOfRangeException; a count of zero or less writes nothing.
            	for (int i = 0; i < count && !terminated; i++)
            	{
                    // A row is null if either operand matches its own column's sentinel. For
                    // example, with a column 1 sentinel of -1M, col1[i] = -1M writes the result
                    // sentinel and skips the multiplication, so the byte conversion that would
                    // throw for -1 is never reached.
                    if ((isAllowNullColumn1 && nullValueOfColumn1 == col1[i]) || (isAllowNullColumn2 && nullValueOfColumn2 == col2[i]))
                    {
                        res[i] = nullValue;
                        continue;
                    }
            		res[i] = (char)((byte)col1[i] * col2[i]);
            	}
            }
            else
            {
            	// With the isNull flag clear no sentinel is checked, so a value equal to a
            	// column's sentinel is multiplied like any other number.
            	for (int i = 0; i < count && !terminated; i++)
            	{
                    res[i] = (char)((byte)col1[i] * col2[i]);
            	}
            }
        }

        /// <summary>
        /// Same byte conversion as the char overload; the int product, at most 65025, converts to
        /// double exactly.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, double[] res, int count)
        {
            if (isNull)
            {
                bool isAllowNullColumn1 = columns[0].AllowNull;
                bool isAllowNullColumn2 = columns[1].AllowNull;
            	decimal nullValueOfColumn1 = isAllowNullColumn1 ? columns[0].NullValue.DecimalValue : 0M;
            	byte nullValueOfColumn2 = isAllowNullColumn2 ? columns[1].NullValue.ByteValue : (byte)0;
            	double nullValue = resultColumn.NullValue.DoubleValue;

            	for (int i = 0; i < count && !terminated; i++)
            	{
                    if ((isAllowNullColumn1 && nullValueOfColumn1 == col1[i]) || (isAllowNullColumn2 && nullValueOfColumn2 == col2[i]))
                    {
                        res[i] = nullValue;
                        continue;
                    }
            		// Only the whole part of the decimal takes part: 10.7M times 4 gives 10 * 4 =
            		// 40, not 42.8.
            		res[i] = (byte)col1[i] * col2[i];
            	}
            }
            else
            {
            	for (int i = 0; i < count && !terminated; i++)
            	{
                    res[i] = (byte)col1[i] * col2[i];
            	}
            }
        }

        /// <summary>
        /// The largest possible product, 65025, is below 2^24, so converting the int product to
        /// float never rounds.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, float[] res, int count)
        {
            if (isNull)
            {
                bool isAllowNullColumn1 = columns[0].AllowNull;
                bool isAllowNullColumn2 = columns[1].AllowNull;
            	decimal nullValueOfColumn1 = isAllowNullColumn1 ? columns[0].NullValue.DecimalValue : 0M;
            	byte nullValueOfColumn2 = isAllowNullColumn2 ? columns[1].NullValue.ByteValue : (byte)0;
            	float nullValue = resultColumn.NullValue.SingleValue;

            	for (int i = 0; i < count && !terminated; i++)
            	{
                    if ((isAllowNullColumn1 && nullValueOfColumn1 == col1[i]) || (isAllowNullColumn2 && nullValueOfColumn2 == col2[i]))
                    {
                        res[i] = nullValue;
                        continue;
                    }
            		res[i] = (byte)col1[i] * col2[i];
            	}
            }
            else
            {
            	for (int i = 0; i < count && !terminated; i++)
            	{
                    res[i] = (byte)col1[i] * col2[i];
            	}
            }
        }

        /// <summary>
        /// The int product widens implicitly to decimal, but the decimal operand's fraction was
        /// already dropped by the byte conversion, so 10.7M and 4 give 40M.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, decimal[] res, int count)
        {
            if (isNull)
            {
                bool isAllowNullColumn1 = columns[0].AllowNull;
                bool isAllowNullColumn2 = columns[1].AllowNull;
            	decimal nullValueOfColumn1 = isAllowNullColumn1 ? columns[0].NullValue.DecimalValue : 0M;
            	byte nullValueOfColumn2 = isAllowNullColumn2 ? columns[1].NullValue.ByteValue : (byte)0;
            	decimal nullValue = resultColumn.NullValue.DecimalValue;

            	for (int i = 0; i < count && !terminated; i++)
            	{
                    if ((isAllowNullColumn1 && nullValueOfColumn1 == col1[i]) || (isAllowNullColumn2 && nullValueOfColumn2 == col2[i]))
                    {
                        res[i] = nullValue;
                        continue;
                    }
            		res[i] = (byte)col1[i] * col2[i];
            	}
            }
            else
            {
            	for (int i = 0; i < count && !terminated; i++)
            	{
                    res[i] = (byte)col1[i] * col2[i];
            	}
            }
        }

        /// <summary>
        /// The decimal is truncated and converted to char, which throws OverflowException outside
        /// 0..65535. char times char is computed as int, and only that int is widened to long.
        /// Example: 3.99M and 'A' (65) give 3 * 65 = 195.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, long[] res, int count)
        {
            if (isNull)
            {
                bool isAllowNullColumn1 = columns[0].AllowNull;
                bool isAllowNullColumn2 = columns[1].AllowNull;
            	decimal nullValueOfColumn1 = isAllowNullColumn1 ? columns[0].NullValue.DecimalValue : 0M;
            	// The char sentinel is compared by code unit, so only the exact same character
            	// marks a row null.
            	char nullValueOfColumn2 = isAllowNullColumn2 ? columns[1].NullValue.CharValue : '\0';
            	long nullValue = resultColumn.NullValue.Int64Value;

            	for (int i = 0; i < count && !terminated; i++)
            	{
                    if ((isAllowNullColumn1 && nullValueOfColumn1 == col1[i]) || (isAllowNullColumn2 && nullValueOfColumn2 == col2[i]))
                    {
                        res[i] = nullValue;
                        continue;
                    }
            		res[i] = (char)col1[i] * col2[i];
            	}
            }
            else
            {
            	for (int i = 0; i < count && !terminated; i++)
            	{
                    res[i] = (char)col1[i] * col2[i];
            	}
            }
        }

        /// <summary>
        /// As in the long overload, the product is an int, here stored directly: 100.5M times
        /// (char)300 gives 100 * 300 = 30000.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, int[] res, int count)
        {
            if (isNull)
            {
                bool isAllowNullColumn1 = columns[0].AllowNull;
                bool isAllowNullColumn2 = columns[1].AllowNull;
            	decimal nullValueOfColumn1 = isAllowNullColumn1 ? columns[0].NullValue.DecimalValue : 0M;
            	char nullValueOfColumn2 = isAllowNullColumn2 ? columns[1].NullValue.CharValue : '\0';
            	int nullValue = resultColumn.NullValue.Int32Value;

            	for (int i = 0; i < count && !terminated; i++)
            	{
                    if ((isAllowNullColumn1 && nullValueOfColumn1 == col1[i]) || (isAllowNullColumn2 && nullValueOfColumn2 == col2[i]))
                    {
                        res[i] = nullValue;
                        continue;
                    }
            		res[i] = (char)col1[i] * col2[i];
            	}
            }
            else
            {
            	for (int i = 0; i < count && !terminated; i++)
            	{
                    res[i] = (char)col1[i] * col2[i];
            	}
            }
        }

        /// <summary>
        /// The int product is narrowed to short. In the default unchecked context only the low 16
        /// bits are kept, so 200 * 200 = 40000 is stored as -25536.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, short[] res, int count)
        {
            if (isNull)
            {
                bool isAllowNullColumn1 = columns[0].AllowNull;
                bool isAllowNullColumn2 = columns[1].AllowNull;
            	decimal nullValueOfColumn1 = isAllowNullColumn1 ? columns[0].NullValue.DecimalValue : 0M;
            	char nullValueOfColumn2 = isAllowNullColumn2 ? columns[1].NullValue.CharValue : '\0';
            	short nullValue = resultColumn.NullValue.Int16Value;

            	for (int i = 0; i < count && !terminated; i++)
            	{
                    if ((isAllowNullColumn1 && nullValueOfColumn1 == col1[i]) || (isAllowNullColumn2 && nullValueOfColumn2 == col2[i]))
                    {
                        res[i] = nullValue;
                        continue;
                    }
            		res[i] = (short)((char)col1[i] * col2[i]);
            	}
            }
            else
            {
            	for (int i = 0; i < count && !terminated; i++)
            	{
                    res[i] = (short)((char)col1[i] * col2[i]);
            	}
            }
        }

        /// <summary>
        /// Narrowing to sbyte keeps the low 8 bits in an unchecked context, so 10 * 13 = 130
        /// becomes -126.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, sbyte[] res, int count)
        {
            if (isNull)
            {
                bool isAllowNullColumn1 = columns[0].AllowNull;
                bool isAllowNullColumn2 = columns[1].AllowNull;
            	decimal nullValueOfColumn1 = isAllowNullColumn1 ? columns[0].NullValue.DecimalValue : 0M;
            	char nullValueOfColumn2 = isAllowNullColumn2 ? columns[1].NullValue.CharValue : '\0';
            	sbyte nullValue = resultColumn.NullValue.SByteValue;

            	for (int i = 0; i < count && !terminated; i++)
            	{
                    if ((isAllowNullColumn1 && nullValueOfColumn1 == col1[i]) || (isAllowNullColumn2 && nullValueOfColumn2 == col2[i]))
                    {
                        res[i] = nullValue;
                        continue;
                    }
            		res[i] = (sbyte)((char)col1[i] * col2[i]);
            	}
            }
            else
            {
            	for (int i = 0; i < count && !terminated; i++)
            	{
                    res[i] = (sbyte)((char)col1[i] * col2[i]);
            	}
            }
        }

        /// <summary>
        /// Narrowing to byte keeps the low 8 bits in an unchecked context, so 20 * 15 = 300 is
        /// stored as 44.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, byte[] res, int count)
        {
            if (isNull)
            {
                bool isAllowNullColumn1 = columns[0].AllowNull;
                bool isAllowNullColumn2 = columns[1].AllowNull;
            	decimal nullValueOfColumn1 = isAllowNullColumn1 ? columns[0].NullValue.DecimalValue : 0M;
            	char nullValueOfColumn2 = isAllowNullColumn2 ? columns[1].NullValue.CharValue : '\0';
            	byte nullValue = resultColumn.NullValue.ByteValue;

            	for (int i = 0; i < count && !terminated; i++)
            	{
                    if ((isAllowNullColumn1 && nullValueOfColumn1 == col1[i]) || (isAllowNullColumn2 && nullValueOfColumn2 == col2[i]))
                    {
                        res[i] = nullValue;
                        continue;
                    }
            		res[i] = (byte)((char)col1[i] * col2[i]);
            	}
            }
            else
            {
            	for (int i = 0; i < count && !terminated; i++)
            	{
                    res[i] = (byte)((char)col1[i] * col2[i]);
            	}
            }
        }

        /// <summary>
        /// Narrowed to char, the product keeps its low 16 bits in an unchecked context, so products
        /// up to 65535 are stored unchanged and larger ones wrap.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, char[] res, int count)
        {
            if (isNull)
            {
                bool isAllowNullColumn1 = columns[0].AllowNull;
                bool isAllowNullColumn2 = columns[1].AllowNull;
            	decimal nullValueOfColumn1 = isAllowNullColumn1 ? columns[0].NullValue.DecimalValue : 0M;
            	char nullValueOfColumn2 = isAllowNullColumn2 ? columns[1].NullValue.CharValue : '\0';
            	char nullValue = resultColumn.NullValue.CharValue;

            	for (int i = 0; i < count && !terminated; i++)
            	{
                    if ((isAllowNullColumn1 && nullValueOfColumn1 == col1[i]) || (isAllowNullColumn2 && nullValueOfColumn2 == col2[i]))
                    {
                        res[i] = nullValue;
                        continue;
                    }
            		res[i] = (char)((char)col1[i] * col2[i]);
            	}
            }
            else
            {
            	for (int i = 0; i < count && !terminated; i++)
            	{
                    res[i] = (char)((char)col1[i] * col2[i]);
            	}
            }
        }

        /// <summary>
        /// The int product converts to double exactly, since every int is representable in a
        /// double.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, double[] res, int count)
        {
            if (isNull)
            {
                bool isAllowNullColumn1 = columns[0].AllowNull;
                bool isAllowNullColumn2 = columns[1].AllowNull;
            	decimal nullValueOfColumn1 = isAllowNullColumn1 ? columns[0].NullValue.DecimalValue : 0M;
            	char nullValueOfColumn2 = isAllowNullColumn2 ? columns[1].NullValue.CharValue : '\0';
            	double nullValue = resultColumn.NullValue.DoubleValue;

            	for (int i = 0; i < count && !terminated; i++)
            	{
                    if ((isAllowNullColumn1 && nullValueOfColumn1 == col1[i]) || (isAllowNullColumn2 && nullValueOfColumn2 == col2[i]))
                    {
                        res[i] = nullValue;
                        continue;
                    }
            		res[i] = (char)col1[i] * col2[i];
            	}
            }
            else
            {
            	for (int i = 0; i < count && !terminated; i++)
            	{
                    res[i] = (char)col1[i] * col2[i];
            	}
            }
        }

        /// <summary>
        /// An int product above 2^24 (16777216) may round when converted to float; 3000 * 3000 =
        /// 9000000 is below that and is stored exactly.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, float[] res, int count)
        {
            if (isNull)
            {
                bool isAllowNullColumn1 = columns[0].AllowNull;
                bool isAllowNullColumn2 = columns[1].AllowNull;
            	decimal nullValueOfColumn1 = isAllowNullColumn1 ? columns[0].NullValue.DecimalValue : 0M;
            	char nullValueOfColumn2 = isAllowNullColumn2 ? columns[1].NullValue.CharValue : '\0';
            	float nullValue = resultColumn.NullValue.SingleValue;

            	for (int i = 0; i < count && !terminated; i++)
            	{
                    if ((isAllowNullColumn1 && nullValueOfColumn1 == col1[i]) || (isAllowNullColumn2 && nullValueOfColumn2 == col2[i]))
                    {
                        res[i] = nullValue;
                        continue;
                    }
            		res[i] = (char)col1[i] * col2[i];
            	}
            }
            else
            {
            	for (int i = 0; i < count && !terminated; i++)
            	{
                    res[i] = (char)col1[i] * col2[i];
            	}
            }
        }

        /// <summary>
        /// The int product widens exactly to decimal. The decimal operand's fraction is already
        /// lost in the char conversion, so 2.5M times 'a' (97) gives 2 * 97 = 194M.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, decimal[] res, int count)
        {
            if (isNull)
            {
                bool isAllowNullColumn1 = columns[0].AllowNull;
                bool isAllowNullColumn2 = columns[1].AllowNull;
            	decimal nullValueOfColumn1 = isAllowNullColumn1 ? columns[0].NullValue.DecimalValue : 0M;
            	char nullValueOfColumn2 = isAllowNullColumn2 ? columns[1].NullValue.CharValue : '\0';
            	decimal nullValue = resultColumn.NullValue.DecimalValue;

            	for (int i = 0; i < count && !terminated; i++)
            	{
                    if ((isAllowNullColumn1 && nullValueOfColumn1 == col1[i]) || (isAllowNullColumn2 && nullValueOfColumn2 == col2[i]))
                    {
                        res[i] = nullValue;
                        continue;
                    }
            		res[i] = (char)col1[i] * col2[i];
            	}
            }
            else
            {
            	for (int i = 0; i < count && !terminated; i++)
            	{
                    res[i] = (char)col1[i] * col2[i];
            	}
            }
        }

        /// <summary>
        /// The decimal is converted to double, which can round values with more significant digits
        /// than a double holds. The double product is then truncated toward zero, so 2.5M times 3.0
        /// gives 7.5 and stores 7, and a product of -7.5 would store -7.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, long[] res, int count)
        {
            if (isNull)
            {
                bool isAllowNullColumn1 = columns[0].AllowNull;
                bool isAllowNullColumn2 = columns[1].AllowNull;
            	decimal nullValueOfColumn1 = isAllowNullColumn1 ? columns[0].NullValue.DecimalValue : 0M;
            	// The double sentinel is matched with ==, so a NaN sentinel matches no row,
            	// because NaN == NaN is false.
            	double nullValueOfColumn2 = isAllowNullColumn2 ? columns[1].NullValue.DoubleValue : 0;
            	long nullValue = resultColumn.NullValue.Int64Value;

            	for (int i = 0; i < count && !terminated; i++)
            	{
                    if ((isAllowNullColumn1 && nullValueOfColumn1 == col1[i]) || (isAllowNullColumn2 && nullValueOfColumn2 == col2[i]))
                    {
                        res[i] = nullValue;
                        continue;
                    }
            		res[i] = (long)((double)col1[i] * col2[i]);
            	}
            }
            else
            {
            	for (int i = 0; i < count && !terminated; i++)
            	{
                    res[i] = (long)((double)col1[i] * col2[i]);
            	}
            }
        }

        /// <summary>
        /// Truncation happens after multiplying in double, not before as in the byte and char
        /// overloads, so 2.5M times 2.0 gives 5 rather than 2 * 2 = 4.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, int[] res, int count)
        {
            if (isNull)
            {
                bool isAllowNullColumn1 = columns[0].AllowNull;
                bool isAllowNullColumn2 = columns[1].AllowNull;
            	decimal nullValueOfColumn1 = isAllowNullColumn1 ? columns[0].NullValue.DecimalValue : 0M;
            	double nullValueOfColumn2 = isAllowNullColumn2 ? columns[1].NullValue.DoubleValue : 0;
            	int nullValue = resultColumn.NullValue.Int32Value;

            	for (int i = 0; i < count && !terminated; i++)
            	{
                    if ((isAllowNullColumn1 && nullValueOfColumn1 == col1[i]) || (isAllowNullColumn2 && nullValueOfColumn2 == col2[i]))
                    {
                        res[i] = nullValue;
                        continue;
                    }
            		res[i] = (int)((double)col1[i] * col2[i]);
            	}
            }
            else
            {
            	for (int i = 0; i < count && !terminated; i++)
            	{
                    res[i] = (int)((double)col1[i] * col2[i]);
            	}
            }
        }

        /// <summary>
        /// The double product is truncated toward zero to short. For a product outside the short
        /// range, C# does not define the result of this conversion in an unchecked context.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, short[] res, int count)
        {
            if (isNull)
            {
                bool isAllowNullColumn1 = columns[0].AllowNull;
                bool isAllowNullColumn2 = columns[1].AllowNull;
            	decimal nullValueOfColumn1 = isAllowNullColumn1 ? columns[0].NullValue.DecimalValue : 0M;
            	double nullValueOfColumn2 = isAllowNullColumn2 ? columns[1].NullValue.DoubleValue : 0;
            	short nullValue = resultColumn.NullValue.Int16Value;

            	for (int i = 0; i < count && !terminated; i++)
            	{
                    if ((isAllowNullColumn1 && nullValueOfColumn1 == col1[i]) || (isAllowNullColumn2 && nullValueOfColumn2 == col2[i]))
                    {
                        res[i] = nullValue;
                        continue;
                    }
            		res[i] = (short)((double)col1[i] * col2[i]);
            	}
            }
            else
            {
            	for (int i = 0; i < count && !terminated; i++)
            	{
                    res[i] = (short)((double)col1[i] * col2[i]);
            	}
            }
        }

        /// <summary>
        /// The fraction is cut toward zero after the double multiply: 1.5M times -3.0 is -4.5,
        /// stored as -4.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, sbyte[] res, int count)
        {
            if (isNull)
            {
                bool isAllowNullColumn1 = columns[0].AllowNull;
                bool isAllowNullColumn2 = columns[1].AllowNull;
            	decimal nullValueOfColumn1 = isAllowNullColumn1 ? columns[0].NullValue.DecimalValue : 0M;
            	double nullValueOfColumn2 = isAllowNullColumn2 ? columns[1].NullValue.DoubleValue : 0;
            	sbyte nullValue = resultColumn.NullValue.SByteValue;

            	for (int i = 0; i < count && !terminated; i++)
            	{
                    if ((isAllowNullColumn1 && nullValueOfColumn1 == col1[i]) || (isAllowNullColumn2 && nullValueOfColumn2 == col2[i]))
                    {
                        res[i] = nullValue;
                        continue;
                    }
            		res[i] = (sbyte)((double)col1[i] * col2[i]);
            	}
            }
            else
            {
            	for (int i = 0; i < count && !terminated; i++)
            	{
                    res[i] = (sbyte)((double)col1[i] * col2[i]);
            	}
            }
        }

        /// <summary>
        /// Small products vanish under truncation: 0.5M times 1.9 is 0.95, which stores 0.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, byte[] res, int count)
        {
            if (isNull)
            {
                bool isAllowNullColumn1 = columns[0].AllowNull;
                bool isAllowNullColumn2 = columns[1].AllowNull;
            	decimal nullValueOfColumn1 = isAllowNullColumn1 ? columns[0].NullValue.DecimalValue : 0M;
            	double nullValueOfColumn2 = isAllowNullColumn2 ? columns[1].NullValue.DoubleValue : 0;
            	byte nullValue = resultColumn.NullValue.ByteValue;

            	for (int i = 0; i < count && !terminated; i++)
            	{
                    if ((isAllowNullColumn1 && nullValueOfColumn1 == col1[i]) || (isAllowNullColumn2 && nullValueOfColumn2 == col2[i]))
                    {
                        res[i] = nullValue;
                        continue;
                    }
            		res[i] = (byte)((double)col1[i] * col2[i]);
            	}
            }
            else
            {
            	for (int i = 0; i < count && !terminated; i++)
            	{
                    res[i] = (byte)((double)col1[i] * col2[i]);
            	}
            }
        }

        /// <summary>
        /// The double product is truncated to a whole number and stored as a char code, so 6.5M
        /// times 10.0 gives 65, the code of 'A'.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, char[] res, int count)
        {
            if (isNull)
            {
                bool isAllowNullColumn1 = columns[0].AllowNull;
                bool isAllowNullColumn2 = columns[1].AllowNull;
            	decimal nullValueOfColumn1 = isAllowNullColumn1 ? columns[0].NullValue.DecimalValue : 0M;
            	double nullValueOfColumn2 = isAllowNullColumn2 ? columns[1].NullValue.DoubleValue : 0;
            	char nullValue = resultColumn.NullValue.CharValue;

            	for (int i = 0; i < count && !terminated; i++)
            	{
                    if ((isAllowNullColumn1 && nullValueOfColumn1 == col1[i]) || (isAllowNullColumn2 && nullValueOfColumn2 == col2[i]))
                    {
                        res[i] = nullValue;
                        continue;
                    }
            		res[i] = (char)((double)col1[i] * col2[i]);
            	}
            }
            else
            {
            	for (int i = 0; i < count && !terminated; i++)
            	{
                    res[i] = (char)((double)col1[i] * col2[i]);
            	}
            }
        }

        /// <summary>
        /// Both operands end up as double, so the result carries double rounding rather than
        /// decimal precision; for example, 0.1M becomes the nearest double to 0.1 before the
        /// multiply.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, double[] res, int count)
        {
            if (isNull)
            {
                bool isAllowNullColumn1 = columns[0].AllowNull;
                bool isAllowNullColumn2 = columns[1].AllowNull;
            	decimal nullValueOfColumn1 = isAllowNullColumn1 ? columns[0].NullValue.DecimalValue : 0M;
            	double nullValueOfColumn2 = isAllowNullColumn2 ? columns[1].NullValue.DoubleValue : 0;
            	double nullValue = resultColumn.NullValue.DoubleValue;

            	for (int i = 0; i < count && !terminated; i++)
            	{
                    if ((isAllowNullColumn1 && nullValueOfColumn1 == col1[i]) || (isAllowNullColumn2 && nullValueOfColumn2 == col2[i]))
                    {
                        res[i] = nullValue;
                        continue;
                    }
            		res[i] = (double)((double)col1[i] * col2[i]);
            	}
            }
            else
            {
            	for (int i = 0; i < count && !terminated; i++)
            	{
                    res[i] = (double)((double)col1[i] * col2[i]);
            	}
            }
        }

        /// <summary>
        /// The product is formed in double and rounded to float only once, at the final conversion.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, float[] res, int count)
        {
            if (isNull)
            {
                bool isAllowNullColumn1 = columns[0].AllowNull;
                bool isAllowNullColumn2 = columns[1].AllowNull;
            	decimal nullValueOfColumn1 = isAllowNullColumn1 ? columns[0].NullValue.DecimalValue : 0M;
            	double nullValueOfColumn2 = isAllowNullColumn2 ? columns[1].NullValue.DoubleValue : 0;
            	float nullValue = resultColumn.NullValue.SingleValue;

            	for (int i = 0; i < count && !terminated; i++)
            	{
                    if ((isAllowNullColumn1 && nullValueOfColumn1 == col1[i]) || (isAllowNullColumn2 && nullValueOfColumn2 == col2[i]))
                    {
                        res[i] = nullValue;
                        continue;
                    }
            		res[i] = (float)((double)col1[i] * col2[i]);
            	}
            }
            else
            {
            	for (int i = 0; i < count && !terminated; i++)
            	{
                    res[i] = (float)((double)col1[i] * col2[i]);
            	}
            }
        }

        /// <summary>
        /// The result passes through double even though the target is decimal, so it holds at most
        /// double precision. Converting a NaN, an infinity or a double beyond decimal's range to
        /// decimal throws OverflowException.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, decimal[] res, int count)
        {
            if (isNull)
            {
                bool isAllowNullColumn1 = columns[0].AllowNull;
                bool isAllowNullColumn2 = columns[1].AllowNull;
            	decimal nullValueOfColumn1 = isAllowNullColumn1 ? columns[0].NullValue.DecimalValue : 0M;
            	double nullValueOfColumn2 = isAllowNullColumn2 ? columns[1].NullValue.DoubleValue : 0;
            	decimal nullValue = resultColumn.NullValue.DecimalValue;

            	for (int i = 0; i < count && !terminated; i++)
            	{
                    if ((isAllowNullColumn1 && nullValueOfColumn1 == col1[i]) || (isAllowNullColumn2 && nullValueOfColumn2 == col2[i]))
                    {
                        res[i] = nullValue;
                        continue;
                    }
            		res[i] = (decimal)((double)col1[i] * col2[i]);
            	}
            }
            else
            {
            	for (int i = 0; i < count && !terminated; i++)
            	{
                    res[i] = (decimal)((double)col1[i] * col2[i]);
            	}
            }
        }

        /// <summary>
        /// The decimal is converted to float, keeping about 7 significant digits, and the product
        /// is formed in float before truncation toward zero. For example, 123456789M becomes the
        /// float 123456792, so multiplying by 1f stores 123456792.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, long[] res, int count)
        {
            if (isNull)
            {
                bool isAllowNullColumn1 = columns[0].AllowNull;
                bool isAllowNullColumn2 = columns[1].AllowNull;
            	decimal nullValueOfColumn1 = isAllowNullColumn1 ? columns[0].NullValue.DecimalValue : 0M;
            	// The float sentinel is compared exactly with each float value; a column value
            	// that merely rounds close to it does not count as null.
            	float nullValueOfColumn2 = isAllowNullColumn2 ? columns[1].NullValue.SingleValue : 0;
            	long nullValue = resultColumn.NullValue.Int64Value;

            	for (int i = 0; i < count && !terminated; i++)
            	{
                    if ((isAllowNullColumn1 && nullValueOfColumn1 == col1[i]) || (isAllowNullColumn2 && nullValueOfColumn2 == col2[i]))
                    {
                        res[i] = nullValue;
                        continue;
                    }
            		res[i] = (long)((float)col1[i] * col2[i]);
            	}
            }
            else
            {
            	for (int i = 0; i < count && !terminated; i++)
            	{
                    res[i] = (long)((float)col1[i] * col2[i]);
            	}
            }
        }

        /// <summary>
        /// The float product keeps its fraction until the final cast: 2.5M times 1.5f is 3.75,
        /// stored as 3.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, int[] res, int count)
        {
            if (isNull)
            {
                bool isAllowNullColumn1 = columns[0].AllowNull;
                bool isAllowNullColumn2 = columns[1].AllowNull;
            	decimal nullValueOfColumn1 = isAllowNullColumn1 ? columns[0].NullValue.DecimalValue : 0M;
            	float nullValueOfColumn2 = isAllowNullColumn2 ? columns[1].NullValue.SingleValue : 0;
            	int nullValue = resultColumn.NullValue.Int32Value;

            	for (int i = 0; i < count && !terminated; i++)
            	{
                    if ((isAllowNullColumn1 && nullValueOfColumn1 == col1[i]) || (isAllowNullColumn2 && nullValueOfColumn2 == col2[i]))
                    {
                        res[i] = nullValue;
                        continue;
                    }
            		res[i] = (int)((float)col1[i] * col2[i]);
            	}
            }
            else
            {
            	for (int i = 0; i < count && !terminated; i++)
            	{
                    res[i] = (int)((float)col1[i] * col2[i]);
            	}
            }
        }

        /// <summary>
        /// The float product is truncated toward zero and then narrowed to short; for a product
        /// outside the short range, the result of the conversion is not defined in an unchecked
        /// context.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, short[] res, int count)
        {
            if (isNull)
            {
                bool isAllowNullColumn1 = columns[0].AllowNull;
                bool isAllowNullColumn2 = columns[1].AllowNull;
            	decimal nullValueOfColumn1 = isAllowNullColumn1 ? columns[0].NullValue.DecimalValue : 0M;
            	float nullValueOfColumn2 = isAllowNullColumn2 ? columns[1].NullValue.SingleValue : 0;
            	short nullValue = resultColumn.NullValue.Int16Value;

            	for (int i = 0; i < count && !terminated; i++)
            	{
                    if ((isAllowNullColumn1 && nullValueOfColumn1 == col1[i]) || (isAllowNullColumn2 && nullValueOfColumn2 == col2[i]))
                    {
                        res[i] = nullValue;
                        continue;
                    }
            		res[i] = (short)((float)col1[i] * col2[i]);
            	}
            }
            else
            {
            	for (int i = 0; i < count && !terminated; i++)
            	{
                    res[i] = (short)((float)col1[i] * col2[i]);
            	}
            }
        }

        /// <summary>
        /// Truncation goes toward zero for negative products too: -0.5M times 3f is -1.5, stored as
        /// -1.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, sbyte[] res, int count)
        {
            if (isNull)
            {
                bool isAllowNullColumn1 = columns[0].AllowNull;
                bool isAllowNullColumn2 = columns[1].AllowNull;
            	decimal nullValueOfColumn1 = isAllowNullColumn1 ? columns[0].NullValue.DecimalValue : 0M;
            	float nullValueOfColumn2 = isAllowNullColumn2 ? columns[1].NullValue.SingleValue : 0;
            	sbyte nullValue = resultColumn.NullValue.SByteValue;

            	for (int i = 0; i < count && !terminated; i++)
            	{
                    if ((isAllowNullColumn1 && nullValueOfColumn1 == col1[i]) || (isAllowNullColumn2 && nullValueOfColumn2 == col2[i]))
                    {
                        res[i] = nullValue;
                        continue;
                    }
            		res[i] = (sbyte)((float)col1[i] * col2[i]);
            	}
            }
            else
            {
            	for (int i = 0; i < count && !terminated; i++)
            	{
                    res[i] = (sbyte)((float)col1[i] * col2[i]);
            	}
            }
        }

        /// <summary>
        /// The float product is truncated toward zero before being stored as byte, so 0.9M times 2f
        /// is 1.8, stored as 1.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, byte[] res, int count)
        {
            if (isNull)
            {
                bool isAllowNullColumn1 = columns[0].AllowNull;
                bool isAllowNullColumn2 = columns[1].AllowNull;
            	decimal nullValueOfColumn1 = isAllowNullColumn1 ? columns[0].NullValue.DecimalValue : 0M;
            	float nullValueOfColumn2 = isAllowNullColumn2 ? columns[1].NullValue.SingleValue : 0;
            	byte nullValue = resultColumn.NullValue.ByteValue;

            	for (int i = 0; i < count && !terminated; i++)
            	{
                    if ((isAllowNullColumn1 && nullValueOfColumn1 == col1[i]) || (isAllowNullColumn2 && nullValueOfColumn2 == col2[i]))
                    {
                        res[i] = nullValue;
                        continue;
                    }
            		res[i] = (byte)((float)col1[i] * col2[i]);
            	}
            }
            else
            {
            	for (int i = 0; i < count && !terminated; i++)
            	{
                    res[i] = (byte)((float)col1[i] * col2[i]);
            	}
            }
        }

        /// <summary>
        /// The truncated float product becomes a char code, so 6.5M times 10f gives 65, the code of
        /// 'A'.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, char[] res, int count)
        {
            if (isNull)
            {
                bool isAllowNullColumn1 = columns[0].AllowNull;
                bool isAllowNullColumn2 = columns[1].AllowNull;
            	decimal nullValueOfColumn1 = isAllowNullColumn1 ? columns[0].NullValue.DecimalValue : 0M;
            	float nullValueOfColumn2 = isAllowNullColumn2 ? columns[1].NullValue.SingleValue : 0;
            	char nullValue = resultColumn.NullValue.CharValue;

            	for (int i = 0; i < count && !terminated; i++)
            	{
                    if ((isAllowNullColumn1 && nullValueOfColumn1 == col1[i]) || (isAllowNullColumn2 && nullValueOfColumn2 == col2[i]))
                    {
                        res[i] = nullValue;
                        continue;
                    }
            		res[i] = (char)((float)col1[i] * col2[i]);
            	}
            }
            else
            {
            	for (int i = 0; i < count && !terminated; i++)
            	{
                    res[i] = (char)((float)col1[i] * col2[i]);
            	}
            }
        }

        /// <summary>
        /// The float product is rounded to float and only then widened to double, so the stored
        /// double has only float precision: 0.1M times 1f stores 0.100000001490116..., not 0.1.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, double[] res, int count)
        {
            if (isNull)
            {
                bool isAllowNullColumn1 = columns[0].AllowNull;
                bool isAllowNullColumn2 = columns[1].AllowNull;
            	decimal nullValueOfColumn1 = isAllowNullColumn1 ? columns[0].NullValue.DecimalValue : 0M;
            	float nullValueOfColumn2 = isAllowNullColumn2 ? columns[1].NullValue.SingleValue : 0;
            	double nullValue = resultColumn.NullValue.DoubleValue;

            	for (int i = 0; i < count && !terminated; i++)
            	{
                    if ((isAllowNullColumn1 && nullValueOfColumn1 == col1[i]) || (isAllowNullColumn2 && nullValueOfColumn2 == col2[i]))
                    {
                        res[i] = nullValue;
                        continue;
                    }
            		res[i] = (float)((float)col1[i] * col2[i]);
            	}
            }
            else
            {
            	for (int i = 0; i < count && !terminated; i++)
            	{
                    res[i] = (float)((float)col1[i] * col2[i]);
            	}
            }
        }

        /// <summary>
        /// Both operands are floats by the time they are multiplied, so the decimal's extra digits
        /// beyond float precision do not reach the result.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, float[] res, int count)
        {
            if (isNull)
            {
                bool isAllowNullColumn1 = columns[0].AllowNull;
                bool isAllowNullColumn2 = columns[1].AllowNull;
            	decimal nullValueOfColumn1 = isAllowNullColumn1 ? columns[0].NullValue.DecimalValue : 0M;
            	float nullValueOfColumn2 = isAllowNullColumn2 ? columns[1].NullValue.SingleValue : 0;
            	float nullValue = resultColumn.NullValue.SingleValue;

            	for (int i = 0; i < count && !terminated; i++)
            	{
                    if ((isAllowNullColumn1 && nullValueOfColumn1 == col1[i]) || (isAllowNullColumn2 && nullValueOfColumn2 == col2[i]))
                    {
                        res[i] = nullValue;
                        continue;
                    }
            		res[i] = (float)((float)col1[i] * col2[i]);
            	}
            }
            else
            {
            	for (int i = 0; i < count && !terminated; i++)
            	{
                    res[i] = (float)((float)col1[i] * col2[i]);
            	}
            }
        }

        /// <summary>
        /// Converting the float product to decimal throws OverflowException for NaN, infinity or
        /// magnitudes beyond decimal's range, since a float can reach about 3.4e38 and a decimal
        /// only about 7.9e28.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, decimal[] res, int count)
        {
            if (isNull)
            {
                bool isAllowNullColumn1 = columns[0].AllowNull;
                bool isAllowNullColumn2 = columns[1].AllowNull;
            	decimal nullValueOfColumn1 = isAllowNullColumn1 ? columns[0].NullValue.DecimalValue : 0M;
            	float nullValueOfColumn2 = isAllowNullColumn2 ? columns[1].NullValue.SingleValue : 0;
            	decimal nullValue = resultColumn.NullValue.DecimalValue;

            	for (int i = 0; i < count && !terminated; i++)
            	{
                    if ((isAllowNullColumn1 && nullValueOfColumn1 == col1[i]) || (isAllowNullColumn2 && nullValueOfColumn2 == col2[i]))
                    {
                        res[i] = nullValue;
                        continue;
                    }
            		res[i] = (decimal)((float)col1[i] * col2[i]);
            	}
            }
            else
            {
            	for (int i = 0; i < count && !terminated; i++)
            	{
                    res[i] = (decimal)((float)col1[i] * col2[i]);
            	}
            }
        }

        /// <summary>
        /// The product is computed in decimal with no intermediate conversion, so fractions survive
        /// until the final cast: 2.5M times 2.5M is 6.25M, stored as 6. Decimal multiplication
        /// throws OverflowException if the product exceeds decimal's range, and the long cast
        /// throws if the truncated value lies outside the long range.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, long[] res, int count)
        {
            if (isNull)
            {
                bool isAllowNullColumn1 = columns[0].AllowNull;
                bool isAllowNullColumn2 = columns[1].AllowNull;
            	// Decimal == compares numeric value and ignores scale, so a sentinel of 0M also
            	// matches a stored 0.00M.
            	decimal nullValueOfColumn1 = isAllowNullColumn1 ? columns[0].NullValue.DecimalValue : 0M;
            	decimal nullValueOfColumn2 = isAllowNullColumn2 ? columns[1].NullValue.DecimalValue : 0M;
            	long nullValue = resultColumn.NullValue.Int64Value;

            	for (int i = 0; i < count && !terminated; i++)
            	{
                    // Either operand alone can make the row null; with both sentinels set, a row
                    // matching both still writes the result sentinel just once.
                    if ((isAllowNullColumn1 && nullValueOfColumn1 == col1[i]) || (isAllowNullColumn2 && nullValueOfColumn2 == col2[i]))
                    {
                        res[i] = nullValue;
                        continue;
                    }
            		res[i] = (long)(col1[i] * col2[i]);
            	}
            }
            else
            {
            	for (int i = 0; i < count && !terminated; i++)
            	{
                    res[i] = (long)(col1[i] * col2[i]);
            	}
            }
        }
#endregion //Operator Method
    }
}
