/*
 * Subtracts one column array from another element by element, writing each difference into a
 * result array of a chosen numeric or char type, for left operands of short or sbyte and right
 * operands of float, decimal, long, int or short. Every overload follows one pattern. When
 * _anyNull is set, it reads per-column null sentinels from _fields[0] and _fields[1] and the
 * result sentinel from _exp, and any row whose operand matches its column's sentinel gets the
 * result sentinel instead of a difference. Otherwise a bare loop subtracts every row. Each loop
 * rechecks _canceled before every row, so a cancel stops writing partway and leaves later result
 * slots as they were.
 */
namespace C1.DataEngine
{
    /// <summary>
    /// The overloads differ only in operand and result element types. Each one indexes col1, col2
    /// and res from 0 up to count, so all three arrays must hold at least count elements, or
    /// indexing throws IndexOutOfRangeException.
    /// </summary>
    internal class SubtractBinary : BinaryArrayOperation
    {
        #region op col

        /// <summary>
        /// The short operand is promoted to float, so the difference is computed at float precision
        /// and only then widened to double; for example 3 minus 0.5f gives 2.5f, stored as 2.5.
        /// </summary>
        internal override void Subtract(short[] col1, float[] col2, double[] res, int count)
        {
            // _anyNull picks the slower path that compares operands against sentinels; when it is
            // false no comparison is made, so a value that happens to equal a sentinel is
            // subtracted like any other.
            if (_anyNull)
            {
                // AllowNull is read once before the loop, so each row only tests local values.
                bool allowNull1 = _fields[0].AllowNull,
                    allowNull2 = _fields[1].AllowNull;
                // When a column allows no nulls its sentinel gets a default value only so the
                // local is assigned; the short-circuit on allowNull1 means it is never compared.
                short null1 = allowNull1 ? _fields[0].NullValue.Int16Value : default(short);
                float null2 = allowNull2 ? _fields[1].NullValue.SingleValue : default(float);
                // The result sentinel comes from the expression, not from either input, so a null
                // row takes the output column's own null marker.
                double nullRes = _exp.NullValue.DoubleValue;
                // count bounds the rows, so zero writes nothing; the _canceled test is part of the
                // loop condition, so a cancel between rows ends the loop and the method returns
                // normally.
                for (int i = 0; i < count && !_canceled; i++)
                {
                    // One null operand is enough to make the row null; the left test runs first
                    // and the right test is skipped when the left already matched.
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                // Same arithmetic as the null path, with no sentinel comparison at all.
                for (int i = 0; i < count && !_canceled; i++)
                    res[i] = col1[i] - col2[i];
            }
        }

        /// <summary>
        /// The float difference is stored as is; the cast only restates the type the subtraction
        /// already yields.
        /// </summary>
        internal override void Subtract(short[] col1, float[] col2, float[] res, int count)
        {
            if (_anyNull)
            {
                bool allowNull1 = _fields[0].AllowNull,
                    allowNull2 = _fields[1].AllowNull;
                short null1 = allowNull1 ? _fields[0].NullValue.Int16Value : default(short);
                float null2 = allowNull2 ? _fields[1].NullValue.SingleValue : default(float);
                // The result sentinel is read as float to match the element type of res.
                float nullRes = _exp.NullValue.SingleValue;
                for (int i = 0; i < count && !_canceled; i++)
                {
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (float)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_canceled; i++)
                    res[i] = (float)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// The float difference goes to decimal through an explicit cast, which throws
        /// OverflowException if the value is NaN, infinite or beyond the decimal range; for example
        /// 7 minus 1.5f gives 5.5f and stores 5.5m.
        /// </summary>
        internal override void Subtract(short[] col1, float[] col2, decimal[] res, int count)
        {
            if (_anyNull)
            {
                bool allowNull1 = _fields[0].AllowNull,
                    allowNull2 = _fields[1].AllowNull;
                short null1 = allowNull1 ? _fields[0].NullValue.Int16Value : default(short);
                float null2 = allowNull2 ? _fields[1].NullValue.SingleValue : default(float);
                decimal nullRes = _exp.NullValue.DecimalValue;
                for (int i = 0; i < count && !_canceled; i++)
                {
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_canceled; i++)
                    res[i] = (decimal)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// The decimal operand is cast to short before subtracting, which truncates toward zero and
        /// throws OverflowException outside the short range; 10 minus 2.7m becomes 10 minus 2 and
        /// stores 8, while 10 minus -2.7m stores 12. The int difference then widens exactly to
        /// long.
        /// </summary>
        internal override void Subtract(short[] col1, decimal[] col2, long[] res, int count)
        {
            if (_anyNull)
            {
                bool allowNull1 = _fields[0].AllowNull,
                    allowNull2 = _fields[1].AllowNull;
                short null1 = allowNull1 ? _fields[0].NullValue.Int16Value : default(short);
                // decimal.Zero fills the unused right sentinel, just as default(short) does for
                // the left column; allowNull2 keeps it from being compared.
                decimal null2 = allowNull2 ? _fields[1].NullValue.DecimalValue : decimal.Zero;
                long nullRes = _exp.NullValue.Int64Value;
                for (int i = 0; i < count && !_canceled; i++)
                {
                    // The sentinel test compares the original decimal before truncation, so an
                    // operand of 2.7m does not match a sentinel of 2m even though both subtract as
                    // 2.
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = col1[i] - (short)col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_canceled; i++)
                    res[i] = col1[i] - (short)col2[i];
            }
        }

        /// <summary>
        /// The short-by-short difference is computed in int and always fits, since it lies between
        /// -65535 and 65535, so the stored result is exact.
        /// </summary>
        internal override void Subtract(short[] col1, decimal[] col2, int[] res, int count)
        {
            if (_anyNull)
            {
                bool allowNull1 = _fields[0].AllowNull,
                    allowNull2 = _fields[1].AllowNull;
                short null1 = allowNull1 ? _fields[0].NullValue.Int16Value : default(short);
                decimal null2 = allowNull2 ? _fields[1].NullValue.DecimalValue : decimal.Zero;
                int nullRes = _exp.NullValue.Int32Value;
                for (int i = 0; i < count && !_canceled; i++)
                {
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = col1[i] - (short)col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_canceled; i++)
                    res[i] = col1[i] - (short)col2[i];
            }
        }

        /// <summary>
        /// The int difference is narrowed to short; without overflow checking only the low 16 bits
        /// remain, so 30000 minus -10000m gives 40000 and stores -25536.
        /// </summary>
        internal override void Subtract(short[] col1, decimal[] col2, short[] res, int count)
        {
            if (_anyNull)
            {
                bool allowNull1 = _fields[0].AllowNull,
                    allowNull2 = _fields[1].AllowNull;
                short null1 = allowNull1 ? _fields[0].NullValue.Int16Value : default(short);
                decimal null2 = allowNull2 ? _fields[1].NullValue.DecimalValue : decimal.Zero;
                short nullRes = _exp.NullValue.Int16Value;
                for (int i = 0; i < count && !_canceled; i++)
                {
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (short)(col1[i] - (short)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_canceled; i++)
                    res[i] = (short)(col1[i] - (short)col2[i]);
            }
        }

        /// <summary>
        /// Narrowing to sbyte keeps only the low 8 bits when overflow isn't checked; for example
        /// 200 minus 0m gives 200, stored as -56.
        /// </summary>
        internal override void Subtract(short[] col1, decimal[] col2, sbyte[] res, int count)
        {
            if (_anyNull)
            {
                bool allowNull1 = _fields[0].AllowNull,
                    allowNull2 = _fields[1].AllowNull;
                short null1 = allowNull1 ? _fields[0].NullValue.Int16Value : default(short);
                decimal null2 = allowNull2 ? _fields[1].NullValue.DecimalValue : decimal.Zero;
                sbyte nullRes = _exp.NullValue.SByteValue;
                for (int i = 0; i < count && !_canceled; i++)
                {
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (sbyte)(col1[i] - (short)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_canceled; i++)
                    res[i] = (sbyte)(col1[i] - (short)col2[i]);
            }
        }

        /// <summary>
        /// Narrowing to byte makes negative differences wrap when overflow isn't checked; for
        /// example 5 minus 8m gives -3, stored as 253.
        /// </summary>
        internal override void Subtract(short[] col1, decimal[] col2, byte[] res, int count)
        {
            if (_anyNull)
            {
                bool allowNull1 = _fields[0].AllowNull,
                    allowNull2 = _fields[1].AllowNull;
                short null1 = allowNull1 ? _fields[0].NullValue.Int16Value : default(short);
                decimal null2 = allowNull2 ? _fields[1].NullValue.DecimalValue : decimal.Zero;
                byte nullRes = _exp.NullValue.ByteValue;
                for (int i = 0; i < count && !_canceled; i++)
                {
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (byte)(col1[i] - (short)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_canceled; i++)
                    res[i] = (byte)(col1[i] - (short)col2[i]);
            }
        }

        /// <summary>
        /// The int difference becomes a UTF-16 code unit, so 5 minus 8m gives -3 and, without
        /// overflow checking, stores code unit 65533.
        /// </summary>
        internal override void Subtract(short[] col1, decimal[] col2, char[] res, int count)
        {
            if (_anyNull)
            {
                bool allowNull1 = _fields[0].AllowNull,
                    allowNull2 = _fields[1].AllowNull;
                short null1 = allowNull1 ? _fields[0].NullValue.Int16Value : default(short);
                decimal null2 = allowNull2 ? _fields[1].NullValue.DecimalValue : decimal.Zero;
                char nullRes = _exp.NullValue.CharValue;
                for (int i = 0; i < count && !_canceled; i++)
                {
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (char)(col1[i] - (short)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_canceled; i++)
                    res[i] = (char)(col1[i] - (short)col2[i]);
            }
        }

        /// <summary>
        /// The int difference converts to double exactly, but the right operand is still truncated
        /// first, so 10 minus 2.7m stores 8.0, not 7.3.
        /// </summary>
        internal override void Subtract(short[] col1, decimal[] col2, double[] res, int count)
        {
            if (_anyNull)
            {
                bool allowNull1 = _fields[0].AllowNull,
                    allowNull2 = _fields[1].AllowNull;
                short null1 = allowNull1 ? _fields[0].NullValue.Int16Value : default(short);
                decimal null2 = allowNull2 ? _fields[1].NullValue.DecimalValue : decimal.Zero;
                double nullRes = _exp.NullValue.DoubleValue;
                for (int i = 0; i < count && !_canceled; i++)
                {
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = col1[i] - (short)col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_canceled; i++)
                    res[i] = col1[i] - (short)col2[i];
            }
        }

        /// <summary>
        /// The int difference converts implicitly to float, and every value in its range of plus or
        /// minus 65535 is represented exactly.
        /// </summary>
        internal override void Subtract(short[] col1, decimal[] col2, float[] res, int count)
        {
            if (_anyNull)
            {
                bool allowNull1 = _fields[0].AllowNull,
                    allowNull2 = _fields[1].AllowNull;
                short null1 = allowNull1 ? _fields[0].NullValue.Int16Value : default(short);
                decimal null2 = allowNull2 ? _fields[1].NullValue.DecimalValue : decimal.Zero;
                float nullRes = _exp.NullValue.SingleValue;
                for (int i = 0; i < count && !_canceled; i++)
                {
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = col1[i] - (short)col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_canceled; i++)
                    res[i] = col1[i] - (short)col2[i];
            }
        }

        /// <summary>
        /// Truncation of the decimal operand happens before the subtraction, so even with a decimal
        /// result 10 minus 2.7m stores 8m, not 7.3m.
        /// </summary>
        internal override void Subtract(short[] col1, decimal[] col2, decimal[] res, int count)
        {
            if (_anyNull)
            {
                bool allowNull1 = _fields[0].AllowNull,
                    allowNull2 = _fields[1].AllowNull;
                short null1 = allowNull1 ? _fields[0].NullValue.Int16Value : default(short);
                decimal null2 = allowNull2 ? _fields[1].NullValue.DecimalValue : decimal.Zero;
                decimal nullRes = _exp.NullValue.DecimalValue;
                for (int i = 0; i < count && !_canceled; i++)
                {
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (decimal)(col1[i] - (short)col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_canceled; i++)
                    res[i] = (decimal)(col1[i] - (short)col2[i]);
            }
        }

        /// <summary>
        /// The sbyte operand is promoted to long and the subtraction is done in long, so the result
        /// needs no conversion.
        /// </summary>
        internal override void Subtract(sbyte[] col1, long[] col2, long[] res, int count)
        {
            if (_anyNull)
            {
                bool allowNull1 = _fields[0].AllowNull,
                    allowNull2 = _fields[1].AllowNull;
                // default(sbyte) fills the left sentinel when the column allows no nulls; the
                // allowNull1 test keeps it from ever being compared.
                sbyte null1 = allowNull1 ? _fields[0].NullValue.SByteValue : default(sbyte);
                // Zero fills the right sentinel when that column allows no nulls; allowNull2 keeps
                // it from being read in the loop.
                long null2 = allowNull2 ? _fields[1].NullValue.Int64Value : 0;
                long nullRes = _exp.NullValue.Int64Value;
                for (int i = 0; i < count && !_canceled; i++)
                {
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_canceled; i++)
                    res[i] = col1[i] - col2[i];
            }
        }

        /// <summary>
        /// The long difference is cast to int; without overflow checking only the low 32 bits
        /// remain, so 1 minus -4294967296 gives 4294967297 and stores 1.
        /// </summary>
        internal override void Subtract(sbyte[] col1, long[] col2, int[] res, int count)
        {
            if (_anyNull)
            {
                bool allowNull1 = _fields[0].AllowNull,
                    allowNull2 = _fields[1].AllowNull;
                sbyte null1 = allowNull1 ? _fields[0].NullValue.SByteValue : default(sbyte);
                long null2 = allowNull2 ? _fields[1].NullValue.Int64Value : 0;
                int nullRes = _exp.NullValue.Int32Value;
                for (int i = 0; i < count && !_canceled; i++)
                {
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (int)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_canceled; i++)
                    res[i] = (int)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Narrowing to short keeps the low 16 bits when overflow isn't checked; 0 minus -40000
        /// gives 40000, stored as -25536.
        /// </summary>
        internal override void Subtract(sbyte[] col1, long[] col2, short[] res, int count)
        {
            if (_anyNull)
            {
                bool allowNull1 = _fields[0].AllowNull,
                    allowNull2 = _fields[1].AllowNull;
                sbyte null1 = allowNull1 ? _fields[0].NullValue.SByteValue : default(sbyte);
                long null2 = allowNull2 ? _fields[1].NullValue.Int64Value : 0;
                short nullRes = _exp.NullValue.Int16Value;
                for (int i = 0; i < count && !_canceled; i++)
                {
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (short)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_canceled; i++)
                    res[i] = (short)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Narrowing to sbyte keeps the low 8 bits when overflow isn't checked; -128 minus 1 gives
        /// -129, stored as 127.
        /// </summary>
        internal override void Subtract(sbyte[] col1, long[] col2, sbyte[] res, int count)
        {
            if (_anyNull)
            {
                bool allowNull1 = _fields[0].AllowNull,
                    allowNull2 = _fields[1].AllowNull;
                sbyte null1 = allowNull1 ? _fields[0].NullValue.SByteValue : default(sbyte);
                long null2 = allowNull2 ? _fields[1].NullValue.Int64Value : 0;
                sbyte nullRes = _exp.NullValue.SByteValue;
                for (int i = 0; i < count && !_canceled; i++)
                {
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_canceled; i++)
                    res[i] = (sbyte)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Narrowing to byte keeps the low 8 bits when overflow isn't checked; 0 minus 1 gives -1,
        /// stored as 255.
        /// </summary>
        internal override void Subtract(sbyte[] col1, long[] col2, byte[] res, int count)
        {
            if (_anyNull)
            {
                bool allowNull1 = _fields[0].AllowNull,
                    allowNull2 = _fields[1].AllowNull;
                sbyte null1 = allowNull1 ? _fields[0].NullValue.SByteValue : default(sbyte);
                long null2 = allowNull2 ? _fields[1].NullValue.Int64Value : 0;
                byte nullRes = _exp.NullValue.ByteValue;
                for (int i = 0; i < count && !_canceled; i++)
                {
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (byte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_canceled; i++)
                    res[i] = (byte)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Casting to char keeps the low 16 bits as a code unit when overflow isn't checked; 0
        /// minus 1 stores code unit 65535.
        /// </summary>
        internal override void Subtract(sbyte[] col1, long[] col2, char[] res, int count)
        {
            if (_anyNull)
            {
                bool allowNull1 = _fields[0].AllowNull,
                    allowNull2 = _fields[1].AllowNull;
                sbyte null1 = allowNull1 ? _fields[0].NullValue.SByteValue : default(sbyte);
                long null2 = allowNull2 ? _fields[1].NullValue.Int64Value : 0;
                char nullRes = _exp.NullValue.CharValue;
                for (int i = 0; i < count && !_canceled; i++)
                {
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (char)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_canceled; i++)
                    res[i] = (char)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// The long difference converts implicitly to double, which is exact only up to 2 to the
        /// 53rd in magnitude; larger differences round to the nearest representable double.
        /// </summary>
        internal override void Subtract(sbyte[] col1, long[] col2, double[] res, int count)
        {
            if (_anyNull)
            {
                bool allowNull1 = _fields[0].AllowNull,
                    allowNull2 = _fields[1].AllowNull;
                sbyte null1 = allowNull1 ? _fields[0].NullValue.SByteValue : default(sbyte);
                long null2 = allowNull2 ? _fields[1].NullValue.Int64Value : 0;
                double nullRes = _exp.NullValue.DoubleValue;
                for (int i = 0; i < count && !_canceled; i++)
                {
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_canceled; i++)
                    res[i] = col1[i] - col2[i];
            }
        }

        /// <summary>
        /// The long difference converts implicitly to float, exact only up to 2 to the 24th in
        /// magnitude; for example 0 minus -16777217 gives 16777217, stored as 16777216.
        /// </summary>
        internal override void Subtract(sbyte[] col1, long[] col2, float[] res, int count)
        {
            if (_anyNull)
            {
                bool allowNull1 = _fields[0].AllowNull,
                    allowNull2 = _fields[1].AllowNull;
                sbyte null1 = allowNull1 ? _fields[0].NullValue.SByteValue : default(sbyte);
                long null2 = allowNull2 ? _fields[1].NullValue.Int64Value : 0;
                float nullRes = _exp.NullValue.SingleValue;
                for (int i = 0; i < count && !_canceled; i++)
                {
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_canceled; i++)
                    res[i] = col1[i] - col2[i];
            }
        }

        /// <summary>
        /// Every long value fits in decimal, so the cast only changes representation and the stored
        /// value equals the long difference.
        /// </summary>
        internal override void Subtract(sbyte[] col1, long[] col2, decimal[] res, int count)
        {
            if (_anyNull)
            {
                bool allowNull1 = _fields[0].AllowNull,
                    allowNull2 = _fields[1].AllowNull;
                sbyte null1 = allowNull1 ? _fields[0].NullValue.SByteValue : default(sbyte);
                long null2 = allowNull2 ? _fields[1].NullValue.Int64Value : 0;
                decimal nullRes = _exp.NullValue.DecimalValue;
                for (int i = 0; i < count && !_canceled; i++)
                {
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_canceled; i++)
                    res[i] = (decimal)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Both operands promote to int, the subtraction runs in int, and only the finished int
        /// result is widened to long.
        /// </summary>
        internal override void Subtract(sbyte[] col1, int[] col2, long[] res, int count)
        {
            if (_anyNull)
            {
                bool allowNull1 = _fields[0].AllowNull,
                    allowNull2 = _fields[1].AllowNull;
                sbyte null1 = allowNull1 ? _fields[0].NullValue.SByteValue : default(sbyte);
                // Zero fills the right sentinel when the column allows no nulls; the allowNull2
                // test keeps it from being compared.
                int null2 = allowNull2 ? _fields[1].NullValue.Int32Value : 0;
                long nullRes = _exp.NullValue.Int64Value;
                for (int i = 0; i < count && !_canceled; i++)
                {
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_canceled; i++)
                    res[i] = col1[i] - col2[i];
            }
        }

        /// <summary>
        /// The int difference is stored directly, with no conversion.
        /// </summary>
        internal override void Subtract(sbyte[] col1, int[] col2, int[] res, int count)
        {
            if (_anyNull)
            {
                bool allowNull1 = _fields[0].AllowNull,
                    allowNull2 = _fields[1].AllowNull;
                sbyte null1 = allowNull1 ? _fields[0].NullValue.SByteValue : default(sbyte);
                int null2 = allowNull2 ? _fields[1].NullValue.Int32Value : 0;
                int nullRes = _exp.NullValue.Int32Value;
                for (int i = 0; i < count && !_canceled; i++)
                {
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_canceled; i++)
                    res[i] = col1[i] - col2[i];
            }
        }

        /// <summary>
        /// Narrowing the int difference to short keeps the low 16 bits when overflow isn't checked;
        /// 0 minus 40000 gives -40000, stored as 25536.
        /// </summary>
        internal override void Subtract(sbyte[] col1, int[] col2, short[] res, int count)
        {
            if (_anyNull)
            {
                bool allowNull1 = _fields[0].AllowNull,
                    allowNull2 = _fields[1].AllowNull;
                sbyte null1 = allowNull1 ? _fields[0].NullValue.SByteValue : default(sbyte);
                int null2 = allowNull2 ? _fields[1].NullValue.Int32Value : 0;
                short nullRes = _exp.NullValue.Int16Value;
                for (int i = 0; i < count && !_canceled; i++)
                {
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (short)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_canceled; i++)
                    res[i] = (short)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Narrowing to sbyte keeps the low 8 bits when overflow isn't checked; 100 minus -100
        /// gives 200, stored as -56.
        /// </summary>
        internal override void Subtract(sbyte[] col1, int[] col2, sbyte[] res, int count)
        {
            if (_anyNull)
            {
                bool allowNull1 = _fields[0].AllowNull,
                    allowNull2 = _fields[1].AllowNull;
                sbyte null1 = allowNull1 ? _fields[0].NullValue.SByteValue : default(sbyte);
                int null2 = allowNull2 ? _fields[1].NullValue.Int32Value : 0;
                sbyte nullRes = _exp.NullValue.SByteValue;
                for (int i = 0; i < count && !_canceled; i++)
                {
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_canceled; i++)
                    res[i] = (sbyte)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Narrowing to byte keeps the low 8 bits when overflow isn't checked; 1 minus 2 gives -1,
        /// stored as 255.
        /// </summary>
        internal override void Subtract(sbyte[] col1, int[] col2, byte[] res, int count)
        {
            if (_anyNull)
            {
                bool allowNull1 = _fields[0].AllowNull,
                    allowNull2 = _fields[1].AllowNull;
                sbyte null1 = allowNull1 ? _fields[0].NullValue.SByteValue : default(sbyte);
                int null2 = allowNull2 ? _fields[1].NullValue.Int32Value : 0;
                byte nullRes = _exp.NullValue.ByteValue;
                for (int i = 0; i < count && !_canceled; i++)
                {
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (byte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_canceled; i++)
                    res[i] = (byte)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// The int difference becomes a UTF-16 code unit, keeping the low 16 bits when overflow
        /// isn't checked; 0 minus 1 stores code unit 65535.
        /// </summary>
        internal override void Subtract(sbyte[] col1, int[] col2, char[] res, int count)
        {
            if (_anyNull)
            {
                bool allowNull1 = _fields[0].AllowNull,
                    allowNull2 = _fields[1].AllowNull;
                sbyte null1 = allowNull1 ? _fields[0].NullValue.SByteValue : default(sbyte);
                int null2 = allowNull2 ? _fields[1].NullValue.Int32Value : 0;
                char nullRes = _exp.NullValue.CharValue;
                for (int i = 0; i < count && !_canceled; i++)
                {
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (char)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_canceled; i++)
                    res[i] = (char)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Every int converts to double exactly, so the stored value equals the int difference.
        /// </summary>
        internal override void Subtract(sbyte[] col1, int[] col2, double[] res, int count)
        {
            if (_anyNull)
            {
                bool allowNull1 = _fields[0].AllowNull,
                    allowNull2 = _fields[1].AllowNull;
                sbyte null1 = allowNull1 ? _fields[0].NullValue.SByteValue : default(sbyte);
                int null2 = allowNull2 ? _fields[1].NullValue.Int32Value : 0;
                double nullRes = _exp.NullValue.DoubleValue;
                for (int i = 0; i < count && !_canceled; i++)
                {
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_canceled; i++)
                    res[i] = col1[i] - col2[i];
            }
        }

        /// <summary>
        /// The int difference converts implicitly to float, exact only up to 2 to the 24th in
        /// magnitude; 0 minus -16777217 stores 16777216.
        /// </summary>
        internal override void Subtract(sbyte[] col1, int[] col2, float[] res, int count)
        {
            if (_anyNull)
            {
                bool allowNull1 = _fields[0].AllowNull,
                    allowNull2 = _fields[1].AllowNull;
                sbyte null1 = allowNull1 ? _fields[0].NullValue.SByteValue : default(sbyte);
                int null2 = allowNull2 ? _fields[1].NullValue.Int32Value : 0;
                float nullRes = _exp.NullValue.SingleValue;
                for (int i = 0; i < count && !_canceled; i++)
                {
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_canceled; i++)
                    res[i] = col1[i] - col2[i];
            }
        }

        /// <summary>
        /// The cast converts the int difference to decimal exactly; the subtraction itself has
        /// already been done in int.
        /// </summary>
        internal override void Subtract(sbyte[] col1, int[] col2, decimal[] res, int count)
        {
            if (_anyNull)
            {
                bool allowNull1 = _fields[0].AllowNull,
                    allowNull2 = _fields[1].AllowNull;
                sbyte null1 = allowNull1 ? _fields[0].NullValue.SByteValue : default(sbyte);
                int null2 = allowNull2 ? _fields[1].NullValue.Int32Value : 0;
                decimal nullRes = _exp.NullValue.DecimalValue;
                for (int i = 0; i < count && !_canceled; i++)
                {
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_canceled; i++)
                    res[i] = (decimal)(col1[i] - col2[i]);
            }
        }

        /// <summary>
        /// Both operands promote to int, and the difference always lies between -32895 and 32895,
        /// so widening to long gives the exact result; for example -128 minus 32767 stores -32895.
        /// </summary>
        internal override void Subtract(sbyte[] col1, short[] col2, long[] res, int count)
        {
            if (_anyNull)
            {
                bool allowNull1 = _fields[0].AllowNull,
                    allowNull2 = _fields[1].AllowNull;
                sbyte null1 = allowNull1 ? _fields[0].NullValue.SByteValue : default(sbyte);
                // default(short) fills the right sentinel when the column allows no nulls; the
                // allowNull2 test keeps it out of the comparison.
                short null2 = allowNull2 ? _fields[1].NullValue.Int16Value : default(short);
                long nullRes = _exp.NullValue.Int64Value;
                for (int i = 0; i < count && !_canceled; i++)
                {
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_canceled; i++)
                    res[i] = col1[i] - col2[i];
            }
        }

        /// <summary>
        /// The int difference is stored directly and is always exact, since the sbyte and short
        /// ranges keep it within plus or minus 32895.
        /// </summary>
        internal override void Subtract(sbyte[] col1, short[] col2, int[] res, int count)
        {
            if (_anyNull)
            {
                bool allowNull1 = _fields[0].AllowNull,
                    allowNull2 = _fields[1].AllowNull;
                sbyte null1 = allowNull1 ? _fields[0].NullValue.SByteValue : default(sbyte);
                short null2 = allowNull2 ? _fields[1].NullValue.Int16Value : default(short);
                int nullRes = _exp.NullValue.Int32Value;
                for (int i = 0; i < count && !_canceled; i++)
                {
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !_canceled; i++)
                    res[i] = col1[i] - col2[i];
            }
        }

        /// <summary>
        /// Unlike the wider results, the difference here can leave the short range; when overflow
        /// isn't checked, 127 minus -32768 gives 32895, stored as -32641.
        /// </summary>
        internal override void Subtract(sbyte[] col1, short[] col2, short[] res, int count)
        {
            if (_anyNull)
            {
                bool allowNull1 = _fields[0].AllowNull,
                    allowNull2 = _fields[1].AllowNull;
                sbyte null1 = allowNull1 ? _fields[0].NullValue.SByteValue : default(sbyte);
                short null2 = allowNull2 ? _fields[1].NullValue.Int16Value : default(short);
                short nullRes = _exp.NullValue.Int16Value;
                for (int i = 0; i < count && !_canceled; i++)
                {
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                        res[i] = nullRes;
                    else
                        res[i] = (short)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !_canceled; i++)
                    res[i] = (short)(col1[i] - col2[i]);
            }
        }
        #endregion
    }
}
