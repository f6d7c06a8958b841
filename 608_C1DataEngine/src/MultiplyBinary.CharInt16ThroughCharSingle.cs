/*
 * Each Op overload multiplies, element by element, a char column by a second column of short,
 * sbyte, byte, char, double or float values, and stores each product, converted to the type of the
 * result array, in res. Each overload walks indexes 0 to count - 1 and stops early once the shared
 * _cancelled flag is true, leaving the remaining slots of res untouched. When the _allowNull field
 * is set, an overload first reads the null sentinels from _columns[0], _columns[1] and
 * _resultColumn. Any row whose operand equals its own column's sentinel then gets the result
 * column's sentinel instead of a product. The arithmetic follows C# promotion rules. Integer
 * operands multiply as int unless one is cast to long first, and double or float operands make the
 * product floating point before any narrowing cast.
 */
#region Using directives

using SmartAssembly.Attributes;
using System.Reflection;

#endregion

namespace C1.DataEngine
{
    [Obfuscation(Exclude=true, ApplyToMembers=true), DoNotObfuscateType]
    internal partial class MultiplyBinary : BinaryOperation
    {
        /// <summary>
        /// Char by short into decimal. Both operands promote to int, and the extreme products fit
        /// in int: 65535 * 32767 = 2,147,385,345 and 65535 * -32768 = -2,147,450,880. The int
        /// product is therefore exact before it is converted to decimal; for example 'A' (65) *
        /// -300 gives -19500m.
        /// </summary>
        internal override void Op(char[] col1, short[] col2, decimal[] res, int count)
        {
            // _allowNull is tested once per call, not once per row. When it is false, the plain
            // loop below multiplies every row from 0 to count - 1 with no sentinel comparisons.
            if (_allowNull)
            {
                // Each operand's AllowNull is cached before the loop, so column state is not
                // re-read for every row. A column whose AllowNull is false is never compared
                // against a sentinel.
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                // The '\0' and zero fallbacks are placeholders only. The && in the row test
                // short-circuits on a false AllowNull flag, so these values are never compared
                // against data.
                char val1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
                short val2 = allowNull2 ? _columns[1].NullValue.shortValue : (short) 0;
                // The result sentinel is read from the decimal field of the result column's
                // NullValue, matching the element type of res. It is written unchanged into every
                // row judged null.
                decimal nullValue = _resultColumn.NullValue.decimalValue;
                // Two things bound the loop. count must not exceed the length of col1, col2 or
                // res, or indexing throws IndexOutOfRangeException, and a count of zero or less
                // writes nothing. Once _cancelled is true the loop exits, and res keeps its
                // earlier contents from that index on.
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // && binds tighter than ||, so the test reads (allowNull1 && match1) ||
                    // (allowNull2 && match2). A row is null when either operand holds its own
                    // column's sentinel. A sentinel-like value in a column whose AllowNull is
                    // false is multiplied like any other value.
                    if (allowNull1 && val1 == col1[i] ||
                        allowNull2 && val2 == col2[i])
                    {
                        // A null operand yields the result sentinel instead of a product, and
                        // continue skips the multiply, so a sentinel never enters the arithmetic.
                        res[i] = nullValue;
                        continue;
                    }

                    res[i] = (decimal) (col1[i] * col2[i]);
                }
            }
            else
            {
                // This loop computes the same product as the flagged branch without any sentinel
                // checks, and it still honours cancellation.
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Char by sbyte into long. The product is computed in int and only then widened, so
        /// results stay between 65535 * -128 = -8,388,480 and 65535 * 127 = 8,322,945; for example
        /// 200 * -5 gives -1000.
        /// </summary>
        internal override void Op(char[] col1, sbyte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                char val1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
                sbyte val2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte) 0;
                // Null rows receive the result column's long sentinel, which is read once before
                // the loop.
                long nullValue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && val1 == col1[i] ||
                        allowNull2 && val2 == col2[i])
                    {
                        res[i] = nullValue;
                        continue;
                    }

                    // The widening from int to long is implicit, and no cast is needed because
                    // every char-by-sbyte product already fits in int.
                    res[i] = col1[i] * col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] * col2[i];
            }
        }

        /// <summary>
        /// Char by sbyte into int. The int product is assigned directly, and its range of
        /// -8,388,480 to 8,322,945 always fits, so no conversion takes place.
        /// </summary>
        internal override void Op(char[] col1, sbyte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                char val1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
                sbyte val2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte) 0;
                int nullValue = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && val1 == col1[i] ||
                        allowNull2 && val2 == col2[i])
                    {
                        res[i] = nullValue;
                        continue;
                    }

                    res[i] = col1[i] * col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] * col2[i];
            }
        }

        /// <summary>
        /// Char by sbyte into short. The int product is narrowed by a cast that keeps the low 16
        /// bits in an unchecked context, so 1000 * 100 = 100000 becomes -31072 (100000 - 131072).
        /// Under checked arithmetic, an out-of-range product throws OverflowException instead.
        /// </summary>
        internal override void Op(char[] col1, sbyte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                char val1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
                sbyte val2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte) 0;
                // The result sentinel comes from the short field of NullValue so that it matches
                // res. It is stored as is and never passes through the narrowing cast.
                short nullValue = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && val1 == col1[i] ||
                        allowNull2 && val2 == col2[i])
                    {
                        res[i] = nullValue;
                        continue;
                    }

                    // In-range products pass through unchanged; for example 65 * 100 gives 6500.
                    res[i] = (short) (col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Char by sbyte into sbyte. Only the low 8 bits of the int product survive the cast, read
        /// as signed, so 65 * 2 = 130 becomes -126, while 65 * 1 stays 65.
        /// </summary>
        internal override void Op(char[] col1, sbyte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                char val1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
                sbyte val2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte) 0;
                sbyte nullValue = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && val1 == col1[i] ||
                        allowNull2 && val2 == col2[i])
                    {
                        res[i] = nullValue;
                        continue;
                    }

                    // The bits kept are the same in both branches, so a row gives the same
                    // narrowed value whether or not _allowNull is set, unless it is judged null.
                    res[i] = (sbyte) (col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Char by sbyte into byte. A negative product keeps its low byte, so 65 * -1 = -65 becomes
        /// 191 (256 - 65), and 16 * 17 = 272 becomes 16.
        /// </summary>
        internal override void Op(char[] col1, sbyte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                char val1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
                sbyte val2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte) 0;
                byte nullValue = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && val1 == col1[i] ||
                        allowNull2 && val2 == col2[i])
                    {
                        res[i] = nullValue;
                        continue;
                    }

                    res[i] = (byte) (col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Char by sbyte into char. The int product is cut to its low 16 bits and read as an
        /// unsigned code unit. A negative product such as 65 * -1 = -65 becomes code 65471 (65536 -
        /// 65), while 65 * 1 gives 'A' back.
        /// </summary>
        internal override void Op(char[] col1, sbyte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                char val1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
                sbyte val2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte) 0;
                // The char sentinel of the result column is stored directly, so null rows hold
                // that code unit rather than any product.
                char nullValue = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && val1 == col1[i] ||
                        allowNull2 && val2 == col2[i])
                    {
                        res[i] = nullValue;
                        continue;
                    }

                    res[i] = (char) (col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Char by sbyte into double. The int product converts to double without loss, since every
        /// int is representable as a double; for example 300 * -7 gives -2100.0.
        /// </summary>
        internal override void Op(char[] col1, sbyte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                char val1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
                sbyte val2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte) 0;
                double nullValue = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && val1 == col1[i] ||
                        allowNull2 && val2 == col2[i])
                    {
                        res[i] = nullValue;
                        continue;
                    }

                    res[i] = col1[i] * col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] * col2[i];
            }
        }

        /// <summary>
        /// Char by sbyte into float. The int product converts implicitly to float, and the largest
        /// magnitude, 8,388,480, is below 2^24 = 16,777,216, so every product of these operand
        /// types is exact in float.
        /// </summary>
        internal override void Op(char[] col1, sbyte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                char val1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
                sbyte val2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte) 0;
                float nullValue = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && val1 == col1[i] ||
                        allowNull2 && val2 == col2[i])
                    {
                        res[i] = nullValue;
                        continue;
                    }

                    res[i] = col1[i] * col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] * col2[i];
            }
        }

        /// <summary>
        /// Char by sbyte into decimal. The exact int product is converted explicitly, and the
        /// conversion from int to decimal never loses digits, so 1000 * -128 gives -128000m.
        /// </summary>
        internal override void Op(char[] col1, sbyte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                char val1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
                sbyte val2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte) 0;
                decimal nullValue = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && val1 == col1[i] ||
                        allowNull2 && val2 == col2[i])
                    {
                        res[i] = nullValue;
                        continue;
                    }

                    res[i] = (decimal) (col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Char by byte into long. Both operands are unsigned, so the int product lies between 0
        /// and 65535 * 255 = 16,711,425, and widening it to long changes nothing; for example 1000
        /// * 255 gives 255000.
        /// </summary>
        internal override void Op(char[] col1, byte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                char val1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
                // The byte sentinel is compared only against the byte column. If that column's
                // AllowNull is false, the (byte) 0 placeholder is skipped by the short-circuit.
                byte val2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte) 0;
                long nullValue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && val1 == col1[i] ||
                        allowNull2 && val2 == col2[i])
                    {
                        res[i] = nullValue;
                        continue;
                    }

                    res[i] = col1[i] * col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] * col2[i];
            }
        }

        /// <summary>
        /// Char by byte into int. The product is assigned directly because it never exceeds
        /// 16,711,425 and is never negative.
        /// </summary>
        internal override void Op(char[] col1, byte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                char val1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
                byte val2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte) 0;
                int nullValue = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && val1 == col1[i] ||
                        allowNull2 && val2 == col2[i])
                    {
                        res[i] = nullValue;
                        continue;
                    }

                    res[i] = col1[i] * col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] * col2[i];
            }
        }

        /// <summary>
        /// Char by byte into short. Products above 32767 wrap in an unchecked cast, so 300 * 200 =
        /// 60000 becomes -5536 (60000 - 65536).
        /// </summary>
        internal override void Op(char[] col1, byte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                char val1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
                byte val2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte) 0;
                short nullValue = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && val1 == col1[i] ||
                        allowNull2 && val2 == col2[i])
                    {
                        res[i] = nullValue;
                        continue;
                    }

                    res[i] = (short) (col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Char by byte into sbyte. 10 * 20 = 200 keeps its low byte, read as signed -56, and
        /// products of 127 or less pass through unchanged.
        /// </summary>
        internal override void Op(char[] col1, byte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                char val1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
                byte val2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte) 0;
                sbyte nullValue = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && val1 == col1[i] ||
                        allowNull2 && val2 == col2[i])
                    {
                        res[i] = nullValue;
                        continue;
                    }

                    res[i] = (sbyte) (col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Char by byte into byte, keeping the product modulo 256. 16 * 17 = 272 becomes 16, and
        /// 'A' (65) * 3 = 195 is unchanged.
        /// </summary>
        internal override void Op(char[] col1, byte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                char val1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
                byte val2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte) 0;
                byte nullValue = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && val1 == col1[i] ||
                        allowNull2 && val2 == col2[i])
                    {
                        res[i] = nullValue;
                        continue;
                    }

                    res[i] = (byte) (col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Char by byte into char, keeping the product modulo 65536. 1000 * 100 = 100000 becomes
        /// code 34464, while 65 * 1 stays 'A'.
        /// </summary>
        internal override void Op(char[] col1, byte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                char val1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
                byte val2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte) 0;
                char nullValue = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && val1 == col1[i] ||
                        allowNull2 && val2 == col2[i])
                    {
                        res[i] = nullValue;
                        continue;
                    }

                    res[i] = (char) (col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Char by byte into double, through the implicit conversion from int to double, which is
        /// exact for every product up to 16,711,425.
        /// </summary>
        internal override void Op(char[] col1, byte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                char val1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
                byte val2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte) 0;
                double nullValue = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && val1 == col1[i] ||
                        allowNull2 && val2 == col2[i])
                    {
                        res[i] = nullValue;
                        continue;
                    }

                    res[i] = col1[i] * col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] * col2[i];
            }
        }

        /// <summary>
        /// Char by byte into float. The largest product, 65535 * 255 = 16,711,425, is just under
        /// 2^24 = 16,777,216, so the implicit conversion from int to float is exact for every pair
        /// of operands.
        /// </summary>
        internal override void Op(char[] col1, byte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                char val1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
                byte val2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte) 0;
                float nullValue = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && val1 == col1[i] ||
                        allowNull2 && val2 == col2[i])
                    {
                        res[i] = nullValue;
                        continue;
                    }

                    res[i] = col1[i] * col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] * col2[i];
            }
        }

        /// <summary>
        /// Char by byte into decimal. The non-negative int product converts exactly, so 65535 * 255
        /// gives 16711425m.
        /// </summary>
        internal override void Op(char[] col1, byte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                char val1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
                byte val2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte) 0;
                decimal nullValue = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && val1 == col1[i] ||
                        allowNull2 && val2 == col2[i])
                    {
                        res[i] = nullValue;
                        continue;
                    }

                    res[i] = (decimal) (col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The first char is widened to long, so the product is formed in long and 65535 * 65535
        /// does not overflow. For example, 65 * 66 = 4290.
        /// </summary>
        internal override void Op(char[] col1, char[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                char val1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
                // Both sentinels are char values here, and each one is compared only against its
                // own column as a UTF-16 code unit.
                char val2 = allowNull2 ? _columns[1].NullValue.charValue : '\0';
                // Null rows get the long sentinel of the result column. Rows that do compute a
                // product can hold any value from 0 to 65535 * 65535 = 4,294,836,225.
                long nullValue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && val1 == col1[i] ||
                        allowNull2 && val2 == col2[i])
                    {
                        res[i] = nullValue;
                        continue;
                    }

                    res[i] = (long)col1[i] * col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)col1[i] * col2[i];
            }
        }

        /// <summary>
        /// Char by char into int. There is no widening cast, so both operands promote to int and
        /// the multiply is done in 32 bits; for example 'A' * 'B' = 65 * 66 gives 4290.
        /// </summary>
        internal override void Op(char[] col1, char[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                char val1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
                char val2 = allowNull2 ? _columns[1].NullValue.charValue : '\0';
                int nullValue = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && val1 == col1[i] ||
                        allowNull2 && val2 == col2[i])
                    {
                        res[i] = nullValue;
                        continue;
                    }

                    res[i] = col1[i] * col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] * col2[i];
            }
        }

        /// <summary>
        /// Char by char into short, through the low 16 bits of the int product. 300 * 300 = 90000
        /// becomes 24464 (90000 - 65536).
        /// </summary>
        internal override void Op(char[] col1, char[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                char val1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
                char val2 = allowNull2 ? _columns[1].NullValue.charValue : '\0';
                short nullValue = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && val1 == col1[i] ||
                        allowNull2 && val2 == col2[i])
                    {
                        res[i] = nullValue;
                        continue;
                    }

                    res[i] = (short) (col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Char by char into sbyte. 65 * 66 = 4290 keeps its low byte, 194 (4290 - 16 * 256), which
        /// reads as signed -62.
        /// </summary>
        internal override void Op(char[] col1, char[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                char val1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
                char val2 = allowNull2 ? _columns[1].NullValue.charValue : '\0';
                sbyte nullValue = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && val1 == col1[i] ||
                        allowNull2 && val2 == col2[i])
                    {
                        res[i] = nullValue;
                        continue;
                    }

                    res[i] = (sbyte) (col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Char by char into byte. The same 65 * 66 = 4290 keeps its low byte, 194, this time as an
        /// unsigned value.
        /// </summary>
        internal override void Op(char[] col1, char[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                char val1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
                char val2 = allowNull2 ? _columns[1].NullValue.charValue : '\0';
                byte nullValue = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && val1 == col1[i] ||
                        allowNull2 && val2 == col2[i])
                    {
                        res[i] = nullValue;
                        continue;
                    }

                    res[i] = (byte) (col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Char by char into char, keeping the product modulo 65536. 300 * 300 = 90000 becomes code
        /// 24464, and 1 * 'A' stays 'A'.
        /// </summary>
        internal override void Op(char[] col1, char[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                char val1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
                char val2 = allowNull2 ? _columns[1].NullValue.charValue : '\0';
                char nullValue = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && val1 == col1[i] ||
                        allowNull2 && val2 == col2[i])
                    {
                        res[i] = nullValue;
                        continue;
                    }

                    res[i] = (char) (col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The first char is converted to double, so the product is formed in double.
        /// </summary>
        internal override void Op(char[] col1, char[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                char val1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
                char val2 = allowNull2 ? _columns[1].NullValue.charValue : '\0';
                double nullValue = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && val1 == col1[i] ||
                        allowNull2 && val2 == col2[i])
                    {
                        res[i] = nullValue;
                        continue;
                    }

                    // Every product is at most 65535 * 65535 = 4,294,836,225, far below 2^53, so
                    // this double result is exact; for example 65 * 66 gives 4290.0.
                    res[i] = (double)col1[i] * col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (double)col1[i] * col2[i];
            }
        }

        /// <summary>
        /// The product is formed in long and converted to float. Products above 2^24 round to the
        /// nearest representable float.
        /// </summary>
        internal override void Op(char[] col1, char[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                char val1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
                char val2 = allowNull2 ? _columns[1].NullValue.charValue : '\0';
                float nullValue = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && val1 == col1[i] ||
                        allowNull2 && val2 == col2[i])
                    {
                        res[i] = nullValue;
                        continue;
                    }

                    // As a worked case of the rounding, 65535 * 65535 = 4,294,836,225 becomes
                    // 4,294,836,224, because floats between 2^31 and 2^32 are spaced 512 apart.
                    res[i] = (long)col1[i] * col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)col1[i] * col2[i];
            }
        }

        /// <summary>
        /// The product is formed in long and converted to decimal.
        /// </summary>
        internal override void Op(char[] col1, char[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                char val1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
                char val2 = allowNull2 ? _columns[1].NullValue.charValue : '\0';
                decimal nullValue = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && val1 == col1[i] ||
                        allowNull2 && val2 == col2[i])
                    {
                        res[i] = nullValue;
                        continue;
                    }

                    // The long product is at most 4,294,836,225, well within the range of decimal,
                    // so the conversion is exact; for example 300 * 300 gives 90000m.
                    res[i] = (decimal)((long)col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)((long)col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Char by double into long. The char converts to double, the product is a double, and the
        /// cast truncates toward zero, so 65 * 1.5 = 97.5 gives 97 and 65 * -1.5 gives -97. In an
        /// unchecked context, a NaN, infinite or out-of-range product yields an unspecified value.
        /// </summary>
        internal override void Op(char[] col1, double[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                char val1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
                // The double sentinel is matched with ==, which is numeric equality. A -0.0 in the
                // data matches a 0.0 sentinel, and NaN compares unequal to everything, itself
                // included.
                double val2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0.0;
                long nullValue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && val1 == col1[i] ||
                        allowNull2 && val2 == col2[i])
                    {
                        res[i] = nullValue;
                        continue;
                    }

                    res[i] = (long) (col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Char by double into int, truncating toward zero. 1000 * 2.75 = 2750.0 gives 2750, and 3
        /// * 0.9, about 2.7, gives 2.
        /// </summary>
        internal override void Op(char[] col1, double[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                char val1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
                double val2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0.0;
                int nullValue = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && val1 == col1[i] ||
                        allowNull2 && val2 == col2[i])
                    {
                        res[i] = nullValue;
                        continue;
                    }

                    res[i] = (int) (col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Char by double into short, truncating toward zero after the double multiply. 100 * 1.25
        /// = 125.0 gives 125, and 3 * -0.5 = -1.5 gives -1.
        /// </summary>
        internal override void Op(char[] col1, double[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                char val1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
                double val2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0.0;
                short nullValue = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && val1 == col1[i] ||
                        allowNull2 && val2 == col2[i])
                    {
                        res[i] = nullValue;
                        continue;
                    }

                    res[i] = (short) (col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Char by double into sbyte. 7 * -2.5 = -17.5 truncates to -17, and a product outside -128
        /// to 127 converts to an unspecified value in an unchecked context.
        /// </summary>
        internal override void Op(char[] col1, double[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                char val1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
                double val2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0.0;
                sbyte nullValue = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && val1 == col1[i] ||
                        allowNull2 && val2 == col2[i])
                    {
                        res[i] = nullValue;
                        continue;
                    }

                    res[i] = (sbyte) (col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Char by double into byte. 65 * 0.5 = 32.5 truncates to 32, and a fractional product
        /// between 0 and 1, such as 1 * 0.9, gives 0.
        /// </summary>
        internal override void Op(char[] col1, double[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                char val1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
                double val2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0.0;
                byte nullValue = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && val1 == col1[i] ||
                        allowNull2 && val2 == col2[i])
                    {
                        res[i] = nullValue;
                        continue;
                    }

                    res[i] = (byte) (col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Char by double into char by way of ushort. The double product is truncated to an integer
        /// and then reinterpreted as the char with that code, so 65 * 2.0 = 130.0 gives code 130
        /// and 65 * 1.0 gives 'A'.
        /// </summary>
        internal override void Op(char[] col1, double[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                char val1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
                double val2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0.0;
                char nullValue = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && val1 == col1[i] ||
                        allowNull2 && val2 == col2[i])
                    {
                        res[i] = nullValue;
                        continue;
                    }

                    res[i] = (char) (ushort) (col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(ushort)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Char by double into double. The product is already a double, so the cast performs no
        /// conversion and res holds the multiply's own rounded result.
        /// </summary>
        internal override void Op(char[] col1, double[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                char val1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
                double val2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0.0;
                double nullValue = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && val1 == col1[i] ||
                        allowNull2 && val2 == col2[i])
                    {
                        res[i] = nullValue;
                        continue;
                    }

                    res[i] = (double) (col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (double)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Char by double into float. The double product is rounded to the nearest float, so 65535
        /// * 1000.5 = 65,567,767.5 becomes 65,567,768, because floats between 2^25 and 2^26 are 4
        /// apart.
        /// </summary>
        internal override void Op(char[] col1, double[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                char val1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
                double val2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0.0;
                float nullValue = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && val1 == col1[i] ||
                        allowNull2 && val2 == col2[i])
                    {
                        res[i] = nullValue;
                        continue;
                    }

                    res[i] = (float) (col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Char by double into decimal. The explicit conversion from double to decimal throws
        /// OverflowException when the product is NaN, infinite or larger in magnitude than
        /// decimal.MaxValue. The exception leaves the rows after it unwritten. For example, 65 *
        /// 1.5 gives 97.5m.
        /// </summary>
        internal override void Op(char[] col1, double[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                char val1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
                double val2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0.0;
                decimal nullValue = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && val1 == col1[i] ||
                        allowNull2 && val2 == col2[i])
                    {
                        res[i] = nullValue;
                        continue;
                    }

                    res[i] = (decimal) (col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Char by float into long. The char converts to float, so the multiply and its rounding
        /// happen in float before the cast truncates toward zero; for example 65535 * 1.5f =
        /// 98302.5 gives 98302.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                char val1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
                // Float sentinels are matched by numeric equality, so a -0.0f in the data matches
                // a 0.0f sentinel.
                float val2 = allowNull2 ? _columns[1].NullValue.floatValue : 0.0f;
                long nullValue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && val1 == col1[i] ||
                        allowNull2 && val2 == col2[i])
                    {
                        res[i] = nullValue;
                        continue;
                    }

                    res[i] = (long) (col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Char by float into int, truncating toward zero. 300 * 2.25f = 675.0 gives 675, and 5 *
        /// 0.5f = 2.5 gives 2.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                char val1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
                float val2 = allowNull2 ? _columns[1].NullValue.floatValue : 0.0f;
                int nullValue = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && val1 == col1[i] ||
                        allowNull2 && val2 == col2[i])
                    {
                        res[i] = nullValue;
                        continue;
                    }

                    res[i] = (int) (col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Char by float into short. 1000 * 1.25f gives 1250, and in an unchecked context an
        /// out-of-range float product gives an unspecified value rather than wrapping.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                char val1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
                float val2 = allowNull2 ? _columns[1].NullValue.floatValue : 0.0f;
                short nullValue = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && val1 == col1[i] ||
                        allowNull2 && val2 == col2[i])
                    {
                        res[i] = nullValue;
                        continue;
                    }

                    res[i] = (short) (col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Char by float into sbyte. 9 * -1.5f = -13.5 truncates toward zero to -13.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                char val1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
                float val2 = allowNull2 ? _columns[1].NullValue.floatValue : 0.0f;
                sbyte nullValue = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && val1 == col1[i] ||
                        allowNull2 && val2 == col2[i])
                    {
                        res[i] = nullValue;
                        continue;
                    }

                    res[i] = (sbyte) (col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Char by float into byte. 100 * 2.5f = 250.0 gives 250, while 3 * 0.25f = 0.75 gives 0.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                char val1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
                float val2 = allowNull2 ? _columns[1].NullValue.floatValue : 0.0f;
                byte nullValue = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && val1 == col1[i] ||
                        allowNull2 && val2 == col2[i])
                    {
                        res[i] = nullValue;
                        continue;
                    }

                    res[i] = (byte) (col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Char by float into char by way of ushort. 65 * 1.0f gives 'A', and 65 * 2.0f = 130.0
        /// gives code 130.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                char val1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
                float val2 = allowNull2 ? _columns[1].NullValue.floatValue : 0.0f;
                char nullValue = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && val1 == col1[i] ||
                        allowNull2 && val2 == col2[i])
                    {
                        res[i] = nullValue;
                        continue;
                    }

                    res[i] = (char) (ushort) (col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(ushort)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Char by float into double. The multiply is typed float and is widened to double only
        /// afterwards, so the operands are not multiplied as doubles.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                char val1 = allowNull1 ? _columns[0].NullValue.charValue : '\0';
                float val2 = allowNull2 ? _columns[1].NullValue.floatValue : 0.0f;
                double nullValue = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if (allowNull1 && val1 == col1[i] ||
                        allowNull2 && val2 == col2[i])
                    {
                        res[i] = nullValue;
                        continue;
                    }

                    res[i] = col1[i] * col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] * col2[i];
            }
        }
    }
}
