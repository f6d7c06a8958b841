/*
 * Multiplies two columns element by element into a result column. Each overload takes a
 * signed-byte left column, a right column of short, sbyte, byte or char values, and one output
 * element type. With isAllowNull set, an overload reads the per-operand AllowNull flags and
 * sentinel NullValue entries from _params and the output sentinel from _output, and writes that
 * output sentinel wherever either operand matches its own sentinel. Otherwise it stores plain
 * products. Both operands are promoted to int before multiplying, so only the final cast to the
 * result type can narrow a value, and every loop stops early once isCanceled turns true.
 */
namespace C1.DataEngine
{
    /// <summary>
    /// Depends on state read from BinaryOperation: isAllowNull picks the null-aware or the plain
    /// loop, _params[0] and _params[1] describe the left and right operands, _output describes the
    /// result column, and isCanceled is read once per element. Callers must pass col1, col2 and res
    /// with at least count elements each or indexing throws; a count of zero or less writes
    /// nothing.
    /// </summary>
    internal class MultiplyBinary : BinaryOperation
    {
        /// <summary>
        /// Left sbyte and right short both promote to int, which holds any product here since the
        /// magnitude is at most 128 × 32768 = 4194304. In an unchecked context the cast to sbyte
        /// then keeps only the low eight bits. Example: -100 × 300 = -30000, whose low byte is
        /// 0xD0, is stored as -48.
        /// </summary>
        internal override void Op(sbyte[] col1, short[] col2, sbyte[] res, int count)
        {
            if (isAllowNull)
            {
                // Nulls are decided per operand: an operand whose AllowNull is false is never
                // compared against a sentinel, even though isAllowNull is set for the operation as
                // a whole.
                var check1 = _params[0].AllowNull;
                var check2 = _params[1].AllowNull;

                // Zero is only a filler for an operand that cannot be null; the short-circuit in
                // the row test means a genuine zero in that column is still multiplied rather than
                // treated as null.
                sbyte null1 = check1 ? _params[0].NullValue.SByteValue : (sbyte)0;
                short null2 = check2 ? _params[1].NullValue.Int16Value : (short)0;
                // The output sentinel is read once before the loop, so every null row written by
                // this call receives the same value.
                sbyte nullout = _output.NullValue.SByteValue;
                
                for (int i = 0; i < count; i++) 
                {
                    // Cancellation is polled before each element; rows from the cancelled index
                    // onward keep whatever res held before the call, so the caller may see a
                    // partly filled result.
                    if (isCanceled) 
                    { 
                        break; 
                    }
                    // Because && binds tighter than ||, this reads as (left is null) or (right is
                    // null), so a null on either side yields a null result while a side whose
                    // AllowNull is false is skipped entirely.
                    if (check1 && null1 == col1[i] || check2 && null2 == col2[i]) {
                        res[i] = nullout;
                    } else {
                        res[i] = (sbyte)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                // Folding the cancellation test into the loop condition gives the same early stop
                // as the break in the null-aware loop; rows before the stop already hold their
                // products.
                for (int i = 0; i < count && !isCanceled; i++)
                {
                    res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Same flow with a byte result, where the cast drops the sign in an unchecked context: 2 ×
        /// 200 = 400 keeps its low byte and becomes 144, and -3 × 5 = -15 becomes 241.
        /// </summary>
        internal override void Op(sbyte[] col1, short[] col2, byte[] res, int count)
        {
            if (isAllowNull)
            {
                var check1 = _params[0].AllowNull;
                var check2 = _params[1].AllowNull;

                sbyte null1 = check1 ? _params[0].NullValue.SByteValue : (sbyte)0;
                short null2 = check2 ? _params[1].NullValue.Int16Value : (short)0;
                byte nullout = _output.NullValue.ByteValue;
                
                for (int i = 0; i < count; i++) 
                {
                    if (isCanceled) 
                    { 
                        break; 
                    }
                    if (check1 && null1 == col1[i] || check2 && null2 == col2[i]) {
                        res[i] = nullout;
                    } else {
                        res[i] = (byte)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !isCanceled; i++)
                {
                    res[i] = (byte)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// A char result takes the low 16 bits of the int product as an unsigned code unit, so -1 ×
        /// 5 = -5 is stored as (char)65531, while products from 0 to 65535 keep their value; larger
        /// sbyte × short products such as 100 × 1000 = 100000 wrap to 34464.
        /// </summary>
        internal override void Op(sbyte[] col1, short[] col2, char[] res, int count)
        {
            if (isAllowNull)
            {
                var check1 = _params[0].AllowNull;
                var check2 = _params[1].AllowNull;

                sbyte null1 = check1 ? _params[0].NullValue.SByteValue : (sbyte)0;
                short null2 = check2 ? _params[1].NullValue.Int16Value : (short)0;
                char nullout = _output.NullValue.CharValue;
                
                for (int i = 0; i < count; i++) 
                {
                    if (isCanceled) 
                    { 
                        break; 
                    }
                    if (check1 && null1 == col1[i] || check2 && null2 == col2[i]) {
                        res[i] = nullout;
                    } else {
                        res[i] = (char)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !isCanceled; i++)
                {
                    res[i] = (char)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The conversion to double is exact here: even the extreme product -128 × -32768 = 4194304
        /// is far inside the range where a double represents integers without rounding.
        /// </summary>
        internal override void Op(sbyte[] col1, short[] col2, double[] res, int count)
        {
            if (isAllowNull)
            {
                var check1 = _params[0].AllowNull;
                var check2 = _params[1].AllowNull;

                sbyte null1 = check1 ? _params[0].NullValue.SByteValue : (sbyte)0;
                short null2 = check2 ? _params[1].NullValue.Int16Value : (short)0;
                double nullout = _output.NullValue.DoubleValue;
                
                for (int i = 0; i < count; i++) 
                {
                    if (isCanceled) 
                    { 
                        break; 
                    }
                    if (check1 && null1 == col1[i] || check2 && null2 == col2[i]) {
                        res[i] = nullout;
                    } else {
                        res[i] = (double)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !isCanceled; i++)
                {
                    res[i] = (double)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// A float represents every integer up to 2^24 = 16777216 exactly, and no sbyte × short
        /// product exceeds 4194304 in magnitude, so converting the int product never rounds.
        /// </summary>
        internal override void Op(sbyte[] col1, short[] col2, float[] res, int count)
        {
            if (isAllowNull)
            {
                var check1 = _params[0].AllowNull;
                var check2 = _params[1].AllowNull;

                sbyte null1 = check1 ? _params[0].NullValue.SByteValue : (sbyte)0;
                short null2 = check2 ? _params[1].NullValue.Int16Value : (short)0;
                float nullout = _output.NullValue.SingleValue;
                
                for (int i = 0; i < count; i++) 
                {
                    if (isCanceled) 
                    { 
                        break; 
                    }
                    if (check1 && null1 == col1[i] || check2 && null2 == col2[i]) {
                        res[i] = nullout;
                    } else {
                        res[i] = (float)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !isCanceled; i++)
                {
                    res[i] = (float)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The int product converts to decimal without loss, so 12 × -250 = -3000 is stored as
        /// -3000m; null rows get the decimal sentinel taken from DecimalValue.
        /// </summary>
        internal override void Op(sbyte[] col1, short[] col2, decimal[] res, int count)
        {
            if (isAllowNull)
            {
                var check1 = _params[0].AllowNull;
                var check2 = _params[1].AllowNull;

                sbyte null1 = check1 ? _params[0].NullValue.SByteValue : (sbyte)0;
                short null2 = check2 ? _params[1].NullValue.Int16Value : (short)0;
                decimal nullout = _output.NullValue.DecimalValue;
                
                for (int i = 0; i < count; i++) 
                {
                    if (isCanceled) 
                    { 
                        break; 
                    }
                    if (check1 && null1 == col1[i] || check2 && null2 == col2[i]) {
                        res[i] = nullout;
                    } else {
                        res[i] = (decimal)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !isCanceled; i++)
                {
                    res[i] = (decimal)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// With both operands sbyte, the right sentinel comes from SByteValue, and the int product
        /// lies between -16256 (-128 × 127) and 16384 (-128 × -128), which widening to long keeps
        /// unchanged.
        /// </summary>
        internal override void Op(sbyte[] col1, sbyte[] col2, long[] res, int count)
        {
            if (isAllowNull)
            {
                var check1 = _params[0].AllowNull;
                var check2 = _params[1].AllowNull;

                sbyte null1 = check1 ? _params[0].NullValue.SByteValue : (sbyte)0;
                sbyte null2 = check2 ? _params[1].NullValue.SByteValue : (sbyte)0;
                long nullout = _output.NullValue.Int64Value;
                
                for (int i = 0; i < count; i++) 
                {
                    if (isCanceled) 
                    { 
                        break; 
                    }
                    // Each sentinel is tested only against its own column; if both sentinels are,
                    // say, -128, a -128 in either column alone is enough to produce nullout for
                    // that row.
                    if (check1 && null1 == col1[i] || check2 && null2 == col2[i]) {
                        res[i] = nullout;
                    } else {
                        res[i] = (long)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !isCanceled; i++)
                {
                    res[i] = (long)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The multiplication already yields int, so this cast has no effect and every product from
        /// -16256 to 16384 is stored exactly.
        /// </summary>
        internal override void Op(sbyte[] col1, sbyte[] col2, int[] res, int count)
        {
            if (isAllowNull)
            {
                var check1 = _params[0].AllowNull;
                var check2 = _params[1].AllowNull;

                sbyte null1 = check1 ? _params[0].NullValue.SByteValue : (sbyte)0;
                sbyte null2 = check2 ? _params[1].NullValue.SByteValue : (sbyte)0;
                int nullout = _output.NullValue.Int32Value;
                
                for (int i = 0; i < count; i++) 
                {
                    if (isCanceled) 
                    { 
                        break; 
                    }
                    if (check1 && null1 == col1[i] || check2 && null2 == col2[i]) {
                        res[i] = nullout;
                    } else {
                        res[i] = (int)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !isCanceled; i++)
                {
                    res[i] = (int)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The whole sbyte × sbyte product range, -16256 to 16384, fits inside a short's -32768 to
        /// 32767, so this narrowing cast never alters a value.
        /// </summary>
        internal override void Op(sbyte[] col1, sbyte[] col2, short[] res, int count)
        {
            if (isAllowNull)
            {
                var check1 = _params[0].AllowNull;
                var check2 = _params[1].AllowNull;

                sbyte null1 = check1 ? _params[0].NullValue.SByteValue : (sbyte)0;
                sbyte null2 = check2 ? _params[1].NullValue.SByteValue : (sbyte)0;
                short nullout = _output.NullValue.Int16Value;
                
                for (int i = 0; i < count; i++) 
                {
                    if (isCanceled) 
                    { 
                        break; 
                    }
                    if (check1 && null1 == col1[i] || check2 && null2 == col2[i]) {
                        res[i] = nullout;
                    } else {
                        res[i] = (short)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !isCanceled; i++)
                {
                    res[i] = (short)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Products outside -128..127 wrap in an unchecked context: 16 × 8 = 128 becomes -128, and
        /// -12 × 11 = -132 keeps low byte 0x7C and becomes 124.
        /// </summary>
        internal override void Op(sbyte[] col1, sbyte[] col2, sbyte[] res, int count)
        {
            if (isAllowNull)
            {
                var check1 = _params[0].AllowNull;
                var check2 = _params[1].AllowNull;

                sbyte null1 = check1 ? _params[0].NullValue.SByteValue : (sbyte)0;
                sbyte null2 = check2 ? _params[1].NullValue.SByteValue : (sbyte)0;
                sbyte nullout = _output.NullValue.SByteValue;
                
                for (int i = 0; i < count; i++) 
                {
                    if (isCanceled) 
                    { 
                        break; 
                    }
                    if (check1 && null1 == col1[i] || check2 && null2 == col2[i]) {
                        res[i] = nullout;
                    } else {
                        res[i] = (sbyte)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !isCanceled; i++)
                {
                    res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Products are reduced modulo 256 into 0..255: -1 × -1 = 1 is kept, -3 × 5 = -15 becomes
        /// 241, and 16 × 16 = 256 becomes 0.
        /// </summary>
        internal override void Op(sbyte[] col1, sbyte[] col2, byte[] res, int count)
        {
            if (isAllowNull)
            {
                var check1 = _params[0].AllowNull;
                var check2 = _params[1].AllowNull;

                sbyte null1 = check1 ? _params[0].NullValue.SByteValue : (sbyte)0;
                sbyte null2 = check2 ? _params[1].NullValue.SByteValue : (sbyte)0;
                byte nullout = _output.NullValue.ByteValue;
                
                for (int i = 0; i < count; i++) 
                {
                    if (isCanceled) 
                    { 
                        break; 
                    }
                    if (check1 && null1 == col1[i] || check2 && null2 == col2[i]) {
                        res[i] = nullout;
                    } else {
                        res[i] = (byte)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !isCanceled; i++)
                {
                    res[i] = (byte)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Negative products land on high code units, so -2 × 3 = -6 becomes (char)65530, whereas
        /// any non-negative product, at most 16384 here, is stored unchanged.
        /// </summary>
        internal override void Op(sbyte[] col1, sbyte[] col2, char[] res, int count)
        {
            if (isAllowNull)
            {
                var check1 = _params[0].AllowNull;
                var check2 = _params[1].AllowNull;

                sbyte null1 = check1 ? _params[0].NullValue.SByteValue : (sbyte)0;
                sbyte null2 = check2 ? _params[1].NullValue.SByteValue : (sbyte)0;
                char nullout = _output.NullValue.CharValue;
                
                for (int i = 0; i < count; i++) 
                {
                    if (isCanceled) 
                    { 
                        break; 
                    }
                    if (check1 && null1 == col1[i] || check2 && null2 == col2[i]) {
                        res[i] = nullout;
                    } else {
                        res[i] = (char)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !isCanceled; i++)
                {
                    res[i] = (char)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Conversion to double is exact for the whole sbyte × sbyte range, so -128 × 127 = -16256
        /// becomes -16256.0.
        /// </summary>
        internal override void Op(sbyte[] col1, sbyte[] col2, double[] res, int count)
        {
            if (isAllowNull)
            {
                var check1 = _params[0].AllowNull;
                var check2 = _params[1].AllowNull;

                sbyte null1 = check1 ? _params[0].NullValue.SByteValue : (sbyte)0;
                sbyte null2 = check2 ? _params[1].NullValue.SByteValue : (sbyte)0;
                double nullout = _output.NullValue.DoubleValue;
                
                for (int i = 0; i < count; i++) 
                {
                    if (isCanceled) 
                    { 
                        break; 
                    }
                    if (check1 && null1 == col1[i] || check2 && null2 == col2[i]) {
                        res[i] = nullout;
                    } else {
                        res[i] = (double)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !isCanceled; i++)
                {
                    res[i] = (double)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Every sbyte × sbyte product lies within ±16384, well below 2^24, so the float result
        /// equals the integer product with no rounding.
        /// </summary>
        internal override void Op(sbyte[] col1, sbyte[] col2, float[] res, int count)
        {
            if (isAllowNull)
            {
                var check1 = _params[0].AllowNull;
                var check2 = _params[1].AllowNull;

                sbyte null1 = check1 ? _params[0].NullValue.SByteValue : (sbyte)0;
                sbyte null2 = check2 ? _params[1].NullValue.SByteValue : (sbyte)0;
                float nullout = _output.NullValue.SingleValue;
                
                for (int i = 0; i < count; i++) 
                {
                    if (isCanceled) 
                    { 
                        break; 
                    }
                    if (check1 && null1 == col1[i] || check2 && null2 == col2[i]) {
                        res[i] = nullout;
                    } else {
                        res[i] = (float)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !isCanceled; i++)
                {
                    res[i] = (float)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Decimal holds the product exactly: -7 × 9 = -63 becomes -63m, and the same holds across
        /// the full range -16256 to 16384.
        /// </summary>
        internal override void Op(sbyte[] col1, sbyte[] col2, decimal[] res, int count)
        {
            if (isAllowNull)
            {
                var check1 = _params[0].AllowNull;
                var check2 = _params[1].AllowNull;

                sbyte null1 = check1 ? _params[0].NullValue.SByteValue : (sbyte)0;
                sbyte null2 = check2 ? _params[1].NullValue.SByteValue : (sbyte)0;
                decimal nullout = _output.NullValue.DecimalValue;
                
                for (int i = 0; i < count; i++) 
                {
                    if (isCanceled) 
                    { 
                        break; 
                    }
                    if (check1 && null1 == col1[i] || check2 && null2 == col2[i]) {
                        res[i] = nullout;
                    } else {
                        res[i] = (decimal)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !isCanceled; i++)
                {
                    res[i] = (decimal)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The right column is unsigned byte, so its sentinel comes from ByteValue and products
        /// span -32640 (-128 × 255) to 32385 (127 × 255), which long stores unchanged.
        /// </summary>
        internal override void Op(sbyte[] col1, byte[] col2, long[] res, int count)
        {
            if (isAllowNull)
            {
                var check1 = _params[0].AllowNull;
                var check2 = _params[1].AllowNull;

                sbyte null1 = check1 ? _params[0].NullValue.SByteValue : (sbyte)0;
                byte null2 = check2 ? _params[1].NullValue.ByteValue : (byte)0;
                long nullout = _output.NullValue.Int64Value;
                
                for (int i = 0; i < count; i++) 
                {
                    if (isCanceled) 
                    { 
                        break; 
                    }
                    // Both comparisons happen after promotion to int, so a left sentinel of -1
                    // matches only -1 in the sbyte column and can never match a byte 255 in the
                    // right column.
                    if (check1 && null1 == col1[i] || check2 && null2 == col2[i]) {
                        res[i] = nullout;
                    } else {
                        res[i] = (long)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !isCanceled; i++)
                {
                    res[i] = (long)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// No narrowing occurs here: any product from -32640 to 32385 is already an int and is
        /// stored as computed.
        /// </summary>
        internal override void Op(sbyte[] col1, byte[] col2, int[] res, int count)
        {
            if (isAllowNull)
            {
                var check1 = _params[0].AllowNull;
                var check2 = _params[1].AllowNull;

                sbyte null1 = check1 ? _params[0].NullValue.SByteValue : (sbyte)0;
                byte null2 = check2 ? _params[1].NullValue.ByteValue : (byte)0;
                int nullout = _output.NullValue.Int32Value;
                
                for (int i = 0; i < count; i++) 
                {
                    if (isCanceled) 
                    { 
                        break; 
                    }
                    if (check1 && null1 == col1[i] || check2 && null2 == col2[i]) {
                        res[i] = nullout;
                    } else {
                        res[i] = (int)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !isCanceled; i++)
                {
                    res[i] = (int)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The sbyte × byte range -32640 to 32385 fits inside short, so the cast to short keeps
        /// every product exactly.
        /// </summary>
        internal override void Op(sbyte[] col1, byte[] col2, short[] res, int count)
        {
            if (isAllowNull)
            {
                var check1 = _params[0].AllowNull;
                var check2 = _params[1].AllowNull;

                sbyte null1 = check1 ? _params[0].NullValue.SByteValue : (sbyte)0;
                byte null2 = check2 ? _params[1].NullValue.ByteValue : (byte)0;
                short nullout = _output.NullValue.Int16Value;
                
                for (int i = 0; i < count; i++) 
                {
                    if (isCanceled) 
                    { 
                        break; 
                    }
                    if (check1 && null1 == col1[i] || check2 && null2 == col2[i]) {
                        res[i] = nullout;
                    } else {
                        res[i] = (short)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !isCanceled; i++)
                {
                    res[i] = (short)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Products beyond the sbyte range wrap: 10 × 20 = 200 becomes -56, and -2 × 100 = -200
        /// becomes 56.
        /// </summary>
        internal override void Op(sbyte[] col1, byte[] col2, sbyte[] res, int count)
        {
            if (isAllowNull)
            {
                var check1 = _params[0].AllowNull;
                var check2 = _params[1].AllowNull;

                sbyte null1 = check1 ? _params[0].NullValue.SByteValue : (sbyte)0;
                byte null2 = check2 ? _params[1].NullValue.ByteValue : (byte)0;
                sbyte nullout = _output.NullValue.SByteValue;
                
                for (int i = 0; i < count; i++) 
                {
                    if (isCanceled) 
                    { 
                        break; 
                    }
                    if (check1 && null1 == col1[i] || check2 && null2 == col2[i]) {
                        res[i] = nullout;
                    } else {
                        res[i] = (sbyte)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !isCanceled; i++)
                {
                    res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Only the low eight bits survive: -1 × 255 = -255 becomes 1, and 2 × 200 = 400 becomes
        /// 144.
        /// </summary>
        internal override void Op(sbyte[] col1, byte[] col2, byte[] res, int count)
        {
            if (isAllowNull)
            {
                var check1 = _params[0].AllowNull;
                var check2 = _params[1].AllowNull;

                sbyte null1 = check1 ? _params[0].NullValue.SByteValue : (sbyte)0;
                byte null2 = check2 ? _params[1].NullValue.ByteValue : (byte)0;
                byte nullout = _output.NullValue.ByteValue;
                
                for (int i = 0; i < count; i++) 
                {
                    if (isCanceled) 
                    { 
                        break; 
                    }
                    if (check1 && null1 == col1[i] || check2 && null2 == col2[i]) {
                        res[i] = nullout;
                    } else {
                        res[i] = (byte)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !isCanceled; i++)
                {
                    res[i] = (byte)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Negative products wrap to high code units, so -1 × 255 = -255 becomes (char)65281, while
        /// non-negative products up to 32385 are stored as their own code units.
        /// </summary>
        internal override void Op(sbyte[] col1, byte[] col2, char[] res, int count)
        {
            if (isAllowNull)
            {
                var check1 = _params[0].AllowNull;
                var check2 = _params[1].AllowNull;

                sbyte null1 = check1 ? _params[0].NullValue.SByteValue : (sbyte)0;
                byte null2 = check2 ? _params[1].NullValue.ByteValue : (byte)0;
                char nullout = _output.NullValue.CharValue;
                
                for (int i = 0; i < count; i++) 
                {
                    if (isCanceled) 
                    { 
                        break; 
                    }
                    if (check1 && null1 == col1[i] || check2 && null2 == col2[i]) {
                        res[i] = nullout;
                    } else {
                        res[i] = (char)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !isCanceled; i++)
                {
                    res[i] = (char)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Conversion to double is exact; 127 × 255 = 32385 becomes 32385.0, and null rows take the
        /// sentinel from DoubleValue.
        /// </summary>
        internal override void Op(sbyte[] col1, byte[] col2, double[] res, int count)
        {
            if (isAllowNull)
            {
                var check1 = _params[0].AllowNull;
                var check2 = _params[1].AllowNull;

                sbyte null1 = check1 ? _params[0].NullValue.SByteValue : (sbyte)0;
                byte null2 = check2 ? _params[1].NullValue.ByteValue : (byte)0;
                double nullout = _output.NullValue.DoubleValue;
                
                for (int i = 0; i < count; i++) 
                {
                    if (isCanceled) 
                    { 
                        break; 
                    }
                    if (check1 && null1 == col1[i] || check2 && null2 == col2[i]) {
                        res[i] = nullout;
                    } else {
                        res[i] = (double)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !isCanceled; i++)
                {
                    res[i] = (double)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// All sbyte × byte products lie within ±32640, far below 2^24, so each is representable as
        /// a float without rounding.
        /// </summary>
        internal override void Op(sbyte[] col1, byte[] col2, float[] res, int count)
        {
            if (isAllowNull)
            {
                var check1 = _params[0].AllowNull;
                var check2 = _params[1].AllowNull;

                sbyte null1 = check1 ? _params[0].NullValue.SByteValue : (sbyte)0;
                byte null2 = check2 ? _params[1].NullValue.ByteValue : (byte)0;
                float nullout = _output.NullValue.SingleValue;
                
                for (int i = 0; i < count; i++) 
                {
                    if (isCanceled) 
                    { 
                        break; 
                    }
                    if (check1 && null1 == col1[i] || check2 && null2 == col2[i]) {
                        res[i] = nullout;
                    } else {
                        res[i] = (float)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !isCanceled; i++)
                {
                    res[i] = (float)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The decimal result equals the integer product, e.g. -128 × 255 = -32640m.
        /// </summary>
        internal override void Op(sbyte[] col1, byte[] col2, decimal[] res, int count)
        {
            if (isAllowNull)
            {
                var check1 = _params[0].AllowNull;
                var check2 = _params[1].AllowNull;

                sbyte null1 = check1 ? _params[0].NullValue.SByteValue : (sbyte)0;
                byte null2 = check2 ? _params[1].NullValue.ByteValue : (byte)0;
                decimal nullout = _output.NullValue.DecimalValue;
                
                for (int i = 0; i < count; i++) 
                {
                    if (isCanceled) 
                    { 
                        break; 
                    }
                    if (check1 && null1 == col1[i] || check2 && null2 == col2[i]) {
                        res[i] = nullout;
                    } else {
                        res[i] = (decimal)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !isCanceled; i++)
                {
                    res[i] = (decimal)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The char operand promotes to int as an unsigned code unit from 0 to 65535, so 'A' counts
        /// as 65. Products therefore span -8388480 (-128 × 65535) to 8322945 (127 × 65535), and
        /// long holds them unchanged.
        /// </summary>
        internal override void Op(sbyte[] col1, char[] col2, long[] res, int count)
        {
            if (isAllowNull)
            {
                var check1 = _params[0].AllowNull;
                var check2 = _params[1].AllowNull;

                sbyte null1 = check1 ? _params[0].NullValue.SByteValue : (sbyte)0;
                // The right sentinel is compared by its code unit; (char)0 is only a filler when
                // the right operand cannot be null and is not compared in that case.
                char null2 = check2 ? _params[1].NullValue.CharValue : (char)0;
                long nullout = _output.NullValue.Int64Value;
                
                for (int i = 0; i < count; i++) 
                {
                    if (isCanceled) 
                    { 
                        break; 
                    }
                    if (check1 && null1 == col1[i] || check2 && null2 == col2[i]) {
                        res[i] = nullout;
                    } else {
                        res[i] = (long)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                // This plain loop also runs when an operand's AllowNull is true but isAllowNull is
                // false, and in that case sentinel values are multiplied like ordinary numbers.
                for (int i = 0; i < count && !isCanceled; i++)
                {
                    res[i] = (long)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The int product is stored as computed: 2 × 'A' = 130 gives 130, and -128 × 65535 =
        /// -8388480 still fits in int.
        /// </summary>
        internal override void Op(sbyte[] col1, char[] col2, int[] res, int count)
        {
            if (isAllowNull)
            {
                var check1 = _params[0].AllowNull;
                var check2 = _params[1].AllowNull;

                sbyte null1 = check1 ? _params[0].NullValue.SByteValue : (sbyte)0;
                char null2 = check2 ? _params[1].NullValue.CharValue : (char)0;
                int nullout = _output.NullValue.Int32Value;
                
                for (int i = 0; i < count; i++) 
                {
                    if (isCanceled) 
                    { 
                        break; 
                    }
                    if (check1 && null1 == col1[i] || check2 && null2 == col2[i]) {
                        res[i] = nullout;
                    } else {
                        res[i] = (int)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !isCanceled; i++)
                {
                    res[i] = (int)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The sbyte × char range exceeds short, so the cast keeps the low 16 bits: 127 × 1000 =
        /// 127000 becomes -4072.
        /// </summary>
        internal override void Op(sbyte[] col1, char[] col2, short[] res, int count)
        {
            if (isAllowNull)
            {
                var check1 = _params[0].AllowNull;
                var check2 = _params[1].AllowNull;

                sbyte null1 = check1 ? _params[0].NullValue.SByteValue : (sbyte)0;
                char null2 = check2 ? _params[1].NullValue.CharValue : (char)0;
                short nullout = _output.NullValue.Int16Value;
                
                for (int i = 0; i < count; i++) 
                {
                    if (isCanceled) 
                    { 
                        break; 
                    }
                    if (check1 && null1 == col1[i] || check2 && null2 == col2[i]) {
                        res[i] = nullout;
                    } else {
                        res[i] = (short)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !isCanceled; i++)
                {
                    res[i] = (short)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// 'A' (65) × 2 = 130 wraps to -126; only products within -128..127 are stored unchanged.
        /// </summary>
        internal override void Op(sbyte[] col1, char[] col2, sbyte[] res, int count)
        {
            if (isAllowNull)
            {
                var check1 = _params[0].AllowNull;
                var check2 = _params[1].AllowNull;

                sbyte null1 = check1 ? _params[0].NullValue.SByteValue : (sbyte)0;
                char null2 = check2 ? _params[1].NullValue.CharValue : (char)0;
                sbyte nullout = _output.NullValue.SByteValue;
                
                for (int i = 0; i < count; i++) 
                {
                    if (isCanceled) 
                    { 
                        break; 
                    }
                    if (check1 && null1 == col1[i] || check2 && null2 == col2[i]) {
                        res[i] = nullout;
                    } else {
                        res[i] = (sbyte)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !isCanceled; i++)
                {
                    res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Wrapping is modulo 256: 3 × 100 = 300 becomes 44, and -1 × 'A' = -65 becomes 191.
        /// </summary>
        internal override void Op(sbyte[] col1, char[] col2, byte[] res, int count)
        {
            if (isAllowNull)
            {
                var check1 = _params[0].AllowNull;
                var check2 = _params[1].AllowNull;

                sbyte null1 = check1 ? _params[0].NullValue.SByteValue : (sbyte)0;
                char null2 = check2 ? _params[1].NullValue.CharValue : (char)0;
                byte nullout = _output.NullValue.ByteValue;
                
                for (int i = 0; i < count; i++) 
                {
                    if (isCanceled) 
                    { 
                        break; 
                    }
                    if (check1 && null1 == col1[i] || check2 && null2 == col2[i]) {
                        res[i] = nullout;
                    } else {
                        res[i] = (byte)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !isCanceled; i++)
                {
                    res[i] = (byte)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The arithmetic is on code units even though both the right column and the result hold
        /// characters: 2 × 'A' = 130 gives (char)130, and -1 × 'A' = -65 wraps to (char)65471.
        /// </summary>
        internal override void Op(sbyte[] col1, char[] col2, char[] res, int count)
        {
            if (isAllowNull)
            {
                var check1 = _params[0].AllowNull;
                var check2 = _params[1].AllowNull;

                sbyte null1 = check1 ? _params[0].NullValue.SByteValue : (sbyte)0;
                char null2 = check2 ? _params[1].NullValue.CharValue : (char)0;
                char nullout = _output.NullValue.CharValue;
                
                for (int i = 0; i < count; i++) 
                {
                    if (isCanceled) 
                    { 
                        break; 
                    }
                    if (check1 && null1 == col1[i] || check2 && null2 == col2[i]) {
                        res[i] = nullout;
                    } else {
                        res[i] = (char)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !isCanceled; i++)
                {
                    res[i] = (char)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The widest magnitude, 8388480, converts to double exactly, so every non-null row holds
        /// the true product.
        /// </summary>
        internal override void Op(sbyte[] col1, char[] col2, double[] res, int count)
        {
            if (isAllowNull)
            {
                var check1 = _params[0].AllowNull;
                var check2 = _params[1].AllowNull;

                sbyte null1 = check1 ? _params[0].NullValue.SByteValue : (sbyte)0;
                char null2 = check2 ? _params[1].NullValue.CharValue : (char)0;
                double nullout = _output.NullValue.DoubleValue;
                
                for (int i = 0; i < count; i++) 
                {
                    if (isCanceled) 
                    { 
                        break; 
                    }
                    if (check1 && null1 == col1[i] || check2 && null2 == col2[i]) {
                        res[i] = nullout;
                    } else {
                        res[i] = (double)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !isCanceled; i++)
                {
                    res[i] = (double)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Even the largest sbyte × char magnitude, 8388480, is below 2^24 = 16777216, so the float
        /// conversion never rounds; null rows take the sentinel from SingleValue.
        /// </summary>
        internal override void Op(sbyte[] col1, char[] col2, float[] res, int count)
        {
            if (isAllowNull)
            {
                var check1 = _params[0].AllowNull;
                var check2 = _params[1].AllowNull;

                sbyte null1 = check1 ? _params[0].NullValue.SByteValue : (sbyte)0;
                char null2 = check2 ? _params[1].NullValue.CharValue : (char)0;
                float nullout = _output.NullValue.SingleValue;
                
                for (int i = 0; i < count; i++) 
                {
                    if (isCanceled) 
                    { 
                        break; 
                    }
                    if (check1 && null1 == col1[i] || check2 && null2 == col2[i]) {
                        res[i] = nullout;
                    } else {
                        res[i] = (float)(col1[i] * col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count && !isCanceled; i++)
                {
                    res[i] = (float)(col1[i] * col2[i]);
                }
            }
        }
    }
}
