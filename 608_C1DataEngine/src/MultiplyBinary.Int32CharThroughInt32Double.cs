using C1.DataEngine;
#pragma warning disable 1591
#nullable disable
namespace C1.DataEngine
{
    [global::System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
    [global::SmartAssembly.Attributes.DoNotObfuscateType]
#endif
    internal partial class MultiplyBinary : BinaryOperation
    {
        /// <summary>
        /// Writes col1[i] * col2[i] into res for i from 0 to count - 1. All three arrays need at
        /// least count elements, and a count of 0 or less writes nothing. If either operand is
        /// missing, that row gets the result column's marker instead of a product.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(int[] col1, short[] col2, decimal[] res, int count)
        {
            // When _allowNull is false, no marker is read and every element up to count is
            // multiplied, including values that happen to equal a column's marker.
            if (_allowNull)
            {
                var col0AllowNull = _columns[0].AllowNull;
                var col1AllowNull = _columns[1].AllowNull;
                // When a column does not allow missing values, its marker is set to 0. The
                // AllowNull test in the loop short-circuits before that 0 is compared, so a
                // genuine 0 is never taken for a missing value.
                var col0NullV = col0AllowNull ? _columns[0].NullValue.intValue : 0;
                var col1NullV = col1AllowNull ? _columns[1].NullValue.shortValue : 0;
                // The markers are read once before the loop, so every row in this call uses the
                // same markers.
                var resNullV = _resultColumn.NullValue.decimalValue;
                // _cancelled is tested before every element. Once it is set, the loop stops and
                // res keeps whatever it held from index i onward, so a cancelled run leaves the
                // tail of res unwritten.
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // _columns[0] describes col1 and _columns[1] describes col2, so each marker is
                    // tested against its own array. An element counts as missing only when it
                    // equals its column's marker exactly. A real value that equals the marker is
                    // also treated as missing.
                    if ((col0AllowNull && col0NullV == col1[i]) || (col1AllowNull && col1NullV == col2[i]))
                    {
                        // The marker is written as is, so a missing operand never reaches the
                        // multiplication.
                        res[i] = resNullV;
                    }
                    else
                    {
                        // short is promoted to int, the product is formed in int, and the result
                        // converts exactly to decimal: 70000 * 3 gives 210000m.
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
#endif
        /// <summary>
        /// int times sbyte into long. Missing rows take the long marker of the result column.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(int[] col1, sbyte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var col0AllowNull = _columns[0].AllowNull;
                var col1AllowNull = _columns[1].AllowNull;
                var col0NullV = col0AllowNull ? _columns[0].NullValue.intValue : 0;
                var col1NullV = col1AllowNull ? _columns[1].NullValue.sbyteValue : 0;
                var resNullV = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col0AllowNull && col0NullV == col1[i]) || (col1AllowNull && col1NullV == col2[i]))
                    {
                        res[i] = resNullV;
                    }
                    else
                    {
                        // The product is computed in int and only then widened to long, so the
                        // widening adds no range to the multiplication itself: 1000 * -5 gives
                        // -5000L.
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
#endif
        /// <summary>
        /// int times sbyte into int. The stored value is the int product with no further
        /// conversion.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(int[] col1, sbyte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var col0AllowNull = _columns[0].AllowNull;
                var col1AllowNull = _columns[1].AllowNull;
                var col0NullV = col0AllowNull ? _columns[0].NullValue.intValue : 0;
                var col1NullV = col1AllowNull ? _columns[1].NullValue.sbyteValue : 0;
                var resNullV = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col0AllowNull && col0NullV == col1[i]) || (col1AllowNull && col1NullV == col2[i]))
                    {
                        res[i] = resNullV;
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
#endif
#if REPEATED_MEMBER
        internal override void Op(int[] col1, sbyte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var col0AllowNull = _columns[0].AllowNull;
                var col1AllowNull = _columns[1].AllowNull;
                var col0NullV = col0AllowNull ? _columns[0].NullValue.intValue : 0;
                var col1NullV = col1AllowNull ? _columns[1].NullValue.sbyteValue : 0;
                var resNullV = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col0AllowNull && col0NullV == col1[i]) || (col1AllowNull && col1NullV == col2[i]))
                    {
                        res[i] = resNullV;
                    }
                    else
                    {
                        // In an unchecked context the cast keeps the low 16 bits of the int
                        // product: 1000 * 100 = 100000 becomes -31072.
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
#endif
#if REPEATED_MEMBER
        internal override void Op(int[] col1, sbyte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var col0AllowNull = _columns[0].AllowNull;
                var col1AllowNull = _columns[1].AllowNull;
                var col0NullV = col0AllowNull ? _columns[0].NullValue.intValue : 0;
                var col1NullV = col1AllowNull ? _columns[1].NullValue.sbyteValue : 0;
                var resNullV = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col0AllowNull && col0NullV == col1[i]) || (col1AllowNull && col1NullV == col2[i]))
                    {
                        res[i] = resNullV;
                    }
                    else
                    {
                        // The cast keeps the low 8 bits as a signed value: 10 * 20 = 200 becomes
                        // -56.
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
#endif
#if REPEATED_MEMBER
        internal override void Op(int[] col1, sbyte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var col0AllowNull = _columns[0].AllowNull;
                var col1AllowNull = _columns[1].AllowNull;
                var col0NullV = col0AllowNull ? _columns[0].NullValue.intValue : 0;
                var col1NullV = col1AllowNull ? _columns[1].NullValue.sbyteValue : 0;
                var resNullV = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col0AllowNull && col0NullV == col1[i]) || (col1AllowNull && col1NullV == col2[i]))
                    {
                        res[i] = resNullV;
                    }
                    else
                    {
                        // The cast keeps the low 8 bits as an unsigned value, so negative products
                        // wrap as well: -3 * 2 = -6 becomes 250, and 10 * 30 = 300 becomes 44.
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
#endif
#if REPEATED_MEMBER
        internal override void Op(int[] col1, sbyte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var col0AllowNull = _columns[0].AllowNull;
                var col1AllowNull = _columns[1].AllowNull;
                var col0NullV = col0AllowNull ? _columns[0].NullValue.intValue : 0;
                var col1NullV = col1AllowNull ? _columns[1].NullValue.sbyteValue : 0;
                var resNullV = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col0AllowNull && col0NullV == col1[i]) || (col1AllowNull && col1NullV == col2[i]))
                    {
                        res[i] = resNullV;
                    }
                    else
                    {
                        // The cast keeps the low 16 bits as an unsigned UTF-16 code unit: 70000
                        // becomes 4464, and -1 becomes 65535.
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
#endif
#if REPEATED_MEMBER
        internal override void Op(int[] col1, sbyte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var col0AllowNull = _columns[0].AllowNull;
                var col1AllowNull = _columns[1].AllowNull;
                var col0NullV = col0AllowNull ? _columns[0].NullValue.intValue : 0;
                var col1NullV = col1AllowNull ? _columns[1].NullValue.sbyteValue : 0;
                var resNullV = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col0AllowNull && col0NullV == col1[i]) || (col1AllowNull && col1NullV == col2[i]))
                    {
                        res[i] = resNullV;
                    }
                    else
                    {
                        // Every int product fits exactly in a double, so this conversion never
                        // rounds.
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
#endif
#if REPEATED_MEMBER
        internal override void Op(int[] col1, sbyte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var col0AllowNull = _columns[0].AllowNull;
                var col1AllowNull = _columns[1].AllowNull;
                var col0NullV = col0AllowNull ? _columns[0].NullValue.intValue : 0;
                var col1NullV = col1AllowNull ? _columns[1].NullValue.sbyteValue : 0;
                var resNullV = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col0AllowNull && col0NullV == col1[i]) || (col1AllowNull && col1NullV == col2[i]))
                    {
                        res[i] = resNullV;
                    }
                    else
                    {
                        // The int product converts implicitly to float, which holds integers
                        // exactly only up to 2^24: 16777217 * 1 stores 16777216.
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
#endif
#if REPEATED_MEMBER
        internal override void Op(int[] col1, sbyte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var col0AllowNull = _columns[0].AllowNull;
                var col1AllowNull = _columns[1].AllowNull;
                var col0NullV = col0AllowNull ? _columns[0].NullValue.intValue : 0;
                var col1NullV = col1AllowNull ? _columns[1].NullValue.sbyteValue : 0;
                var resNullV = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col0AllowNull && col0NullV == col1[i]) || (col1AllowNull && col1NullV == col2[i]))
                    {
                        res[i] = resNullV;
                    }
                    else
                    {
                        // sbyte is promoted to int, and the int product converts exactly to
                        // decimal: 1000 * -128 gives -128000m.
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
#endif
        /// <summary>
        /// int times byte into long. It follows the same null and cancellation rules as the other
        /// overloads.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(int[] col1, byte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var col0AllowNull = _columns[0].AllowNull;
                var col1AllowNull = _columns[1].AllowNull;
                var col0NullV = col0AllowNull ? _columns[0].NullValue.intValue : 0;
                var col1NullV = col1AllowNull ? _columns[1].NullValue.byteValue : 0;
                var resNullV = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col0AllowNull && col0NullV == col1[i]) || (col1AllowNull && col1NullV == col2[i]))
                    {
                        res[i] = resNullV;
                    }
                    else
                    {
                        // byte stays in 0 to 255 and is promoted to int. The product is formed in
                        // int before widening: -4 * 255 gives -1020L.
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
#endif
#if REPEATED_MEMBER
        internal override void Op(int[] col1, byte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var col0AllowNull = _columns[0].AllowNull;
                var col1AllowNull = _columns[1].AllowNull;
                var col0NullV = col0AllowNull ? _columns[0].NullValue.intValue : 0;
                var col1NullV = col1AllowNull ? _columns[1].NullValue.byteValue : 0;
                var resNullV = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col0AllowNull && col0NullV == col1[i]) || (col1AllowNull && col1NullV == col2[i]))
                    {
                        res[i] = resNullV;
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
#endif
#if REPEATED_MEMBER
        internal override void Op(int[] col1, byte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var col0AllowNull = _columns[0].AllowNull;
                var col1AllowNull = _columns[1].AllowNull;
                var col0NullV = col0AllowNull ? _columns[0].NullValue.intValue : 0;
                var col1NullV = col1AllowNull ? _columns[1].NullValue.byteValue : 0;
                var resNullV = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col0AllowNull && col0NullV == col1[i]) || (col1AllowNull && col1NullV == col2[i]))
                    {
                        res[i] = resNullV;
                    }
                    else
                    {
                        // Only the low 16 bits survive the cast: 300 * 200 = 60000 becomes -5536.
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
#endif
#if REPEATED_MEMBER
        internal override void Op(int[] col1, byte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var col0AllowNull = _columns[0].AllowNull;
                var col1AllowNull = _columns[1].AllowNull;
                var col0NullV = col0AllowNull ? _columns[0].NullValue.intValue : 0;
                var col1NullV = col1AllowNull ? _columns[1].NullValue.byteValue : 0;
                var resNullV = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col0AllowNull && col0NullV == col1[i]) || (col1AllowNull && col1NullV == col2[i]))
                    {
                        res[i] = resNullV;
                    }
                    else
                    {
                        // Only the low 8 bits survive, read as signed: 16 * 10 = 160 becomes -96.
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
#endif
#if REPEATED_MEMBER
        internal override void Op(int[] col1, byte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var col0AllowNull = _columns[0].AllowNull;
                var col1AllowNull = _columns[1].AllowNull;
                var col0NullV = col0AllowNull ? _columns[0].NullValue.intValue : 0;
                var col1NullV = col1AllowNull ? _columns[1].NullValue.byteValue : 0;
                var resNullV = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col0AllowNull && col0NullV == col1[i]) || (col1AllowNull && col1NullV == col2[i]))
                    {
                        res[i] = resNullV;
                    }
                    else
                    {
                        // Only the low 8 bits survive: 3 * 100 = 300 becomes 44.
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
#endif
#if REPEATED_MEMBER
        internal override void Op(int[] col1, byte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var col0AllowNull = _columns[0].AllowNull;
                var col1AllowNull = _columns[1].AllowNull;
                var col0NullV = col0AllowNull ? _columns[0].NullValue.intValue : 0;
                var col1NullV = col1AllowNull ? _columns[1].NullValue.byteValue : 0;
                var resNullV = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col0AllowNull && col0NullV == col1[i]) || (col1AllowNull && col1NullV == col2[i]))
                    {
                        res[i] = resNullV;
                    }
                    else
                    {
                        // Only the low 16 bits survive: 1000 * 100 = 100000 becomes char 34464.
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
#endif
#if REPEATED_MEMBER
        internal override void Op(int[] col1, byte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var col0AllowNull = _columns[0].AllowNull;
                var col1AllowNull = _columns[1].AllowNull;
                var col0NullV = col0AllowNull ? _columns[0].NullValue.intValue : 0;
                var col1NullV = col1AllowNull ? _columns[1].NullValue.byteValue : 0;
                var resNullV = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col0AllowNull && col0NullV == col1[i]) || (col1AllowNull && col1NullV == col2[i]))
                    {
                        res[i] = resNullV;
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
#endif
#if REPEATED_MEMBER
        internal override void Op(int[] col1, byte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var col0AllowNull = _columns[0].AllowNull;
                var col1AllowNull = _columns[1].AllowNull;
                var col0NullV = col0AllowNull ? _columns[0].NullValue.intValue : 0;
                var col1NullV = col1AllowNull ? _columns[1].NullValue.byteValue : 0;
                var resNullV = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col0AllowNull && col0NullV == col1[i]) || (col1AllowNull && col1NullV == col2[i]))
                    {
                        res[i] = resNullV;
                    }
                    else
                    {
                        // Large int products round to the nearest float: 16777217 * 1 becomes
                        // 16777216.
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
#endif
#if REPEATED_MEMBER
        internal override void Op(int[] col1, byte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var col0AllowNull = _columns[0].AllowNull;
                var col1AllowNull = _columns[1].AllowNull;
                var col0NullV = col0AllowNull ? _columns[0].NullValue.intValue : 0;
                var col1NullV = col1AllowNull ? _columns[1].NullValue.byteValue : 0;
                var resNullV = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col0AllowNull && col0NullV == col1[i]) || (col1AllowNull && col1NullV == col2[i]))
                    {
                        res[i] = resNullV;
                    }
                    else
                    {
                        // The int product converts exactly to decimal: 300 * 255 gives 76500m.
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
#endif
        /// <summary>
        /// int times char into long. The char operand takes part as its numeric code unit.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(int[] col1, char[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var col0AllowNull = _columns[0].AllowNull;
                var col1AllowNull = _columns[1].AllowNull;
                var col0NullV = col0AllowNull ? _columns[0].NullValue.intValue : 0;
                var col1NullV = col1AllowNull ? _columns[1].NullValue.charValue : 0;
                var resNullV = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // char is promoted to its UTF-16 code unit, 0 to 65535, before it is compared
                    // or multiplied: 2 * 'A' is 130.
                    if ((col0AllowNull && col0NullV == col1[i]) || (col1AllowNull && col1NullV == col2[i]))
                    {
                        res[i] = resNullV;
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
#endif
#if REPEATED_MEMBER
        internal override void Op(int[] col1, char[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var col0AllowNull = _columns[0].AllowNull;
                var col1AllowNull = _columns[1].AllowNull;
                var col0NullV = col0AllowNull ? _columns[0].NullValue.intValue : 0;
                var col1NullV = col1AllowNull ? _columns[1].NullValue.charValue : 0;
                var resNullV = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col0AllowNull && col0NullV == col1[i]) || (col1AllowNull && col1NullV == col2[i]))
                    {
                        res[i] = resNullV;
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
#endif
#if REPEATED_MEMBER
        internal override void Op(int[] col1, char[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var col0AllowNull = _columns[0].AllowNull;
                var col1AllowNull = _columns[1].AllowNull;
                var col0NullV = col0AllowNull ? _columns[0].NullValue.intValue : 0;
                var col1NullV = col1AllowNull ? _columns[1].NullValue.charValue : 0;
                var resNullV = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col0AllowNull && col0NullV == col1[i]) || (col1AllowNull && col1NullV == col2[i]))
                    {
                        res[i] = resNullV;
                    }
                    else
                    {
                        // The low 16 bits are kept as a signed short: 1000 * 'A' = 65000 becomes
                        // -536.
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
#endif
#if REPEATED_MEMBER
        internal override void Op(int[] col1, char[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var col0AllowNull = _columns[0].AllowNull;
                var col1AllowNull = _columns[1].AllowNull;
                var col0NullV = col0AllowNull ? _columns[0].NullValue.intValue : 0;
                var col1NullV = col1AllowNull ? _columns[1].NullValue.charValue : 0;
                var resNullV = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col0AllowNull && col0NullV == col1[i]) || (col1AllowNull && col1NullV == col2[i]))
                    {
                        res[i] = resNullV;
                    }
                    else
                    {
                        // The low 8 bits are kept as a signed byte: 2 * 'A' = 130 becomes -126.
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
#endif
        internal override void Op(int[] col1, char[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var col0AllowNull = _columns[0].AllowNull;
                var col1AllowNull = _columns[1].AllowNull;
                var col0NullV = col0AllowNull ? _columns[0].NullValue.intValue : 0;
                var col1NullV = col1AllowNull ? _columns[1].NullValue.charValue : 0;
                var resNullV = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col0AllowNull && col0NullV == col1[i]) || (col1AllowNull && col1NullV == col2[i]))
                    {
                        res[i] = resNullV;
                    }
                    else
                    {
                        // The low 8 bits are kept: 4 * 'A' = 260 becomes 4.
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
        internal override void Op(int[] col1, char[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var col0AllowNull = _columns[0].AllowNull;
                var col1AllowNull = _columns[1].AllowNull;
                var col0NullV = col0AllowNull ? _columns[0].NullValue.intValue : 0;
                var col1NullV = col1AllowNull ? _columns[1].NullValue.charValue : 0;
                var resNullV = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col0AllowNull && col0NullV == col1[i]) || (col1AllowNull && col1NullV == col2[i]))
                    {
                        res[i] = resNullV;
                    }
                    else
                    {
                        // The product is taken as a code unit: 2 * 'A' = 130 stores char 130.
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
        internal override void Op(int[] col1, char[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var col0AllowNull = _columns[0].AllowNull;
                var col1AllowNull = _columns[1].AllowNull;
                var col0NullV = col0AllowNull ? _columns[0].NullValue.intValue : 0;
                var col1NullV = col1AllowNull ? _columns[1].NullValue.charValue : 0;
                var resNullV = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col0AllowNull && col0NullV == col1[i]) || (col1AllowNull && col1NullV == col2[i]))
                    {
                        res[i] = resNullV;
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
        internal override void Op(int[] col1, char[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var col0AllowNull = _columns[0].AllowNull;
                var col1AllowNull = _columns[1].AllowNull;
                var col0NullV = col0AllowNull ? _columns[0].NullValue.intValue : 0;
                var col1NullV = col1AllowNull ? _columns[1].NullValue.charValue : 0;
                var resNullV = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col0AllowNull && col0NullV == col1[i]) || (col1AllowNull && col1NullV == col2[i]))
                    {
                        res[i] = resNullV;
                    }
                    else
                    {
                        // The long product rounds to float once it passes 2^24, just as in the
                        // other float overloads.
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
        internal override void Op(int[] col1, char[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var col0AllowNull = _columns[0].AllowNull;
                var col1AllowNull = _columns[1].AllowNull;
                var col0NullV = col0AllowNull ? _columns[0].NullValue.intValue : 0;
                var col1NullV = col1AllowNull ? _columns[1].NullValue.charValue : 0;
                var resNullV = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col0AllowNull && col0NullV == col1[i]) || (col1AllowNull && col1NullV == col2[i]))
                    {
                        res[i] = resNullV;
                    }
                    else
                    {
                        // The long product converts exactly to decimal: 3 * 'A' gives 195m.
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
        /// int times double into long. The double multiplication happens first, and the truncation
        /// comes last.
        /// </summary>
        internal override void Op(int[] col1, double[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var col0AllowNull = _columns[0].AllowNull;
                var col1AllowNull = _columns[1].AllowNull;
                var col0NullV = col0AllowNull ? _columns[0].NullValue.intValue : 0;
                var col1NullV = col1AllowNull ? _columns[1].NullValue.doubleValue : 0;
                var resNullV = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // The second marker is compared with == on double, so a NaN marker never
                    // matches any element, because NaN is unequal to everything, itself included.
                    if ((col0AllowNull && col0NullV == col1[i]) || (col1AllowNull && col1NullV == col2[i]))
                    {
                        res[i] = resNullV;
                    }
                    else
                    {
                        // int times double is computed in double, and the cast to long truncates
                        // toward zero: 3 * 2.5 = 7.5 gives 7, and -3 * 2.5 gives -7.
                        res[i] = (long)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (long)(col1[i] * col2[i]);
                }
            }
        }
        internal override void Op(int[] col1, double[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var col0AllowNull = _columns[0].AllowNull;
                var col1AllowNull = _columns[1].AllowNull;
                var col0NullV = col0AllowNull ? _columns[0].NullValue.intValue : 0;
                var col1NullV = col1AllowNull ? _columns[1].NullValue.doubleValue : 0;
                var resNullV = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col0AllowNull && col0NullV == col1[i]) || (col1AllowNull && col1NullV == col2[i]))
                    {
                        res[i] = resNullV;
                    }
                    else
                    {
                        // The double product is truncated toward zero: 7 * 0.5 = 3.5 gives 3.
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
        internal override void Op(int[] col1, double[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var col0AllowNull = _columns[0].AllowNull;
                var col1AllowNull = _columns[1].AllowNull;
                var col0NullV = col0AllowNull ? _columns[0].NullValue.intValue : 0;
                var col1NullV = col1AllowNull ? _columns[1].NullValue.doubleValue : 0;
                var resNullV = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col0AllowNull && col0NullV == col1[i]) || (col1AllowNull && col1NullV == col2[i]))
                    {
                        res[i] = resNullV;
                    }
                    else
                    {
                        // The double product is truncated toward zero into short: 1000 * 1.5 gives
                        // 1500.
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
        internal override void Op(int[] col1, double[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var col0AllowNull = _columns[0].AllowNull;
                var col1AllowNull = _columns[1].AllowNull;
                var col0NullV = col0AllowNull ? _columns[0].NullValue.intValue : 0;
                var col1NullV = col1AllowNull ? _columns[1].NullValue.doubleValue : 0;
                var resNullV = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col0AllowNull && col0NullV == col1[i]) || (col1AllowNull && col1NullV == col2[i]))
                    {
                        res[i] = resNullV;
                    }
                    else
                    {
                        // The double product is truncated toward zero: 10 * 1.25 = 12.5 gives 12.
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
        internal override void Op(int[] col1, double[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var col0AllowNull = _columns[0].AllowNull;
                var col1AllowNull = _columns[1].AllowNull;
                var col0NullV = col0AllowNull ? _columns[0].NullValue.intValue : 0;
                var col1NullV = col1AllowNull ? _columns[1].NullValue.doubleValue : 0;
                var resNullV = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col0AllowNull && col0NullV == col1[i]) || (col1AllowNull && col1NullV == col2[i]))
                    {
                        res[i] = resNullV;
                    }
                    else
                    {
                        // The double product is truncated toward zero: 101 * 1.5 = 151.5 gives
                        // 151.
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
        internal override void Op(int[] col1, double[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var col0AllowNull = _columns[0].AllowNull;
                var col1AllowNull = _columns[1].AllowNull;
                var col0NullV = col0AllowNull ? _columns[0].NullValue.intValue : 0;
                var col1NullV = col1AllowNull ? _columns[1].NullValue.doubleValue : 0;
                var resNullV = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col0AllowNull && col0NullV == col1[i]) || (col1AllowNull && col1NullV == col2[i]))
                    {
                        res[i] = resNullV;
                    }
                    else
                    {
                        // The double product is truncated toward zero to a code unit: 65 * 1.5 =
                        // 97.5 gives 97, which is 'a'.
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
        internal override void Op(int[] col1, double[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var col0AllowNull = _columns[0].AllowNull;
                var col1AllowNull = _columns[1].AllowNull;
                var col0NullV = col0AllowNull ? _columns[0].NullValue.intValue : 0;
                var col1NullV = col1AllowNull ? _columns[1].NullValue.doubleValue : 0;
                var resNullV = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col0AllowNull && col0NullV == col1[i]) || (col1AllowNull && col1NullV == col2[i]))
                    {
                        res[i] = resNullV;
                    }
                    else
                    {
                        // int times double is already a double, so the product is stored without
                        // truncation.
                        res[i] = (double)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (double)(col1[i] * col2[i]);
                }
            }
        }
        internal override void Op(int[] col1, double[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var col0AllowNull = _columns[0].AllowNull;
                var col1AllowNull = _columns[1].AllowNull;
                var col0NullV = col0AllowNull ? _columns[0].NullValue.intValue : 0;
                var col1NullV = col1AllowNull ? _columns[1].NullValue.doubleValue : 0;
                var resNullV = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    if ((col0AllowNull && col0NullV == col1[i]) || (col1AllowNull && col1NullV == col2[i]))
                    {
                        res[i] = resNullV;
                    }
                    else
                    {
                        // The double product is rounded to the nearest float: 16777217 * 1.0
                        // becomes 16777216f.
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
    }
}
#pragma warning restore 1591
