using System.Reflection;
using System.Data.Common;


namespace C1.DataEngine
{
    /// <summary>
    /// Element-wise multiplication kernels, one overload for each combination of left, right and
    /// result element type. Every overload follows the same contract. res[i] is written for each i
    /// in [0, count). count must not exceed the length of any of the three arrays, or indexing
    /// throws IndexOutOfRangeException. A count of zero or less writes nothing.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
    [SmartAssembly.Attributes.DoNotObfuscateType]
#endif
    internal partial class MultiplyBinary : BinaryOperation
    {
        /// <summary>
        /// Both operands promote to int, so the product lies in -32640..32385 and converts to
        /// double exactly. For example, -128 * 255 = -32640.
        /// </summary>
        internal override void Op(sbyte[] col1, byte[] col2, double[] res, int count)
        {
            // With nulls allowed, each cell is tested against the input markers before it is
            // multiplied. The other branch does no tests, so a cell equal to a marker is
            // multiplied like any other value.
            if (_allowNull)
            {
                // The flags and markers are read once, before the loop. A change to the columns
                // while the loop runs is not seen.
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                // The zero placeholder is never compared, because the test below checks AllowNull
                // before it looks at the marker.
                sbyte col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                byte col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : (byte)0;
                double resNullValue = _resultColumn.NullValue.doubleValue;
                // _cancelled is tested before every cell. On cancellation the loop exits at that
                // index, and res from there up to count keeps whatever it held before.
                for (int i = 0; i < count && !_cancelled; i++)
                 {
                    // && binds tighter than ||, so this reads as (left is null) or (right is
                    // null). A null on either side replaces the product.
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
                    {
                        res[i] = resNullValue;
                    }
                    else
                    {
                        res[i] = (double)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                // The same int product as above, with no marker tests.
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (double)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// This is also exact. No product exceeds 32640 in magnitude, which is far below float's
        /// 2^24 limit for exact whole numbers.
        /// </summary>
        internal override void Op(sbyte[] col1, byte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                sbyte col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                byte col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : (byte)0;
                float resNullValue = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                 {
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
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
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (float)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Decimal holds every int product exactly.
        /// </summary>
        internal override void Op(sbyte[] col1, byte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                sbyte col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                byte col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : (byte)0;
                decimal resNullValue = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                 {
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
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
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// A char operand promotes to its code unit in 0..65535. The int product therefore lies in
        /// -8388480..8322945 and cannot overflow int, so long results hold it exactly.
        /// </summary>
        internal override void Op(sbyte[] col1, char[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                sbyte col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                char col2NullValue = col2AllowNull ? _columns[1].NullValue.charValue : '\0';
                long resNullValue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                 {
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
                    {
                        res[i] = resNullValue;
                    }
                    else
                    {
                        res[i] = (long)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (long)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The int result is the product unchanged, because the range above fits int.
        /// </summary>
        internal override void Op(sbyte[] col1, char[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                sbyte col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                char col2NullValue = col2AllowNull ? _columns[1].NullValue.charValue : '\0';
                int resNullValue = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                 {
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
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
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (int)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Outside a checked context the short cast keeps the low 16 bits. For example, 127 * 65535
        /// = 8322945 is stored as -127.
        /// </summary>
        internal override void Op(sbyte[] col1, char[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                sbyte col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                char col2NullValue = col2AllowNull ? _columns[1].NullValue.charValue : '\0';
                short resNullValue = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                 {
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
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
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (short)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The sbyte cast keeps the low 8 bits. For example, 3 * 'd' (100) = 300 is stored as 44.
        /// </summary>
        internal override void Op(sbyte[] col1, char[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                sbyte col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                char col2NullValue = col2AllowNull ? _columns[1].NullValue.charValue : '\0';
                sbyte resNullValue = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                 {
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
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
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (sbyte)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The byte cast keeps the low 8 bits, so negative products wrap. For example, -1 * 'A'
        /// (65) = -65 is stored as 191.
        /// </summary>
        internal override void Op(sbyte[] col1, char[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                sbyte col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                char col2NullValue = col2AllowNull ? _columns[1].NullValue.charValue : '\0';
                byte resNullValue = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                 {
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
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
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The char cast keeps the low 16 bits as an unsigned code unit. For example, -1 * 'A' =
        /// -65 is stored as 65471.
        /// </summary>
        internal override void Op(sbyte[] col1, char[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                sbyte col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                char col2NullValue = col2AllowNull ? _columns[1].NullValue.charValue : '\0';
                char resNullValue = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                 {
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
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
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (char)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Double holds every product from the range above exactly.
        /// </summary>
        internal override void Op(sbyte[] col1, char[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                sbyte col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                char col2NullValue = col2AllowNull ? _columns[1].NullValue.charValue : '\0';
                double resNullValue = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                 {
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
                    {
                        res[i] = resNullValue;
                    }
                    else
                    {
                        res[i] = (double)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (double)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Float is also exact here, because the largest magnitude, 8388480, is below 2^23.
        /// </summary>
        internal override void Op(sbyte[] col1, char[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                sbyte col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                char col2NullValue = col2AllowNull ? _columns[1].NullValue.charValue : '\0';
                float resNullValue = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                 {
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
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
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (float)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Decimal holds every int product exactly.
        /// </summary>
        internal override void Op(sbyte[] col1, char[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                sbyte col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                char col2NullValue = col2AllowNull ? _columns[1].NullValue.charValue : '\0';
                decimal resNullValue = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                 {
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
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
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The sbyte operand converts to double, and the product is a double. The conversion to
        /// long truncates toward zero. For example, -3 * 2.5 = -7.5 is stored as -7.
        /// </summary>
        internal override void Op(sbyte[] col1, double[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                sbyte col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                // Doubles match a marker only by ==, so a cell counts as null only if it equals
                // the marker exactly. A NaN marker equals nothing, so it never marks a cell as
                // null.
                double col2NullValue = col2AllowNull ? _columns[1].NullValue.doubleValue : (double)0;
                long resNullValue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                 {
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
                    {
                        res[i] = resNullValue;
                    }
                    else
                    {
                        res[i] = (long)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (long)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The int conversion truncates toward zero. For example, 3 * 2.5 = 7.5 is stored as 7.
        /// </summary>
        internal override void Op(sbyte[] col1, double[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                sbyte col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                double col2NullValue = col2AllowNull ? _columns[1].NullValue.doubleValue : (double)0;
                int resNullValue = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                 {
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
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
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (int)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Truncation goes toward zero, not downward. For example, -3 * 0.5 = -1.5 is stored as -1.
        /// </summary>
        internal override void Op(sbyte[] col1, double[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                sbyte col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                double col2NullValue = col2AllowNull ? _columns[1].NullValue.doubleValue : (double)0;
                short resNullValue = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                 {
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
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
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (short)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The double product is truncated, not rounded. For example, 5 * 2.5 = 12.5 is stored as
        /// 12.
        /// </summary>
        internal override void Op(sbyte[] col1, double[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                sbyte col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                double col2NullValue = col2AllowNull ? _columns[1].NullValue.doubleValue : (double)0;
                sbyte resNullValue = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                 {
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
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
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (sbyte)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// In-range products are truncated toward zero. For example, 7 * 0.5 = 3.5 is stored as 3.
        /// </summary>
        internal override void Op(sbyte[] col1, double[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                sbyte col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                double col2NullValue = col2AllowNull ? _columns[1].NullValue.doubleValue : (double)0;
                byte resNullValue = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                 {
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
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
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The truncated product becomes a code unit. For example, 10 * 6.5 = 65 is stored as 'A'.
        /// </summary>
        internal override void Op(sbyte[] col1, double[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                sbyte col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                double col2NullValue = col2AllowNull ? _columns[1].NullValue.doubleValue : (double)0;
                char resNullValue = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                 {
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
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
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (char)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The product is already a double, so the cast changes nothing.
        /// </summary>
        internal override void Op(sbyte[] col1, double[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                sbyte col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                double col2NullValue = col2AllowNull ? _columns[1].NullValue.doubleValue : (double)0;
                double resNullValue = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                 {
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
                    {
                        res[i] = resNullValue;
                    }
                    else
                    {
                        res[i] = (double)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (double)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Narrowing rounds the double product to the nearest float. A magnitude beyond float's
        /// range becomes infinity.
        /// </summary>
        internal override void Op(sbyte[] col1, double[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                sbyte col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                double col2NullValue = col2AllowNull ? _columns[1].NullValue.doubleValue : (double)0;
                float resNullValue = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                 {
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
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
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (float)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Converting the double product to decimal throws OverflowException for NaN, infinity, or
        /// a magnitude beyond decimal's range. One such cell ends the call, and every later cell
        /// stays unwritten.
        /// </summary>
        internal override void Op(sbyte[] col1, double[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                sbyte col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                double col2NullValue = col2AllowNull ? _columns[1].NullValue.doubleValue : (double)0;
                decimal resNullValue = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                 {
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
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
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The sbyte operand converts to float, and the product is a float. The conversion to long
        /// truncates toward zero. For example, -3 * 2.5f = -7.5f is stored as -7.
        /// </summary>
        internal override void Op(sbyte[] col1, float[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                sbyte col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                // The exact-match rule for doubles applies here too, so a NaN marker never matches
                // a cell.
                float col2NullValue = col2AllowNull ? _columns[1].NullValue.floatValue : (float)0;
                long resNullValue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                 {
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
                    {
                        res[i] = resNullValue;
                    }
                    else
                    {
                        res[i] = (long)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (long)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The int conversion truncates toward zero. For example, 9 * 0.25f = 2.25f is stored as 2.
        /// </summary>
        internal override void Op(sbyte[] col1, float[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                sbyte col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                float col2NullValue = col2AllowNull ? _columns[1].NullValue.floatValue : (float)0;
                int resNullValue = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                 {
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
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
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (int)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Truncation goes toward zero. For example, -5 * 0.5f = -2.5f is stored as -2.
        /// </summary>
        internal override void Op(sbyte[] col1, float[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                sbyte col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                float col2NullValue = col2AllowNull ? _columns[1].NullValue.floatValue : (float)0;
                short resNullValue = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                 {
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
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
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (short)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The float product is truncated, not rounded. For example, 7 * 1.5f = 10.5f is stored as
        /// 10.
        /// </summary>
        internal override void Op(sbyte[] col1, float[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                sbyte col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                float col2NullValue = col2AllowNull ? _columns[1].NullValue.floatValue : (float)0;
                sbyte resNullValue = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                 {
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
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
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (sbyte)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// In-range products are truncated toward zero. For example, 3 * 1.5f = 4.5f is stored as
        /// 4.
        /// </summary>
        internal override void Op(sbyte[] col1, float[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                sbyte col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                float col2NullValue = col2AllowNull ? _columns[1].NullValue.floatValue : (float)0;
                byte resNullValue = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                 {
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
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
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (byte)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The truncated product becomes a code unit. For example, 2 * 32.5f = 65f is stored as
        /// 'A'.
        /// </summary>
        internal override void Op(sbyte[] col1, float[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                sbyte col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                float col2NullValue = col2AllowNull ? _columns[1].NullValue.floatValue : (float)0;
                char resNullValue = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                 {
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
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
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (char)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Widening to double does not recover precision that the float operand already lost. The
        /// result carries float precision.
        /// </summary>
        internal override void Op(sbyte[] col1, float[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                sbyte col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                float col2NullValue = col2AllowNull ? _columns[1].NullValue.floatValue : (float)0;
                double resNullValue = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                 {
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
                    {
                        res[i] = resNullValue;
                    }
                    else
                    {
                        res[i] = (double)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (double)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// The product is already a float, so the cast changes nothing.
        /// </summary>
        internal override void Op(sbyte[] col1, float[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                sbyte col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                float col2NullValue = col2AllowNull ? _columns[1].NullValue.floatValue : (float)0;
                float resNullValue = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                 {
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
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
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (float)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Converting the float product to decimal throws OverflowException for NaN or infinity.
        /// Infinity can come from 127 times a cell near float.MaxValue. The throw ends the call and
        /// leaves every later cell unwritten.
        /// </summary>
        internal override void Op(sbyte[] col1, float[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                sbyte col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                float col2NullValue = col2AllowNull ? _columns[1].NullValue.floatValue : (float)0;
                decimal resNullValue = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                 {
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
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
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (decimal)(col1[i] * col2[i]);
            }
        }

        /// <summary>
        /// Each decimal cell is first converted to sbyte. That conversion truncates toward zero and
        /// throws OverflowException outside -128..127, whatever the checked context. For example,
        /// 2.9m becomes 2 and 200m throws. The int product then lies in -16256..16384, so long
        /// holds it exactly.
        /// </summary>
        internal override void Op(sbyte[] col1, decimal[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                sbyte col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                // Decimal == compares values and ignores scale, so both 1.0m and 1.00m match a
                // marker of 1m.
                decimal col2NullValue = col2AllowNull ? _columns[1].NullValue.decimalValue : decimal.Zero;
                long resNullValue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                 {
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
                    {
                        res[i] = resNullValue;
                    }
                    else
                    {
                        // The (sbyte) cast applies to col2[i] alone, before the multiplication.
                        // The null test runs first, so a marker outside sbyte's range, such as
                        // 1000m, produces the result marker instead of throwing. In the branch
                        // without tests, the same cell throws.
                        res[i] = (long)(col1[i] * (sbyte)(col2[i]));
                    }
                }
            }
            else
            {
                // Here every cell goes through the sbyte conversion, so any value outside
                // -128..127 throws and stops the call.
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (long)(col1[i] * (sbyte)(col2[i]));
            }
        }

        /// <summary>
        /// The int result is the product unchanged, because -16256..16384 fits int.
        /// </summary>
        internal override void Op(sbyte[] col1, decimal[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                sbyte col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                decimal col2NullValue = col2AllowNull ? _columns[1].NullValue.decimalValue : decimal.Zero;
                int resNullValue = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                 {
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
                    {
                        res[i] = resNullValue;
                    }
                    else
                    {
                        // A fractional part is dropped before the multiplication. For example, -4
                        // * 2.5m is computed as -4 * 2 = -8.
                        res[i] = (int)(col1[i] * (sbyte)(col2[i]));
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (int)(col1[i] * (sbyte)(col2[i]));
            }
        }

        /// <summary>
        /// Short holds every product exactly, because 16384 and -16256 are both in range.
        /// </summary>
        internal override void Op(sbyte[] col1, decimal[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                sbyte col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                decimal col2NullValue = col2AllowNull ? _columns[1].NullValue.decimalValue : decimal.Zero;
                short resNullValue = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                 {
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
                    {
                        res[i] = resNullValue;
                    }
                    else
                    {
                        // The truncation happens on the operand, not the product. For example, 3 *
                        // 1.5m is computed as 3 * 1 = 3, not 4.5 truncated to 4.
                        res[i] = (short)(col1[i] * (sbyte)(col2[i]));
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (short)(col1[i] * (sbyte)(col2[i]));
            }
        }

        /// <summary>
        /// The outer sbyte cast keeps the low 8 bits of the int product. For example, 10 * 20m =
        /// 200 is stored as -56.
        /// </summary>
        internal override void Op(sbyte[] col1, decimal[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                sbyte col1NullValue = col1AllowNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                decimal col2NullValue = col2AllowNull ? _columns[1].NullValue.decimalValue : decimal.Zero;
                sbyte resNullValue = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                 {
                    if (col1AllowNull && col1NullValue == col1[i] || col2AllowNull && col2NullValue == col2[i])
                    {
                        res[i] = resNullValue;
                    }
                    else
                    {
                        // The product is formed in int and then cut to 8 bits. The inner
                        // conversion of col2[i] can still throw before that happens.
                        res[i] = (sbyte)(col1[i] * (sbyte)(col2[i]));
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (sbyte)(col1[i] * (sbyte)(col2[i]));
            }
        }


    }
}
