/*
 * Computes element-wise remainders for the ModBinary operation over column arrays whose left
 * operand is char. The overloads differ only in the right operand's element type (short, sbyte,
 * byte or char) and the result array's element type. Every overload follows the same path. When
 * the _hasNull flag is set, it reads each operand's AllowNull flag and NullValue sentinel from
 * Item[0] and Item[1], and the result sentinel from Result, then writes that result sentinel for
 * any row where either input equals its own sentinel; otherwise it computes every row directly.
 * Each loop polls the shared _cancel flag before every row and stops early when it is set. C#
 * promotes both operands to int, so the remainder is computed in int arithmetic and only then
 * narrowed or widened to the result type.
 */
namespace C1.DataEngine
{
    /// <summary>
    /// Function that returns the value of one expression modulo another expression.
    /// </summary>
    partial class ModBinary : BinaryOperation
    {
        /// <summary>
        /// Fills res[0..count) with col1 % col2 as sbyte. A char dividend is never negative, so for
        /// a short divisor the int remainder lies in 0..32767 and can exceed the sbyte range. The
        /// cast then wraps when unchecked (the C# default): 300 % 1000 = 300 becomes 44. A zero
        /// divisor throws DivideByZeroException unless the null test catches that row first.
        /// </summary>
        internal override void Modulo(char[] col1, System.Int16[] col2, System.SByte[] res, System.Int32 count)
        {
            // _hasNull chooses between the sentinel-aware loop and a loop with no per-row null
            // tests; in the second loop, inputs that happen to equal a sentinel are computed as
            // ordinary numbers.
            if (_hasNull)
            {
                // An operand's sentinel is only meaningful when its AllowNull flag is true; the
                // flags are read once per call rather than per row.
                bool nl1 = this.Item[0].AllowNull;
                bool nl2 = this.Item[1].AllowNull;
                // An operand that does not allow nulls gets a placeholder of zero, which the
                // short-circuit && in the row test never compares.
                char nullValue1 = nl1 ? this.Item[0].NullValue.CharValue : (char)0;
                short nullValue2 = nl2 ? this.Item[1].NullValue.Int16Value : (System.Int16)0;
                // This result sentinel is what res receives for every null row, so it must already
                // be in the result column's element type.
                System.SByte nullValueRes = this.Result.NullValue.SByteValue;
                // count, not the array lengths, bounds the loop: arrays shorter than count throw
                // IndexOutOfRangeException, and a count of zero or less writes nothing.
                for (var index = 0; index < count; index++)
                {
                    // Cancellation is checked once per row, and breaking out returns normally, so
                    // res keeps its previous contents from the current index onward.
                    if (_cancel)
                        break;
                    // A row is null when either operand matches its sentinel. For example, if only
                    // Item[1] allows nulls and col2[index] equals its sentinel, the row gets
                    // nullValueRes whatever col1 holds, and no division is attempted, so a
                    // sentinel divisor of zero never throws.
                    if ((nl1 && nullValue1 == col1[index]) || (nl2 && nullValue2 == col2[index]))
                    {
                        res[index] = nullValueRes;
                    }
                    else
                    {
                        // Both operands promote to int before %, so only the final remainder is
                        // narrowed; the sign follows the dividend, so 10 % -3 is 1.
                        res[index] = (System.SByte)(col1[index] % col2[index]);
                    }
                }
            }
            else
            {
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    // This is the same computation without the sentinel test, so a zero in col2
                    // throws here even where the null loop would have written nullValueRes.
                    res[index] = (System.SByte)(col1[index] % col2[index]);
                }
            }
        }
        /// <summary>
        /// Same row rules as the sbyte overload, but the int remainder (0..32767) is cast to byte
        /// and keeps its low 8 bits: 260 % 1000 = 260 stores 4, while 65 % 7 = 2 stores 2.
        /// </summary>
        internal override void Modulo(char[] col1, System.Int16[] col2, System.Byte[] res, int count)
        {
            if (_hasNull)
            {
                bool nl1 = this.Item[0].AllowNull;
                bool nl2 = this.Item[1].AllowNull;
                char nullValue1 = nl1 ? this.Item[0].NullValue.CharValue : (char)0;
                short nullValue2 = nl2 ? this.Item[1].NullValue.Int16Value : (System.Int16)0;
                System.Byte nullValueRes = this.Result.NullValue.ByteValue;
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    // Both sentinel comparisons promote to int, so a char sentinel matches col1
                    // only by exact code value.
                    if ((nl1 && nullValue1 == col1[index]) || (nl2 && nullValue2 == col2[index]))
                    {
                        res[index] = nullValueRes;
                    }
                    else
                    {
                        // A negative short divisor does not make the byte result negative, because
                        // the remainder takes the char dividend's sign: 65 % -7 = 2.
                        res[index] = (System.Byte)(col1[index] % col2[index]);
                    }
                }
            }
            else
            {
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    res[index] = (System.Byte)(col1[index] % col2[index]);
                }
            }
        }
        /// <summary>
        /// Produces char results from char % short. The remainder is at most 32767, so it always
        /// fits in char and the cast loses nothing. The stored value is the numeric code, not a
        /// digit: 122 % 10 = 2 stores (char)2, not the character '2'.
        /// </summary>
        internal override void Modulo(char[] col1, System.Int16[] col2, char[] res, int count)
        {
            if (_hasNull)
            {
                bool nl1 = this.Item[0].AllowNull;
                bool nl2 = this.Item[1].AllowNull;
                char nullValue1 = nl1 ? this.Item[0].NullValue.CharValue : (char)0;
                short nullValue2 = nl2 ? this.Item[1].NullValue.Int16Value : (System.Int16)0;
                // The result sentinel is read with the same CharValue accessor that the left
                // operand uses, because this result column is also char.
                char nullValueRes = this.Result.NullValue.CharValue;
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    if ((nl1 && nullValue1 == col1[index]) || (nl2 && nullValue2 == col2[index]))
                    {
                        res[index] = nullValueRes;
                    }
                    else
                    {
                        // The cast back to char is required because char % short yields int in C#.
                        res[index] = (char)(col1[index] % col2[index]);
                    }
                }
            }
            else
            {
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    res[index] = (char)(col1[index] % col2[index]);
                }
            }
        }
        /// <summary>
        /// Widens the int remainder implicitly to double. Because % runs on ints, a zero divisor
        /// throws DivideByZeroException rather than yielding NaN as a floating-point remainder
        /// would. For example, 65 % -4 = 1 stores 1.0.
        /// </summary>
        internal override void Modulo(char[] col1, System.Int16[] col2, double[] res, int count)
        {
            if (_hasNull)
            {
                bool nl1 = this.Item[0].AllowNull;
                bool nl2 = this.Item[1].AllowNull;
                char nullValue1 = nl1 ? this.Item[0].NullValue.CharValue : (char)0;
                short nullValue2 = nl2 ? this.Item[1].NullValue.Int16Value : (System.Int16)0;
                // Floating result columns expose their sentinel through the Double accessor
                // instead of a Value-suffixed one.
                double nullValueRes = this.Result.NullValue.Double;
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    if ((nl1 && nullValue1 == col1[index]) || (nl2 && nullValue2 == col2[index]))
                    {
                        res[index] = nullValueRes;
                    }
                    else
                    {
                        // No cast is written: the int remainder converts implicitly to double, and
                        // every value up to 32767 is represented exactly.
                        res[index] = (col1[index] % col2[index]);
                    }
                }
            }
            else
            {
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    res[index] = (col1[index] % col2[index]);
                }
            }
        }
        /// <summary>
        /// Stores char % short as float. Remainders stay below 32768, well under 2^24, so the
        /// implicit int-to-float conversion is exact; 100 % 7 stores 2f.
        /// </summary>
        internal override void Modulo(char[] col1, System.Int16[] col2, float[] res, int count)
        {
            if (_hasNull)
            {
                bool nl1 = this.Item[0].AllowNull;
                bool nl2 = this.Item[1].AllowNull;
                char nullValue1 = nl1 ? this.Item[0].NullValue.CharValue : (char)0;
                short nullValue2 = nl2 ? this.Item[1].NullValue.Int16Value : (System.Int16)0;
                // The float sentinel comes from the Single accessor, read once before the loop.
                float nullValueRes = this.Result.NullValue.Single;
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    if ((nl1 && nullValue1 == col1[index]) || (nl2 && nullValue2 == col2[index]))
                    {
                        res[index] = nullValueRes;
                    }
                    else
                    {
                        // Nothing is rounded here: the remainder is an exact int before it widens
                        // to float.
                        res[index] = (col1[index] % col2[index]);
                    }
                }
            }
            else
            {
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    res[index] = (col1[index] % col2[index]);
                }
            }
        }
        /// <summary>
        /// Stores char % short as decimal through an explicit cast from the int remainder, which is
        /// exact; 100 % -7 = 2 stores 2m. A zero divisor still throws, because the division happens
        /// before the conversion.
        /// </summary>
        internal override void Modulo(char[] col1, System.Int16[] col2, decimal[] res, int count)
        {
            if (_hasNull)
            {
                bool nl1 = this.Item[0].AllowNull;
                bool nl2 = this.Item[1].AllowNull;
                char nullValue1 = nl1 ? this.Item[0].NullValue.CharValue : (char)0;
                short nullValue2 = nl2 ? this.Item[1].NullValue.Int16Value : (System.Int16)0;
                decimal nullValueRes = this.Result.NullValue.Decimal;
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    if ((nl1 && nullValue1 == col1[index]) || (nl2 && nullValue2 == col2[index]))
                    {
                        res[index] = nullValueRes;
                    }
                    else
                    {
                        // Converting after the int % means decimal arithmetic never runs; only the
                        // finished remainder is converted.
                        res[index] = (decimal)(col1[index] % col2[index]);
                    }
                }
            }
            else
            {
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    res[index] = (decimal)(col1[index] % col2[index]);
                }
            }
        }
        /// <summary>
        /// Handles an sbyte divisor with a long result. The divisor's magnitude is at most 128, so
        /// the remainder lies in 0..127 and widens implicitly to long. For example, 200 % -128 =
        /// 72, because the quotient truncates to -1.
        /// </summary>
        internal override void Modulo(char[] col1, System.SByte[] col2, long[] res, int count)
        {
            if (_hasNull)
            {
                bool nl1 = this.Item[0].AllowNull;
                bool nl2 = this.Item[1].AllowNull;
                char nullValue1 = nl1 ? this.Item[0].NullValue.CharValue : (char)0;
                // The divisor sentinel is read as SByteValue to match col2's element type, so a
                // negative sentinel such as -1 can be matched.
                System.SByte nullValue2 = nl2 ? this.Item[1].NullValue.SByteValue : (System.SByte)0;
                long nullValueRes = this.Result.NullValue.Int64;
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    if ((nl1 && nullValue1 == col1[index]) || (nl2 && nullValue2 == col2[index]))
                    {
                        res[index] = nullValueRes;
                    }
                    else
                    {
                        // int % result widens to long with no cast.
                        res[index] = (col1[index] % col2[index]);
                    }
                }
            }
            else
            {
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    res[index] = (col1[index] % col2[index]);
                }
            }
        }
        /// <summary>
        /// Same as the long overload except that res is int; char % sbyte already yields int, so
        /// the value is stored unchanged, e.g. 127 % 100 = 27.
        /// </summary>
        internal override void Modulo(char[] col1, System.SByte[] col2, int[] res, int count)
        {
            if (_hasNull)
            {
                bool nl1 = this.Item[0].AllowNull;
                bool nl2 = this.Item[1].AllowNull;
                char nullValue1 = nl1 ? this.Item[0].NullValue.CharValue : (char)0;
                System.SByte nullValue2 = nl2 ? this.Item[1].NullValue.SByteValue : (System.SByte)0;
                // The Int32 accessor supplies the sentinel for int result columns.
                int nullValueRes = this.Result.NullValue.Int32;
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    if ((nl1 && nullValue1 == col1[index]) || (nl2 && nullValue2 == col2[index]))
                    {
                        res[index] = nullValueRes;
                    }
                    else
                    {
                        res[index] = (col1[index] % col2[index]);
                    }
                }
            }
            else
            {
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    res[index] = (col1[index] % col2[index]);
                }
            }
        }
        /// <summary>
        /// Narrows char % sbyte to short. With the remainder limited to 0..127, the cast never
        /// changes the value; 300 % 7 stores 6.
        /// </summary>
        internal override void Modulo(char[] col1, System.SByte[] col2, System.Int16[] res, int count)
        {
            if (_hasNull)
            {
                bool nl1 = this.Item[0].AllowNull;
                bool nl2 = this.Item[1].AllowNull;
                char nullValue1 = nl1 ? this.Item[0].NullValue.CharValue : (char)0;
                System.SByte nullValue2 = nl2 ? this.Item[1].NullValue.SByteValue : (System.SByte)0;
                System.Int16 nullValueRes = this.Result.NullValue.Int16Value;
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    // Rows matching either sentinel skip the division entirely, so a zero in col2
                    // is harmless only when col2 allows nulls and that zero is its sentinel.
                    if ((nl1 && nullValue1 == col1[index]) || (nl2 && nullValue2 == col2[index]))
                    {
                        res[index] = nullValueRes;
                    }
                    else
                    {
                        res[index] = (System.Int16)(col1[index] % col2[index]);
                    }
                }
            }
            else
            {
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    res[index] = (System.Int16)(col1[index] % col2[index]);
                }
            }
        }
        /// <summary>
        /// Narrows char % sbyte to sbyte. Unlike the short-divisor overload, remainders here never
        /// exceed 127, so the cast cannot wrap: 500 % -100 stores 0 and 255 % 128 stores 127.
        /// </summary>
        internal override void Modulo(char[] col1, System.SByte[] col2, System.SByte[] res, int count)
        {
            if (_hasNull)
            {
                bool nl1 = this.Item[0].AllowNull;
                bool nl2 = this.Item[1].AllowNull;
                char nullValue1 = nl1 ? this.Item[0].NullValue.CharValue : (char)0;
                System.SByte nullValue2 = nl2 ? this.Item[1].NullValue.SByteValue : (System.SByte)0;
                System.SByte nullValueRes = this.Result.NullValue.SByteValue;
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    if ((nl1 && nullValue1 == col1[index]) || (nl2 && nullValue2 == col2[index]))
                    {
                        res[index] = nullValueRes;
                    }
                    else
                    {
                        res[index] = (System.SByte)(col1[index] % col2[index]);
                    }
                }
            }
            else
            {
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    res[index] = (System.SByte)(col1[index] % col2[index]);
                }
            }
        }
        /// <summary>
        /// Stores char % sbyte as byte. The 0..127 remainder fits byte exactly, and a negative
        /// divisor still gives a non-negative result: 50 % -8 = 2.
        /// </summary>
        internal override void Modulo(char[] col1, System.SByte[] col2, System.Byte[] res, int count)
        {
            if (_hasNull)
            {
                bool nl1 = this.Item[0].AllowNull;
                bool nl2 = this.Item[1].AllowNull;
                char nullValue1 = nl1 ? this.Item[0].NullValue.CharValue : (char)0;
                System.SByte nullValue2 = nl2 ? this.Item[1].NullValue.SByteValue : (System.SByte)0;
                System.Byte nullValueRes = this.Result.NullValue.ByteValue;
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    if ((nl1 && nullValue1 == col1[index]) || (nl2 && nullValue2 == col2[index]))
                    {
                        res[index] = nullValueRes;
                    }
                    else
                    {
                        // The cast keeps the value unchanged because the remainder is below 128.
                        res[index] = (System.Byte)(col1[index] % col2[index]);
                    }
                }
            }
            else
            {
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    res[index] = (System.Byte)(col1[index] % col2[index]);
                }
            }
        }
        /// <summary>
        /// Stores char % sbyte as a char code. The 0..127 result fits without loss, but it holds
        /// the numeric remainder, not a printable digit.
        /// </summary>
        internal override void Modulo(char[] col1, System.SByte[] col2, char[] res, int count)
        {
            if (_hasNull)
            {
                bool nl1 = this.Item[0].AllowNull;
                bool nl2 = this.Item[1].AllowNull;
                char nullValue1 = nl1 ? this.Item[0].NullValue.CharValue : (char)0;
                System.SByte nullValue2 = nl2 ? this.Item[1].NullValue.SByteValue : (System.SByte)0;
                char nullValueRes = this.Result.NullValue.CharValue;
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    if ((nl1 && nullValue1 == col1[index]) || (nl2 && nullValue2 == col2[index]))
                    {
                        res[index] = nullValueRes;
                    }
                    else
                    {
                        // The explicit char cast is needed because the % result is int.
                        res[index] = (char)(col1[index] % col2[index]);
                    }
                }
            }
            else
            {
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    res[index] = (char)(col1[index] % col2[index]);
                }
            }
        }
        /// <summary>
        /// Produces double results from char % sbyte; the integer remainder 0..127 widens exactly.
        /// A zero divisor throws before any conversion happens.
        /// </summary>
        internal override void Modulo(char[] col1, System.SByte[] col2, double[] res, int count)
        {
            if (_hasNull)
            {
                bool nl1 = this.Item[0].AllowNull;
                bool nl2 = this.Item[1].AllowNull;
                char nullValue1 = nl1 ? this.Item[0].NullValue.CharValue : (char)0;
                System.SByte nullValue2 = nl2 ? this.Item[1].NullValue.SByteValue : (System.SByte)0;
                // The Double sentinel replaces the whole row when either input is null,
                // independent of the dividend and divisor values.
                double nullValueRes = this.Result.NullValue.Double;
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    if ((nl1 && nullValue1 == col1[index]) || (nl2 && nullValue2 == col2[index]))
                    {
                        res[index] = nullValueRes;
                    }
                    else
                    {
                        res[index] = (col1[index] % col2[index]);
                    }
                }
            }
            else
            {
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    res[index] = (col1[index] % col2[index]);
                }
            }
        }
        /// <summary>
        /// Produces float results from char % sbyte; all possible remainders are small integers
        /// that float holds exactly, e.g. 1000 % 33 = 10.
        /// </summary>
        internal override void Modulo(char[] col1, System.SByte[] col2, float[] res, int count)
        {
            if (_hasNull)
            {
                bool nl1 = this.Item[0].AllowNull;
                bool nl2 = this.Item[1].AllowNull;
                char nullValue1 = nl1 ? this.Item[0].NullValue.CharValue : (char)0;
                System.SByte nullValue2 = nl2 ? this.Item[1].NullValue.SByteValue : (System.SByte)0;
                float nullValueRes = this.Result.NullValue.Single;
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    if ((nl1 && nullValue1 == col1[index]) || (nl2 && nullValue2 == col2[index]))
                    {
                        res[index] = nullValueRes;
                    }
                    else
                    {
                        // Implicit int-to-float conversion, with no rounding for values this
                        // small.
                        res[index] = (col1[index] % col2[index]);
                    }
                }
            }
            else
            {
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    res[index] = (col1[index] % col2[index]);
                }
            }
        }
        /// <summary>
        /// Converts char % sbyte to decimal with an explicit cast; the int remainder converts
        /// exactly, e.g. 129 % -128 = 1 stores 1m.
        /// </summary>
        internal override void Modulo(char[] col1, System.SByte[] col2, decimal[] res, int count)
        {
            if (_hasNull)
            {
                bool nl1 = this.Item[0].AllowNull;
                bool nl2 = this.Item[1].AllowNull;
                char nullValue1 = nl1 ? this.Item[0].NullValue.CharValue : (char)0;
                System.SByte nullValue2 = nl2 ? this.Item[1].NullValue.SByteValue : (System.SByte)0;
                decimal nullValueRes = this.Result.NullValue.Decimal;
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    if ((nl1 && nullValue1 == col1[index]) || (nl2 && nullValue2 == col2[index]))
                    {
                        res[index] = nullValueRes;
                    }
                    else
                    {
                        // The cast is explicit only because this expression is converted from int
                        // into a decimal slot.
                        res[index] = (decimal)(col1[index] % col2[index]);
                    }
                }
            }
            else
            {
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    res[index] = (decimal)(col1[index] % col2[index]);
                }
            }
        }
        /// <summary>
        /// Handles a byte divisor with a long result. The divisor is 0..255, so the remainder lies
        /// in 0..254, and a zero divisor throws unless that row is null. For example, 1000 % 255 =
        /// 235.
        /// </summary>
        internal override void Modulo(char[] col1, System.Byte[] col2, long[] res, int count)
        {
            if (_hasNull)
            {
                bool nl1 = this.Item[0].AllowNull;
                bool nl2 = this.Item[1].AllowNull;
                char nullValue1 = nl1 ? this.Item[0].NullValue.CharValue : (char)0;
                // The divisor sentinel is read as ByteValue, so it compares directly with the
                // unsigned col2 values.
                System.Byte nullValue2 = nl2 ? this.Item[1].NullValue.ByteValue : (System.Byte)0;
                long nullValueRes = this.Result.NullValue.Int64;
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    if ((nl1 && nullValue1 == col1[index]) || (nl2 && nullValue2 == col2[index]))
                    {
                        res[index] = nullValueRes;
                    }
                    else
                    {
                        // The int remainder widens implicitly to long.
                        res[index] = (col1[index] % col2[index]);
                    }
                }
            }
            else
            {
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    res[index] = (col1[index] % col2[index]);
                }
            }
        }
        /// <summary>
        /// Stores char % byte directly as int, since the promoted % already produces int; 300 % 256
        /// = 44.
        /// </summary>
        internal override void Modulo(char[] col1, System.Byte[] col2, int[] res, int count)
        {
            if (_hasNull)
            {
                bool nl1 = this.Item[0].AllowNull;
                bool nl2 = this.Item[1].AllowNull;
                char nullValue1 = nl1 ? this.Item[0].NullValue.CharValue : (char)0;
                System.Byte nullValue2 = nl2 ? this.Item[1].NullValue.ByteValue : (System.Byte)0;
                // For int result columns, the Int32 accessor supplies the value written into null
                // rows.
                int nullValueRes = this.Result.NullValue.Int32;
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    if ((nl1 && nullValue1 == col1[index]) || (nl2 && nullValue2 == col2[index]))
                    {
                        res[index] = nullValueRes;
                    }
                    else
                    {
                        res[index] = (col1[index] % col2[index]);
                    }
                }
            }
            else
            {
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    res[index] = (col1[index] % col2[index]);
                }
            }
        }
        /// <summary>
        /// Narrows char % byte to short. Remainders of at most 254 fit short, so no value changes;
        /// 65535 % 200 stores 135.
        /// </summary>
        internal override void Modulo(char[] col1, System.Byte[] col2, System.Int16[] res, int count)
        {
            if (_hasNull)
            {
                bool nl1 = this.Item[0].AllowNull;
                bool nl2 = this.Item[1].AllowNull;
                char nullValue1 = nl1 ? this.Item[0].NullValue.CharValue : (char)0;
                System.Byte nullValue2 = nl2 ? this.Item[1].NullValue.ByteValue : (System.Byte)0;
                System.Int16 nullValueRes = this.Result.NullValue.Int16Value;
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    if ((nl1 && nullValue1 == col1[index]) || (nl2 && nullValue2 == col2[index]))
                    {
                        res[index] = nullValueRes;
                    }
                    else
                    {
                        // The cast only changes the storage width; the value is unchanged.
                        res[index] = (System.Int16)(col1[index] % col2[index]);
                    }
                }
            }
            else
            {
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    res[index] = (System.Int16)(col1[index] % col2[index]);
                }
            }
        }
        /// <summary>
        /// Narrows char % byte to sbyte. Remainders from 128 to 254 wrap negative when unchecked:
        /// 200 % 250 = 200 stores -56. Smaller remainders are stored unchanged.
        /// </summary>
        internal override void Modulo(char[] col1, System.Byte[] col2, System.SByte[] res, int count)
        {
            if (_hasNull)
            {
                bool nl1 = this.Item[0].AllowNull;
                bool nl2 = this.Item[1].AllowNull;
                char nullValue1 = nl1 ? this.Item[0].NullValue.CharValue : (char)0;
                System.Byte nullValue2 = nl2 ? this.Item[1].NullValue.ByteValue : (System.Byte)0;
                System.SByte nullValueRes = this.Result.NullValue.SByteValue;
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    if ((nl1 && nullValue1 == col1[index]) || (nl2 && nullValue2 == col2[index]))
                    {
                        res[index] = nullValueRes;
                    }
                    else
                    {
                        // Unlike the sbyte-divisor overload, this cast can change the value,
                        // because a byte divisor allows remainders above 127.
                        res[index] = (System.SByte)(col1[index] % col2[index]);
                    }
                }
            }
            else
            {
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    res[index] = (System.SByte)(col1[index] % col2[index]);
                }
            }
        }
        /// <summary>
        /// Stores char % byte as byte. The 0..254 remainder always fits, so the cast never wraps;
        /// 1000 % 256 stores 232.
        /// </summary>
        internal override void Modulo(char[] col1, System.Byte[] col2, System.Byte[] res, int count)
        {
            if (_hasNull)
            {
                bool nl1 = this.Item[0].AllowNull;
                bool nl2 = this.Item[1].AllowNull;
                char nullValue1 = nl1 ? this.Item[0].NullValue.CharValue : (char)0;
                System.Byte nullValue2 = nl2 ? this.Item[1].NullValue.ByteValue : (System.Byte)0;
                System.Byte nullValueRes = this.Result.NullValue.ByteValue;
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    if ((nl1 && nullValue1 == col1[index]) || (nl2 && nullValue2 == col2[index]))
                    {
                        res[index] = nullValueRes;
                    }
                    else
                    {
                        // The cast is lossless here because the remainder is smaller than the byte
                        // divisor.
                        res[index] = (System.Byte)(col1[index] % col2[index]);
                    }
                }
            }
            else
            {
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    res[index] = (System.Byte)(col1[index] % col2[index]);
                }
            }
        }
        /// <summary>
        /// Stores char % byte as a char code. Every remainder up to 254 fits char exactly.
        /// </summary>
        internal override void Modulo(char[] col1, System.Byte[] col2, char[] res, int count)
        {
            if (_hasNull)
            {
                bool nl1 = this.Item[0].AllowNull;
                bool nl2 = this.Item[1].AllowNull;
                char nullValue1 = nl1 ? this.Item[0].NullValue.CharValue : (char)0;
                System.Byte nullValue2 = nl2 ? this.Item[1].NullValue.ByteValue : (System.Byte)0;
                char nullValueRes = this.Result.NullValue.CharValue;
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    if ((nl1 && nullValue1 == col1[index]) || (nl2 && nullValue2 == col2[index]))
                    {
                        res[index] = nullValueRes;
                    }
                    else
                    {
                        // As in the other char-result overloads, this is the raw remainder code
                        // rather than a textual digit.
                        res[index] = (char)(col1[index] % col2[index]);
                    }
                }
            }
            else
            {
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    res[index] = (char)(col1[index] % col2[index]);
                }
            }
        }
        /// <summary>
        /// Produces double results from char % byte. The remainder is computed in int first, so a
        /// zero byte divisor throws rather than producing NaN.
        /// </summary>
        internal override void Modulo(char[] col1, System.Byte[] col2, double[] res, int count)
        {
            if (_hasNull)
            {
                bool nl1 = this.Item[0].AllowNull;
                bool nl2 = this.Item[1].AllowNull;
                char nullValue1 = nl1 ? this.Item[0].NullValue.CharValue : (char)0;
                System.Byte nullValue2 = nl2 ? this.Item[1].NullValue.ByteValue : (System.Byte)0;
                double nullValueRes = this.Result.NullValue.Double;
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    if ((nl1 && nullValue1 == col1[index]) || (nl2 && nullValue2 == col2[index]))
                    {
                        res[index] = nullValueRes;
                    }
                    else
                    {
                        // The exact int remainder widens to double with no cast.
                        res[index] = (col1[index] % col2[index]);
                    }
                }
            }
            else
            {
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    res[index] = (col1[index] % col2[index]);
                }
            }
        }
        /// <summary>
        /// Produces float results from char % byte; remainders of at most 254 convert exactly, e.g.
        /// 1000 % 7 = 6 stores 6f.
        /// </summary>
        internal override void Modulo(char[] col1, System.Byte[] col2, float[] res, int count)
        {
            if (_hasNull)
            {
                bool nl1 = this.Item[0].AllowNull;
                bool nl2 = this.Item[1].AllowNull;
                char nullValue1 = nl1 ? this.Item[0].NullValue.CharValue : (char)0;
                System.Byte nullValue2 = nl2 ? this.Item[1].NullValue.ByteValue : (System.Byte)0;
                // The float sentinel for null rows comes from the Single accessor.
                float nullValueRes = this.Result.NullValue.Single;
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    if ((nl1 && nullValue1 == col1[index]) || (nl2 && nullValue2 == col2[index]))
                    {
                        res[index] = nullValueRes;
                    }
                    else
                    {
                        res[index] = (col1[index] % col2[index]);
                    }
                }
            }
            else
            {
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    res[index] = (col1[index] % col2[index]);
                }
            }
        }
        /// <summary>
        /// Converts char % byte to decimal with an explicit, exact cast from the int remainder; 512
        /// % 100 stores 12m.
        /// </summary>
        internal override void Modulo(char[] col1, System.Byte[] col2, decimal[] res, int count)
        {
            if (_hasNull)
            {
                bool nl1 = this.Item[0].AllowNull;
                bool nl2 = this.Item[1].AllowNull;
                char nullValue1 = nl1 ? this.Item[0].NullValue.CharValue : (char)0;
                System.Byte nullValue2 = nl2 ? this.Item[1].NullValue.ByteValue : (System.Byte)0;
                decimal nullValueRes = this.Result.NullValue.Decimal;
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    if ((nl1 && nullValue1 == col1[index]) || (nl2 && nullValue2 == col2[index]))
                    {
                        res[index] = nullValueRes;
                    }
                    else
                    {
                        // The conversion happens after the integer division, so it cannot turn a
                        // zero divisor into a result.
                        res[index] = (decimal)(col1[index] % col2[index]);
                    }
                }
            }
            else
            {
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    res[index] = (decimal)(col1[index] % col2[index]);
                }
            }
        }
        /// <summary>
        /// Handles two char columns with a long result. Both operands are unsigned 16-bit values
        /// promoted to int, so the remainder lies in 0..65534; for example, 97 % 65 = 32. A zero
        /// divisor throws unless that row is null.
        /// </summary>
        internal override void Modulo(char[] col1, char[] col2, long[] res, int count)
        {
            if (_hasNull)
            {
                bool nl1 = this.Item[0].AllowNull;
                bool nl2 = this.Item[1].AllowNull;
                char nullValue1 = nl1 ? this.Item[0].NullValue.CharValue : (char)0;
                // The divisor sentinel is read with CharValue here, because col2 is also a char
                // column.
                char nullValue2 = nl2 ? this.Item[1].NullValue.CharValue : (char)0;
                long nullValueRes = this.Result.NullValue.Int64;
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    if ((nl1 && nullValue1 == col1[index]) || (nl2 && nullValue2 == col2[index]))
                    {
                        res[index] = nullValueRes;
                    }
                    else
                    {
                        // The int remainder widens implicitly to long.
                        res[index] = (col1[index] % col2[index]);
                    }
                }
            }
            else
            {
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    res[index] = (col1[index] % col2[index]);
                }
            }
        }
        /// <summary>
        /// Stores char % char directly as int, since no narrowing is needed; 65535 % 1000 = 535.
        /// </summary>
        internal override void Modulo(char[] col1, char[] col2, int[] res, int count)
        {
            if (_hasNull)
            {
                bool nl1 = this.Item[0].AllowNull;
                bool nl2 = this.Item[1].AllowNull;
                char nullValue1 = nl1 ? this.Item[0].NullValue.CharValue : (char)0;
                char nullValue2 = nl2 ? this.Item[1].NullValue.CharValue : (char)0;
                // The result sentinel comes from the Int32 accessor and is written unchanged into
                // null rows.
                int nullValueRes = this.Result.NullValue.Int32;
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    if ((nl1 && nullValue1 == col1[index]) || (nl2 && nullValue2 == col2[index]))
                    {
                        res[index] = nullValueRes;
                    }
                    else
                    {
                        res[index] = (col1[index] % col2[index]);
                    }
                }
            }
            else
            {
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    res[index] = (col1[index] % col2[index]);
                }
            }
        }
        /// <summary>
        /// Narrows char % char to short. Remainders above 32767 wrap negative when unchecked: 40000
        /// % 50000 = 40000 stores -25536.
        /// </summary>
        internal override void Modulo(char[] col1, char[] col2, System.Int16[] res, int count)
        {
            if (_hasNull)
            {
                bool nl1 = this.Item[0].AllowNull;
                bool nl2 = this.Item[1].AllowNull;
                char nullValue1 = nl1 ? this.Item[0].NullValue.CharValue : (char)0;
                char nullValue2 = nl2 ? this.Item[1].NullValue.CharValue : (char)0;
                System.Int16 nullValueRes = this.Result.NullValue.Int16Value;
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    if ((nl1 && nullValue1 == col1[index]) || (nl2 && nullValue2 == col2[index]))
                    {
                        res[index] = nullValueRes;
                    }
                    else
                    {
                        // Unlike the short-result overloads with byte or sbyte divisors, this cast
                        // can change the value, because a char divisor allows remainders up to
                        // 65534.
                        res[index] = (System.Int16)(col1[index] % col2[index]);
                    }
                }
            }
            else
            {
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    res[index] = (System.Int16)(col1[index] % col2[index]);
                }
            }
        }
        /// <summary>
        /// Narrows char % char to sbyte, keeping only the low 8 bits of the remainder when
        /// unchecked: 1000 % 60000 = 1000 stores -24.
        /// </summary>
        internal override void Modulo(char[] col1, char[] col2, System.SByte[] res, int count)
        {
            if (_hasNull)
            {
                bool nl1 = this.Item[0].AllowNull;
                bool nl2 = this.Item[1].AllowNull;
                char nullValue1 = nl1 ? this.Item[0].NullValue.CharValue : (char)0;
                char nullValue2 = nl2 ? this.Item[1].NullValue.CharValue : (char)0;
                System.SByte nullValueRes = this.Result.NullValue.SByteValue;
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    if ((nl1 && nullValue1 == col1[index]) || (nl2 && nullValue2 == col2[index]))
                    {
                        res[index] = nullValueRes;
                    }
                    else
                    {
                        // Any remainder outside -128..127 changes value in this cast, and only
                        // rows with small divisors are guaranteed to keep theirs.
                        res[index] = (System.SByte)(col1[index] % col2[index]);
                    }
                }
            }
            else
            {
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    res[index] = (System.SByte)(col1[index] % col2[index]);
                }
            }
        }
        /// <summary>
        /// Narrows char % char to byte, keeping only the low 8 bits when unchecked: 1000 % 60000 =
        /// 1000 stores 232.
        /// </summary>
        internal override void Modulo(char[] col1, char[] col2, System.Byte[] res, int count)
        {
            if (_hasNull)
            {
                bool nl1 = this.Item[0].AllowNull;
                bool nl2 = this.Item[1].AllowNull;
                char nullValue1 = nl1 ? this.Item[0].NullValue.CharValue : (char)0;
                char nullValue2 = nl2 ? this.Item[1].NullValue.CharValue : (char)0;
                System.Byte nullValueRes = this.Result.NullValue.ByteValue;
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    if ((nl1 && nullValue1 == col1[index]) || (nl2 && nullValue2 == col2[index]))
                    {
                        res[index] = nullValueRes;
                    }
                    else
                    {
                        // The value survives unchanged only when the remainder is below 256.
                        res[index] = (System.Byte)(col1[index] % col2[index]);
                    }
                }
            }
            else
            {
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    res[index] = (System.Byte)(col1[index] % col2[index]);
                }
            }
        }
        /// <summary>
        /// Stores char % char as char. The 0..65534 remainder always fits char, so the cast is
        /// lossless; 97 % 65 stores (char)32.
        /// </summary>
        internal override void Modulo(char[] col1, char[] col2, char[] res, int count)
        {
            if (_hasNull)
            {
                bool nl1 = this.Item[0].AllowNull;
                bool nl2 = this.Item[1].AllowNull;
                char nullValue1 = nl1 ? this.Item[0].NullValue.CharValue : (char)0;
                char nullValue2 = nl2 ? this.Item[1].NullValue.CharValue : (char)0;
                // Both operand sentinels and the result sentinel are read as CharValue here, but
                // each comes from its own column and can differ.
                char nullValueRes = this.Result.NullValue.CharValue;
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    if ((nl1 && nullValue1 == col1[index]) || (nl2 && nullValue2 == col2[index]))
                    {
                        res[index] = nullValueRes;
                    }
                    else
                    {
                        // The cast is required because % on two chars yields int.
                        res[index] = (char)(col1[index] % col2[index]);
                    }
                }
            }
            else
            {
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    res[index] = (char)(col1[index] % col2[index]);
                }
            }
        }
        /// <summary>
        /// Produces double results from char % char. Every remainder up to 65534 is exact in
        /// double, and a zero divisor throws before any conversion.
        /// </summary>
        internal override void Modulo(char[] col1, char[] col2, double[] res, int count)
        {
            if (_hasNull)
            {
                bool nl1 = this.Item[0].AllowNull;
                bool nl2 = this.Item[1].AllowNull;
                char nullValue1 = nl1 ? this.Item[0].NullValue.CharValue : (char)0;
                char nullValue2 = nl2 ? this.Item[1].NullValue.CharValue : (char)0;
                double nullValueRes = this.Result.NullValue.Double;
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    if ((nl1 && nullValue1 == col1[index]) || (nl2 && nullValue2 == col2[index]))
                    {
                        res[index] = nullValueRes;
                    }
                    else
                    {
                        // The implicit int-to-double widening needs no cast.
                        res[index] = (col1[index] % col2[index]);
                    }
                }
            }
            else
            {
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    res[index] = (col1[index] % col2[index]);
                }
            }
        }
        /// <summary>
        /// Produces float results from char % char. Remainders stay below 2^24, so float holds them
        /// exactly; 65535 % 40000 stores 25535f.
        /// </summary>
        internal override void Modulo(char[] col1, char[] col2, float[] res, int count)
        {
            if (_hasNull)
            {
                bool nl1 = this.Item[0].AllowNull;
                bool nl2 = this.Item[1].AllowNull;
                char nullValue1 = nl1 ? this.Item[0].NullValue.CharValue : (char)0;
                char nullValue2 = nl2 ? this.Item[1].NullValue.CharValue : (char)0;
                // The float sentinel comes from the Single accessor and is written into every null
                // row.
                float nullValueRes = this.Result.NullValue.Single;
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    if ((nl1 && nullValue1 == col1[index]) || (nl2 && nullValue2 == col2[index]))
                    {
                        res[index] = nullValueRes;
                    }
                    else
                    {
                        res[index] = (col1[index] % col2[index]);
                    }
                }
            }
            else
            {
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    res[index] = (col1[index] % col2[index]);
                }
            }
        }
        /// <summary>
        /// Converts char % char to decimal with an explicit cast; the int remainder converts
        /// exactly, e.g. 50000 % 300 stores 200m. A zero divisor throws unless the row is null.
        /// </summary>
        internal override void Modulo(char[] col1, char[] col2, decimal[] res, int count)
        {
            if (_hasNull)
            {
                bool nl1 = this.Item[0].AllowNull;
                bool nl2 = this.Item[1].AllowNull;
                char nullValue1 = nl1 ? this.Item[0].NullValue.CharValue : (char)0;
                char nullValue2 = nl2 ? this.Item[1].NullValue.CharValue : (char)0;
                decimal nullValueRes = this.Result.NullValue.Decimal;
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    if ((nl1 && nullValue1 == col1[index]) || (nl2 && nullValue2 == col2[index]))
                    {
                        res[index] = nullValueRes;
                    }
                    else
                    {
                        // The cast applies to the finished int remainder, so no decimal division
                        // takes place.
                        res[index] = (decimal)(col1[index] % col2[index]);
                    }
                }
            }
            else
            {
                for (var index = 0; index < count; index++)
                {
                    if (_cancel)
                        break;
                    res[index] = (decimal)(col1[index] % col2[index]);
                }
            }
        }
    }
}
