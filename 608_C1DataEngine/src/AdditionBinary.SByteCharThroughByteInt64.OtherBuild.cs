/*
 * Adds two columns element by element, writing each sum into a result array whose element type is
 * fixed by the overload. Here the left column is sbyte (paired with char, double, float or
 * decimal) or byte (paired with long), and the result is one of the integral, char, floating or
 * decimal types. Every overload follows the same two-branch shape. When the inherited _acceptNull
 * flag is set, it reads the null sentinels of both inputs (_childs[0], _childs[1]) and of the
 * output (_result) once, then writes the output sentinel for any row where an input holds its
 * sentinel. Otherwise it adds blindly. Both branches poll _isCanceled before each row.
 */
namespace C1.DataEngine
{
    /// <summary>
    /// Overrides BinaryOperation's typed Op hooks with addition. The three array parameter types
    /// select the overload. Each overload reads the first count elements of col1 and col2 and
    /// writes the same positions of res, so all three arrays must have at least count elements or
    /// indexing throws. A zero or negative count writes nothing.
    /// </summary>
    internal class AdditionBinary : BinaryOperation
    {
        // sbyte
        internal override void Op(sbyte[] col1, char[] col2, decimal[] res, int count)
        {
            // _acceptNull chooses between the sentinel-aware loop and the plain loop below. The
            // plain loop treats every stored value, sentinels included, as an ordinary number.
            if (_acceptNull)
            {
                // AllowNull is read separately for each child, so only a side that can hold nulls
                // takes part in the sentinel test. The other side is never compared.
                var hasCol1NullValue = _childs[0].AllowNull;
                var hasCol2NullValue = _childs[1].AllowNull;
                // When a side does not allow nulls, its placeholder of zero is never compared. The
                // && in the row test short-circuits on the false flag, so a genuine zero in that
                // column is still added normally.
                var val1 = hasCol1NullValue ? _childs[0].NullValue.SByteValue : (sbyte)0;
                var val2 = hasCol2NullValue ? _childs[1].NullValue.CharValue : '\0';
                // The output sentinel is read once, before the loop, and written verbatim to every
                // null row. It is not recomputed per row.
                var nullValue = _result.NullValue.DecimalValue;
                for (var i = 0; i < count; i++)
                {
                    // Cancellation is checked before each row, not once per call. An early return
                    // leaves res[i] onward holding whatever they held before the call, so callers
                    // must not read a partly filled result after a cancel.
                    if (_isCanceled)
                        return;
                    // A row becomes null if either operand equals its own column's sentinel
                    // (SQL-style propagation). Equality is exact: a char sentinel must match the
                    // stored code unit, and an sbyte sentinel the stored byte.
                    if ((hasCol1NullValue && val1 == col1[i]) || (hasCol2NullValue && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        // sbyte + char promotes both operands to int before adding, and the int
                        // then converts exactly to decimal. Example: col1 = -5 and col2 = 'A'
                        // (code 65) give 60m.
                        res[i] = (decimal)(col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                // Without null handling, every row in range is summed. This includes rows whose
                // values happen to equal a sentinel.
                for (var i = 0; i < count; i++)
                {
                    if (_isCanceled)
                        return;
                    res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// Adds sbyte to double and stores the sum as a long. The sbyte widens to double, the
        /// addition is done in double, and the cast truncates toward zero.
        /// </summary>
        internal override void Op(sbyte[] col1, double[] col2, long[] res, int count)
        {
            if (_acceptNull)
            {
                var hasCol1NullValue = _childs[0].AllowNull;
                var hasCol2NullValue = _childs[1].AllowNull;
                var val1 = hasCol1NullValue ? _childs[0].NullValue.SByteValue : (sbyte)0;
                // The double sentinel is matched with ==, so only a bit-for-bit equal value (apart
                // from the sign of zero) counts as null. A value that differs only by rounding is
                // added like any other.
                var val2 = hasCol2NullValue ? _childs[1].NullValue.DoubleValue : 0d;
                var nullValue = _result.NullValue.Int64Value;
                for (var i = 0; i < count; i++)
                {
                    if (_isCanceled)
                        return;
                    if ((hasCol1NullValue && val1 == col1[i]) || (hasCol2NullValue && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        unchecked
                        {
                            // The double sum is truncated toward zero: 3 + 2.7 = 5.7 stores 5, and
                            // -3 + -2.7 = -5.7 stores -5. Under unchecked, a NaN or out-of-range
                            // sum yields an unspecified long instead of throwing.
                            res[i] = (long)(col1[i] + col2[i]);
                        }
                    }
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    if (_isCanceled)
                        return;
                    unchecked
                    {
                        res[i] = (long)(col1[i] + col2[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Same double addition as the long overload, narrowed to int. Truncation toward zero
        /// applies before the range limit.
        /// </summary>
        internal override void Op(sbyte[] col1, double[] col2, int[] res, int count)
        {
            if (_acceptNull)
            {
                var hasCol1NullValue = _childs[0].AllowNull;
                var hasCol2NullValue = _childs[1].AllowNull;
                var val1 = hasCol1NullValue ? _childs[0].NullValue.SByteValue : (sbyte)0;
                var val2 = hasCol2NullValue ? _childs[1].NullValue.DoubleValue : 0d;
                var nullValue = _result.NullValue.Int32Value;
                for (var i = 0; i < count; i++)
                {
                    if (_isCanceled)
                        return;
                    if ((hasCol1NullValue && val1 == col1[i]) || (hasCol2NullValue && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        unchecked
                        {
                            // Example: 120 + 0.99 = 120.99 stores 120. A sum beyond int range, or
                            // NaN, gives an unspecified value under unchecked rather than an
                            // OverflowException.
                            res[i] = (int)(col1[i] + col2[i]);
                        }
                    }
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    if (_isCanceled)
                        return;
                    unchecked
                    {
                        res[i] = (int)(col1[i] + col2[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Double addition narrowed to short. Sums from -32768 through 32767 (after truncation) are
        /// stored exactly.
        /// </summary>
        internal override void Op(sbyte[] col1, double[] col2, short[] res, int count)
        {
            if (_acceptNull)
            {
                var hasCol1NullValue = _childs[0].AllowNull;
                var hasCol2NullValue = _childs[1].AllowNull;
                var val1 = hasCol1NullValue ? _childs[0].NullValue.SByteValue : (sbyte)0;
                var val2 = hasCol2NullValue ? _childs[1].NullValue.DoubleValue : 0d;
                var nullValue = _result.NullValue.Int16Value;
                for (var i = 0; i < count; i++)
                {
                    if (_isCanceled)
                        return;
                    if ((hasCol1NullValue && val1 == col1[i]) || (hasCol2NullValue && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        unchecked
                        {
                            // Example: -128 + -0.5 = -128.5 truncates to -128, which fits. A
                            // double col2 value such as 40000 makes the sum exceed short range,
                            // and the stored value is then unspecified.
                            res[i] = (short)(col1[i] + col2[i]);
                        }
                    }
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    if (_isCanceled)
                        return;
                    unchecked
                    {
                        res[i] = (short)(col1[i] + col2[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Double addition narrowed to sbyte, so only sums that truncate into -128..127 are stored
        /// reliably.
        /// </summary>
        internal override void Op(sbyte[] col1, double[] col2, sbyte[] res, int count)
        {
            if (_acceptNull)
            {
                var hasCol1NullValue = _childs[0].AllowNull;
                var hasCol2NullValue = _childs[1].AllowNull;
                var val1 = hasCol1NullValue ? _childs[0].NullValue.SByteValue : (sbyte)0;
                var val2 = hasCol2NullValue ? _childs[1].NullValue.DoubleValue : 0d;
                var nullValue = _result.NullValue.SByteValue;
                for (var i = 0; i < count; i++)
                {
                    if (_isCanceled)
                        return;
                    if ((hasCol1NullValue && val1 == col1[i]) || (hasCol2NullValue && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        unchecked
                        {
                            // Example: 100 + 20.5 = 120.5 stores 120. 100 + 50 = 150 is out of
                            // sbyte range; under unchecked a double-to-sbyte conversion out of
                            // range gives an unspecified value, not a wrap-around.
                            res[i] = (sbyte)(col1[i] + col2[i]);
                        }
                    }
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    if (_isCanceled)
                        return;
                    unchecked
                    {
                        res[i] = (sbyte)(col1[i] + col2[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Double addition narrowed to byte. A negative sbyte plus a small double can produce a
        /// negative sum, which lies outside byte range.
        /// </summary>
        internal override void Op(sbyte[] col1, double[] col2, byte[] res, int count)
        {
            if (_acceptNull)
            {
                var hasCol1NullValue = _childs[0].AllowNull;
                var hasCol2NullValue = _childs[1].AllowNull;
                var val1 = hasCol1NullValue ? _childs[0].NullValue.SByteValue : (sbyte)0;
                var val2 = hasCol2NullValue ? _childs[1].NullValue.DoubleValue : 0d;
                var nullValue = _result.NullValue.ByteValue;
                for (var i = 0; i < count; i++)
                {
                    if (_isCanceled)
                        return;
                    if ((hasCol1NullValue && val1 == col1[i]) || (hasCol2NullValue && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        unchecked
                        {
                            // Example: 5 + 1.8 = 6.8 stores 6. -5 + 1.0 = -4 cannot be a byte, and
                            // unchecked makes the result unspecified rather than throwing.
                            res[i] = (byte)(col1[i] + col2[i]);
                        }
                    }
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    if (_isCanceled)
                        return;
                    unchecked
                    {
                        res[i] = (byte)(col1[i] + col2[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Double addition converted to a UTF-16 code unit. The truncated sum is the char code.
        /// </summary>
        internal override void Op(sbyte[] col1, double[] col2, char[] res, int count)
        {
            if (_acceptNull)
            {
                var hasCol1NullValue = _childs[0].AllowNull;
                var hasCol2NullValue = _childs[1].AllowNull;
                var val1 = hasCol1NullValue ? _childs[0].NullValue.SByteValue : (sbyte)0;
                var val2 = hasCol2NullValue ? _childs[1].NullValue.DoubleValue : 0d;
                var nullValue = _result.NullValue.CharValue;
                for (var i = 0; i < count; i++)
                {
                    if (_isCanceled)
                        return;
                    if ((hasCol1NullValue && val1 == col1[i]) || (hasCol2NullValue && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        unchecked
                        {
                            // Example: 60 + 5.9 = 65.9 truncates to 65, stored as 'A'. Sums below
                            // 0 or above 65535 give an unspecified char under unchecked.
                            res[i] = (char)(col1[i] + col2[i]);
                        }
                    }
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    if (_isCanceled)
                        return;
                    unchecked
                    {
                        res[i] = (char)(col1[i] + col2[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Adds sbyte to double with a double result. No narrowing happens, so precision is that of
        /// double addition.
        /// </summary>
        internal override void Op(sbyte[] col1, double[] col2, double[] res, int count)
        {
            if (_acceptNull)
            {
                var hasCol1NullValue = _childs[0].AllowNull;
                var hasCol2NullValue = _childs[1].AllowNull;
                var val1 = hasCol1NullValue ? _childs[0].NullValue.SByteValue : (sbyte)0;
                var val2 = hasCol2NullValue ? _childs[1].NullValue.DoubleValue : 0d;
                var nullValue = _result.NullValue.DoubleValue;
                for (var i = 0; i < count; i++)
                {
                    if (_isCanceled)
                        return;
                    if ((hasCol1NullValue && val1 == col1[i]) || (hasCol2NullValue && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        unchecked
                        {
                            // The sum is already a double, so the cast changes nothing. unchecked
                            // has no effect on floating-point addition, which yields infinity on
                            // overflow instead of throwing.
                            res[i] = (double)(col1[i] + col2[i]);
                        }
                    }
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    if (_isCanceled)
                        return;
                    unchecked
                    {
                        res[i] = (double)(col1[i] + col2[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Double addition rounded to float. This is the only double-input overload here whose
        /// result stays floating but loses precision.
        /// </summary>
        internal override void Op(sbyte[] col1, double[] col2, float[] res, int count)
        {
            if (_acceptNull)
            {
                var hasCol1NullValue = _childs[0].AllowNull;
                var hasCol2NullValue = _childs[1].AllowNull;
                var val1 = hasCol1NullValue ? _childs[0].NullValue.SByteValue : (sbyte)0;
                var val2 = hasCol2NullValue ? _childs[1].NullValue.DoubleValue : 0d;
                var nullValue = _result.NullValue.SingleValue;
                for (var i = 0; i < count; i++)
                {
                    if (_isCanceled)
                        return;
                    if ((hasCol1NullValue && val1 == col1[i]) || (hasCol2NullValue && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        unchecked
                        {
                            // The double sum is rounded to the nearest float: 1 + 0.1 gives 1.1 as
                            // a float, slightly off from the double value. A sum beyond float
                            // range becomes infinity.
                            res[i] = (float)(col1[i] + col2[i]);
                        }
                    }
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    if (_isCanceled)
                        return;
                    unchecked
                    {
                        res[i] = (float)(col1[i] + col2[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Double addition converted to decimal. The conversion is not governed by unchecked.
        /// </summary>
        internal override void Op(sbyte[] col1, double[] col2, decimal[] res, int count)
        {
            if (_acceptNull)
            {
                var hasCol1NullValue = _childs[0].AllowNull;
                var hasCol2NullValue = _childs[1].AllowNull;
                var val1 = hasCol1NullValue ? _childs[0].NullValue.SByteValue : (sbyte)0;
                var val2 = hasCol2NullValue ? _childs[1].NullValue.DoubleValue : 0d;
                var nullValue = _result.NullValue.DecimalValue;
                for (var i = 0; i < count; i++)
                {
                    if (_isCanceled)
                        return;
                    if ((hasCol1NullValue && val1 == col1[i]) || (hasCol2NullValue && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        unchecked
                        {
                            // Converting a double to decimal throws OverflowException for NaN,
                            // infinity, or a magnitude beyond decimal range, even inside
                            // unchecked. Such a row aborts the loop, leaving the later rows
                            // unwritten.
                            res[i] = (decimal)(col1[i] + col2[i]);
                        }
                    }
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    if (_isCanceled)
                        return;
                    unchecked
                    {
                        res[i] = (decimal)(col1[i] + col2[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Adds sbyte to float, stores a long. The sbyte widens to float, the addition is done in
        /// float, and the cast truncates toward zero.
        /// </summary>
        internal override void Op(sbyte[] col1, float[] col2, long[] res, int count)
        {
            if (_acceptNull)
            {
                var hasCol1NullValue = _childs[0].AllowNull;
                var hasCol2NullValue = _childs[1].AllowNull;
                var val1 = hasCol1NullValue ? _childs[0].NullValue.SByteValue : (sbyte)0;
                // The float sentinel is compared against each float element with ==. The match is
                // exact, as with the double overloads.
                var val2 = hasCol2NullValue ? _childs[1].NullValue.SingleValue : 0f;
                var nullValue = _result.NullValue.Int64Value;
                for (var i = 0; i < count; i++)
                {
                    if (_isCanceled)
                        return;
                    if ((hasCol1NullValue && val1 == col1[i]) || (hasCol2NullValue && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        unchecked
                        {
                            // The sum is a float, so precision is about 7 significant digits.
                            // Example: 3 + 2.5f = 5.5f stores 5. A NaN or out-of-range sum yields
                            // an unspecified long under unchecked.
                            res[i] = (long)(col1[i] + col2[i]);
                        }
                    }
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    if (_isCanceled)
                        return;
                    unchecked
                    {
                        res[i] = (long)(col1[i] + col2[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Float addition narrowed to int by truncation toward zero.
        /// </summary>
        internal override void Op(sbyte[] col1, float[] col2, int[] res, int count)
        {
            if (_acceptNull)
            {
                var hasCol1NullValue = _childs[0].AllowNull;
                var hasCol2NullValue = _childs[1].AllowNull;
                var val1 = hasCol1NullValue ? _childs[0].NullValue.SByteValue : (sbyte)0;
                var val2 = hasCol2NullValue ? _childs[1].NullValue.SingleValue : 0f;
                var nullValue = _result.NullValue.Int32Value;
                for (var i = 0; i < count; i++)
                {
                    if (_isCanceled)
                        return;
                    if ((hasCol1NullValue && val1 == col1[i]) || (hasCol2NullValue && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        unchecked
                        {
                            // Example: -10 + 0.75f = -9.25f stores -9, since truncation moves
                            // toward zero, not down. Sums outside int range give an unspecified
                            // value.
                            res[i] = (int)(col1[i] + col2[i]);
                        }
                    }
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    if (_isCanceled)
                        return;
                    unchecked
                    {
                        res[i] = (int)(col1[i] + col2[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Float addition narrowed to short.
        /// </summary>
        internal override void Op(sbyte[] col1, float[] col2, short[] res, int count)
        {
            if (_acceptNull)
            {
                var hasCol1NullValue = _childs[0].AllowNull;
                var hasCol2NullValue = _childs[1].AllowNull;
                var val1 = hasCol1NullValue ? _childs[0].NullValue.SByteValue : (sbyte)0;
                var val2 = hasCol2NullValue ? _childs[1].NullValue.SingleValue : 0f;
                var nullValue = _result.NullValue.Int16Value;
                for (var i = 0; i < count; i++)
                {
                    if (_isCanceled)
                        return;
                    if ((hasCol1NullValue && val1 == col1[i]) || (hasCol2NullValue && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        unchecked
                        {
                            // Example: 7 + 1000.6f stores 1007. A sum outside -32768..32767 after
                            // truncation gives an unspecified short under unchecked.
                            res[i] = (short)(col1[i] + col2[i]);
                        }
                    }
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    if (_isCanceled)
                        return;
                    unchecked
                    {
                        res[i] = (short)(col1[i] + col2[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Float addition narrowed to sbyte.
        /// </summary>
        internal override void Op(sbyte[] col1, float[] col2, sbyte[] res, int count)
        {
            if (_acceptNull)
            {
                var hasCol1NullValue = _childs[0].AllowNull;
                var hasCol2NullValue = _childs[1].AllowNull;
                var val1 = hasCol1NullValue ? _childs[0].NullValue.SByteValue : (sbyte)0;
                var val2 = hasCol2NullValue ? _childs[1].NullValue.SingleValue : 0f;
                var nullValue = _result.NullValue.SByteValue;
                for (var i = 0; i < count; i++)
                {
                    if (_isCanceled)
                        return;
                    if ((hasCol1NullValue && val1 == col1[i]) || (hasCol2NullValue && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        unchecked
                        {
                            // Example: -100 + -27.9f = -127.9f stores -127. -100 + -30f = -130 is
                            // outside sbyte range, so the stored value is unspecified.
                            res[i] = (sbyte)(col1[i] + col2[i]);
                        }
                    }
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    if (_isCanceled)
                        return;
                    unchecked
                    {
                        res[i] = (sbyte)(col1[i] + col2[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Float addition narrowed to byte. Negative sums are outside byte range.
        /// </summary>
        internal override void Op(sbyte[] col1, float[] col2, byte[] res, int count)
        {
            if (_acceptNull)
            {
                var hasCol1NullValue = _childs[0].AllowNull;
                var hasCol2NullValue = _childs[1].AllowNull;
                var val1 = hasCol1NullValue ? _childs[0].NullValue.SByteValue : (sbyte)0;
                var val2 = hasCol2NullValue ? _childs[1].NullValue.SingleValue : 0f;
                var nullValue = _result.NullValue.ByteValue;
                for (var i = 0; i < count; i++)
                {
                    if (_isCanceled)
                        return;
                    if ((hasCol1NullValue && val1 == col1[i]) || (hasCol2NullValue && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        unchecked
                        {
                            // Example: 10 + 245.5f = 255.5f stores 255. 10 + 246f = 256 is outside
                            // byte range, and the stored value is then unspecified.
                            res[i] = (byte)(col1[i] + col2[i]);
                        }
                    }
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    if (_isCanceled)
                        return;
                    unchecked
                    {
                        res[i] = (byte)(col1[i] + col2[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Float addition converted to a char code unit by truncation.
        /// </summary>
        internal override void Op(sbyte[] col1, float[] col2, char[] res, int count)
        {
            if (_acceptNull)
            {
                var hasCol1NullValue = _childs[0].AllowNull;
                var hasCol2NullValue = _childs[1].AllowNull;
                var val1 = hasCol1NullValue ? _childs[0].NullValue.SByteValue : (sbyte)0;
                var val2 = hasCol2NullValue ? _childs[1].NullValue.SingleValue : 0f;
                var nullValue = _result.NullValue.CharValue;
                for (var i = 0; i < count; i++)
                {
                    if (_isCanceled)
                        return;
                    if ((hasCol1NullValue && val1 == col1[i]) || (hasCol2NullValue && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        unchecked
                        {
                            // Example: 32 + 1.2f = 33.2f stores code 33, '!'. A negative sum or a
                            // sum above 65535 gives an unspecified char under unchecked.
                            res[i] = (char)(col1[i] + col2[i]);
                        }
                    }
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    if (_isCanceled)
                        return;
                    unchecked
                    {
                        res[i] = (char)(col1[i] + col2[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Adds sbyte to float and stores the result in a double column.
        /// </summary>
        internal override void Op(sbyte[] col1, float[] col2, double[] res, int count)
        {
            if (_acceptNull)
            {
                var hasCol1NullValue = _childs[0].AllowNull;
                var hasCol2NullValue = _childs[1].AllowNull;
                var val1 = hasCol1NullValue ? _childs[0].NullValue.SByteValue : (sbyte)0;
                var val2 = hasCol2NullValue ? _childs[1].NullValue.SingleValue : 0f;
                var nullValue = _result.NullValue.DoubleValue;
                for (var i = 0; i < count; i++)
                {
                    if (_isCanceled)
                        return;
                    if ((hasCol1NullValue && val1 == col1[i]) || (hasCol2NullValue && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        // The addition is done in float and only then widened to double, so the
                        // double carries float rounding. 1 + 0.1f stores about 1.100000024, not
                        // 1.1.
                        res[i] = (col1[i] + col2[i]);
                    }
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    if (_isCanceled)
                        return;
                    res[i] = (col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// Float addition with a float result, so no narrowing.
        /// </summary>
        internal override void Op(sbyte[] col1, float[] col2, float[] res, int count)
        {
            if (_acceptNull)
            {
                var hasCol1NullValue = _childs[0].AllowNull;
                var hasCol2NullValue = _childs[1].AllowNull;
                var val1 = hasCol1NullValue ? _childs[0].NullValue.SByteValue : (sbyte)0;
                var val2 = hasCol2NullValue ? _childs[1].NullValue.SingleValue : 0f;
                var nullValue = _result.NullValue.SingleValue;
                for (var i = 0; i < count; i++)
                {
                    if (_isCanceled)
                        return;
                    if ((hasCol1NullValue && val1 == col1[i]) || (hasCol2NullValue && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        unchecked
                        {
                            // The sum is already a float, so the cast is an identity. Overflow
                            // gives infinity rather than an exception.
                            res[i] = (float)(col1[i] + col2[i]);
                        }
                    }
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    if (_isCanceled)
                        return;
                    unchecked
                    {
                        res[i] = (float)(col1[i] + col2[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Float addition converted to decimal.
        /// </summary>
        internal override void Op(sbyte[] col1, float[] col2, decimal[] res, int count)
        {
            if (_acceptNull)
            {
                var hasCol1NullValue = _childs[0].AllowNull;
                var hasCol2NullValue = _childs[1].AllowNull;
                var val1 = hasCol1NullValue ? _childs[0].NullValue.SByteValue : (sbyte)0;
                var val2 = hasCol2NullValue ? _childs[1].NullValue.SingleValue : 0f;
                var nullValue = _result.NullValue.DecimalValue;
                for (var i = 0; i < count; i++)
                {
                    if (_isCanceled)
                        return;
                    if ((hasCol1NullValue && val1 == col1[i]) || (hasCol2NullValue && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        unchecked
                        {
                            // Converting a float to decimal throws OverflowException for NaN,
                            // infinity, or an out-of-range magnitude, even inside unchecked. The
                            // loop then stops with later rows unwritten.
                            res[i] = (decimal)(col1[i] + col2[i]);
                        }
                    }
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    if (_isCanceled)
                        return;
                    unchecked
                    {
                        res[i] = (decimal)(col1[i] + col2[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Adds sbyte to decimal but narrows the decimal operand to sbyte first, so the arithmetic
        /// is integer arithmetic, not decimal.
        /// </summary>
        internal override void Op(sbyte[] col1, decimal[] col2, long[] res, int count)
        {
            if (_acceptNull)
            {
                var hasCol1NullValue = _childs[0].AllowNull;
                var hasCol2NullValue = _childs[1].AllowNull;
                var val1 = hasCol1NullValue ? _childs[0].NullValue.SByteValue : (sbyte)0;
                // Decimal equality compares values, not scale, so a stored 2.50m matches a
                // sentinel of 2.5m.
                var val2 = hasCol2NullValue ? _childs[1].NullValue.DecimalValue : 0m;
                var nullValue = _result.NullValue.Int64Value;
                for (var i = 0; i < count; i++)
                {
                    if (_isCanceled)
                        return;
                    if ((hasCol1NullValue && val1 == col1[i]) || (hasCol2NullValue && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        // (sbyte)col2[i] truncates toward zero: 2.9m becomes 2, -2.9m becomes -2.
                        // A decimal outside -128..127 throws OverflowException whatever the
                        // checked context. The two sbytes add as int (range -256..254), which then
                        // widens to long exactly.
                        res[i] = col1[i] + (sbyte)col2[i];
                    }
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    if (_isCanceled)
                        return;
                    res[i] = col1[i] + (sbyte)col2[i];
                }
            }
        }

        /// <summary>
        /// Decimal operand truncated to sbyte, then integer addition stored as int.
        /// </summary>
        internal override void Op(sbyte[] col1, decimal[] col2, int[] res, int count)
        {
            if (_acceptNull)
            {
                var hasCol1NullValue = _childs[0].AllowNull;
                var hasCol2NullValue = _childs[1].AllowNull;
                var val1 = hasCol1NullValue ? _childs[0].NullValue.SByteValue : (sbyte)0;
                var val2 = hasCol2NullValue ? _childs[1].NullValue.DecimalValue : 0m;
                var nullValue = _result.NullValue.Int32Value;
                for (var i = 0; i < count; i++)
                {
                    if (_isCanceled)
                        return;
                    if ((hasCol1NullValue && val1 == col1[i]) || (hasCol2NullValue && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        unchecked
                        {
                            // The int sum of two sbytes lies in -256..254, so assigning it to int
                            // never overflows. Example: 5 + 3.7m gives 5 + 3 = 8.
                            res[i] = col1[i] + (sbyte)col2[i];
                        }
                    }
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    if (_isCanceled)
                        return;
                    unchecked
                    {
                        res[i] = col1[i] + (sbyte)col2[i];
                    }
                }
            }
        }

        /// <summary>
        /// Decimal operand truncated to sbyte, with the int sum narrowed to short.
        /// </summary>
        internal override void Op(sbyte[] col1, decimal[] col2, short[] res, int count)
        {
            if (_acceptNull)
            {
                var hasCol1NullValue = _childs[0].AllowNull;
                var hasCol2NullValue = _childs[1].AllowNull;
                var val1 = hasCol1NullValue ? _childs[0].NullValue.SByteValue : (sbyte)0;
                var val2 = hasCol2NullValue ? _childs[1].NullValue.DecimalValue : 0m;
                var nullValue = _result.NullValue.Int16Value;
                for (var i = 0; i < count; i++)
                {
                    if (_isCanceled)
                        return;
                    if ((hasCol1NullValue && val1 == col1[i]) || (hasCol2NullValue && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        unchecked
                        {
                            // Casting col1[i] to sbyte changes nothing, since it already is one.
                            // The sum, at most -256..254, always fits in short. Example: -100 +
                            // -0.5m gives -100 + 0 = -100.
                            res[i] = (short)((sbyte)col1[i] + (sbyte)col2[i]);
                        }
                    }
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    if (_isCanceled)
                        return;
                    unchecked
                    {
                        res[i] = (short)(col1[i] + (sbyte)col2[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Decimal operand truncated to sbyte. The int sum is narrowed back to sbyte, so it can
        /// wrap.
        /// </summary>
        internal override void Op(sbyte[] col1, decimal[] col2, sbyte[] res, int count)
        {
            if (_acceptNull)
            {
                var hasCol1NullValue = _childs[0].AllowNull;
                var hasCol2NullValue = _childs[1].AllowNull;
                var val1 = hasCol1NullValue ? _childs[0].NullValue.SByteValue : (sbyte)0;
                var val2 = hasCol2NullValue ? _childs[1].NullValue.DecimalValue : 0m;
                var nullValue = _result.NullValue.SByteValue;
                for (var i = 0; i < count; i++)
                {
                    if (_isCanceled)
                        return;
                    if ((hasCol1NullValue && val1 == col1[i]) || (hasCol2NullValue && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        unchecked
                        {
                            // unchecked makes the int-to-sbyte narrowing keep the low 8 bits.
                            // Example: 100 + 50.7m gives 100 + 50 = 150, which is stored as -106.
                            // The decimal-to-sbyte step still throws for out-of-range decimals.
                            res[i] = (sbyte)(col1[i] + (sbyte)col2[i]);
                        }
                    }
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    if (_isCanceled)
                        return;
                    unchecked
                    {
                        res[i] = (sbyte)(col1[i] + (sbyte)col2[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Decimal operand truncated to sbyte; the int sum is narrowed to byte.
        /// </summary>
        internal override void Op(sbyte[] col1, decimal[] col2, byte[] res, int count)
        {
            if (_acceptNull)
            {
                var hasCol1NullValue = _childs[0].AllowNull;
                var hasCol2NullValue = _childs[1].AllowNull;
                var val1 = hasCol1NullValue ? _childs[0].NullValue.SByteValue : (sbyte)0;
                var val2 = hasCol2NullValue ? _childs[1].NullValue.DecimalValue : 0m;
                var nullValue = _result.NullValue.ByteValue;
                for (var i = 0; i < count; i++)
                {
                    if (_isCanceled)
                        return;
                    if ((hasCol1NullValue && val1 == col1[i]) || (hasCol2NullValue && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        unchecked
                        {
                            // Narrowing keeps the low 8 bits, so negative sums wrap. Example: -1 +
                            // 0.4m gives -1 + 0 = -1, stored as 255. Likewise -128 + -128 = -256
                            // stores 0.
                            res[i] = (byte)(col1[i] + (sbyte)col2[i]);
                        }
                    }
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    if (_isCanceled)
                        return;
                    unchecked
                    {
                        res[i] = (byte)(col1[i] + (sbyte)col2[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Decimal operand truncated to sbyte; the int sum is narrowed to a char code unit.
        /// </summary>
        internal override void Op(sbyte[] col1, decimal[] col2, char[] res, int count)
        {
            if (_acceptNull)
            {
                var hasCol1NullValue = _childs[0].AllowNull;
                var hasCol2NullValue = _childs[1].AllowNull;
                var val1 = hasCol1NullValue ? _childs[0].NullValue.SByteValue : (sbyte)0;
                var val2 = hasCol2NullValue ? _childs[1].NullValue.DecimalValue : 0m;
                var nullValue = _result.NullValue.CharValue;
                for (var i = 0; i < count; i++)
                {
                    if (_isCanceled)
                        return;
                    if ((hasCol1NullValue && val1 == col1[i]) || (hasCol2NullValue && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        unchecked
                        {
                            res[i] = (char)(col1[i] + (sbyte)col2[i]);
                        }
                    }
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    if (_isCanceled)
                        return;
                    unchecked
                    {
                        res[i] = (char)(col1[i] + (sbyte)col2[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Decimal operand truncated to sbyte before adding, then the int sum converts exactly to
        /// double.
        /// </summary>
        internal override void Op(sbyte[] col1, decimal[] col2, double[] res, int count)
        {
            if (_acceptNull)
            {
                var hasCol1NullValue = _childs[0].AllowNull;
                var hasCol2NullValue = _childs[1].AllowNull;
                var val1 = hasCol1NullValue ? _childs[0].NullValue.SByteValue : (sbyte)0;
                var val2 = hasCol2NullValue ? _childs[1].NullValue.DecimalValue : 0m;
                var nullValue = _result.NullValue.DoubleValue;
                for (var i = 0; i < count; i++)
                {
                    if (_isCanceled)
                        return;
                    if ((hasCol1NullValue && val1 == col1[i]) || (hasCol2NullValue && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        // The fraction is dropped before the addition, so 1 + 2.9m stores 3.0, not
                        // 3.9. This holds even though the result column is double.
                        res[i] = col1[i] + (sbyte)col2[i];
                    }
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    if (_isCanceled)
                        return;
                    res[i] = col1[i] + (sbyte)col2[i];
                }
            }
        }

        /// <summary>
        /// Decimal operand truncated to sbyte, with the int sum converted to float.
        /// </summary>
        internal override void Op(sbyte[] col1, decimal[] col2, float[] res, int count)
        {
            if (_acceptNull)
            {
                var hasCol1NullValue = _childs[0].AllowNull;
                var hasCol2NullValue = _childs[1].AllowNull;
                var val1 = hasCol1NullValue ? _childs[0].NullValue.SByteValue : (sbyte)0;
                var val2 = hasCol2NullValue ? _childs[1].NullValue.DecimalValue : 0m;
                var nullValue = _result.NullValue.SingleValue;
                for (var i = 0; i < count; i++)
                {
                    if (_isCanceled)
                        return;
                    if ((hasCol1NullValue && val1 == col1[i]) || (hasCol2NullValue && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        unchecked
                        {
                            // The int sum (-256..254) converts to float exactly. Truncation of the
                            // decimal fraction still applies, so -4 + -0.9m stores -4f.
                            res[i] = col1[i] + (sbyte)col2[i];
                        }
                    }
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    if (_isCanceled)
                        return;
                    unchecked
                    {
                        res[i] = col1[i] + (sbyte)col2[i];
                    }
                }
            }
        }

        /// <summary>
        /// Unlike its decimal-input siblings, this overload does not narrow col2: the sbyte
        /// converts to decimal and the addition is done in decimal. That addition throws
        /// OverflowException only at the extremes of the decimal range, and unchecked does not
        /// prevent it.
        /// </summary>
        internal override void Op(sbyte[] col1, decimal[] col2, decimal[] res, int count)
        {
            if (_acceptNull)
            {
                var hasCol1NullValue = _childs[0].AllowNull;
                var hasCol2NullValue = _childs[1].AllowNull;
                var val1 = hasCol1NullValue ? _childs[0].NullValue.SByteValue : (sbyte)0;
                var val2 = hasCol2NullValue ? _childs[1].NullValue.DecimalValue : 0m;
                var nullValue = _result.NullValue.DecimalValue;
                for (var i = 0; i < count; i++)
                {
                    if (_isCanceled)
                        return;
                    if ((hasCol1NullValue && val1 == col1[i]) || (hasCol2NullValue && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        unchecked
                        {
                            // The sum is computed in decimal, so fractions are kept.
                            res[i] = col1[i] + col2[i];
                        }
                    }
                }
            }
            else
            {
                // The plain path uses the same decimal addition as the null-aware path, and can
                // throw the same way.
                for (var i = 0; i < count; i++)
                {
                    if (_isCanceled)
                        return;
                    unchecked
                    {
                        res[i] = col1[i] + col2[i];
                    }
                }
            }
        }

        // byte
        internal override void Op(byte[] col1, long[] col2, long[] res, int count)
        {
            // byte plus long into a long column. The byte widens to long and the addition is
            // 64-bit.
            if (_acceptNull)
            {
                var hasCol1NullValue = _childs[0].AllowNull;
                var hasCol2NullValue = _childs[1].AllowNull;
                // The byte sentinel is compared with each byte element. As elsewhere, the test
                // only runs when the child allows nulls.
                var val1 = hasCol1NullValue ? _childs[0].NullValue.ByteValue : (byte)0;
                var val2 = hasCol2NullValue ? _childs[1].NullValue.Int64Value : 0L;
                var nullValue = _result.NullValue.Int64Value;
                for (var i = 0; i < count; i++)
                {
                    if (_isCanceled)
                        return;
                    if ((hasCol1NullValue && val1 == col1[i]) || (hasCol2NullValue && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        unchecked
                        {
                            // unchecked lets 64-bit overflow wrap instead of throwing. Example:
                            // 255 + long.MaxValue stores long.MinValue + 254.
                            res[i] = col1[i] + col2[i];
                        }
                    }
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    if (_isCanceled)
                        return;
                    unchecked
                    {
                        res[i] = col1[i] + col2[i];
                    }
                }
            }
        }

        /// <summary>
        /// byte plus long, added in 64 bits, then narrowed to int.
        /// </summary>
        internal override void Op(byte[] col1, long[] col2, int[] res, int count)
        {
            if (_acceptNull)
            {
                var hasCol1NullValue = _childs[0].AllowNull;
                var hasCol2NullValue = _childs[1].AllowNull;
                var val1 = hasCol1NullValue ? _childs[0].NullValue.ByteValue : (byte)0;
                var val2 = hasCol2NullValue ? _childs[1].NullValue.Int64Value : 0L;
                var nullValue = _result.NullValue.Int32Value;
                for (var i = 0; i < count; i++)
                {
                    if (_isCanceled)
                        return;
                    if ((hasCol1NullValue && val1 == col1[i]) || (hasCol2NullValue && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        unchecked
                        {
                            // The 64-bit sum keeps its low 32 bits. Example: 1 + 4294967296L =
                            // 4294967297 stores 1. Overflow of the 64-bit addition also wraps
                            // before the narrowing.
                            res[i] = (int)(col1[i] + col2[i]);
                        }
                    }
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    if (_isCanceled)
                        return;
                    unchecked
                    {
                        res[i] = (int)(col1[i] + col2[i]);
                    }
                }
            }
        }

        /// <summary>
        /// byte plus long, narrowed to short.
        /// </summary>
        internal override void Op(byte[] col1, long[] col2, short[] res, int count)
        {
            if (_acceptNull)
            {
                var hasCol1NullValue = _childs[0].AllowNull;
                var hasCol2NullValue = _childs[1].AllowNull;
                var val1 = hasCol1NullValue ? _childs[0].NullValue.ByteValue : (byte)0;
                var val2 = hasCol2NullValue ? _childs[1].NullValue.Int64Value : 0L;
                var nullValue = _result.NullValue.Int16Value;
                for (var i = 0; i < count; i++)
                {
                    if (_isCanceled)
                        return;
                    if ((hasCol1NullValue && val1 == col1[i]) || (hasCol2NullValue && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        unchecked
                        {
                            // Only the low 16 bits survive. Example: 200 + 65436L = 65636 stores
                            // 100, and 0 + 32768L stores -32768.
                            res[i] = (short)(col1[i] + col2[i]);
                        }
                    }
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    if (_isCanceled)
                        return;
                    unchecked
                    {
                        res[i] = (short)(col1[i] + col2[i]);
                    }
                }
            }
        }

        /// <summary>
        /// byte plus long, narrowed to sbyte.
        /// </summary>
        internal override void Op(byte[] col1, long[] col2, sbyte[] res, int count)
        {
            if (_acceptNull)
            {
                var hasCol1NullValue = _childs[0].AllowNull;
                var hasCol2NullValue = _childs[1].AllowNull;
                var val1 = hasCol1NullValue ? _childs[0].NullValue.ByteValue : (byte)0;
                var val2 = hasCol2NullValue ? _childs[1].NullValue.Int64Value : 0L;
                var nullValue = _result.NullValue.SByteValue;
                for (var i = 0; i < count; i++)
                {
                    if (_isCanceled)
                        return;
                    if ((hasCol1NullValue && val1 == col1[i]) || (hasCol2NullValue && val2 == col2[i]))
                        res[i] = nullValue;
                    else
                    {
                        unchecked
                        {
                            // Only the low 8 bits survive, read as signed. Example: 200 + 0L = 200
                            // stores -56, and 100 + 28L = 128 stores -128.
                            res[i] = (sbyte)(col1[i] + col2[i]);
                        }
                    }
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    if (_isCanceled)
                        return;
                    unchecked
                    {
                        res[i] = (sbyte)(col1[i] + col2[i]);
                    }
                }
            }
        }

    }
}
