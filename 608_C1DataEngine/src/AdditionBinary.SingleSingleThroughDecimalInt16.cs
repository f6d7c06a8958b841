using System.Linq.Expressions;
using System.Numerics;
using SmartAssembly.Attributes;
using System.Reflection;


namespace C1.DataEngine
{
    /// <summary>
    /// Implements the evaluation of addition on two columns.
    /// Rows where either operand holds its column's null value get the result column's null value.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
    [DoNotObfuscateType]
#endif
    internal partial class AdditionBinary : BinaryOperation
    {
        #region float
        #region op
        #region decimal
        #region result
        #region float[] x float[] -> decimal[]
        /// <summary>
        /// Adds two float columns row by row into a decimal column for the first count rows. col1,
        /// col2 and res must each hold at least count elements. A count of zero or less writes
        /// nothing.
        /// </summary>
        internal override void Op(float[] col1, float[] col2, decimal[] res, int count)
        {
            // When this is false, no row is tested against a null marker, so an operand equal to
            // its column's NullValue is added like any other value.
            if (_allowNull) // has null
            {
                // The markers are read once before the loop, so a change to a column's NullValue
                // during the run is not seen.
                bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
                // A column that does not allow null gets default as a placeholder. The allowNull
                // flag in the row test keeps the placeholder from ever being compared, so a real
                // zero in that column is never taken for null.
                float nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : default;
                float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : default;
                // Null rows get the result column's own marker, never an operand's marker.
                decimal nullValueRes = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    // Cancellation is checked before every row, so it takes effect within one row.
                    // From the cancelled index on, res keeps whatever it held before, and the
                    // method returns without any signal of its own.
                    if (!_cancelled)
                    {
                        // Either operand being null is enough. A NaN marker never matches, since
                        // NaN compares unequal to itself. A marker of 0.0 also matches -0.0.
                        if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) // contain null
                        {
                            res[i] = nullValueRes;
                        }
                        else // not null
                        {
                            // The sum is formed in float and then converted. A NaN or infinite
                            // sum, or one beyond decimal's range, makes the conversion throw
                            // OverflowException, and the rows before it stay written. Example:
                            // 1.5f + 2.25f is 3.75f, stored as 3.75m.
                            res[i] = (decimal)(col1[i] + col2[i]);
                        }
                    }
                    else
                    {
                        return;
                    }
                }
            }
            else // not have null
            {
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {
                            // This must give the same value as the null-checking branch, so both
                            // paths agree on rows that are not null.
                            res[i] = (decimal)(col1[i] + col2[i]);
                    }
                    else
                    {
                        return;
                    }
                }
            }
        }
        #endregion

        #region float[] x decimal[] -> long[]
        /// <summary>
        /// Adds a float column and a decimal column into a long column. The decimal operand is
        /// rounded to the nearest float before the addition, so the sum has only float precision.
        /// The float sum is then truncated toward zero. Example: 2.5f + 1.75m is 4.25f, stored as
        /// 4. And -2.5f + 0.25m is -2.25f, stored as -2.
        /// </summary>
        internal override void Op(float[] col1, decimal[] col2, long[] res, int count)
        {
            if (_allowNull) // has null
            {
                bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
                float nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : default;
                decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : default;
                long nullValueRes = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {
                        // Decimal markers compare by value, so 1.0m and 1.00m both match a marker
                        // of 1m.
                        if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) // contain null
                        {
                            res[i] = nullValueRes;
                        }
                        else // not null
                        {
                            // The sum must lie within long's range. Outside a checked context, a
                            // float-to-long conversion of a NaN, infinite or out-of-range value
                            // has no specified result.
                            res[i] = (long)(col1[i] + (float)col2[i]);
                        }
                    }
                    else
                    {
                        return;
                    }
                }
            }
            else // not have null
            {
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {
                            res[i] = (long)(col1[i] + (float)col2[i]);
                    }
                    else
                    {
                        return;
                    }
                }
            }
        }
        #endregion

        #region float[] x decimal[] -> int[]
        /// <summary>
        /// Same as the long variant, but the float sum is truncated toward zero to int. Example:
        /// 1.7f + 0.6m is about 2.3f, stored as 2.
        /// </summary>
        internal override void Op(float[] col1, decimal[] col2, int[] res, int count)
        {
            if (_allowNull) // has null
            {
                bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
                float nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : default;
                decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : default;
                int nullValueRes = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {

                        if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) // contain null
                        {
                            res[i] = nullValueRes;
                        }
                        else // not null
                        {
                            // For a specified result outside a checked context, the float sum must
                            // lie within int's range.
                            res[i] = (int)(col1[i] + (float)col2[i]);
                        }
                    }
                    else
                    {
                        return;
                    }
                }
            }
            else // not have null
            {
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {
                            res[i] = (int)(col1[i] + (float)col2[i]);
                    }
                    else
                    {
                        return;
                    }
                }
            }
        }
        #endregion

        #region float[] x decimal[] -> short[]
        /// <summary>
        /// Float sum truncated toward zero to short. It must lie within -32768..32767 for a
        /// specified result outside a checked context. Example: 100.9f + -0.5m is 100.4f, stored as
        /// 100.
        /// </summary>
        internal override void Op(float[] col1, decimal[] col2, short[] res, int count)
        {
            if (_allowNull) // has null
            {
                bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
                float nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : default;
                decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : default;
                short nullValueRes = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {

                        if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) // contain null
                        {
                            res[i] = nullValueRes;
                        }
                        else // not null
                        {
                            res[i] = (short)(col1[i] + (float)col2[i]);
                        }
                    }
                    else
                    {
                        return;
                    }
                }
            }
            else // not have null
            {
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {
                            res[i] = (short)(col1[i] + (float)col2[i]);
                    }
                    else
                    {
                        return;
                    }
                }
            }
        }
        #endregion

        #region float[] x decimal[] -> sbyte[]
        /// <summary>
        /// Float sum truncated toward zero to sbyte. It must lie within -128..127. Example: -3.9f +
        /// 1.2m is -2.7f, stored as -2, because truncation goes toward zero, not down.
        /// </summary>
        internal override void Op(float[] col1, decimal[] col2, sbyte[] res, int count)
        {
            if (_allowNull) // has null
            {
                bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
                float nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : default;
                decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : default;
                sbyte nullValueRes = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {

                        if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) // contain null
                        {
                            res[i] = nullValueRes;
                        }
                        else // not null
                        {
                            res[i] = (sbyte)(col1[i] + (float)col2[i]);
                        }
                    }
                    else
                    {
                        return;
                    }
                }
            }
            else // not have null
            {
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {
                            res[i] = (sbyte)(col1[i] + (float)col2[i]);
                    }
                    else
                    {
                        return;
                    }
                }
            }
        }
        #endregion

        #region float[] x decimal[] -> byte[]
        /// <summary>
        /// Float sum truncated toward zero to byte. It must lie within 0..255, so a negative sum
        /// has no specified result outside a checked context. Example: 200.5f + 50m is 250.5f,
        /// stored as 250.
        /// </summary>
        internal override void Op(float[] col1, decimal[] col2, byte[] res, int count)
        {
            if (_allowNull) // has null
            {
                bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
                float nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : default;
                decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : default;
                byte nullValueRes = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {

                        if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) // contain null
                        {
                            res[i] = nullValueRes;
                        }
                        else // not null
                        {
                            res[i] = (byte)(col1[i] + (float)col2[i]);
                        }
                    }
                    else
                    {
                        return;
                    }
                }
            }
            else // not have null
            {
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {
                            res[i] = (byte)(col1[i] + (float)col2[i]);
                    }
                    else
                    {
                        return;
                    }
                }
            }
        }
        #endregion

        #region float[] x decimal[] -> char[]
        /// <summary>
        /// Float sum truncated toward zero and stored as a UTF-16 code unit. It must lie within
        /// 0..65535. Example: 64.5f + 1m is 65.5f, stored as code unit 65, which is 'A'.
        /// </summary>
        internal override void Op(float[] col1, decimal[] col2, char[] res, int count)
        {
            if (_allowNull) // has null
            {
                bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
                float nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : default;
                decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : default;
                char nullValueRes = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {

                        if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) // contain null
                        {
                            res[i] = nullValueRes;
                        }
                        else // not null
                        {
                            res[i] = (char)(col1[i] + (float)col2[i]);
                        }
                    }
                    else
                    {
                        return;
                    }
                }
            }
            else // not have null
            {
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {
                            res[i] = (char)(col1[i] + (float)col2[i]);
                    }
                    else
                    {
                        return;
                    }
                }
            }
        }
        #endregion

        #region float[] x decimal[] -> double[]
        /// <summary>
        /// The addition is still done in float, and only the float sum is widened to double, so the
        /// result carries float precision, not double precision. Example: 16777216f + 1m gives
        /// 16777216 in float, because float steps by 2 at that size, and 16777216.0 is stored.
        /// </summary>
        internal override void Op(float[] col1, decimal[] col2, double[] res, int count)
        {
            if (_allowNull) // has null
            {
                bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
                float nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : default;
                decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : default;
                double nullValueRes = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {

                        if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) // contain null
                        {
                            res[i] = nullValueRes;
                        }
                        else // not null
                        {
                            res[i] = col1[i] + (float)col2[i];
                        }
                    }
                    else
                    {
                        return;
                    }
                }
            }
            else // not have null
            {
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {
                            res[i] = col1[i] + (float)col2[i];
                    }
                    else
                    {
                        return;
                    }
                }
            }
        }
        #endregion

        #region float[] x decimal[] -> float[]
        /// <summary>
        /// The decimal operand is rounded to float before adding, so the result keeps float
        /// precision throughout. Example: 16777216f + 1m stays 16777216f.
        /// </summary>
        internal override void Op(float[] col1, decimal[] col2, float[] res, int count)
        {
            if (_allowNull) // has null
            {
                bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
                float nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : default;
                decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : default;
                float nullValueRes = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {

                        if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) // contain null
                        {
                            res[i] = nullValueRes;
                        }
                        else // not null
                        {
                            // The outer cast is a no-op, since the sum is already float.
                            res[i] = (float)(col1[i] + (float)col2[i]);
                        }
                    }
                    else
                    {
                        return;
                    }
                }
            }
            else // not have null
            {
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {
                            res[i] = (float)(col1[i] + (float)col2[i]);
                    }
                    else
                    {
                        return;
                    }
                }
            }
        }
        #endregion

        #region float[] x decimal[] -> decimal[]
        /// <summary>
        /// The sum is made in float and then converted to decimal, so the decimal result does not
        /// regain col2's precision. A NaN, infinite or too large sum throws OverflowException.
        /// Example: 0.5f + 0.25m is 0.75f, stored as 0.75m.
        /// </summary>
        internal override void Op(float[] col1, decimal[] col2, decimal[] res, int count)
        {
            if (_allowNull) // has null
            {
                bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
                float nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : default;
                decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : default;
                decimal nullValueRes = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {

                        if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) // contain null
                        {
                            res[i] = nullValueRes;
                        }
                        else // not null
                        {
                            // The float-to-decimal conversion is the step that can throw. Rows
                            // written before it are kept.
                            res[i] = (decimal)(col1[i] + (float)col2[i]);
                        }
                    }
                    else
                    {
                        return;
                    }
                }
            }
            else // not have null
            {
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {
                            res[i] = (decimal)(col1[i] + (float)col2[i]);
                    }
                    else
                    {
                        return;
                    }
                }
            }
        }
        #endregion
        #endregion
        #endregion
        #endregion
        #endregion

        #region decimal
        #region op
        #region long
        #region result
        #region decimal[] x long[] -> long[]
        /// <summary>
        /// Adds a decimal column and a long column into a long column. The decimal operand is
        /// truncated toward zero to long before adding, so its fraction is dropped. Example: 1.5m +
        /// 2 gives 3, and -1.5m + 2 gives 1.
        /// </summary>
        internal override void Op(decimal[] col1, long[] col2, long[] res, int count)
        {
            if (_allowNull) // has null
            {
                bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
                decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : default;
                long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : default;
                long nullValueRes = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {
                        // Decimal markers compare by value, so 2.0m matches a marker of 2m.
                        if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) // contain null
                        {
                            res[i] = nullValueRes;
                        }
                        else // not null
                        {
                            // A decimal outside long's range makes (long) throw OverflowException,
                            // and the rows before it stay written. Outside a checked context the
                            // long addition wraps: long.MaxValue + 1 gives long.MinValue.
                            res[i] = (long)col1[i] + col2[i];
                        }
                    }
                    else
                    {
                        return;
                    }
                }
            }
            else // not have null
            {
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {
                            res[i] = (long)col1[i] + col2[i];
                    }
                    else
                    {
                        return;
                    }
                }
            }
        }
        #endregion

        #region decimal[] x long[] -> int[]
        /// <summary>
        /// The sum is made in long and then narrowed to int. Outside a checked context the cast
        /// keeps the low 32 bits. Example: 2147483647.5m + 1 truncates to 2147483647 + 1 =
        /// 2147483648, stored as -2147483648.
        /// </summary>
        internal override void Op(decimal[] col1, long[] col2, int[] res, int count)
        {
            if (_allowNull) // has null
            {
                bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
                decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : default;
                long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : default;
                int nullValueRes = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {

                        if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) // contain null
                        {
                            res[i] = nullValueRes;
                        }
                        else // not null
                        {
                            // Only the decimal-to-long step throws on overflow. The narrowing to
                            // int does not, unless in a checked context.
                            res[i] = (int)((long)col1[i] + col2[i]);
                        }
                    }
                    else
                    {
                        return;
                    }
                }
            }
            else // not have null
            {
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {
                            res[i] = (int)((long)col1[i] + col2[i]);
                    }
                    else
                    {
                        return;
                    }
                }
            }
        }
        #endregion

        #region decimal[] x long[] -> short[]
        /// <summary>
        /// The long sum keeps its low 16 bits. Example: 30000.7m + 10000 is 30000 + 10000 = 40000,
        /// stored as -25536.
        /// </summary>
        internal override void Op(decimal[] col1, long[] col2, short[] res, int count)
        {
            if (_allowNull) // has null
            {
                bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
                decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : default;
                long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : default;
                short nullValueRes = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {

                        if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) // contain null
                        {
                            res[i] = nullValueRes;
                        }
                        else // not null
                        {
                            res[i] = (short)((long)col1[i] + col2[i]);
                        }
                    }
                    else
                    {
                        return;
                    }
                }
            }
            else // not have null
            {
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {
                            res[i] = (short)((long)col1[i] + col2[i]);
                    }
                    else
                    {
                        return;
                    }
                }
            }
        }
        #endregion

        #region decimal[] x long[] -> sbyte[]
        /// <summary>
        /// The long sum keeps its low 8 bits. Example: 100.2m + 100 is 200, stored as -56.
        /// </summary>
        internal override void Op(decimal[] col1, long[] col2, sbyte[] res, int count)
        {
            if (_allowNull) // has null
            {
                bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
                decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : default;
                long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : default;
                sbyte nullValueRes = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {

                        if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) // contain null
                        {
                            res[i] = nullValueRes;
                        }
                        else // not null
                        {
                            res[i] = (sbyte)((long)col1[i] + col2[i]);
                        }
                    }
                    else
                    {
                        return;
                    }
                }
            }
            else // not have null
            {
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {
                            res[i] = (sbyte)((long)col1[i] + col2[i]);
                    }
                    else
                    {
                        return;
                    }
                }
            }
        }
        #endregion

        #region decimal[] x long[] -> byte[]
        /// <summary>
        /// The long sum keeps its low 8 bits, so negative sums wrap. Example: 0.9m + -1 is 0 + -1 =
        /// -1, stored as 255. And 300 is stored as 44.
        /// </summary>
        internal override void Op(decimal[] col1, long[] col2, byte[] res, int count)
        {
            if (_allowNull) // has null
            {
                bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
                decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : default;
                long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : default;
                byte nullValueRes = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {

                        if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) // contain null
                        {
                            res[i] = nullValueRes;
                        }
                        else // not null
                        {
                            res[i] = (byte)((long)col1[i] + col2[i]);
                        }
                    }
                    else
                    {
                        return;
                    }
                }
            }
            else // not have null
            {
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {
                            res[i] = (byte)((long)col1[i] + col2[i]);
                    }
                    else
                    {
                        return;
                    }
                }
            }
        }
        #endregion

        #region decimal[] x long[] -> char[]
        /// <summary>
        /// The long sum keeps its low 16 bits as a UTF-16 code unit. Example: 65.3m + 0 gives 65,
        /// which is 'A'. A sum of 65601 also gives 'A'.
        /// </summary>
        internal override void Op(decimal[] col1, long[] col2, char[] res, int count)
        {
            if (_allowNull) // has null
            {
                bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
                decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : default;
                long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : default;
                char nullValueRes = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {

                        if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) // contain null
                        {
                            res[i] = nullValueRes;
                        }
                        else // not null
                        {
                            res[i] = (char)((long)col1[i] + col2[i]);
                        }
                    }
                    else
                    {
                        return;
                    }
                }
            }
            else // not have null
            {
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {
                            res[i] = (char)((long)col1[i] + col2[i]);
                    }
                    else
                    {
                        return;
                    }
                }
            }
        }
        #endregion

        #region decimal[] x long[] -> double[]
        /// <summary>
        /// The fraction of col1 is dropped before widening. Example: 1.5m + 2 gives 3.0, not 3.5.
        /// Long sums beyond 2^53 (9007199254740992) round to the nearest double.
        /// </summary>
        internal override void Op(decimal[] col1, long[] col2, double[] res, int count)
        {
            if (_allowNull) // has null
            {
                bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
                decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : default;
                long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : default;
                double nullValueRes = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {

                        if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) // contain null
                        {
                            res[i] = nullValueRes;
                        }
                        else // not null
                        {
                            res[i] = (long)col1[i] + col2[i];
                        }
                    }
                    else
                    {
                        return;
                    }
                }
            }
            else // not have null
            {
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {
                            res[i] = (long)col1[i] + col2[i];
                    }
                    else
                    {
                        return;
                    }
                }
            }
        }
        #endregion

        #region decimal[] x long[] -> float[]
        /// <summary>
        /// The fraction of col1 is dropped, and the long sum is then rounded to float. Sums beyond
        /// 2^24 (16777216) can lose digits. Example: 16777216.9m + 1 is 16777217, stored as
        /// 16777216f.
        /// </summary>
        internal override void Op(decimal[] col1, long[] col2, float[] res, int count)
        {
            if (_allowNull) // has null
            {
                bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
                decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : default;
                long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : default;
                float nullValueRes = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {

                        if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) // contain null
                        {
                            res[i] = nullValueRes;
                        }
                        else // not null
                        {
                            res[i] = (long)col1[i] + col2[i];
                        }
                    }
                    else
                    {
                        return;
                    }
                }
            }
            else // not have null
            {
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {
                            res[i] = (long)col1[i] + col2[i];
                    }
                    else
                    {
                        return;
                    }
                }
            }
        }
        #endregion

        #region decimal[] x long[] -> decimal[]
        /// <summary>
        /// The result is decimal, but col1's fraction is still dropped by the cast to long.
        /// Example: 2.75m + 3 gives 5m. The long-to-decimal step is exact.
        /// </summary>
        internal override void Op(decimal[] col1, long[] col2, decimal[] res, int count)
        {
            if (_allowNull) // has null
            {
                bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
                decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : default;
                long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : default;
                decimal nullValueRes = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {

                        if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) // contain null
                        {
                            res[i] = nullValueRes;
                        }
                        else // not null
                        {
                            res[i] = (decimal)((long)col1[i] + col2[i]);
                        }
                    }
                    else
                    {
                        return;
                    }
                }
            }
            else // not have null
            {
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {
                            res[i] = (decimal)((long)col1[i] + col2[i]);
                    }
                    else
                    {
                        return;
                    }
                }
            }
        }
        #endregion
        #endregion
        #endregion
        #endregion

        #region int
        #region op
        #region result
        #region decimal[] x int[] -> long[]
        /// <summary>
        /// Adds a decimal column and an int column into a long column. (int) truncates col1 toward
        /// zero and throws OverflowException for a decimal outside int's range. The addition is
        /// done in int, and only the int sum is widened to long, so the result is bounded by int's
        /// range.
        /// </summary>
        internal override void Op(decimal[] col1, int[] col2, long[] res, int count)
        {
            if (_allowNull) // has null
            {
                bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
                decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : default;
                int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : default;
                long nullValueRes = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {

                        if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) // contain null
                        {
                            res[i] = nullValueRes;
                        }
                        else // not null
                        {
                            // Outside a checked context the int addition wraps before widening.
                            // Example: 2147483647.5m + 1 truncates to 2147483647 + 1 and is stored
                            // as -2147483648.
                            res[i] = (int)col1[i] + col2[i];
                        }
                    }
                    else
                    {
                        return;
                    }
                }
            }
            else // not have null
            {
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {
                            res[i] = (int)col1[i] + col2[i];
                    }
                    else
                    {
                        return;
                    }
                }
            }
        }
        #endregion

        #region decimal[] x int[] -> int[]
        /// <summary>
        /// col1 is truncated toward zero to int and added in int. Outside a checked context the sum
        /// wraps: int.MaxValue + 1 gives int.MinValue. Example: 7.9m + 2 gives 9.
        /// </summary>
        internal override void Op(decimal[] col1, int[] col2, int[] res, int count)
        {
            if (_allowNull) // has null
            {
                bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
                decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : default;
                int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : default;
                int nullValueRes = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {

                        if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) // contain null
                        {
                            res[i] = nullValueRes;
                        }
                        else // not null
                        {
                            res[i] = (int)col1[i] + col2[i];
                        }
                    }
                    else
                    {
                        return;
                    }
                }
            }
            else // not have null
            {
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {
                            res[i] = (int)col1[i] + col2[i];
                    }
                    else
                    {
                        return;
                    }
                }
            }
        }
        #endregion

        #region decimal[] x int[] -> short[]
        /// <summary>
        /// The int sum keeps its low 16 bits. Example: 1.9m + 32767 is 1 + 32767 = 32768, stored as
        /// -32768.
        /// </summary>
        internal override void Op(decimal[] col1, int[] col2, short[] res, int count)
        {
            if (_allowNull) // has null
            {
                bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
                decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : default;
                int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : default;
                short nullValueRes = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {

                        if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) // contain null
                        {
                            res[i] = nullValueRes;
                        }
                        else // not null
                        {
                            res[i] = (short)((int)col1[i] + col2[i]);
                        }
                    }
                    else
                    {
                        return;
                    }
                }
            }
            else // not have null
            {
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {
                            res[i] = (short)((int)col1[i] + col2[i]);
                    }
                    else
                    {
                        return;
                    }
                }
            }
        }
        #endregion

        #region decimal[] x int[] -> sbyte[]
        /// <summary>
        /// The int sum keeps its low 8 bits. Example: 127.9m + 1 is 128, stored as -128.
        /// </summary>
        internal override void Op(decimal[] col1, int[] col2, sbyte[] res, int count)
        {
            if (_allowNull) // has null
            {
                bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
                decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : default;
                int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : default;
                sbyte nullValueRes = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {

                        if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) // contain null
                        {
                            res[i] = nullValueRes;
                        }
                        else // not null
                        {
                            res[i] = (sbyte)((int)col1[i] + col2[i]);
                        }
                    }
                    else
                    {
                        return;
                    }
                }
            }
            else // not have null
            {
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {
                            res[i] = (sbyte)((int)col1[i] + col2[i]);
                    }
                    else
                    {
                        return;
                    }
                }
            }
        }
        #endregion

        #region decimal[] x int[] -> byte[]
        /// <summary>
        /// The int sum keeps its low 8 bits, so negative sums wrap. Example: 0.5m + -1 is 0 + -1 =
        /// -1, stored as 255.
        /// </summary>
        internal override void Op(decimal[] col1, int[] col2, byte[] res, int count)
        {
            if (_allowNull) // has null
            {
                bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
                decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : default;
                int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : default;
                byte nullValueRes = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {

                        if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) // contain null
                        {
                            res[i] = nullValueRes;
                        }
                        else // not null
                        {
                            res[i] = (byte)((int)col1[i] + col2[i]);
                        }
                    }
                    else
                    {
                        return;
                    }
                }
            }
            else // not have null
            {
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {
                            res[i] = (byte)((int)col1[i] + col2[i]);
                    }
                    else
                    {
                        return;
                    }
                }
            }
        }
        #endregion

        #region decimal[] x int[] -> char[]
        /// <summary>
        /// The int sum keeps its low 16 bits as a UTF-16 code unit. Example: 64.9m + 1 is 64 + 1 =
        /// 65, which is 'A'.
        /// </summary>
        internal override void Op(decimal[] col1, int[] col2, char[] res, int count)
        {
            if (_allowNull) // has null
            {
                bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
                decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : default;
                int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : default;
                char nullValueRes = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {

                        if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) // contain null
                        {
                            res[i] = nullValueRes;
                        }
                        else // not null
                        {
                            res[i] = (char)((int)col1[i] + col2[i]);
                        }
                    }
                    else
                    {
                        return;
                    }
                }
            }
            else // not have null
            {
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {
                            res[i] = (char)((int)col1[i] + col2[i]);
                    }
                    else
                    {
                        return;
                    }
                }
            }
        }
        #endregion

        #region decimal[] x int[] -> double[]
        /// <summary>
        /// The int sum widens to double exactly, but col1's fraction is already gone. Example:
        /// -0.9m + 0 gives 0.0, since truncation goes toward zero.
        /// </summary>
        internal override void Op(decimal[] col1, int[] col2, double[] res, int count)
        {
            if (_allowNull) // has null
            {
                bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
                decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : default;
                int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : default;
                double nullValueRes = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {

                        if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) // contain null
                        {
                            res[i] = nullValueRes;
                        }
                        else // not null
                        {
                            res[i] = (int)col1[i] + col2[i];
                        }
                    }
                    else
                    {
                        return;
                    }
                }
            }
            else // not have null
            {
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {
                            res[i] = (int)col1[i] + col2[i];
                    }
                    else
                    {
                        return;
                    }
                }
            }
        }
        #endregion

        #region decimal[] x int[] -> float[]
        /// <summary>
        /// The int sum is rounded to float, so sums beyond 2^24 (16777216) can lose digits.
        /// Example: 16777216m + 1 is 16777217, stored as 16777216f.
        /// </summary>
        internal override void Op(decimal[] col1, int[] col2, float[] res, int count)
        {
            if (_allowNull) // has null
            {
                bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
                decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : default;
                int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : default;
                float nullValueRes = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {

                        if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) // contain null
                        {
                            res[i] = nullValueRes;
                        }
                        else // not null
                        {
                            res[i] = (int)col1[i] + col2[i];
                        }
                    }
                    else
                    {
                        return;
                    }
                }
            }
            else // not have null
            {
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {
                            res[i] = (int)col1[i] + col2[i];
                    }
                    else
                    {
                        return;
                    }
                }
            }
        }
        #endregion

        #region decimal[] x int[] -> decimal[]
        /// <summary>
        /// The result is decimal, but col1's fraction is dropped by the cast to int. Example:
        /// 10.99m + 5 gives 15m.
        /// </summary>
        internal override void Op(decimal[] col1, int[] col2, decimal[] res, int count)
        {
            if (_allowNull) // has null
            {
                bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
                decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : default;
                int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : default;
                decimal nullValueRes = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {

                        if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) // contain null
                        {
                            res[i] = nullValueRes;
                        }
                        else // not null
                        {
                            res[i] = (decimal)((int)col1[i] + col2[i]);
                        }
                    }
                    else
                    {
                        return;
                    }
                }
            }
            else // not have null
            {
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {
                            res[i] = (decimal)((int)col1[i] + col2[i]);
                    }
                    else
                    {
                        return;
                    }
                }
            }
        }
        #endregion
        #endregion
        #endregion
        #endregion

        #region short
        #region op
        #region result
        #region decimal[] x short[] -> long[]
        /// <summary>
        /// Adds a decimal column and a short column into a long column. (short) truncates col1
        /// toward zero and throws OverflowException for a decimal outside -32768..32767. short +
        /// short is computed in int, so the sum cannot wrap. Example: 32767.5m + 32767 gives 65534.
        /// </summary>
        internal override void Op(decimal[] col1, short[] col2, long[] res, int count)
        {
            if (_allowNull) // has null
            {
                bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
                decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : default;
                short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : default;
                long nullValueRes = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {

                        if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) // contain null
                        {
                            res[i] = nullValueRes;
                        }
                        else // not null
                        {
                            res[i] = (short)col1[i] + col2[i];
                        }
                    }
                    else
                    {
                        return;
                    }
                }
            }
            else // not have null
            {
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {
                            res[i] = (short)col1[i] + col2[i];
                    }
                    else
                    {
                        return;
                    }
                }
            }
        }
        #endregion

        #region decimal[] x short[] -> int[]
        /// <summary>
        /// As in the long variant, the int sum of two shorts lies within -65536..65534, so it
        /// always fits int. Example: -3.7m + 10 gives 7.
        /// </summary>
        internal override void Op(decimal[] col1, short[] col2, int[] res, int count)
        {
            if (_allowNull) // has null
            {
                bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
                decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : default;
                short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : default;
                int nullValueRes = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {

                        if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) // contain null
                        {
                            res[i] = nullValueRes;
                        }
                        else // not null
                        {
                            res[i] = (short)col1[i] + col2[i];
                        }
                    }
                    else
                    {
                        return;
                    }
                }
            }
            else // not have null
            {
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {
                            res[i] = (short)col1[i] + col2[i];
                    }
                    else
                    {
                        return;
                    }
                }
            }
        }
        #endregion

        #region decimal[] x short[] -> short[]
        /// <summary>
        /// The int sum of two shorts is cut back to its low 16 bits. Example: 32767m + 1 gives
        /// -32768.
        /// </summary>
        internal override void Op(decimal[] col1, short[] col2, short[] res, int count)
        {
            if (_allowNull) // has null
            {
                bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
                decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : default;
                short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : default;
                short nullValueRes = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {

                        if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) // contain null
                        {
                            res[i] = nullValueRes;
                        }
                        else // not null
                        {
                            res[i] = (short)((short)col1[i] + col2[i]);
                        }
                    }
                    else
                    {
                        return;
                    }
                }
            }
            else // not have null
            {
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {
                            res[i] = (short)((short)col1[i] + col2[i]);
                    }
                    else
                    {
                        return;
                    }
                }
            }
        }
        #endregion

        #region decimal[] x short[] -> sbyte[]
        /// <summary>
        /// The int sum keeps its low 8 bits. Example: 100.2m + 100 is 200, stored as -56.
        /// </summary>
        internal override void Op(decimal[] col1, short[] col2, sbyte[] res, int count)
        {
            if (_allowNull) // has null
            {
                bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
                decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : default;
                short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : default;
                sbyte nullValueRes = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {

                        if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) // contain null
                        {
                            res[i] = nullValueRes;
                        }
                        else // not null
                        {
                            res[i] = (sbyte)((short)col1[i] + col2[i]);
                        }
                    }
                    else
                    {
                        return;
                    }
                }
            }
            else // not have null
            {
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {
                            res[i] = (sbyte)((short)col1[i] + col2[i]);
                    }
                    else
                    {
                        return;
                    }
                }
            }
        }
        #endregion

        #region decimal[] x short[] -> byte[]
        /// <summary>
        /// The int sum keeps its low 8 bits, so negative sums wrap. Example: -1.5m + -1 is -1 + -1
        /// = -2, stored as 254.
        /// </summary>
        internal override void Op(decimal[] col1, short[] col2, byte[] res, int count)
        {
            if (_allowNull) // has null
            {
                bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
                decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : default;
                short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : default;
                byte nullValueRes = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {

                        if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) // contain null
                        {
                            res[i] = nullValueRes;
                        }
                        else // not null
                        {
                            res[i] = (byte)((short)col1[i] + col2[i]);
                        }
                    }
                    else
                    {
                        return;
                    }
                }
            }
            else // not have null
            {
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {
                            res[i] = (byte)((short)col1[i] + col2[i]);
                    }
                    else
                    {
                        return;
                    }
                }
            }
        }
        #endregion

        #region decimal[] x short[] -> char[]
        /// <summary>
        /// The int sum keeps its low 16 bits as a UTF-16 code unit, so negative sums wrap. Example:
        /// 0m + -1 gives 65535.
        /// </summary>
        internal override void Op(decimal[] col1, short[] col2, char[] res, int count)
        {
            if (_allowNull) // has null
            {
                bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
                decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : default;
                short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : default;
                char nullValueRes = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {

                        if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) // contain null
                        {
                            res[i] = nullValueRes;
                        }
                        else // not null
                        {
                            res[i] = (char)((short)col1[i] + col2[i]);
                        }
                    }
                    else
                    {
                        return;
                    }
                }
            }
            else // not have null
            {
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {
                            res[i] = (char)((short)col1[i] + col2[i]);
                    }
                    else
                    {
                        return;
                    }
                }
            }
        }
        #endregion

        #region decimal[] x short[] -> double[]
        /// <summary>
        /// The int sum widens to double exactly, but col1's fraction is gone first. Example: -0.5m
        /// + 3 is 0 + 3, stored as 3.0.
        /// </summary>
        internal override void Op(decimal[] col1, short[] col2, double[] res, int count)
        {
            if (_allowNull) // has null
            {
                bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
                decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : default;
                short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : default;
                double nullValueRes = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {
                        // Decimal markers compare by value, so 5.00m matches a marker of 5m.
                        if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i])) // contain null
                        {
                            res[i] = nullValueRes;
                        }
                        else // not null
                        {
                            res[i] = (short)col1[i] + col2[i];
                        }
                    }
                    else
                    {
                        return;
                    }
                }
            }
            else // not have null
            {
                for (int i = 0; i < count; i++)
                {
                    if (!_cancelled)
                    {
                            res[i] = (short)col1[i] + col2[i];
                    }
                    else
                    {
                        return;
                    }
                }
            }
        }
        #endregion
        #endregion
        #endregion
        #endregion
        #endregion
    }
}
