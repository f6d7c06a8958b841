/*
 * Multiplies a decimal first column element by element with a second column of sbyte, byte, char,
 * double, float or decimal, writing into a result array whose element type the caller chooses
 * through the overload. Every overload has the same shape. When _allowNull is set, it reads the
 * null sentinels of _columns[0], _columns[1] and _resultColumn once. It then writes the result
 * sentinel for any row where either input equals its column's sentinel, and the product otherwise.
 * When _allowNull is clear, it multiplies all of the first count rows without looking at
 * sentinels. The arithmetic type differs by overload: the decimal operand is converted to the
 * second column's type, or kept as decimal when both are decimal, and the product is then cast to
 * the result type.
 */
using System;

namespace C1.DataEngine
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [global::SmartAssembly.Attributes.DoNotObfuscateType]
    internal class MultiplyBinary : BinaryOperation
    {
        /// <summary>
        /// Multiplies with the decimal operand truncated to sbyte and the sbyte operand widened to
        /// double, so the product is computed in double arithmetic. The decimal-to-sbyte conversion
        /// drops the fraction toward zero and throws OverflowException outside -128..127. For
        /// example, 3.9 times 5 gives 3 * 5.0 = 15.0, while 200.0 throws.
        /// </summary>
        internal override void Op(decimal[] col1, sbyte[] col2, Double[] res, int count)
        {
            // _allowNull selects between the sentinel-checking loop and the plain loop below; when
            // it is false, no NullValue is read at all and every row from 0 to count-1 receives a
            // product.
            if (_allowNull)
            {
                // notNull1 and notNull2 hold each input column's AllowNull flag; only when a flag
                // is true is that column's NullValue loaded and compared against each row.
                bool notNull1 = _columns[0].AllowNull;
                bool notNull2 = _columns[1].AllowNull;
                // When a column does not allow nulls, the zero placeholder is never compared,
                // because the && in the loop test stops at the false flag, so a real zero in the
                // data is not taken for a null.
                decimal null1 = notNull1 ? _columns[0].NullValue.decimalValue : (decimal)0;
                sbyte null2 = notNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                // The result sentinel is read once before the loop and written unchanged to every
                // row whose input matches a sentinel.
                Double nullRes = _resultColumn.NullValue.doubleValue;
                for(int i = 0; i < count; ++i)
                {
                    // Either operand matching its sentinel makes the row null, and || stops after
                    // the first match, so the second column is not compared then. Decimal equality
                    // is numeric, so 1.0 and 1.00 both match a sentinel of 1.
                    if((notNull1 && null1 == col1[i]) || (notNull2 && null2 == col2[i]))
                    {
                        res[i] = nullRes;
                    }
                    else
                    {
                        // A row with col1 = -2.5 and col2 = 4 yields (sbyte)-2.5 = -2, then -2 *
                        // 4.0 = -8.0.
                        res[i] = ((sbyte)col1[i] * (Double)col2[i]);
                    }
                }
            }
            else
            {
                // Without null handling, every row in 0..count-1 is overwritten. A count of zero
                // or less leaves res untouched, and any array shorter than count throws
                // IndexOutOfRangeException.
                for(int i = 0; i < count; ++i)
                {
                    res[i] = ((sbyte)col1[i] * (Double)col2[i]);
                }
            }
        }
        /// <summary>
        /// Same shape as the double overload, but the sbyte operand is widened to float, so the
        /// multiply runs in float. Products of two sbyte-range integers are at most 16384 in size
        /// and are exact in float.
        /// </summary>
        internal override void Op(decimal[] col1, sbyte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool notNull1 = _columns[0].AllowNull;
                bool notNull2 = _columns[1].AllowNull;
                decimal null1 = notNull1 ? _columns[0].NullValue.decimalValue : (decimal)0;
                sbyte null2 = notNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                float nullRes = _resultColumn.NullValue.floatValue;
                for(int i = 0; i < count; ++i)
                {
                    if((notNull1 && null1 == col1[i]) || (notNull2 && null2 == col2[i]))
                    {
                        res[i] = nullRes;
                    }
                    else
                    {
                        res[i] = ((sbyte)col1[i] * (float)col2[i]);
                    }
                }
            }
            else
            {
                for(int i = 0; i < count; ++i)
                {
                    res[i] = ((sbyte)col1[i] * (float)col2[i]);
                }
            }
        }
        /// <summary>
        /// Both operands are sbyte here, so C# promotes them to int before multiplying. The int
        /// product, at most 128 * 128 = 16384 in magnitude, fits and converts to decimal exactly.
        /// The fraction of the first column is still lost: 2.9 times 3 stores 6.
        /// </summary>
        internal override void Op(decimal[] col1, sbyte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool notNull1 = _columns[0].AllowNull;
                bool notNull2 = _columns[1].AllowNull;
                decimal null1 = notNull1 ? _columns[0].NullValue.decimalValue : (decimal)0;
                sbyte null2 = notNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                // Each overload reads the NullValue member whose type matches its result array,
                // here decimalValue for a decimal res.
                decimal nullRes = _resultColumn.NullValue.decimalValue;
                for(int i = 0; i < count; ++i)
                {
                    if((notNull1 && null1 == col1[i]) || (notNull2 && null2 == col2[i]))
                    {
                        res[i] = nullRes;
                    }
                    else
                    {
                        res[i] = (decimal)((sbyte)col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for(int i = 0; i < count; ++i)
                {
                    res[i] = (decimal)((sbyte)col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// The decimal operand is truncated to byte, which throws OverflowException below 0 or
        /// above 255, and byte * byte is computed in int. The int product, at most 255 * 255 =
        /// 65025, widens to long without loss.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool notNull1 = _columns[0].AllowNull;
                bool notNull2 = _columns[1].AllowNull;
                decimal null1 = notNull1 ? _columns[0].NullValue.decimalValue : (decimal)0;
                // The second column's sentinel is read as a byte, while the first column's
                // sentinel stays a decimal and is compared with the unconverted decimal value.
                byte null2 = notNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                long nullRes = _resultColumn.NullValue.longValue;
                for(int i = 0; i < count; ++i)
                {
                    // A row whose decimal equals the sentinel takes the null branch and is never
                    // converted. A sentinel outside 0..255, such as -1, therefore does not throw
                    // here; only non-null rows reach the byte conversion.
                    if((notNull1 && null1 == col1[i]) || (notNull2 && null2 == col2[i]))
                    {
                        res[i] = nullRes;
                    }
                    else
                    {
                        res[i] = ((byte)col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for(int i = 0; i < count; ++i)
                {
                    res[i] = ((byte)col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// Same int product as the long overload, stored directly. The largest product, 65025, fits
        /// in int, so only the truncation of the decimal operand changes the value.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool notNull1 = _columns[0].AllowNull;
                bool notNull2 = _columns[1].AllowNull;
                decimal null1 = notNull1 ? _columns[0].NullValue.decimalValue : (decimal)0;
                byte null2 = notNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                int nullRes = _resultColumn.NullValue.intValue;
                for(int i = 0; i < count; ++i)
                {
                    if((notNull1 && null1 == col1[i]) || (notNull2 && null2 == col2[i]))
                    {
                        res[i] = nullRes;
                    }
                    else
                    {
                        res[i] = ((byte)col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for(int i = 0; i < count; ++i)
                {
                    res[i] = ((byte)col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// The int product is narrowed to short. Products above 32767 wrap in an unchecked context:
        /// 200 * 200 = 40000 is stored as 40000 - 65536 = -25536.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool notNull1 = _columns[0].AllowNull;
                bool notNull2 = _columns[1].AllowNull;
                decimal null1 = notNull1 ? _columns[0].NullValue.decimalValue : (decimal)0;
                byte null2 = notNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                short nullRes = _resultColumn.NullValue.shortValue;
                for(int i = 0; i < count; ++i)
                {
                    if((notNull1 && null1 == col1[i]) || (notNull2 && null2 == col2[i]))
                    {
                        res[i] = nullRes;
                    }
                    else
                    {
                        res[i] = (short)((byte)col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for(int i = 0; i < count; ++i)
                {
                    res[i] = (short)((byte)col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// Narrowing to sbyte keeps only the low 8 bits of the int product in an unchecked context.
        /// For example, 20 * 20 = 400 is stored as -112, while 10 * 10 = 100 stays 100.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool notNull1 = _columns[0].AllowNull;
                bool notNull2 = _columns[1].AllowNull;
                decimal null1 = notNull1 ? _columns[0].NullValue.decimalValue : (decimal)0;
                byte null2 = notNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                sbyte nullRes = _resultColumn.NullValue.sbyteValue;
                for(int i = 0; i < count; ++i)
                {
                    if((notNull1 && null1 == col1[i]) || (notNull2 && null2 == col2[i]))
                    {
                        res[i] = nullRes;
                    }
                    else
                    {
                        res[i] = (sbyte)((byte)col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for(int i = 0; i < count; ++i)
                {
                    res[i] = (sbyte)((byte)col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// The int product is cut back to byte. In an unchecked context, 20 * 20 = 400 becomes 400
        /// - 256 = 144, while products up to 255 are kept as they are.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool notNull1 = _columns[0].AllowNull;
                bool notNull2 = _columns[1].AllowNull;
                decimal null1 = notNull1 ? _columns[0].NullValue.decimalValue : (decimal)0;
                byte null2 = notNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                byte nullRes = _resultColumn.NullValue.byteValue;
                for(int i = 0; i < count; ++i)
                {
                    if((notNull1 && null1 == col1[i]) || (notNull2 && null2 == col2[i]))
                    {
                        res[i] = nullRes;
                    }
                    else
                    {
                        res[i] = (byte)((byte)col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for(int i = 0; i < count; ++i)
                {
                    res[i] = (byte)((byte)col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// The int product is stored as a UTF-16 code unit. The largest product, 65025, is below
        /// 65536, so the number is kept as is: 8 * 9 = 72 stores the char with code 72.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool notNull1 = _columns[0].AllowNull;
                bool notNull2 = _columns[1].AllowNull;
                decimal null1 = notNull1 ? _columns[0].NullValue.decimalValue : (decimal)0;
                byte null2 = notNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                char nullRes = _resultColumn.NullValue.charValue;
                for(int i = 0; i < count; ++i)
                {
                    if((notNull1 && null1 == col1[i]) || (notNull2 && null2 == col2[i]))
                    {
                        res[i] = nullRes;
                    }
                    else
                    {
                        res[i] = (char)((byte)col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for(int i = 0; i < count; ++i)
                {
                    res[i] = (char)((byte)col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// byte * byte runs in int, and the int result converts implicitly to double, so every
        /// possible product is represented exactly.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, Double[] res, int count)
        {
            if (_allowNull)
            {
                bool notNull1 = _columns[0].AllowNull;
                bool notNull2 = _columns[1].AllowNull;
                decimal null1 = notNull1 ? _columns[0].NullValue.decimalValue : (decimal)0;
                byte null2 = notNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                Double nullRes = _resultColumn.NullValue.doubleValue;
                for(int i = 0; i < count; ++i)
                {
                    if((notNull1 && null1 == col1[i]) || (notNull2 && null2 == col2[i]))
                    {
                        res[i] = nullRes;
                    }
                    else
                    {
                        res[i] = ((byte)col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for(int i = 0; i < count; ++i)
                {
                    res[i] = ((byte)col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// The int product converts implicitly to float. Every value up to 65025 is below 2^24, so
        /// the conversion is exact.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool notNull1 = _columns[0].AllowNull;
                bool notNull2 = _columns[1].AllowNull;
                decimal null1 = notNull1 ? _columns[0].NullValue.decimalValue : (decimal)0;
                byte null2 = notNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                float nullRes = _resultColumn.NullValue.floatValue;
                for(int i = 0; i < count; ++i)
                {
                    if((notNull1 && null1 == col1[i]) || (notNull2 && null2 == col2[i]))
                    {
                        res[i] = nullRes;
                    }
                    else
                    {
                        res[i] = ((byte)col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for(int i = 0; i < count; ++i)
                {
                    res[i] = ((byte)col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// The int product is cast to decimal exactly. Only the fraction of the first column is
        /// lost, so 12.75 times 4 stores 48.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool notNull1 = _columns[0].AllowNull;
                bool notNull2 = _columns[1].AllowNull;
                decimal null1 = notNull1 ? _columns[0].NullValue.decimalValue : (decimal)0;
                byte null2 = notNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                decimal nullRes = _resultColumn.NullValue.decimalValue;
                for(int i = 0; i < count; ++i)
                {
                    if((notNull1 && null1 == col1[i]) || (notNull2 && null2 == col2[i]))
                    {
                        res[i] = nullRes;
                    }
                    else
                    {
                        res[i] = (decimal)((byte)col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for(int i = 0; i < count; ++i)
                {
                    res[i] = (decimal)((byte)col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// The decimal operand is truncated to char, which throws OverflowException outside
        /// 0..65535, and char * char is computed in int before widening to long. In an unchecked
        /// context, products above int.MaxValue wrap in int before the widening: 50000 * 50000 =
        /// 2,500,000,000 arrives as -1,794,967,296.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool notNull1 = _columns[0].AllowNull;
                bool notNull2 = _columns[1].AllowNull;
                decimal null1 = notNull1 ? _columns[0].NullValue.decimalValue : (decimal)0;
                // '\0' is the placeholder when the second column allows no nulls. Like the zero
                // placeholders, it is never compared, because the flag short-circuits the test.
                char null2 = notNull2 ? _columns[1].NullValue.charValue : '\0';
                long nullRes = _resultColumn.NullValue.longValue;
                for(int i = 0; i < count; ++i)
                {
                    if((notNull1 && null1 == col1[i]) || (notNull2 && null2 == col2[i]))
                    {
                        res[i] = nullRes;
                    }
                    else
                    {
                        res[i] = ((char)col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for(int i = 0; i < count; ++i)
                {
                    res[i] = ((char)col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// The int product is stored as computed. Factors of up to 46340 each keep the product
        /// within int, since 46340 squared is 2,147,395,600 and 46341 squared exceeds int.MaxValue.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool notNull1 = _columns[0].AllowNull;
                bool notNull2 = _columns[1].AllowNull;
                decimal null1 = notNull1 ? _columns[0].NullValue.decimalValue : (decimal)0;
                char null2 = notNull2 ? _columns[1].NullValue.charValue : '\0';
                int nullRes = _resultColumn.NullValue.intValue;
                for(int i = 0; i < count; ++i)
                {
                    if((notNull1 && null1 == col1[i]) || (notNull2 && null2 == col2[i]))
                    {
                        res[i] = nullRes;
                    }
                    else
                    {
                        res[i] = ((char)col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for(int i = 0; i < count; ++i)
                {
                    res[i] = ((char)col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// In an unchecked context, only the low 16 bits of the int product are kept, so 300 * 200
        /// = 60000 becomes 60000 - 65536 = -5536.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool notNull1 = _columns[0].AllowNull;
                bool notNull2 = _columns[1].AllowNull;
                decimal null1 = notNull1 ? _columns[0].NullValue.decimalValue : (decimal)0;
                char null2 = notNull2 ? _columns[1].NullValue.charValue : '\0';
                short nullRes = _resultColumn.NullValue.shortValue;
                for(int i = 0; i < count; ++i)
                {
                    if((notNull1 && null1 == col1[i]) || (notNull2 && null2 == col2[i]))
                    {
                        res[i] = nullRes;
                    }
                    else
                    {
                        res[i] = (short)((char)col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for(int i = 0; i < count; ++i)
                {
                    res[i] = (short)((char)col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// Only the low 8 bits survive in an unchecked context: 65 * 2 = 130 is stored as 130 - 256
        /// = -126.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool notNull1 = _columns[0].AllowNull;
                bool notNull2 = _columns[1].AllowNull;
                decimal null1 = notNull1 ? _columns[0].NullValue.decimalValue : (decimal)0;
                char null2 = notNull2 ? _columns[1].NullValue.charValue : '\0';
                sbyte nullRes = _resultColumn.NullValue.sbyteValue;
                for(int i = 0; i < count; ++i)
                {
                    if((notNull1 && null1 == col1[i]) || (notNull2 && null2 == col2[i]))
                    {
                        res[i] = nullRes;
                    }
                    else
                    {
                        res[i] = (sbyte)((char)col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for(int i = 0; i < count; ++i)
                {
                    res[i] = (sbyte)((char)col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// In an unchecked context, the stored value is the int product modulo 256, so 16 * 17 =
        /// 272 stores 16.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool notNull1 = _columns[0].AllowNull;
                bool notNull2 = _columns[1].AllowNull;
                decimal null1 = notNull1 ? _columns[0].NullValue.decimalValue : (decimal)0;
                char null2 = notNull2 ? _columns[1].NullValue.charValue : '\0';
                byte nullRes = _resultColumn.NullValue.byteValue;
                for(int i = 0; i < count; ++i)
                {
                    if((notNull1 && null1 == col1[i]) || (notNull2 && null2 == col2[i]))
                    {
                        res[i] = nullRes;
                    }
                    else
                    {
                        res[i] = (byte)((char)col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for(int i = 0; i < count; ++i)
                {
                    res[i] = (byte)((char)col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// The int product is narrowed back to a 16-bit code unit. In an unchecked context, 300 *
        /// 300 = 90000 keeps 90000 - 65536 = 24464.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool notNull1 = _columns[0].AllowNull;
                bool notNull2 = _columns[1].AllowNull;
                decimal null1 = notNull1 ? _columns[0].NullValue.decimalValue : (decimal)0;
                char null2 = notNull2 ? _columns[1].NullValue.charValue : '\0';
                char nullRes = _resultColumn.NullValue.charValue;
                for(int i = 0; i < count; ++i)
                {
                    if((notNull1 && null1 == col1[i]) || (notNull2 && null2 == col2[i]))
                    {
                        res[i] = nullRes;
                    }
                    else
                    {
                        res[i] = (char)((char)col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for(int i = 0; i < count; ++i)
                {
                    res[i] = (char)((char)col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// char * char is computed in int, and the int is converted to double afterwards. The
        /// double result can therefore only hold what the int product held; products up to
        /// int.MaxValue are exact.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, Double[] res, int count)
        {
            if (_allowNull)
            {
                bool notNull1 = _columns[0].AllowNull;
                bool notNull2 = _columns[1].AllowNull;
                decimal null1 = notNull1 ? _columns[0].NullValue.decimalValue : (decimal)0;
                char null2 = notNull2 ? _columns[1].NullValue.charValue : '\0';
                Double nullRes = _resultColumn.NullValue.doubleValue;
                for(int i = 0; i < count; ++i)
                {
                    if((notNull1 && null1 == col1[i]) || (notNull2 && null2 == col2[i]))
                    {
                        res[i] = nullRes;
                    }
                    else
                    {
                        res[i] = ((char)col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for(int i = 0; i < count; ++i)
                {
                    res[i] = ((char)col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// The int product converts to float, which keeps 24 bits of precision. 4097 * 4097 =
        /// 16,785,409 exceeds 2^24 = 16,777,216 and is rounded to a neighbouring representable
        /// float.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool notNull1 = _columns[0].AllowNull;
                bool notNull2 = _columns[1].AllowNull;
                decimal null1 = notNull1 ? _columns[0].NullValue.decimalValue : (decimal)0;
                char null2 = notNull2 ? _columns[1].NullValue.charValue : '\0';
                float nullRes = _resultColumn.NullValue.floatValue;
                for(int i = 0; i < count; ++i)
                {
                    if((notNull1 && null1 == col1[i]) || (notNull2 && null2 == col2[i]))
                    {
                        res[i] = nullRes;
                    }
                    else
                    {
                        res[i] = ((char)col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for(int i = 0; i < count; ++i)
                {
                    res[i] = ((char)col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// The int product is cast to decimal exactly for any int. Any change from the true product
        /// comes from truncating the first operand or from the int wrapping of large char products.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool notNull1 = _columns[0].AllowNull;
                bool notNull2 = _columns[1].AllowNull;
                decimal null1 = notNull1 ? _columns[0].NullValue.decimalValue : (decimal)0;
                char null2 = notNull2 ? _columns[1].NullValue.charValue : '\0';
                decimal nullRes = _resultColumn.NullValue.decimalValue;
                for(int i = 0; i < count; ++i)
                {
                    if((notNull1 && null1 == col1[i]) || (notNull2 && null2 == col2[i]))
                    {
                        res[i] = nullRes;
                    }
                    else
                    {
                        res[i] = (decimal)((char)col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for(int i = 0; i < count; ++i)
                {
                    res[i] = (decimal)((char)col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// The decimal operand is converted to double, which rounds decimals that double cannot
        /// hold exactly, and the multiply runs in double. The cast to long truncates toward zero:
        /// 2.5 * 3.0 = 7.5 stores 7, and -7.5 stores -7. Products outside the long range, NaN or
        /// infinity give an unspecified value in an unchecked context.
        /// </summary>
        internal override void Op(decimal[] col1, Double[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool notNull1 = _columns[0].AllowNull;
                bool notNull2 = _columns[1].AllowNull;
                decimal null1 = notNull1 ? _columns[0].NullValue.decimalValue : (decimal)0;
                // A double sentinel is matched with ==, so a NaN sentinel would match no row,
                // since NaN compares unequal to everything, itself included.
                Double null2 = notNull2 ? _columns[1].NullValue.doubleValue : (Double)0;
                long nullRes = _resultColumn.NullValue.longValue;
                for(int i = 0; i < count; ++i)
                {
                    // The first column is compared as a decimal before any conversion to double,
                    // so its sentinel match is exact even for values that double cannot represent.
                    if((notNull1 && null1 == col1[i]) || (notNull2 && null2 == col2[i]))
                    {
                        res[i] = nullRes;
                    }
                    else
                    {
                        res[i] = (long)((Double)col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for(int i = 0; i < count; ++i)
                {
                    res[i] = (long)((Double)col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// The double product is truncated toward zero into int, so 1.5 * 1.5 = 2.25 stores 2.
        /// </summary>
        internal override void Op(decimal[] col1, Double[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool notNull1 = _columns[0].AllowNull;
                bool notNull2 = _columns[1].AllowNull;
                decimal null1 = notNull1 ? _columns[0].NullValue.decimalValue : (decimal)0;
                Double null2 = notNull2 ? _columns[1].NullValue.doubleValue : (Double)0;
                int nullRes = _resultColumn.NullValue.intValue;
                for(int i = 0; i < count; ++i)
                {
                    if((notNull1 && null1 == col1[i]) || (notNull2 && null2 == col2[i]))
                    {
                        res[i] = nullRes;
                    }
                    else
                    {
                        res[i] = (int)((Double)col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for(int i = 0; i < count; ++i)
                {
                    res[i] = (int)((Double)col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// The double product is truncated into short: 100.5 * 2.0 = 201.0 stores 201. Results
        /// beyond -32768..32767 are unspecified in an unchecked context.
        /// </summary>
        internal override void Op(decimal[] col1, Double[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool notNull1 = _columns[0].AllowNull;
                bool notNull2 = _columns[1].AllowNull;
                decimal null1 = notNull1 ? _columns[0].NullValue.decimalValue : (decimal)0;
                Double null2 = notNull2 ? _columns[1].NullValue.doubleValue : (Double)0;
                short nullRes = _resultColumn.NullValue.shortValue;
                for(int i = 0; i < count; ++i)
                {
                    if((notNull1 && null1 == col1[i]) || (notNull2 && null2 == col2[i]))
                    {
                        res[i] = nullRes;
                    }
                    else
                    {
                        res[i] = (short)((Double)col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for(int i = 0; i < count; ++i)
                {
                    res[i] = (short)((Double)col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// The double product is truncated into sbyte: 0.25 * 10.0 = 2.5 stores 2, and -0.9 * 1.0
        /// stores 0, because truncation goes toward zero.
        /// </summary>
        internal override void Op(decimal[] col1, Double[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool notNull1 = _columns[0].AllowNull;
                bool notNull2 = _columns[1].AllowNull;
                decimal null1 = notNull1 ? _columns[0].NullValue.decimalValue : (decimal)0;
                Double null2 = notNull2 ? _columns[1].NullValue.doubleValue : (Double)0;
                sbyte nullRes = _resultColumn.NullValue.sbyteValue;
                for(int i = 0; i < count; ++i)
                {
                    if((notNull1 && null1 == col1[i]) || (notNull2 && null2 == col2[i]))
                    {
                        res[i] = nullRes;
                    }
                    else
                    {
                        res[i] = (sbyte)((Double)col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for(int i = 0; i < count; ++i)
                {
                    res[i] = (sbyte)((Double)col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// The double product is truncated into byte, so a product of 255.9 stores 255. Negative or
        /// larger products fall outside 0..255 and give an unspecified value in an unchecked
        /// context.
        /// </summary>
        internal override void Op(decimal[] col1, Double[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool notNull1 = _columns[0].AllowNull;
                bool notNull2 = _columns[1].AllowNull;
                decimal null1 = notNull1 ? _columns[0].NullValue.decimalValue : (decimal)0;
                Double null2 = notNull2 ? _columns[1].NullValue.doubleValue : (Double)0;
                byte nullRes = _resultColumn.NullValue.byteValue;
                for(int i = 0; i < count; ++i)
                {
                    if((notNull1 && null1 == col1[i]) || (notNull2 && null2 == col2[i]))
                    {
                        res[i] = nullRes;
                    }
                    else
                    {
                        res[i] = (byte)((Double)col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for(int i = 0; i < count; ++i)
                {
                    res[i] = (byte)((Double)col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// The double product is truncated and stored as a char code unit, so 32.5 * 2.0 = 65.0
        /// stores code 65.
        /// </summary>
        internal override void Op(decimal[] col1, Double[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool notNull1 = _columns[0].AllowNull;
                bool notNull2 = _columns[1].AllowNull;
                decimal null1 = notNull1 ? _columns[0].NullValue.decimalValue : (decimal)0;
                Double null2 = notNull2 ? _columns[1].NullValue.doubleValue : (Double)0;
                char nullRes = _resultColumn.NullValue.charValue;
                for(int i = 0; i < count; ++i)
                {
                    if((notNull1 && null1 == col1[i]) || (notNull2 && null2 == col2[i]))
                    {
                        res[i] = nullRes;
                    }
                    else
                    {
                        res[i] = (char)((Double)col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for(int i = 0; i < count; ++i)
                {
                    res[i] = (char)((Double)col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// The outer double cast has no effect. The result differs from an exact decimal multiply
        /// only through the rounding of the decimal operand to double and the rounding of the
        /// product.
        /// </summary>
        internal override void Op(decimal[] col1, Double[] col2, Double[] res, int count)
        {
            if (_allowNull)
            {
                bool notNull1 = _columns[0].AllowNull;
                bool notNull2 = _columns[1].AllowNull;
                decimal null1 = notNull1 ? _columns[0].NullValue.decimalValue : (decimal)0;
                Double null2 = notNull2 ? _columns[1].NullValue.doubleValue : (Double)0;
                Double nullRes = _resultColumn.NullValue.doubleValue;
                for(int i = 0; i < count; ++i)
                {
                    if((notNull1 && null1 == col1[i]) || (notNull2 && null2 == col2[i]))
                    {
                        res[i] = nullRes;
                    }
                    else
                    {
                        res[i] = (Double)((Double)col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for(int i = 0; i < count; ++i)
                {
                    res[i] = (Double)((Double)col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// The product is computed in double and then rounded once to float, dropping precision
        /// beyond about 7 significant digits. Products above float's range become infinity.
        /// </summary>
        internal override void Op(decimal[] col1, Double[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool notNull1 = _columns[0].AllowNull;
                bool notNull2 = _columns[1].AllowNull;
                decimal null1 = notNull1 ? _columns[0].NullValue.decimalValue : (decimal)0;
                Double null2 = notNull2 ? _columns[1].NullValue.doubleValue : (Double)0;
                float nullRes = _resultColumn.NullValue.floatValue;
                for(int i = 0; i < count; ++i)
                {
                    if((notNull1 && null1 == col1[i]) || (notNull2 && null2 == col2[i]))
                    {
                        res[i] = nullRes;
                    }
                    else
                    {
                        res[i] = (float)((Double)col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for(int i = 0; i < count; ++i)
                {
                    res[i] = (float)((Double)col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// Converting the double product back to decimal throws OverflowException when the product
        /// is NaN, infinite or beyond decimal's range.
        /// </summary>
        internal override void Op(decimal[] col1, Double[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool notNull1 = _columns[0].AllowNull;
                bool notNull2 = _columns[1].AllowNull;
                decimal null1 = notNull1 ? _columns[0].NullValue.decimalValue : (decimal)0;
                Double null2 = notNull2 ? _columns[1].NullValue.doubleValue : (Double)0;
                decimal nullRes = _resultColumn.NullValue.decimalValue;
                for(int i = 0; i < count; ++i)
                {
                    if((notNull1 && null1 == col1[i]) || (notNull2 && null2 == col2[i]))
                    {
                        res[i] = nullRes;
                    }
                    else
                    {
                        res[i] = (decimal)((Double)col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for(int i = 0; i < count; ++i)
                {
                    res[i] = (decimal)((Double)col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// The decimal operand is rounded to float, keeping about 7 significant digits, and the
        /// multiply runs in float before truncation to long. For example, 123456789 already becomes
        /// 123456792 on the way to float, so the product is computed from that.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool notNull1 = _columns[0].AllowNull;
                bool notNull2 = _columns[1].AllowNull;
                decimal null1 = notNull1 ? _columns[0].NullValue.decimalValue : (decimal)0;
                float null2 = notNull2 ? _columns[1].NullValue.floatValue : (float)0;
                long nullRes = _resultColumn.NullValue.longValue;
                for(int i = 0; i < count; ++i)
                {
                    if((notNull1 && null1 == col1[i]) || (notNull2 && null2 == col2[i]))
                    {
                        res[i] = nullRes;
                    }
                    else
                    {
                        res[i] = (long)((float)col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for(int i = 0; i < count; ++i)
                {
                    res[i] = (long)((float)col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// The float product truncates toward zero into int, so 2.5 * 2.5 = 6.25 stores 6.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool notNull1 = _columns[0].AllowNull;
                bool notNull2 = _columns[1].AllowNull;
                decimal null1 = notNull1 ? _columns[0].NullValue.decimalValue : (decimal)0;
                float null2 = notNull2 ? _columns[1].NullValue.floatValue : (float)0;
                int nullRes = _resultColumn.NullValue.intValue;
                for(int i = 0; i < count; ++i)
                {
                    if((notNull1 && null1 == col1[i]) || (notNull2 && null2 == col2[i]))
                    {
                        res[i] = nullRes;
                    }
                    else
                    {
                        res[i] = (int)((float)col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for(int i = 0; i < count; ++i)
                {
                    res[i] = (int)((float)col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// The float product truncates into short, so 1.5 * -3.0 = -4.5 stores -4.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool notNull1 = _columns[0].AllowNull;
                bool notNull2 = _columns[1].AllowNull;
                decimal null1 = notNull1 ? _columns[0].NullValue.decimalValue : (decimal)0;
                float null2 = notNull2 ? _columns[1].NullValue.floatValue : (float)0;
                short nullRes = _resultColumn.NullValue.shortValue;
                for(int i = 0; i < count; ++i)
                {
                    if((notNull1 && null1 == col1[i]) || (notNull2 && null2 == col2[i]))
                    {
                        res[i] = nullRes;
                    }
                    else
                    {
                        res[i] = (short)((float)col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for(int i = 0; i < count; ++i)
                {
                    res[i] = (short)((float)col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// The float product truncates into sbyte: 12.5 * 2.0 = 25.0 stores 25. Results outside
        /// -128..127 are unspecified in an unchecked context.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool notNull1 = _columns[0].AllowNull;
                bool notNull2 = _columns[1].AllowNull;
                decimal null1 = notNull1 ? _columns[0].NullValue.decimalValue : (decimal)0;
                float null2 = notNull2 ? _columns[1].NullValue.floatValue : (float)0;
                sbyte nullRes = _resultColumn.NullValue.sbyteValue;
                for(int i = 0; i < count; ++i)
                {
                    if((notNull1 && null1 == col1[i]) || (notNull2 && null2 == col2[i]))
                    {
                        res[i] = nullRes;
                    }
                    else
                    {
                        res[i] = (sbyte)((float)col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for(int i = 0; i < count; ++i)
                {
                    res[i] = (sbyte)((float)col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// The float product truncates into byte, and the fraction is dropped, so 0.75 * 1.0 stores
        /// 0.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool notNull1 = _columns[0].AllowNull;
                bool notNull2 = _columns[1].AllowNull;
                decimal null1 = notNull1 ? _columns[0].NullValue.decimalValue : (decimal)0;
                float null2 = notNull2 ? _columns[1].NullValue.floatValue : (float)0;
                byte nullRes = _resultColumn.NullValue.byteValue;
                for(int i = 0; i < count; ++i)
                {
                    if((notNull1 && null1 == col1[i]) || (notNull2 && null2 == col2[i]))
                    {
                        res[i] = nullRes;
                    }
                    else
                    {
                        res[i] = (byte)((float)col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for(int i = 0; i < count; ++i)
                {
                    res[i] = (byte)((float)col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// The float product is truncated to a char code unit, so 48.0 * 1.5 = 72.0 stores code 72.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool notNull1 = _columns[0].AllowNull;
                bool notNull2 = _columns[1].AllowNull;
                decimal null1 = notNull1 ? _columns[0].NullValue.decimalValue : (decimal)0;
                float null2 = notNull2 ? _columns[1].NullValue.floatValue : (float)0;
                char nullRes = _resultColumn.NullValue.charValue;
                for(int i = 0; i < count; ++i)
                {
                    if((notNull1 && null1 == col1[i]) || (notNull2 && null2 == col2[i]))
                    {
                        res[i] = nullRes;
                    }
                    else
                    {
                        res[i] = (char)((float)col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for(int i = 0; i < count; ++i)
                {
                    res[i] = (char)((float)col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// Unlike the double results of the other overloads, this product is formed in float and
        /// only then widened to double, so res holds float precision. For example, 0.1 times 1.0
        /// stores the double nearest the float 0.1, about 0.100000001490116.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, Double[] res, int count)
        {
            if (_allowNull)
            {
                bool notNull1 = _columns[0].AllowNull;
                bool notNull2 = _columns[1].AllowNull;
                decimal null1 = notNull1 ? _columns[0].NullValue.decimalValue : (decimal)0;
                float null2 = notNull2 ? _columns[1].NullValue.floatValue : (float)0;
                Double nullRes = _resultColumn.NullValue.doubleValue;
                for(int i = 0; i < count; ++i)
                {
                    if((notNull1 && null1 == col1[i]) || (notNull2 && null2 == col2[i]))
                    {
                        res[i] = nullRes;
                    }
                    else
                    {
                        res[i] = (float)col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for(int i = 0; i < count; ++i)
                {
                    res[i] = (float)col1[i] * col2[i];
                }
            }
        }
        /// <summary>
        /// The outer float cast has no effect on the float product. Rounding happens when the
        /// decimal operand is converted and again in the multiply.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool notNull1 = _columns[0].AllowNull;
                bool notNull2 = _columns[1].AllowNull;
                decimal null1 = notNull1 ? _columns[0].NullValue.decimalValue : (decimal)0;
                float null2 = notNull2 ? _columns[1].NullValue.floatValue : (float)0;
                float nullRes = _resultColumn.NullValue.floatValue;
                for(int i = 0; i < count; ++i)
                {
                    if((notNull1 && null1 == col1[i]) || (notNull2 && null2 == col2[i]))
                    {
                        res[i] = nullRes;
                    }
                    else
                    {
                        res[i] = (float)((float)col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for(int i = 0; i < count; ++i)
                {
                    res[i] = (float)((float)col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// The float product converts back to decimal, which throws OverflowException for NaN,
        /// infinity or values beyond decimal's range. A product such as 3.0 * 0.5 = 1.5 converts
        /// exactly.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool notNull1 = _columns[0].AllowNull;
                bool notNull2 = _columns[1].AllowNull;
                decimal null1 = notNull1 ? _columns[0].NullValue.decimalValue : (decimal)0;
                float null2 = notNull2 ? _columns[1].NullValue.floatValue : (float)0;
                decimal nullRes = _resultColumn.NullValue.decimalValue;
                for(int i = 0; i < count; ++i)
                {
                    if((notNull1 && null1 == col1[i]) || (notNull2 && null2 == col2[i]))
                    {
                        res[i] = nullRes;
                    }
                    else
                    {
                        res[i] = (decimal)((float)col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for(int i = 0; i < count; ++i)
                {
                    res[i] = (decimal)((float)col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// Both operands stay decimal, so the multiply keeps decimal precision and throws
        /// OverflowException if the product exceeds decimal's range. The cast to long truncates
        /// toward zero and throws OverflowException outside the long range, so 2.5 * 3 = 7.5 stores
        /// 7.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool notNull1 = _columns[0].AllowNull;
                bool notNull2 = _columns[1].AllowNull;
                decimal null1 = notNull1 ? _columns[0].NullValue.decimalValue : (decimal)0;
                // Both sentinels are decimals compared numerically, so a sentinel of 0 matches
                // 0.00 in either column.
                decimal null2 = notNull2 ? _columns[1].NullValue.decimalValue : (decimal)0;
                long nullRes = _resultColumn.NullValue.longValue;
                for(int i = 0; i < count; ++i)
                {
                    if((notNull1 && null1 == col1[i]) || (notNull2 && null2 == col2[i]))
                    {
                        res[i] = nullRes;
                    }
                    else
                    {
                        // A null row is filled before the multiply, so the decimal product and its
                        // overflow checks run only on rows where neither sentinel matched.
                        res[i] = (long)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for(int i = 0; i < count; ++i)
                {
                    res[i] = (long)(col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// The exact decimal product is truncated into int. Products beyond -2147483648..2147483647
        /// throw OverflowException rather than wrapping, unlike the integer narrowing in the byte
        /// and char overloads.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool notNull1 = _columns[0].AllowNull;
                bool notNull2 = _columns[1].AllowNull;
                decimal null1 = notNull1 ? _columns[0].NullValue.decimalValue : (decimal)0;
                decimal null2 = notNull2 ? _columns[1].NullValue.decimalValue : (decimal)0;
                int nullRes = _resultColumn.NullValue.intValue;
                for(int i = 0; i < count; ++i)
                {
                    if((notNull1 && null1 == col1[i]) || (notNull2 && null2 == col2[i]))
                    {
                        res[i] = nullRes;
                    }
                    else
                    {
                        res[i] = (int)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for(int i = 0; i < count; ++i)
                {
                    res[i] = (int)(col1[i] * col2[i]);
                }
            }
        }
    }
}
