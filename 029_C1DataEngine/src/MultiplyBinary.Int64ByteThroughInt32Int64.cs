/*
 * Fills a result array, row by row, with the product of two input columns. Each overload handles
 * one combination of left-operand, right-operand and result element types, and here the left
 * operand is a 64-bit or 32-bit integer. When the inherited _allowNull flag is set, an overload
 * reads each input column's AllowNull flag and null sentinel, and the result column's sentinel,
 * once before its loop. It then writes the result sentinel for any row where either input equals
 * its sentinel, and the product for every other row. When the flag is clear, every row is
 * multiplied with no checks. The overloads differ only in the arithmetic type of the product and
 * the conversion applied before storing.
 */
namespace C1.DataEngine
{
    using System.Reflection;

    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class MultiplyBinary : BinaryOperation
    {
        /// <summary>
        /// The byte is widened to long, so the product is a 64-bit integer that is then converted
        /// implicitly to float, which has 24 bits of precision. For example, 16777217 * 1 is stored
        /// as 16777216f.
        /// </summary>
        internal override void Op(long[] col1, byte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                // Nullability is read per column once, before the loop. A column that cannot hold
                // nulls never has its sentinel compared, because the && stops before the equality
                // test.
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                // The 0L and (byte)0 fallbacks fill the variables for non-nullable columns only.
                // They are never compared, since the matching allowNull flag is false.
                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0L;
                byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                float nullResult = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    // Either operand matching its sentinel makes the whole row null. With
                    // nullValue2 = 0 and a nullable second column, the row (5, 0) yields
                    // nullResult rather than the product 0.
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                // With _allowNull clear, sentinel values are not recognised at all and are
                // multiplied like any other value.
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] * col2[i];
                }
            }
        }
        /// <summary>
        /// The 64-bit product is converted implicitly to decimal, which is exact for every long, so
        /// the stored decimal equals the integer product. Any wraparound of long * byte in an
        /// unchecked context happens before that conversion.
        /// </summary>
        internal override void Op(long[] col1, byte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0L;
                byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                decimal nullResult = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] * col2[i];
                }
            }
        }
        /// <summary>
        /// A char operand is promoted to long by its UTF-16 code unit value, so 3 * 'A' gives 3 *
        /// 65 = 195. The long result needs no cast.
        /// </summary>
        internal override void Op(long[] col1, char[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0L;
                // '\0' fills the second sentinel only when that column does not allow nulls, and
                // in that case it is never compared.
                char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : '\0';
                long nullResult = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] * col2[i];
                }
            }
        }
        internal override void Op(long[] col1, char[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0L;
                char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : '\0';
                int nullResult = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = (int)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (int)(col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// This works the same as the int overload but keeps the low 16 bits. 100 * 'A' = 6500
        /// fits, while 1000 * 'A' = 65000 is stored as 65000 - 65536 = -536.
        /// </summary>
        internal override void Op(long[] col1, char[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0L;
                char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : '\0';
                short nullResult = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = (short)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (short)(col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// The cast keeps the low 8 bits as a signed value. 1 * 'A' stores 65, but 2 * 'A' = 130 is
        /// stored as 130 - 256 = -126.
        /// </summary>
        internal override void Op(long[] col1, char[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0L;
                char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : '\0';
                sbyte nullResult = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = (sbyte)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// The cast keeps the low 8 bits as an unsigned value. 4 * 'A' = 260 is stored as 4, and
        /// the negative product -1 * 'A' = -65 is stored as 191.
        /// </summary>
        internal override void Op(long[] col1, char[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0L;
                char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : '\0';
                byte nullResult = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = (byte)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (byte)(col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// The low 16 bits of the product become a UTF-16 code unit. 2 * ' ' = 2 * 32 = 64 stores
        /// '@', and 65536 * 'A' = 4259840 stores '\0' because its low 16 bits are zero.
        /// </summary>
        internal override void Op(long[] col1, char[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0L;
                char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : '\0';
                char nullResult = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = (char)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (char)(col1[i] * col2[i]);
                }
            }
        }
        internal override void Op(long[] col1, char[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0L;
                char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : '\0';
                double nullResult = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] * col2[i];
                }
            }
        }
        /// <summary>
        /// This matches the byte-to-float overload except that the char operand is promoted by code
        /// unit value. For example, 1000 * 'A' = 65000 converts exactly to 65000f.
        /// </summary>
        internal override void Op(long[] col1, char[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0L;
                char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : '\0';
                float nullResult = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] * col2[i];
                }
            }
        }
        /// <summary>
        /// The product of a long and a char's code unit is a long, and the implicit conversion to
        /// decimal keeps it exactly. For example, 7 * 'A' stores 455m.
        /// </summary>
        internal override void Op(long[] col1, char[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0L;
                char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : '\0';
                decimal nullResult = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] * col2[i];
                }
            }
        }
        /// <summary>
        /// col1[i] is converted to double before multiplying, so a long above 2^53 can lose low
        /// bits there. The double product is then truncated toward zero by the cast: 7 * 2.5 = 17.5
        /// stores 17, and -7 * 2.5 stores -17.
        /// </summary>
        internal override void Op(long[] col1, double[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0L;
                // The double sentinel is matched with ==, so a row is null only when its value is
                // exactly equal. 0.0 and -0.0 compare equal, so either one matches a zero
                // sentinel.
                double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0.0;
                long nullResult = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = (long)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (long)(col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// The double product is truncated toward zero to int, so 3 * 0.9 (about 2.7) stores 2. For
        /// products outside int's range, C# leaves the result of an unchecked conversion
        /// unspecified.
        /// </summary>
        internal override void Op(long[] col1, double[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0L;
                double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0.0;
                int nullResult = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = (int)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (int)(col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// The double goes straight to short by truncation toward zero. For example, 4 * 1.75 = 7.0
        /// stores 7 and 5 * -0.3 (about -1.5) stores -1.
        /// </summary>
        internal override void Op(long[] col1, double[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0L;
                double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0.0;
                short nullResult = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = (short)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (short)(col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// The double product is truncated toward zero to sbyte. For example, -3 * 2.5 = -7.5
        /// stores -7 and 10 * 1.5 = 15.0 stores 15.
        /// </summary>
        internal override void Op(long[] col1, double[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0L;
                double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0.0;
                sbyte nullResult = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = (sbyte)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// The double product is truncated toward zero to byte. For example, 5 * 0.5 = 2.5 stores 2
        /// and 51 * 5.0 = 255.0 stores 255.
        /// </summary>
        internal override void Op(long[] col1, double[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0L;
                double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0.0;
                byte nullResult = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = (byte)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (byte)(col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// The double product is truncated to a UTF-16 code unit. For example, 13 * 5.0 = 65.0
        /// stores 'A' and 13 * 5.9 (about 76.7) stores 'L'.
        /// </summary>
        internal override void Op(long[] col1, double[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0L;
                double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0.0;
                char nullResult = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = (char)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (char)(col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// The long is promoted to double and the double product is stored as it is. For example, 3
        /// * 0.5 stores 1.5.
        /// </summary>
        internal override void Op(long[] col1, double[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0L;
                double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0.0;
                double nullResult = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] * col2[i];
                }
            }
        }
        /// <summary>
        /// The product is computed as a double and then rounded to the nearest float by the cast.
        /// For example, 3 * 0.5 stores 1.5f exactly, while 1 * 0.1 stores the float nearest to 0.1.
        /// </summary>
        internal override void Op(long[] col1, double[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0L;
                double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0.0;
                float nullResult = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = (float)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (float)(col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// The double product is converted to decimal by the explicit cast. The result carries the
        /// double's rounding rather than an exact decimal product. The cast throws
        /// OverflowException for an infinite, NaN or out-of-range product, which stops the loop
        /// partway through.
        /// </summary>
        internal override void Op(long[] col1, double[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0L;
                double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0.0;
                decimal nullResult = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = (decimal)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (decimal)(col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// col1[i] is converted to float, so the product has only float precision before the cast.
        /// 16777217 * 1f becomes 16777216f and stores 16777216, and fractions are truncated toward
        /// zero, as in 3 * 1.5f = 4.5f storing 4.
        /// </summary>
        internal override void Op(long[] col1, float[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0L;
                // The float sentinel is matched by exact equality after both values are float, so
                // only a stored value with that exact bit-for-bit numeric value marks the row
                // null.
                float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0f;
                long nullResult = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = (long)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (long)(col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// The float product is truncated toward zero to int. For example, 7 * 0.5f = 3.5f stores
        /// 3, and -7 * 0.5f stores -3.
        /// </summary>
        internal override void Op(long[] col1, float[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0L;
                float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0f;
                int nullResult = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = (int)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (int)(col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// The float product is truncated toward zero to short. For example, 1000 * 2.5f = 2500f
        /// stores 2500 and 3 * 0.3f (about 0.9) stores 0.
        /// </summary>
        internal override void Op(long[] col1, float[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0L;
                float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0f;
                short nullResult = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = (short)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (short)(col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// The float product is truncated toward zero to sbyte. For example, -5 * 2.5f = -12.5f
        /// stores -12.
        /// </summary>
        internal override void Op(long[] col1, float[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0L;
                float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0f;
                sbyte nullResult = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = (sbyte)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// The float product is truncated toward zero to byte. For example, 9 * 0.5f = 4.5f stores
        /// 4 and 255 * 1f stores 255.
        /// </summary>
        internal override void Op(long[] col1, float[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0L;
                float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0f;
                byte nullResult = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = (byte)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (byte)(col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// The float product is truncated to a UTF-16 code unit. For example, 26 * 2.5f = 65f
        /// stores 'A'.
        /// </summary>
        internal override void Op(long[] col1, float[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0L;
                float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0f;
                char nullResult = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = (char)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (char)(col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// The product has type float and is only then widened to double, so the stored double has
        /// float precision. For example, 1 * 0.1f stores about 0.10000000149 rather than 0.1.
        /// </summary>
        internal override void Op(long[] col1, float[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0L;
                float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0f;
                double nullResult = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] * col2[i];
                }
            }
        }
        /// <summary>
        /// Multiplying a long by a float already yields a float, so the cast changes nothing.
        /// 16777217 * 1f still loses its last bit and stores 16777216f.
        /// </summary>
        internal override void Op(long[] col1, float[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0L;
                float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0f;
                float nullResult = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = (float)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (float)(col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// The float product is converted to decimal by the explicit cast, carrying the float's
        /// rounding. The cast throws OverflowException for an infinite, NaN or out-of-range
        /// product.
        /// </summary>
        internal override void Op(long[] col1, float[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0L;
                float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0f;
                decimal nullResult = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = (decimal)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (decimal)(col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// The cast truncates the decimal toward zero before multiplying, so any fraction in col2
        /// is dropped: 7 * 2.9m is computed as 7 * 2 = 14. The cast throws OverflowException when
        /// the decimal lies outside long's range, which ends the loop with earlier rows already
        /// written.
        /// </summary>
        internal override void Op(long[] col1, decimal[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0L;
                // Decimal equality compares values, not scale, so a stored 0.00m matches a
                // sentinel of 0m.
                decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0M;
                long nullResult = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = col1[i] * (long)(col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] * (long)(col2[i]);
                }
            }
        }
        /// <summary>
        /// The long product of col1[i] and the truncated decimal keeps its low 32 bits when cast to
        /// int in an unchecked context. For example, 5 * 1.8m gives 5 * 1 = 5.
        /// </summary>
        internal override void Op(long[] col1, decimal[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0L;
                decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0M;
                int nullResult = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = (int)(col1[i] * (long)(col2[i]));
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (int)(col1[i] * (long)(col2[i]));
                }
            }
        }
        /// <summary>
        /// This follows the int overload but keeps 16 bits. For example, 300 * 200.7m gives 300 *
        /// 200 = 60000, stored as 60000 - 65536 = -5536.
        /// </summary>
        internal override void Op(long[] col1, decimal[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0L;
                decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0M;
                short nullResult = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = (short)(col1[i] * (long)(col2[i]));
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (short)(col1[i] * (long)(col2[i]));
                }
            }
        }
        /// <summary>
        /// This follows the int overload but keeps 8 signed bits. For example, 10 * 12.9m gives 10
        /// * 12 = 120, which fits, while 10 * 13m = 130 is stored as -126.
        /// </summary>
        internal override void Op(long[] col1, decimal[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0L;
                decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0M;
                sbyte nullResult = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = (sbyte)(col1[i] * (long)(col2[i]));
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (sbyte)(col1[i] * (long)(col2[i]));
                }
            }
        }
        /// <summary>
        /// This follows the int overload but keeps 8 unsigned bits. For example, 2 * 128m = 256 is
        /// stored as 0, and 2 * 127.5m gives 2 * 127 = 254.
        /// </summary>
        internal override void Op(long[] col1, decimal[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0L;
                decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0M;
                byte nullResult = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = (byte)(col1[i] * (long)(col2[i]));
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (byte)(col1[i] * (long)(col2[i]));
                }
            }
        }
        /// <summary>
        /// This keeps the low 16 bits of the long product as a UTF-16 code unit. For example, 5 *
        /// 13.2m gives 5 * 13 = 65 and stores 'A'.
        /// </summary>
        internal override void Op(long[] col1, decimal[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0L;
                decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0M;
                char nullResult = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = (char)(col1[i] * (long)(col2[i]));
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (char)(col1[i] * (long)(col2[i]));
                }
            }
        }
        /// <summary>
        /// The decimal's fraction is dropped before the long product is converted to double. For
        /// example, 3 * 1.5m gives 3 * 1 = 3.0, not 4.5.
        /// </summary>
        internal override void Op(long[] col1, decimal[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0L;
                decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0M;
                double nullResult = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = (double)(col1[i] * (long)(col2[i]));
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (double)(col1[i] * (long)(col2[i]));
                }
            }
        }
        /// <summary>
        /// The truncated long product is converted to float. For example, 4 * 2.75m gives 4 * 2 =
        /// 8f, and products beyond 2^24 in magnitude round to the nearest float.
        /// </summary>
        internal override void Op(long[] col1, decimal[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0L;
                decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0M;
                float nullResult = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = (float)(col1[i] * (long)(col2[i]));
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (float)(col1[i] * (long)(col2[i]));
                }
            }
        }
        /// <summary>
        /// Although the column and the result are both decimal, the product is taken in long
        /// arithmetic after truncating col2[i]. For example, 3 * 1.5m stores 3m, not 4.5m. The
        /// final conversion to decimal is exact.
        /// </summary>
        internal override void Op(long[] col1, decimal[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0L;
                decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0M;
                decimal nullResult = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = (decimal)(col1[i] * (long)(col2[i]));
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (decimal)(col1[i] * (long)(col2[i]));
                }
            }
        }
        /// <summary>
        /// col1[i] is widened from int to long, so the product is a 64-bit value. For example,
        /// 2000000 * 3000000L = 6000000000 is stored without loss.
        /// </summary>
        internal override void Op(int[] col1, long[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                // The first sentinel is read as an int to match col1's element type. The second is
                // read as a long.
                int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
                long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0L;
                long nullResult = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] * col2[i];
                }
            }
        }
        /// <summary>
        /// The product is formed as long and the cast keeps its low 32 bits in an unchecked
        /// context. For example, 65536 * 65536L = 4294967296 is stored as 0.
        /// </summary>
        internal override void Op(int[] col1, long[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
                long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0L;
                int nullResult = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = (int)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (int)(col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// The long product keeps its low 16 bits. For example, 256 * 256L = 65536 is stored as 0,
        /// and 200 * 200L = 40000 as -25536.
        /// </summary>
        internal override void Op(int[] col1, long[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
                long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0L;
                short nullResult = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = (short)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (short)(col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// The long product keeps its low 8 bits as a signed value. For example, 16 * 8L = 128 is
        /// stored as -128.
        /// </summary>
        internal override void Op(int[] col1, long[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
                long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0L;
                sbyte nullResult = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = (sbyte)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
        }
        /// <summary>
        /// The long product keeps its low 8 bits as an unsigned value. For example, 16 * 16L = 256
        /// is stored as 0, and -1 * 1L is stored as 255.
        /// </summary>
        internal override void Op(int[] col1, long[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                // As in every overload, nullability is read once per column and gates its sentinel
                // comparison, so a non-nullable column's 0 fallback never turns a real zero into a
                // null row.
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;

                int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
                long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0L;
                byte nullResult = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullResult;
                    }
                    else
                    {
                        res[i] = (byte)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (byte)(col1[i] * col2[i]);
                }
            }
        }
    }
}
