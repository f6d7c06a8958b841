/*
 * Adds an amount taken from col2 to each long in col1, row by row, and writes the long results
 * into res, with one override for each type of col2. Every override has two paths chosen by
 * this.m. When this.m casts to 2 or more, col2[i] is multiplied by the entry of
 * DateDifferenceOperation.n at that index and added straight to col1[i]. Otherwise col2[i] is cast
 * to int, multiplied by 1 or 12, and passed with col1[i] to DateTimePart.AddMonths. Within each
 * path, akj picks a loop that maps null-marked rows to the result's null marker or a loop with no
 * such check, and every loop stops early once akk turns true.
 */
namespace C1.DataEngine
{
    /// <summary>
    /// The overrides differ only in the element type of col2 and in which NullValue member supplies
    /// col2's marker. col1, res and the result marker are long throughout.
    /// </summary>
    internal class DateTimeAddition : DateDifferenceOperation
    {
        /// <summary>
        /// Forwards the two input columns, part and the result column name to the base constructor
        /// unchanged, then stores the same string in l as the other constructor.
        /// </summary>
        public DateTimeAddition(ColumnImpl column1, ColumnImpl column2, DateDifferenceOperation.DateDiffUnit part, string resultColumn)
            : base(column1, column2, part, resultColumn)
        {
            this.l = "DateTimeAddition";
        }
        /// <summary>
        /// Passes only part to the base, with no columns or result column name, and then sets l
        /// just as the full constructor does.
        /// </summary>
        public DateTimeAddition(DateDifferenceOperation.DateDiffUnit part)
            : base(part)
        {
            this.l = "DateTimeAddition";
        }
        /// <summary>
        /// Both inputs are long here, so the first path stays in long arithmetic from end to end.
        /// For example, if amount were 10, col1[i] = 100 with col2[i] = 3 gives 130.
        /// </summary>
        internal override void KernelLongLongToLong(long[] col1, long[] col2, long[] res, int count)
        {
            // The cast value of this.m chooses the path: 2 and up means scaling by n and plain
            // addition, and anything lower goes through DateTimePart.AddMonths.
            if ((int)this.m >= 2)
            {
                // The lookup happens once per call, outside the loop, so every row in this call is
                // scaled by the same factor.
                long amount = DateDifferenceOperation.n[(int)this.m];
                // With akj unset, no row is checked against a marker, so a stored null marker is
                // treated as an ordinary number and added like any other value.
                if (akj)
                {
                    bool col1AllowNull = this.f[0].AllowNull, col2AllowNull = this.f[1].AllowNull;
                    // A marker is read only when its AllowNull is set. The 0 fallback is never
                    // compared, because the AllowNull test in the loop short-circuits first.
                    long col1NullValue = col1AllowNull ? this.f[0].NullValue.a : 0, col2NullValue = col2AllowNull ? this.f[1].NullValue.a : 0;
                    long resultNull = this.g.NullValue.a;
                    // A row gets resultNull when either side equals its marker. Once akk becomes
                    // true, the loop ends, and res keeps whatever it held from that index on.
                    for (int i = 0; i < count && !akk; i++)
                        if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                            res[i] = resultNull;
                        else res[i] = (long)(col1[i] + amount * col2[i]);
                }
                else
                {
                    for (int i = 0; i < count && !akk; i++)
                        res[i] = (long)(col1[i] + amount * col2[i]);
                }
            }
            else
            {
                // this.m equal to DateDiffUnit.b gives a factor of 1, and any other value below 2
                // gives 12. So col2[i] = 3 hands AddMonths either 3 or 36.
                int amount = this.m == DateDifferenceOperation.DateDiffUnit.b ? 1 : 12;
                if (akj)
                {
                    bool col1AllowNull = this.f[0].AllowNull, col2AllowNull = this.f[1].AllowNull;
                    long col1NullValue = col1AllowNull ? this.f[0].NullValue.a : 0, col2NullValue = col2AllowNull ? this.f[1].NullValue.a : 0;
                    long resultNull = this.g.NullValue.a;
                    // Same null rule as the first path; only the arithmetic for rows without a
                    // marker changes.
                    for (int i = 0; i < count && !akk; i++)
                        if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                            res[i] = resultNull;
                        else res[i] = DateTimePart.AddMonths(col1[i], (int)col2[i] * amount);
                }
                else
                {
                    // col2[i] is narrowed to int before the multiplication by amount, so AddMonths
                    // always receives an int.
                    for (int i = 0; i < count && !akk; i++)
                        res[i] = DateTimePart.AddMonths(col1[i], (int)col2[i] * amount);
                }
            }
        }
        /// <summary>
        /// col2 holds int values here. In the first path each one widens to long before it is
        /// multiplied by amount, so the product is computed in long rather than int.
        /// </summary>
        internal override void KernelLongIntToLong(long[] col1, int[] col2, long[] res, int count)
        {
            if ((int)this.m >= 2)
            {
                long amount = DateDifferenceOperation.n[(int)this.m];
                if (akj)
                {
                    bool col1AllowNull = this.f[0].AllowNull, col2AllowNull = this.f[1].AllowNull;
                    long col1NullValue = col1AllowNull ? this.f[0].NullValue.a : 0;
                    // col2's marker is int-typed to match the array, so the comparison in the loop
                    // is a direct int comparison.
                    int col2NullValue = col2AllowNull ? this.f[1].NullValue.b : 0;
                    long resultNull = this.g.NullValue.a;
                    for (int i = 0; i < count && !akk; i++)
                        if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                            res[i] = resultNull;
                        else res[i] = (long)(col1[i] + amount * col2[i]);
                }
                else
                {
                    for (int i = 0; i < count && !akk; i++)
                        res[i] = (long)(col1[i] + amount * col2[i]);
                }
            }
            else
            {
                // In this path, (int)col2[i] leaves an int value unchanged, so only the 1 or 12
                // factor alters the count given to AddMonths.
                int amount = this.m == DateDifferenceOperation.DateDiffUnit.b ? 1 : 12;
                if (akj)
                {
                    bool col1AllowNull = this.f[0].AllowNull, col2AllowNull = this.f[1].AllowNull;
                    long col1NullValue = col1AllowNull ? this.f[0].NullValue.a : 0;
                    int col2NullValue = col2AllowNull ? this.f[1].NullValue.b : 0;
                    long resultNull = this.g.NullValue.a;
                    for (int i = 0; i < count && !akk; i++)
                        if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                            res[i] = resultNull;
                        else res[i] = DateTimePart.AddMonths(col1[i], (int)col2[i] * amount);
                }
                else
                {
                    for (int i = 0; i < count && !akk; i++)
                        res[i] = DateTimePart.AddMonths(col1[i], (int)col2[i] * amount);
                }
            }
        }
        /// <summary>
        /// Short counts are promoted to long in the first path and to int in the second, so col2[i]
        /// = -4 moves col1 back by four times the factor.
        /// </summary>
        internal override void KernelLongShortToLong(long[] col1, short[] col2, long[] res, int count)
        {
            if ((int)this.m >= 2)
            {
                long amount = DateDifferenceOperation.n[(int)this.m];
                if (akj)
                {
                    bool col1AllowNull = this.f[0].AllowNull, col2AllowNull = this.f[1].AllowNull;
                    long col1NullValue = col1AllowNull ? this.f[0].NullValue.a : 0;
                    // The (short)0 fallback only fills the variable when AllowNull is unset, and
                    // in that case it is never compared.
                    short col2NullValue = col2AllowNull ? this.f[1].NullValue.c : (short)0;
                    long resultNull = this.g.NullValue.a;
                    for (int i = 0; i < count && !akk; i++)
                        if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                            res[i] = resultNull;
                        else res[i] = (long)(col1[i] + amount * col2[i]);
                }
                else
                {
                    for (int i = 0; i < count && !akk; i++)
                        res[i] = (long)(col1[i] + amount * col2[i]);
                }
            }
            else
            {
                // The 1 or 12 factor is chosen once per call, before any row is read.
                int amount = this.m == DateDifferenceOperation.DateDiffUnit.b ? 1 : 12;
                if (akj)
                {
                    bool col1AllowNull = this.f[0].AllowNull, col2AllowNull = this.f[1].AllowNull;
                    long col1NullValue = col1AllowNull ? this.f[0].NullValue.a : 0;
                    short col2NullValue = col2AllowNull ? this.f[1].NullValue.c : (short)0;
                    long resultNull = this.g.NullValue.a;
                    for (int i = 0; i < count && !akk; i++)
                        if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                            res[i] = resultNull;
                        else res[i] = DateTimePart.AddMonths(col1[i], (int)col2[i] * amount);
                }
                else
                {
                    for (int i = 0; i < count && !akk; i++)
                        res[i] = DateTimePart.AddMonths(col1[i], (int)col2[i] * amount);
                }
            }
        }
        /// <summary>
        /// An sbyte count lies between -128 and 127. Negative values subtract in both paths, for
        /// example -2 with factor 12 passes -24 to AddMonths.
        /// </summary>
        internal override void KernelLongSByteToLong(long[] col1, sbyte[] col2, long[] res, int count)
        {
            if ((int)this.m >= 2)
            {
                long amount = DateDifferenceOperation.n[(int)this.m];
                if (akj)
                {
                    bool col1AllowNull = this.f[0].AllowNull, col2AllowNull = this.f[1].AllowNull;
                    long col1NullValue = col1AllowNull ? this.f[0].NullValue.a : 0;
                    // col2's marker comes from NullValue.d, typed sbyte to match the array.
                    sbyte col2NullValue = col2AllowNull ? this.f[1].NullValue.d : (sbyte)0;
                    long resultNull = this.g.NullValue.a;
                    for (int i = 0; i < count && !akk; i++)
                        if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                            res[i] = resultNull;
                        else res[i] = (long)(col1[i] + amount * col2[i]);
                }
                else
                {
                    for (int i = 0; i < count && !akk; i++)
                        res[i] = (long)(col1[i] + amount * col2[i]);
                }
            }
            else
            {
                // This mirrors the month path of the other overrides, with each sbyte widened to
                // int before it is multiplied.
                int amount = this.m == DateDifferenceOperation.DateDiffUnit.b ? 1 : 12;
                if (akj)
                {
                    bool col1AllowNull = this.f[0].AllowNull, col2AllowNull = this.f[1].AllowNull;
                    long col1NullValue = col1AllowNull ? this.f[0].NullValue.a : 0;
                    sbyte col2NullValue = col2AllowNull ? this.f[1].NullValue.d : (sbyte)0;
                    long resultNull = this.g.NullValue.a;
                    for (int i = 0; i < count && !akk; i++)
                        if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                            res[i] = resultNull;
                        else res[i] = DateTimePart.AddMonths(col1[i], (int)col2[i] * amount);
                }
                else
                {
                    for (int i = 0; i < count && !akk; i++)
                        res[i] = DateTimePart.AddMonths(col1[i], (int)col2[i] * amount);
                }
            }
        }
        /// <summary>
        /// A byte count lies between 0 and 255, so neither path can move col1 backwards, apart from
        /// a negative entry read from n.
        /// </summary>
        internal override void Combine(long[] col1, byte[] col2, long[] res, int count)
        {
            if ((int)this.m >= 2)
            {
                long amount = DateDifferenceOperation.n[(int)this.m];
                if (akj)
                {
                    bool col1AllowNull = this.f[0].AllowNull, col2AllowNull = this.f[1].AllowNull;
                    long col1NullValue = col1AllowNull ? this.f[0].NullValue.a : 0;
                    // col2's marker comes from NullValue.e, typed byte.
                    byte col2NullValue = col2AllowNull ? this.f[1].NullValue.e : (byte)0;
                    long resultNull = this.g.NullValue.a;
                    for (int i = 0; i < count && !akk; i++)
                        if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                            res[i] = resultNull;
                        else res[i] = (long)(col1[i] + amount * col2[i]);
                }
                else
                {
                    // Each byte widens to long before being multiplied by amount.
                    for (int i = 0; i < count && !akk; i++)
                        res[i] = (long)(col1[i] + amount * col2[i]);
                }
            }
            else
            {
                // A byte value of 5 with factor 12 hands 60 to AddMonths.
                int amount = this.m == DateDifferenceOperation.DateDiffUnit.b ? 1 : 12;
                if (akj)
                {
                    bool col1AllowNull = this.f[0].AllowNull, col2AllowNull = this.f[1].AllowNull;
                    long col1NullValue = col1AllowNull ? this.f[0].NullValue.a : 0;
                    byte col2NullValue = col2AllowNull ? this.f[1].NullValue.e : (byte)0;
                    long resultNull = this.g.NullValue.a;
                    for (int i = 0; i < count && !akk; i++)
                        if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                            res[i] = resultNull;
                        else res[i] = DateTimePart.AddMonths(col1[i], (int)col2[i] * amount);
                }
                else
                {
                    for (int i = 0; i < count && !akk; i++)
                        res[i] = DateTimePart.AddMonths(col1[i], (int)col2[i] * amount);
                }
            }
        }
        internal override void Combine(long[] col1, char[] col2, long[] res, int count)
        {
            if ((int)this.m >= 2)
            {
                long amount = DateDifferenceOperation.n[(int)this.m];
                if (akj)
                {
                    bool col1AllowNull = this.f[0].AllowNull, col2AllowNull = this.f[1].AllowNull;
                    long col1NullValue = col1AllowNull ? this.f[0].NullValue.a : 0;
                    // The '\0' fallback is only a placeholder; it is never compared, because
                    // AllowNull is tested first.
                    char col2NullValue = col2AllowNull ? this.f[1].NullValue.f : '\0';
                    long resultNull = this.g.NullValue.a;
                    for (int i = 0; i < count && !akk; i++)
                        if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                            res[i] = resultNull;
                        else res[i] = (long)(col1[i] + amount * col2[i]);
                }
                else
                {
                    for (int i = 0; i < count && !akk; i++)
                        res[i] = (long)(col1[i] + amount * col2[i]);
                }
            }
            else
            {
                // In the month path the char code is cast to int, so 'A' (code 65) with factor 1
                // passes 65 to AddMonths.
                int amount = this.m == DateDifferenceOperation.DateDiffUnit.b ? 1 : 12;
                if (akj)
                {
                    bool col1AllowNull = this.f[0].AllowNull, col2AllowNull = this.f[1].AllowNull;
                    long col1NullValue = col1AllowNull ? this.f[0].NullValue.a : 0;
                    char col2NullValue = col2AllowNull ? this.f[1].NullValue.f : '\0';
                    long resultNull = this.g.NullValue.a;
                    for (int i = 0; i < count && !akk; i++)
                        if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                            res[i] = resultNull;
                        else res[i] = DateTimePart.AddMonths(col1[i], (int)col2[i] * amount);
                }
                else
                {
                    for (int i = 0; i < count && !akk; i++)
                        res[i] = DateTimePart.AddMonths(col1[i], (int)col2[i] * amount);
                }
            }
        }
        /// <summary>
        /// With double counts the first path works in double: col1[i] is converted to double, the
        /// scaled count is added, and the sum is truncated toward zero. With amount 10, col1 100
        /// and col2 1.55, the sum 115.5 becomes 115.
        /// </summary>
        internal override void Combine(long[] col1, double[] col2, long[] res, int count)
        {
            if ((int)this.m >= 2)
            {
                long amount = DateDifferenceOperation.n[(int)this.m];
                if (akj)
                {
                    bool col1AllowNull = this.f[0].AllowNull, col2AllowNull = this.f[1].AllowNull;
                    long col1NullValue = col1AllowNull ? this.f[0].NullValue.a : 0;
                    // col2's marker is compared with double equality, so a row matches only when
                    // it holds exactly the same value.
                    double col2NullValue = col2AllowNull ? this.f[1].NullValue.g : 0;
                    long resultNull = this.g.NullValue.a;
                    for (int i = 0; i < count && !akk; i++)
                        if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                            res[i] = resultNull;
                        else res[i] = (long)(col1[i] + amount * col2[i]);
                }
                else
                {
                    // The whole sum is cast to long only after the addition, unlike the float
                    // override, which truncates only the step.
                    for (int i = 0; i < count && !akk; i++)
                        res[i] = (long)(col1[i] + amount * col2[i]);
                }
            }
            else
            {
                // (int)col2[i] truncates toward zero before the factor is applied: 2.9 becomes 2
                // and -2.9 becomes -2. Fractional months are therefore dropped.
                int amount = this.m == DateDifferenceOperation.DateDiffUnit.b ? 1 : 12;
                if (akj)
                {
                    bool col1AllowNull = this.f[0].AllowNull, col2AllowNull = this.f[1].AllowNull;
                    long col1NullValue = col1AllowNull ? this.f[0].NullValue.a : 0;
                    double col2NullValue = col2AllowNull ? this.f[1].NullValue.g : 0;
                    long resultNull = this.g.NullValue.a;
                    for (int i = 0; i < count && !akk; i++)
                        if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                            res[i] = resultNull;
                        else res[i] = DateTimePart.AddMonths(col1[i], (int)col2[i] * amount);
                }
                else
                {
                    for (int i = 0; i < count && !akk; i++)
                        res[i] = DateTimePart.AddMonths(col1[i], (int)col2[i] * amount);
                }
            }
        }
        /// <summary>
        /// Same operation with float counts. The step is worked out in double and truncated, then
        /// added to the date as a long, so the date itself keeps its full precision.
        /// </summary>
        internal override void Compute(long[] col1, float[] col2, long[] res, int count)
        {
            // The month path truncates float counts the same way as the double override, so 1.9
            // months with factor 1 adds one month.
            if ((int)this.m >= 2)
            {
                long amount = DateDifferenceOperation.n[(int)this.m];
                if (akj)
                {
                    bool col1AllowNull = this.f[0].AllowNull, col2AllowNull = this.f[1].AllowNull;
                    long col1NullValue = col1AllowNull ? this.f[0].NullValue.a : 0;
                    // col2's marker comes from NullValue.h as a float, matching the array type.
                    float col2NullValue = col2AllowNull ? this.f[1].NullValue.h : 0;
                    long resultNull = this.g.NullValue.a;
                    for (int i = 0; i < count && !akk; i++)
                        if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                            res[i] = resultNull;
                        else res[i] = col1[i] + (long)(amount * (double)col2[i]);
                }
                else
                {
                    // Without akj the same truncated step applies to every row, including any that
                    // hold a marker.
                    for (int i = 0; i < count && !akk; i++)
                        res[i] = col1[i] + (long)(amount * (double)col2[i]);
                }
            }
            else
            {
                // The factor is chosen here just as in the other overrides; float counts are
                // narrowed to int per row.
                int amount = this.m == DateDifferenceOperation.DateDiffUnit.b ? 1 : 12;
                if (akj)
                {
                    bool col1AllowNull = this.f[0].AllowNull, col2AllowNull = this.f[1].AllowNull;
                    long col1NullValue = col1AllowNull ? this.f[0].NullValue.a : 0;
                    float col2NullValue = col2AllowNull ? this.f[1].NullValue.h : 0;
                    long resultNull = this.g.NullValue.a;
                    for (int i = 0; i < count && !akk; i++)
                        if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                            res[i] = resultNull;
                        else res[i] = DateTimePart.AddMonths(col1[i], (int)col2[i] * amount);
                }
                else
                {
                    for (int i = 0; i < count && !akk; i++)
                        res[i] = DateTimePart.AddMonths(col1[i], (int)col2[i] * amount);
                }
            }
        }
        /// <summary>
        /// In the first path, amount and col1[i] are promoted to decimal, so the sum is exact
        /// before the long cast truncates any fraction. A sum outside the long range makes that
        /// cast throw OverflowException.
        /// </summary>
        internal override void Compute(long[] col1, decimal[] col2, long[] res, int count)
        {
            if ((int)this.m >= 2)
            {
                long amount = DateDifferenceOperation.n[(int)this.m];
                if (akj)
                {
                    bool col1AllowNull = this.f[0].AllowNull, col2AllowNull = this.f[1].AllowNull;
                    long col1NullValue = col1AllowNull ? this.f[0].NullValue.a : 0;
                    // col2's marker comes from NullValue.i, typed decimal; decimal equality
                    // ignores trailing zeros, so 2.0 matches 2.
                    decimal col2NullValue = col2AllowNull ? this.f[1].NullValue.i : 0;
                    long resultNull = this.g.NullValue.a;
                    for (int i = 0; i < count && !akk; i++)
                        if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                            res[i] = resultNull;
                        else res[i] = (long)(col1[i] + amount * col2[i]);
                }
                else
                {
                    // With amount 10 and col2[i] 0.25, the step 2.5 plus col1[i] 100 gives 102.5,
                    // which becomes 102.
                    for (int i = 0; i < count && !akk; i++)
                        res[i] = (long)(col1[i] + amount * col2[i]);
                }
            }
            else
            {
                // Converting a decimal count to int throws OverflowException when it lies outside
                // the int range, instead of wrapping. Within range, 3.7 becomes 3.
                int amount = this.m == DateDifferenceOperation.DateDiffUnit.b ? 1 : 12;
                if (akj)
                {
                    bool col1AllowNull = this.f[0].AllowNull, col2AllowNull = this.f[1].AllowNull;
                    long col1NullValue = col1AllowNull ? this.f[0].NullValue.a : 0;
                    decimal col2NullValue = col2AllowNull ? this.f[1].NullValue.i : 0;
                    long resultNull = this.g.NullValue.a;
                    for (int i = 0; i < count && !akk; i++)
                        if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                            res[i] = resultNull;
                        else res[i] = DateTimePart.AddMonths(col1[i], (int)col2[i] * amount);
                }
                else
                {
                    // The no-marker loop truncates decimal counts the same way before calling
                    // AddMonths.
                    for (int i = 0; i < count && !akk; i++)
                        res[i] = DateTimePart.AddMonths(col1[i], (int)col2[i] * amount);
                }
            }
        }
    }
}
