/*
 * Subtracts a quantity of a date unit from date-time values, one row at a time. Each kernel reads
 * a long date-time array col1 and an amount array col2 of one numeric element type, then writes
 * count results into res. Units ordered at or after Day use linear arithmetic: col1 minus the
 * TimeParts entry for the unit times col2. Units ordered before Day are passed to
 * DateTimePart.AddMonths with a negated month count. All kernels share the unit, the null flags
 * and the input and result descriptors set up by DateDifferenceOperation, and each loop checks
 * IsCanceled on every row.
 */
using System;

namespace C1.DataEngine
{
    /// <summary>
    /// Holds only constructors and per-type kernels. The unit (_part), _computeNull, _inputsInfo,
    /// _resultInfo and IsCanceled all come from the base class.
    /// </summary>
    internal class DateTimeSubtract : DateDifferenceOperation
    {
        /// <summary>
        /// Binds both input columns, the unit and the result column name through the base
        /// constructor; col1 supplies the dates and col2 supplies the amounts to subtract.
        /// </summary>
        public DateTimeSubtract(ColumnImpl column1, ColumnImpl column2, DateDifferenceOperation.DateDiffUnit part, string resultColumn)
            : base(column1, column2, part, resultColumn)
        {
            // Both constructors set the same Name, so the operation carries one identity whichever
            // constructor built it.
            Name = "DateTimeSubtract";
        }

        /// <summary>
        /// Builds the operation from the unit alone, without passing any columns to the base
        /// constructor.
        /// </summary>
        public DateTimeSubtract(DateDifferenceOperation.DateDiffUnit part)
            : base(part)
        {
            Name = "DateTimeSubtract";
        }

        /// <summary>
        /// Amounts come from a long column here, so both operands have the same 64-bit storage
        /// width.
        /// </summary>
        internal override void KernelLongLongToLong(long[] col1, long[] col2, long[] res, int count)
        {
            // The unit's enum order splits the work. Units at or after Day have a fixed length
            // taken from TimeParts. Every unit ordered before Day goes to the month arithmetic in
            // the else branch.
            if (_part >= DateDifferenceOperation.DateDiffUnit.Day)
            {
                // Looked up once per call, indexed by the unit's numeric value. For col2 = 5, each
                // row becomes col1 - 5 * val.
                long val = DateDifferenceOperation.TimeParts[(int)_part];
                // With _computeNull set, the loop checks each row for null markers. Without it,
                // every row is computed, even one that happens to hold a sentinel value.
                if (_computeNull)
                {
                    bool allowNullCol1 = _inputsInfo[0].AllowNull;
                    bool allowNullCol2 = _inputsInfo[1].AllowNull;
                    // A 0 is loaded when a column disallows nulls. The allowNull guards in the row
                    // test keep that 0 from ever matching a real value.
                    long nullValCol1 = allowNullCol1 ? _inputsInfo[0].NullValue.DateTime : 0;
                    long nullValCol2 = allowNullCol2 ? _inputsInfo[1].NullValue.DateTime : 0;
                    // Null rows receive the result column's own sentinel, not either input's, so
                    // readers of res find the marker that res's descriptor expects.
                    long nullValRes = _resultInfo.NullValue.DateTime;
                    // IsCanceled is checked before every row, so a large batch stops promptly.
                    // Slots of res after the stopping row keep whatever they held before the call.
                    for (int i = 0; i < count && !IsCanceled; i++)
                    {
                        // A row is null when either side equals its sentinel. The comparison is by
                        // value, so a genuine date or amount equal to the sentinel is also treated
                        // as null.
                        if ((allowNullCol1 && (nullValCol1 == col1[i])) || (allowNullCol2 && (nullValCol2 == col2[i])))
                            res[i] = nullValRes;
                        else 
                            res[i] = col1[i] - val * col2[i];
                    }
                }
                else
                {
                    // Fast path for _computeNull false: no sentinel loads and no per-row null
                    // test.
                    for (int i = 0; i < count && !IsCanceled; i++)
                        res[i] = col1[i] - val * col2[i];
                }
            }
            else
            {
                // Units before Day are counted in months. Month counts 1 per unit and any other
                // unit in this branch counts 12, so col2 = 2 with such a unit moves the date by
                // -24 months.
                int mCount = _part == DateDifferenceOperation.DateDiffUnit.Month ? 1 : 12;
                if (_computeNull)
                {
                    bool allowNullCol1 = _inputsInfo[0].AllowNull;
                    bool allowNullCol2 = _inputsInfo[1].AllowNull;
                    long nullValCol1 = allowNullCol1 ? _inputsInfo[0].NullValue.DateTime : 0;
                    long nullValCol2 = allowNullCol2 ? _inputsInfo[1].NullValue.DateTime : 0;
                    long nullValRes = _resultInfo.NullValue.DateTime;
                    for (int i = 0; i < count && !IsCanceled; i++)
                    {
                        // Negating the amount turns AddMonths into a subtraction. With Month and
                        // col2 = 3, the date moves back three months.
                        if ((allowNullCol1 && (nullValCol1 == col1[i])) || (allowNullCol2 && (nullValCol2 == col2[i])))
                            res[i] = nullValRes;
                        else 
                            res[i] = DateTimePart.AddMonths(col1[i], -(int)col2[i] * mCount);
                    }
                }
                else
                {
                    for (int i = 0; i < count && !IsCanceled; i++)
                        res[i] = DateTimePart.AddMonths(col1[i], -(int)col2[i] * mCount);
                }
            }
        }

        /// <summary>
        /// The month path needs no narrowing cast here because col2 is already int.
        /// </summary>
        internal override void KernelLongIntToLong(long[] col1, int[] col2, long[] res, int count)
        {
            if (_part >= DateDifferenceOperation.DateDiffUnit.Day)
            {
                // In the linear path, val * col2 widens the int amount to long, so the product is
                // computed in 64 bits.
                long val = DateDifferenceOperation.TimeParts[(int)_part];
                if (_computeNull)
                {
                    bool allowNullCol1 = _inputsInfo[0].AllowNull;
                    bool allowNullCol2 = _inputsInfo[1].AllowNull;
                    long nullValCol1 = allowNullCol1 ? _inputsInfo[0].NullValue.DateTime : 0;
                    // The int column's sentinel is read through NullValue.Int, matching col2's
                    // element type, so the comparison below is int against int.
                    int nullValCol2 = allowNullCol2 ? _inputsInfo[1].NullValue.Int : 0;
                    long nullValRes = _resultInfo.NullValue.DateTime;
                    for (int i = 0; i < count && !IsCanceled; i++)
                    {
                        // Either sentinel match short-circuits to the result sentinel. No
                        // arithmetic runs for that row.
                        if ((allowNullCol1 && (nullValCol1 == col1[i])) || (allowNullCol2 && (nullValCol2 == col2[i])))
                            res[i] = nullValRes;
                        else 
                            res[i] = col1[i] - val * col2[i];
                    }
                }
                else
                {
                    for (int i = 0; i < count && !IsCanceled; i++)
                        res[i] = col1[i] - val * col2[i];
                }
            }
            else
            {
                // Same month scaling as the long overload: 1 month per unit for Month, 12 for the
                // other units ordered before Day.
                int mCount = _part == DateDifferenceOperation.DateDiffUnit.Month ? 1 : 12;
                if (_computeNull)
                {
                    bool allowNullCol1 = _inputsInfo[0].AllowNull;
                    bool allowNullCol2 = _inputsInfo[1].AllowNull;
                    long nullValCol1 = allowNullCol1 ? _inputsInfo[0].NullValue.DateTime : 0;
                    int nullValCol2 = allowNullCol2 ? _inputsInfo[1].NullValue.Int : 0;
                    long nullValRes = _resultInfo.NullValue.DateTime;
                    for (int i = 0; i < count && !IsCanceled; i++)
                    {
                        // For col2 = -4 with Month, -col2 * mCount is +4, so a negative amount
                        // moves the date forward.
                        if ((allowNullCol1 && (nullValCol1 == col1[i])) || (allowNullCol2 && (nullValCol2 == col2[i])))
                            res[i] = nullValRes;
                        else 
                            res[i] = DateTimePart.AddMonths(col1[i], -col2[i] * mCount);
                    }
                }
                else
                {
                    // No-null month loop. Cancellation still ends it early.
                    for (int i = 0; i < count && !IsCanceled; i++)
                        res[i] = DateTimePart.AddMonths(col1[i], -col2[i] * mCount);
                }
            }
        }

        /// <summary>
        /// Short amounts are promoted to int for negation and to long for the linear product, so no
        /// explicit cast is written in this overload.
        /// </summary>
        internal override void KernelLongShortToLong(long[] col1, short[] col2, long[] res, int count)
        {
            if (_part >= DateDifferenceOperation.DateDiffUnit.Day)
            {
                long val = DateDifferenceOperation.TimeParts[(int)_part];
                if (_computeNull)
                {
                    bool allowNullCol1 = _inputsInfo[0].AllowNull;
                    bool allowNullCol2 = _inputsInfo[1].AllowNull;
                    long nullValCol1 = allowNullCol1 ? _inputsInfo[0].NullValue.DateTime : 0;
                    // (short)0 is required because both branches of the conditional must have type
                    // short.
                    short nullValCol2 = allowNullCol2 ? _inputsInfo[1].NullValue.Short : (short)0;
                    long nullValRes = _resultInfo.NullValue.DateTime;
                    for (int i = 0; i < count && !IsCanceled; i++)
                    {
                        // Both short operands of == are promoted to int before comparing, which
                        // gives the same result as comparing the shorts directly.
                        if ((allowNullCol1 && (nullValCol1 == col1[i])) || (allowNullCol2 && (nullValCol2 == col2[i])))
                            res[i] = nullValRes;
                        else 
                            res[i] = col1[i] - val * col2[i];
                    }
                }
                else
                {
                    for (int i = 0; i < count && !IsCanceled; i++)
                        res[i] = col1[i] - val * col2[i];
                }
            }
            else
            {
                // Month scaling is identical for every amount type; only the element type of col2
                // changes.
                int mCount = _part == DateDifferenceOperation.DateDiffUnit.Month ? 1 : 12;
                if (_computeNull)
                {
                    bool allowNullCol1 = _inputsInfo[0].AllowNull;
                    bool allowNullCol2 = _inputsInfo[1].AllowNull;
                    long nullValCol1 = allowNullCol1 ? _inputsInfo[0].NullValue.DateTime : 0;
                    short nullValCol2 = allowNullCol2 ? _inputsInfo[1].NullValue.Short : (short)0;
                    long nullValRes = _resultInfo.NullValue.DateTime;
                    for (int i = 0; i < count && !IsCanceled; i++)
                    {
                        // The short is promoted to int before negation, so -col2[i] * mCount
                        // cannot overflow: at most 32768 * 12.
                        if ((allowNullCol1 && (nullValCol1 == col1[i])) || (allowNullCol2 && (nullValCol2 == col2[i])))
                            res[i] = nullValRes;
                        else 
                            res[i] = DateTimePart.AddMonths(col1[i], -col2[i] * mCount);
                    }
                }
                else
                {
                    for (int i = 0; i < count && !IsCanceled; i++)
                        res[i] = DateTimePart.AddMonths(col1[i], -col2[i] * mCount);
                }
            }
        }

        /// <summary>
        /// Signed byte amounts range from -128 to 127. A negative value in col2 reverses the
        /// direction of the shift.
        /// </summary>
        internal override void KernelLongSByteToLong(long[] col1, sbyte[] col2, long[] res, int count)
        {
            if (_part >= DateDifferenceOperation.DateDiffUnit.Day)
            {
                long val = DateDifferenceOperation.TimeParts[(int)_part];
                if (_computeNull)
                {
                    bool allowNullCol1 = _inputsInfo[0].AllowNull;
                    bool allowNullCol2 = _inputsInfo[1].AllowNull;
                    long nullValCol1 = allowNullCol1 ? _inputsInfo[0].NullValue.DateTime : 0;
                    // The sbyte sentinel is read through NullValue.SByte; (sbyte)0 is needed so
                    // both conditional branches share the sbyte type.
                    sbyte nullValCol2 = allowNullCol2 ? _inputsInfo[1].NullValue.SByte : (sbyte)0;
                    long nullValRes = _resultInfo.NullValue.DateTime;
                    for (int i = 0; i < count && !IsCanceled; i++)
                    {
                        if ((allowNullCol1 && (nullValCol1 == col1[i])) || (allowNullCol2 && (nullValCol2 == col2[i])))
                            res[i] = nullValRes;
                        else 
                            res[i] = col1[i] - val * col2[i];
                    }
                }
                else
                {
                    for (int i = 0; i < count && !IsCanceled; i++)
                        res[i] = col1[i] - val * col2[i];
                }
            }
            else
            {
                // Month path for sbyte. With the 12-per-unit scaling, the largest shift is 127 *
                // 12 = 1524 months.
                int mCount = _part == DateDifferenceOperation.DateDiffUnit.Month ? 1 : 12;
                if (_computeNull)
                {
                    bool allowNullCol1 = _inputsInfo[0].AllowNull;
                    bool allowNullCol2 = _inputsInfo[1].AllowNull;
                    long nullValCol1 = allowNullCol1 ? _inputsInfo[0].NullValue.DateTime : 0;
                    sbyte nullValCol2 = allowNullCol2 ? _inputsInfo[1].NullValue.SByte : (sbyte)0;
                    long nullValRes = _resultInfo.NullValue.DateTime;
                    for (int i = 0; i < count && !IsCanceled; i++)
                    {
                        if ((allowNullCol1 && (nullValCol1 == col1[i])) || (allowNullCol2 && (nullValCol2 == col2[i])))
                            res[i] = nullValRes;
                        else 
                            res[i] = DateTimePart.AddMonths(col1[i], -col2[i] * mCount);
                    }
                }
                else
                {
                    for (int i = 0; i < count && !IsCanceled; i++)
                        res[i] = DateTimePart.AddMonths(col1[i], -col2[i] * mCount);
                }
            }
        }

        /// <summary>
        /// Byte amounts are never negative, so -col2[i] is never positive in the month path.
        /// </summary>
        internal override void Combine(long[] col1, byte[] col2, long[] res, int count)
        {
            if (_part >= DateDifferenceOperation.DateDiffUnit.Day)
            {
                long val = DateDifferenceOperation.TimeParts[(int)_part];
                if (_computeNull)
                {
                    bool allowNullCol1 = _inputsInfo[0].AllowNull;
                    bool allowNullCol2 = _inputsInfo[1].AllowNull;
                    long nullValCol1 = allowNullCol1 ? _inputsInfo[0].NullValue.DateTime : 0;
                    // The byte sentinel, or (byte)0 when nulls are disallowed; the cast keeps both
                    // branches of the conditional typed byte.
                    byte nullValCol2 = allowNullCol2 ? _inputsInfo[1].NullValue.Byte : (byte)0;
                    long nullValRes = _resultInfo.NullValue.DateTime;
                    for (int i = 0; i < count && !IsCanceled; i++)
                    {
                        // Row test for the byte overload. A byte equal to the sentinel marks the
                        // row null even if that byte was meant as a real amount.
                        if ((allowNullCol1 && (nullValCol1 == col1[i])) || (allowNullCol2 && (nullValCol2 == col2[i])))
                            res[i] = nullValRes;
                        else 
                            res[i] = col1[i] - val * col2[i];
                    }
                }
                else
                {
                    for (int i = 0; i < count && !IsCanceled; i++)
                        res[i] = col1[i] - val * col2[i];
                }
            }
            else
            {
                // Month path for byte amounts. -col2[i] is computed in int after promotion, so an
                // amount of 255 becomes -255 before scaling.
                int mCount = _part == DateDifferenceOperation.DateDiffUnit.Month ? 1 : 12;
                if (_computeNull)
                {
                    bool allowNullCol1 = _inputsInfo[0].AllowNull;
                    bool allowNullCol2 = _inputsInfo[1].AllowNull;
                    long nullValCol1 = allowNullCol1 ? _inputsInfo[0].NullValue.DateTime : 0;
                    byte nullValCol2 = allowNullCol2 ? _inputsInfo[1].NullValue.Byte : (byte)0;
                    long nullValRes = _resultInfo.NullValue.DateTime;
                    for (int i = 0; i < count && !IsCanceled; i++)
                    {
                        if ((allowNullCol1 && (nullValCol1 == col1[i])) || (allowNullCol2 && (nullValCol2 == col2[i])))
                            res[i] = nullValRes;
                        else 
                            res[i] = DateTimePart.AddMonths(col1[i], -col2[i] * mCount);
                    }
                }
                else
                {
                    for (int i = 0; i < count && !IsCanceled; i++)
                        res[i] = DateTimePart.AddMonths(col1[i], -col2[i] * mCount);
                }
            }
        }

        /// <summary>
        /// Char amounts are used by their UTF-16 code value. 'A' (65) with Month subtracts 65
        /// months.
        /// </summary>
        internal override void Combine(long[] col1, char[] col2, long[] res, int count)
        {
            if (_part >= DateDifferenceOperation.DateDiffUnit.Day)
            {
                long val = DateDifferenceOperation.TimeParts[(int)_part];
                if (_computeNull)
                {
                    bool allowNullCol1 = _inputsInfo[0].AllowNull;
                    bool allowNullCol2 = _inputsInfo[1].AllowNull;
                    long nullValCol1 = allowNullCol1 ? _inputsInfo[0].NullValue.DateTime : 0;
                    // '\0' is loaded when the char column disallows nulls. The allowNull guard
                    // keeps it from matching.
                    char nullValCol2 = allowNullCol2 ? _inputsInfo[1].NullValue.Char : '\0';
                    long nullValRes = _resultInfo.NullValue.DateTime;
                    for (int i = 0; i < count && !IsCanceled; i++)
                    {
                        if ((allowNullCol1 && (nullValCol1 == col1[i])) || (allowNullCol2 && (nullValCol2 == col2[i])))
                            res[i] = nullValRes;
                        else 
                            res[i] = col1[i] - val * col2[i];
                    }
                }
                else
                {
                    // In the linear path, the char is promoted to long by the multiplication, so
                    // val * col2[i] is an ordinary 64-bit product.
                    for (int i = 0; i < count && !IsCanceled; i++)
                        res[i] = col1[i] - val * col2[i];
                }
            }
            else
            {
                int mCount = _part == DateDifferenceOperation.DateDiffUnit.Month ? 1 : 12;
                if (_computeNull)
                {
                    bool allowNullCol1 = _inputsInfo[0].AllowNull;
                    bool allowNullCol2 = _inputsInfo[1].AllowNull;
                    long nullValCol1 = allowNullCol1 ? _inputsInfo[0].NullValue.DateTime : 0;
                    char nullValCol2 = allowNullCol2 ? _inputsInfo[1].NullValue.Char : '\0';
                    long nullValRes = _resultInfo.NullValue.DateTime;
                    for (int i = 0; i < count && !IsCanceled; i++)
                    {
                        if ((allowNullCol1 && (nullValCol1 == col1[i])) || (allowNullCol2 && (nullValCol2 == col2[i])))
                            res[i] = nullValRes;
                        else 
                            res[i] = DateTimePart.AddMonths(col1[i], -col2[i] * mCount);
                    }
                }
                else
                {
                    // Unary minus on a char yields an int, so no cast is needed before scaling by
                    // mCount.
                    for (int i = 0; i < count && !IsCanceled; i++)
                        res[i] = DateTimePart.AddMonths(col1[i], -col2[i] * mCount);
                }
            }
        }

        /// <summary>
        /// Fractional amounts are treated differently by the two paths: the linear path keeps the
        /// fraction until the final cast, while the month path truncates the amount first.
        /// </summary>
        internal override void Combine(long[] col1, double[] col2, long[] res, int count)
        {
            if (_part >= DateDifferenceOperation.DateDiffUnit.Day)
            {
                // With col2 = 1.5, the product 1.5 * val and the difference are computed in
                // double. Only the final cast to long truncates toward zero, so the half unit is
                // kept.
                long val = DateDifferenceOperation.TimeParts[(int)_part];
                if (_computeNull)
                {
                    bool allowNullCol1 = _inputsInfo[0].AllowNull;
                    bool allowNullCol2 = _inputsInfo[1].AllowNull;
                    long nullValCol1 = allowNullCol1 ? _inputsInfo[0].NullValue.DateTime : 0;
                    // A double sentinel is matched by exact value equality, so only that precise
                    // value marks a null amount.
                    double nullValCol2 = allowNullCol2 ? _inputsInfo[1].NullValue.Double : 0;
                    long nullValRes = _resultInfo.NullValue.DateTime;
                    for (int i = 0; i < count && !IsCanceled; i++)
                    {
                        if ((allowNullCol1 && (nullValCol1 == col1[i])) || (allowNullCol2 && (nullValCol2 == col2[i])))
                            res[i] = nullValRes;
                        else 
                            res[i] = (long)(col1[i] - val * col2[i]);
                    }
                }
                else
                {
                    // No-null linear loop for double. Large tick values pass through double here,
                    // which holds integers exactly only up to 2^53.
                    for (int i = 0; i < count && !IsCanceled; i++)
                        res[i] = (long)(col1[i] - val * col2[i]);
                }
            }
            else
            {
                // Before month arithmetic, (int) truncates the amount toward zero. 2.7 gives 2 and
                // -2.7 gives -2, and that result is then negated and scaled by mCount.
                int mCount = _part == DateDifferenceOperation.DateDiffUnit.Month ? 1 : 12;
                if (_computeNull)
                {
                    bool allowNullCol1 = _inputsInfo[0].AllowNull;
                    bool allowNullCol2 = _inputsInfo[1].AllowNull;
                    long nullValCol1 = allowNullCol1 ? _inputsInfo[0].NullValue.DateTime : 0;
                    double nullValCol2 = allowNullCol2 ? _inputsInfo[1].NullValue.Double : 0;
                    long nullValRes = _resultInfo.NullValue.DateTime;
                    for (int i = 0; i < count && !IsCanceled; i++)
                    {
                        // With Month and col2 = 1.9, the cast yields 1, so the date moves back one
                        // month, not two.
                        if ((allowNullCol1 && (nullValCol1 == col1[i])) || (allowNullCol2 && (nullValCol2 == col2[i])))
                            res[i] = nullValRes;
                        else 
                            res[i] = DateTimePart.AddMonths(col1[i], -(int)col2[i] * mCount);
                    }
                }
                else
                {
                    for (int i = 0; i < count && !IsCanceled; i++)
                        res[i] = DateTimePart.AddMonths(col1[i], -(int)col2[i] * mCount);
                }
            }
        }

        /// <summary>
        /// Float amounts follow the double rules, with one extra widening step in the linear path.
        /// </summary>
        internal override void Compute(long[] col1, float[] col2, long[] res, int count)
        {
            if (_part >= DateDifferenceOperation.DateDiffUnit.Day)
            {
                // Casting col2[i] to double makes the product run in double precision. Without the
                // cast, long * float would be evaluated in float.
                long val = DateDifferenceOperation.TimeParts[(int)_part];
                if (_computeNull)
                {
                    bool allowNullCol1 = _inputsInfo[0].AllowNull;
                    bool allowNullCol2 = _inputsInfo[1].AllowNull;
                    long nullValCol1 = allowNullCol1 ? _inputsInfo[0].NullValue.DateTime : 0;
                    // A float sentinel is compared to each float amount by exact equality, with no
                    // widening involved.
                    float nullValCol2 = allowNullCol2 ? _inputsInfo[1].NullValue.Float : 0;
                    long nullValRes = _resultInfo.NullValue.DateTime;
                    for (int i = 0; i < count && !IsCanceled; i++)
                    {
                        if ((allowNullCol1 && (nullValCol1 == col1[i])) || (allowNullCol2 && (nullValCol2 == col2[i])))
                            res[i] = nullValRes;
                        else 
                            res[i] = (long)(col1[i] - val * (double)col2[i]);
                    }
                }
                else
                {
                    for (int i = 0; i < count && !IsCanceled; i++)
                        res[i] = (long)(col1[i] - val * (double)col2[i]);
                }
            }
            else
            {
                // In the month path, the float amount is truncated toward zero by (int) before
                // negation, just as for double.
                int mCount = _part == DateDifferenceOperation.DateDiffUnit.Month ? 1 : 12;
                if (_computeNull)
                {
                    bool allowNullCol1 = _inputsInfo[0].AllowNull;
                    bool allowNullCol2 = _inputsInfo[1].AllowNull;
                    long nullValCol1 = allowNullCol1 ? _inputsInfo[0].NullValue.DateTime : 0;
                    float nullValCol2 = allowNullCol2 ? _inputsInfo[1].NullValue.Float : 0;
                    long nullValRes = _resultInfo.NullValue.DateTime;
                    for (int i = 0; i < count && !IsCanceled; i++)
                    {
                        if ((allowNullCol1 && (nullValCol1 == col1[i])) || (allowNullCol2 && (nullValCol2 == col2[i])))
                            res[i] = nullValRes;
                        else 
                            res[i] = DateTimePart.AddMonths(col1[i], -(int)col2[i] * mCount);
                    }
                }
                else
                {
                    for (int i = 0; i < count && !IsCanceled; i++)
                        res[i] = DateTimePart.AddMonths(col1[i], -(int)col2[i] * mCount);
                }
            }
        }

        /// <summary>
        /// Decimal amounts keep the linear arithmetic in decimal until the last step.
        /// </summary>
        internal override void Compute(long[] col1, decimal[] col2, long[] res, int count)
        {
            if (_part >= DateDifferenceOperation.DateDiffUnit.Day)
            {
                // Here long * decimal and long - decimal are both evaluated in decimal, and the
                // cast to long drops any fraction. A decimal result outside the long range throws
                // OverflowException instead of wrapping.
                long val = DateDifferenceOperation.TimeParts[(int)_part];
                if (_computeNull)
                {
                    bool allowNullCol1 = _inputsInfo[0].AllowNull;
                    bool allowNullCol2 = _inputsInfo[1].AllowNull;
                    long nullValCol1 = allowNullCol1 ? _inputsInfo[0].NullValue.DateTime : 0;
                    // The decimal sentinel is compared with decimal equality, so values differing
                    // only in trailing zeros, such as 1.0 and 1.00, compare equal.
                    decimal nullValCol2 = allowNullCol2 ? _inputsInfo[1].NullValue.Decimal : 0;
                    long nullValRes = _resultInfo.NullValue.DateTime;
                    for (int i = 0; i < count && !IsCanceled; i++)
                    {
                        if ((allowNullCol1 && (nullValCol1 == col1[i])) || (allowNullCol2 && (nullValCol2 == col2[i])))
                            res[i] = nullValRes;
                        else 
                            res[i] = (long)(col1[i] - val * col2[i]);
                    }
                }
                else
                {
                    for (int i = 0; i < count && !IsCanceled; i++)
                        res[i] = (long)(col1[i] - val * col2[i]);
                }
            }
            else
            {
                // In the month path, (int) on a decimal truncates toward zero and throws
                // OverflowException when the amount does not fit in an int.
                int mCount = _part == DateDifferenceOperation.DateDiffUnit.Month ? 1 : 12;
                if (_computeNull)
                {
                    bool allowNullCol1 = _inputsInfo[0].AllowNull;
                    bool allowNullCol2 = _inputsInfo[1].AllowNull;
                    long nullValCol1 = allowNullCol1 ? _inputsInfo[0].NullValue.DateTime : 0;
                    decimal nullValCol2 = allowNullCol2 ? _inputsInfo[1].NullValue.Decimal : 0;
                    long nullValRes = _resultInfo.NullValue.DateTime;
                    for (int i = 0; i < count && !IsCanceled; i++)
                    {
                        // With the 12-per-unit scaling and col2 = 0.5m, the cast gives 0, so the
                        // date passes through AddMonths with a shift of zero months.
                        if ((allowNullCol1 && (nullValCol1 == col1[i])) || (allowNullCol2 && (nullValCol2 == col2[i])))
                            res[i] = nullValRes;
                        else 
                            res[i] = DateTimePart.AddMonths(col1[i], -(int)col2[i] * mCount);
                    }
                }
                else
                {
                    for (int i = 0; i < count && !IsCanceled; i++)
                        res[i] = DateTimePart.AddMonths(col1[i], -(int)col2[i] * mCount);
                }
            }
        }
    }
}
