/*
 * Implements column-wise addition: each Op overload receives one array per input column, adds the
 * values at the same row index across all those arrays, and writes the total into a result array
 * for the first count rows. There is one overload for every pairing of nine input element types
 * with nine result element types. Each overload converts every input value to the result type
 * before adding it, so narrowing, truncation and wrap-around apply to each operand separately
 * rather than to the finished sum. When _allowNull is set, a row where any nullable input holds
 * its column's null sentinel receives the result column's sentinel instead of a sum. The class
 * keeps no state of its own; it reads _columns, _resultColumn and _allowNull from its Operation
 * base.
 */
using System;
using Microsoft.CSharp;
using System.CodeDom.Compiler;
using System.Reflection.Emit;
using System.Reflection;

namespace C1.DataEngine
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class Addition : Operation
    {
        /// <summary>
        /// Builds an addition over the given input columns, with the sum going to the column named
        /// by resultColumn. The Op overloads pair values[i] with _columns[i], so the input arrays
        /// passed to Op must come in the same order as these columns.
        /// </summary>
        public Addition(ColumnImpl[] columns, string resultColumn)
            : base(columns, resultColumn)
        {
            // Both constructors assign the inherited _name from the same shared string resource.
            _name = Strings.DataEngineStrings.Operation_Adition;
        }

        /// <summary>
        /// Sets only the name. The nullable branch of every Op reads _columns and _resultColumn, so
        /// those must be in place before Op runs with _allowNull set.
        /// </summary>
        public Addition()
        {
            _name = Strings.DataEngineStrings.Operation_Adition;
        }

        #region ** Generated Methods

        /// <summary>
        /// Sums Int64 columns into an Int64 result for rows 0 to count-1. count must not exceed
        /// res.Length or any values[i].Length. values must hold at least one array, because
        /// values[0] is read for every row. When count is zero, nothing is written.
        /// </summary>
        override internal void Op(Int64[][] values, Int64[] res, int count)
        {
            // Null handling is decided once per call, not once per row, so the non-nullable path
            // does no sentinel tests at all.
            if (_allowNull)
            {
                // The result column's sentinel is read once, outside the row loop, and copied
                // unchanged into every row judged null.
                Int64 nullValue = _resultColumn.NullValue.longValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    // Scans the input columns for this row. The first nullable column whose value
                    // equals its own sentinel settles the row.
                    for (int i = 0; i < values.Length; i++)
                    {
                        // Each column is tested against its own NullValue, so different inputs may
                        // use different sentinels. A column with AllowNull false never counts as
                        // null, even if it holds the same number. Example: A is nullable with
                        // sentinel -1 and B is not nullable. The row A=-1, B=5 gets the result
                        // sentinel, while A=4, B=-1 gets 3.
                        if (_columns[i].AllowNull && _columns[i].NullValue.longValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            // Once one input is null, later columns cannot change the outcome, so
                            // the scan stops here.
                            break;
                        }
                    }
                    // Only rows with no null input reach the sum, so a sentinel is never added
                    // into a total.
                    if (!gotInvalid)
                    {
                        // The sum is seeded with the first column rather than with zero. Values
                        // 10, 20, 30 give 10, then 30, then 60.
                        res[c] = (Int64)values[0][c];
                        // Adds the remaining columns in order directly into res[c]. With a single
                        // input column, the result is a copy of that column.
                        for (int i = 1; i < values.Length; i++)
                        {
                            // In an unchecked context, Int64 addition wraps on overflow:
                            // Int64.MaxValue + 1 becomes Int64.MinValue.
                            res[c] += (Int64)values[i][c];
                        }
                    }
                }
            }
            else
            {
                // Without null handling, every row gets a sum, including rows whose inputs happen
                // to equal a column's sentinel.
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Int64)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Int64)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Widens each Int32 to Int64 before adding, so sums beyond Int32 range stay exact:
        /// 2,000,000,000 + 2,000,000,000 gives 4,000,000,000.
        /// </summary>
        override internal void Op(Int32[][] values, Int64[] res, int count)
        {
            if (_allowNull)
            {
                Int64 nullValue = _resultColumn.NullValue.longValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // Input sentinels are read as intValue to match the Int32 data, while the
                        // sentinel written out is the result column's longValue.
                        if (_columns[i].AllowNull && _columns[i].NullValue.intValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (Int64)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            // The cast happens before the add, so the addition itself runs in
                            // Int64 and cannot overflow at Int32 limits.
                            res[c] += (Int64)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Int64)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Int64)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Sums Int16 columns into Int64. Widening is exact, so three columns of 30,000 give 90,000
        /// with no wrap at the short limit.
        /// </summary>
        override internal void Op(Int16[][] values, Int64[] res, int count)
        {
            if (_allowNull)
            {
                Int64 nullValue = _resultColumn.NullValue.longValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // The comparison promotes both shorts to int. A sentinel of -1 therefore
                        // matches only an input of exactly -1.
                        if (_columns[i].AllowNull && _columns[i].NullValue.shortValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        // The first column seeds the row's total, widened to Int64.
                        res[c] = (Int64)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (Int64)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Int64)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Int64)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Sums signed bytes into Int64 with their sign kept: -100 and -100 give -200 instead of
        /// wrapping within the sbyte range.
        /// </summary>
        override internal void Op(SByte[][] values, Int64[] res, int count)
        {
            if (_allowNull)
            {
                Int64 nullValue = _resultColumn.NullValue.longValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // The sentinel is compared as an sbyte, so a column whose sentinel is -128
                        // treats only -128 as null.
                        if (_columns[i].AllowNull && _columns[i].NullValue.sbyteValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        // Each sbyte is sign-extended on widening, so -1 contributes -1, not 255.
                        res[c] = (Int64)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (Int64)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Int64)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Int64)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Bytes widen as unsigned values from 0 to 255, so 200 + 100 gives 300.
        /// </summary>
        override internal void Op(Byte[][] values, Int64[] res, int count)
        {
            if (_allowNull)
            {
                Int64 nullValue = _resultColumn.NullValue.longValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // Sentinel comparison uses the column's byteValue; every other byte is
                        // summed as a number.
                        if (_columns[i].AllowNull && _columns[i].NullValue.byteValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (Int64)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (Int64)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Int64)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Int64)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Each char counts as its UTF-16 code unit: 'A' (65) plus 'B' (66) gives 131.
        /// </summary>
        override internal void Op(Char[][] values, Int64[] res, int count)
        {
            if (_allowNull)
            {
                Int64 nullValue = _resultColumn.NullValue.longValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // The null test compares characters directly with the column's charValue,
                        // before any numeric conversion.
                        if (_columns[i].AllowNull && _columns[i].NullValue.charValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (Int64)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (Int64)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Int64)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Int64)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Converts each double to Int64 before adding, truncating toward zero for each operand. So
        /// 2.9 + 3.9 gives 2 + 3 = 5, and -1.5 becomes -1. For values outside Int64 range, and for
        /// NaN, the unchecked conversion yields an unspecified value.
        /// </summary>
        override internal void Op(Double[][] values, Int64[] res, int count)
        {
            if (_allowNull)
            {
                Int64 nullValue = _resultColumn.NullValue.longValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // The sentinel match uses exact double equality. A value that differs from
                        // the sentinel only by rounding is summed as a number.
                        if (_columns[i].AllowNull && _columns[i].NullValue.doubleValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        // Truncation happens here, per column, so the fractional parts of the
                        // inputs are dropped before they can add up.
                        res[c] = (Int64)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (Int64)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Int64)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Int64)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Same as the double case, but for floats: each operand is truncated toward zero, so 1.75f
        /// + 1.75f gives 1 + 1 = 2.
        /// </summary>
        override internal void Op(Single[][] values, Int64[] res, int count)
        {
            if (_allowNull)
            {
                Int64 nullValue = _resultColumn.NullValue.longValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // Float equality against the column's floatValue decides whether a value
                        // is null.
                        if (_columns[i].AllowNull && _columns[i].NullValue.floatValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (Int64)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (Int64)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Int64)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Int64)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Converting decimal to Int64 truncates toward zero. It throws OverflowException for a
        /// value outside Int64 range regardless of checked context. The exception ends the call,
        /// and rows already processed keep their results.
        /// </summary>
        override internal void Op(Decimal[][] values, Int64[] res, int count)
        {
            if (_allowNull)
            {
                Int64 nullValue = _resultColumn.NullValue.longValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // Decimal equality compares numeric value, so 1.0m and 1.00m both match a
                        // sentinel of 1m.
                        if (_columns[i].AllowNull && _columns[i].NullValue.decimalValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        // The truncating decimal conversion happens here; 9.99m contributes 9.
                        res[c] = (Int64)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (Int64)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Int64)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Int64)values[i][c];
                    }
                }
            }
        }


        /// <summary>
        /// Narrows each Int64 operand to Int32 before adding, then sums in Int32. In an unchecked
        /// context the narrowing keeps the low 32 bits: 5,000,000,000 becomes 705,032,704.
        /// </summary>
        override internal void Op(Int64[][] values, Int32[] res, int count)
        {
            if (_allowNull)
            {
                // The result sentinel is read as intValue to fit the Int32 result array.
                Int32 nullValue = _resultColumn.NullValue.intValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // The null test uses the full 64-bit input before any narrowing, so only
                        // an exact Int64 match counts.
                        if (_columns[i].AllowNull && _columns[i].NullValue.longValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (Int32)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            // Int32 compound addition wraps in an unchecked context: 2,000,000,000
                            // + 2,000,000,000 stores -294,967,296.
                            res[c] += (Int32)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Int32)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Int32)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Plain Int32 sum. Both casts are identity conversions, so only the addition itself can
        /// overflow, wrapping in an unchecked context.
        /// </summary>
        override internal void Op(Int32[][] values, Int32[] res, int count)
        {
            if (_allowNull)
            {
                Int32 nullValue = _resultColumn.NullValue.intValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // The input and result sentinels are both read as intValue, but they come
                        // from different columns and may differ.
                        if (_columns[i].AllowNull && _columns[i].NullValue.intValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        // The first column seeds the total unchanged.
                        res[c] = (Int32)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (Int32)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Int32)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Int32)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Widens shorts to int before adding, so up to 65,536 columns cannot overflow Int32.
        /// Example: -32,768 + -32,768 gives -65,536.
        /// </summary>
        override internal void Op(Int16[][] values, Int32[] res, int count)
        {
            if (_allowNull)
            {
                Int32 nullValue = _resultColumn.NullValue.intValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // The sentinel comparison is done on short values from the column's
                        // shortValue.
                        if (_columns[i].AllowNull && _columns[i].NullValue.shortValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (Int32)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (Int32)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Int32)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Int32)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Signed bytes widen with their sign kept: -128 + 127 gives -1.
        /// </summary>
        override internal void Op(SByte[][] values, Int32[] res, int count)
        {
            if (_allowNull)
            {
                Int32 nullValue = _resultColumn.NullValue.intValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // Nullable sbyte columns are checked first, so a sentinel such as -128
                        // never enters the sum.
                        if (_columns[i].AllowNull && _columns[i].NullValue.sbyteValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (Int32)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (Int32)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Int32)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Int32)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Bytes widen as unsigned values, so 255 + 255 gives 510.
        /// </summary>
        override internal void Op(Byte[][] values, Int32[] res, int count)
        {
            if (_allowNull)
            {
                Int32 nullValue = _resultColumn.NullValue.intValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // The byte sentinel is compared before widening.
                        if (_columns[i].AllowNull && _columns[i].NullValue.byteValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (Int32)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (Int32)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Int32)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Int32)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Characters add as code units: '0' (48) plus '1' (49) gives 97.
        /// </summary>
        override internal void Op(Char[][] values, Int32[] res, int count)
        {
            if (_allowNull)
            {
                Int32 nullValue = _resultColumn.NullValue.intValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // Characters are compared with the column's charValue before conversion.
                        if (_columns[i].AllowNull && _columns[i].NullValue.charValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (Int32)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (Int32)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Int32)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Int32)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Truncates each double to Int32 before summing: 1.5 + 1.5 gives 2, and -0.9 gives 0.
        /// Doubles outside Int32 range, and NaN, give an unspecified value in an unchecked context.
        /// </summary>
        override internal void Op(Double[][] values, Int32[] res, int count)
        {
            if (_allowNull)
            {
                Int32 nullValue = _resultColumn.NullValue.intValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // Sentinel detection uses exact double equality on the raw input.
                        if (_columns[i].AllowNull && _columns[i].NullValue.doubleValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        // Because truncation is per operand, 0.6 and 0.6 sum to 0, not 1.
                        res[c] = (Int32)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (Int32)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Int32)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Int32)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Truncates each float to Int32 before summing, so three values of 0.5f give 0: each
        /// becomes 0 before the add.
        /// </summary>
        override internal void Op(Single[][] values, Int32[] res, int count)
        {
            if (_allowNull)
            {
                Int32 nullValue = _resultColumn.NullValue.intValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // Float sentinels are matched exactly against the raw input.
                        if (_columns[i].AllowNull && _columns[i].NullValue.floatValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (Int32)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (Int32)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Int32)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Int32)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Decimal operands convert by truncation. An operand outside Int32 range, such as
        /// 3,000,000,000m, throws OverflowException regardless of checked context. 9.99m
        /// contributes 9.
        /// </summary>
        override internal void Op(Decimal[][] values, Int32[] res, int count)
        {
            if (_allowNull)
            {
                Int32 nullValue = _resultColumn.NullValue.intValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // Decimal equality ignores trailing zeros when matching the sentinel.
                        if (_columns[i].AllowNull && _columns[i].NullValue.decimalValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (Int32)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (Int32)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Int32)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Int32)values[i][c];
                    }
                }
            }
        }


        /// <summary>
        /// Keeps the low 16 bits of each Int64 operand in an unchecked context, so 70,000 becomes
        /// 4,464.
        /// </summary>
        override internal void Op(Int64[][] values, Int16[] res, int count)
        {
            if (_allowNull)
            {
                // The result sentinel is read as shortValue to fit the Int16 result.
                Int16 nullValue = _resultColumn.NullValue.shortValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.longValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (Int16)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            // On a short, res[c] += x computes res[c] + x as int and casts the
                            // result back to short. So 30,000 + 30,000 stores -5,536.
                            res[c] += (Int16)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Int16)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Int16)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Narrows each Int32 to Int16 before adding. In an unchecked context, 40,000 becomes
        /// -25,536.
        /// </summary>
        override internal void Op(Int32[][] values, Int16[] res, int count)
        {
            if (_allowNull)
            {
                Int16 nullValue = _resultColumn.NullValue.shortValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // The null test sees the full Int32 value before narrowing.
                        if (_columns[i].AllowNull && _columns[i].NullValue.intValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        // The narrowing of the first column happens here, before any addition.
                        res[c] = (Int16)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (Int16)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Int16)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Int16)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Plain short sum. Each addition is done in int and narrowed back, so a total past 32,767
        /// wraps to a negative value.
        /// </summary>
        override internal void Op(Int16[][] values, Int16[] res, int count)
        {
            if (_allowNull)
            {
                Int16 nullValue = _resultColumn.NullValue.shortValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // Input and result sentinels are both shortValue, taken from their
                        // respective columns.
                        if (_columns[i].AllowNull && _columns[i].NullValue.shortValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (Int16)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (Int16)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Int16)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Int16)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Signed bytes widen exactly to short: -128 + -128 gives -256.
        /// </summary>
        override internal void Op(SByte[][] values, Int16[] res, int count)
        {
            if (_allowNull)
            {
                Int16 nullValue = _resultColumn.NullValue.shortValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // An sbyte sentinel is compared before widening.
                        if (_columns[i].AllowNull && _columns[i].NullValue.sbyteValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (Int16)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (Int16)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Int16)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Int16)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Bytes widen exactly as values from 0 to 255: 255 + 255 gives 510.
        /// </summary>
        override internal void Op(Byte[][] values, Int16[] res, int count)
        {
            if (_allowNull)
            {
                Int16 nullValue = _resultColumn.NullValue.shortValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // The byte sentinel is compared on the raw input.
                        if (_columns[i].AllowNull && _columns[i].NullValue.byteValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (Int16)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (Int16)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Int16)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Int16)values[i][c];
                    }
                }
            }
        }

        override internal void Op(Char[][] values, Int16[] res, int count)
        {
            if (_allowNull)
            {
                Int16 nullValue = _resultColumn.NullValue.shortValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // Characters are compared with charValue before conversion.
                        if (_columns[i].AllowNull && _columns[i].NullValue.charValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (Int16)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (Int16)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Int16)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Int16)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Truncates each double toward zero before adding: 100.7 + 0.7 gives 100 + 0 = 100.
        /// Doubles outside short range give an unspecified value in an unchecked context.
        /// </summary>
        override internal void Op(Double[][] values, Int16[] res, int count)
        {
            if (_allowNull)
            {
                Int16 nullValue = _resultColumn.NullValue.shortValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // Exact double equality decides nullness.
                        if (_columns[i].AllowNull && _columns[i].NullValue.doubleValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (Int16)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (Int16)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Int16)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Int16)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Each float truncates toward zero to a short before the add: 2.5f + 2.5f gives 4.
        /// </summary>
        override internal void Op(Single[][] values, Int16[] res, int count)
        {
            if (_allowNull)
            {
                Int16 nullValue = _resultColumn.NullValue.shortValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // The float sentinel is compared on the raw input.
                        if (_columns[i].AllowNull && _columns[i].NullValue.floatValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (Int16)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (Int16)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Int16)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Int16)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// An operand outside -32,768 to 32,767, such as 40,000m, throws OverflowException
        /// regardless of checked context. Operands inside the range are truncated toward zero.
        /// </summary>
        override internal void Op(Decimal[][] values, Int16[] res, int count)
        {
            if (_allowNull)
            {
                Int16 nullValue = _resultColumn.NullValue.shortValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // Decimal sentinel matching is by numeric value.
                        if (_columns[i].AllowNull && _columns[i].NullValue.decimalValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (Int16)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (Int16)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Int16)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Int16)values[i][c];
                    }
                }
            }
        }


        /// <summary>
        /// Keeps the low 8 bits of each Int64 as a signed byte in an unchecked context: 300 becomes
        /// 44, and 128 becomes -128.
        /// </summary>
        override internal void Op(Int64[][] values, SByte[] res, int count)
        {
            if (_allowNull)
            {
                // The result sentinel is read as sbyteValue to fit the SByte result.
                SByte nullValue = _resultColumn.NullValue.sbyteValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.longValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (SByte)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            // The sbyte compound add is done in int and narrowed back, so 100 +
                            // 100 stores -56.
                            res[c] += (SByte)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (SByte)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (SByte)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Narrows each Int32 to sbyte in an unchecked context: -129 becomes 127.
        /// </summary>
        override internal void Op(Int32[][] values, SByte[] res, int count)
        {
            if (_allowNull)
            {
                SByte nullValue = _resultColumn.NullValue.sbyteValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // The null test uses the full Int32 value before narrowing.
                        if (_columns[i].AllowNull && _columns[i].NullValue.intValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (SByte)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (SByte)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (SByte)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (SByte)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Narrows each short to sbyte in an unchecked context: 200 becomes -56.
        /// </summary>
        override internal void Op(Int16[][] values, SByte[] res, int count)
        {
            if (_allowNull)
            {
                SByte nullValue = _resultColumn.NullValue.sbyteValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // Shorts are compared with shortValue before narrowing.
                        if (_columns[i].AllowNull && _columns[i].NullValue.shortValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (SByte)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (SByte)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (SByte)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (SByte)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Plain sbyte sum that wraps in an unchecked context: -128 + -1 gives 127.
        /// </summary>
        override internal void Op(SByte[][] values, SByte[] res, int count)
        {
            if (_allowNull)
            {
                SByte nullValue = _resultColumn.NullValue.sbyteValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // The input sentinel and the result sentinel are both sbyteValue, but they
                        // belong to different columns.
                        if (_columns[i].AllowNull && _columns[i].NullValue.sbyteValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (SByte)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (SByte)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (SByte)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (SByte)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Bytes from 128 to 255 reinterpret as negative sbytes: 255 becomes -1, so 255 + 2 gives
        /// 1.
        /// </summary>
        override internal void Op(Byte[][] values, SByte[] res, int count)
        {
            if (_allowNull)
            {
                SByte nullValue = _resultColumn.NullValue.sbyteValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // The byte sentinel is compared before the reinterpretation.
                        if (_columns[i].AllowNull && _columns[i].NullValue.byteValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (SByte)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (SByte)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (SByte)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (SByte)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Characters below 128 keep their code unit, so 'A' stays 65. Larger code units wrap: 200
        /// becomes -56.
        /// </summary>
        override internal void Op(Char[][] values, SByte[] res, int count)
        {
            if (_allowNull)
            {
                SByte nullValue = _resultColumn.NullValue.sbyteValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // The character sentinel check happens before narrowing.
                        if (_columns[i].AllowNull && _columns[i].NullValue.charValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (SByte)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (SByte)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (SByte)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (SByte)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Each double truncates toward zero to sbyte: 2.9 becomes 2. Doubles outside sbyte range
        /// give an unspecified value in an unchecked context.
        /// </summary>
        override internal void Op(Double[][] values, SByte[] res, int count)
        {
            if (_allowNull)
            {
                SByte nullValue = _resultColumn.NullValue.sbyteValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // Exact double equality decides nullness.
                        if (_columns[i].AllowNull && _columns[i].NullValue.doubleValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (SByte)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (SByte)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (SByte)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (SByte)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Each float truncates toward zero to sbyte, so -3.7f becomes -3 before it is added.
        /// </summary>
        override internal void Op(Single[][] values, SByte[] res, int count)
        {
            if (_allowNull)
            {
                SByte nullValue = _resultColumn.NullValue.sbyteValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // The float sentinel is compared on the raw input.
                        if (_columns[i].AllowNull && _columns[i].NullValue.floatValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (SByte)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (SByte)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (SByte)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (SByte)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Decimal operands outside -128 to 127, such as 128m, throw OverflowException regardless
        /// of checked context. Operands in range truncate toward zero.
        /// </summary>
        override internal void Op(Decimal[][] values, SByte[] res, int count)
        {
            if (_allowNull)
            {
                SByte nullValue = _resultColumn.NullValue.sbyteValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // Decimal equality ignores scale when matching the sentinel.
                        if (_columns[i].AllowNull && _columns[i].NullValue.decimalValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (SByte)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (SByte)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (SByte)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (SByte)values[i][c];
                    }
                }
            }
        }


        /// <summary>
        /// Keeps the low 8 bits as an unsigned byte in an unchecked context: 256 becomes 0, and -1
        /// becomes 255.
        /// </summary>
        override internal void Op(Int64[][] values, Byte[] res, int count)
        {
            if (_allowNull)
            {
                // The result sentinel is read as byteValue to fit the Byte result.
                Byte nullValue = _resultColumn.NullValue.byteValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.longValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (Byte)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            // The byte compound add is done in int and narrowed back, so 200 + 100
                            // stores 44.
                            res[c] += (Byte)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Byte)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Byte)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Narrows each Int32 to byte in an unchecked context: 300 becomes 44.
        /// </summary>
        override internal void Op(Int32[][] values, Byte[] res, int count)
        {
            if (_allowNull)
            {
                Byte nullValue = _resultColumn.NullValue.byteValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // The full Int32 value is tested against the sentinel before narrowing.
                        if (_columns[i].AllowNull && _columns[i].NullValue.intValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (Byte)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (Byte)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Byte)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Byte)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Narrows each short to byte in an unchecked context: -1 becomes 255.
        /// </summary>
        override internal void Op(Int16[][] values, Byte[] res, int count)
        {
            if (_allowNull)
            {
                Byte nullValue = _resultColumn.NullValue.byteValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // Shorts are compared with shortValue before narrowing.
                        if (_columns[i].AllowNull && _columns[i].NullValue.shortValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (Byte)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (Byte)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Byte)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Byte)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Negative sbytes reinterpret as large bytes: -1 becomes 255. So -1 + 1 gives 255 + 1 =
        /// 256, which narrows back to 0.
        /// </summary>
        override internal void Op(SByte[][] values, Byte[] res, int count)
        {
            if (_allowNull)
            {
                Byte nullValue = _resultColumn.NullValue.byteValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // The sbyte sentinel is compared before the reinterpretation.
                        if (_columns[i].AllowNull && _columns[i].NullValue.sbyteValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (Byte)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (Byte)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Byte)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Byte)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Plain byte sum that wraps past 255 in an unchecked context: 250 + 10 gives 4.
        /// </summary>
        override internal void Op(Byte[][] values, Byte[] res, int count)
        {
            if (_allowNull)
            {
                Byte nullValue = _resultColumn.NullValue.byteValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // Input and result sentinels are both byteValue, read from their own
                        // columns.
                        if (_columns[i].AllowNull && _columns[i].NullValue.byteValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (Byte)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (Byte)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Byte)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Byte)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Characters keep the low 8 bits of their code unit: 'A' stays 65, and code unit 300
        /// becomes 44.
        /// </summary>
        override internal void Op(Char[][] values, Byte[] res, int count)
        {
            if (_allowNull)
            {
                Byte nullValue = _resultColumn.NullValue.byteValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // The character sentinel check uses charValue.
                        if (_columns[i].AllowNull && _columns[i].NullValue.charValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (Byte)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (Byte)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Byte)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Byte)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Each double truncates toward zero to byte: 3.99 becomes 3. Doubles outside 0 to 255, and
        /// NaN, give an unspecified value in an unchecked context.
        /// </summary>
        override internal void Op(Double[][] values, Byte[] res, int count)
        {
            if (_allowNull)
            {
                Byte nullValue = _resultColumn.NullValue.byteValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // Exact double equality decides nullness.
                        if (_columns[i].AllowNull && _columns[i].NullValue.doubleValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (Byte)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (Byte)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Byte)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Byte)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Each float truncates toward zero to byte before adding: 1.9f + 1.9f gives 2.
        /// </summary>
        override internal void Op(Single[][] values, Byte[] res, int count)
        {
            if (_allowNull)
            {
                Byte nullValue = _resultColumn.NullValue.byteValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // The float sentinel is compared on the raw input.
                        if (_columns[i].AllowNull && _columns[i].NullValue.floatValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (Byte)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (Byte)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Byte)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Byte)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Decimal operands outside the byte range throw OverflowException regardless of checked
        /// context. 256m throws, while 255.9m truncates to 255.
        /// </summary>
        override internal void Op(Decimal[][] values, Byte[] res, int count)
        {
            if (_allowNull)
            {
                Byte nullValue = _resultColumn.NullValue.byteValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // Decimal sentinel matching is by numeric value.
                        if (_columns[i].AllowNull && _columns[i].NullValue.decimalValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (Byte)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (Byte)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Byte)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Byte)values[i][c];
                    }
                }
            }
        }


        /// <summary>
        /// Keeps the low 16 bits of each Int64 as a character code unit: 65 becomes 'A', and so
        /// does 65,601 (65,536 + 65).
        /// </summary>
        override internal void Op(Int64[][] values, Char[] res, int count)
        {
            if (_allowNull)
            {
                // The result sentinel is read as charValue to fit the Char result.
                Char nullValue = _resultColumn.NullValue.charValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.longValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (Char)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            // char + char is computed as int, and the compound assignment narrows
                            // the result back to char. So 65 + 1 gives 'B', and a total over
                            // 65,535 wraps.
                            res[c] += (Char)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Char)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Char)values[i][c];
                    }
                }
            }
        }

        override internal void Op(Int32[][] values, Char[] res, int count)
        {
            if (_allowNull)
            {
                Char nullValue = _resultColumn.NullValue.charValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // The Int32 sentinel is compared before narrowing.
                        if (_columns[i].AllowNull && _columns[i].NullValue.intValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (Char)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (Char)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Char)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Char)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Negative shorts wrap to high code units: -1 becomes 65,535.
        /// </summary>
        override internal void Op(Int16[][] values, Char[] res, int count)
        {
            if (_allowNull)
            {
                Char nullValue = _resultColumn.NullValue.charValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // Shorts are compared with shortValue first.
                        if (_columns[i].AllowNull && _columns[i].NullValue.shortValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (Char)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (Char)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Char)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Char)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Negative sbytes wrap to high code units in an unchecked context: -1 becomes 65,535.
        /// </summary>
        override internal void Op(SByte[][] values, Char[] res, int count)
        {
            if (_allowNull)
            {
                Char nullValue = _resultColumn.NullValue.charValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // The sbyte sentinel is compared before conversion.
                        if (_columns[i].AllowNull && _columns[i].NullValue.sbyteValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (Char)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (Char)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Char)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Char)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Bytes convert exactly to code units 0 to 255: 200 becomes code unit 200.
        /// </summary>
        override internal void Op(Byte[][] values, Char[] res, int count)
        {
            if (_allowNull)
            {
                Char nullValue = _resultColumn.NullValue.charValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // The byte sentinel is compared on the raw input.
                        if (_columns[i].AllowNull && _columns[i].NullValue.byteValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (Char)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (Char)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Char)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Char)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Adds code units and keeps the result as a char: 'A' (65) plus ' ' (32) gives 'a' (97).
        /// </summary>
        override internal void Op(Char[][] values, Char[] res, int count)
        {
            if (_allowNull)
            {
                Char nullValue = _resultColumn.NullValue.charValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // Input and result sentinels are both charValue, but they come from
                        // different columns.
                        if (_columns[i].AllowNull && _columns[i].NullValue.charValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (Char)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (Char)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Char)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Char)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Each double truncates toward zero to a code unit: 65.9 gives 'A'. Doubles outside 0 to
        /// 65,535 give an unspecified value in an unchecked context.
        /// </summary>
        override internal void Op(Double[][] values, Char[] res, int count)
        {
            if (_allowNull)
            {
                Char nullValue = _resultColumn.NullValue.charValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // Exact double equality decides nullness.
                        if (_columns[i].AllowNull && _columns[i].NullValue.doubleValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (Char)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (Char)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Char)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Char)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Each float truncates toward zero to a code unit before adding: 48.5f gives '0'.
        /// </summary>
        override internal void Op(Single[][] values, Char[] res, int count)
        {
            if (_allowNull)
            {
                Char nullValue = _resultColumn.NullValue.charValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // The float sentinel is compared on the raw input.
                        if (_columns[i].AllowNull && _columns[i].NullValue.floatValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (Char)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (Char)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Char)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Char)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Decimal operands outside 0 to 65,535, such as -1m, throw OverflowException regardless of
        /// checked context. Others truncate toward zero.
        /// </summary>
        override internal void Op(Decimal[][] values, Char[] res, int count)
        {
            if (_allowNull)
            {
                Char nullValue = _resultColumn.NullValue.charValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // Decimal sentinel matching is by numeric value.
                        if (_columns[i].AllowNull && _columns[i].NullValue.decimalValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (Char)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (Char)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Char)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Char)values[i][c];
                    }
                }
            }
        }


        /// <summary>
        /// Converts each Int64 to double. Integers above 2^53 (9,007,199,254,740,992) may not be
        /// exact, so 9,007,199,254,740,993 becomes 9,007,199,254,740,992.
        /// </summary>
        override internal void Op(Int64[][] values, Double[] res, int count)
        {
            if (_allowNull)
            {
                // The result sentinel is read as doubleValue to fit the Double result.
                Double nullValue = _resultColumn.NullValue.doubleValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.longValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (Double)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            // Double addition never throws; a total beyond the double range
                            // becomes infinity.
                            res[c] += (Double)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Double)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Double)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Every Int32 converts to double exactly, so only large totals can lose precision.
        /// </summary>
        override internal void Op(Int32[][] values, Double[] res, int count)
        {
            if (_allowNull)
            {
                Double nullValue = _resultColumn.NullValue.doubleValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // The Int32 sentinel is compared before conversion.
                        if (_columns[i].AllowNull && _columns[i].NullValue.intValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (Double)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (Double)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Double)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Double)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Shorts convert to double exactly: 30,000 + 30,000 gives 60,000.0.
        /// </summary>
        override internal void Op(Int16[][] values, Double[] res, int count)
        {
            if (_allowNull)
            {
                Double nullValue = _resultColumn.NullValue.doubleValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // Shorts are compared with shortValue first.
                        if (_columns[i].AllowNull && _columns[i].NullValue.shortValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (Double)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (Double)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Double)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Double)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Signed bytes convert to double exactly, sign included: -5 + 3 gives -2.0.
        /// </summary>
        override internal void Op(SByte[][] values, Double[] res, int count)
        {
            if (_allowNull)
            {
                Double nullValue = _resultColumn.NullValue.doubleValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // The sbyte sentinel is compared on the raw input.
                        if (_columns[i].AllowNull && _columns[i].NullValue.sbyteValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (Double)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (Double)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Double)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Double)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Bytes convert to double exactly: 255 + 1 gives 256.0 with no wrap.
        /// </summary>
        override internal void Op(Byte[][] values, Double[] res, int count)
        {
            if (_allowNull)
            {
                Double nullValue = _resultColumn.NullValue.doubleValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // The byte sentinel is compared on the raw input.
                        if (_columns[i].AllowNull && _columns[i].NullValue.byteValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (Double)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (Double)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Double)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Double)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Each char contributes its code unit as an unsigned number, going through UInt16: 'A'
        /// contributes 65.0.
        /// </summary>
        override internal void Op(Char[][] values, Double[] res, int count)
        {
            if (_allowNull)
            {
                Double nullValue = _resultColumn.NullValue.doubleValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // Characters are compared with charValue before conversion.
                        if (_columns[i].AllowNull && _columns[i].NullValue.charValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (Double)(UInt16)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (Double)(UInt16)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Double)(UInt16)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Double)(UInt16)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Plain double sum. A NaN input compares unequal to every sentinel, including a NaN one,
        /// so it is summed and turns that row's total into NaN.
        /// </summary>
        override internal void Op(Double[][] values, Double[] res, int count)
        {
            if (_allowNull)
            {
                Double nullValue = _resultColumn.NullValue.doubleValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // Exact double equality decides nullness.
                        if (_columns[i].AllowNull && _columns[i].NullValue.doubleValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (Double)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (Double)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Double)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Double)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Floats widen to double exactly, but they keep their float rounding: 0.1f contributes
        /// 0.100000001490116..., not 0.1.
        /// </summary>
        override internal void Op(Single[][] values, Double[] res, int count)
        {
            if (_allowNull)
            {
                Double nullValue = _resultColumn.NullValue.doubleValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // The float sentinel is compared before widening.
                        if (_columns[i].AllowNull && _columns[i].NullValue.floatValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (Double)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (Double)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Double)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Double)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Converts each decimal to the nearest double: 0.1m becomes double 0.1. Every decimal lies
        /// within double range, so the conversion does not throw.
        /// </summary>
        override internal void Op(Decimal[][] values, Double[] res, int count)
        {
            if (_allowNull)
            {
                Double nullValue = _resultColumn.NullValue.doubleValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // Decimal sentinel matching is by numeric value and is done before
                        // conversion.
                        if (_columns[i].AllowNull && _columns[i].NullValue.decimalValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (Double)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (Double)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Double)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Double)values[i][c];
                    }
                }
            }
        }


        /// <summary>
        /// Converts each Int64 to float. Above 2^24 (16,777,216) not every integer is
        /// representable, so 16,777,217 becomes 16,777,216.
        /// </summary>
        override internal void Op(Int64[][] values, Single[] res, int count)
        {
            if (_allowNull)
            {
                // The result sentinel is read as floatValue to fit the Single result.
                Single nullValue = _resultColumn.NullValue.floatValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.longValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (Single)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            // Floats round after each addition, so the order of the input columns
                            // can change the last digits of the total.
                            res[c] += (Single)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Single)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Single)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Int32 values above 2^24 lose precision when converted to float, as in the Int64 case.
        /// </summary>
        override internal void Op(Int32[][] values, Single[] res, int count)
        {
            if (_allowNull)
            {
                Single nullValue = _resultColumn.NullValue.floatValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // The Int32 sentinel is compared before conversion.
                        if (_columns[i].AllowNull && _columns[i].NullValue.intValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (Single)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (Single)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Single)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Single)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Shorts convert to float exactly.
        /// </summary>
        override internal void Op(Int16[][] values, Single[] res, int count)
        {
            if (_allowNull)
            {
                Single nullValue = _resultColumn.NullValue.floatValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // Shorts are compared with shortValue first.
                        if (_columns[i].AllowNull && _columns[i].NullValue.shortValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (Single)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (Single)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Single)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Single)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Signed bytes convert to float exactly, sign included.
        /// </summary>
        override internal void Op(SByte[][] values, Single[] res, int count)
        {
            if (_allowNull)
            {
                Single nullValue = _resultColumn.NullValue.floatValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // The sbyte sentinel is compared on the raw input.
                        if (_columns[i].AllowNull && _columns[i].NullValue.sbyteValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (Single)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (Single)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Single)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Single)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Bytes convert to float exactly: 200 + 100 gives 300f.
        /// </summary>
        override internal void Op(Byte[][] values, Single[] res, int count)
        {
            if (_allowNull)
            {
                Single nullValue = _resultColumn.NullValue.floatValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // The byte sentinel is compared on the raw input.
                        if (_columns[i].AllowNull && _columns[i].NullValue.byteValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (Single)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (Single)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Single)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Single)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Each char contributes its unsigned code unit as a float, going through UInt16: 'a'
        /// contributes 97f.
        /// </summary>
        override internal void Op(Char[][] values, Single[] res, int count)
        {
            if (_allowNull)
            {
                Single nullValue = _resultColumn.NullValue.floatValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // Characters are compared with charValue first.
                        if (_columns[i].AllowNull && _columns[i].NullValue.charValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (Single)(UInt16)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (Single)(UInt16)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Single)(UInt16)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Single)(UInt16)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Rounds each double to the nearest float. Doubles beyond float range become infinity, so
        /// 1e39 contributes positive infinity.
        /// </summary>
        override internal void Op(Double[][] values, Single[] res, int count)
        {
            if (_allowNull)
            {
                Single nullValue = _resultColumn.NullValue.floatValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // The double sentinel is compared before rounding to float.
                        if (_columns[i].AllowNull && _columns[i].NullValue.doubleValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (Single)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (Single)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Single)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Single)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Plain float sum. NaN inputs are summed, because they never equal a sentinel, and make
        /// the row NaN.
        /// </summary>
        override internal void Op(Single[][] values, Single[] res, int count)
        {
            if (_allowNull)
            {
                Single nullValue = _resultColumn.NullValue.floatValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // Input and result sentinels are both floatValue, each from its own
                        // column.
                        if (_columns[i].AllowNull && _columns[i].NullValue.floatValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (Single)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (Single)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Single)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Single)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Each decimal converts to the nearest float, so digits beyond float precision are lost:
        /// 0.1m contributes about 0.1f.
        /// </summary>
        override internal void Op(Decimal[][] values, Single[] res, int count)
        {
            if (_allowNull)
            {
                Single nullValue = _resultColumn.NullValue.floatValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // Decimal sentinel matching is by numeric value.
                        if (_columns[i].AllowNull && _columns[i].NullValue.decimalValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (Single)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (Single)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Single)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Single)values[i][c];
                    }
                }
            }
        }


        /// <summary>
        /// Each Int64 converts to decimal exactly. Decimal addition throws OverflowException beyond
        /// about 7.9e28, whatever the checked context.
        /// </summary>
        override internal void Op(Int64[][] values, Decimal[] res, int count)
        {
            if (_allowNull)
            {
                // The result sentinel is read as decimalValue to fit the Decimal result.
                Decimal nullValue = _resultColumn.NullValue.decimalValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.longValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (Decimal)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            // Unlike the integer results, a decimal total that grows too large
                            // raises an exception instead of wrapping.
                            res[c] += (Decimal)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Decimal)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Decimal)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Int32 values convert to decimal exactly.
        /// </summary>
        override internal void Op(Int32[][] values, Decimal[] res, int count)
        {
            if (_allowNull)
            {
                Decimal nullValue = _resultColumn.NullValue.decimalValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // The Int32 sentinel is compared before conversion.
                        if (_columns[i].AllowNull && _columns[i].NullValue.intValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (Decimal)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (Decimal)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Decimal)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Decimal)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Shorts convert to decimal exactly.
        /// </summary>
        override internal void Op(Int16[][] values, Decimal[] res, int count)
        {
            if (_allowNull)
            {
                Decimal nullValue = _resultColumn.NullValue.decimalValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // Shorts are compared with shortValue first.
                        if (_columns[i].AllowNull && _columns[i].NullValue.shortValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (Decimal)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (Decimal)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Decimal)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Decimal)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Signed bytes convert to decimal exactly: -128 contributes -128m.
        /// </summary>
        override internal void Op(SByte[][] values, Decimal[] res, int count)
        {
            if (_allowNull)
            {
                Decimal nullValue = _resultColumn.NullValue.decimalValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // The sbyte sentinel is compared on the raw input.
                        if (_columns[i].AllowNull && _columns[i].NullValue.sbyteValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (Decimal)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (Decimal)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Decimal)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Decimal)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Bytes convert to decimal exactly: 255 contributes 255m.
        /// </summary>
        override internal void Op(Byte[][] values, Decimal[] res, int count)
        {
            if (_allowNull)
            {
                Decimal nullValue = _resultColumn.NullValue.decimalValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // The byte sentinel is compared on the raw input.
                        if (_columns[i].AllowNull && _columns[i].NullValue.byteValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (Decimal)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (Decimal)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Decimal)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Decimal)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Each char contributes its code unit as a decimal: 'A' contributes 65m.
        /// </summary>
        override internal void Op(Char[][] values, Decimal[] res, int count)
        {
            if (_allowNull)
            {
                Decimal nullValue = _resultColumn.NullValue.decimalValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // Characters are compared with charValue before conversion.
                        if (_columns[i].AllowNull && _columns[i].NullValue.charValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (Decimal)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (Decimal)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Decimal)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Decimal)values[i][c];
                    }
                }
            }
        }

        /// <summary>
        /// Converting double to decimal keeps at most 15 significant digits, so 0.1 becomes 0.1m.
        /// It throws OverflowException for NaN, infinities and magnitudes beyond the decimal range.
        /// </summary>
        override internal void Op(Double[][] values, Decimal[] res, int count)
        {
            if (_allowNull)
            {
                Decimal nullValue = _resultColumn.NullValue.decimalValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // The sentinel test runs on the double before conversion. A NaN input
                        // never matches, so it reaches the conversion.
                        if (_columns[i].AllowNull && _columns[i].NullValue.doubleValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        // Rows before the one holding an unconvertible double are already written
                        // when the exception is raised.
                        res[c] = (Decimal)((Double)values[0][c]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (Decimal)((Double)values[i][c]);
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Decimal)((Double)values[0][c]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Decimal)((Double)values[i][c]);
                    }
                }
            }
        }

        /// <summary>
        /// Converting float to decimal keeps at most 7 significant digits, so 0.1f becomes 0.1m
        /// rather than 0.100000001490116m. Infinities and NaN throw OverflowException.
        /// </summary>
        override internal void Op(Single[][] values, Decimal[] res, int count)
        {
            if (_allowNull)
            {
                Decimal nullValue = _resultColumn.NullValue.decimalValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // The float sentinel is compared before conversion.
                        if (_columns[i].AllowNull && _columns[i].NullValue.floatValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        res[c] = (Decimal)((Single)values[0][c]);
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (Decimal)((Single)values[i][c]);
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Decimal)((Single)values[0][c]);
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Decimal)((Single)values[i][c]);
                    }
                }
            }
        }

        /// <summary>
        /// Exact decimal sum: 0.1m + 0.2m gives exactly 0.3m. A total past the decimal range throws
        /// OverflowException regardless of checked context.
        /// </summary>
        override internal void Op(Decimal[][] values, Decimal[] res, int count)
        {
            if (_allowNull)
            {
                Decimal nullValue = _resultColumn.NullValue.decimalValue;
                for (int c = 0; c < count; c++)
                {
                    bool gotInvalid = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // Input and result sentinels are both decimalValue, each read from its own
                        // column.
                        if (_columns[i].AllowNull && _columns[i].NullValue.decimalValue == values[i][c])
                        {
                            res[c] = nullValue;
                            gotInvalid = true;
                            break;
                        }
                    }
                    if (!gotInvalid)
                    {
                        // The first column seeds the total with its scale kept, so 1.50m plus 1m
                        // gives 2.50m.
                        res[c] = (Decimal)values[0][c];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[c] += (Decimal)values[i][c];
                        }
                    }
                }
            }
            else
            {
                for (int c = 0; c < count; c++)
                {
                    res[c] = (Decimal)values[0][c];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[c] += (Decimal)values[i][c];
                    }
                }
            }
        }

        #endregion
    }
}
