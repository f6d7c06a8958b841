/*
 * Computes row-by-row integer remainders of a decimal left column against a long, int, short,
 * sbyte or byte right column, writing into result arrays of several numeric types and char. Every
 * overload has the same shape. When _hasNullInput is set, it reads each input's null sentinel from
 * _info and the output's sentinel from _infoOut once, then writes the output sentinel for any row
 * whose operand equals an allowed input sentinel. Otherwise it truncates the decimal to the
 * divisor's type, applies %, and converts to the result type. Both paths walk rows 0 to count-1
 * and stop as soon as _cancelToken turns true, leaving later result slots as they were.
 */
namespace C1.DataEngine
{
    /// <summary>
    /// Holds the decimal-left modulo overloads of BinaryOperation; _hasNullInput, _info, _infoOut
    /// and _cancelToken are not declared in this class, so they are inherited, and each overload
    /// reads them as they stand at call time without checking them.
    /// </summary>
    internal class ModBinary : BinaryOperation
    {
        /// <summary>
        /// Long divisor, decimal result: the decimal is cut to long before %, so the fraction is
        /// dropped first; for example 12.75m and 5 give (long)12.75m = 12, then 12 % 5 = 2, stored
        /// as 2m, so results are always whole numbers.
        /// </summary>
        internal override void ApplyModulo(decimal[] col1, long[] col2, decimal[] res, int count)
        {
            if (_hasNullInput)
            {
                // _info[0] describes the left operand and _info[1] the right; an operand is tested
                // against a sentinel only when its AllowNull is set.
                bool isNull1 = _info[0].AllowNull, isNull2 = _info[1].AllowNull;
                // When nulls are not allowed the 0 is just a filler value: the && in the row test
                // short-circuits on isNull1, so vv1 is never compared in that case.
                decimal vv1 = isNull1 ? _info[0].NullValue.DecimalValue : 0;
                long vv2 = isNull2 ? _info[1].NullValue.Int64Value : 0;
                // The output sentinel is read once before the loop, so every null row in this
                // batch gets the same value.
                decimal res_v = _infoOut.NullValue.DecimalValue;
                // _cancelToken is checked before each row, so a cancel stops the batch at the next
                // row and leaves res[i] and later entries unchanged; count of zero or less writes
                // nothing.
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    // The null test runs before the cast and the %, so a row flagged as null never
                    // reaches the conversion or the division, whatever its divisor holds.
                    if ((isNull1 && vv1 == col1[i]) || (isNull2 && vv2 == col2[i]))
                        res[i] = res_v;
                    else
                        res[i] = (decimal)((long)col1[i] % col2[i]);
                }
            }
            else
            {
                // With no null input the sentinel comparisons are skipped entirely and every row
                // up to count is computed.
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    // Integer % by a zero divisor throws DivideByZeroException, and a decimal
                    // outside the long range throws OverflowException on the cast, so either ends
                    // the whole batch partway.
                    res[i] = (decimal)((long)col1[i] % col2[i]);
                }
            }
        }
        /// <summary>
        /// Int divisor, long result: col1 is cut to int, not long, so its values must fit the int
        /// range even though the result is long; -17.9m and 5 give -17 % 5 = -2, since the
        /// remainder takes the dividend's sign, then it is widened to long.
        /// </summary>
        internal override void ApplyModulo(decimal[] col1, int[] col2, long[] res, int count)
        {
            if (_hasNullInput)
            {
                bool isNull1 = _info[0].AllowNull, isNull2 = _info[1].AllowNull;
                decimal vv1 = isNull1 ? _info[0].NullValue.DecimalValue : 0;
                int vv2 = isNull2 ? _info[1].NullValue.Int32Value : 0;
                // The output sentinel is read as Int64Value to match the long result array.
                long res_v = _infoOut.NullValue.Int64Value;
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    if ((isNull1 && vv1 == col1[i]) || (isNull2 && vv2 == col2[i]))
                        res[i] = res_v;
                    else
                        res[i] = (int)col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    res[i] = (int)col1[i] % col2[i];
                }
            }
        }
        /// <summary>
        /// Int divisor and int result: 100.5m and 7 give (int)100.5m = 100, then 100 % 7 = 2, with
        /// no further conversion.
        /// </summary>
        internal override void ApplyModulo(decimal[] col1, int[] col2, int[] res, int count)
        {
            if (_hasNullInput)
            {
                bool isNull1 = _info[0].AllowNull, isNull2 = _info[1].AllowNull;
                decimal vv1 = isNull1 ? _info[0].NullValue.DecimalValue : 0;
                int vv2 = isNull2 ? _info[1].NullValue.Int32Value : 0;
                int res_v = _infoOut.NullValue.Int32Value;
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    // Either operand matching its own allowed sentinel is enough to null the row;
                    // both need not match.
                    if ((isNull1 && vv1 == col1[i]) || (isNull2 && vv2 == col2[i]))
                        res[i] = res_v;
                    else
                        res[i] = (int)col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    res[i] = (int)col1[i] % col2[i];
                }
            }
        }
        /// <summary>
        /// Int divisor, short result: the int remainder is narrowed by an explicit cast; since its
        /// magnitude is below the divisor's, it fits short whenever the divisor's magnitude is at
        /// most 32768, for example 70000.2m and 300 give 70000 % 300 = 100.
        /// </summary>
        internal override void ApplyModulo(decimal[] col1, int[] col2, short[] res, int count)
        {
            if (_hasNullInput)
            {
                bool isNull1 = _info[0].AllowNull, isNull2 = _info[1].AllowNull;
                decimal vv1 = isNull1 ? _info[0].NullValue.DecimalValue : 0;
                int vv2 = isNull2 ? _info[1].NullValue.Int32Value : 0;
                short res_v = _infoOut.NullValue.Int16Value;
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    if ((isNull1 && vv1 == col1[i]) || (isNull2 && vv2 == col2[i]))
                        res[i] = res_v;
                    else
                        res[i] = (short)((int)col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    res[i] = (short)((int)col1[i] % col2[i]);
                }
            }
        }
        /// <summary>
        /// Int divisor, sbyte result, with the null output taken from SByteValue; 45.9m and 40 give
        /// (int)45.9m = 45, then 45 % 40 = 5, cast to sbyte as 5.
        /// </summary>
        internal override void ApplyModulo(decimal[] col1, int[] col2, sbyte[] res, int count)
        {
            if (_hasNullInput)
            {
                bool isNull1 = _info[0].AllowNull, isNull2 = _info[1].AllowNull;
                decimal vv1 = isNull1 ? _info[0].NullValue.DecimalValue : 0;
                int vv2 = isNull2 ? _info[1].NullValue.Int32Value : 0;
                sbyte res_v = _infoOut.NullValue.SByteValue;
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    if ((isNull1 && vv1 == col1[i]) || (isNull2 && vv2 == col2[i]))
                        res[i] = res_v;
                    else
                        res[i] = (sbyte)((int)col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    res[i] = (sbyte)((int)col1[i] % col2[i]);
                }
            }
        }
        /// <summary>
        /// Int divisor, byte result with the ByteValue sentinel; the remainder's sign follows the
        /// dividend, so -9m and 4 give -1 before the cast to byte, while 9m and 4 give 1.
        /// </summary>
        internal override void ApplyModulo(decimal[] col1, int[] col2, byte[] res, int count)
        {
            if (_hasNullInput)
            {
                bool isNull1 = _info[0].AllowNull, isNull2 = _info[1].AllowNull;
                decimal vv1 = isNull1 ? _info[0].NullValue.DecimalValue : 0;
                int vv2 = isNull2 ? _info[1].NullValue.Int32Value : 0;
                byte res_v = _infoOut.NullValue.ByteValue;
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    if ((isNull1 && vv1 == col1[i]) || (isNull2 && vv2 == col2[i]))
                        res[i] = res_v;
                    else
                        res[i] = (byte)((int)col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    res[i] = (byte)((int)col1[i] % col2[i]);
                }
            }
        }
        /// <summary>
        /// Int divisor, char result: the remainder becomes the char's UTF-16 code unit value, for
        /// example 200m and 130 give 200 % 130 = 70, stored as the char with code 70.
        /// </summary>
        internal override void ApplyModulo(decimal[] col1, int[] col2, char[] res, int count)
        {
            if (_hasNullInput)
            {
                bool isNull1 = _info[0].AllowNull, isNull2 = _info[1].AllowNull;
                decimal vv1 = isNull1 ? _info[0].NullValue.DecimalValue : 0;
                int vv2 = isNull2 ? _info[1].NullValue.Int32Value : 0;
                // The char null sentinel is read from VC.
                char res_v = _infoOut.NullValue.VC;
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    if ((isNull1 && vv1 == col1[i]) || (isNull2 && vv2 == col2[i]))
                        res[i] = res_v;
                    else
                        res[i] = (char)((int)col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    res[i] = (char)((int)col1[i] % col2[i]);
                }
            }
        }
        /// <summary>
        /// Int divisor, double result: the int remainder converts to double implicitly and exactly,
        /// so results are whole numbers; 10.5m and 4 give 10 % 4 = 2, stored as 2.0.
        /// </summary>
        internal override void ApplyModulo(decimal[] col1, int[] col2, double[] res, int count)
        {
            if (_hasNullInput)
            {
                bool isNull1 = _info[0].AllowNull, isNull2 = _info[1].AllowNull;
                decimal vv1 = isNull1 ? _info[0].NullValue.DecimalValue : 0;
                int vv2 = isNull2 ? _info[1].NullValue.Int32Value : 0;
                // The double null sentinel is read from VF64.
                double res_v = _infoOut.NullValue.VF64;
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    if ((isNull1 && vv1 == col1[i]) || (isNull2 && vv2 == col2[i]))
                        res[i] = res_v;
                    else
                        res[i] = (int)col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    res[i] = (int)col1[i] % col2[i];
                }
            }
        }
        /// <summary>
        /// Int divisor, float result with the VF32 sentinel; the int remainder converts implicitly
        /// to float, which holds integers exactly only up to 2^24 in magnitude, so larger
        /// remainders may be rounded.
        /// </summary>
        internal override void ApplyModulo(decimal[] col1, int[] col2, float[] res, int count)
        {
            if (_hasNullInput)
            {
                bool isNull1 = _info[0].AllowNull, isNull2 = _info[1].AllowNull;
                decimal vv1 = isNull1 ? _info[0].NullValue.DecimalValue : 0;
                int vv2 = isNull2 ? _info[1].NullValue.Int32Value : 0;
                float res_v = _infoOut.NullValue.VF32;
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    if ((isNull1 && vv1 == col1[i]) || (isNull2 && vv2 == col2[i]))
                        res[i] = res_v;
                    else
                        res[i] = (int)col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    res[i] = (int)col1[i] % col2[i];
                }
            }
        }
        /// <summary>
        /// Int divisor, decimal result: the int remainder is converted back to decimal, so 25.99m
        /// and 10 give 25 % 10 = 5 and store 5m, not 5.99m.
        /// </summary>
        internal override void ApplyModulo(decimal[] col1, int[] col2, decimal[] res, int count)
        {
            if (_hasNullInput)
            {
                bool isNull1 = _info[0].AllowNull, isNull2 = _info[1].AllowNull;
                decimal vv1 = isNull1 ? _info[0].NullValue.DecimalValue : 0;
                int vv2 = isNull2 ? _info[1].NullValue.Int32Value : 0;
                decimal res_v = _infoOut.NullValue.DecimalValue;
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    if ((isNull1 && vv1 == col1[i]) || (isNull2 && vv2 == col2[i]))
                        res[i] = res_v;
                    else
                        res[i] = (decimal)((int)col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    res[i] = (decimal)((int)col1[i] % col2[i]);
                }
            }
        }
        /// <summary>
        /// Short divisor, long result: col1 is cut to short, so values outside -32768 to 32767
        /// throw OverflowException; short % short is computed in int, so 1000.9m and 300 give 1000
        /// % 300 = 100, then widened to long.
        /// </summary>
        internal override void ApplyModulo(decimal[] col1, short[] col2, long[] res, int count)
        {
            if (_hasNullInput)
            {
                bool isNull1 = _info[0].AllowNull, isNull2 = _info[1].AllowNull;
                decimal vv1 = isNull1 ? _info[0].NullValue.DecimalValue : 0;
                // The short cast on 0 keeps both branches of the conditional typed as short.
                short vv2 = isNull2 ? _info[1].NullValue.Int16Value : (short)0;
                long res_v = _infoOut.NullValue.Int64Value;
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    if ((isNull1 && vv1 == col1[i]) || (isNull2 && vv2 == col2[i]))
                        res[i] = res_v;
                    else
                        res[i] = (short)col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    res[i] = (short)col1[i] % col2[i];
                }
            }
        }
        /// <summary>
        /// Short divisor, int result: the remainder is already int because both short operands are
        /// promoted before %, so no cast is needed on the store.
        /// </summary>
        internal override void ApplyModulo(decimal[] col1, short[] col2, int[] res, int count)
        {
            if (_hasNullInput)
            {
                bool isNull1 = _info[0].AllowNull, isNull2 = _info[1].AllowNull;
                decimal vv1 = isNull1 ? _info[0].NullValue.DecimalValue : 0;
                short vv2 = isNull2 ? _info[1].NullValue.Int16Value : (short)0;
                int res_v = _infoOut.NullValue.Int32Value;
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    if ((isNull1 && vv1 == col1[i]) || (isNull2 && vv2 == col2[i]))
                        res[i] = res_v;
                    else
                        res[i] = (short)col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    res[i] = (short)col1[i] % col2[i];
                }
            }
        }
        /// <summary>
        /// Short divisor and short result: the int remainder of two shorts has magnitude below the
        /// divisor's and at most 32767, so casting back to short loses nothing; -32768m and -1 give
        /// 0.
        /// </summary>
        internal override void ApplyModulo(decimal[] col1, short[] col2, short[] res, int count)
        {
            if (_hasNullInput)
            {
                bool isNull1 = _info[0].AllowNull, isNull2 = _info[1].AllowNull;
                decimal vv1 = isNull1 ? _info[0].NullValue.DecimalValue : 0;
                short vv2 = isNull2 ? _info[1].NullValue.Int16Value : (short)0;
                short res_v = _infoOut.NullValue.Int16Value;
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    if ((isNull1 && vv1 == col1[i]) || (isNull2 && vv2 == col2[i]))
                        res[i] = res_v;
                    else
                        res[i] = (short)((short)col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    res[i] = (short)((short)col1[i] % col2[i]);
                }
            }
        }
        /// <summary>
        /// Short divisor, sbyte result: the promoted int remainder is narrowed to sbyte; 130.4m and
        /// 100 give 130 % 100 = 30.
        /// </summary>
        internal override void ApplyModulo(decimal[] col1, short[] col2, sbyte[] res, int count)
        {
            if (_hasNullInput)
            {
                bool isNull1 = _info[0].AllowNull, isNull2 = _info[1].AllowNull;
                decimal vv1 = isNull1 ? _info[0].NullValue.DecimalValue : 0;
                short vv2 = isNull2 ? _info[1].NullValue.Int16Value : (short)0;
                sbyte res_v = _infoOut.NullValue.SByteValue;
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    if ((isNull1 && vv1 == col1[i]) || (isNull2 && vv2 == col2[i]))
                        res[i] = res_v;
                    else
                        res[i] = (sbyte)((short)col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    res[i] = (sbyte)((short)col1[i] % col2[i]);
                }
            }
        }
        /// <summary>
        /// Short divisor, byte result with the ByteValue sentinel; 515m and 256 give 515 % 256 = 3,
        /// cast to byte as 3.
        /// </summary>
        internal override void ApplyModulo(decimal[] col1, short[] col2, byte[] res, int count)
        {
            if (_hasNullInput)
            {
                bool isNull1 = _info[0].AllowNull, isNull2 = _info[1].AllowNull;
                decimal vv1 = isNull1 ? _info[0].NullValue.DecimalValue : 0;
                short vv2 = isNull2 ? _info[1].NullValue.Int16Value : (short)0;
                byte res_v = _infoOut.NullValue.ByteValue;
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    if ((isNull1 && vv1 == col1[i]) || (isNull2 && vv2 == col2[i]))
                        res[i] = res_v;
                    else
                        res[i] = (byte)((short)col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    res[i] = (byte)((short)col1[i] % col2[i]);
                }
            }
        }
        /// <summary>
        /// Short divisor, char result: 97.5m and 200 give 97 % 200 = 97, stored as the char with
        /// code 97.
        /// </summary>
        internal override void ApplyModulo(decimal[] col1, short[] col2, char[] res, int count)
        {
            if (_hasNullInput)
            {
                bool isNull1 = _info[0].AllowNull, isNull2 = _info[1].AllowNull;
                decimal vv1 = isNull1 ? _info[0].NullValue.DecimalValue : 0;
                short vv2 = isNull2 ? _info[1].NullValue.Int16Value : (short)0;
                char res_v = _infoOut.NullValue.VC;
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    if ((isNull1 && vv1 == col1[i]) || (isNull2 && vv2 == col2[i]))
                        res[i] = res_v;
                    else
                        res[i] = (char)((short)col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    res[i] = (char)((short)col1[i] % col2[i]);
                }
            }
        }
        /// <summary>
        /// Short divisor, double result: the int remainder widens implicitly to double; the null
        /// sentinel comes from VF64.
        /// </summary>
        internal override void ApplyModulo(decimal[] col1, short[] col2, double[] res, int count)
        {
            if (_hasNullInput)
            {
                bool isNull1 = _info[0].AllowNull, isNull2 = _info[1].AllowNull;
                decimal vv1 = isNull1 ? _info[0].NullValue.DecimalValue : 0;
                short vv2 = isNull2 ? _info[1].NullValue.Int16Value : (short)0;
                double res_v = _infoOut.NullValue.VF64;
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    if ((isNull1 && vv1 == col1[i]) || (isNull2 && vv2 == col2[i]))
                        res[i] = res_v;
                    else
                        res[i] = (short)col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    res[i] = (short)col1[i] % col2[i];
                }
            }
        }
        /// <summary>
        /// Short divisor, float result: every short-range remainder is exact in float, so no
        /// rounding occurs on the store.
        /// </summary>
        internal override void ApplyModulo(decimal[] col1, short[] col2, float[] res, int count)
        {
            if (_hasNullInput)
            {
                bool isNull1 = _info[0].AllowNull, isNull2 = _info[1].AllowNull;
                decimal vv1 = isNull1 ? _info[0].NullValue.DecimalValue : 0;
                short vv2 = isNull2 ? _info[1].NullValue.Int16Value : (short)0;
                float res_v = _infoOut.NullValue.VF32;
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    if ((isNull1 && vv1 == col1[i]) || (isNull2 && vv2 == col2[i]))
                        res[i] = res_v;
                    else
                        res[i] = (short)col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    res[i] = (short)col1[i] % col2[i];
                }
            }
        }
        /// <summary>
        /// Short divisor, decimal result: 99.99m and 7 give (short)99.99m = 99, then 99 % 7 = 1,
        /// stored as 1m.
        /// </summary>
        internal override void ApplyModulo(decimal[] col1, short[] col2, decimal[] res, int count)
        {
            if (_hasNullInput)
            {
                bool isNull1 = _info[0].AllowNull, isNull2 = _info[1].AllowNull;
                decimal vv1 = isNull1 ? _info[0].NullValue.DecimalValue : 0;
                short vv2 = isNull2 ? _info[1].NullValue.Int16Value : (short)0;
                decimal res_v = _infoOut.NullValue.DecimalValue;
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    if ((isNull1 && vv1 == col1[i]) || (isNull2 && vv2 == col2[i]))
                        res[i] = res_v;
                    else
                        res[i] = (decimal)((short)col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    res[i] = (decimal)((short)col1[i] % col2[i]);
                }
            }
        }
        /// <summary>
        /// Sbyte divisor, long result: col1 is cut to sbyte, so values outside -128 to 127 throw
        /// OverflowException; 127.99m and 10 give 127 % 10 = 7, widened to long.
        /// </summary>
        internal override void ApplyModulo(decimal[] col1, sbyte[] col2, long[] res, int count)
        {
            if (_hasNullInput)
            {
                bool isNull1 = _info[0].AllowNull, isNull2 = _info[1].AllowNull;
                decimal vv1 = isNull1 ? _info[0].NullValue.DecimalValue : 0;
                // The sbyte cast on 0 keeps the conditional's branches the same type as the
                // divisor column.
                sbyte vv2 = isNull2 ? _info[1].NullValue.SByteValue : (sbyte)0;
                long res_v = _infoOut.NullValue.Int64Value;
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    if ((isNull1 && vv1 == col1[i]) || (isNull2 && vv2 == col2[i]))
                        res[i] = res_v;
                    else
                        res[i] = (sbyte)col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    res[i] = (sbyte)col1[i] % col2[i];
                }
            }
        }
        /// <summary>
        /// Sbyte divisor, int result: both sbyte operands are promoted to int before %, so the
        /// remainder stores directly.
        /// </summary>
        internal override void ApplyModulo(decimal[] col1, sbyte[] col2, int[] res, int count)
        {
            if (_hasNullInput)
            {
                bool isNull1 = _info[0].AllowNull, isNull2 = _info[1].AllowNull;
                decimal vv1 = isNull1 ? _info[0].NullValue.DecimalValue : 0;
                sbyte vv2 = isNull2 ? _info[1].NullValue.SByteValue : (sbyte)0;
                int res_v = _infoOut.NullValue.Int32Value;
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    if ((isNull1 && vv1 == col1[i]) || (isNull2 && vv2 == col2[i]))
                        res[i] = res_v;
                    else
                        res[i] = (sbyte)col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    res[i] = (sbyte)col1[i] % col2[i];
                }
            }
        }
        /// <summary>
        /// Sbyte divisor, short result: -50.7m and 8 give (sbyte)-50.7m = -50, then -50 % 8 = -2,
        /// cast to short.
        /// </summary>
        internal override void ApplyModulo(decimal[] col1, sbyte[] col2, short[] res, int count)
        {
            if (_hasNullInput)
            {
                bool isNull1 = _info[0].AllowNull, isNull2 = _info[1].AllowNull;
                decimal vv1 = isNull1 ? _info[0].NullValue.DecimalValue : 0;
                sbyte vv2 = isNull2 ? _info[1].NullValue.SByteValue : (sbyte)0;
                short res_v = _infoOut.NullValue.Int16Value;
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    if ((isNull1 && vv1 == col1[i]) || (isNull2 && vv2 == col2[i]))
                        res[i] = res_v;
                    else
                        res[i] = (short)((sbyte)col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    res[i] = (short)((sbyte)col1[i] % col2[i]);
                }
            }
        }
        /// <summary>
        /// Sbyte divisor and sbyte result: the remainder of two sbytes has magnitude at most 127,
        /// so the cast back from int is lossless; -128m and -1 give 0.
        /// </summary>
        internal override void ApplyModulo(decimal[] col1, sbyte[] col2, sbyte[] res, int count)
        {
            if (_hasNullInput)
            {
                bool isNull1 = _info[0].AllowNull, isNull2 = _info[1].AllowNull;
                decimal vv1 = isNull1 ? _info[0].NullValue.DecimalValue : 0;
                sbyte vv2 = isNull2 ? _info[1].NullValue.SByteValue : (sbyte)0;
                sbyte res_v = _infoOut.NullValue.SByteValue;
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    if ((isNull1 && vv1 == col1[i]) || (isNull2 && vv2 == col2[i]))
                        res[i] = res_v;
                    else
                        res[i] = (sbyte)((sbyte)col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    res[i] = (sbyte)((sbyte)col1[i] % col2[i]);
                }
            }
        }
        /// <summary>
        /// Sbyte divisor, byte result with the ByteValue sentinel; 100m and 30 give 100 % 30 = 10,
        /// cast to byte.
        /// </summary>
        internal override void ApplyModulo(decimal[] col1, sbyte[] col2, byte[] res, int count)
        {
            if (_hasNullInput)
            {
                bool isNull1 = _info[0].AllowNull, isNull2 = _info[1].AllowNull;
                decimal vv1 = isNull1 ? _info[0].NullValue.DecimalValue : 0;
                sbyte vv2 = isNull2 ? _info[1].NullValue.SByteValue : (sbyte)0;
                byte res_v = _infoOut.NullValue.ByteValue;
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    if ((isNull1 && vv1 == col1[i]) || (isNull2 && vv2 == col2[i]))
                        res[i] = res_v;
                    else
                        res[i] = (byte)((sbyte)col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    res[i] = (byte)((sbyte)col1[i] % col2[i]);
                }
            }
        }
        /// <summary>
        /// Sbyte divisor, char result: 65.2m and 100 give 65 % 100 = 65, stored as the char with
        /// code 65.
        /// </summary>
        internal override void ApplyModulo(decimal[] col1, sbyte[] col2, char[] res, int count)
        {
            if (_hasNullInput)
            {
                bool isNull1 = _info[0].AllowNull, isNull2 = _info[1].AllowNull;
                decimal vv1 = isNull1 ? _info[0].NullValue.DecimalValue : 0;
                sbyte vv2 = isNull2 ? _info[1].NullValue.SByteValue : (sbyte)0;
                char res_v = _infoOut.NullValue.VC;
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    if ((isNull1 && vv1 == col1[i]) || (isNull2 && vv2 == col2[i]))
                        res[i] = res_v;
                    else
                        res[i] = (char)((sbyte)col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    res[i] = (char)((sbyte)col1[i] % col2[i]);
                }
            }
        }
        /// <summary>
        /// Sbyte divisor, double result: the int remainder widens implicitly to double.
        /// </summary>
        internal override void ApplyModulo(decimal[] col1, sbyte[] col2, double[] res, int count)
        {
            if (_hasNullInput)
            {
                bool isNull1 = _info[0].AllowNull, isNull2 = _info[1].AllowNull;
                decimal vv1 = isNull1 ? _info[0].NullValue.DecimalValue : 0;
                sbyte vv2 = isNull2 ? _info[1].NullValue.SByteValue : (sbyte)0;
                double res_v = _infoOut.NullValue.VF64;
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    if ((isNull1 && vv1 == col1[i]) || (isNull2 && vv2 == col2[i]))
                        res[i] = res_v;
                    else
                        res[i] = (sbyte)col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    res[i] = (sbyte)col1[i] % col2[i];
                }
            }
        }
        /// <summary>
        /// Sbyte divisor, float result: every remainder here fits exactly in float.
        /// </summary>
        internal override void ApplyModulo(decimal[] col1, sbyte[] col2, float[] res, int count)
        {
            if (_hasNullInput)
            {
                bool isNull1 = _info[0].AllowNull, isNull2 = _info[1].AllowNull;
                decimal vv1 = isNull1 ? _info[0].NullValue.DecimalValue : 0;
                sbyte vv2 = isNull2 ? _info[1].NullValue.SByteValue : (sbyte)0;
                float res_v = _infoOut.NullValue.VF32;
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    if ((isNull1 && vv1 == col1[i]) || (isNull2 && vv2 == col2[i]))
                        res[i] = res_v;
                    else
                        res[i] = (sbyte)col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    res[i] = (sbyte)col1[i] % col2[i];
                }
            }
        }
        /// <summary>
        /// Sbyte divisor, decimal result: the remainder is rebuilt as a whole decimal, so 12.5m and
        /// 5 give 2m.
        /// </summary>
        internal override void ApplyModulo(decimal[] col1, sbyte[] col2, decimal[] res, int count)
        {
            if (_hasNullInput)
            {
                bool isNull1 = _info[0].AllowNull, isNull2 = _info[1].AllowNull;
                decimal vv1 = isNull1 ? _info[0].NullValue.DecimalValue : 0;
                sbyte vv2 = isNull2 ? _info[1].NullValue.SByteValue : (sbyte)0;
                decimal res_v = _infoOut.NullValue.DecimalValue;
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    if ((isNull1 && vv1 == col1[i]) || (isNull2 && vv2 == col2[i]))
                        res[i] = res_v;
                    else
                        res[i] = (decimal)((sbyte)col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    res[i] = (decimal)((sbyte)col1[i] % col2[i]);
                }
            }
        }
        /// <summary>
        /// Byte divisor, long result: col1 is cut to byte, so after truncation it must lie from 0
        /// to 255 or the cast throws OverflowException; byte % byte is computed in int, giving a
        /// remainder from 0 up to one below the divisor, for example 200.9m and 7 give 200 % 7 = 4.
        /// </summary>
        internal override void ApplyModulo(decimal[] col1, byte[] col2, long[] res, int count)
        {
            if (_hasNullInput)
            {
                bool isNull1 = _info[0].AllowNull, isNull2 = _info[1].AllowNull;
                decimal vv1 = isNull1 ? _info[0].NullValue.DecimalValue : 0;
                // The byte cast on 0 keeps the conditional typed as byte to match the divisor
                // column.
                byte vv2 = isNull2 ? _info[1].NullValue.ByteValue : (byte)0;
                long res_v = _infoOut.NullValue.Int64Value;
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    if ((isNull1 && vv1 == col1[i]) || (isNull2 && vv2 == col2[i]))
                        res[i] = res_v;
                    else
                        res[i] = (byte)col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    res[i] = (byte)col1[i] % col2[i];
                }
            }
        }
        /// <summary>
        /// Byte divisor, int result: the promoted int remainder stores without a cast; 255m and 16
        /// give 15.
        /// </summary>
        internal override void ApplyModulo(decimal[] col1, byte[] col2, int[] res, int count)
        {
            if (_hasNullInput)
            {
                bool isNull1 = _info[0].AllowNull, isNull2 = _info[1].AllowNull;
                decimal vv1 = isNull1 ? _info[0].NullValue.DecimalValue : 0;
                byte vv2 = isNull2 ? _info[1].NullValue.ByteValue : (byte)0;
                int res_v = _infoOut.NullValue.Int32Value;
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    if ((isNull1 && vv1 == col1[i]) || (isNull2 && vv2 == col2[i]))
                        res[i] = res_v;
                    else
                        res[i] = (byte)col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    res[i] = (byte)col1[i] % col2[i];
                }
            }
        }
        /// <summary>
        /// Byte divisor, short result: 250.1m and 100 give 250 % 100 = 50, cast to short.
        /// </summary>
        internal override void ApplyModulo(decimal[] col1, byte[] col2, short[] res, int count)
        {
            if (_hasNullInput)
            {
                bool isNull1 = _info[0].AllowNull, isNull2 = _info[1].AllowNull;
                decimal vv1 = isNull1 ? _info[0].NullValue.DecimalValue : 0;
                byte vv2 = isNull2 ? _info[1].NullValue.ByteValue : (byte)0;
                short res_v = _infoOut.NullValue.Int16Value;
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    if ((isNull1 && vv1 == col1[i]) || (isNull2 && vv2 == col2[i]))
                        res[i] = res_v;
                    else
                        res[i] = (short)((byte)col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    res[i] = (short)((byte)col1[i] % col2[i]);
                }
            }
        }
        /// <summary>
        /// Byte divisor, sbyte result with the SByteValue sentinel; 200m and 150 give 200 % 150 =
        /// 50, cast to sbyte as 50.
        /// </summary>
        internal override void ApplyModulo(decimal[] col1, byte[] col2, sbyte[] res, int count)
        {
            if (_hasNullInput)
            {
                bool isNull1 = _info[0].AllowNull, isNull2 = _info[1].AllowNull;
                decimal vv1 = isNull1 ? _info[0].NullValue.DecimalValue : 0;
                byte vv2 = isNull2 ? _info[1].NullValue.ByteValue : (byte)0;
                sbyte res_v = _infoOut.NullValue.SByteValue;
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    if ((isNull1 && vv1 == col1[i]) || (isNull2 && vv2 == col2[i]))
                        res[i] = res_v;
                    else
                        res[i] = (sbyte)((byte)col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelToken; i++)
                {
                    res[i] = (sbyte)((byte)col1[i] % col2[i]);
                }
            }
        }
    }
}
