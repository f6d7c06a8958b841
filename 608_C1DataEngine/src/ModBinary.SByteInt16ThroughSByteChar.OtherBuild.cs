/*
 * Computes the remainder of an sbyte left column divided by a right column of short, sbyte, byte
 * or char values, row by row, into result arrays of many element types. Every Apply override has
 * two paths. When akj is true, it reads the null settings of f[0], f[1] and g once, then writes
 * g's null value for any row whose operand matches its column's null value; otherwise it computes
 * every row directly. Both paths check akk before each row and return at once when it is set. C#
 * promotes both operands to int, the remainder takes the dividend's sign, and an integer zero
 * divisor throws DivideByZeroException.
 */
namespace C1.DataEngine
{
    /// <summary>
    /// Each Apply override handles one combination of left, right and result array types, and the
    /// overload is chosen by the arrays passed in. Each writes res[i] from col1[i] and col2[i] at
    /// the same index for i below count, so every array must hold at least count elements or an
    /// IndexOutOfRangeException is thrown partway through.
    /// </summary>
    internal class ModBinary : BinaryArrayOperation
    {
        /// <summary>
        /// Short result: the remainder's magnitude never exceeds that of the sbyte dividend, so the
        /// cast to short keeps the value. For example, -7 % 3 gives -1 and 7 % -3 gives 1, because
        /// the sign follows the dividend.
        /// </summary>
        internal override void Apply(sbyte[] col1, short[] col2, short[] res, int count)
        {
            // akj is read only once, on entry, so a change to it during the loop does not switch a
            // running call from one path to the other.
            if (akj)
            {
                // Settings at index 0 describe col1 and settings at index 1 describe col2.
                // Swapping them would test each array against the other column's null value.
                bool leftNullable = base.f[0].AllowNull;
                bool rightNullable = base.f[1].AllowNull;
                // When a side does not allow null, its placeholder is 0, but the short-circuit in
                // the row test never compares it. A real 0 in that column is therefore still
                // computed.
                sbyte leftNull = leftNullable ? base.f[0].NullValue.SByteValue : (sbyte)0;
                short rightNull = rightNullable ? base.f[1].NullValue.Int16Value : (short)0;
                // The result null value is fetched once here rather than on every row, so each row
                // costs only two comparisons before the arithmetic.
                short resultNull = base.g.NullValue.Int16Value;
                int i = 0;
                while (i < count)
                {
                    // akk is polled before every row, so a long run can stop midway. Rows from i
                    // onward keep whatever res held before the call.
                    if (akk)
                    {
                        return;
                    }
                    // A row is computed only when neither operand matches the null value of a
                    // nullable column. The sbyte and short values are compared as int, so a left
                    // null value of -1 matches only -1. For example, with f[1] nullable and a null
                    // value of 0, a row with col2 = 0 gets resultNull instead of throwing on the
                    // zero divisor.
                    if ((!leftNullable || leftNull != col1[i]) && (!rightNullable || rightNull != col2[i]))
                    {
                        res[i] = (short)(col1[i] % col2[i]);
                    }
                    else
                    {
                        // If either operand is null, the result is null; the stored value is
                        // resultNull itself, with no arithmetic applied.
                        res[i] = resultNull;
                    }
                    i++;
                }
                return;
            }
            // Without akj, every row is computed, and values equal to a column's null value are
            // treated as ordinary numbers. A 0 divisor throws DivideByZeroException, and rows
            // before it stay written.
            for (int j = 0; j < count; j++)
            {
                if (akk)
                {
                    return;
                }
                res[j] = (short)(col1[j] % col2[j]);
            }
        }
        /// <summary>
        /// Sbyte result: the remainder is no larger in magnitude than col1, which is itself an
        /// sbyte, so narrowing back to sbyte cannot change it. For example, -128 % 3 gives -2 and
        /// -128 % 200 gives -128.
        /// </summary>
        internal override void Apply(sbyte[] col1, short[] col2, sbyte[] res, int count)
        {
            if (akj)
            {
                bool leftNullable = base.f[0].AllowNull;
                bool rightNullable = base.f[1].AllowNull;
                sbyte leftNull = leftNullable ? base.f[0].NullValue.SByteValue : (sbyte)0;
                short rightNull = rightNullable ? base.f[1].NullValue.Int16Value : (short)0;
                // resultNull is typed to match res and is unrelated to the operand null values'
                // types; here both the left null value and the result null value are sbyte, but
                // they come from different settings.
                sbyte resultNull = base.g.NullValue.SByteValue;
                int i = 0;
                while (i < count)
                {
                    if (akk)
                    {
                        return;
                    }
                    if ((!leftNullable || leftNull != col1[i]) && (!rightNullable || rightNull != col2[i]))
                    {
                        res[i] = (sbyte)(col1[i] % col2[i]);
                    }
                    else
                    {
                        res[i] = resultNull;
                    }
                    i++;
                }
                return;
            }
            // The direct path follows the same stop rule as the null-aware one: rows written
            // before akk is seen are final, and the rest are untouched.
            for (int j = 0; j < count; j++)
            {
                if (akk)
                {
                    return;
                }
                res[j] = (sbyte)(col1[j] % col2[j]);
            }
        }
        /// <summary>
        /// Byte result: a negative remainder does not fit in a byte. Under C#'s default unchecked
        /// conversion, the cast keeps the low eight bits, so -7 % 3 = -1 is stored as 255. Only
        /// non-negative dividends store the plain remainder.
        /// </summary>
        internal override void Apply(sbyte[] col1, short[] col2, byte[] res, int count)
        {
            if (akj)
            {
                bool leftNullable = base.f[0].AllowNull;
                bool rightNullable = base.f[1].AllowNull;
                sbyte leftNull = leftNullable ? base.f[0].NullValue.SByteValue : (sbyte)0;
                short rightNull = rightNullable ? base.f[1].NullValue.Int16Value : (short)0;
                // The result null value is read as a byte and stored unchanged; it is never
                // checked against values that negative remainders wrap to.
                byte resultNull = base.g.NullValue.ByteValue;
                int i = 0;
                while (i < count)
                {
                    if (akk)
                    {
                        return;
                    }
                    if ((!leftNullable || leftNull != col1[i]) && (!rightNullable || rightNull != col2[i]))
                    {
                        // Dividing 7 by -3 gives 1, because the divisor's sign is ignored.
                        // Dividing -7 by 3 gives -1, which wraps to 255 as described for this
                        // overload.
                        res[i] = (byte)(col1[i] % col2[i]);
                    }
                    else
                    {
                        res[i] = resultNull;
                    }
                    i++;
                }
                return;
            }
            for (int j = 0; j < count; j++)
            {
                if (akk)
                {
                    return;
                }
                res[j] = (byte)(col1[j] % col2[j]);
            }
        }
        internal override void Apply(sbyte[] col1, short[] col2, char[] res, int count)
        {
            if (akj)
            {
                bool leftNullable = base.f[0].AllowNull;
                bool rightNullable = base.f[1].AllowNull;
                sbyte leftNull = leftNullable ? base.f[0].NullValue.SByteValue : (sbyte)0;
                short rightNull = rightNullable ? base.f[1].NullValue.Int16Value : (short)0;
                // A row with a null operand gets the CharValue of the result null value, written
                // directly without the int-to-char conversion used for computed rows.
                char resultNull = base.g.NullValue.CharValue;
                int i = 0;
                while (i < count)
                {
                    if (akk)
                    {
                        return;
                    }
                    if ((!leftNullable || leftNull != col1[i]) && (!rightNullable || rightNull != col2[i]))
                    {
                        res[i] = (char)(col1[i] % col2[i]);
                    }
                    else
                    {
                        res[i] = resultNull;
                    }
                    i++;
                }
                return;
            }
            for (int j = 0; j < count; j++)
            {
                if (akk)
                {
                    return;
                }
                res[j] = (char)(col1[j] % col2[j]);
            }
        }
        /// <summary>
        /// Double result: the remainder is still an integer remainder computed in int and then
        /// widened. So 7 % 2 gives 1.0, never a fractional value, and a zero divisor throws instead
        /// of giving NaN as a floating-point remainder would.
        /// </summary>
        internal override void Apply(sbyte[] col1, short[] col2, double[] res, int count)
        {
            if (akj)
            {
                bool leftNullable = base.f[0].AllowNull;
                bool rightNullable = base.f[1].AllowNull;
                sbyte leftNull = leftNullable ? base.f[0].NullValue.SByteValue : (sbyte)0;
                short rightNull = rightNullable ? base.f[1].NullValue.Int16Value : (short)0;
                // The result null value is read through member g of NullValue. Other overloads
                // read h, i, a or b, or a named property, according to the element type of res.
                double resultNull = base.g.NullValue.g;
                int i = 0;
                while (i < count)
                {
                    if (akk)
                    {
                        return;
                    }
                    if ((!leftNullable || leftNull != col1[i]) && (!rightNullable || rightNull != col2[i]))
                    {
                        // No cast is written because int converts implicitly to double. The
                        // remainder lies between -128 and 128, so the conversion is exact.
                        res[i] = col1[i] % col2[i];
                    }
                    else
                    {
                        res[i] = resultNull;
                    }
                    i++;
                }
                return;
            }
            for (int j = 0; j < count; j++)
            {
                if (akk)
                {
                    return;
                }
                res[j] = col1[j] % col2[j];
            }
        }
        /// <summary>
        /// Float result: the int remainder is bounded by the sbyte dividend, and float holds every
        /// integer in that range exactly, so the implicit conversion loses nothing. For example,
        /// -100 % 30 gives -10.0f.
        /// </summary>
        internal override void Apply(sbyte[] col1, short[] col2, float[] res, int count)
        {
            if (akj)
            {
                bool leftNullable = base.f[0].AllowNull;
                bool rightNullable = base.f[1].AllowNull;
                sbyte leftNull = leftNullable ? base.f[0].NullValue.SByteValue : (sbyte)0;
                short rightNull = rightNullable ? base.f[1].NullValue.Int16Value : (short)0;
                float resultNull = base.g.NullValue.h;
                int i = 0;
                while (i < count)
                {
                    if (akk)
                    {
                        return;
                    }
                    if ((!leftNullable || leftNull != col1[i]) && (!rightNullable || rightNull != col2[i]))
                    {
                        // Unlike the byte and char overloads, no negative remainder is altered
                        // here, because float keeps the sign: -7 % 3 is stored as -1.0f.
                        res[i] = col1[i] % col2[i];
                    }
                    else
                    {
                        res[i] = resultNull;
                    }
                    i++;
                }
                return;
            }
            for (int j = 0; j < count; j++)
            {
                if (akk)
                {
                    return;
                }
                res[j] = col1[j] % col2[j];
            }
        }
        /// <summary>
        /// Decimal result: the int remainder converts to decimal exactly, so -7 % 2 gives -1m. This
        /// overload names its indexes j and k rather than i and j, with unchanged logic.
        /// </summary>
        internal override void Apply(sbyte[] col1, short[] col2, decimal[] res, int count)
        {
            if (akj)
            {
                bool leftNullable = base.f[0].AllowNull;
                bool rightNullable = base.f[1].AllowNull;
                sbyte leftNull = leftNullable ? base.f[0].NullValue.SByteValue : (sbyte)0;
                short rightNull = rightNullable ? base.f[1].NullValue.Int16Value : (short)0;
                decimal resultNull = base.g.NullValue.i;
                int j = 0;
                while (j < count)
                {
                    if (akk)
                    {
                        return;
                    }
                    if ((!leftNullable || leftNull != col1[j]) && (!rightNullable || rightNull != col2[j]))
                    {
                        // The explicit decimal cast is applied after the remainder, so the
                        // division itself is integer arithmetic, not decimal arithmetic.
                        res[j] = (decimal)(col1[j] % col2[j]);
                    }
                    else
                    {
                        res[j] = resultNull;
                    }
                    j++;
                }
                return;
            }
            for (int k = 0; k < count; k++)
            {
                if (akk)
                {
                    return;
                }
                res[k] = (decimal)(col1[k] % col2[k]);
            }
        }
        /// <summary>
        /// Both operands are sbyte and are promoted to int before %, so -128 % -1 is computed in
        /// int and gives 0. Widening the result to long is exact.
        /// </summary>
        internal override void Apply(sbyte[] col1, sbyte[] col2, long[] res, int count)
        {
            if (akj)
            {
                bool leftNullable = base.f[0].AllowNull;
                bool rightNullable = base.f[1].AllowNull;
                sbyte leftNull = leftNullable ? base.f[0].NullValue.SByteValue : (sbyte)0;
                // col2 is sbyte in this group, so its null value is read as SByteValue rather than
                // Int16Value.
                sbyte rightNull = rightNullable ? base.f[1].NullValue.SByteValue : (sbyte)0;
                long resultNull = base.g.NullValue.a;
                int i = 0;
                while (i < count)
                {
                    if (akk)
                    {
                        return;
                    }
                    if ((!leftNullable || leftNull != col1[i]) && (!rightNullable || rightNull != col2[i]))
                    {
                        // The long cast only widens a value between -127 and 127. Example: 100 %
                        // -7 gives 2, since 100 = (-14)(-7) + 2.
                        res[i] = (long)(col1[i] % col2[i]);
                    }
                    else
                    {
                        res[i] = resultNull;
                    }
                    i++;
                }
                return;
            }
            for (int j = 0; j < count; j++)
            {
                if (akk)
                {
                    return;
                }
                res[j] = (long)(col1[j] % col2[j]);
            }
        }
        /// <summary>
        /// Int result: % on promoted operands already yields int, so the cast restates the type and
        /// changes no value.
        /// </summary>
        internal override void Apply(sbyte[] col1, sbyte[] col2, int[] res, int count)
        {
            if (akj)
            {
                bool leftNullable = base.f[0].AllowNull;
                bool rightNullable = base.f[1].AllowNull;
                sbyte leftNull = leftNullable ? base.f[0].NullValue.SByteValue : (sbyte)0;
                sbyte rightNull = rightNullable ? base.f[1].NullValue.SByteValue : (sbyte)0;
                int resultNull = base.g.NullValue.b;
                int i = 0;
                while (i < count)
                {
                    if (akk)
                    {
                        return;
                    }
                    // One null operand and two null operands are handled alike; either match makes
                    // the row resultNull, and the evaluation stops at the first one found.
                    if ((!leftNullable || leftNull != col1[i]) && (!rightNullable || rightNull != col2[i]))
                    {
                        res[i] = (int)(col1[i] % col2[i]);
                    }
                    else
                    {
                        res[i] = resultNull;
                    }
                    i++;
                }
                return;
            }
            for (int j = 0; j < count; j++)
            {
                if (akk)
                {
                    return;
                }
                res[j] = (int)(col1[j] % col2[j]);
            }
        }
        /// <summary>
        /// Short result from two sbyte operands: any remainder lies within sbyte range, so the
        /// short cast never truncates. -50 % 8 gives -2.
        /// </summary>
        internal override void Apply(sbyte[] col1, sbyte[] col2, short[] res, int count)
        {
            if (akj)
            {
                bool leftNullable = base.f[0].AllowNull;
                bool rightNullable = base.f[1].AllowNull;
                sbyte leftNull = leftNullable ? base.f[0].NullValue.SByteValue : (sbyte)0;
                sbyte rightNull = rightNullable ? base.f[1].NullValue.SByteValue : (sbyte)0;
                short resultNull = base.g.NullValue.Int16Value;
                int i = 0;
                while (i < count)
                {
                    if (akk)
                    {
                        return;
                    }
                    if ((!leftNullable || leftNull != col1[i]) && (!rightNullable || rightNull != col2[i]))
                    {
                        // The % operates on ints promoted from the two sbytes, not on shorts. Only
                        // the final value is narrowed to short.
                        res[i] = (short)(col1[i] % col2[i]);
                    }
                    else
                    {
                        res[i] = resultNull;
                    }
                    i++;
                }
                return;
            }
            for (int j = 0; j < count; j++)
            {
                if (akk)
                {
                    return;
                }
                res[j] = (short)(col1[j] % col2[j]);
            }
        }
        /// <summary>
        /// Sbyte operands and result: every value stays within sbyte. With col1 = 100 and col2 =
        /// -7, the remainder is 2 and is stored unchanged.
        /// </summary>
        internal override void Apply(sbyte[] col1, sbyte[] col2, sbyte[] res, int count)
        {
            if (akj)
            {
                bool leftNullable = base.f[0].AllowNull;
                bool rightNullable = base.f[1].AllowNull;
                sbyte leftNull = leftNullable ? base.f[0].NullValue.SByteValue : (sbyte)0;
                sbyte rightNull = rightNullable ? base.f[1].NullValue.SByteValue : (sbyte)0;
                sbyte resultNull = base.g.NullValue.SByteValue;
                int i = 0;
                while (i < count)
                {
                    if (akk)
                    {
                        return;
                    }
                    if ((!leftNullable || leftNull != col1[i]) && (!rightNullable || rightNull != col2[i]))
                    {
                        // The remainder cannot exceed the dividend's magnitude, so narrowing back
                        // to sbyte is lossless even though the arithmetic ran in int.
                        res[i] = (sbyte)(col1[i] % col2[i]);
                    }
                    else
                    {
                        res[i] = resultNull;
                    }
                    i++;
                }
                return;
            }
            for (int j = 0; j < count; j++)
            {
                if (akk)
                {
                    return;
                }
                res[j] = (sbyte)(col1[j] % col2[j]);
            }
        }
        /// <summary>
        /// Byte result from sbyte operands: -5 % 4 = -1 wraps to 255 under an unchecked conversion,
        /// while 5 % -4 = 1 stays 1 because the sign comes from the dividend.
        /// </summary>
        internal override void Apply(sbyte[] col1, sbyte[] col2, byte[] res, int count)
        {
            if (akj)
            {
                bool leftNullable = base.f[0].AllowNull;
                bool rightNullable = base.f[1].AllowNull;
                sbyte leftNull = leftNullable ? base.f[0].NullValue.SByteValue : (sbyte)0;
                sbyte rightNull = rightNullable ? base.f[1].NullValue.SByteValue : (sbyte)0;
                byte resultNull = base.g.NullValue.ByteValue;
                int i = 0;
                while (i < count)
                {
                    if (akk)
                    {
                        return;
                    }
                    if ((!leftNullable || leftNull != col1[i]) && (!rightNullable || rightNull != col2[i]))
                    {
                        // Only the dividend's sign decides whether wrapping happens here. A
                        // negative divisor alone still yields a non-negative stored byte.
                        res[i] = (byte)(col1[i] % col2[i]);
                    }
                    else
                    {
                        res[i] = resultNull;
                    }
                    i++;
                }
                return;
            }
            for (int j = 0; j < count; j++)
            {
                if (akk)
                {
                    return;
                }
                res[j] = (byte)(col1[j] % col2[j]);
            }
        }
        internal override void Apply(sbyte[] col1, sbyte[] col2, char[] res, int count)
        {
            if (akj)
            {
                bool leftNullable = base.f[0].AllowNull;
                bool rightNullable = base.f[1].AllowNull;
                sbyte leftNull = leftNullable ? base.f[0].NullValue.SByteValue : (sbyte)0;
                sbyte rightNull = rightNullable ? base.f[1].NullValue.SByteValue : (sbyte)0;
                char resultNull = base.g.NullValue.CharValue;
                int i = 0;
                while (i < count)
                {
                    if (akk)
                    {
                        return;
                    }
                    if ((!leftNullable || leftNull != col1[i]) && (!rightNullable || rightNull != col2[i]))
                    {
                        res[i] = (char)(col1[i] % col2[i]);
                    }
                    else
                    {
                        res[i] = resultNull;
                    }
                    i++;
                }
                return;
            }
            for (int j = 0; j < count; j++)
            {
                if (akk)
                {
                    return;
                }
                res[j] = (char)(col1[j] % col2[j]);
            }
        }
        /// <summary>
        /// Double result: -9 % 4 gives -1.0, because the sign follows the dividend and the division
        /// is integer division done in int before widening.
        /// </summary>
        internal override void Apply(sbyte[] col1, sbyte[] col2, double[] res, int count)
        {
            if (akj)
            {
                bool leftNullable = base.f[0].AllowNull;
                bool rightNullable = base.f[1].AllowNull;
                sbyte leftNull = leftNullable ? base.f[0].NullValue.SByteValue : (sbyte)0;
                sbyte rightNull = rightNullable ? base.f[1].NullValue.SByteValue : (sbyte)0;
                double resultNull = base.g.NullValue.g;
                int i = 0;
                while (i < count)
                {
                    if (akk)
                    {
                        return;
                    }
                    if ((!leftNullable || leftNull != col1[i]) && (!rightNullable || rightNull != col2[i]))
                    {
                        // An sbyte divisor of 0 throws DivideByZeroException here, even though res
                        // is a double array, because the remainder is taken before the conversion.
                        res[i] = col1[i] % col2[i];
                    }
                    else
                    {
                        res[i] = resultNull;
                    }
                    i++;
                }
                return;
            }
            for (int j = 0; j < count; j++)
            {
                if (akk)
                {
                    return;
                }
                res[j] = col1[j] % col2[j];
            }
        }
        /// <summary>
        /// Float result from two sbytes: the remainder range of -127 to 127 is exact in float, so
        /// stored values equal the integer remainders.
        /// </summary>
        internal override void Apply(sbyte[] col1, sbyte[] col2, float[] res, int count)
        {
            if (akj)
            {
                bool leftNullable = base.f[0].AllowNull;
                bool rightNullable = base.f[1].AllowNull;
                sbyte leftNull = leftNullable ? base.f[0].NullValue.SByteValue : (sbyte)0;
                sbyte rightNull = rightNullable ? base.f[1].NullValue.SByteValue : (sbyte)0;
                float resultNull = base.g.NullValue.h;
                int i = 0;
                while (i < count)
                {
                    if (akk)
                    {
                        return;
                    }
                    if ((!leftNullable || leftNull != col1[i]) && (!rightNullable || rightNull != col2[i]))
                    {
                        res[i] = col1[i] % col2[i];
                    }
                    else
                    {
                        res[i] = resultNull;
                    }
                    i++;
                }
                return;
            }
            for (int j = 0; j < count; j++)
            {
                if (akk)
                {
                    return;
                }
                res[j] = col1[j] % col2[j];
            }
        }
        /// <summary>
        /// Decimal result from two sbytes; as in the other decimal overload, the loop indexes are
        /// named j and k.
        /// </summary>
        internal override void Apply(sbyte[] col1, sbyte[] col2, decimal[] res, int count)
        {
            if (akj)
            {
                bool leftNullable = base.f[0].AllowNull;
                bool rightNullable = base.f[1].AllowNull;
                sbyte leftNull = leftNullable ? base.f[0].NullValue.SByteValue : (sbyte)0;
                sbyte rightNull = rightNullable ? base.f[1].NullValue.SByteValue : (sbyte)0;
                decimal resultNull = base.g.NullValue.i;
                int j = 0;
                while (j < count)
                {
                    if (akk)
                    {
                        return;
                    }
                    if ((!leftNullable || leftNull != col1[j]) && (!rightNullable || rightNull != col2[j]))
                    {
                        // The conversion happens after the integer remainder, so 9 % 4 gives
                        // exactly 1m, with no rounding at any step.
                        res[j] = (decimal)(col1[j] % col2[j]);
                    }
                    else
                    {
                        res[j] = resultNull;
                    }
                    j++;
                }
                return;
            }
            for (int k = 0; k < count; k++)
            {
                if (akk)
                {
                    return;
                }
                res[k] = (decimal)(col1[k] % col2[k]);
            }
        }
        /// <summary>
        /// Byte divisor: col2 ranges from 0 to 255, so only 0 can throw. When the right column is
        /// nullable with a null value of 0, the null-aware path stores resultNull for those rows
        /// instead.
        /// </summary>
        internal override void Apply(sbyte[] col1, byte[] col2, long[] res, int count)
        {
            if (akj)
            {
                bool leftNullable = base.f[0].AllowNull;
                bool rightNullable = base.f[1].AllowNull;
                sbyte leftNull = leftNullable ? base.f[0].NullValue.SByteValue : (sbyte)0;
                // col2 is byte in this group, so its null value is read as ByteValue and compared
                // with col2[i] after both are promoted to int.
                byte rightNull = rightNullable ? base.f[1].NullValue.ByteValue : (byte)0;
                long resultNull = base.g.NullValue.a;
                int i = 0;
                while (i < count)
                {
                    if (akk)
                    {
                        return;
                    }
                    if ((!leftNullable || leftNull != col1[i]) && (!rightNullable || rightNull != col2[i]))
                    {
                        // The sbyte dividend keeps its sign through promotion, and the byte
                        // divisor is always non-negative, so the result's sign follows col1. -100
                        // % 30 gives -10L.
                        res[i] = (long)(col1[i] % col2[i]);
                    }
                    else
                    {
                        res[i] = resultNull;
                    }
                    i++;
                }
                return;
            }
            for (int j = 0; j < count; j++)
            {
                if (akk)
                {
                    return;
                }
                res[j] = (long)(col1[j] % col2[j]);
            }
        }
        /// <summary>
        /// Int result from sbyte and byte: the values are already int after promotion, and the cast
        /// changes nothing.
        /// </summary>
        internal override void Apply(sbyte[] col1, byte[] col2, int[] res, int count)
        {
            if (akj)
            {
                bool leftNullable = base.f[0].AllowNull;
                bool rightNullable = base.f[1].AllowNull;
                sbyte leftNull = leftNullable ? base.f[0].NullValue.SByteValue : (sbyte)0;
                byte rightNull = rightNullable ? base.f[1].NullValue.ByteValue : (byte)0;
                int resultNull = base.g.NullValue.b;
                int i = 0;
                while (i < count)
                {
                    if (akk)
                    {
                        return;
                    }
                    if ((!leftNullable || leftNull != col1[i]) && (!rightNullable || rightNull != col2[i]))
                    {
                        // A byte divisor larger than the dividend's magnitude returns the dividend
                        // unchanged. For example, -100 % 200 gives -100.
                        res[i] = (int)(col1[i] % col2[i]);
                    }
                    else
                    {
                        res[i] = resultNull;
                    }
                    i++;
                }
                return;
            }
            for (int j = 0; j < count; j++)
            {
                if (akk)
                {
                    return;
                }
                res[j] = (int)(col1[j] % col2[j]);
            }
        }
        /// <summary>
        /// Short result from sbyte and byte: the remainder stays within -128 to 127, so the short
        /// cast is lossless.
        /// </summary>
        internal override void Apply(sbyte[] col1, byte[] col2, short[] res, int count)
        {
            if (akj)
            {
                bool leftNullable = base.f[0].AllowNull;
                bool rightNullable = base.f[1].AllowNull;
                sbyte leftNull = leftNullable ? base.f[0].NullValue.SByteValue : (sbyte)0;
                byte rightNull = rightNullable ? base.f[1].NullValue.ByteValue : (byte)0;
                short resultNull = base.g.NullValue.Int16Value;
                int i = 0;
                while (i < count)
                {
                    if (akk)
                    {
                        return;
                    }
                    if ((!leftNullable || leftNull != col1[i]) && (!rightNullable || rightNull != col2[i]))
                    {
                        // The example -128 % 255 gives -128, which still fits, since the magnitude
                        // is bounded by the dividend rather than by the byte divisor.
                        res[i] = (short)(col1[i] % col2[i]);
                    }
                    else
                    {
                        res[i] = resultNull;
                    }
                    i++;
                }
                return;
            }
            for (int j = 0; j < count; j++)
            {
                if (akk)
                {
                    return;
                }
                res[j] = (short)(col1[j] % col2[j]);
            }
        }
        /// <summary>
        /// Sbyte result from sbyte and byte: because the remainder's magnitude never exceeds the
        /// sbyte dividend's, the sbyte cast always keeps the value.
        /// </summary>
        internal override void Apply(sbyte[] col1, byte[] col2, sbyte[] res, int count)
        {
            if (akj)
            {
                bool leftNullable = base.f[0].AllowNull;
                bool rightNullable = base.f[1].AllowNull;
                sbyte leftNull = leftNullable ? base.f[0].NullValue.SByteValue : (sbyte)0;
                byte rightNull = rightNullable ? base.f[1].NullValue.ByteValue : (byte)0;
                sbyte resultNull = base.g.NullValue.SByteValue;
                int i = 0;
                while (i < count)
                {
                    if (akk)
                    {
                        return;
                    }
                    if ((!leftNullable || leftNull != col1[i]) && (!rightNullable || rightNull != col2[i]))
                    {
                        // With col1 = -128 and col2 = 3, the stored value is -2.
                        res[i] = (sbyte)(col1[i] % col2[i]);
                    }
                    else
                    {
                        res[i] = resultNull;
                    }
                    i++;
                }
                return;
            }
            for (int j = 0; j < count; j++)
            {
                if (akk)
                {
                    return;
                }
                res[j] = (sbyte)(col1[j] % col2[j]);
            }
        }
        /// <summary>
        /// Byte operands and byte result with an sbyte dividend: -100 % 30 = -10 wraps to 246 under
        /// an unchecked cast, while 100 % 30 stores 10.
        /// </summary>
        internal override void Apply(sbyte[] col1, byte[] col2, byte[] res, int count)
        {
            if (akj)
            {
                bool leftNullable = base.f[0].AllowNull;
                bool rightNullable = base.f[1].AllowNull;
                sbyte leftNull = leftNullable ? base.f[0].NullValue.SByteValue : (sbyte)0;
                byte rightNull = rightNullable ? base.f[1].NullValue.ByteValue : (byte)0;
                // The result null value is a byte, so rows with a null operand and rows whose
                // remainder happens to equal it cannot be told apart in res.
                byte resultNull = base.g.NullValue.ByteValue;
                int i = 0;
                while (i < count)
                {
                    if (akk)
                    {
                        return;
                    }
                    if ((!leftNullable || leftNull != col1[i]) && (!rightNullable || rightNull != col2[i]))
                    {
                        res[i] = (byte)(col1[i] % col2[i]);
                    }
                    else
                    {
                        res[i] = resultNull;
                    }
                    i++;
                }
                return;
            }
            for (int j = 0; j < count; j++)
            {
                if (akk)
                {
                    return;
                }
                res[j] = (byte)(col1[j] % col2[j]);
            }
        }
        /// <summary>
        /// Char result from sbyte and byte: a non-negative remainder maps to code units 0 through
        /// 127, and a negative one wraps near 65535 under unchecked conversion.
        /// </summary>
        internal override void Apply(sbyte[] col1, byte[] col2, char[] res, int count)
        {
            if (akj)
            {
                bool leftNullable = base.f[0].AllowNull;
                bool rightNullable = base.f[1].AllowNull;
                sbyte leftNull = leftNullable ? base.f[0].NullValue.SByteValue : (sbyte)0;
                byte rightNull = rightNullable ? base.f[1].NullValue.ByteValue : (byte)0;
                char resultNull = base.g.NullValue.CharValue;
                int i = 0;
                while (i < count)
                {
                    if (akk)
                    {
                        return;
                    }
                    if ((!leftNullable || leftNull != col1[i]) && (!rightNullable || rightNull != col2[i]))
                    {
                        res[i] = (char)(col1[i] % col2[i]);
                    }
                    else
                    {
                        res[i] = resultNull;
                    }
                    i++;
                }
                return;
            }
            for (int j = 0; j < count; j++)
            {
                if (akk)
                {
                    return;
                }
                res[j] = (char)(col1[j] % col2[j]);
            }
        }
        /// <summary>
        /// Double result from sbyte and byte: the integer remainder widens exactly. For example,
        /// 127 % 255 gives 127.0.
        /// </summary>
        internal override void Apply(sbyte[] col1, byte[] col2, double[] res, int count)
        {
            if (akj)
            {
                bool leftNullable = base.f[0].AllowNull;
                bool rightNullable = base.f[1].AllowNull;
                sbyte leftNull = leftNullable ? base.f[0].NullValue.SByteValue : (sbyte)0;
                byte rightNull = rightNullable ? base.f[1].NullValue.ByteValue : (byte)0;
                double resultNull = base.g.NullValue.g;
                int i = 0;
                while (i < count)
                {
                    if (akk)
                    {
                        return;
                    }
                    if ((!leftNullable || leftNull != col1[i]) && (!rightNullable || rightNull != col2[i]))
                    {
                        // A byte divisor of 0 throws before any widening. Only the null-aware
                        // path, when the right column is nullable with a null value of 0, avoids
                        // this.
                        res[i] = col1[i] % col2[i];
                    }
                    else
                    {
                        res[i] = resultNull;
                    }
                    i++;
                }
                return;
            }
            for (int j = 0; j < count; j++)
            {
                if (akk)
                {
                    return;
                }
                res[j] = col1[j] % col2[j];
            }
        }
        /// <summary>
        /// Float result from sbyte and byte: the remainder is exact in float. For example, -1 % 2
        /// gives -1.0f.
        /// </summary>
        internal override void Apply(sbyte[] col1, byte[] col2, float[] res, int count)
        {
            if (akj)
            {
                bool leftNullable = base.f[0].AllowNull;
                bool rightNullable = base.f[1].AllowNull;
                sbyte leftNull = leftNullable ? base.f[0].NullValue.SByteValue : (sbyte)0;
                byte rightNull = rightNullable ? base.f[1].NullValue.ByteValue : (byte)0;
                float resultNull = base.g.NullValue.h;
                int i = 0;
                while (i < count)
                {
                    if (akk)
                    {
                        return;
                    }
                    if ((!leftNullable || leftNull != col1[i]) && (!rightNullable || rightNull != col2[i]))
                    {
                        res[i] = col1[i] % col2[i];
                    }
                    else
                    {
                        res[i] = resultNull;
                    }
                    i++;
                }
                return;
            }
            for (int j = 0; j < count; j++)
            {
                if (akk)
                {
                    return;
                }
                res[j] = col1[j] % col2[j];
            }
        }
        /// <summary>
        /// Decimal result from sbyte and byte, with indexes named j and k as in the other decimal
        /// overloads.
        /// </summary>
        internal override void Apply(sbyte[] col1, byte[] col2, decimal[] res, int count)
        {
            if (akj)
            {
                bool leftNullable = base.f[0].AllowNull;
                bool rightNullable = base.f[1].AllowNull;
                sbyte leftNull = leftNullable ? base.f[0].NullValue.SByteValue : (sbyte)0;
                byte rightNull = rightNullable ? base.f[1].NullValue.ByteValue : (byte)0;
                decimal resultNull = base.g.NullValue.i;
                int j = 0;
                while (j < count)
                {
                    if (akk)
                    {
                        return;
                    }
                    if ((!leftNullable || leftNull != col1[j]) && (!rightNullable || rightNull != col2[j]))
                    {
                        // Values such as -100 % 7 = -2 convert to -2m with no loss.
                        res[j] = (decimal)(col1[j] % col2[j]);
                    }
                    else
                    {
                        res[j] = resultNull;
                    }
                    j++;
                }
                return;
            }
            for (int k = 0; k < count; k++)
            {
                if (akk)
                {
                    return;
                }
                res[k] = (decimal)(col1[k] % col2[k]);
            }
        }
        /// <summary>
        /// Char divisor: a char promotes to int by its code unit, so a col2 of 'A' divides by 65,
        /// and 100 % 'A' gives 35. Only '\0' is a zero divisor.
        /// </summary>
        internal override void Apply(sbyte[] col1, char[] col2, long[] res, int count)
        {
            if (akj)
            {
                bool leftNullable = base.f[0].AllowNull;
                bool rightNullable = base.f[1].AllowNull;
                sbyte leftNull = leftNullable ? base.f[0].NullValue.SByteValue : (sbyte)0;
                // When the right column does not allow null, the placeholder is '\0', which is
                // never compared because of the short-circuit in the row test.
                char rightNull = rightNullable ? base.f[1].NullValue.CharValue : '\0';
                long resultNull = base.g.NullValue.a;
                int i = 0;
                while (i < count)
                {
                    if (akk)
                    {
                        return;
                    }
                    if ((!leftNullable || leftNull != col1[i]) && (!rightNullable || rightNull != col2[i]))
                    {
                        // A char divisor is never negative, so the sign of each long result
                        // follows col1. For example, -100 % 'A' gives -35.
                        res[i] = (long)(col1[i] % col2[i]);
                    }
                    else
                    {
                        res[i] = resultNull;
                    }
                    i++;
                }
                return;
            }
            for (int j = 0; j < count; j++)
            {
                if (akk)
                {
                    return;
                }
                res[j] = (long)(col1[j] % col2[j]);
            }
        }
        /// <summary>
        /// Int result from sbyte and char: the remainder is already int, so the cast changes
        /// nothing.
        /// </summary>
        internal override void Apply(sbyte[] col1, char[] col2, int[] res, int count)
        {
            if (akj)
            {
                bool leftNullable = base.f[0].AllowNull;
                bool rightNullable = base.f[1].AllowNull;
                sbyte leftNull = leftNullable ? base.f[0].NullValue.SByteValue : (sbyte)0;
                char rightNull = rightNullable ? base.f[1].NullValue.CharValue : '\0';
                int resultNull = base.g.NullValue.b;
                int i = 0;
                while (i < count)
                {
                    if (akk)
                    {
                        return;
                    }
                    if ((!leftNullable || leftNull != col1[i]) && (!rightNullable || rightNull != col2[i]))
                    {
                        res[i] = (int)(col1[i] % col2[i]);
                    }
                    else
                    {
                        res[i] = resultNull;
                    }
                    i++;
                }
                return;
            }
            for (int j = 0; j < count; j++)
            {
                if (akk)
                {
                    return;
                }
                res[j] = (int)(col1[j] % col2[j]);
            }
        }
        /// <summary>
        /// Short result from sbyte and char: the divisor can reach 65535, but the remainder's
        /// magnitude is bounded by the sbyte dividend, so the short cast keeps values such as -100
        /// % 'A' = -35.
        /// </summary>
        internal override void Apply(sbyte[] col1, char[] col2, short[] res, int count)
        {
            if (akj)
            {
                bool leftNullable = base.f[0].AllowNull;
                bool rightNullable = base.f[1].AllowNull;
                sbyte leftNull = leftNullable ? base.f[0].NullValue.SByteValue : (sbyte)0;
                char rightNull = rightNullable ? base.f[1].NullValue.CharValue : '\0';
                short resultNull = base.g.NullValue.Int16Value;
                int i = 0;
                while (i < count)
                {
                    if (akk)
                    {
                        return;
                    }
                    if ((!leftNullable || leftNull != col1[i]) && (!rightNullable || rightNull != col2[i]))
                    {
                        res[i] = (short)(col1[i] % col2[i]);
                    }
                    else
                    {
                        res[i] = resultNull;
                    }
                    i++;
                }
                return;
            }
            for (int j = 0; j < count; j++)
            {
                if (akk)
                {
                    return;
                }
                res[j] = (short)(col1[j] % col2[j]);
            }
        }
        /// <summary>
        /// Sbyte result from sbyte and char: the narrowing is lossless for the same reason, since
        /// the remainder never outgrows col1.
        /// </summary>
        internal override void Apply(sbyte[] col1, char[] col2, sbyte[] res, int count)
        {
            if (akj)
            {
                bool leftNullable = base.f[0].AllowNull;
                bool rightNullable = base.f[1].AllowNull;
                sbyte leftNull = leftNullable ? base.f[0].NullValue.SByteValue : (sbyte)0;
                char rightNull = rightNullable ? base.f[1].NullValue.CharValue : '\0';
                sbyte resultNull = base.g.NullValue.SByteValue;
                int i = 0;
                while (i < count)
                {
                    if (akk)
                    {
                        return;
                    }
                    if ((!leftNullable || leftNull != col1[i]) && (!rightNullable || rightNull != col2[i]))
                    {
                        res[i] = (sbyte)(col1[i] % col2[i]);
                    }
                    else
                    {
                        res[i] = resultNull;
                    }
                    i++;
                }
                return;
            }
            for (int j = 0; j < count; j++)
            {
                if (akk)
                {
                    return;
                }
                res[j] = (sbyte)(col1[j] % col2[j]);
            }
        }
        /// <summary>
        /// Byte result from sbyte and char: negative dividends wrap under an unchecked cast, so -35
        /// is stored as 221, and non-negative ones are stored as is.
        /// </summary>
        internal override void Apply(sbyte[] col1, char[] col2, byte[] res, int count)
        {
            if (akj)
            {
                bool leftNullable = base.f[0].AllowNull;
                bool rightNullable = base.f[1].AllowNull;
                sbyte leftNull = leftNullable ? base.f[0].NullValue.SByteValue : (sbyte)0;
                char rightNull = rightNullable ? base.f[1].NullValue.CharValue : '\0';
                byte resultNull = base.g.NullValue.ByteValue;
                int i = 0;
                while (i < count)
                {
                    if (akk)
                    {
                        return;
                    }
                    if ((!leftNullable || leftNull != col1[i]) && (!rightNullable || rightNull != col2[i]))
                    {
                        res[i] = (byte)(col1[i] % col2[i]);
                    }
                    else
                    {
                        res[i] = resultNull;
                    }
                    i++;
                }
                return;
            }
            for (int j = 0; j < count; j++)
            {
                if (akk)
                {
                    return;
                }
                res[j] = (byte)(col1[j] % col2[j]);
            }
        }
        /// <summary>
        /// Char result from sbyte and char: 120 % '2' (code unit 50) gives 20, stored as code unit
        /// 20, not as a digit character.
        /// </summary>
        internal override void Apply(sbyte[] col1, char[] col2, char[] res, int count)
        {
            if (akj)
            {
                bool leftNullable = base.f[0].AllowNull;
                bool rightNullable = base.f[1].AllowNull;
                sbyte leftNull = leftNullable ? base.f[0].NullValue.SByteValue : (sbyte)0;
                char rightNull = rightNullable ? base.f[1].NullValue.CharValue : '\0';
                // The result null value is a char, compared with nothing here; it is written only
                // to rows whose operands match a nullable column's null value.
                char resultNull = base.g.NullValue.CharValue;
                int i = 0;
                while (i < count)
                {
                    if (akk)
                    {
                        return;
                    }
                    if ((!leftNullable || leftNull != col1[i]) && (!rightNullable || rightNull != col2[i]))
                    {
                        res[i] = (char)(col1[i] % col2[i]);
                    }
                    else
                    {
                        res[i] = resultNull;
                    }
                    i++;
                }
                return;
            }
            for (int j = 0; j < count; j++)
            {
                if (akk)
                {
                    return;
                }
                res[j] = (char)(col1[j] % col2[j]);
            }
        }
        /// <summary>
        /// Double result from sbyte and char: the integer remainder widens exactly. For example,
        /// 100 % 'A' gives 35.0.
        /// </summary>
        internal override void Apply(sbyte[] col1, char[] col2, double[] res, int count)
        {
            if (akj)
            {
                bool leftNullable = base.f[0].AllowNull;
                bool rightNullable = base.f[1].AllowNull;
                sbyte leftNull = leftNullable ? base.f[0].NullValue.SByteValue : (sbyte)0;
                char rightNull = rightNullable ? base.f[1].NullValue.CharValue : '\0';
                double resultNull = base.g.NullValue.g;
                int i = 0;
                while (i < count)
                {
                    if (akk)
                    {
                        return;
                    }
                    if ((!leftNullable || leftNull != col1[i]) && (!rightNullable || rightNull != col2[i]))
                    {
                        // A '\0' divisor throws DivideByZeroException because the remainder is
                        // taken in int before conversion, unless the null-aware path with a
                        // nullable right column whose null value is '\0' sends that row to
                        // resultNull first.
                        res[i] = col1[i] % col2[i];
                    }
                    else
                    {
                        res[i] = resultNull;
                    }
                    i++;
                }
                return;
            }
            // The direct path runs with no null checks, so rows computed before akk stops the
            // loop, or before a zero divisor throws, stay in res.
            for (int j = 0; j < count; j++)
            {
                if (akk)
                {
                    return;
                }
                res[j] = col1[j] % col2[j];
            }
        }
    }
}
