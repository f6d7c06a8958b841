/*
 * Computes element-wise quotients of a long dividend array divided by a divisor array of sbyte,
 * byte, char, double or float values, with one Op overload for each pairing of divisor type and
 * result type. Each overload handles the first count rows, checks the shared _canceled flag before
 * every row, and writes into the caller's result array. When _checkNull is set, the null sentinels
 * of the input descriptors in _columns and of the result descriptor _column are read once before
 * the loop. Any row matching an input sentinel gets the result sentinel instead of a quotient.
 * Integer divisors use truncating long division before conversion, while floating divisors first
 * convert the dividend to the divisor's type.
 */
namespace C1.DataEngine
{
    /// <summary>
    /// A binary operation that performs division.
    /// </summary>
    internal class DivBinary : BinaryOperation
    {
        #region op_Div

        #region long

        /// <summary>
        /// Divides in long arithmetic, so the quotient is truncated toward zero before it is
        /// widened to double. For example, 7 / 2 gives 3 and is stored as 3.0, and -7 / 2 is stored
        /// as -3.0, not -3.5. A zero divisor on a row that is not treated as null throws
        /// DivideByZeroException.
        /// </summary>
        internal override void Op(long[] col1, sbyte[] col2, double[] res, int count)
        {
            // _checkNull chooses between two copies of the loop, so when nulls need no handling
            // the per-row sentinel comparisons are skipped entirely.
            if (_checkNull)
            {
                // AllowNull is read once per side, outside the loop. _columns[0] describes the
                // dividend in col1 and _columns[1] the divisor in col2.
                bool allowNullLeft = _columns[0].AllowNull, allowNullRight = _columns[1].AllowNull;
                // When the left side disallows null, 0 is assigned only to satisfy definite
                // assignment. The short-circuit on allowNullLeft means it is never compared.
                long vLeft = allowNullLeft ? _columns[0].NullValue.Int64Value : 0;
                sbyte vRight = allowNullRight ? _columns[1].NullValue.SByteValue : (sbyte)0;
                // The result descriptor's sentinel, in double form, is written for every row whose
                // input is null.
                double vRes = _column.NullValue.DoubleValue;
                
                // The loop ends as soon as _canceled is true, leaving res untouched from that row
                // onward. col1, col2 and res each need at least count elements, or indexing throws
                // IndexOutOfRangeException.
                for (int j = 0; j < count && !_canceled; j++)
                {
                    // A row is null if either side equals its own sentinel. Because ||
                    // short-circuits, the division below never runs for such a row, so a divisor
                    // equal to a zero sentinel yields vRes instead of throwing.
                    if (   allowNullLeft && vLeft == col1[j]
                        || allowNullRight && vRight == col2[j])
                    {
                        res[j] = vRes;
                    }
                    else
                    {
                        // Both operands are widened to long and divided with truncation. The
                        // double cast only converts the integer quotient, so the fraction is
                        // already gone.
                        res[j] = (double)((long)col1[j] / (long)col2[j]);
                    }
                }
            }
            else
            {
                // Without null checking, every row is divided, including rows that hold sentinel
                // values, and a 0 in col2 throws DivideByZeroException.
                for (int j = 0; j < count && !_canceled; j++)
                {
                    res[j] = (double)((long)col1[j] / (long)col2[j]);
                }
            }
        }

        /// <summary>
        /// Uses the same truncating long division as the double overload, then converts to float. A
        /// quotient above 2^24 in magnitude may round, so 16777217 / 1 is stored as 16777216f.
        /// </summary>
        internal override void Op(long[] col1, sbyte[] col2, float[] res, int count)
        {
            if (_checkNull)
            {
                bool allowNullLeft = _columns[0].AllowNull, allowNullRight = _columns[1].AllowNull;
                long vLeft = allowNullLeft ? _columns[0].NullValue.Int64Value : 0;
                sbyte vRight = allowNullRight ? _columns[1].NullValue.SByteValue : (sbyte)0;
                // SingleValue gives the float form of the result sentinel, so res receives a value
                // of its own element type.
                float vRes = _column.NullValue.SingleValue;
                
                // The cancellation check sits in the loop condition, so a cancel between rows
                // stops the pass at the next index.
                for (int j = 0; j < count && !_canceled; j++)
                {
                    if (   allowNullLeft && vLeft == col1[j]
                        || allowNullRight && vRight == col2[j])
                    {
                        res[j] = vRes;
                    }
                    else
                    {
                        // Example: 9 / -2 gives -4 in long arithmetic and is stored as -4f. The
                        // sbyte divisor ranges from -128 to 127, so the sign can flip.
                        res[j] = (float)((long)col1[j] / (long)col2[j]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count && !_canceled; j++)
                {
                    // This is the unguarded path. Rows are divided in order, and a zero divisor
                    // stops the loop with an exception, leaving later entries unwritten.
                    res[j] = (float)((long)col1[j] / (long)col2[j]);
                }
            }
        }

        /// <summary>
        /// Converting long to decimal is exact for every long, so the stored value equals the
        /// truncated integer quotient. For example, 1000 / 3 stores 333m, not 333.33m.
        /// </summary>
        internal override void Op(long[] col1, sbyte[] col2, decimal[] res, int count)
        {
            if (_checkNull)
            {
                bool allowNullLeft = _columns[0].AllowNull, allowNullRight = _columns[1].AllowNull;
                long vLeft = allowNullLeft ? _columns[0].NullValue.Int64Value : 0;
                sbyte vRight = allowNullRight ? _columns[1].NullValue.SByteValue : (sbyte)0;
                // DecimalValue gives the decimal form of the result sentinel.
                decimal vRes = _column.NullValue.DecimalValue;
                
                for (int j = 0; j < count && !_canceled; j++)
                {
                    // The left comparison is long-to-long and the right is sbyte-to-sbyte, so both
                    // sentinel matches are exact.
                    if (   allowNullLeft && vLeft == col1[j]
                        || allowNullRight && vRight == col2[j])
                    {
                        res[j] = vRes;
                    }
                    else
                    {
                        // Truncation happens before the decimal conversion, so the decimal result
                        // never has a fractional part.
                        res[j] = (decimal)((long)col1[j] / (long)col2[j]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count && !_canceled; j++)
                {
                    res[j] = (decimal)((long)col1[j] / (long)col2[j]);
                }
            }
        }

        /// <summary>
        /// A byte divisor lies from 0 to 255, so the sign of the quotient follows the dividend
        /// alone. For example, -500 / 7 gives -71. The final cast to long changes nothing.
        /// </summary>
        internal override void Op(long[] col1, byte[] col2, long[] res, int count)
        {
            if (_checkNull)
            {
                bool allowNullLeft = _columns[0].AllowNull, allowNullRight = _columns[1].AllowNull;
                long vLeft = allowNullLeft ? _columns[0].NullValue.Int64Value : 0;
                // 0 is assigned to the byte sentinel only when the right side disallows null. It
                // is then never compared, because allowNullRight is false.
                byte vRight = allowNullRight ? _columns[1].NullValue.ByteValue : (byte)0;
                long vRes = _column.NullValue.Int64Value;
                
                for (int j = 0; j < count && !_canceled; j++)
                {
                    if (   allowNullLeft && vLeft == col1[j]
                        || allowNullRight && vRight == col2[j])
                    {
                        res[j] = vRes;
                    }
                    else
                    {
                        // With any divisor of at least 1, the quotient's magnitude never exceeds
                        // the dividend's, so it always fits in long. Only a 0 divisor throws.
                        res[j] = (long)((long)col1[j] / (long)col2[j]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count && !_canceled; j++)
                {
                    // Rows equal to either side's sentinel are divided like any other row on this
                    // path.
                    res[j] = (long)((long)col1[j] / (long)col2[j]);
                }
            }
        }
        
        /// <summary>
        /// Narrows the long quotient to int. In an unchecked context the upper 32 bits are dropped,
        /// so 5000000000 / 1 stores 705032704.
        /// </summary>
        internal override void Op(long[] col1, byte[] col2, int[] res, int count)
        {
            if (_checkNull)
            {
                bool allowNullLeft = _columns[0].AllowNull, allowNullRight = _columns[1].AllowNull;
                long vLeft = allowNullLeft ? _columns[0].NullValue.Int64Value : 0;
                byte vRight = allowNullRight ? _columns[1].NullValue.ByteValue : (byte)0;
                // Int32Value gives the int form of the result sentinel.
                int vRes = _column.NullValue.Int32Value;
                
                for (int j = 0; j < count && !_canceled; j++)
                {
                    if (   allowNullLeft && vLeft == col1[j]
                        || allowNullRight && vRight == col2[j])
                    {
                        res[j] = vRes;
                    }
                    else
                    {
                        // The quotient is computed fully in long before narrowing, so only the
                        // final cast can lose high bits.
                        res[j] = (int)((long)col1[j] / (long)col2[j]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count && !_canceled; j++)
                {
                    res[j] = (int)((long)col1[j] / (long)col2[j]);
                }
            }
        }

        /// <summary>
        /// Narrows to short. In an unchecked context only the low 16 bits are kept, so 70000 / 1
        /// stores 4464.
        /// </summary>
        internal override void Op(long[] col1, byte[] col2, short[] res, int count)
        {
            if (_checkNull)
            {
                bool allowNullLeft = _columns[0].AllowNull, allowNullRight = _columns[1].AllowNull;
                long vLeft = allowNullLeft ? _columns[0].NullValue.Int64Value : 0;
                byte vRight = allowNullRight ? _columns[1].NullValue.ByteValue : (byte)0;
                // Int16Value gives the short form of the result sentinel.
                short vRes = _column.NullValue.Int16Value;
                
                for (int j = 0; j < count && !_canceled; j++)
                {
                    if (   allowNullLeft && vLeft == col1[j]
                        || allowNullRight && vRight == col2[j])
                    {
                        res[j] = vRes;
                    }
                    else
                    {
                        // Example: 40000 / 2 gives 20000, which fits in short and is stored
                        // unchanged.
                        res[j] = (short)((long)col1[j] / (long)col2[j]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count && !_canceled; j++)
                {
                    res[j] = (short)((long)col1[j] / (long)col2[j]);
                }
            }
        }

        /// <summary>
        /// Narrows to sbyte. In an unchecked context the low 8 bits are kept, so 300 / 2 = 150
        /// stores -106.
        /// </summary>
        internal override void Op(long[] col1, byte[] col2, sbyte[] res, int count)
        {
            if (_checkNull)
            {
                bool allowNullLeft = _columns[0].AllowNull, allowNullRight = _columns[1].AllowNull;
                long vLeft = allowNullLeft ? _columns[0].NullValue.Int64Value : 0;
                byte vRight = allowNullRight ? _columns[1].NullValue.ByteValue : (byte)0;
                // SByteValue gives the sbyte form of the result sentinel.
                sbyte vRes = _column.NullValue.SByteValue;
                
                for (int j = 0; j < count && !_canceled; j++)
                {
                    if (   allowNullLeft && vLeft == col1[j]
                        || allowNullRight && vRight == col2[j])
                    {
                        res[j] = vRes;
                    }
                    else
                    {
                        // Quotients from -128 to 127 survive the cast unchanged. For example, -255
                        // / 5 gives -51.
                        res[j] = (sbyte)((long)col1[j] / (long)col2[j]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count && !_canceled; j++)
                {
                    res[j] = (sbyte)((long)col1[j] / (long)col2[j]);
                }
            }
        }

        /// <summary>
        /// Narrows to byte. In an unchecked context, -10 / 1 = -10 stores 246, because only the low
        /// 8 bits remain.
        /// </summary>
        internal override void Op(long[] col1, byte[] col2, byte[] res, int count)
        {
            if (_checkNull)
            {
                bool allowNullLeft = _columns[0].AllowNull, allowNullRight = _columns[1].AllowNull;
                long vLeft = allowNullLeft ? _columns[0].NullValue.Int64Value : 0;
                byte vRight = allowNullRight ? _columns[1].NullValue.ByteValue : (byte)0;
                // ByteValue gives the byte form of the result sentinel.
                byte vRes = _column.NullValue.ByteValue;
                
                for (int j = 0; j < count && !_canceled; j++)
                {
                    if (   allowNullLeft && vLeft == col1[j]
                        || allowNullRight && vRight == col2[j])
                    {
                        res[j] = vRes;
                    }
                    else
                    {
                        // Quotients from 0 to 255 are stored unchanged. For example, 1000 / 4
                        // gives 250.
                        res[j] = (byte)((long)col1[j] / (long)col2[j]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count && !_canceled; j++)
                {
                    res[j] = (byte)((long)col1[j] / (long)col2[j]);
                }
            }
        }

        internal override void Op(long[] col1, byte[] col2, char[] res, int count)
        {
            if (_checkNull)
            {
                bool allowNullLeft = _columns[0].AllowNull, allowNullRight = _columns[1].AllowNull;
                long vLeft = allowNullLeft ? _columns[0].NullValue.Int64Value : 0;
                byte vRight = allowNullRight ? _columns[1].NullValue.ByteValue : (byte)0;
                // CharValue gives the char form of the result sentinel.
                char vRes = _column.NullValue.CharValue;
                
                for (int j = 0; j < count && !_canceled; j++)
                {
                    if (   allowNullLeft && vLeft == col1[j]
                        || allowNullRight && vRight == col2[j])
                    {
                        res[j] = vRes;
                    }
                    else
                    {
                        // Division is still on long values. The char cast applies only to the
                        // truncated quotient.
                        res[j] = (char)((long)col1[j] / (long)col2[j]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count && !_canceled; j++)
                {
                    res[j] = (char)((long)col1[j] / (long)col2[j]);
                }
            }
        }

        /// <summary>
        /// The divisor is a byte, so it is never negative. A long quotient above 2^53 in magnitude
        /// may round when widened to double.
        /// </summary>
        internal override void Op(long[] col1, byte[] col2, double[] res, int count)
        {
            if (_checkNull)
            {
                bool allowNullLeft = _columns[0].AllowNull, allowNullRight = _columns[1].AllowNull;
                long vLeft = allowNullLeft ? _columns[0].NullValue.Int64Value : 0;
                byte vRight = allowNullRight ? _columns[1].NullValue.ByteValue : (byte)0;
                // The double sentinel is written as is for null rows, with no division attempted.
                double vRes = _column.NullValue.DoubleValue;
                
                for (int j = 0; j < count && !_canceled; j++)
                {
                    if (   allowNullLeft && vLeft == col1[j]
                        || allowNullRight && vRight == col2[j])
                    {
                        res[j] = vRes;
                    }
                    else
                    {
                        // Example: 255 / 10 gives 25 and is stored as 25.0. The .5 is discarded by
                        // integer division first.
                        res[j] = (double)((long)col1[j] / (long)col2[j]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count && !_canceled; j++)
                {
                    res[j] = (double)((long)col1[j] / (long)col2[j]);
                }
            }
        }

        /// <summary>
        /// Converts the truncated byte-divisor quotient to float. Quotients up to 2^24 in magnitude
        /// convert exactly.
        /// </summary>
        internal override void Op(long[] col1, byte[] col2, float[] res, int count)
        {
            if (_checkNull)
            {
                bool allowNullLeft = _columns[0].AllowNull, allowNullRight = _columns[1].AllowNull;
                long vLeft = allowNullLeft ? _columns[0].NullValue.Int64Value : 0;
                byte vRight = allowNullRight ? _columns[1].NullValue.ByteValue : (byte)0;
                float vRes = _column.NullValue.SingleValue;
                
                for (int j = 0; j < count && !_canceled; j++)
                {
                    if (   allowNullLeft && vLeft == col1[j]
                        || allowNullRight && vRight == col2[j])
                    {
                        // A null row keeps the float sentinel, whatever the other side holds.
                        res[j] = vRes;
                    }
                    else
                    {
                        // Example: 100 / 8 gives 12 and is stored as 12f, not 12.5f.
                        res[j] = (float)((long)col1[j] / (long)col2[j]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count && !_canceled; j++)
                {
                    res[j] = (float)((long)col1[j] / (long)col2[j]);
                }
            }
        }

        /// <summary>
        /// Converts the truncated quotient exactly to decimal. For example, 10 / 4 stores 2m.
        /// </summary>
        internal override void Op(long[] col1, byte[] col2, decimal[] res, int count)
        {
            if (_checkNull)
            {
                bool allowNullLeft = _columns[0].AllowNull, allowNullRight = _columns[1].AllowNull;
                long vLeft = allowNullLeft ? _columns[0].NullValue.Int64Value : 0;
                byte vRight = allowNullRight ? _columns[1].NullValue.ByteValue : (byte)0;
                decimal vRes = _column.NullValue.DecimalValue;
                
                for (int j = 0; j < count && !_canceled; j++)
                {
                    if (   allowNullLeft && vLeft == col1[j]
                        || allowNullRight && vRight == col2[j])
                    {
                        // The decimal sentinel is assigned as is, without any arithmetic.
                        res[j] = vRes;
                    }
                    else
                    {
                        // Converting long to decimal cannot overflow, so only a 0 divisor can
                        // throw here.
                        res[j] = (decimal)((long)col1[j] / (long)col2[j]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count && !_canceled; j++)
                {
                    res[j] = (decimal)((long)col1[j] / (long)col2[j]);
                }
            }
        }

        /// <summary>
        /// The char divisor is widened to its code unit value, from 0 to 65535, so the quotient's
        /// sign follows the dividend. For example, a divisor of 'A' (65) divides 130 into 2.
        /// </summary>
        internal override void Op(long[] col1, char[] col2, long[] res, int count)
        {
            if (_checkNull)
            {
                bool allowNullLeft = _columns[0].AllowNull, allowNullRight = _columns[1].AllowNull;
                long vLeft = allowNullLeft ? _columns[0].NullValue.Int64Value : 0;
                // (char)0 is assigned when the right side disallows null. The comparison with
                // col2[j] is char-to-char equality.
                char vRight = allowNullRight ? _columns[1].NullValue.CharValue : (char)0;
                long vRes = _column.NullValue.Int64Value;
                
                for (int j = 0; j < count && !_canceled; j++)
                {
                    // A row whose divisor is the char sentinel skips the division. If that
                    // sentinel is '\0', zero divisors give vRes rather than an exception.
                    if (   allowNullLeft && vLeft == col1[j]
                        || allowNullRight && vRight == col2[j])
                    {
                        res[j] = vRes;
                    }
                    else
                    {
                        // Both char and long widen to long, so this is ordinary truncating integer
                        // division.
                        res[j] = (long)((long)col1[j] / (long)col2[j]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count && !_canceled; j++)
                {
                    res[j] = (long)((long)col1[j] / (long)col2[j]);
                }
            }
        }
        
        /// <summary>
        /// Narrows the long quotient to int, keeping the low 32 bits in an unchecked context.
        /// </summary>
        internal override void Op(long[] col1, char[] col2, int[] res, int count)
        {
            if (_checkNull)
            {
                bool allowNullLeft = _columns[0].AllowNull, allowNullRight = _columns[1].AllowNull;
                long vLeft = allowNullLeft ? _columns[0].NullValue.Int64Value : 0;
                char vRight = allowNullRight ? _columns[1].NullValue.CharValue : (char)0;
                int vRes = _column.NullValue.Int32Value;
                
                for (int j = 0; j < count && !_canceled; j++)
                {
                    if (   allowNullLeft && vLeft == col1[j]
                        || allowNullRight && vRight == col2[j])
                    {
                        // The null branch writes the int sentinel read before the loop.
                        res[j] = vRes;
                    }
                    else
                    {
                        // Example: 1000000 / 'd' (100) gives 10000, which fits in int unchanged.
                        res[j] = (int)((long)col1[j] / (long)col2[j]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count && !_canceled; j++)
                {
                    res[j] = (int)((long)col1[j] / (long)col2[j]);
                }
            }
        }

        /// <summary>
        /// Narrows to short, keeping the low 16 bits in an unchecked context. For example, 65536 /
        /// 1 stores 0.
        /// </summary>
        internal override void Op(long[] col1, char[] col2, short[] res, int count)
        {
            if (_checkNull)
            {
                bool allowNullLeft = _columns[0].AllowNull, allowNullRight = _columns[1].AllowNull;
                long vLeft = allowNullLeft ? _columns[0].NullValue.Int64Value : 0;
                char vRight = allowNullRight ? _columns[1].NullValue.CharValue : (char)0;
                short vRes = _column.NullValue.Int16Value;
                
                for (int j = 0; j < count && !_canceled; j++)
                {
                    if (   allowNullLeft && vLeft == col1[j]
                        || allowNullRight && vRight == col2[j])
                    {
                        // The null branch writes the short sentinel read before the loop.
                        res[j] = vRes;
                    }
                    else
                    {
                        // Example: -90000 / 'Z' (90) gives -1000, which fits in short unchanged.
                        res[j] = (short)((long)col1[j] / (long)col2[j]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count && !_canceled; j++)
                {
                    res[j] = (short)((long)col1[j] / (long)col2[j]);
                }
            }
        }

        /// <summary>
        /// Narrows to sbyte, keeping the low 8 bits in an unchecked context. For example, 128 / 1
        /// stores -128.
        /// </summary>
        internal override void Op(long[] col1, char[] col2, sbyte[] res, int count)
        {
            if (_checkNull)
            {
                bool allowNullLeft = _columns[0].AllowNull, allowNullRight = _columns[1].AllowNull;
                long vLeft = allowNullLeft ? _columns[0].NullValue.Int64Value : 0;
                char vRight = allowNullRight ? _columns[1].NullValue.CharValue : (char)0;
                sbyte vRes = _column.NullValue.SByteValue;
                
                for (int j = 0; j < count && !_canceled; j++)
                {
                    if (   allowNullLeft && vLeft == col1[j]
                        || allowNullRight && vRight == col2[j])
                    {
                        // The null branch writes the sbyte sentinel read before the loop.
                        res[j] = vRes;
                    }
                    else
                    {
                        // Example: 97 / 'a' (97) gives 1.
                        res[j] = (sbyte)((long)col1[j] / (long)col2[j]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count && !_canceled; j++)
                {
                    res[j] = (sbyte)((long)col1[j] / (long)col2[j]);
                }
            }
        }

        /// <summary>
        /// Narrows to byte, keeping the low 8 bits in an unchecked context. For example, 256 / 1
        /// stores 0.
        /// </summary>
        internal override void Op(long[] col1, char[] col2, byte[] res, int count)
        {
            if (_checkNull)
            {
                bool allowNullLeft = _columns[0].AllowNull, allowNullRight = _columns[1].AllowNull;
                long vLeft = allowNullLeft ? _columns[0].NullValue.Int64Value : 0;
                char vRight = allowNullRight ? _columns[1].NullValue.CharValue : (char)0;
                byte vRes = _column.NullValue.ByteValue;
                
                for (int j = 0; j < count && !_canceled; j++)
                {
                    if (   allowNullLeft && vLeft == col1[j]
                        || allowNullRight && vRight == col2[j])
                    {
                        // The null branch writes the byte sentinel read before the loop.
                        res[j] = vRes;
                    }
                    else
                    {
                        // Example: 6500 / 'A' (65) gives 100, which fits in byte unchanged.
                        res[j] = (byte)((long)col1[j] / (long)col2[j]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count && !_canceled; j++)
                {
                    res[j] = (byte)((long)col1[j] / (long)col2[j]);
                }
            }
        }

        /// <summary>
        /// Produces a char from a long divided by a char. For example, 650 / '\n' (10) gives 65,
        /// stored as 'A'.
        /// </summary>
        internal override void Op(long[] col1, char[] col2, char[] res, int count)
        {
            if (_checkNull)
            {
                bool allowNullLeft = _columns[0].AllowNull, allowNullRight = _columns[1].AllowNull;
                long vLeft = allowNullLeft ? _columns[0].NullValue.Int64Value : 0;
                char vRight = allowNullRight ? _columns[1].NullValue.CharValue : (char)0;
                char vRes = _column.NullValue.CharValue;
                
                for (int j = 0; j < count && !_canceled; j++)
                {
                    if (   allowNullLeft && vLeft == col1[j]
                        || allowNullRight && vRight == col2[j])
                    {
                        // The null branch writes the char sentinel read before the loop.
                        res[j] = vRes;
                    }
                    else
                    {
                        // The quotient is truncated in long before becoming a code unit.
                        res[j] = (char)((long)col1[j] / (long)col2[j]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count && !_canceled; j++)
                {
                    res[j] = (char)((long)col1[j] / (long)col2[j]);
                }
            }
        }

        internal override void Op(long[] col1, char[] col2, double[] res, int count)
        {
            if (_checkNull)
            {
                bool allowNullLeft = _columns[0].AllowNull, allowNullRight = _columns[1].AllowNull;
                long vLeft = allowNullLeft ? _columns[0].NullValue.Int64Value : 0;
                char vRight = allowNullRight ? _columns[1].NullValue.CharValue : (char)0;
                double vRes = _column.NullValue.DoubleValue;
                
                for (int j = 0; j < count && !_canceled; j++)
                {
                    if (   allowNullLeft && vLeft == col1[j]
                        || allowNullRight && vRight == col2[j])
                    {
                        // The null branch writes the double sentinel read before the loop.
                        res[j] = vRes;
                    }
                    else
                    {
                        // Because the divisor is a char, this stays integer division even though
                        // the result is floating point.
                        res[j] = (double)((long)col1[j] / (long)col2[j]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count && !_canceled; j++)
                {
                    res[j] = (double)((long)col1[j] / (long)col2[j]);
                }
            }
        }

        /// <summary>
        /// Converts the truncated quotient to float. Magnitudes above 2^24 may round.
        /// </summary>
        internal override void Op(long[] col1, char[] col2, float[] res, int count)
        {
            if (_checkNull)
            {
                bool allowNullLeft = _columns[0].AllowNull, allowNullRight = _columns[1].AllowNull;
                long vLeft = allowNullLeft ? _columns[0].NullValue.Int64Value : 0;
                char vRight = allowNullRight ? _columns[1].NullValue.CharValue : (char)0;
                float vRes = _column.NullValue.SingleValue;
                
                for (int j = 0; j < count && !_canceled; j++)
                {
                    if (   allowNullLeft && vLeft == col1[j]
                        || allowNullRight && vRight == col2[j])
                    {
                        // The null branch writes the float sentinel read before the loop.
                        res[j] = vRes;
                    }
                    else
                    {
                        res[j] = (float)((long)col1[j] / (long)col2[j]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count && !_canceled; j++)
                {
                    res[j] = (float)((long)col1[j] / (long)col2[j]);
                }
            }
        }

        /// <summary>
        /// Converts the truncated quotient exactly to decimal. For example, 131 / 'A' (65) stores
        /// 2m.
        /// </summary>
        internal override void Op(long[] col1, char[] col2, decimal[] res, int count)
        {
            if (_checkNull)
            {
                bool allowNullLeft = _columns[0].AllowNull, allowNullRight = _columns[1].AllowNull;
                long vLeft = allowNullLeft ? _columns[0].NullValue.Int64Value : 0;
                char vRight = allowNullRight ? _columns[1].NullValue.CharValue : (char)0;
                decimal vRes = _column.NullValue.DecimalValue;
                
                for (int j = 0; j < count && !_canceled; j++)
                {
                    if (   allowNullLeft && vLeft == col1[j]
                        || allowNullRight && vRight == col2[j])
                    {
                        // The null branch writes the decimal sentinel read before the loop.
                        res[j] = vRes;
                    }
                    else
                    {
                        res[j] = (decimal)((long)col1[j] / (long)col2[j]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count && !_canceled; j++)
                {
                    res[j] = (decimal)((long)col1[j] / (long)col2[j]);
                }
            }
        }

        /// <summary>
        /// Switches to floating division. The dividend is converted to double first, so 7 / 2.0
        /// gives 3.5 and the long cast truncates it to 3. Dividing by 0.0 raises no exception but
        /// yields an infinity or NaN, and C# leaves the long conversion of such values unspecified
        /// in an unchecked context.
        /// </summary>
        internal override void Op(long[] col1, double[] col2, long[] res, int count)
        {
            if (_checkNull)
            {
                bool allowNullLeft = _columns[0].AllowNull, allowNullRight = _columns[1].AllowNull;
                long vLeft = allowNullLeft ? _columns[0].NullValue.Int64Value : 0;
                // The double sentinel is matched by exact equality with col2[j]. 0 is assigned
                // when the right side disallows null and is then never compared.
                double vRight = allowNullRight ? _columns[1].NullValue.DoubleValue : 0;
                long vRes = _column.NullValue.Int64Value;
                
                for (int j = 0; j < count && !_canceled; j++)
                {
                    // The dividend is compared as a long, before any conversion, so left-side
                    // sentinel matching is exact even for values that double cannot represent.
                    if (   allowNullLeft && vLeft == col1[j]
                        || allowNullRight && vRight == col2[j])
                    {
                        res[j] = vRes;
                    }
                    else
                    {
                        // Dividends above 2^53 in magnitude may round when converted to double.
                        // For example, 9007199254740993 becomes 9007199254740992 before the
                        // division.
                        res[j] = (long)((double)col1[j] / (double)col2[j]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count && !_canceled; j++)
                {
                    res[j] = (long)((double)col1[j] / (double)col2[j]);
                }
            }
        }
        
        /// <summary>
        /// The double quotient is truncated toward zero into int. For example, -7 / 2.0 = -3.5
        /// stores -3.
        /// </summary>
        internal override void Op(long[] col1, double[] col2, int[] res, int count)
        {
            if (_checkNull)
            {
                bool allowNullLeft = _columns[0].AllowNull, allowNullRight = _columns[1].AllowNull;
                long vLeft = allowNullLeft ? _columns[0].NullValue.Int64Value : 0;
                double vRight = allowNullRight ? _columns[1].NullValue.DoubleValue : 0;
                int vRes = _column.NullValue.Int32Value;
                
                for (int j = 0; j < count && !_canceled; j++)
                {
                    if (   allowNullLeft && vLeft == col1[j]
                        || allowNullRight && vRight == col2[j])
                    {
                        // The null branch writes the int sentinel read before the loop.
                        res[j] = vRes;
                    }
                    else
                    {
                        // A quotient outside the int range has no specified conversion result in
                        // an unchecked context.
                        res[j] = (int)((double)col1[j] / (double)col2[j]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count && !_canceled; j++)
                {
                    res[j] = (int)((double)col1[j] / (double)col2[j]);
                }
            }
        }

        /// <summary>
        /// The double quotient is truncated toward zero into short. For example, 1000 / 0.5 =
        /// 2000.0 stores 2000.
        /// </summary>
        internal override void Op(long[] col1, double[] col2, short[] res, int count)
        {
            if (_checkNull)
            {
                bool allowNullLeft = _columns[0].AllowNull, allowNullRight = _columns[1].AllowNull;
                long vLeft = allowNullLeft ? _columns[0].NullValue.Int64Value : 0;
                double vRight = allowNullRight ? _columns[1].NullValue.DoubleValue : 0;
                short vRes = _column.NullValue.Int16Value;
                
                for (int j = 0; j < count && !_canceled; j++)
                {
                    if (   allowNullLeft && vLeft == col1[j]
                        || allowNullRight && vRight == col2[j])
                    {
                        // The null branch writes the short sentinel read before the loop.
                        res[j] = vRes;
                    }
                    else
                    {
                        res[j] = (short)((double)col1[j] / (double)col2[j]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count && !_canceled; j++)
                {
                    res[j] = (short)((double)col1[j] / (double)col2[j]);
                }
            }
        }

        /// <summary>
        /// The double quotient is truncated toward zero into sbyte. For example, 5 / 0.1 stores 50,
        /// since 5 / 0.1 evaluates to 50.0.
        /// </summary>
        internal override void Op(long[] col1, double[] col2, sbyte[] res, int count)
        {
            if (_checkNull)
            {
                bool allowNullLeft = _columns[0].AllowNull, allowNullRight = _columns[1].AllowNull;
                long vLeft = allowNullLeft ? _columns[0].NullValue.Int64Value : 0;
                double vRight = allowNullRight ? _columns[1].NullValue.DoubleValue : 0;
                sbyte vRes = _column.NullValue.SByteValue;
                
                for (int j = 0; j < count && !_canceled; j++)
                {
                    if (   allowNullLeft && vLeft == col1[j]
                        || allowNullRight && vRight == col2[j])
                    {
                        // The null branch writes the sbyte sentinel read before the loop.
                        res[j] = vRes;
                    }
                    else
                    {
                        res[j] = (sbyte)((double)col1[j] / (double)col2[j]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count && !_canceled; j++)
                {
                    res[j] = (sbyte)((double)col1[j] / (double)col2[j]);
                }
            }
        }

        /// <summary>
        /// The double quotient is truncated toward zero into byte. For example, 10 / 4.0 = 2.5
        /// stores 2.
        /// </summary>
        internal override void Op(long[] col1, double[] col2, byte[] res, int count)
        {
            if (_checkNull)
            {
                bool allowNullLeft = _columns[0].AllowNull, allowNullRight = _columns[1].AllowNull;
                long vLeft = allowNullLeft ? _columns[0].NullValue.Int64Value : 0;
                double vRight = allowNullRight ? _columns[1].NullValue.DoubleValue : 0;
                byte vRes = _column.NullValue.ByteValue;
                
                for (int j = 0; j < count && !_canceled; j++)
                {
                    if (   allowNullLeft && vLeft == col1[j]
                        || allowNullRight && vRight == col2[j])
                    {
                        // The null branch writes the byte sentinel read before the loop.
                        res[j] = vRes;
                    }
                    else
                    {
                        res[j] = (byte)((double)col1[j] / (double)col2[j]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count && !_canceled; j++)
                {
                    res[j] = (byte)((double)col1[j] / (double)col2[j]);
                }
            }
        }

        /// <summary>
        /// The double quotient is truncated into a UTF-16 code unit. For example, 131 / 2.0 = 65.5
        /// stores 'A'.
        /// </summary>
        internal override void Op(long[] col1, double[] col2, char[] res, int count)
        {
            if (_checkNull)
            {
                bool allowNullLeft = _columns[0].AllowNull, allowNullRight = _columns[1].AllowNull;
                long vLeft = allowNullLeft ? _columns[0].NullValue.Int64Value : 0;
                double vRight = allowNullRight ? _columns[1].NullValue.DoubleValue : 0;
                char vRes = _column.NullValue.CharValue;
                
                for (int j = 0; j < count && !_canceled; j++)
                {
                    if (   allowNullLeft && vLeft == col1[j]
                        || allowNullRight && vRight == col2[j])
                    {
                        // The null branch writes the char sentinel read before the loop.
                        res[j] = vRes;
                    }
                    else
                    {
                        res[j] = (char)((double)col1[j] / (double)col2[j]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count && !_canceled; j++)
                {
                    res[j] = (char)((double)col1[j] / (double)col2[j]);
                }
            }
        }

        /// <summary>
        /// This is the only pairing here where the result keeps the fraction. For example, 1 / 4.0
        /// stores 0.25. A zero divisor stores positive or negative infinity, or NaN for 0 / 0.0,
        /// with no exception.
        /// </summary>
        internal override void Op(long[] col1, double[] col2, double[] res, int count)
        {
            if (_checkNull)
            {
                bool allowNullLeft = _columns[0].AllowNull, allowNullRight = _columns[1].AllowNull;
                long vLeft = allowNullLeft ? _columns[0].NullValue.Int64Value : 0;
                double vRight = allowNullRight ? _columns[1].NullValue.DoubleValue : 0;
                double vRes = _column.NullValue.DoubleValue;
                
                for (int j = 0; j < count && !_canceled; j++)
                {
                    if (   allowNullLeft && vLeft == col1[j]
                        || allowNullRight && vRight == col2[j])
                    {
                        // The null branch writes the double sentinel read before the loop.
                        res[j] = vRes;
                    }
                    else
                    {
                        // The outer cast is an identity conversion, because the division already
                        // yields a double.
                        res[j] = (double)((double)col1[j] / (double)col2[j]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count && !_canceled; j++)
                {
                    res[j] = (double)((double)col1[j] / (double)col2[j]);
                }
            }
        }

        /// <summary>
        /// Computes the quotient in double and then rounds it to the nearest float. For example, 1
        /// / 3.0 becomes 0.33333334f, and a quotient beyond the float range becomes infinity.
        /// </summary>
        internal override void Op(long[] col1, double[] col2, float[] res, int count)
        {
            if (_checkNull)
            {
                bool allowNullLeft = _columns[0].AllowNull, allowNullRight = _columns[1].AllowNull;
                long vLeft = allowNullLeft ? _columns[0].NullValue.Int64Value : 0;
                double vRight = allowNullRight ? _columns[1].NullValue.DoubleValue : 0;
                float vRes = _column.NullValue.SingleValue;
                
                for (int j = 0; j < count && !_canceled; j++)
                {
                    if (   allowNullLeft && vLeft == col1[j]
                        || allowNullRight && vRight == col2[j])
                    {
                        // The null branch writes the float sentinel read before the loop.
                        res[j] = vRes;
                    }
                    else
                    {
                        res[j] = (float)((double)col1[j] / (double)col2[j]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count && !_canceled; j++)
                {
                    res[j] = (float)((double)col1[j] / (double)col2[j]);
                }
            }
        }

        /// <summary>
        /// Converting double to decimal throws OverflowException when the quotient is NaN, infinite
        /// or outside the decimal range. A zero divisor on a non-null row therefore throws here,
        /// even though the double division itself does not.
        /// </summary>
        internal override void Op(long[] col1, double[] col2, decimal[] res, int count)
        {
            if (_checkNull)
            {
                bool allowNullLeft = _columns[0].AllowNull, allowNullRight = _columns[1].AllowNull;
                long vLeft = allowNullLeft ? _columns[0].NullValue.Int64Value : 0;
                double vRight = allowNullRight ? _columns[1].NullValue.DoubleValue : 0;
                decimal vRes = _column.NullValue.DecimalValue;
                
                for (int j = 0; j < count && !_canceled; j++)
                {
                    if (   allowNullLeft && vLeft == col1[j]
                        || allowNullRight && vRight == col2[j])
                    {
                        // The null branch writes the decimal sentinel read before the loop.
                        res[j] = vRes;
                    }
                    else
                    {
                        // Example: 1 / 8.0 = 0.125 is stored as 0.125m.
                        res[j] = (decimal)((double)col1[j] / (double)col2[j]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count && !_canceled; j++)
                {
                    res[j] = (decimal)((double)col1[j] / (double)col2[j]);
                }
            }
        }

        /// <summary>
        /// The dividend is converted to float, which has a 24-bit significand, before dividing. A
        /// long above 2^24 in magnitude may round, so 16777217 / 1f gives 16777216.
        /// </summary>
        internal override void Op(long[] col1, float[] col2, long[] res, int count)
        {
            if (_checkNull)
            {
                bool allowNullLeft = _columns[0].AllowNull, allowNullRight = _columns[1].AllowNull;
                long vLeft = allowNullLeft ? _columns[0].NullValue.Int64Value : 0;
                // The float sentinel is matched by exact equality with col2[j]. 0 is assigned when
                // the right side disallows null and is then never compared.
                float vRight = allowNullRight ? _columns[1].NullValue.SingleValue : 0;
                long vRes = _column.NullValue.Int64Value;
                
                for (int j = 0; j < count && !_canceled; j++)
                {
                    // The left comparison is still long-to-long, so it matches the sentinel
                    // exactly even where float would round.
                    if (   allowNullLeft && vLeft == col1[j]
                        || allowNullRight && vRight == col2[j])
                    {
                        res[j] = vRes;
                    }
                    else
                    {
                        // The float quotient is truncated toward zero into long. A zero divisor
                        // yields an infinity or NaN, whose long conversion C# leaves unspecified
                        // in an unchecked context.
                        res[j] = (long)((float)col1[j] / (float)col2[j]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count && !_canceled; j++)
                {
                    res[j] = (long)((float)col1[j] / (float)col2[j]);
                }
            }
        }
        
        /// <summary>
        /// Uses float division, and the int cast truncates toward zero, so 10 / 4f = 2.5 stores 2
        /// and -10 / 4f stores -2.
        /// </summary>
        internal override void Op(long[] col1, float[] col2, int[] res, int count)
        {
            if (_checkNull)
            {
                bool allowNullLeft = _columns[0].AllowNull, allowNullRight = _columns[1].AllowNull;
                long vLeft = allowNullLeft ? _columns[0].NullValue.Int64Value : 0;
                float vRight = allowNullRight ? _columns[1].NullValue.SingleValue : 0;
                int vRes = _column.NullValue.Int32Value;
                
                for (int j = 0; j < count && !_canceled; j++)
                {
                    if (   allowNullLeft && vLeft == col1[j]
                        || allowNullRight && vRight == col2[j])
                    {
                        // The null branch writes the int sentinel read before the loop.
                        res[j] = vRes;
                    }
                    else
                    {
                        // Both operands are float, so the quotient carries only float precision
                        // before the int cast.
                        res[j] = (int)((float)col1[j] / (float)col2[j]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count && !_canceled; j++)
                {
                    // Without null checks, every row up to count is divided and truncated, and
                    // rows holding sentinels are treated as ordinary values.
                    res[j] = (int)((float)col1[j] / (float)col2[j]);
                }
            }
        }
        #endregion

        #endregion
    }
}
