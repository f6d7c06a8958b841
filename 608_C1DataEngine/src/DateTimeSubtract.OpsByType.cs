/*
 * Subtracts an amount held in a second column from the long values of a first column, row by row,
 * writing each result into a result array; there is one Op overload per element type of the second
 * column. Each overload takes one of two paths based on _part. Parts numbered 2 and up scale the
 * amount by an entry of TicksPerPart and subtract it arithmetically. Lower parts move col1 back by
 * whole months through DateTimePart.AddMonths. When _allowNull is set, each row is first checked
 * against both input columns' null sentinels, and a match gets the result column's sentinel
 * instead. Every loop polls _cancelled and stops early, leaving later entries of res as they were.
 */
using System;

namespace C1.DataEngine
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class DateTimeSubtract : DateTimeOperation
    {
        /// <summary>
        /// Hands both source columns, the part and the result column name to the base, then sets
        /// the same operation name string used by the other constructor.
        /// </summary>
        public DateTimeSubtract(ColumnImpl column1, ColumnImpl column2, DateTimeOperation.Parts part, string resultColumn) :
            base(column1, column2, part, resultColumn)
        {
            _name = "DateTimeSubtract";
        }

        /// <summary>
        /// Carries only the part, but the null-handling loops in Op dereference _columns[0],
        /// _columns[1] and _resultColumn, so these must be set before any run with _allowNull true.
        /// </summary>
        public DateTimeSubtract(DateTimeOperation.Parts part) : base(part)
        {
            _name = "DateTimeSubtract";
        }

        /// <summary>
        /// Both inputs are long arrays, and res must hold at least count entries; a count of zero
        /// writes nothing. On the month path each long amount is cast to int before negation, so
        /// only amounts that fit in an int keep their value.
        /// </summary>
        internal override void Op(long[] col1, long[] col2, long[] res, int count)
        {
            // Parts numbered 2 and above have a fixed tick length in TicksPerPart and are handled
            // by multiplication; lower numbers go through month arithmetic instead.
            if ((int)_part >= 2)
            {
                // Looked up once per call. For example, col2 = 3 makes the row col1 minus three
                // times this tick count.
                long ticks = TicksPerPart[(int)_part];
                // When _allowNull is false, no sentinel is checked and every row is computed, so a
                // stored sentinel value would be treated as an ordinary number.
                if (_allowNull)
                {
                    // Each side is tested only if its own column allows null; otherwise its flag
                    // stays false and the 0 placeholder below is never compared.
                    bool allowNull1 = _columns[0].AllowNull;
                    bool allowNull2 = _columns[1].AllowNull;
                    long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0L;
                    long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0L;
                    // The result column's sentinel, written whenever either input row is null.
                    long nullValue3 = _resultColumn.NullValue.longValue;
                    for (int index = 0; index < count; ++index)
                    {
                        // Checked before each row, so a cancel takes effect within one row; res
                        // from index onward keeps whatever it held before.
                        if (_cancelled)
                            return;
                        // && binds tighter than ||, so this reads as (side 1 is null) or (side 2
                        // is null); either one alone nulls the result.
                        if (allowNull1 && nullValue1 == col1[index] || allowNull2 && nullValue2 == col2[index])
                            res[index] = nullValue3;
                        else
                            res[index] = col1[index] - ticks * col2[index];
                    }
                }
                else
                {
                    // Same tick arithmetic as above, without the sentinel checks.
                    for (int index = 0; index < count; ++index)
                    {
                        if (_cancelled)
                            return;
                        res[index] = col1[index] - ticks * col2[index];
                    }
                }
            }
            else
            {
                // Month subtracts col2 months as given, and any other part below 2 multiplies by
                // 12; with col2 = 2 that is AddMonths(col1, -2) or AddMonths(col1, -24).
                int num = _part == DateTimeOperation.Parts.Month ? 1 : 12;
                if (_allowNull)
                {
                    bool allowNull1 = _columns[0].AllowNull;
                    bool allowNull2 = _columns[1].AllowNull;
                    long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0L;
                    long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0L;
                    // Read once, outside the loop, like the input sentinels, so each row costs
                    // only comparisons.
                    long nullValue3 = _resultColumn.NullValue.longValue;
                    for (int index = 0; index < count; ++index)
                    {
                        if (_cancelled)
                            return;
                        if (allowNull1 && nullValue1 == col1[index] || allowNull2 && nullValue2 == col2[index])
                            res[index] = nullValue3;
                        else
                            res[index] = DateTimePart.AddMonths(col1[index], -(int)col2[index] * num);
                    }
                }
                else
                {
                    // Cancellation sits in the loop condition here, which has the same effect as
                    // the early return in the other loops.
                    for (int index = 0; index < count && !_cancelled; ++index)
                        res[index] = DateTimePart.AddMonths(col1[index], -(int)col2[index] * num);
                }
            }
        }

        /// <summary>
        /// Handles int amounts. On the tick path the product is formed in long because ticks is
        /// long, and on the month path the int is negated directly with no cast.
        /// </summary>
        internal override void Op(long[] col1, int[] col2, long[] res, int count)
        {
            if ((int)_part >= 2)
            {
                long ticks = TicksPerPart[(int)_part];
                if (_allowNull)
                {
                    bool allowNull1 = _columns[0].AllowNull;
                    bool allowNull2 = _columns[1].AllowNull;
                    long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0L;
                    // The sentinel is read through intValue to match col2's element type; the long
                    // placeholder for side 1 is still read as longValue.
                    int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
                    long nullValue3 = _resultColumn.NullValue.longValue;
                    for (int index = 0; index < count; ++index)
                    {
                        if (_cancelled)
                            return;
                        if (allowNull1 && nullValue1 == col1[index] || allowNull2 && nullValue2 == col2[index])
                            res[index] = nullValue3;
                        else
                            res[index] = col1[index] - ticks * col2[index];
                    }
                }
                else
                {
                    for (int index = 0; index < count; ++index)
                    {
                        if (_cancelled)
                            return;
                        res[index] = col1[index] - ticks * col2[index];
                    }
                }
            }
            else
            {
                // Same multiplier rule as the long overload: 1 for Month, 12 for the other parts
                // below 2.
                int num = _part == DateTimeOperation.Parts.Month ? 1 : 12;
                if (_allowNull)
                {
                    bool allowNull1 = _columns[0].AllowNull;
                    bool allowNull2 = _columns[1].AllowNull;
                    long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0L;
                    int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
                    long nullValue3 = _resultColumn.NullValue.longValue;
                    for (int index = 0; index < count; ++index)
                    {
                        if (_cancelled)
                            return;
                        if (allowNull1 && nullValue1 == col1[index] || allowNull2 && nullValue2 == col2[index])
                            res[index] = nullValue3;
                        else
                            res[index] = DateTimePart.AddMonths(col1[index], -col2[index] * num);
                    }
                }
                else
                {
                    // The int amount is negated and scaled in int before AddMonths receives it.
                    for (int index = 0; index < count && !_cancelled; ++index)
                        res[index] = DateTimePart.AddMonths(col1[index], -col2[index] * num);
                }
            }
        }

        /// <summary>
        /// Handles short amounts. These are promoted to int before negation and to long in the tick
        /// product, so every short value, including -32768, negates without wrapping.
        /// </summary>
        internal override void Op(long[] col1, short[] col2, long[] res, int count)
        {
            if ((int)_part >= 2)
            {
                long ticks = TicksPerPart[(int)_part];
                if (_allowNull)
                {
                    bool allowNull1 = _columns[0].AllowNull;
                    bool allowNull2 = _columns[1].AllowNull;
                    long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0L;
                    // shortValue supplies the sentinel at the column's own width; the comparison
                    // widens both sides to int.
                    short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
                    long nullValue3 = _resultColumn.NullValue.longValue;
                    for (int index = 0; index < count; ++index)
                    {
                        if (_cancelled)
                            return;
                        if (allowNull1 && nullValue1 == col1[index] || allowNull2 && nullValue2 == col2[index])
                            res[index] = nullValue3;
                        else
                            res[index] = col1[index] - ticks * col2[index];
                    }
                }
                else
                {
                    for (int index = 0; index < count; ++index)
                    {
                        if (_cancelled)
                            return;
                        res[index] = col1[index] - ticks * col2[index];
                    }
                }
            }
            else
            {
                int num = _part == DateTimeOperation.Parts.Month ? 1 : 12;
                if (_allowNull)
                {
                    bool allowNull1 = _columns[0].AllowNull;
                    bool allowNull2 = _columns[1].AllowNull;
                    long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0L;
                    short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short)0;
                    long nullValue3 = _resultColumn.NullValue.longValue;
                    for (int index = 0; index < count; ++index)
                    {
                        if (_cancelled)
                            return;
                        if (allowNull1 && nullValue1 == col1[index] || allowNull2 && nullValue2 == col2[index])
                            res[index] = nullValue3;
                        else
                            res[index] = DateTimePart.AddMonths(col1[index], -col2[index] * num);
                    }
                }
                else
                {
                    // Even the extreme short value times 12 (about 393 thousand) stays well within
                    // int, so AddMonths receives exactly -col2 * num.
                    for (int index = 0; index < count && !_cancelled; ++index)
                        res[index] = DateTimePart.AddMonths(col1[index], -col2[index] * num);
                }
            }
        }

        /// <summary>
        /// Handles sbyte amounts, which range from -128 to 127. A negative amount moves forward in
        /// time: col2 = -5 with part Month gives AddMonths(col1, 5).
        /// </summary>
        internal override void Op(long[] col1, sbyte[] col2, long[] res, int count)
        {
            if ((int)_part >= 2)
            {
                long ticks = TicksPerPart[(int)_part];
                if (_allowNull)
                {
                    bool allowNull1 = _columns[0].AllowNull;
                    bool allowNull2 = _columns[1].AllowNull;
                    long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0L;
                    // sbyteValue gives the sentinel in the column's own width, and (sbyte)0 is
                    // only a placeholder that is never compared when the column has no null.
                    sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                    long nullValue3 = _resultColumn.NullValue.longValue;
                    for (int index = 0; index < count; ++index)
                    {
                        if (_cancelled)
                            return;
                        if (allowNull1 && nullValue1 == col1[index] || allowNull2 && nullValue2 == col2[index])
                            res[index] = nullValue3;
                        else
                            res[index] = col1[index] - ticks * col2[index];
                    }
                }
                else
                {
                    for (int index = 0; index < count; ++index)
                    {
                        if (_cancelled)
                            return;
                        res[index] = col1[index] - ticks * col2[index];
                    }
                }
            }
            else
            {
                // For example, col2 = 10 with a part below 2 other than Month yields
                // AddMonths(col1, -120).
                int num = _part == DateTimeOperation.Parts.Month ? 1 : 12;
                if (_allowNull)
                {
                    bool allowNull1 = _columns[0].AllowNull;
                    bool allowNull2 = _columns[1].AllowNull;
                    long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0L;
                    sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                    long nullValue3 = _resultColumn.NullValue.longValue;
                    for (int index = 0; index < count; ++index)
                    {
                        if (_cancelled)
                            return;
                        if (allowNull1 && nullValue1 == col1[index] || allowNull2 && nullValue2 == col2[index])
                            res[index] = nullValue3;
                        else
                            res[index] = DateTimePart.AddMonths(col1[index], -col2[index] * num);
                    }
                }
                else
                {
                    for (int index = 0; index < count && !_cancelled; ++index)
                        res[index] = DateTimePart.AddMonths(col1[index], -col2[index] * num);
                }
            }
        }

        /// <summary>
        /// Handles byte amounts, which run from 0 to 255, so a row can only move back or stay put.
        /// An amount of 0 returns col1 unchanged on the tick path.
        /// </summary>
        internal override void Op(long[] col1, byte[] col2, long[] res, int count)
        {
            if ((int)_part >= 2)
            {
                long ticks = TicksPerPart[(int)_part];
                if (_allowNull)
                {
                    bool allowNull1 = _columns[0].AllowNull;
                    bool allowNull2 = _columns[1].AllowNull;
                    long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0L;
                    // byteValue gives the sentinel at byte width; the comparison promotes both
                    // sides to int.
                    byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                    long nullValue3 = _resultColumn.NullValue.longValue;
                    for (int index = 0; index < count; ++index)
                    {
                        if (_cancelled)
                            return;
                        if (allowNull1 && nullValue1 == col1[index] || allowNull2 && nullValue2 == col2[index])
                            res[index] = nullValue3;
                        else
                            res[index] = col1[index] - ticks * col2[index];
                    }
                }
                else
                {
                    for (int index = 0; index < count; ++index)
                    {
                        if (_cancelled)
                            return;
                        res[index] = col1[index] - ticks * col2[index];
                    }
                }
            }
            else
            {
                // A byte of 255 with the multiplier 12 asks AddMonths for -3060 months; how dates
                // pushed out of range behave is up to AddMonths.
                int num = _part == DateTimeOperation.Parts.Month ? 1 : 12;
                if (_allowNull)
                {
                    bool allowNull1 = _columns[0].AllowNull;
                    bool allowNull2 = _columns[1].AllowNull;
                    long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0L;
                    byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                    long nullValue3 = _resultColumn.NullValue.longValue;
                    for (int index = 0; index < count; ++index)
                    {
                        if (_cancelled)
                            return;
                        if (allowNull1 && nullValue1 == col1[index] || allowNull2 && nullValue2 == col2[index])
                            res[index] = nullValue3;
                        else
                            res[index] = DateTimePart.AddMonths(col1[index], -col2[index] * num);
                    }
                }
                else
                {
                    for (int index = 0; index < count && !_cancelled; ++index)
                        res[index] = DateTimePart.AddMonths(col1[index], -col2[index] * num);
                }
            }
        }

        /// <summary>
        /// Handles char amounts, which are used by their UTF-16 code value after widening to int or
        /// long. A code of 10 subtracts ten units of the part.
        /// </summary>
        internal override void Op(long[] col1, char[] col2, long[] res, int count)
        {
            if ((int)_part >= 2)
            {
                long ticks = TicksPerPart[(int)_part];
                if (_allowNull)
                {
                    bool allowNull1 = _columns[0].AllowNull;
                    bool allowNull2 = _columns[1].AllowNull;
                    long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0L;
                    // char.MinValue is the placeholder when the column has no null, and it is only
                    // compared when allowNull2 is true.
                    char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : char.MinValue;
                    long nullValue3 = _resultColumn.NullValue.longValue;
                    for (int index = 0; index < count; ++index)
                    {
                        if (_cancelled)
                            return;
                        if (allowNull1 && nullValue1 == col1[index] || allowNull2 && nullValue2 == col2[index])
                            res[index] = nullValue3;
                        else
                            res[index] = col1[index] - ticks * col2[index];
                    }
                }
                else
                {
                    for (int index = 0; index < count; ++index)
                    {
                        if (_cancelled)
                            return;
                        res[index] = col1[index] - ticks * col2[index];
                    }
                }
            }
            else
            {
                // char widens to int before negation, so codes up to 65535 negate exactly; times
                // 12 they still fit in int.
                int num = _part == DateTimeOperation.Parts.Month ? 1 : 12;
                if (_allowNull)
                {
                    bool allowNull1 = _columns[0].AllowNull;
                    bool allowNull2 = _columns[1].AllowNull;
                    long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0L;
                    char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : char.MinValue;
                    long nullValue3 = _resultColumn.NullValue.longValue;
                    for (int index = 0; index < count; ++index)
                    {
                        if (_cancelled)
                            return;
                        if (allowNull1 && nullValue1 == col1[index] || allowNull2 && nullValue2 == col2[index])
                            res[index] = nullValue3;
                        else
                            res[index] = DateTimePart.AddMonths(col1[index], -col2[index] * num);
                    }
                }
                else
                {
                    for (int index = 0; index < count && !_cancelled; ++index)
                        res[index] = DateTimePart.AddMonths(col1[index], -col2[index] * num);
                }
            }
        }

        /// <summary>
        /// Handles double amounts. Because a long is mixed with a double, col1 and the product are
        /// subtracted in double, and the cast truncates the difference toward zero. col1 therefore
        /// passes through double's 53-bit mantissa.
        /// </summary>
        internal override void Op(long[] col1, double[] col2, long[] res, int count)
        {
            if ((int)_part >= 2)
            {
                long ticks = TicksPerPart[(int)_part];
                if (_allowNull)
                {
                    bool allowNull1 = _columns[0].AllowNull;
                    bool allowNull2 = _columns[1].AllowNull;
                    long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0L;
                    // The double sentinel is compared by exact equality; a NaN sentinel never
                    // matches, since NaN equals nothing, itself included.
                    double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0.0;
                    long nullValue3 = _resultColumn.NullValue.longValue;
                    for (int index = 0; index < count; ++index)
                    {
                        if (_cancelled)
                            return;
                        if (allowNull1 && nullValue1 == col1[index] || allowNull2 && nullValue2 == col2[index])
                            res[index] = nullValue3;
                        else
                            res[index] = (long)(col1[index] - ticks * col2[index]);
                    }
                }
                else
                {
                    // Same double subtraction and truncation as above, without the sentinel
                    // checks.
                    for (int index = 0; index < count; ++index)
                    {
                        if (_cancelled)
                            return;
                        res[index] = (long)(col1[index] - ticks * col2[index]);
                    }
                }
            }
            else
            {
                int num = _part == DateTimeOperation.Parts.Month ? 1 : 12;
                if (_allowNull)
                {
                    bool allowNull1 = _columns[0].AllowNull;
                    bool allowNull2 = _columns[1].AllowNull;
                    long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0L;
                    double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0.0;
                    long nullValue3 = _resultColumn.NullValue.longValue;
                    for (int index = 0; index < count; ++index)
                    {
                        if (_cancelled)
                            return;
                        // The (int) cast truncates the fractional amount toward zero before
                        // negation, so 2.7 months becomes 2 and -2.7 becomes -2.
                        if (allowNull1 && nullValue1 == col1[index] || allowNull2 && nullValue2 == col2[index])
                            res[index] = nullValue3;
                        else
                            res[index] = DateTimePart.AddMonths(col1[index], -(int)col2[index] * num);
                    }
                }
                else
                {
                    for (int index = 0; index < count && !_cancelled; ++index)
                        res[index] = DateTimePart.AddMonths(col1[index], -(int)col2[index] * num);
                }
            }
        }

        /// <summary>
        /// Handles float amounts. Unlike the double overload, only the product ticks * col2 is
        /// truncated to long, so col1 keeps full long precision and is subtracted exactly. With
        /// col2 = 0.5, the row loses half the tick count, rounded toward zero.
        /// </summary>
        internal override void Op(long[] col1, float[] col2, long[] res, int count)
        {
            if ((int)_part >= 2)
            {
                long ticks = TicksPerPart[(int)_part];
                if (_allowNull)
                {
                    bool allowNull1 = _columns[0].AllowNull;
                    bool allowNull2 = _columns[1].AllowNull;
                    long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0L;
                    float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0.0f;
                    long nullValue3 = _resultColumn.NullValue.longValue;
                    for (int index = 0; index < count; ++index)
                    {
                        if (_cancelled)
                            return;
                        // Widening both floats to double gives the same equality result as
                        // comparing the floats directly.
                        if (allowNull1 && nullValue1 == col1[index] || allowNull2 && (double)nullValue2 == (double)col2[index])
                            res[index] = nullValue3;
                        else
                            res[index] = col1[index] - (long)(ticks * (double)col2[index]);
                    }
                }
                else
                {
                    for (int index = 0; index < count; ++index)
                    {
                        if (_cancelled)
                            return;
                        res[index] = col1[index] - (long)(ticks * (double)col2[index]);
                    }
                }
            }
            else
            {
                int num = _part == DateTimeOperation.Parts.Month ? 1 : 12;
                if (_allowNull)
                {
                    bool allowNull1 = _columns[0].AllowNull;
                    bool allowNull2 = _columns[1].AllowNull;
                    long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0L;
                    float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0.0f;
                    long nullValue3 = _resultColumn.NullValue.longValue;
                    for (int index = 0; index < count; ++index)
                    {
                        if (_cancelled)
                            return;
                        // As in the double overload, the month amount is truncated toward zero by
                        // the int cast, so 1.9 months counts as 1.
                        if (allowNull1 && nullValue1 == col1[index] || allowNull2 && (double)nullValue2 == (double)col2[index])
                            res[index] = nullValue3;
                        else
                            res[index] = DateTimePart.AddMonths(col1[index], -(int)col2[index] * num);
                    }
                }
                else
                {
                    for (int index = 0; index < count && !_cancelled; ++index)
                        res[index] = DateTimePart.AddMonths(col1[index], -(int)col2[index] * num);
                }
            }
        }

        /// <summary>
        /// Handles decimal amounts. All arithmetic is done in decimal, which holds col1 and the
        /// product exactly within its 28 to 29 significant digits. The final cast to long truncates
        /// the fraction and throws OverflowException if the result falls outside the long range.
        /// </summary>
        internal override void Op(long[] col1, decimal[] col2, long[] res, int count)
        {
            if ((int)_part >= 2)
            {
                long ticks = TicksPerPart[(int)_part];
                if (_allowNull)
                {
                    bool allowNull1 = _columns[0].AllowNull;
                    bool allowNull2 = _columns[1].AllowNull;
                    long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0L;
                    // new Decimal() is zero and serves only as a placeholder when the column has
                    // no null.
                    Decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : new Decimal();
                    long nullValue3 = _resultColumn.NullValue.longValue;
                    for (int index = 0; index < count; ++index)
                    {
                        if (_cancelled)
                            return;
                        if (allowNull1 && nullValue1 == col1[index] || allowNull2 && nullValue2 == (Decimal)col2[index])
                            res[index] = nullValue3;
                        else
                            res[index] = (long)((Decimal)col1[index] - (Decimal)ticks * (Decimal)col2[index]);
                    }
                }
                else
                {
                    // Without sentinel checks, every row goes through decimal; an overflow thrown
                    // here ends the loop and leaves later rows unwritten.
                    for (int index = 0; index < count; ++index)
                    {
                        if (_cancelled)
                            return;
                        res[index] = (long)((Decimal)col1[index] - (Decimal)ticks * (Decimal)col2[index]);
                    }
                }
            }
            else
            {
                int num = _part == DateTimeOperation.Parts.Month ? 1 : 12;
                if (_allowNull)
                {
                    bool allowNull1 = _columns[0].AllowNull;
                    bool allowNull2 = _columns[1].AllowNull;
                    long nullValue1 = allowNull1 ? _columns[0].NullValue.longValue : 0L;
                    Decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : new Decimal();
                    long nullValue3 = _resultColumn.NullValue.longValue;
                    for (int index = 0; index < count; ++index)
                    {
                        if (_cancelled)
                            return;
                        // The decimal-to-int cast truncates toward zero and throws
                        // OverflowException for amounts outside the int range.
                        if (allowNull1 && nullValue1 == col1[index] || allowNull2 && nullValue2 == (Decimal)col2[index])
                            res[index] = nullValue3;
                        else
                            res[index] = DateTimePart.AddMonths(col1[index], -(int)col2[index] * num);
                    }
                }
                else
                {
                    // Same truncating cast and month multiplier as the null-checking loop above,
                    // applied to every row.
                    for (int index = 0; index < count && !_cancelled; ++index)
                        res[index] = DateTimePart.AddMonths(col1[index], -(int)col2[index] * num);
                }
            }
        }
    }
}
