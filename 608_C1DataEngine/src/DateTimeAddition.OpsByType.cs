/*
 * Adds a count of date or time parts, taken row by row from a second numeric column, to a column
 * of long date/time values, and writes long results into res. Each Op overload handles one element
 * type of the second column and takes one of two paths set by _part. For parts other than Year and
 * Month, the count is scaled by a per-part multiplier from TicksPerPart and added. For Month and
 * Year, the count goes through DateTimePart.AddMonths, with years turned into twelve months each.
 * When _allowNull is set, a row whose input equals its column's null sentinel gets the result
 * column's sentinel instead, and every loop stops early once _cancelled is set; the columns, part
 * and flags all come from the DateTimeOperation base.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using SmartAssembly.Attributes;
using StringList = System.Collections.Generic.List<string>;
using ColumnList = System.Collections.Generic.List<C1.DataEngine.ColumnImpl>;

namespace C1.DataEngine
{
    // addition of a number of date or time parts to a date/time column
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal class DateTimeAddition : DateTimeOperation
    {
        #region constructor

        /// <summary>
        /// Hands both operand columns, the part and the result column name to the base constructor;
        /// in every Op overload _columns[0] is the date/time operand held in col1 and _columns[1]
        /// is the count operand held in col2.
        /// </summary>
        public DateTimeAddition(ColumnImpl column1, ColumnImpl column2, Parts part, string resultColumn)
            : base(column1, column2, part, resultColumn)
        {
            // Both constructors set the same name, so an instance reports the same operation name
            // whichever constructor built it.
            _name = "DateTimeAddition";
        }

        /// <summary>
        /// Builds an instance from the part alone and passes no columns; in Op the part alone
        /// decides the arithmetic, while _columns and _resultColumn are read only inside the
        /// _allowNull branches.
        /// </summary>
        public DateTimeAddition(Parts part)
            : base(part)
        {
            _name = "DateTimeAddition";
        }
        #endregion

        #region operations
        // Long column plus Long
        internal override void Op(long[] col1, long[] col2, long[] res, int count)
        {
            // simple time addition
            if (_part != Parts.Year && _part != Parts.Month)
            {
                // Fixed-length parts become a constant number of ticks per unit; e.g. if the entry
                // for _part were 10 and col2[i] were 3, the row would get col1[i] + 30.
                long mul = TicksPerPart[(int)_part];
                // operation with possible null
                if (_allowNull)
                {
                    // Each operand's own AllowNull decides whether its sentinel is tested at all,
                    // so a column that cannot hold nulls never has any of its values treated as
                    // null.
                    bool isNull1 = _columns[0].AllowNull;
                    bool isNull2 = _columns[1].AllowNull;

                    long null1 = isNull1 ? _columns[0].NullValue.longValue : 0;
                    // A column without nulls gets the placeholder 0 here, but the && in the row
                    // test short-circuits on the false flag, so that 0 is never compared.
                    long null2 = isNull2 ? _columns[1].NullValue.longValue : 0;
                    // A null input yields the result column's sentinel rather than a computed
                    // value, so nulls pass through unchanged instead of being shifted in time.
                    long resultNull = _resultColumn.NullValue.longValue;
                    // The loop stops as soon as _cancelled turns true; rows from that index on
                    // keep whatever res already held. A count of zero or less writes nothing.
                    for (int i = 0; i < count && !_cancelled; i++)
                    {
                        // && binds tighter than ||, so this reads as (column 1 nullable and row
                        // equals its sentinel) or (column 2 nullable and row equals its sentinel);
                        // either one alone marks the row null.
                        if (isNull1 && null1 == col1[i] || isNull2 && null2 == col2[i])
                        {
                            res[i] = resultNull;
                        }
                        else
                        {
                            // Pure long arithmetic: the count is multiplied by the per-part ticks
                            // and added with no rounding.
                            res[i] = col1[i] + mul * col2[i];
                        }
                    }
                }
                else
                {
                    // Without _allowNull every row is computed, and values that happen to equal a
                    // sentinel are treated as ordinary numbers.
                    for (int i = 0; i < count && !_cancelled; i++)
                    {
                        res[i] = col1[i] + mul * col2[i];
                    }
                }
            }
            // adding months or years
            else
            {
                // convert years to months
                int yearMul = _part == Parts.Month ? 1 : 12;
                // operation with possible null
                if (_allowNull)
                {
                    // Same null test as the fixed-part path; only the computation for non-null
                    // rows differs.
                    bool isNull1 = _columns[0].AllowNull;
                    bool isNull2 = _columns[1].AllowNull;

                    long null1 = isNull1 ? _columns[0].NullValue.longValue : 0;
                    long null2 = isNull2 ? _columns[1].NullValue.longValue : 0;
                    long resultNull = _resultColumn.NullValue.longValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                    {
                        if (isNull1 && null1 == col1[i] || isNull2 && null2 == col2[i])
                        {
                            // Null rows get the result sentinel before any month arithmetic, so
                            // DateTimePart.AddMonths never sees a sentinel value in this branch.
                            res[i] = resultNull;
                        }
                        else
                        {
                            // Months and years have no fixed length, so they go through
                            // DateTimePart.AddMonths instead of a tick multiplier. col2[i] is
                            // narrowed to int before the multiply; e.g. with _part Year and
                            // col2[i] = 2, the call adds 24 months.
                            res[i] = DateTimePart.AddMonths(col1[i], (int)col2[i] * yearMul);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                    {
                        // The same month arithmetic as the nullable branch, applied to every row
                        // with no sentinel checks.
                        res[i] = DateTimePart.AddMonths(col1[i], (int)col2[i] * yearMul);
                    }
                }
            }
        }

        // Long column plus Int
        internal override void Op(long[] col1, int[] col2, long[] res, int count)
        {
            // simple time addition
            if (_part != Parts.Year && _part != Parts.Month)
            {
                // In the int overload mul is long, so mul * col2[i] is done in long and the int
                // count is widened before the multiply; e.g. a count of 2,000,000,000 times a
                // multiplier of 10 stays within range.
                long mul = TicksPerPart[(int) _part];
                // operation with possible null
                if (_allowNull)
                {
                    bool isNull1 = _columns[0].AllowNull;
                    bool isNull2 = _columns[1].AllowNull;

                    long null1 = isNull1 ? _columns[0].NullValue.longValue : 0;
                    // The second sentinel is read as an int to match col2's element type; each
                    // overload reads the NullValue member that matches its array type.
                    int null2 = isNull2 ? _columns[1].NullValue.intValue : 0;
                    long resultNull = _resultColumn.NullValue.longValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                    {
                        if (isNull1 && null1 == col1[i] || isNull2 && null2 == col2[i])
                        {
                            res[i] = resultNull;
                        }
                        else
                        {
                            // The int count is promoted to long by the multiply with mul, so no
                            // cast is needed.
                            res[i] = col1[i] + mul * col2[i];
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                    {
                        res[i] = col1[i] + mul * col2[i];
                    }
                }
            }
            // adding months or years
            else
            {
                // convert years to months
                int yearMul = _part == Parts.Month ? 1 : 12;
                // operation with possible null
                if (_allowNull)
                {
                    bool isNull1 = _columns[0].AllowNull;
                    bool isNull2 = _columns[1].AllowNull;

                    long null1 = isNull1 ? _columns[0].NullValue.longValue : 0;
                    int null2 = isNull2 ? _columns[1].NullValue.intValue : 0;
                    long resultNull = _resultColumn.NullValue.longValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                    {
                        if (isNull1 && null1 == col1[i] || isNull2 && null2 == col2[i])
                        {
                            res[i] = resultNull;
                        }
                        else
                        {
                            // col2[i] * yearMul is int arithmetic here, so a Year count becomes
                            // months in 32 bits before the call; e.g. 5 years gives 60 months.
                            res[i] = DateTimePart.AddMonths(col1[i], col2[i] * yearMul);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                    {
                        // Non-nullable branch: every row up to count, or up to cancellation, goes
                        // through the same month conversion.
                        res[i] = DateTimePart.AddMonths(col1[i], col2[i] * yearMul);
                    }
                }
            }
        }

        // Long column plus Short
        internal override void Op(long[] col1, short[] col2, long[] res, int count)
        {
            // simple time addition
            if (_part != Parts.Year && _part != Parts.Month)
            {
                // For short counts the per-part multiplier is still long, so the result of the
                // multiply is a long and steps range from -32768 to 32767 units.
                long mul = TicksPerPart[(int) _part];
                // operation with possible null
                if (_allowNull)
                {
                    bool isNull1 = _columns[0].AllowNull;
                    bool isNull2 = _columns[1].AllowNull;

                    long null1 = isNull1 ? _columns[0].NullValue.longValue : 0;
                    // The short sentinel is compared against short elements, so the equality test
                    // stays within one type.
                    short null2 = isNull2 ? _columns[1].NullValue.shortValue : (short)0;
                    long resultNull = _resultColumn.NullValue.longValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                    {
                        if (isNull1 && null1 == col1[i] || isNull2 && null2 == col2[i])
                        {
                            res[i] = resultNull;
                        }
                        else
                        {
                            // The short count is promoted to long for the multiply; a negative
                            // count moves the date/time backwards.
                            res[i] = col1[i] + mul * col2[i];
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                    {
                        res[i] = col1[i] + mul * col2[i];
                    }
                }
            }
            // adding months or years
            else
            {
                // convert years to months
                int yearMul = _part == Parts.Month ? 1 : 12;
                // operation with possible null
                if (_allowNull)
                {
                    bool isNull1 = _columns[0].AllowNull;
                    bool isNull2 = _columns[1].AllowNull;

                    long null1 = isNull1 ? _columns[0].NullValue.longValue : 0;
                    short null2 = isNull2 ? _columns[1].NullValue.shortValue : (short)0;
                    long resultNull = _resultColumn.NullValue.longValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                    {
                        if (isNull1 && null1 == col1[i] || isNull2 && null2 == col2[i])
                        {
                            res[i] = resultNull;
                        }
                        else
                        {
                            // short times the int yearMul is int arithmetic; the largest short
                            // year count, 32767, gives 393204 months, well inside int.
                            res[i] = DateTimePart.AddMonths(col1[i], col2[i] * yearMul);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                    {
                        res[i] = DateTimePart.AddMonths(col1[i], col2[i] * yearMul);
                    }
                }
            }
        }

        // Long column plus SByte
        internal override void Op(long[] col1, sbyte[] col2, long[] res, int count)
        {
            // simple time addition
            if (_part != Parts.Year && _part != Parts.Month)
            {
                // sbyte counts run from -128 to 127, so this overload can move values forwards or
                // backwards by small steps.
                long mul = TicksPerPart[(int) _part];
                // operation with possible null
                if (_allowNull)
                {
                    bool isNull1 = _columns[0].AllowNull;
                    bool isNull2 = _columns[1].AllowNull;

                    long null1 = isNull1 ? _columns[0].NullValue.longValue : 0;
                    // The sbyte sentinel is tested only when the count column allows nulls;
                    // otherwise the placeholder 0 stays unused.
                    sbyte null2 = isNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                    long resultNull = _resultColumn.NullValue.longValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                    {
                        if (isNull1 && null1 == col1[i] || isNull2 && null2 == col2[i])
                        {
                            res[i] = resultNull;
                        }
                        else
                        {
                            // The sbyte count is promoted to long through the multiply with mul
                            // before the add.
                            res[i] = col1[i] + mul * col2[i];
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                    {
                        res[i] = col1[i] + mul * col2[i];
                    }
                }
            }
            // adding months or years
            else
            {
                // convert years to months
                int yearMul = _part == Parts.Month ? 1 : 12;
                // operation with possible null
                if (_allowNull)
                {
                    bool isNull1 = _columns[0].AllowNull;
                    bool isNull2 = _columns[1].AllowNull;

                    long null1 = isNull1 ? _columns[0].NullValue.longValue : 0;
                    sbyte null2 = isNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                    long resultNull = _resultColumn.NullValue.longValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                    {
                        if (isNull1 && null1 == col1[i] || isNull2 && null2 == col2[i])
                        {
                            res[i] = resultNull;
                        }
                        else
                        {
                            // A negative count moves backwards; e.g. with _part Year and col2[i] =
                            // -1, AddMonths receives -12.
                            res[i] = DateTimePart.AddMonths(col1[i], col2[i] * yearMul);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                    {
                        res[i] = DateTimePart.AddMonths(col1[i], col2[i] * yearMul);
                    }
                }
            }
        }

        // Long column plus Byte
        internal override void Op(long[] col1, byte[] col2, long[] res, int count)
        {
            // simple time addition
            if (_part != Parts.Year && _part != Parts.Month)
            {
                // byte counts are unsigned, from 0 to 255, so this overload can only move values
                // forwards or leave them unchanged.
                long mul = TicksPerPart[(int) _part];
                // operation with possible null
                if (_allowNull)
                {
                    bool isNull1 = _columns[0].AllowNull;
                    bool isNull2 = _columns[1].AllowNull;

                    long null1 = isNull1 ? _columns[0].NullValue.longValue : 0;
                    // The byte sentinel is compared against byte elements, so only that exact byte
                    // value marks a row null.
                    byte null2 = isNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                    long resultNull = _resultColumn.NullValue.longValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                    {
                        if (isNull1 && null1 == col1[i] || isNull2 && null2 == col2[i])
                        {
                            res[i] = resultNull;
                        }
                        else
                        {
                            // The byte count is promoted to long through the multiply with mul,
                            // giving steps of 0 to 255 units.
                            res[i] = col1[i] + mul * col2[i];
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                    {
                        res[i] = col1[i] + mul * col2[i];
                    }
                }
            }
            // adding months or years
            else
            {
                // convert years to months
                int yearMul = _part == Parts.Month ? 1 : 12;
                // operation with possible null
                if (_allowNull)
                {
                    bool isNull1 = _columns[0].AllowNull;
                    bool isNull2 = _columns[1].AllowNull;

                    long null1 = isNull1 ? _columns[0].NullValue.longValue : 0;
                    byte null2 = isNull2 ? _columns[1].NullValue.byteValue : (byte)0;
                    long resultNull = _resultColumn.NullValue.longValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                    {
                        if (isNull1 && null1 == col1[i] || isNull2 && null2 == col2[i])
                        {
                            res[i] = resultNull;
                        }
                        else
                        {
                            // The largest byte year count, 255, gives 3060 months, so the int
                            // product cannot overflow.
                            res[i] = DateTimePart.AddMonths(col1[i], col2[i] * yearMul);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                    {
                        res[i] = DateTimePart.AddMonths(col1[i], col2[i] * yearMul);
                    }
                }
            }
        }

        // Long column plus Char
        internal override void Op(long[] col1, char[] col2, long[] res, int count)
        {
            // simple time addition
            if (_part != Parts.Year && _part != Parts.Month)
            {
                // A char count takes part as its UTF-16 code value; e.g. 'A' adds 65 units of the
                // part.
                long mul = TicksPerPart[(int) _part];
                // operation with possible null
                if (_allowNull)
                {
                    bool isNull1 = _columns[0].AllowNull;
                    bool isNull2 = _columns[1].AllowNull;

                    long null1 = isNull1 ? _columns[0].NullValue.longValue : 0;
                    // The char sentinel and the '\0' placeholder share the char type, so the
                    // comparison is exact on code values.
                    char null2 = isNull2 ? _columns[1].NullValue.charValue : '\0';
                    long resultNull = _resultColumn.NullValue.longValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                    {
                        if (isNull1 && null1 == col1[i] || isNull2 && null2 == col2[i])
                        {
                            res[i] = resultNull;
                        }
                        else
                        {
                            // char widens implicitly to long in the multiply, so the expression
                            // needs no cast.
                            res[i] = col1[i] + mul * col2[i];
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                    {
                        res[i] = col1[i] + mul * col2[i];
                    }
                }
            }
            // adding months or years
            else
            {
                // convert years to months
                int yearMul = _part == Parts.Month ? 1 : 12;
                // operation with possible null
                if (_allowNull)
                {
                    bool isNull1 = _columns[0].AllowNull;
                    bool isNull2 = _columns[1].AllowNull;

                    long null1 = isNull1 ? _columns[0].NullValue.longValue : 0;
                    char null2 = isNull2 ? _columns[1].NullValue.charValue : '\0';
                    long resultNull = _resultColumn.NullValue.longValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                    {
                        if (isNull1 && null1 == col1[i] || isNull2 && null2 == col2[i])
                        {
                            res[i] = resultNull;
                        }
                        else
                        {
                            // char times the int yearMul is int arithmetic, so a char count
                            // becomes a month count of up to 65535 * 12.
                            res[i] = DateTimePart.AddMonths(col1[i], col2[i] * yearMul);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                    {
                        res[i] = DateTimePart.AddMonths(col1[i], col2[i] * yearMul);
                    }
                }
            }
        }

        // Long column plus Double
        internal override void Op(long[] col1, double[] col2, long[] res, int count)
        {
            // simple time addition
            if (_part != Parts.Year && _part != Parts.Month)
            {
                // The double overload keeps fractional counts on the fixed-part path, because the
                // multiply is done in floating point.
                long mul = TicksPerPart[(int) _part];
                // operation with possible null
                if (_allowNull)
                {
                    bool isNull1 = _columns[0].AllowNull;
                    bool isNull2 = _columns[1].AllowNull;

                    long null1 = isNull1 ? _columns[0].NullValue.longValue : 0;
                    // Nulls are detected with == on doubles, so only a count equal to the sentinel
                    // marks the row null.
                    double null2 = isNull2 ? _columns[1].NullValue.doubleValue : 0.0;
                    long resultNull = _resultColumn.NullValue.longValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                    {
                        if (isNull1 && null1 == col1[i] || isNull2 && null2 == col2[i])
                        {
                            res[i] = resultNull;
                        }
                        else
                        {
                            // col1[i] is converted to double, the sum is formed in double, and the
                            // cast to long truncates toward zero; e.g. col1 100, multiplier 10 and
                            // count 1.25 give 112.5, stored as 112.
                            res[i] = (long) (col1[i] + mul * col2[i]);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                    {
                        // The same double arithmetic and truncation as the nullable branch,
                        // applied to every row.
                        res[i] = (long) (col1[i] + mul * col2[i]);
                    }
                }
            }
            // adding months or years
            else
            {
                // convert years to months
                int yearMul = _part == Parts.Month ? 1 : 12;
                // operation with possible null
                if (_allowNull)
                {
                    bool isNull1 = _columns[0].AllowNull;
                    bool isNull2 = _columns[1].AllowNull;

                    long null1 = isNull1 ? _columns[0].NullValue.longValue : 0;
                    double null2 = isNull2 ? _columns[1].NullValue.doubleValue : 0.0;
                    long resultNull = _resultColumn.NullValue.longValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                    {
                        if (isNull1 && null1 == col1[i] || isNull2 && null2 == col2[i])
                        {
                            res[i] = resultNull;
                        }
                        else
                        {
                            // The (int) cast applies to col2[i] before the multiply, so fractions
                            // are dropped first: 1.9 months adds 1 month, and 1.5 years becomes 1
                            // * 12 = 12 months rather than 18.
                            res[i] = DateTimePart.AddMonths(col1[i], (int) col2[i] * yearMul);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                    {
                        // Non-nullable branch: the same truncate-then-convert rule applies to
                        // every row.
                        res[i] = DateTimePart.AddMonths(col1[i], (int) col2[i] * yearMul);
                    }
                }
            }
        }

        // Long column plus Float
        internal override void Op(long[] col1, float[] col2, long[] res, int count)
        {
            // simple time addition
            if (_part != Parts.Year && _part != Parts.Month)
            {
                long mul = TicksPerPart[(int) _part];
                // operation with possible null
                if (_allowNull)
                {
                    bool isNull1 = _columns[0].AllowNull;
                    bool isNull2 = _columns[1].AllowNull;

                    long null1 = isNull1 ? _columns[0].NullValue.longValue : 0;
                    // The float sentinel is compared with ==, so only a count exactly equal to it
                    // marks the row null.
                    float null2 = isNull2 ? _columns[1].NullValue.floatValue : 0.0f;
                    long resultNull = _resultColumn.NullValue.longValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                    {
                        if (isNull1 && null1 == col1[i] || isNull2 && null2 == col2[i])
                        {
                            res[i] = resultNull;
                        }
                        else
                        {
                            // The float count is widened to double and the step is cast to
                            // long, so the fraction of a unit survives as ticks, truncated toward
                            // zero.
                            res[i] = col1[i] + (long) (mul * (double) col2[i]);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                    {
                        // Same widening and truncation as the nullable branch; e.g. a multiplier
                        // of 10 with 0.35f gives a step just under 3.5, stored as 3, and -0.35f
                        // gives -3.
                        res[i] = col1[i] + (long) (mul * (double) col2[i]);
                    }
                }
            }
            // adding months or years
            else
            {
                // convert years to months
                int yearMul = _part == Parts.Month ? 1 : 12;
                // operation with possible null
                if (_allowNull)
                {
                    bool isNull1 = _columns[0].AllowNull;
                    bool isNull2 = _columns[1].AllowNull;

                    long null1 = isNull1 ? _columns[0].NullValue.longValue : 0;
                    float null2 = isNull2 ? _columns[1].NullValue.floatValue : 0.0f;
                    long resultNull = _resultColumn.NullValue.longValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                    {
                        if (isNull1 && null1 == col1[i] || isNull2 && null2 == col2[i])
                        {
                            res[i] = resultNull;
                        }
                        else
                        {
                            // (int) cuts the float count toward zero before years become months;
                            // e.g. -2.7 months gives -2, and 2.9 years gives 24 months.
                            res[i] = DateTimePart.AddMonths(col1[i], (int)col2[i] * yearMul);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                    {
                        res[i] = DateTimePart.AddMonths(col1[i], (int)col2[i] * yearMul);
                    }
                }
            }
        }

        // Long column plus Decimal
        internal override void Op(long[] col1, decimal[] col2, long[] res, int count)
        {
            // simple time addition
            if (_part != Parts.Year && _part != Parts.Month)
            {
                // In the decimal overload, mul * col2[i] and the add are exact decimal arithmetic,
                // so no binary rounding occurs before the final conversion.
                long mul = TicksPerPart[(int) _part];
                // operation with possible null
                if (_allowNull)
                {
                    bool isNull1 = _columns[0].AllowNull;
                    bool isNull2 = _columns[1].AllowNull;

                    long null1 = isNull1 ? _columns[0].NullValue.longValue : 0;
                    // The literal 0 works as the placeholder without a cast because int converts
                    // implicitly to decimal.
                    decimal null2 = isNull2 ? _columns[1].NullValue.decimalValue : 0;
                    long resultNull = _resultColumn.NullValue.longValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                    {
                        if (isNull1 && null1 == col1[i] || isNull2 && null2 == col2[i])
                        {
                            res[i] = resultNull;
                        }
                        else
                        {
                            // The explicit decimal-to-long conversion drops the fraction toward
                            // zero, and it throws OverflowException when the sum falls outside the
                            // long range instead of wrapping; e.g. a sum of 112.9 is stored as
                            // 112.
                            res[i] = (long) (col1[i] + mul * col2[i]);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                    {
                        // The same exact decimal sum and truncating conversion as the nullable
                        // branch, applied to every row.
                        res[i] = (long) (col1[i] + mul * col2[i]);
                    }
                }
            }
            // adding months or years
            else
            {
                // convert years to months
                int yearMul = _part == Parts.Month ? 1 : 12;
                // operation with possible null
                if (_allowNull)
                {
                    bool isNull1 = _columns[0].AllowNull;
                    bool isNull2 = _columns[1].AllowNull;

                    long null1 = isNull1 ? _columns[0].NullValue.longValue : 0;
                    decimal null2 = isNull2 ? _columns[1].NullValue.decimalValue : 0;
                    long resultNull = _resultColumn.NullValue.longValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                    {
                        if (isNull1 && null1 == col1[i] || isNull2 && null2 == col2[i])
                        {
                            res[i] = resultNull;
                        }
                        else
                        {
                            // (int) on a decimal truncates toward zero and throws
                            // OverflowException for counts outside the int range; e.g. 2.5 years
                            // gives 2 * 12 = 24 months.
                            res[i] = DateTimePart.AddMonths(col1[i], (int)col2[i] * yearMul);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < count && !_cancelled; i++)
                    {
                        // Non-nullable branch: the same truncation and month conversion applies to
                        // every row, up to count or until cancellation.
                        res[i] = DateTimePart.AddMonths(col1[i], (int)col2[i] * yearMul);
                    }
                }
            }
        }

        #endregion
    }
}
