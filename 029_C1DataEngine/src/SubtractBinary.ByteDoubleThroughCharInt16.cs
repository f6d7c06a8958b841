/*
 * Computes the row-by-row difference col1[i] - col2[i] for the first count rows of two typed input
 * arrays and stores it in a typed result array. There is one Op overload for each combination of
 * left, right and result element type. Each overload runs one of two loops. When _allowNull is
 * set, it reads the null sentinels of the two input columns from _columns[0] and _columns[1] and
 * of the result from _resultColumn, and writes the result sentinel for any row where a nullable
 * input holds its sentinel. Otherwise it subtracts every row directly. The arithmetic follows C#
 * numeric promotion for the operand pair, and the cast, if any, converts that promoted difference
 * to the result type.
 */
namespace C1.DataEngine
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [global::System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class SubtractBinary : BinaryOperation
    {
        /// <summary>
        /// The byte operand is promoted to double, so the difference is already a double and needs
        /// no cast; for example, 200 and 0.5 give 199.5. All three arrays must hold at least count
        /// elements. Entries at count and beyond are left as they were, and a count of 0 writes
        /// nothing.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                // The nullability flags and sentinel values are read once before the loop, not on
                // every row.
                bool null1 = _columns[0].AllowNull;
                bool null2 = _columns[1].AllowNull;
                // When a column does not allow null, its sentinel is set to 0 but never compared,
                // because the && short-circuits on the false flag. A genuine 0 in that column is
                // therefore never taken for null.
                byte nullValue1 = null1 ? _columns[0].NullValue.byteValue : (byte)0;
                double nullValue2 = null2 ? _columns[1].NullValue.doubleValue : 0;
                // The result sentinel comes from _resultColumn whatever the inputs allow, and
                // every null row receives exactly this value.
                double nullValueRes = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    // A row is null if either operand equals its own column's sentinel, compared
                    // with exact equality in that column's type. For example, with a left sentinel
                    // of 0, col1 = {0, 5} and col2 = {1.0, 2.0} give {nullValueRes, 3.0}; the
                    // subtraction is not evaluated for the null row.
                    if ((null1 && (nullValue1 == col1[i])) || (null2 && (nullValue2 == col2[i])))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                // Without _allowNull no sentinel is checked, so a sentinel value stored in an
                // input is subtracted like any other number.
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }
        /// <summary>
        /// The difference is computed in double and then narrowed to float, which rounds to the
        /// nearest float. For example, 1 - 0.1 gives the double 0.9, and the closest float to it is
        /// stored.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool null1 = _columns[0].AllowNull;
                bool null2 = _columns[1].AllowNull;
                byte nullValue1 = null1 ? _columns[0].NullValue.byteValue : (byte)0;
                double nullValue2 = null2 ? _columns[1].NullValue.doubleValue : 0;
                float nullValueRes = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if ((null1 && (nullValue1 == col1[i])) || (null2 && (nullValue2 == col2[i])))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = (float)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (float)(col1[i] - col2[i]);
                }
            }
        }
        /// <summary>
        /// The double difference is converted to decimal with an explicit cast. A double outside
        /// the decimal range, an infinity or NaN makes that conversion throw OverflowException, and
        /// rows before it stay written.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool null1 = _columns[0].AllowNull;
                bool null2 = _columns[1].AllowNull;
                byte nullValue1 = null1 ? _columns[0].NullValue.byteValue : (byte)0;
                double nullValue2 = null2 ? _columns[1].NullValue.doubleValue : 0;
                decimal nullValueRes = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if ((null1 && (nullValue1 == col1[i])) || (null2 && (nullValue2 == col2[i])))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
        }
        /// <summary>
        /// The byte is promoted to float, the subtraction runs in float, and the cast to long
        /// truncates toward zero. For example, 10 - 2.5f = 7.5f stores 7, and 1 - 3.5f = -2.5f
        /// stores -2.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool null1 = _columns[0].AllowNull;
                bool null2 = _columns[1].AllowNull;
                byte nullValue1 = null1 ? _columns[0].NullValue.byteValue : (byte)0;
                // The float sentinel is compared with col2[i] using exact float equality, so only
                // a bit-for-bit equal value counts as null.
                float nullValue2 = null2 ? _columns[1].NullValue.floatValue : 0;
                long nullValueRes = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if ((null1 && (nullValue1 == col1[i])) || (null2 && (nullValue2 == col2[i])))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = (long)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (long)(col1[i] - col2[i]);
                }
            }
        }
        /// <summary>
        /// Same float subtraction, truncated toward zero to int; for example, 255 - 0.25f = 254.75f
        /// stores 254.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool null1 = _columns[0].AllowNull;
                bool null2 = _columns[1].AllowNull;
                byte nullValue1 = null1 ? _columns[0].NullValue.byteValue : (byte)0;
                float nullValue2 = null2 ? _columns[1].NullValue.floatValue : 0;
                int nullValueRes = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if ((null1 && (nullValue1 == col1[i])) || (null2 && (nullValue2 == col2[i])))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = (int)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (int)(col1[i] - col2[i]);
                }
            }
        }
        /// <summary>
        /// The float difference is truncated toward zero to short. For example, 7 - 7.9f = -0.9f
        /// stores 0, and 7 - 2.5f = 4.5f stores 4.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool null1 = _columns[0].AllowNull;
                bool null2 = _columns[1].AllowNull;
                byte nullValue1 = null1 ? _columns[0].NullValue.byteValue : (byte)0;
                float nullValue2 = null2 ? _columns[1].NullValue.floatValue : 0;
                short nullValueRes = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if ((null1 && (nullValue1 == col1[i])) || (null2 && (nullValue2 == col2[i])))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = (short)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (short)(col1[i] - col2[i]);
                }
            }
        }
        /// <summary>
        /// The float difference is truncated toward zero to sbyte; for example, 5 - 9.5f = -4.5f
        /// stores -4.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool null1 = _columns[0].AllowNull;
                bool null2 = _columns[1].AllowNull;
                byte nullValue1 = null1 ? _columns[0].NullValue.byteValue : (byte)0;
                float nullValue2 = null2 ? _columns[1].NullValue.floatValue : 0;
                sbyte nullValueRes = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((null1 && (nullValue1 == col1[i])) || (null2 && (nullValue2 == col2[i])))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
        }
        /// <summary>
        /// The float difference is truncated toward zero to byte; for example, 100 - 0.5f = 99.5f
        /// stores 99.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool null1 = _columns[0].AllowNull;
                bool null2 = _columns[1].AllowNull;
                byte nullValue1 = null1 ? _columns[0].NullValue.byteValue : (byte)0;
                float nullValue2 = null2 ? _columns[1].NullValue.floatValue : 0;
                byte nullValueRes = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((null1 && (nullValue1 == col1[i])) || (null2 && (nullValue2 == col2[i])))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = (byte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (byte)(col1[i] - col2[i]);
                }
            }
        }
        /// <summary>
        /// The truncated float difference becomes the UTF-16 code unit with that value; for
        /// example, 70 - 5.0f = 65f stores 'A'.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool null1 = _columns[0].AllowNull;
                bool null2 = _columns[1].AllowNull;
                byte nullValue1 = null1 ? _columns[0].NullValue.byteValue : (byte)0;
                float nullValue2 = null2 ? _columns[1].NullValue.floatValue : 0;
                char nullValueRes = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if ((null1 && (nullValue1 == col1[i])) || (null2 && (nullValue2 == col2[i])))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = (char)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (char)(col1[i] - col2[i]);
                }
            }
        }
        /// <summary>
        /// The subtraction still runs in float, and only the float result is widened to double, so
        /// the stored value has float precision. For example, 1 - 0.1f yields 0.9f, which widens to
        /// about 0.8999999762.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool null1 = _columns[0].AllowNull;
                bool null2 = _columns[1].AllowNull;
                byte nullValue1 = null1 ? _columns[0].NullValue.byteValue : (byte)0;
                float nullValue2 = null2 ? _columns[1].NullValue.floatValue : 0;
                double nullValueRes = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if ((null1 && (nullValue1 == col1[i])) || (null2 && (nullValue2 == col2[i])))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }
        /// <summary>
        /// The cast applies to a value that is already float, so the stored value is exactly the
        /// float difference; for example, 3 - 0.5f stores 2.5f.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool null1 = _columns[0].AllowNull;
                bool null2 = _columns[1].AllowNull;
                byte nullValue1 = null1 ? _columns[0].NullValue.byteValue : (byte)0;
                float nullValue2 = null2 ? _columns[1].NullValue.floatValue : 0;
                float nullValueRes = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if ((null1 && (nullValue1 == col1[i])) || (null2 && (nullValue2 == col2[i])))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = (float)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (float)(col1[i] - col2[i]);
                }
            }
        }
        /// <summary>
        /// The float difference is converted to decimal; for example, 10 - 0.25f = 9.75f stores
        /// 9.75m. An infinite or NaN difference makes the conversion throw OverflowException.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool null1 = _columns[0].AllowNull;
                bool null2 = _columns[1].AllowNull;
                byte nullValue1 = null1 ? _columns[0].NullValue.byteValue : (byte)0;
                float nullValue2 = null2 ? _columns[1].NullValue.floatValue : 0;
                decimal nullValueRes = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if ((null1 && (nullValue1 == col1[i])) || (null2 && (nullValue2 == col2[i])))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
        }
        /// <summary>
        /// Here the right operand is narrowed to byte before subtracting. The explicit
        /// decimal-to-byte conversion drops the fractional part toward zero, and throws
        /// OverflowException when the truncated value lies outside 0 to 255. The two bytes are then
        /// subtracted as int and widened to long; for example, 10 and 2.7m give 10 - 2 = 8.
        /// </summary>
        internal override void Op(byte[] col1, decimal[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool null1 = _columns[0].AllowNull;
                bool null2 = _columns[1].AllowNull;
                byte nullValue1 = null1 ? _columns[0].NullValue.byteValue : (byte)0;
                // The decimal sentinel is compared with the full decimal value in col2[i], before
                // any truncation. So with a sentinel of 3m, a value of 3.5m is not null even
                // though it is later truncated to 3.
                decimal nullValue2 = null2 ? _columns[1].NullValue.decimalValue : 0;
                long nullValueRes = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if ((null1 && (nullValue1 == col1[i])) || (null2 && (nullValue2 == col2[i])))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = col1[i] - (byte)col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] - (byte)col2[i];
                }
            }
        }
        /// <summary>
        /// The int difference of two bytes lies in -255 to 255 and is stored directly; for example,
        /// 0 and 255.9m give 0 - 255 = -255.
        /// </summary>
        internal override void Op(byte[] col1, decimal[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool null1 = _columns[0].AllowNull;
                bool null2 = _columns[1].AllowNull;
                byte nullValue1 = null1 ? _columns[0].NullValue.byteValue : (byte)0;
                decimal nullValue2 = null2 ? _columns[1].NullValue.decimalValue : 0;
                int nullValueRes = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if ((null1 && (nullValue1 == col1[i])) || (null2 && (nullValue2 == col2[i])))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = col1[i] - (byte)col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] - (byte)col2[i];
                }
            }
        }
        /// <summary>
        /// Every byte-minus-byte result fits in short, so the cast never alters it; for example, 3
        /// and 200.4m store -197.
        /// </summary>
        internal override void Op(byte[] col1, decimal[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool null1 = _columns[0].AllowNull;
                bool null2 = _columns[1].AllowNull;
                byte nullValue1 = null1 ? _columns[0].NullValue.byteValue : (byte)0;
                decimal nullValue2 = null2 ? _columns[1].NullValue.decimalValue : 0;
                short nullValueRes = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if ((null1 && (nullValue1 == col1[i])) || (null2 && (nullValue2 == col2[i])))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = (short)(col1[i] - (byte)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (short)(col1[i] - (byte)col2[i]);
                }
            }
        }
        /// <summary>
        /// The int difference is cast to sbyte. Values in -128 to 127 are kept, so 50 and 20.9m
        /// store 30. In an unchecked context a larger difference keeps its low 8 bits, so 200 and
        /// 0m store -56.
        /// </summary>
        internal override void Op(byte[] col1, decimal[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool null1 = _columns[0].AllowNull;
                bool null2 = _columns[1].AllowNull;
                byte nullValue1 = null1 ? _columns[0].NullValue.byteValue : (byte)0;
                decimal nullValue2 = null2 ? _columns[1].NullValue.decimalValue : 0;
                sbyte nullValueRes = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((null1 && (nullValue1 == col1[i])) || (null2 && (nullValue2 == col2[i])))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = (sbyte)(col1[i] - (byte)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (sbyte)(col1[i] - (byte)col2[i]);
                }
            }
        }
        /// <summary>
        /// The int difference is cast to byte; for example, 9 and 4.99m give 9 - 4 = 5. In an
        /// unchecked context a negative difference wraps, so 4 and 9m give -5, stored as 251.
        /// </summary>
        internal override void Op(byte[] col1, decimal[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool null1 = _columns[0].AllowNull;
                bool null2 = _columns[1].AllowNull;
                byte nullValue1 = null1 ? _columns[0].NullValue.byteValue : (byte)0;
                decimal nullValue2 = null2 ? _columns[1].NullValue.decimalValue : 0;
                byte nullValueRes = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((null1 && (nullValue1 == col1[i])) || (null2 && (nullValue2 == col2[i])))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = (byte)(col1[i] - (byte)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (byte)(col1[i] - (byte)col2[i]);
                }
            }
        }
        /// <summary>
        /// The byte-minus-byte difference becomes a UTF-16 code unit; for example, 100 and 3m give
        /// 97, stored as 'a'.
        /// </summary>
        internal override void Op(byte[] col1, decimal[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool null1 = _columns[0].AllowNull;
                bool null2 = _columns[1].AllowNull;
                byte nullValue1 = null1 ? _columns[0].NullValue.byteValue : (byte)0;
                decimal nullValue2 = null2 ? _columns[1].NullValue.decimalValue : 0;
                char nullValueRes = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if ((null1 && (nullValue1 == col1[i])) || (null2 && (nullValue2 == col2[i])))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = (char)(col1[i] - (byte)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (char)(col1[i] - (byte)col2[i]);
                }
            }
        }
        /// <summary>
        /// The int difference converts to double exactly. Because col2 is truncated first, 1 and
        /// 0.9m give 1 - 0 and store 1.0.
        /// </summary>
        internal override void Op(byte[] col1, decimal[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool null1 = _columns[0].AllowNull;
                bool null2 = _columns[1].AllowNull;
                byte nullValue1 = null1 ? _columns[0].NullValue.byteValue : (byte)0;
                decimal nullValue2 = null2 ? _columns[1].NullValue.decimalValue : 0;
                double nullValueRes = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if ((null1 && (nullValue1 == col1[i])) || (null2 && (nullValue2 == col2[i])))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = col1[i] - (byte)col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] - (byte)col2[i];
                }
            }
        }
        /// <summary>
        /// The int difference converts implicitly to float, exactly for these small values. Since
        /// col2 is truncated first, 5 and 1.5m store 4f.
        /// </summary>
        internal override void Op(byte[] col1, decimal[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool null1 = _columns[0].AllowNull;
                bool null2 = _columns[1].AllowNull;
                byte nullValue1 = null1 ? _columns[0].NullValue.byteValue : (byte)0;
                decimal nullValue2 = null2 ? _columns[1].NullValue.decimalValue : 0;
                float nullValueRes = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if ((null1 && (nullValue1 == col1[i])) || (null2 && (nullValue2 == col2[i])))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = col1[i] - (byte)col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] - (byte)col2[i];
                }
            }
        }
        /// <summary>
        /// Even with a decimal result, col2 is narrowed to byte before subtracting, so 5 and 1.5m
        /// store the int difference 4 converted to 4m.
        /// </summary>
        internal override void Op(byte[] col1, decimal[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool null1 = _columns[0].AllowNull;
                bool null2 = _columns[1].AllowNull;
                byte nullValue1 = null1 ? _columns[0].NullValue.byteValue : (byte)0;
                decimal nullValue2 = null2 ? _columns[1].NullValue.decimalValue : 0;
                decimal nullValueRes = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if ((null1 && (nullValue1 == col1[i])) || (null2 && (nullValue2 == col2[i])))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = (decimal)(col1[i] - (byte)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (decimal)(col1[i] - (byte)col2[i]);
                }
            }
        }
        /// <summary>
        /// The char is promoted to its numeric UTF-16 value and the subtraction runs in long; for
        /// example, 'A' (65) - 100L stores -35. The left sentinel is compared as a char with
        /// col1[i], and the right sentinel as a long with col2[i].
        /// </summary>
        internal override void Op(char[] col1, long[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool null1 = _columns[0].AllowNull;
                bool null2 = _columns[1].AllowNull;
                char nullValue1 = null1 ? _columns[0].NullValue.charValue : '\0';
                long nullValue2 = null2 ? _columns[1].NullValue.longValue : 0;
                long nullValueRes = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if ((null1 && (nullValue1 == col1[i])) || (null2 && (nullValue2 == col2[i])))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }
        /// <summary>
        /// The long difference is cast to int. Values within the int range are kept, so 'z' (122) -
        /// 22L stores 100. In an unchecked context a value outside that range keeps only its low 32
        /// bits.
        /// </summary>
        internal override void Op(char[] col1, long[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool null1 = _columns[0].AllowNull;
                bool null2 = _columns[1].AllowNull;
                char nullValue1 = null1 ? _columns[0].NullValue.charValue : '\0';
                long nullValue2 = null2 ? _columns[1].NullValue.longValue : 0;
                int nullValueRes = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if ((null1 && (nullValue1 == col1[i])) || (null2 && (nullValue2 == col2[i])))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = (int)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (int)(col1[i] - col2[i]);
                }
            }
        }
        internal override void Op(char[] col1, long[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool null1 = _columns[0].AllowNull;
                bool null2 = _columns[1].AllowNull;
                char nullValue1 = null1 ? _columns[0].NullValue.charValue : '\0';
                long nullValue2 = null2 ? _columns[1].NullValue.longValue : 0;
                short nullValueRes = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if ((null1 && (nullValue1 == col1[i])) || (null2 && (nullValue2 == col2[i])))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = (short)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (short)(col1[i] - col2[i]);
                }
            }
        }
        /// <summary>
        /// The long difference is cast to sbyte, so 'A' - 1L stores 64. In an unchecked context 'A'
        /// - (-100L) = 165 keeps its low 8 bits and stores -91.
        /// </summary>
        internal override void Op(char[] col1, long[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool null1 = _columns[0].AllowNull;
                bool null2 = _columns[1].AllowNull;
                char nullValue1 = null1 ? _columns[0].NullValue.charValue : '\0';
                long nullValue2 = null2 ? _columns[1].NullValue.longValue : 0;
                sbyte nullValueRes = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((null1 && (nullValue1 == col1[i])) || (null2 && (nullValue2 == col2[i])))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
        }
        /// <summary>
        /// The long difference is cast to byte, so 'd' (100) - 1L stores 99. In an unchecked
        /// context 'A' - 70L = -5 wraps to 251.
        /// </summary>
        internal override void Op(char[] col1, long[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool null1 = _columns[0].AllowNull;
                bool null2 = _columns[1].AllowNull;
                char nullValue1 = null1 ? _columns[0].NullValue.charValue : '\0';
                long nullValue2 = null2 ? _columns[1].NullValue.longValue : 0;
                byte nullValueRes = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((null1 && (nullValue1 == col1[i])) || (null2 && (nullValue2 == col2[i])))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = (byte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (byte)(col1[i] - col2[i]);
                }
            }
        }
        /// <summary>
        /// The long difference becomes a UTF-16 code unit; for example, 'a' (97) - 32L = 65 stores
        /// 'A'.
        /// </summary>
        internal override void Op(char[] col1, long[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool null1 = _columns[0].AllowNull;
                bool null2 = _columns[1].AllowNull;
                char nullValue1 = null1 ? _columns[0].NullValue.charValue : '\0';
                long nullValue2 = null2 ? _columns[1].NullValue.longValue : 0;
                char nullValueRes = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if ((null1 && (nullValue1 == col1[i])) || (null2 && (nullValue2 == col2[i])))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = (char)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (char)(col1[i] - col2[i]);
                }
            }
        }
        /// <summary>
        /// The long difference converts implicitly to double, exactly while its magnitude stays
        /// within 2^53; for example, 'A' - 1000L stores -935.0.
        /// </summary>
        internal override void Op(char[] col1, long[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool null1 = _columns[0].AllowNull;
                bool null2 = _columns[1].AllowNull;
                char nullValue1 = null1 ? _columns[0].NullValue.charValue : '\0';
                long nullValue2 = null2 ? _columns[1].NullValue.longValue : 0;
                double nullValueRes = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if ((null1 && (nullValue1 == col1[i])) || (null2 && (nullValue2 == col2[i])))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }
        /// <summary>
        /// The long difference converts implicitly to float. Integers up to 2^24 in magnitude are
        /// exact, and larger ones round to the nearest float. For example, 'A' - 16777282L =
        /// -16777217 stores -16777216f.
        /// </summary>
        internal override void Op(char[] col1, long[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool null1 = _columns[0].AllowNull;
                bool null2 = _columns[1].AllowNull;
                char nullValue1 = null1 ? _columns[0].NullValue.charValue : '\0';
                long nullValue2 = null2 ? _columns[1].NullValue.longValue : 0;
                float nullValueRes = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if ((null1 && (nullValue1 == col1[i])) || (null2 && (nullValue2 == col2[i])))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }
        /// <summary>
        /// The long difference converts to decimal exactly, since decimal holds every long value;
        /// for example, '0' (48) - 50L stores -2m.
        /// </summary>
        internal override void Op(char[] col1, long[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool null1 = _columns[0].AllowNull;
                bool null2 = _columns[1].AllowNull;
                char nullValue1 = null1 ? _columns[0].NullValue.charValue : '\0';
                long nullValue2 = null2 ? _columns[1].NullValue.longValue : 0;
                decimal nullValueRes = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if ((null1 && (nullValue1 == col1[i])) || (null2 && (nullValue2 == col2[i])))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
        }
        /// <summary>
        /// The char is promoted to int, the subtraction runs in int, and the int result is widened
        /// to long; for example, 'A' - 66 stores -1L.
        /// </summary>
        internal override void Op(char[] col1, int[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool null1 = _columns[0].AllowNull;
                bool null2 = _columns[1].AllowNull;
                char nullValue1 = null1 ? _columns[0].NullValue.charValue : '\0';
                int nullValue2 = null2 ? _columns[1].NullValue.intValue : 0;
                long nullValueRes = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if ((null1 && (nullValue1 == col1[i])) || (null2 && (nullValue2 == col2[i])))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }
        /// <summary>
        /// The int difference is stored as computed; for example, 'B' (66) - 1 stores 65. The int
        /// sentinel is compared with col2[i] by exact integer equality.
        /// </summary>
        internal override void Op(char[] col1, int[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool null1 = _columns[0].AllowNull;
                bool null2 = _columns[1].AllowNull;
                char nullValue1 = null1 ? _columns[0].NullValue.charValue : '\0';
                int nullValue2 = null2 ? _columns[1].NullValue.intValue : 0;
                int nullValueRes = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if ((null1 && (nullValue1 == col1[i])) || (null2 && (nullValue2 == col2[i])))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }
        /// <summary>
        /// The int difference is cast to short, so 'a' (97) - 197 stores -100. In an unchecked
        /// context only the low 16 bits of a larger difference are kept.
        /// </summary>
        internal override void Op(char[] col1, int[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool null1 = _columns[0].AllowNull;
                bool null2 = _columns[1].AllowNull;
                char nullValue1 = null1 ? _columns[0].NullValue.charValue : '\0';
                int nullValue2 = null2 ? _columns[1].NullValue.intValue : 0;
                short nullValueRes = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if ((null1 && (nullValue1 == col1[i])) || (null2 && (nullValue2 == col2[i])))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = (short)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (short)(col1[i] - col2[i]);
                }
            }
        }
        /// <summary>
        /// The int difference is cast to sbyte. For example, '0' (48) - 48 stores 0, and in an
        /// unchecked context 'A' - (-100) = 165 stores -91.
        /// </summary>
        internal override void Op(char[] col1, int[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool null1 = _columns[0].AllowNull;
                bool null2 = _columns[1].AllowNull;
                char nullValue1 = null1 ? _columns[0].NullValue.charValue : '\0';
                int nullValue2 = null2 ? _columns[1].NullValue.intValue : 0;
                sbyte nullValueRes = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((null1 && (nullValue1 == col1[i])) || (null2 && (nullValue2 == col2[i])))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
        }
        /// <summary>
        /// The int difference is cast to byte, so 'A' (65) - 65 stores 0. In an unchecked context
        /// 'A' - 66 = -1 stores 255.
        /// </summary>
        internal override void Op(char[] col1, int[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool null1 = _columns[0].AllowNull;
                bool null2 = _columns[1].AllowNull;
                char nullValue1 = null1 ? _columns[0].NullValue.charValue : '\0';
                int nullValue2 = null2 ? _columns[1].NullValue.intValue : 0;
                byte nullValueRes = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((null1 && (nullValue1 == col1[i])) || (null2 && (nullValue2 == col2[i])))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = (byte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (byte)(col1[i] - col2[i]);
                }
            }
        }
        /// <summary>
        /// The int difference becomes a UTF-16 code unit; for example, '9' (57) - 9 = 48 stores
        /// '0'.
        /// </summary>
        internal override void Op(char[] col1, int[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool null1 = _columns[0].AllowNull;
                bool null2 = _columns[1].AllowNull;
                char nullValue1 = null1 ? _columns[0].NullValue.charValue : '\0';
                int nullValue2 = null2 ? _columns[1].NullValue.intValue : 0;
                char nullValueRes = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if ((null1 && (nullValue1 == col1[i])) || (null2 && (nullValue2 == col2[i])))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = (char)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (char)(col1[i] - col2[i]);
                }
            }
        }
        /// <summary>
        /// Every int converts to double exactly, so the stored value is the exact difference; for
        /// example, 'A' - 100 stores -35.0.
        /// </summary>
        internal override void Op(char[] col1, int[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool null1 = _columns[0].AllowNull;
                bool null2 = _columns[1].AllowNull;
                char nullValue1 = null1 ? _columns[0].NullValue.charValue : '\0';
                int nullValue2 = null2 ? _columns[1].NullValue.intValue : 0;
                double nullValueRes = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if ((null1 && (nullValue1 == col1[i])) || (null2 && (nullValue2 == col2[i])))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }
        /// <summary>
        /// The int difference converts implicitly to float, exactly while its magnitude stays
        /// within 2^24; for example, 'A' - 100 stores -35f.
        /// </summary>
        internal override void Op(char[] col1, int[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool null1 = _columns[0].AllowNull;
                bool null2 = _columns[1].AllowNull;
                char nullValue1 = null1 ? _columns[0].NullValue.charValue : '\0';
                int nullValue2 = null2 ? _columns[1].NullValue.intValue : 0;
                float nullValueRes = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if ((null1 && (nullValue1 == col1[i])) || (null2 && (nullValue2 == col2[i])))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }
        /// <summary>
        /// The int difference converts to decimal exactly; for example, 'Z' (90) - 100 stores -10m.
        /// </summary>
        internal override void Op(char[] col1, int[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool null1 = _columns[0].AllowNull;
                bool null2 = _columns[1].AllowNull;
                char nullValue1 = null1 ? _columns[0].NullValue.charValue : '\0';
                int nullValue2 = null2 ? _columns[1].NullValue.intValue : 0;
                decimal nullValueRes = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if ((null1 && (nullValue1 == col1[i])) || (null2 && (nullValue2 == col2[i])))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
        }
        /// <summary>
        /// Both the char and the short are promoted to int before subtracting, so the difference
        /// always lies in -32767 to 98303 and cannot overflow. The int result is widened to long;
        /// for example, 'A' - (short)-1 stores 66L.
        /// </summary>
        internal override void Op(char[] col1, short[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool null1 = _columns[0].AllowNull;
                bool null2 = _columns[1].AllowNull;
                char nullValue1 = null1 ? _columns[0].NullValue.charValue : '\0';
                // The short sentinel is compared with col2[i] after both are promoted to int,
                // which keeps the exact short value.
                short nullValue2 = null2 ? _columns[1].NullValue.shortValue : (short)0;
                long nullValueRes = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if ((null1 && (nullValue1 == col1[i])) || (null2 && (nullValue2 == col2[i])))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }
        /// <summary>
        /// The int difference always fits, since it stays within -32767 to 98303, so it is stored
        /// unchanged; for example, '\0' - 32767 stores -32767.
        /// </summary>
        internal override void Op(char[] col1, short[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool null1 = _columns[0].AllowNull;
                bool null2 = _columns[1].AllowNull;
                char nullValue1 = null1 ? _columns[0].NullValue.charValue : '\0';
                short nullValue2 = null2 ? _columns[1].NullValue.shortValue : (short)0;
                int nullValueRes = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if ((null1 && (nullValue1 == col1[i])) || (null2 && (nullValue2 == col2[i])))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }
        internal override void Op(char[] col1, short[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool null1 = _columns[0].AllowNull;
                bool null2 = _columns[1].AllowNull;
                char nullValue1 = null1 ? _columns[0].NullValue.charValue : '\0';
                short nullValue2 = null2 ? _columns[1].NullValue.shortValue : (short)0;
                short nullValueRes = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if ((null1 && (nullValue1 == col1[i])) || (null2 && (nullValue2 == col2[i])))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = (short)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (short)(col1[i] - col2[i]);
                }
            }
        }
        /// <summary>
        /// The int difference is cast to sbyte, so 'A' - 65 stores 0. In an unchecked context 'A' -
        /// (-100) = 165 keeps its low 8 bits and stores -91.
        /// </summary>
        internal override void Op(char[] col1, short[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool null1 = _columns[0].AllowNull;
                bool null2 = _columns[1].AllowNull;
                char nullValue1 = null1 ? _columns[0].NullValue.charValue : '\0';
                short nullValue2 = null2 ? _columns[1].NullValue.shortValue : (short)0;
                sbyte nullValueRes = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((null1 && (nullValue1 == col1[i])) || (null2 && (nullValue2 == col2[i])))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
        }
    }
}
