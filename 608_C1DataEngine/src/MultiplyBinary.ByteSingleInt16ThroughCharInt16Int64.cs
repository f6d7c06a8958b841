#region Using


#endregion Using

namespace C1.DataEngine
{
    /// <summary>
    /// One Op overload per pair of input element types and result element type. Each overload reads
    /// col1[i] and col2[i] and writes res[i] for i in 0..count-1. All three arrays must hold at
    /// least count elements, or indexing throws IndexOutOfRangeException. When count is zero or
    /// negative, nothing is written.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
    [SmartAssembly.Attributes.DoNotObfuscateType]
#endif
    internal partial class MultiplyBinary : BinaryOperation
    {
        /// <summary>
        /// byte * float into short. The product is computed in float and then truncated toward
        /// zero, so 3 * 2.7f (about 8.1) stores 8, and 1 * -2.7f stores -2. Keep products within
        /// -32768..32767; outside that range, an unchecked float-to-integer conversion gives an
        /// unspecified value.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, short[] res, int count)
        {
            // When _allowNull is false, no marker is ever consulted, so an input that happens to
            // equal a column's marker is multiplied like any other number.
            if (_allowNull)
            {
                // The per-column flags are read once, before the loop. A column that disallows
                // nulls is never compared with a, or with b, because the test below checks the
                // flag first. A genuine 0 in such a column is therefore multiplied normally.
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                byte a = col1AllowNull ? this._columns[0].NullValue.byteValue : (byte)0;
                float b = col2AllowNull ? this._columns[1].NullValue.floatValue : (float)0;
                // The result marker is read from the slot that matches res's element type, so a
                // short result takes shortValue.
                var resNullValue = this._resultColumn.NullValue.shortValue;
                int i;
                // _cancelled is tested before every row. Once it is set, the loop exits without an
                // exception, and res from index i onward keeps whatever it held before the call.
                for (i = 0; i < count && !_cancelled; i++)
                {
                    // The match is by value equality, so a stored number equal to its column's
                    // marker is treated as null. A null in either input makes the whole row null.
                    if ((col1AllowNull && a == col1[i]) || (col2AllowNull && b == col2[i]))
                    {
                        res[i] = resNullValue;
                    }
                    else
                    {
                        res[i] = (short)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                // Same conversion as the nullable path, without marker checks. This path is also
                // cut short by cancellation.
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (short)(col1[i] * col2[i]);
                }
            }
        }


        /// <summary>
        /// byte * float into sbyte. The float product is truncated toward zero, so 3 * 2.7f stores
        /// 8. Products outside -128..127 give an unspecified value under unchecked conversion.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                byte a = col1AllowNull ? this._columns[0].NullValue.byteValue : (byte)0;
                float b = col2AllowNull ? this._columns[1].NullValue.floatValue : (float)0;
                var resNullValue = this._resultColumn.NullValue.sbyteValue;
                int i;
                for (i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && a == col1[i]) || (col2AllowNull && b == col2[i]))
                    {
                        res[i] = resNullValue;
                    }
                    else
                    {
                        res[i] = (sbyte)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
        }


        /// <summary>
        /// byte * float into byte. The float product is truncated toward zero, so 3 * 2.7f stores
        /// 8. Products outside 0..255 give an unspecified value under unchecked conversion.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                byte a = col1AllowNull ? this._columns[0].NullValue.byteValue : (byte)0;
                float b = col2AllowNull ? this._columns[1].NullValue.floatValue : (float)0;
                var resNullValue = this._resultColumn.NullValue.byteValue;
                int i;
                for (i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && a == col1[i]) || (col2AllowNull && b == col2[i]))
                    {
                        res[i] = resNullValue;
                    }
                    else
                    {
                        res[i] = (byte)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (byte)(col1[i] * col2[i]);
                }
            }
        }


        /// <summary>
        /// byte * float into char. The float product is truncated toward zero, and the integer that
        /// remains becomes the UTF-16 code unit. Products outside 0..65535 give an unspecified
        /// value.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                byte a = col1AllowNull ? this._columns[0].NullValue.byteValue : (byte)0;
                float b = col2AllowNull ? this._columns[1].NullValue.floatValue : (float)0;
                var resNullValue = this._resultColumn.NullValue.charValue;
                int i;
                for (i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && a == col1[i]) || (col2AllowNull && b == col2[i]))
                    {
                        res[i] = resNullValue;
                    }
                    else
                    {
                        res[i] = (char)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (char)(col1[i] * col2[i]);
                }
            }
        }


        /// <summary>
        /// byte * float into double. The product is formed in float and only then widened, so it
        /// carries float precision: 3 * 0.1f stores about 0.30000001192, not 0.3.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                byte a = col1AllowNull ? this._columns[0].NullValue.byteValue : (byte)0;
                float b = col2AllowNull ? this._columns[1].NullValue.floatValue : (float)0;
                var resNullValue = this._resultColumn.NullValue.doubleValue;
                int i;
                for (i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && a == col1[i]) || (col2AllowNull && b == col2[i]))
                    {
                        res[i] = resNullValue;
                    }
                    else
                    {
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] * col2[i];
                }
            }
        }


        /// <summary>
        /// byte * float into float. The product is already float; an overflow past float range
        /// yields infinity rather than throwing.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                byte a = col1AllowNull ? this._columns[0].NullValue.byteValue : (byte)0;
                float b = col2AllowNull ? this._columns[1].NullValue.floatValue : (float)0;
                var resNullValue = this._resultColumn.NullValue.floatValue;
                int i;
                for (i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && a == col1[i]) || (col2AllowNull && b == col2[i]))
                    {
                        res[i] = resNullValue;
                    }
                    else
                    {
                        res[i] = (float)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (float)(col1[i] * col2[i]);
                }
            }
        }


        /// <summary>
        /// byte * float into decimal. Converting a float to decimal keeps at most 7 significant
        /// digits. It throws OverflowException for NaN, for infinity, and for magnitudes beyond
        /// decimal's range. For example, 255 * float.MaxValue overflows to infinity and then throws
        /// here.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                byte a = col1AllowNull ? this._columns[0].NullValue.byteValue : (byte)0;
                float b = col2AllowNull ? this._columns[1].NullValue.floatValue : (float)0;
                var resNullValue = this._resultColumn.NullValue.decimalValue;
                int i;
                for (i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && a == col1[i]) || (col2AllowNull && b == col2[i]))
                    {
                        res[i] = resNullValue;
                    }
                    else
                    {
                        res[i] = (decimal)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (decimal)(col1[i] * col2[i]);
                }
            }
        }


        /// <summary>
        /// byte * decimal into long. col2 is converted to byte before multiplying and truncated
        /// toward zero, so 4 * 2.9m is computed as 4 * 2 = 8. The decimal-to-byte conversion throws
        /// OverflowException, even in an unchecked context, when the truncated value lies outside
        /// 0..255, such as -1m or 256m. The largest product is 255 * 255 = 65025.
        /// </summary>
        internal override void Op(byte[] col1, decimal[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                // b keeps the full decimal marker, and the null test compares the unconverted col2
                // value. A marker of 2.5m therefore matches only 2.5m, not 2m. A null row never
                // reaches the byte conversion, so a marker outside 0..255 does not throw.
                byte a = col1AllowNull ? this._columns[0].NullValue.byteValue : (byte)0;
                decimal b = col2AllowNull ? this._columns[1].NullValue.decimalValue : decimal.Zero;
                var resNullValue = this._resultColumn.NullValue.longValue;
                int i;
                for (i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && a == col1[i]) || (col2AllowNull && b == col2[i]))
                    {
                        res[i] = resNullValue;
                    }
                    else
                    {
                        res[i] = col1[i] * (byte)col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] * (byte)col2[i];
                }
            }
        }


        /// <summary>
        /// byte * decimal into int. col2 is truncated to byte first, and that conversion throws
        /// OverflowException outside 0..255. The int product is at most 65025, so it always fits.
        /// </summary>
        internal override void Op(byte[] col1, decimal[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                byte a = col1AllowNull ? this._columns[0].NullValue.byteValue : (byte)0;
                decimal b = col2AllowNull ? this._columns[1].NullValue.decimalValue : decimal.Zero;
                var resNullValue = this._resultColumn.NullValue.intValue;
                int i;
                for (i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && a == col1[i]) || (col2AllowNull && b == col2[i]))
                    {
                        res[i] = resNullValue;
                    }
                    else
                    {
                        res[i] = col1[i] * (byte)col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] * (byte)col2[i];
                }
            }
        }


        /// <summary>
        /// byte * decimal into short. col2 is truncated to byte first, and that conversion throws
        /// outside 0..255. Products above 32767 do not fit: outside a checked context, 255 * 255 =
        /// 65025 becomes -511.
        /// </summary>
        internal override void Op(byte[] col1, decimal[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                byte a = col1AllowNull ? this._columns[0].NullValue.byteValue : (byte)0;
                decimal b = col2AllowNull ? this._columns[1].NullValue.decimalValue : decimal.Zero;
                var resNullValue = this._resultColumn.NullValue.shortValue;
                int i;
                for (i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && a == col1[i]) || (col2AllowNull && b == col2[i]))
                    {
                        res[i] = resNullValue;
                    }
                    else
                    {
                        res[i] = (short)(col1[i] * (byte)col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (short)(col1[i] * (byte)col2[i]);
                }
            }
        }


        /// <summary>
        /// byte * decimal into sbyte. col2 is truncated to byte first, and that conversion throws
        /// outside 0..255. Only the low 8 bits are kept outside a checked context, so 16 * 8 = 128
        /// becomes -128.
        /// </summary>
        internal override void Op(byte[] col1, decimal[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                byte a = col1AllowNull ? this._columns[0].NullValue.byteValue : (byte)0;
                decimal b = col2AllowNull ? this._columns[1].NullValue.decimalValue : decimal.Zero;
                var resNullValue = this._resultColumn.NullValue.sbyteValue;
                int i;
                for (i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && a == col1[i]) || (col2AllowNull && b == col2[i]))
                    {
                        res[i] = resNullValue;
                    }
                    else
                    {
                        res[i] = (sbyte)(col1[i] * (byte)col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (sbyte)(col1[i] * (byte)col2[i]);
                }
            }
        }


        /// <summary>
        /// byte * decimal into byte. col2 is truncated to byte first, and that conversion throws
        /// outside 0..255. Only the low 8 bits are kept outside a checked context, so 16 * 16 = 256
        /// becomes 0.
        /// </summary>
        internal override void Op(byte[] col1, decimal[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                byte a = col1AllowNull ? this._columns[0].NullValue.byteValue : (byte)0;
                decimal b = col2AllowNull ? this._columns[1].NullValue.decimalValue : decimal.Zero;
                var resNullValue = this._resultColumn.NullValue.byteValue;
                int i;
                for (i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && a == col1[i]) || (col2AllowNull && b == col2[i]))
                    {
                        res[i] = resNullValue;
                    }
                    else
                    {
                        res[i] = (byte)(col1[i] * (byte)col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (byte)(col1[i] * (byte)col2[i]);
                }
            }
        }


        /// <summary>
        /// byte * decimal into char. col2 is truncated to byte first, and that conversion throws
        /// outside 0..255. The product is at most 65025, within char's 0..65535, so it never wraps.
        /// </summary>
        internal override void Op(byte[] col1, decimal[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                byte a = col1AllowNull ? this._columns[0].NullValue.byteValue : (byte)0;
                decimal b = col2AllowNull ? this._columns[1].NullValue.decimalValue : decimal.Zero;
                var resNullValue = this._resultColumn.NullValue.charValue;
                int i;
                for (i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && a == col1[i]) || (col2AllowNull && b == col2[i]))
                    {
                        res[i] = resNullValue;
                    }
                    else
                    {
                        res[i] = (char)(col1[i] * (byte)col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (char)(col1[i] * (byte)col2[i]);
                }
            }
        }


        /// <summary>
        /// byte * decimal into double. Only the whole part of col2 is used, so 3 * 2.5m stores 6.0.
        /// The int product is exact in double.
        /// </summary>
        internal override void Op(byte[] col1, decimal[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                byte a = col1AllowNull ? this._columns[0].NullValue.byteValue : (byte)0;
                decimal b = col2AllowNull ? this._columns[1].NullValue.decimalValue : decimal.Zero;
                var resNullValue = this._resultColumn.NullValue.doubleValue;
                int i;
                for (i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && a == col1[i]) || (col2AllowNull && b == col2[i]))
                    {
                        res[i] = resNullValue;
                    }
                    else
                    {
                        res[i] = col1[i] * (byte)col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] * (byte)col2[i];
                }
            }
        }


        /// <summary>
        /// byte * decimal into float. Only the whole part of col2 is used. The product is at most
        /// 65025, below 2^24, so float holds it exactly.
        /// </summary>
        internal override void Op(byte[] col1, decimal[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                byte a = col1AllowNull ? this._columns[0].NullValue.byteValue : (byte)0;
                decimal b = col2AllowNull ? this._columns[1].NullValue.decimalValue : decimal.Zero;
                var resNullValue = this._resultColumn.NullValue.floatValue;
                int i;
                for (i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && a == col1[i]) || (col2AllowNull && b == col2[i]))
                    {
                        res[i] = resNullValue;
                    }
                    else
                    {
                        res[i] = col1[i] * (byte)col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] * (byte)col2[i];
                }
            }
        }


        /// <summary>
        /// byte * decimal into decimal. The byte is widened to decimal, so col2 keeps its fraction:
        /// 3 * 2.5m stores 7.5m.
        /// </summary>
        internal override void Op(byte[] col1, decimal[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                byte a = col1AllowNull ? this._columns[0].NullValue.byteValue : (byte)0;
                decimal b = col2AllowNull ? this._columns[1].NullValue.decimalValue : decimal.Zero;
                var resNullValue = this._resultColumn.NullValue.decimalValue;
                int i;
                for (i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && a == col1[i]) || (col2AllowNull && b == col2[i]))
                    {
                        res[i] = resNullValue;
                    }
                    else
                    {
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] * col2[i];
                }
            }
        }


        /// <summary>
        /// char * long into long. The char widens to long, and the product wraps past long's range
        /// outside a checked context.
        /// </summary>
        internal override void Op(char[] col1, long[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                // The char marker is compared with col1 by code-unit value.
                char a = col1AllowNull ? this._columns[0].NullValue.charValue : '\0';
                long b = col2AllowNull ? this._columns[1].NullValue.longValue : (long)0;
                var resNullValue = this._resultColumn.NullValue.longValue;
                int i;
                for (i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && a == col1[i]) || (col2AllowNull && b == col2[i]))
                    {
                        res[i] = resNullValue;
                    }
                    else
                    {
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] * col2[i];
                }
            }
        }


        /// <summary>
        /// char * long into int. The product is formed in long, and the cast keeps its low 32 bits:
        /// 2 * 2,147,483,648 = 4,294,967,296 becomes 0.
        /// </summary>
        internal override void Op(char[] col1, long[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                char a = col1AllowNull ? this._columns[0].NullValue.charValue : '\0';
                long b = col2AllowNull ? this._columns[1].NullValue.longValue : (long)0;
                var resNullValue = this._resultColumn.NullValue.intValue;
                int i;
                for (i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && a == col1[i]) || (col2AllowNull && b == col2[i]))
                    {
                        res[i] = resNullValue;
                    }
                    else
                    {
                        res[i] = (int)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (int)(col1[i] * col2[i]);
                }
            }
        }


        /// <summary>
        /// char * long into short. Only the low 16 bits of the long product are kept: 2 * 40000 =
        /// 80000 becomes 14464.
        /// </summary>
        internal override void Op(char[] col1, long[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                char a = col1AllowNull ? this._columns[0].NullValue.charValue : '\0';
                long b = col2AllowNull ? this._columns[1].NullValue.longValue : (long)0;
                var resNullValue = this._resultColumn.NullValue.shortValue;
                int i;
                for (i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && a == col1[i]) || (col2AllowNull && b == col2[i]))
                    {
                        res[i] = resNullValue;
                    }
                    else
                    {
                        res[i] = (short)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (short)(col1[i] * col2[i]);
                }
            }
        }


        /// <summary>
        /// char * long into sbyte. Only the low 8 bits of the long product are kept: 2 * 100 = 200
        /// becomes -56.
        /// </summary>
        internal override void Op(char[] col1, long[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                char a = col1AllowNull ? this._columns[0].NullValue.charValue : '\0';
                long b = col2AllowNull ? this._columns[1].NullValue.longValue : (long)0;
                var resNullValue = this._resultColumn.NullValue.sbyteValue;
                int i;
                for (i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && a == col1[i]) || (col2AllowNull && b == col2[i]))
                    {
                        res[i] = resNullValue;
                    }
                    else
                    {
                        res[i] = (sbyte)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
        }


        /// <summary>
        /// char * long into byte. Only the low 8 bits of the long product are kept: 2 * 200 = 400
        /// becomes 144.
        /// </summary>
        internal override void Op(char[] col1, long[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                char a = col1AllowNull ? this._columns[0].NullValue.charValue : '\0';
                long b = col2AllowNull ? this._columns[1].NullValue.longValue : (long)0;
                var resNullValue = this._resultColumn.NullValue.byteValue;
                int i;
                for (i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && a == col1[i]) || (col2AllowNull && b == col2[i]))
                    {
                        res[i] = resNullValue;
                    }
                    else
                    {
                        res[i] = (byte)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (byte)(col1[i] * col2[i]);
                }
            }
        }


        /// <summary>
        /// char * long into char. Only the low 16 bits of the long product are kept: 2 * 40000 =
        /// 80000 becomes the code unit 14464.
        /// </summary>
        internal override void Op(char[] col1, long[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                char a = col1AllowNull ? this._columns[0].NullValue.charValue : '\0';
                long b = col2AllowNull ? this._columns[1].NullValue.longValue : (long)0;
                var resNullValue = this._resultColumn.NullValue.charValue;
                int i;
                for (i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && a == col1[i]) || (col2AllowNull && b == col2[i]))
                    {
                        res[i] = resNullValue;
                    }
                    else
                    {
                        res[i] = (char)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (char)(col1[i] * col2[i]);
                }
            }
        }


        /// <summary>
        /// char * long into double. The long product converts implicitly, but above 2^53
        /// (9,007,199,254,740,992) not every integer is representable, so large products are
        /// rounded.
        /// </summary>
        internal override void Op(char[] col1, long[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                char a = col1AllowNull ? this._columns[0].NullValue.charValue : '\0';
                long b = col2AllowNull ? this._columns[1].NullValue.longValue : (long)0;
                var resNullValue = this._resultColumn.NullValue.doubleValue;
                int i;
                for (i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && a == col1[i]) || (col2AllowNull && b == col2[i]))
                    {
                        res[i] = resNullValue;
                    }
                    else
                    {
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] * col2[i];
                }
            }
        }


        /// <summary>
        /// char * long into float. The long product converts implicitly and is rounded above 2^24:
        /// 1 * 16,777,217 stores 16,777,216.
        /// </summary>
        internal override void Op(char[] col1, long[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                char a = col1AllowNull ? this._columns[0].NullValue.charValue : '\0';
                long b = col2AllowNull ? this._columns[1].NullValue.longValue : (long)0;
                var resNullValue = this._resultColumn.NullValue.floatValue;
                int i;
                for (i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && a == col1[i]) || (col2AllowNull && b == col2[i]))
                    {
                        res[i] = resNullValue;
                    }
                    else
                    {
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] * col2[i];
                }
            }
        }


        /// <summary>
        /// char * long into decimal. Every long is exactly representable in decimal, so only a
        /// wrapped long product can differ from the true value.
        /// </summary>
        internal override void Op(char[] col1, long[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                char a = col1AllowNull ? this._columns[0].NullValue.charValue : '\0';
                long b = col2AllowNull ? this._columns[1].NullValue.longValue : (long)0;
                var resNullValue = this._resultColumn.NullValue.decimalValue;
                int i;
                for (i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && a == col1[i]) || (col2AllowNull && b == col2[i]))
                    {
                        res[i] = resNullValue;
                    }
                    else
                    {
                        res[i] = (decimal)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (decimal)(col1[i] * col2[i]);
                }
            }
        }


        /// <summary>
        /// char * int into long. The char is widened to long first, so 65535 * 40000 gives
        /// 2,621,400,000 although it exceeds int.MaxValue.
        /// </summary>
        internal override void Op(char[] col1, int[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                char a = col1AllowNull ? this._columns[0].NullValue.charValue : '\0';
                int b = col2AllowNull ? this._columns[1].NullValue.intValue : (int)0;
                var resNullValue = this._resultColumn.NullValue.longValue;
                int i;
                for (i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && a == col1[i]) || (col2AllowNull && b == col2[i]))
                    {
                        res[i] = resNullValue;
                    }
                    else
                    {
                        res[i] = (long)col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (long)col1[i] * col2[i];
                }
            }
        }


        /// <summary>
        /// char * int into int. The char widens to int, and products past int's range wrap outside
        /// a checked context.
        /// </summary>
        internal override void Op(char[] col1, int[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                char a = col1AllowNull ? this._columns[0].NullValue.charValue : '\0';
                int b = col2AllowNull ? this._columns[1].NullValue.intValue : (int)0;
                var resNullValue = this._resultColumn.NullValue.intValue;
                int i;
                for (i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && a == col1[i]) || (col2AllowNull && b == col2[i]))
                    {
                        res[i] = resNullValue;
                    }
                    else
                    {
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] * col2[i];
                }
            }
        }


        /// <summary>
        /// char * int into short. Only the low 16 bits of the int product are kept: 2 * 40000 =
        /// 80000 becomes 14464.
        /// </summary>
        internal override void Op(char[] col1, int[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                char a = col1AllowNull ? this._columns[0].NullValue.charValue : '\0';
                int b = col2AllowNull ? this._columns[1].NullValue.intValue : (int)0;
                var resNullValue = this._resultColumn.NullValue.shortValue;
                int i;
                for (i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && a == col1[i]) || (col2AllowNull && b == col2[i]))
                    {
                        res[i] = resNullValue;
                    }
                    else
                    {
                        res[i] = (short)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (short)(col1[i] * col2[i]);
                }
            }
        }


        /// <summary>
        /// char * int into sbyte. Only the low 8 bits of the int product are kept: 2 * 100 = 200
        /// becomes -56.
        /// </summary>
        internal override void Op(char[] col1, int[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                char a = col1AllowNull ? this._columns[0].NullValue.charValue : '\0';
                int b = col2AllowNull ? this._columns[1].NullValue.intValue : (int)0;
                var resNullValue = this._resultColumn.NullValue.sbyteValue;
                int i;
                for (i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && a == col1[i]) || (col2AllowNull && b == col2[i]))
                    {
                        res[i] = resNullValue;
                    }
                    else
                    {
                        res[i] = (sbyte)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
        }


        /// <summary>
        /// char * int into byte. Only the low 8 bits of the int product are kept: 2 * 200 = 400
        /// becomes 144.
        /// </summary>
        internal override void Op(char[] col1, int[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                char a = col1AllowNull ? this._columns[0].NullValue.charValue : '\0';
                int b = col2AllowNull ? this._columns[1].NullValue.intValue : (int)0;
                var resNullValue = this._resultColumn.NullValue.byteValue;
                int i;
                for (i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && a == col1[i]) || (col2AllowNull && b == col2[i]))
                    {
                        res[i] = resNullValue;
                    }
                    else
                    {
                        res[i] = (byte)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (byte)(col1[i] * col2[i]);
                }
            }
        }


        /// <summary>
        /// char * int into char. Only the low 16 bits of the int product are kept, as the result's
        /// code unit.
        /// </summary>
        internal override void Op(char[] col1, int[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                char a = col1AllowNull ? this._columns[0].NullValue.charValue : '\0';
                int b = col2AllowNull ? this._columns[1].NullValue.intValue : (int)0;
                var resNullValue = this._resultColumn.NullValue.charValue;
                int i;
                for (i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && a == col1[i]) || (col2AllowNull && b == col2[i]))
                    {
                        res[i] = resNullValue;
                    }
                    else
                    {
                        res[i] = (char)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (char)(col1[i] * col2[i]);
                }
            }
        }


        /// <summary>
        /// char * int into double. Widening an int to double is exact, but the int product has
        /// already wrapped if it left int's range.
        /// </summary>
        internal override void Op(char[] col1, int[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                char a = col1AllowNull ? this._columns[0].NullValue.charValue : '\0';
                int b = col2AllowNull ? this._columns[1].NullValue.intValue : (int)0;
                var resNullValue = this._resultColumn.NullValue.doubleValue;
                int i;
                for (i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && a == col1[i]) || (col2AllowNull && b == col2[i]))
                    {
                        res[i] = resNullValue;
                    }
                    else
                    {
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] * col2[i];
                }
            }
        }


        /// <summary>
        /// char * int into float. The int product is rounded above 2^24 (16,777,216), so large
        /// products lose their low digits.
        /// </summary>
        internal override void Op(char[] col1, int[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                char a = col1AllowNull ? this._columns[0].NullValue.charValue : '\0';
                int b = col2AllowNull ? this._columns[1].NullValue.intValue : (int)0;
                var resNullValue = this._resultColumn.NullValue.floatValue;
                int i;
                for (i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && a == col1[i]) || (col2AllowNull && b == col2[i]))
                    {
                        res[i] = resNullValue;
                    }
                    else
                    {
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] * col2[i];
                }
            }
        }


        /// <summary>
        /// char * int into decimal. The int product converts exactly, after any wrap in int.
        /// </summary>
        internal override void Op(char[] col1, int[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                char a = col1AllowNull ? this._columns[0].NullValue.charValue : '\0';
                int b = col2AllowNull ? this._columns[1].NullValue.intValue : (int)0;
                var resNullValue = this._resultColumn.NullValue.decimalValue;
                int i;
                for (i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && a == col1[i]) || (col2AllowNull && b == col2[i]))
                    {
                        res[i] = resNullValue;
                    }
                    else
                    {
                        res[i] = (decimal)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (decimal)(col1[i] * col2[i]);
                }
            }
        }


        /// <summary>
        /// char * short into long. Both operands widen to int. The extremes are 65535 * 32767 =
        /// 2,147,385,345 and 65535 * -32768 = -2,147,450,880, both inside int's range, so the
        /// product never wraps and widening to long is exact.
        /// </summary>
        internal override void Op(char[] col1, short[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                char a = col1AllowNull ? this._columns[0].NullValue.charValue : '\0';
                short b = col2AllowNull ? this._columns[1].NullValue.shortValue : (short)0;
                var resNullValue = this._resultColumn.NullValue.longValue;
                int i;
                for (i = 0; i < count && !_cancelled; i++)
                {
                    if ((col1AllowNull && a == col1[i]) || (col2AllowNull && b == col2[i]))
                    {
                        res[i] = resNullValue;
                    }
                    else
                    {
                        res[i] = col1[i] * col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = col1[i] * col2[i];
                }
            }
        }
    }
}
