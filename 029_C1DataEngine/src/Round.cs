/*
 * Rounds one numeric source column into a result column at a signed number of decimal digits, with
 * one Op overload for each pairing of long, int, short, sbyte, byte, char, double, float and
 * decimal input and output buffers. Initialize turns the precision into a power-of-ten scale
 * _level and, for positive precision, a range limit. Every Op reads that state and picks one of
 * three paths: precision 0 adds or subtracts 0.5 and truncates, positive precision scales up,
 * rounds and divides back, and negative precision divides down, rounds and multiplies back. Rows
 * holding the source null sentinel receive the result null sentinel instead. Integral result types
 * drop the fraction after rounding, so only double, float and decimal results keep the requested
 * digits, and double and decimal inputs outside the limits go to Math.Round. GetProperties writes
 * the precision as "precisionParam: N" and Deserialize parses it back to rebuild the operation.
 */
using System;
using System.Runtime.CompilerServices;
using SmartAssembly.Attributes;

#pragma warning disable 1591

namespace C1.DataEngine
{
    /// <summary>
    /// Round() function. Rounds number to the specified decimal digits.
    /// </summary>
    /// <example>
    ///  For
    ///    _subTotalnew = aggr.AddCol(new Round(_subTotal, "subTotalnew", 0), string.Empty);
    ///  calculates the sum and rounds the result to integer number.
    /// </example>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal class Round : UnaryOperation
    {
        /// <summary>
        /// Scale factor that also selects the Op branch. It is 0 when precision is 0 and otherwise
        /// 10 raised to the absolute precision, so both 2 and -2 give 100, and the sign of
        /// _precision decides whether Op multiplies or divides by it. Initialize replaces the -1
        /// initializer, and both constructors call Initialize.
        /// </summary>
        long _level = -1;
        /// <summary>
        /// Offset added to non-negative values and subtracted from negative ones before a
        /// truncating cast, which turns truncation toward zero into rounding half away from zero:
        /// 2.5 + 0.5 = 3.0 gives 3, -2.5 - 0.5 = -3.0 gives -3, and 2.4 + 0.5 = 2.9 gives 2.
        /// </summary>
        double _mid = 0.5;
        /// <summary>
        /// Upper bound for the fast path in the double and decimal input overloads, where values at
        /// or beyond it go to Math.Round instead. It stays long.MaxValue unless precision is
        /// positive. In that case Initialize shrinks it so that value * _level still fits a long.
        /// </summary>
        long _roundLimitMax = long.MaxValue;
        /// <summary>
        /// Lower bound paired with _roundLimitMax. For positive precision Initialize sets it to the
        /// negated upper bound, which keeps the range symmetric around zero.
        /// </summary>
        long _roundLimitMin = long.MinValue;
        /// <summary>
        /// Signed digit count as given to the constructor. Its sign picks the Op branch,
        /// GetProperties writes it out, and it is the digits argument of every Math.Round fallback.
        /// </summary>
        int _precision;

        /// <summary>
        /// Binds the source column and names the result column through the base constructor, then
        /// derives the rounding state from precision.
        /// </summary>
        public Round(ColumnImpl column, string resultColumn, int precision)
            : base(column, resultColumn)
        {
            Initialize(precision);
        }

        /// <summary>
        /// Sets only the rounding state; no column or result name is passed to the base class here.
        /// </summary>
        public Round(int precision)
        {
            Initialize(precision);
        }

        /// <summary>
        /// Derives every precision-dependent field in one place. Precision 2 gives the name "rnd2",
        /// _level 100 and limits of plus and minus 92233720368547758. Precision -3 gives "rnd-3"
        /// and _level 1000, and leaves the limits at long.MaxValue and long.MinValue.
        /// </summary>
        void Initialize(int precision)
        {
            // The name joins the prefix and the signed precision, so 0 gives "rnd0" and -1 gives
            // "rnd-1".
            _name = "rnd" + precision;
            _precision = precision;
            // Zero is special-cased because Math.Pow(10, 0) would give 1, while Op tests _level ==
            // 0, not the precision, to choose the plain integer-rounding branch.
            if (0 == precision)
                _level = 0;
            else
                _level = (long)Math.Pow(10, Math.Abs(precision));
            // Only the positive-precision branch multiplies by _level inside Op, so only it needs
            // a tighter range. Precision 0 and negative precision keep the full long limits.
            if (precision > 0)
            {
                // Largest value whose product with _level still fits a long: for precision 3,
                // 9223372036854775807 / 1000 = 9223372036854775.
                _roundLimitMax = long.MaxValue / _level;
                _roundLimitMin = -_roundLimitMax;
            }
        }

        /// <summary>
        /// Extends the base property text with the precision so that Deserialize can rebuild the
        /// operation. A base of "x: y" becomes "x: y, precisionParam: 2", and an empty or null base
        /// gives just "precisionParam: 2".
        /// </summary>
        public override string GetProperties()
        {
            var propertiesString = base.GetProperties();

            // The comma and space mirror the optional ",\s" prefix group of the regex below, so
            // text written here parses back with the precision in group 2.
            if (!string.IsNullOrEmpty(propertiesString))
                propertiesString += ", ";
            else
                propertiesString = "";

            // The precision is written with its sign, so -2 appears as "precisionParam: -2", which
            // the regex's optional minus accepts.
            return propertiesString + "precisionParam: " + _precision.ToString();
        }
        
        /// <summary>
        /// Group 1 optionally takes everything up to a comma and one whitespace character before
        /// the key. Group 2 captures a signed run of digits after "precisionParam:" and one
        /// whitespace character. The pattern is not anchored, so the key may sit anywhere in the
        /// text.
        /// </summary>
        private static readonly System.Text.RegularExpressions.Regex regex =
            new System.Text.RegularExpressions.Regex(@"(.*,\s)?precisionParam:\s(-?\d+)");
        /// <summary>
        /// Rebuilds a Round from stored column metadata. The precision comes from
        /// OperationProperties, the source column is found by the first entry of OperationColumns,
        /// and the result column takes the column's full name. Returns null when the properties
        /// hold no precision entry.
        /// </summary>
        public static IOperation Deserialize(Metadata.ColumnInfo info)
        {
            Round newOperation = null;

            var regMatch = regex.Match(info.OperationProperties);
            // For this pattern Groups.Count is 3 (the whole match plus two groups), and group 2 is
            // mandatory inside any match, so the test rests on regMatch.Success.
            if (regMatch.Success && regMatch.Groups.Count == 3 && regMatch.Groups[2].Success)
            {
                int precision;
                // The regex guarantees digits but not an int-sized value: "precisionParam:
                // 99999999999" matches, TryParse fails, and the precision falls back to 0, which
                // means rounding to whole numbers.
                precision = int.TryParse(regMatch.Groups[2].Value, out precision) ? precision : 0;
                newOperation = new Round(info.Meta.FindByFullname(info.OperationColumns[0]), info.FullName, precision);
            }

            return newOperation;
        }

        #region IOperation Members
        /// <summary>
        /// Rounds count long values into long results at _precision digits. Each input is widened
        /// to double for the arithmetic. A whole number cannot change under precision 0 or positive
        /// precision, so 515 stays 515, and only negative precision alters it: with precision -2,
        /// 1234 becomes 1200.
        /// </summary>
        unsafe internal override void Op(long* values, long* res, long count)
        {
            // Null pass-through applies only when both the operation and the source column allow
            // null. A row equal to the source null sentinel gets the result null sentinel without
            // rounding. When hasNull is false both sentinels are 0 but are never read, because the
            // && stops first, so a real 0 is rounded normally.
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.longValue : 0;
            var nullres = hasNull ? _resultColumn.NullValue.longValue : 0;
            double pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        double value = values[i];
                        // Half away from zero on a whole number leaves it as it is: 7 + 0.5 = 7.5
                        // truncates to 7, and -7 - 0.5 = -7.5 truncates to -7.
                        res[i] = (long)(value >= 0 ? value + pos : value - pos);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        double value = values[i];
                        // Scale up, add the offset, truncate, then divide by _level as long by
                        // long. With precision 1, 515 * 10 + 0.5 = 5150.5 truncates to 5150, and
                        // 5150 / 10 gives 515 again.
                        res[i] = value >= 0
                            ? (long)((long)(value * _level + pos) / _level)
                            : (long)((long)(value * _level - pos) / _level);
                    }
                }
                return;
            }
            // _precision < 0
            double level= _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    double value = values[i];
                    // Negative precision divides by the double copy of _level, rounds the quotient
                    // and multiplies back by the long _level. Precision -2 turns 1234 into 12.34 +
                    // 0.5 = 12.84, truncated to 12, times 100 = 1200; -1250 gives -12.5 - 0.5 =
                    // -13, so -1300.
                    res[i] = value >= 0
                        ? (long)(value / level + pos) * _level
                        : (long)(value / level - pos) * _level;
                }
            }
        }
        /// <summary>
        /// Same three branches as the long-to-long overload, but each long intermediate is narrowed
        /// to int at the end, and null rows receive the result column's int sentinel.
        /// </summary>
        unsafe internal override void Op(long* values, int* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.longValue : 0;
            var nullres = hasNull ? _resultColumn.NullValue.intValue : 0;
            double pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        double value = values[i];
                        // For integral input the offset never crosses to the next whole number, so
                        // the int equals the input: 42 + 0.5 = 42.5, truncated to 42.
                        res[i] = (int)(value >= 0 ? value + pos : value - pos);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        double value = values[i];
                        // The long division by _level runs before the int cast. With precision 2,
                        // -38 * 100 - 0.5 = -3800.5 truncates to -3800, and -3800 / 100 = -38.
                        res[i] = value >= 0
                            ? (int)((long)(value * _level + pos) / _level)
                            : (int)((long)(value * _level - pos) / _level);
                    }
                }
                return;
            }
            // _precision < 0
            double level= _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    double value = values[i];
                    // The multiplication by _level happens in long, and only the product is cast
                    // to int. With precision -1, 45 gives 4.5 + 0.5 = 5.0, truncated to 5, times
                    // 10 = 50.
                    res[i] = value >= 0
                        ? (int)((long)(value / level + pos) * _level)
                        : (int)((long)(value / level - pos) * _level);
                }
            }
        }
        /// <summary>
        /// Long input rounded into short results. The arithmetic runs in double and long, and the
        /// short cast is the last step after all rounding.
        /// </summary>
        unsafe internal override void Op(long* values, short* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.longValue : 0;
            var nullres = hasNull ? _resultColumn.NullValue.shortValue : (short)0;
            double pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        double value = values[i];
                        // -9 - 0.5 = -9.5 truncates to -9 before the short cast.
                        res[i] = (short)(value >= 0 ? value + pos : value - pos);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        double value = values[i];
                        // With precision 3, 250 * 1000 + 0.5 = 250000.5 gives 250000, and / 1000
                        // gives 250. The scaled intermediate is a long, so only the final quotient
                        // goes through the short cast.
                        res[i] = value >= 0
                            ? (short)((long)(value * _level + pos) / _level)
                            : (short)((long)(value * _level - pos) / _level);
                    }
                }
                return;
            }
            // _precision < 0
            double level= _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    double value = values[i];
                    // Precision -3: 2500 gives 2.5 + 0.5 = 3.0, so 3000; -2499 gives -2.499 - 0.5
                    // = -2.999, truncated to -2, so -2000.
                    res[i] = value >= 0
                        ? (short)((long)(value / level + pos) * _level)
                        : (short)((long)(value / level - pos) * _level);
                }
            }
        }
        /// <summary>
        /// Long input rounded into sbyte results. The arithmetic matches the wider overloads, and
        /// the sbyte cast is applied last, after all rounding in double or long.
        /// </summary>
        unsafe internal override void Op(long* values, sbyte* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.longValue : 0;
            var nullres = hasNull ? _resultColumn.NullValue.sbyteValue : (sbyte)0;
            var pos= _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        double value = values[i];
                        // pos is inferred as double, so value + pos is a double sum: 100 + 0.5 =
                        // 100.5 truncates to 100.
                        res[i] = (sbyte)(value >= 0 ? value + pos : value - pos);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        double value = values[i];
                        // With precision 1, 12 * 10 + 0.5 = 120.5 gives 120, and the long division
                        // 120 / 10 brings back 12.
                        res[i] = value >= 0
                            ? (sbyte)((long)(value * _level + pos) / _level)
                            : (sbyte)((long)(value * _level - pos) / _level);
                    }
                }
                return;
            }
            // _precision < 0
            double level= _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    double value = values[i];
                    // Precision -1: 96 gives 9.6 + 0.5 = 10.1, truncated to 10, so 100; -14 gives
                    // -1.4 - 0.5 = -1.9, truncated to -1, so -10.
                    res[i] = value >= 0
                        ? (sbyte)((long)(value / level + pos) * _level)
                        : (sbyte)((long)(value / level - pos) * _level);
                }
            }
        }
        /// <summary>
        /// Long input rounded into byte results. Negative inputs take the same
        /// subtract-then-truncate arms as elsewhere, and the byte cast comes last.
        /// </summary>
        unsafe internal override void Op(long* values, byte* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.longValue : 0;
            var nullres = hasNull ? _resultColumn.NullValue.byteValue : (byte)0;
            var pos= _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        double value = values[i];
                        // 200 + 0.5 = 200.5 truncates to 200.
                        res[i] = (byte)(value >= 0 ? value + pos : value - pos);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        double value = values[i];
                        // With precision 2, 17 * 100 + 0.5 = 1700.5 gives 1700, and 1700 / 100 =
                        // 17.
                        res[i] = value >= 0
                            ? (byte)((long)(value * _level + pos) / _level)
                            : (byte)((long)(value * _level - pos) / _level);
                    }
                }
                return;
            }
            // _precision < 0
            double level= _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    double value = values[i];
                    // Precision -1 shows the midpoint rule: 84 gives 8.4 + 0.5 = 8.9, so 80, while
                    // 85 gives 8.5 + 0.5 = 9.0, so 90.
                    res[i] = value >= 0
                        ? (byte)((long)(value / level + pos) * _level)
                        : (byte)((long)(value / level - pos) * _level);
                }
            }
        }
        /// <summary>
        /// Long input written as char codes. The rounding is the same as for the other integral
        /// results, and the number becomes a UTF-16 code unit only at the final cast.
        /// </summary>
        unsafe internal override void Op(long* values, char* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.longValue : 0;
            var nullres = hasNull ? _resultColumn.NullValue.charValue : (char)0;
            var pos= _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        double value = values[i];
                        // A code such as 65 stays 65, since 65.5 truncates to 65.
                        res[i] = (char)(value >= 0 ? value + pos : value - pos);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        double value = values[i];
                        // With precision 1, 66 * 10 + 0.5 = 660.5 gives 660, and 660 / 10 = 66.
                        res[i] = value >= 0
                            ? (char)((long)(value * _level + pos) / _level)
                            : (char)((long)(value * _level - pos) / _level);
                    }
                }
                return;
            }
            // _precision < 0
            double level= _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    double value = values[i];
                    // Precision -1: 65 gives 6.5 + 0.5 = 7.0, so 7 times 10 = 70.
                    res[i] = value >= 0
                        ? (char)((long)(value / level + pos) * _level)
                        : (char)((long)(value / level - pos) * _level);
                }
            }
        }
        /// <summary>
        /// Long input rounded into double results. The precision-0 arm produces a long that is then
        /// widened to double. The positive-precision arm divides in floating point, which is how
        /// double and float results keep decimal digits.
        /// </summary>
        unsafe internal override void Op(long* values, double* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.longValue : 0;
            var nullres = hasNull ? _resultColumn.NullValue.doubleValue : 0;
            double pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        double value = values[i];
                        // The truncation to long is the rounding step, and the long is widened
                        // back to double: 7 gives 7.0 and -3 gives -3.0.
                        res[i] = value >= 0 ? (long)(value + pos) : (long)(value - pos);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        double value = values[i];
                        // (double)(long)(...) / _level is a floating division. With precision 2,
                        // 515 gives 51500.5, truncated to 51500, and 51500 / 100.0 = 515.0.
                        res[i] = value >= 0
                            ? (double)(long)(value * _level + pos) / _level
                            : (double)(long)(value * _level - pos) / _level;
                    }
                }
                return;
            }
            // _precision < 0
            double level= _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    double value = values[i];
                    // The long product is converted to double on assignment. Precision -2 gives
                    // 1250 / 100 + 0.5 = 13, truncated to 13, so 1300.0.
                    res[i] = value >= 0
                        ? (long)(value / level + pos) * _level
                        : (long)(value / level - pos) * _level;
                }
            }
        }
        /// <summary>
        /// Long input rounded into float results. The arithmetic runs in double and long, and only
        /// the stored result is float.
        /// </summary>
        unsafe internal override void Op(long* values, float* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.longValue : 0;
            var nullres = hasNull ? _resultColumn.NullValue.floatValue : 0;
            var pos= _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        double value = values[i];
                        // The truncated long is converted to float on assignment: 11 gives 11.5,
                        // then 11, then 11f.
                        res[i] = value >= 0 ? (long)(value + pos) : (long)(value - pos);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        double value = values[i];
                        // The quotient is formed in double before the float cast. With precision
                        // 1, 9 gives 90.5, truncated to 90, and 90 / 10.0 = 9.0, stored as 9f.
                        res[i] = value >= 0
                            ? (float)((double)(long)(value * _level + pos) / _level)
                            : (float)((double)(long)(value * _level - pos) / _level);
                    }
                }
                return;
            }
            // _precision < 0
            double level= _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    double value = values[i];
                    // Precision -1: 37 gives 3.7 + 0.5 = 4.2, truncated to 4, so 40, stored as
                    // 40f.
                    res[i] = value >= 0
                        ? (long)(value / level + pos) * _level
                        : (long)(value / level - pos) * _level;
                }
            }
        }
        /// <summary>
        /// Long input rounded into decimal results. The positive-precision arm divides by _level in
        /// decimal, then passes the quotient through double before storing it as decimal.
        /// </summary>
        unsafe internal override void Op(long* values, decimal* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.longValue : 0;
            var nullres = hasNull ? _resultColumn.NullValue.decimalValue : 0;
            var pos= _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        double value = values[i];
                        // The truncated long is converted implicitly to decimal: 4 gives 4.5, then
                        // 4, then 4m.
                        res[i] = value >= 0 ? (long)(value + pos) : (long)(value - pos);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        double value = values[i];
                        // With precision 2, 515 gives 51500.5, truncated to 51500. Then 51500 /
                        // 100m = 515m, converted to double and back to decimal.
                        res[i] = value >= 0
                            ? (decimal)(double)((long)(value * _level + pos) / (decimal)_level)
                            : (decimal)(double)((long)(value * _level - pos) / (decimal)_level);
                    }
                }
                return;
            }
            // _precision < 0
            double level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    double value = values[i];
                    // Precision -2: -1251 gives -12.51 - 0.5 = -13.01, truncated to -13, so -1300,
                    // converted to decimal.
                    res[i] = value >= 0
                        ? (long)(value / level + pos) * _level
                        : (long)(value / level - pos) * _level;
                }
            }
        }
        /// <summary>
        /// Int input rounded into long results. The value stays int, and value * _level is
        /// evaluated in long, so positive precision scales exactly before adding 0.5 makes the sum
        /// a double.
        /// </summary>
        unsafe internal override void Op(int* values, long* res, long count)
        {
            // The source sentinel is read as an int to match the input buffer, so the null test is
            // exact integer equality. It is skipped entirely when either side disallows null.
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.intValue : 0;
            var nullres = hasNull ? _resultColumn.NullValue.longValue : 0;
            double pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        int value = values[i];
                        // value + pos promotes the int to double: 5 gives 5.5, truncated to 5, and
                        // -5 gives -5.5, truncated to -5.
                        res[i] = (long)(value >= 0 ? value + pos : value - pos);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        int value = values[i];
                        // int * long yields long. With precision 3, 123 * 1000 = 123000, plus 0.5
                        // gives 123000.5, truncated to 123000, and / 1000 gives 123.
                        res[i] = value >= 0
                            ? (long)((long)(value * _level + pos) / _level)
                            : (long)((long)(value * _level - pos) / _level);
                    }
                }
                return;
            }
            // _precision < 0
            double level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    int value = values[i];
                    // value / level divides int by double. With precision -1, 45 gives 4.5 + 0.5 =
                    // 5, so 50, and -45 gives -4.5 - 0.5 = -5, so -50.
                    res[i] = value >= 0
                        ? (long)(value / level + pos) * _level
                        : (long)(value / level - pos) * _level;
                }
            }
        }
        /// <summary>
        /// Int input rounded into int results. Small values come back unchanged under precision 0
        /// or positive precision, and negative precision rounds to tens, hundreds and so on.
        /// </summary>
        unsafe internal override void Op(int* values, int* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.intValue : 0;
            var nullres = hasNull ? _resultColumn.NullValue.intValue : 0;
            double pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        int value = values[i];
                        // 2147 + 0.5 = 2147.5 truncates to 2147.
                        res[i] = (int)(value >= 0 ? value + pos : value - pos);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        int value = values[i];
                        // With precision 1, -6 * 10 - 0.5 = -60.5 truncates to -60, and -60 / 10 =
                        // -6.
                        res[i] = value >= 0
                            ? (int)((long)(value * _level + pos) / _level)
                            : (int)((long)(value * _level - pos) / _level);
                    }
                }
                return;
            }
            // _precision < 0
            double level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    int value = values[i];
                    // Precision -2 at the midpoint: 149 gives 1.49 + 0.5 = 1.99, so 100, while 150
                    // gives 1.5 + 0.5 = 2.0, so 200.
                    res[i] = value >= 0
                        ? (int)((long)(value / level + pos) * _level)
                        : (int)((long)(value / level - pos) * _level);
                }
            }
        }
        /// <summary>
        /// Int input rounded into short results. The long intermediate from scaling can exceed the
        /// short range, and only the final value is cast to short.
        /// </summary>
        unsafe internal override void Op(int* values, short* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.intValue : 0;
            var nullres = hasNull ? _resultColumn.NullValue.shortValue : (short)0;
            double pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        int value = values[i];
                        // 31 + 0.5 = 31.5 truncates to 31, then becomes a short.
                        res[i] = (short)(value >= 0 ? value + pos : value - pos);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        int value = values[i];
                        // With precision 2, 300 * 100 + 0.5 = 30000.5 gives 30000, and 30000 / 100
                        // = 300.
                        res[i] = value >= 0
                            ? (short)((long)(value * _level + pos) / _level)
                            : (short)((long)(value * _level - pos) / _level);
                    }
                }
                return;
            }
            // _precision < 0
            double level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    int value = values[i];
                    // Precision -2: 1050 gives 10.5 + 0.5 = 11, so 1100.
                    res[i] = value >= 0
                        ? (short)((long)(value / level + pos) * _level)
                        : (short)((long)(value / level - pos) * _level);
                }
            }
        }
        /// <summary>
        /// Int input rounded into sbyte results. The rounding runs in double and long, and the
        /// narrowing to sbyte is the final step.
        /// </summary>
        unsafe internal override void Op(int* values, sbyte* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.intValue : 0;
            var nullres = hasNull ? _resultColumn.NullValue.sbyteValue : (sbyte)0;
            double pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        int value = values[i];
                        // -100 - 0.5 = -100.5 truncates to -100.
                        res[i] = (sbyte)(value >= 0 ? value + pos : value - pos);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        int value = values[i];
                        // With precision 1, 99 * 10 + 0.5 = 990.5 gives 990, and 990 / 10 = 99.
                        res[i] = value >= 0
                            ? (sbyte)((long)(value * _level + pos) / _level)
                            : (sbyte)((long)(value * _level - pos) / _level);
                    }
                }
                return;
            }
            // _precision < 0
            double level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    int value = values[i];
                    // Precision -1: 55 gives 5.5 + 0.5 = 6.0, so 60.
                    res[i] = value >= 0
                        ? (sbyte)((long)(value / level + pos) * _level)
                        : (sbyte)((long)(value / level - pos) * _level);
                }
            }
        }
        /// <summary>
        /// Int input rounded into byte results, using the same three arms with the byte cast
        /// applied to each result.
        /// </summary>
        unsafe internal override void Op(int* values, byte* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.intValue : 0;
            var nullres = hasNull ? _resultColumn.NullValue.byteValue : (byte)0;
            double pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        int value = values[i];
                        // 128 + 0.5 = 128.5 truncates to 128.
                        res[i] = (byte)(value >= 0 ? value + pos : value - pos);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        int value = values[i];
                        // With precision 2, 64 * 100 + 0.5 = 6400.5 gives 6400, and 6400 / 100 =
                        // 64.
                        res[i] = value >= 0
                            ? (byte)((long)(value * _level + pos) / _level)
                            : (byte)((long)(value * _level - pos) / _level);
                    }
                }
                return;
            }
            // _precision < 0
            double level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    int value = values[i];
                    // Precision -1: 123 gives 12.3 + 0.5 = 12.8, truncated to 12, so 120.
                    res[i] = value >= 0
                        ? (byte)((long)(value / level + pos) * _level)
                        : (byte)((long)(value / level - pos) * _level);
                }
            }
        }
        /// <summary>
        /// Int input rounded into char codes. The number is rounded first and only converted to a
        /// UTF-16 code unit at the end.
        /// </summary>
        unsafe internal override void Op(int* values, char* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.intValue : 0;
            var nullres = hasNull ? _resultColumn.NullValue.charValue : (char)0;
            double pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        int value = values[i];
                        // 90 + 0.5 = 90.5 truncates to 90.
                        res[i] = (char)(value >= 0 ? value + pos : value - pos);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        int value = values[i];
                        // With precision 1, 97 * 10 + 0.5 = 970.5 gives 970, and 970 / 10 = 97.
                        res[i] = value >= 0
                            ? (char)((long)(value * _level + pos) / _level)
                            : (char)((long)(value * _level - pos) / _level);
                    }
                }
                return;
            }
            // _precision < 0
            double level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    int value = values[i];
                    // Precision -1: 97 gives 9.7 + 0.5 = 10.2, truncated to 10, so 100.
                    res[i] = value >= 0
                        ? (char)((long)(value / level + pos) * _level)
                        : (char)((long)(value / level - pos) * _level);
                }
            }
        }
        /// <summary>
        /// Int input rounded into double results. The integer arms produce a long that is widened,
        /// and the positive-precision arm divides in double.
        /// </summary>
        unsafe internal override void Op(int* values, double* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.intValue : 0;
            var nullres = hasNull ? _resultColumn.NullValue.doubleValue : 0;
            double pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        int value = values[i];
                        // -8 - 0.5 = -8.5 truncates to -8, widened to -8.0.
                        res[i] = value >= 0 ? (long)(value + pos) : (long)(value - pos);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        int value = values[i];
                        // With precision 1, 42 gives 420.5, truncated to 420, and 420 / 10 in
                        // double gives 42.0.
                        res[i] = value >= 0
                            ? (double)(long)(value * _level + pos) / _level
                            : (double)(long)(value * _level - pos) / _level;
                    }
                }
                return;
            }
            // _precision < 0
            double level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    int value = values[i];
                    // Precision -3: 4500 gives 4.5 + 0.5 = 5.0, so 5000.0.
                    res[i] = value >= 0
                        ? (long)(value / level + pos) * _level
                        : (long)(value / level - pos) * _level;
                }
            }
        }
        /// <summary>
        /// Int input rounded into float results. Doubles and longs carry the intermediates, and
        /// float is only the stored type.
        /// </summary>
        unsafe internal override void Op(int* values, float* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.intValue : 0;
            var nullres = hasNull ? _resultColumn.NullValue.floatValue : 0;
            double pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        int value = values[i];
                        // 13 + 0.5 = 13.5 truncates to 13, stored as 13f.
                        res[i] = value >= 0 ? (long)(value + pos) : (long)(value - pos);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        int value = values[i];
                        // With precision 2, 7 gives 700.5, truncated to 700, and 700 / 100.0 =
                        // 7.0, stored as 7f.
                        res[i] = value >= 0
                            ? (float)((double)(long)(value * _level + pos) / _level)
                            : (float)((double)(long)(value * _level - pos) / _level);

                    }
                }
                return;
            }
            // _precision < 0
            double level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    int value = values[i];
                    // Precision -1: -44 gives -4.4 - 0.5 = -4.9, truncated to -4, so -40f.
                    res[i] = value >= 0
                        ? (long)(value / level + pos) * _level
                        : (long)(value / level - pos) * _level;
                }
            }
        }
        /// <summary>
        /// Int input rounded into decimal results. The positive-precision arm divides in decimal
        /// and then round-trips the quotient through double, and the other arms convert a long.
        /// </summary>
        unsafe internal override void Op(int* values, decimal* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.intValue : 0;
            var nullres = hasNull ? _resultColumn.NullValue.decimalValue : 0;
            double pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        int value = values[i];
                        // The long result is converted implicitly to decimal: 20 gives 20.5, then
                        // 20, then 20m.
                        res[i] = value >= 0 ? (long)(value + pos) : (long)(value - pos);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        int value = values[i];
                        // With precision 1, 12 gives 120.5, truncated to 120, and 120 / 10m = 12m,
                        // then converted through double back to decimal.
                        res[i] = value >= 0
                            ? (decimal)(double)((long)(value * _level + pos) / (decimal)_level)
                            : (decimal)(double)((long)(value * _level - pos) / (decimal)_level);
                    }
                }
                return;
            }
            // _precision < 0
            double level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    int value = values[i];
                    // Precision -2: 3449 gives 34.49 + 0.5 = 34.99, truncated to 34, so 3400m.
                    res[i] = value >= 0
                        ? (long)(value / level + pos) * _level
                        : (long)(value / level - pos) * _level;

                }
            }
        }
        /// <summary>
        /// Short input rounded into long results. Multiplying by _level promotes the short to int
        /// and then to long, so scaling is exact before the offset is added.
        /// </summary>
        unsafe internal override void Op(short* values, long* res, long count)
        {
            // The source sentinel is read as a short. Comparing it with values[i] promotes both
            // sides to int, an exact match.
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.shortValue : (short)0;
            var nullres = hasNull ? _resultColumn.NullValue.longValue : 0;
            double pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        short value = values[i];
                        // -300 - 0.5 = -300.5 truncates to -300.
                        res[i] = (long)(value >= 0 ? value + pos : value - pos);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        short value = values[i];
                        // With precision 2, -12 * 100 - 0.5 = -1200.5 truncates to -1200, and
                        // -1200 / 100 = -12.
                        res[i] = value >= 0
                            ? (long)((long)(value * _level + pos) / _level)
                            : (long)((long)(value * _level - pos) / _level);
                    }
                }
                return;
            }
            // _precision < 0
            double level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    short value = values[i];
                    // Precision -2: 32650 gives 326.5 + 0.5 = 327, so 32700, held in the long
                    // result.
                    res[i] = value >= 0
                        ? (long)(value / level + pos) * _level
                        : (long)(value / level - pos) * _level;

                }
            }
        }
        /// <summary>
        /// Short input rounded into int results. Only the negative-precision arm changes small
        /// values, and each arm narrows to int last.
        /// </summary>
        unsafe internal override void Op(short* values, int* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.shortValue : (short)0;
            var nullres = hasNull ? _resultColumn.NullValue.intValue : 0;
            double pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        short value = values[i];
                        // 77 + 0.5 = 77.5 truncates to 77.
                        res[i] = (int)(value >= 0 ? value + pos : value - pos);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        short value = values[i];
                        // With precision 3, 8 * 1000 + 0.5 = 8000.5 gives 8000, and 8000 / 1000 =
                        // 8.
                        res[i] = value >= 0
                            ? (int)((long)(value * _level + pos) / _level)
                            : (int)((long)(value * _level - pos) / _level);
                    }
                }
                return;
            }
            // _precision < 0
            double level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    short value = values[i];
                    // Precision -1: -25 gives -2.5 - 0.5 = -3.0, so -30.
                    res[i] = value >= 0
                        ? (int)((long)(value / level + pos) * _level)
                        : (int)((long)(value / level - pos) * _level);

                }
            }
        }
        /// <summary>
        /// Short input rounded into short results. The intermediates are double and long, so the
        /// short cast applies only to the final value.
        /// </summary>
        unsafe internal override void Op(short* values, short* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.shortValue : (short)0;
            var nullres = hasNull ? _resultColumn.NullValue.shortValue : (short)0;
            double pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        short value = values[i];
                        // 1000 + 0.5 = 1000.5 truncates to 1000.
                        res[i] = (short)(value >= 0 ? value + pos : value - pos);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        short value = values[i];
                        // With precision 1, 512 * 10 + 0.5 = 5120.5 gives 5120, and 5120 / 10 =
                        // 512.
                        res[i] = value >= 0
                            ? (short)((long)(value * _level + pos) / _level)
                            : (short)((long)(value * _level - pos) / _level);
                    }
                }
                return;
            }
            // _precision < 0
            double level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    short value = values[i];
                    // Precision -2: 1234 gives 12.34 + 0.5 = 12.84, truncated to 12, so 1200.
                    res[i] = value >= 0
                        ? (short)((long)(value / level + pos) * _level)
                        : (short)((long)(value / level - pos) * _level);

                }
            }
        }
        /// <summary>
        /// Short input rounded into sbyte results, with the sbyte cast applied after the rounding
        /// arithmetic.
        /// </summary>
        unsafe internal override void Op(short* values, sbyte* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.shortValue : (short)0;
            var nullres = hasNull ? _resultColumn.NullValue.sbyteValue : (sbyte)0;
            double pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        short value = values[i];
                        // -7 - 0.5 = -7.5 truncates to -7.
                        res[i] = (sbyte)(value >= 0 ? value + pos : value - pos);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        short value = values[i];
                        // With precision 2, 50 * 100 + 0.5 = 5000.5 gives 5000, and 5000 / 100 =
                        // 50.
                        res[i] = value >= 0
                            ? (sbyte)((long)(value * _level + pos) / _level)
                            : (sbyte)((long)(value * _level - pos) / _level);
                    }
                }
                return;
            }
            // _precision < 0
            double level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    short value = values[i];
                    // Precision -1: 65 gives 6.5 + 0.5 = 7.0, so 70.
                    res[i] = value >= 0
                        ? (sbyte)((long)(value / level + pos) * _level)
                        : (sbyte)((long)(value / level - pos) * _level);

                }
            }
        }
        /// <summary>
        /// Short input rounded into byte results through the same three arms, each ending in a byte
        /// cast.
        /// </summary>
        unsafe internal override void Op(short* values, byte* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.shortValue : (short)0;
            var nullres = hasNull ? _resultColumn.NullValue.byteValue : (byte)0;
            double pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        short value = values[i];
                        // 255 + 0.5 = 255.5 truncates to 255.
                        res[i] = (byte)(value >= 0 ? value + pos : value - pos);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        short value = values[i];
                        // With precision 1, 16 * 10 + 0.5 = 160.5 gives 160, and 160 / 10 = 16.
                        res[i] = value >= 0
                            ? (byte)((long)(value * _level + pos) / _level)
                            : (byte)((long)(value * _level - pos) / _level);
                    }
                }
                return;
            }
            // _precision < 0
            double level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    short value = values[i];
                    // Precision -1: 249 gives 24.9 + 0.5 = 25.4, truncated to 25, so 250.
                    res[i] = value >= 0
                        ? (byte)((long)(value / level + pos) * _level)
                        : (byte)((long)(value / level - pos) * _level);

                }
            }
        }
        /// <summary>
        /// Short input rounded into char codes, which are converted to UTF-16 code units only at
        /// the end.
        /// </summary>
        unsafe internal override void Op(short* values, char* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.shortValue : (short)0;
            var nullres = hasNull ? _resultColumn.NullValue.charValue : (char)0;
            double pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        short value = values[i];
                        // 48 + 0.5 = 48.5 truncates to 48.
                        res[i] = (char)(value >= 0 ? value + pos : value - pos);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        short value = values[i];
                        // With precision 2, 120 * 100 + 0.5 = 12000.5 gives 12000, and 12000 / 100
                        // = 120.
                        res[i] = value >= 0
                            ? (char)((long)(value * _level + pos) / _level)
                            : (char)((long)(value * _level - pos) / _level);
                    }
                }
                return;
            }
            // _precision < 0
            double level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    short value = values[i];
                    // Precision -2: 150 gives 1.5 + 0.5 = 2.0, so 200.
                    res[i] = value >= 0
                        ? (char)((long)(value / level + pos) * _level)
                        : (char)((long)(value / level - pos) * _level);

                }
            }
        }
        /// <summary>
        /// Short input rounded into double results. Positive precision divides in double, and the
        /// other arms widen a long.
        /// </summary>
        unsafe internal override void Op(short* values, double* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.shortValue : (short)0;
            var nullres = hasNull ? _resultColumn.NullValue.doubleValue : 0;
            double pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        short value = values[i];
                        // 3 + 0.5 = 3.5 truncates to 3, widened to 3.0.
                        res[i] = value >= 0 ? (long)(value + pos) : (long)(value - pos);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        short value = values[i];
                        // With precision 2, 15 gives 1500.5, truncated to 1500, and 1500 / 100 in
                        // double gives 15.0.
                        res[i] = value >= 0
                            ? (double)(long)(value * _level + pos) / _level
                            : (double)(long)(value * _level - pos) / _level;
                    }
                }
                return;
            }
            // _precision < 0
            double level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    short value = values[i];
                    // Precision -1: 15 gives 1.5 + 0.5 = 2.0, so 20.0.
                    res[i] = value >= 0
                        ? (long)(value / level + pos) * _level
                        : (long)(value / level - pos) * _level;

                }
            }
        }
        /// <summary>
        /// Short input rounded into float results. The rounding uses double and long, and the
        /// stored value is float.
        /// </summary>
        unsafe internal override void Op(short* values, float* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.shortValue : (short)0;
            var nullres = hasNull ? _resultColumn.NullValue.floatValue : 0;
            double pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        short value = values[i];
                        // -2 - 0.5 = -2.5 truncates to -2, stored as -2f.
                        res[i] = value >= 0 ? (long)(value + pos) : (long)(value - pos);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        short value = values[i];
                        // With precision 1, 250 gives 2500.5, truncated to 2500, and 2500 / 10.0 =
                        // 250.0, stored as 250f.
                        res[i] = value >= 0
                            ? (float)((double)(long)(value * _level + pos) / _level)
                            : (float)((double)(long)(value * _level - pos) / _level);
                    }
                }
                return;
            }
            // _precision < 0
            double level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    short value = values[i];
                    // Precision -1: 14 gives 1.4 + 0.5 = 1.9, truncated to 1, so 10f.
                    res[i] = value >= 0
                        ? (long)(value / level + pos) * _level
                        : (long)(value / level - pos) * _level;
                }
            }
        }
        /// <summary>
        /// Short input rounded into decimal results. Positive precision divides by _level in
        /// decimal and passes the quotient through double.
        /// </summary>
        unsafe internal override void Op(short* values, decimal* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.shortValue : (short)0;
            var nullres = hasNull ? _resultColumn.NullValue.decimalValue : 0;
            double pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        short value = values[i];
                        // 600 + 0.5 = 600.5 truncates to 600, stored as 600m.
                        res[i] = value >= 0 ? (long)(value + pos) : (long)(value - pos);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        short value = values[i];
                        // With precision 3, 2 gives 2000.5, truncated to 2000, and 2000 / 1000m =
                        // 2m.
                        res[i] = value >= 0
                            ? (decimal)(double)((long)(value * _level + pos) / (decimal)_level)
                            : (decimal)(double)((long)(value * _level - pos) / (decimal)_level);
                    }
                }
                return;
            }
            // _precision < 0
            double level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    short value = values[i];
                    // Precision -1: -15 gives -1.5 - 0.5 = -2.0, so -20m.
                    res[i] = value >= 0
                        ? (long)(value / level + pos) * _level
                        : (long)(value / level - pos) * _level;

                }
            }
        }
        /// <summary>
        /// Sbyte input rounded into long results. Promotion to int and then long during scaling
        /// keeps the products exact, and pos is inferred as double.
        /// </summary>
        unsafe internal override void Op(sbyte* values, long* res, long count)
        {
            // The source sentinel is read as an sbyte and compared after promotion to int, so only
            // exact matches count as null.
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
            var nullres = hasNull ? _resultColumn.NullValue.longValue : 0;
            var pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        sbyte value = values[i];
                        // -128 - 0.5 = -128.5 truncates to -128.
                        res[i] = (long)(value >= 0 ? value + pos : value - pos);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        sbyte value = values[i];
                        // With precision 2, 127 * 100 + 0.5 = 12700.5 gives 12700, and 12700 / 100
                        // = 127.
                        res[i] = value >= 0
                            ? (long)((long)(value * _level + pos) / _level)
                            : (long)((long)(value * _level - pos) / _level);
                    }
                }
                return;
            }
            // _precision < 0
            double level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    sbyte value = values[i];
                    // Precision -1: 127 gives 12.7 + 0.5 = 13.2, truncated to 13, so 130, a value
                    // the long result holds even though it exceeds the sbyte range.
                    res[i] = value >= 0
                        ? (long)(value / level + pos) * _level
                        : (long)(value / level - pos) * _level;

                }
            }
        }
        /// <summary>
        /// Sbyte input rounded into int results. Only the negative-precision arm changes the value,
        /// and each arm narrows to int last.
        /// </summary>
        unsafe internal override void Op(sbyte* values, int* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
            var nullres = hasNull ? _resultColumn.NullValue.intValue : 0;
            var pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        sbyte value = values[i];
                        // 9 + 0.5 = 9.5 truncates to 9.
                        res[i] = (int)(value >= 0 ? value + pos : value - pos);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        sbyte value = values[i];
                        // With precision 1, -3 * 10 - 0.5 = -30.5 truncates to -30, and -30 / 10 =
                        // -3.
                        res[i] = value >= 0
                            ? (int)((long)(value * _level + pos) / _level)
                            : (int)((long)(value * _level - pos) / _level);
                    }
                }
                return;
            }
            // _precision < 0
            double level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    sbyte value = values[i];
                    // Precision -1: -126 gives -12.6 - 0.5 = -13.1, truncated to -13, so -130.
                    res[i] = value >= 0
                        ? (int)((long)(value / level + pos) * _level)
                        : (int)((long)(value / level - pos) * _level);
                }
            }
        }
        /// <summary>
        /// Sbyte input rounded into short results, with the short cast after rounding.
        /// </summary>
        unsafe internal override void Op(sbyte* values, short* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
            var nullres = hasNull ? _resultColumn.NullValue.shortValue : (short)0;
            var pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        sbyte value = values[i];
                        // -1 - 0.5 = -1.5 truncates to -1.
                        res[i] = (short)(value >= 0 ? value + pos : value - pos);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        sbyte value = values[i];
                        // With precision 3, 100 * 1000 + 0.5 = 100000.5 gives 100000, and 100000 /
                        // 1000 = 100.
                        res[i] = value >= 0
                            ? (short)((long)(value * _level + pos) / _level)
                            : (short)((long)(value * _level - pos) / _level);
                    }
                }
                return;
            }
            // _precision < 0
            double level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    sbyte value = values[i];
                    // Precision -2: 120 gives 1.2 + 0.5 = 1.7, truncated to 1, so 100.
                    res[i] = value >= 0
                        ? (short)((long)(value / level + pos) * _level)
                        : (short)((long)(value / level - pos) * _level);
                }
            }
        }
        /// <summary>
        /// Sbyte input rounded into sbyte results. The arithmetic is carried in double and long,
        /// and the sbyte cast is applied last.
        /// </summary>
        unsafe internal override void Op(sbyte* values, sbyte* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
            var nullres = hasNull ? _resultColumn.NullValue.sbyteValue : (sbyte)0;
            var pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        sbyte value = values[i];
                        // 127 + 0.5 = 127.5 truncates to 127.
                        res[i] = (sbyte)(value >= 0 ? value + pos : value - pos);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        sbyte value = values[i];
                        // With precision 1, -128 * 10 - 0.5 = -1280.5 truncates to -1280, and
                        // -1280 / 10 = -128.
                        res[i] = value >= 0
                            ? (sbyte)((long)(value * _level + pos) / _level)
                            : (sbyte)((long)(value * _level - pos) / _level);
                    }
                }
                return;
            }
            // _precision < 0
            double level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    sbyte value = values[i];
                    // Precision -1: 44 gives 4.4 + 0.5 = 4.9, so 40, and -45 gives -4.5 - 0.5 =
                    // -5.0, so -50.
                    res[i] = value >= 0
                        ? (sbyte)((long)(value / level + pos) * _level)
                        : (sbyte)((long)(value / level - pos) * _level);
                }
            }
        }
        /// <summary>
        /// Sbyte input rounded into byte results. Negative inputs pass through the
        /// subtract-then-truncate arms before the byte cast.
        /// </summary>
        unsafe internal override void Op(sbyte* values, byte* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
            var nullres = hasNull ? _resultColumn.NullValue.byteValue : (byte)0;
            var pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        sbyte value = values[i];
                        // 10 + 0.5 = 10.5 truncates to 10.
                        res[i] = (byte)(value >= 0 ? value + pos : value - pos);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        sbyte value = values[i];
                        // With precision 2, 33 * 100 + 0.5 = 3300.5 gives 3300, and 3300 / 100 =
                        // 33.
                        res[i] = value >= 0
                            ? (byte)((long)(value * _level + pos) / _level)
                            : (byte)((long)(value * _level - pos) / _level);
                    }
                }
                return;
            }
            // _precision < 0
            double level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    sbyte value = values[i];
                    // Precision -1: 115 gives 11.5 + 0.5 = 12.0, so 120.
                    res[i] = value >= 0
                        ? (byte)((long)(value / level + pos) * _level)
                        : (byte)((long)(value / level - pos) * _level);
                }
            }
        }
        /// <summary>
        /// Sbyte input rounded into char codes. The char conversion happens after the rounding.
        /// </summary>
        unsafe internal override void Op(sbyte* values, char* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
            var nullres = hasNull ? _resultColumn.NullValue.charValue : (char)0;
            var pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        sbyte value = values[i];
                        // 66 + 0.5 = 66.5 truncates to 66.
                        res[i] = (char)(value >= 0 ? value + pos : value - pos);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        sbyte value = values[i];
                        // With precision 1, 70 * 10 + 0.5 = 700.5 gives 700, and 700 / 10 = 70.
                        res[i] = value >= 0
                            ? (char)((long)(value * _level + pos) / _level)
                            : (char)((long)(value * _level - pos) / _level);
                    }
                }
                return;
            }
            // _precision < 0
            double level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    sbyte value = values[i];
                    // Precision -1: 66 gives 6.6 + 0.5 = 7.1, truncated to 7, so 70.
                    res[i] = value >= 0
                        ? (char)((long)(value / level + pos) * _level)
                        : (char)((long)(value / level - pos) * _level);
                }
            }
        }
        /// <summary>
        /// Sbyte input rounded into double results. Positive precision divides in double, and the
        /// integer arms widen a long.
        /// </summary>
        unsafe internal override void Op(sbyte* values, double* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
            var nullres = hasNull ? _resultColumn.NullValue.doubleValue : 0;
            var pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        sbyte value = values[i];
                        // -20 - 0.5 = -20.5 truncates to -20, widened to -20.0.
                        res[i] = value >= 0 ? (long)(value + pos) : (long)(value - pos);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        sbyte value = values[i];
                        // With precision 2, 5 gives 500.5, truncated to 500, and 500 / 100 in
                        // double gives 5.0.
                        res[i] = value >= 0
                            ? (double)(long)(value * _level + pos) / _level
                            : (double)(long)(value * _level - pos) / _level;
                    }
                }
                return;
            }
            // _precision < 0
            double level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    sbyte value = values[i];
                    // Precision -1 around the midpoint: 5 gives 0.5 + 0.5 = 1.0, so 10.0, while 4
                    // gives 0.4 + 0.5 = 0.9, truncated to 0, so 0.0.
                    res[i] = value >= 0
                        ? (long)(value / level + pos) * _level
                        : (long)(value / level - pos) * _level;
                }
            }
        }
        /// <summary>
        /// Sbyte input rounded into float results, with double and long intermediates and a float
        /// stored value.
        /// </summary>
        unsafe internal override void Op(sbyte* values, float* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
            var nullres = hasNull ? _resultColumn.NullValue.floatValue : 0;
            var pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        sbyte value = values[i];
                        // 1 + 0.5 = 1.5 truncates to 1, stored as 1f.
                        res[i] = value >= 0 ? (long)(value + pos) : (long)(value - pos);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        sbyte value = values[i];
                        // With precision 1, -9 gives -90.5, truncated to -90, and -90 / 10.0 =
                        // -9.0, stored as -9f.
                        res[i] = value >= 0
                            ? (float)((double)(long)(value * _level + pos) / _level)
                            : (float)((double)(long)(value * _level - pos) / _level);
                    }
                }
                return;
            }
            // _precision < 0
            double level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    sbyte value = values[i];
                    // Precision -1: -5 gives -0.5 - 0.5 = -1.0, so -10f.
                    res[i] = value >= 0
                        ? (long)(value / level + pos) * _level
                        : (long)(value / level - pos) * _level;
                }
            }
        }
        /// <summary>
        /// Sbyte input rounded into decimal results. The positive-precision quotient is formed in
        /// decimal and then passed through double.
        /// </summary>
        unsafe internal override void Op(sbyte* values, decimal* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.sbyteValue : (sbyte)0;
            var nullres = hasNull ? _resultColumn.NullValue.decimalValue : 0;
            var pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        sbyte value = values[i];
                        // -64 - 0.5 = -64.5 truncates to -64, stored as -64m.
                        res[i] = value >= 0 ? (long)(value + pos) : (long)(value - pos);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        sbyte value = values[i];
                        // With precision 1, 3 gives 30.5, truncated to 30, and 30 / 10m = 3m.
                        res[i] = value >= 0
                            ? (decimal)(double)((long)(value * _level + pos) / (decimal)_level)
                            : (decimal)(double)((long)(value * _level - pos) / (decimal)_level);
                    }
                }
                return;
            }
            // _precision < 0
            double level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    sbyte value = values[i];
                    // Precision -1: 96 gives 9.6 + 0.5 = 10.1, truncated to 10, so 100m.
                    res[i] = value >= 0
                        ? (long)(value / level + pos) * _level
                        : (long)(value / level - pos) * _level;
                }
            }
        }
        /// <summary>
        /// Byte input rounded into long results. The explicit (long)value before multiplying keeps
        /// the scaled product in long, so scaling is exact before the offset.
        /// </summary>
        unsafe internal override void Op(byte* values, long* res, long count)
        {
            // The source sentinel is read as a byte and compared with each input byte by value.
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.byteValue : (byte)0;
            var nullres = hasNull ? _resultColumn.NullValue.longValue : 0;
            var pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        byte value = values[i];
                        // 0 + 0.5 = 0.5 truncates to 0, so zero stays zero.
                        res[i] = (long)(value >= 0 ? value + pos : value - pos);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        byte value = values[i];
                        // With precision 2, 255 * 100 + 0.5 = 25500.5 gives 25500, and 25500 / 100
                        // = 255.
                        res[i] = value >= 0
                            ? (long)((long)((long)value * _level + pos) / _level)
                            : (long)((long)((long)value * _level - pos) / _level);
                    }
                }
                return;
            }
            // _precision < 0
            double level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    byte value = values[i];
                    // Precision -1: 255 gives 25.5 + 0.5 = 26.0, so 260, which the long result
                    // holds.
                    res[i] = value >= 0
                        ? (long)(value / level + pos) * _level
                        : (long)(value / level - pos) * _level;
                }
            }
        }
        /// <summary>
        /// Byte input rounded into int results, with long scaling and the int cast applied last.
        /// </summary>
        unsafe internal override void Op(byte* values, int* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.byteValue : (byte)0;
            var nullres = hasNull ? _resultColumn.NullValue.intValue : 0;
            var pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        byte value = values[i];
                        // 200 + 0.5 = 200.5 truncates to 200.
                        res[i] = (int)(value >= 0 ? value + pos : value - pos);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        byte value = values[i];
                        // With precision 1, 7 * 10 + 0.5 = 70.5 gives 70, and 70 / 10 = 7.
                        res[i] = value >= 0
                            ? (int)((long)((long)value * _level + pos) / _level)
                            : (int)((long)((long)value * _level - pos) / _level);
                    }
                }
                return;
            }
            // _precision < 0
            double level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    byte value = values[i];
                    // Precision -2: 250 gives 2.5 + 0.5 = 3.0, so 300.
                    res[i] = value >= 0
                        ? (int)((long)(value / level + pos) * _level)
                        : (int)((long)(value / level - pos) * _level);
                }
            }
        }
        /// <summary>
        /// Byte input rounded into short results. The short cast follows all rounding arithmetic.
        /// </summary>
        unsafe internal override void Op(byte* values, short* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.byteValue : (byte)0;
            var nullres = hasNull ? _resultColumn.NullValue.shortValue : (short)0;
            var pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        byte value = values[i];
                        // 17 + 0.5 = 17.5 truncates to 17.
                        res[i] = (short)(value >= 0 ? value + pos : value - pos);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        byte value = values[i];
                        // With precision 3, 42 * 1000 + 0.5 = 42000.5 gives 42000, and 42000 /
                        // 1000 = 42.
                        res[i] = value >= 0
                            ? (short)((long)((long)value * _level + pos) / _level)
                            : (short)((long)((long)value * _level - pos) / _level);
                    }
                }
                return;
            }
            // _precision < 0
            double level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    byte value = values[i];
                    // Precision -1: 34 gives 3.4 + 0.5 = 3.9, truncated to 3, so 30.
                    res[i] = value >= 0
                        ? (short)((long)(value / level + pos) * _level)
                        : (short)((long)(value / level - pos) * _level);
                }
            }
        }
        /// <summary>
        /// Byte input rounded into sbyte results. The sbyte cast is the last step of each arm.
        /// </summary>
        unsafe internal override void Op(byte* values, sbyte* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.byteValue : (byte)0;
            var nullres = hasNull ? _resultColumn.NullValue.sbyteValue : (sbyte)0;
            var pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        byte value = values[i];
                        // 100 + 0.5 = 100.5 truncates to 100.
                        res[i] = (sbyte)(value >= 0 ? value + pos : value - pos);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        byte value = values[i];
                        // With precision 1, 12 * 10 + 0.5 = 120.5 gives 120, and 120 / 10 = 12.
                        res[i] = value >= 0
                            ? (sbyte)((long)((long)value * _level + pos) / _level)
                            : (sbyte)((long)((long)value * _level - pos) / _level);
                    }
                }
                return;
            }
            // _precision < 0
            double level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    byte value = values[i];
                    // Precision -1: 95 gives 9.5 + 0.5 = 10.0, so 100.
                    res[i] = value >= 0
                        ? (sbyte)((long)(value / level + pos) * _level)
                        : (sbyte)((long)(value / level - pos) * _level);
                }
            }
        }
        /// <summary>
        /// Byte input rounded into byte results. Rounding runs in double and long, and the byte
        /// cast closes each arm.
        /// </summary>
        unsafe internal override void Op(byte* values, byte* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.byteValue : (byte)0;
            var nullres = hasNull ? _resultColumn.NullValue.byteValue : (byte)0;
            var pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        byte value = values[i];
                        // 128 + 0.5 = 128.5 truncates to 128.
                        res[i] = (byte)(value >= 0 ? value + pos : value - pos);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        byte value = values[i];
                        // With precision 2, 9 * 100 + 0.5 = 900.5 gives 900, and 900 / 100 = 9.
                        res[i] = value >= 0
                            ? (byte)((long)((long)value * _level + pos) / _level)
                            : (byte)((long)((long)value * _level - pos) / _level);
                    }
                }
                return;
            }
            // _precision < 0
            double level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    byte value = values[i];
                    // Precision -1: 244 gives 24.4 + 0.5 = 24.9, so 240, while 245 gives 24.5 +
                    // 0.5 = 25.0, so 250.
                    res[i] = value >= 0
                        ? (byte)((long)(value / level + pos) * _level)
                        : (byte)((long)(value / level - pos) * _level);
                }
            }
        }
        /// <summary>
        /// Byte input rounded into char codes, converted to UTF-16 code units at the end.
        /// </summary>
        unsafe internal override void Op(byte* values, char* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.byteValue : (byte)0;
            var nullres = hasNull ? _resultColumn.NullValue.charValue : (char)0;
            var pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        byte value = values[i];
                        // 32 + 0.5 = 32.5 truncates to 32.
                        res[i] = (char)(value >= 0 ? value + pos : value - pos);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        byte value = values[i];
                        // With precision 1, 48 * 10 + 0.5 = 480.5 gives 480, and 480 / 10 = 48.
                        res[i] = value >= 0
                            ? (char)((long)((long)value * _level + pos) / _level)
                            : (char)((long)((long)value * _level - pos) / _level);
                    }
                }
                return;
            }
            // _precision < 0
            double level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    byte value = values[i];
                    // Precision -1: 57 gives 5.7 + 0.5 = 6.2, truncated to 6, so 60.
                    res[i] = value >= 0
                        ? (char)((long)(value / level + pos) * _level)
                        : (char)((long)(value / level - pos) * _level);
                }
            }
        }
        /// <summary>
        /// Byte input rounded into double results. Positive precision divides in double, and the
        /// other arms widen a long.
        /// </summary>
        unsafe internal override void Op(byte* values, double* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.byteValue : (byte)0;
            var nullres = hasNull ? _resultColumn.NullValue.doubleValue : 0;
            var pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        byte value = values[i];
                        // 6 + 0.5 = 6.5 truncates to 6, widened to 6.0.
                        res[i] = value >= 0 ? (long)(value + pos) : (long)(value - pos);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        byte value = values[i];
                        // With precision 2, 1 gives 100.5, truncated to 100, and 100 / 100 in
                        // double gives 1.0.
                        res[i] = value >= 0
                            ? (double)(long)((long)value * _level + pos) / _level
                            : (double)(long)((long)value * _level - pos) / _level;
                    }
                }
                return;
            }
            // _precision < 0
            double level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    byte value = values[i];
                    // Precision -2: 49 gives 0.49 + 0.5 = 0.99, truncated to 0, so 0.0, while 50
                    // gives 1.0, so 100.0.
                    res[i] = value >= 0
                        ? (long)(value / level + pos) * _level
                        : (long)(value / level - pos) * _level;
                }
            }
        }
        /// <summary>
        /// Byte input rounded into float results, with double and long intermediates.
        /// </summary>
        unsafe internal override void Op(byte* values, float* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.byteValue : (byte)0;
            var nullres = hasNull ? _resultColumn.NullValue.floatValue : 0;
            var pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        byte value = values[i];
                        // 3 + 0.5 = 3.5 truncates to 3, stored as 3f.
                        res[i] = value >= 0 ? (long)(value + pos) : (long)(value - pos);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        byte value = values[i];
                        // With precision 1, 80 gives 800.5, truncated to 800, and 800 / 10.0 =
                        // 80.0, stored as 80f.
                        res[i] = value >= 0
                            ? (float)((double)(long)((long)value * _level + pos) / _level)
                            : (float)((double)(long)((long)value * _level - pos) / _level);
                    }
                }
                return;
            }
            // _precision < 0
            double level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    byte value = values[i];
                    // Precision -1: 126 gives 12.6 + 0.5 = 13.1, truncated to 13, so 130f.
                    res[i] = value >= 0
                        ? (long)(value / level + pos) * _level
                        : (long)(value / level - pos) * _level;
                }
            }
        }
        /// <summary>
        /// Byte input rounded into decimal results. The positive-precision arm divides in decimal
        /// and passes the quotient through double.
        /// </summary>
        unsafe internal override void Op(byte* values, decimal* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.byteValue : (byte)0;
            var nullres = hasNull ? _resultColumn.NullValue.decimalValue : 0;
            var pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        byte value = values[i];
                        // 9 + 0.5 = 9.5 truncates to 9, stored as 9m.
                        res[i] = value >= 0 ? (long)(value + pos) : (long)(value - pos);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        byte value = values[i];
                        // With precision 2, 250 gives 25000.5, truncated to 25000, and 25000 /
                        // 100m = 250m.
                        res[i] = value >= 0
                            ? (decimal)(double)((long)((long)value * _level + pos) / (decimal)_level)
                            : (decimal)(double)((long)((long)value * _level - pos) / (decimal)_level);
                    }
                }
                return;
            }
            // _precision < 0
            double level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    byte value = values[i];
                    // Precision -1: 5 gives 0.5 + 0.5 = 1.0, so 10m.
                    res[i] = value >= 0
                        ? (long)(value / level + pos) * _level
                        : (long)(value / level - pos) * _level;
                }
            }
        }
        /// <summary>
        /// Char input rounded as its UTF-16 code value into long results. As with byte, (long)value
        /// makes the scaled product a long before the offset is added.
        /// </summary>
        unsafe internal override void Op(char* values, long* res, long count)
        {
            // The source sentinel is a char and matches by code value.
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.charValue : (char)0;
            var nullres = hasNull ? _resultColumn.NullValue.longValue : 0;
            var pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        char value = values[i];
                        // Code 65 gives 65.5, truncated to 65.
                        res[i] = (long)(value >= 0 ? value + pos : value - pos);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        char value = values[i];
                        // With precision 2, 90 * 100 + 0.5 = 9000.5 gives 9000, and 9000 / 100 =
                        // 90.
                        res[i] = value >= 0
                            ? (long)((long)((long)value * _level + pos) / _level)
                            : (long)((long)((long)value * _level - pos) / _level);
                    }
                }
                return;
            }
            // _precision < 0
            double level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    char value = values[i];
                    // Precision -1: 65 gives 6.5 + 0.5 = 7.0, so 70.
                    res[i] = value >= 0
                        ? (long)(value / level + pos) * _level
                        : (long)(value / level - pos) * _level;
                }
            }
        }
        /// <summary>
        /// Char input rounded into int results by code value, with the int cast last.
        /// </summary>
        unsafe internal override void Op(char* values, int* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.charValue : (char)0;
            var nullres = hasNull ? _resultColumn.NullValue.intValue : 0;
            var pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        char value = values[i];
                        // 1000 + 0.5 = 1000.5 truncates to 1000.
                        res[i] = (int)(value >= 0 ? value + pos : value - pos);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        char value = values[i];
                        // With precision 1, 122 * 10 + 0.5 = 1220.5 gives 1220, and 1220 / 10 =
                        // 122.
                        res[i] = value >= 0
                            ? (int)((long)((long)value * _level + pos) / _level)
                            : (int)((long)((long)value * _level - pos) / _level);
                    }
                }
                return;
            }
            // _precision < 0
            double level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    char value = values[i];
                    // Precision -2: 1249 gives 12.49 + 0.5 = 12.99, truncated to 12, so 1200.
                    res[i] = value >= 0
                        ? (int)((long)(value / level + pos) * _level)
                        : (int)((long)(value / level - pos) * _level);
                }
            }
        }
        /// <summary>
        /// Char input rounded into short results by code value.
        /// </summary>
        unsafe internal override void Op(char* values, short* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.charValue : (char)0;
            var nullres = hasNull ? _resultColumn.NullValue.shortValue : (short)0;
            var pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        char value = values[i];
                        // 97 + 0.5 = 97.5 truncates to 97.
                        res[i] = (short)(value >= 0 ? value + pos : value - pos);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        char value = values[i];
                        // With precision 3, 48 * 1000 + 0.5 = 48000.5 gives 48000, and 48000 /
                        // 1000 = 48.
                        res[i] = value >= 0
                            ? (short)((long)((long)value * _level + pos) / _level)
                            : (short)((long)((long)value * _level - pos) / _level);
                    }
                }
                return;
            }
            // _precision < 0
            double level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    char value = values[i];
                    // Precision -1: 48 gives 4.8 + 0.5 = 5.3, truncated to 5, so 50.
                    res[i] = value >= 0
                        ? (short)((long)(value / level + pos) * _level)
                        : (short)((long)(value / level - pos) * _level);
                }
            }
        }
        /// <summary>
        /// Char input rounded into sbyte results, with the sbyte cast after rounding.
        /// </summary>
        unsafe internal override void Op(char* values, sbyte* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.charValue : (char)0;
            var nullres = hasNull ? _resultColumn.NullValue.sbyteValue : (sbyte)0;
            var pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        char value = values[i];
                        // 57 + 0.5 = 57.5 truncates to 57.
                        res[i] = (sbyte)(value >= 0 ? value + pos : value - pos);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        char value = values[i];
                        // With precision 1, 100 * 10 + 0.5 = 1000.5 gives 1000, and 1000 / 10 =
                        // 100.
                        res[i] = value >= 0
                            ? (sbyte)((long)((long)value * _level + pos) / _level)
                            : (sbyte)((long)((long)value * _level - pos) / _level);
                    }
                }
                return;
            }
            // _precision < 0
            double level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    char value = values[i];
                    // Precision -1: 84 gives 8.4 + 0.5 = 8.9, truncated to 8, so 80.
                    res[i] = value >= 0
                        ? (sbyte)((long)(value / level + pos) * _level)
                        : (sbyte)((long)(value / level - pos) * _level);
                }
            }
        }
        /// <summary>
        /// Char input rounded into byte results, with the byte cast after rounding.
        /// </summary>
        unsafe internal override void Op(char* values, byte* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.charValue : (char)0;
            var nullres = hasNull ? _resultColumn.NullValue.byteValue : (byte)0;
            var pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        char value = values[i];
                        // 200 + 0.5 = 200.5 truncates to 200.
                        res[i] = (byte)(value >= 0 ? value + pos : value - pos);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        char value = values[i];
                        // With precision 2, 33 * 100 + 0.5 = 3300.5 gives 3300, and 3300 / 100 =
                        // 33.
                        res[i] = value >= 0
                            ? (byte)((long)((long)value * _level + pos) / _level)
                            : (byte)((long)((long)value * _level - pos) / _level);
                    }
                }
                return;
            }
            // _precision < 0
            double level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    char value = values[i];
                    // Precision -1: 125 gives 12.5 + 0.5 = 13.0, so 130.
                    res[i] = value >= 0
                        ? (byte)((long)(value / level + pos) * _level)
                        : (byte)((long)(value / level - pos) * _level);
                }
            }
        }
        /// <summary>
        /// Char input rounded into char results, so a code value goes in, is rounded as a number,
        /// and comes back as a code value.
        /// </summary>
        unsafe internal override void Op(char* values, char* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.charValue : (char)0;
            var nullres = hasNull ? _resultColumn.NullValue.charValue : (char)0;
            var pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        char value = values[i];
                        // 88 + 0.5 = 88.5 truncates to 88.
                        res[i] = (char)(value >= 0 ? value + pos : value - pos);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        char value = values[i];
                        // With precision 1, 99 * 10 + 0.5 = 990.5 gives 990, and 990 / 10 = 99.
                        res[i] = value >= 0
                            ? (char)((long)((long)value * _level + pos) / _level)
                            : (char)((long)((long)value * _level - pos) / _level);
                    }
                }
                return;
            }
            // _precision < 0
            double level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    char value = values[i];
                    // Precision -1: 104 gives 10.4 + 0.5 = 10.9, truncated to 10, so 100.
                    res[i] = value >= 0
                        ? (char)((long)(value / level + pos) * _level)
                        : (char)((long)(value / level - pos) * _level);
                }
            }
        }
        /// <summary>
        /// Char input rounded into double results. Positive precision divides in double, and the
        /// integer arms widen a long.
        /// </summary>
        unsafe internal override void Op(char* values, double* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.charValue : (char)0;
            var nullres = hasNull ? _resultColumn.NullValue.doubleValue : 0;
            var pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        char value = values[i];
                        // 32 + 0.5 = 32.5 truncates to 32, widened to 32.0.
                        res[i] = value >= 0 ? (long)(value + pos) : (long)(value - pos);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        char value = values[i];
                        // With precision 2, 65 gives 6500.5, truncated to 6500, and 6500 / 100 in
                        // double gives 65.0.
                        res[i] = value >= 0
                            ? (double)(long)((long)value * _level + pos) / _level
                            : (double)(long)((long)value * _level - pos) / _level;
                    }
                }
                return;
            }
            // _precision < 0
            double level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    char value = values[i];
                    // Precision -2: 150 gives 1.5 + 0.5 = 2.0, so 200.0.
                    res[i] = value >= 0
                        ? (long)(value / level + pos) * _level
                        : (long)(value / level - pos) * _level;
                }
            }
        }
        /// <summary>
        /// Char input rounded into float results, using double and long intermediates.
        /// </summary>
        unsafe internal override void Op(char* values, float* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.charValue : (char)0;
            var nullres = hasNull ? _resultColumn.NullValue.floatValue : 0;
            var pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        char value = values[i];
                        // 7 + 0.5 = 7.5 truncates to 7, stored as 7f.
                        res[i] = value >= 0 ? (long)(value + pos) : (long)(value - pos);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        char value = values[i];
                        // With precision 1, 300 gives 3000.5, truncated to 3000, and 3000 / 10.0 =
                        // 300.0, stored as 300f.
                        res[i] = value >= 0
                            ? (float)((double)(long)((long)value * _level + pos) / _level)
                            : (float)((double)(long)((long)value * _level - pos) / _level);
                    }
                }
                return;
            }
            // _precision < 0
            double level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    char value = values[i];
                    // Precision -1: 35 gives 3.5 + 0.5 = 4.0, so 40f.
                    res[i] = value >= 0
                        ? (long)(value / level + pos) * _level
                        : (long)(value / level - pos) * _level;
                }
            }
        }
        /// <summary>
        /// Char input rounded into decimal results. The positive-precision quotient is formed in
        /// decimal and then passed through double.
        /// </summary>
        unsafe internal override void Op(char* values, decimal* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.charValue : (char)0;
            var nullres = hasNull ? _resultColumn.NullValue.decimalValue : 0;
            var pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        char value = values[i];
                        // '\0' is code 0, so this test has the same meaning as value >= 0
                        // elsewhere: 10 gives 10.5, truncated to 10, stored as 10m.
                        res[i] = value >= '\0' ? (long)(value + pos) : (long)(value - pos);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        char value = values[i];
                        // With precision 1, 65 gives 650.5, truncated to 650, and 650 / 10m = 65m
                        // before the double round trip.
                        res[i] = value >= 0
                            ? (decimal)(double)((long)((long)value * _level + pos) / (decimal)_level)
                            : (decimal)(double)((long)((long)value * _level - pos) / (decimal)_level);
                    }
                }
                return;
            }
            // _precision < 0
            double level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    char value = values[i];
                    // Precision -3: 5000 gives 5.0 + 0.5 = 5.5, truncated to 5, so 5000m.
                    res[i] = value >= 0
                        ? (long)(value / level + pos) * _level
                        : (long)(value / level - pos) * _level;

                }
            }
        }
        /// <summary>
        /// Double input rounded into long results. Here and in the other double-input overloads,
        /// the precision-0 and positive-precision arms run only inside the _roundLimit range and
        /// use Math.Round(value, _precision) otherwise, while the negative-precision arm has no
        /// such test.
        /// </summary>
        unsafe internal override void Op(double* values, long* res, long count)
        {
            // The null test is exact floating equality against the double sentinel, applied only
            // when both the operation and the source column allow null.
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.doubleValue : 0;
            var nullres = hasNull ? _resultColumn.NullValue.longValue : 0;
            double pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        double value = values[i];
                        // In range, 2.5 gives 3.0, so 3; -2.5 gives -3; 2.4999 gives 2. The limits
                        // here are long.MinValue and long.MaxValue as doubles. A value at or past
                        // them, or NaN, which fails both comparisons, goes to Math.Round(value,
                        // 0), whose default midpoint mode rounds halves to even, before the long
                        // cast.
                        res[i] = value < _roundLimitMax && value > _roundLimitMin? value >= 0 ? (long)(value + pos) : (long)(value - pos):(long)Math.Round(value, _precision);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        double value = values[i];
                        // With precision 1, 515.36 gives about 5153.6 + 0.5 = 5154.1, truncated to
                        // 5154, and the long division 5154 / 10 gives 515, so the fraction is
                        // dropped. Beyond plus or minus long.MaxValue / 10 the value goes to
                        // Math.Round(value, 1) instead; for double, Math.Round accepts 0 to 15
                        // digits and throws ArgumentOutOfRangeException above that.
                        res[i] = value < _roundLimitMax && value > _roundLimitMin? value >= 0
                            ? (long)((long)(value * _level + pos) / _level)
                            : (long)((long)(value * _level - pos) / _level):(long)Math.Round(value, _precision);
                    }
                }
                return;
            }
            // _precision < 0
            double level= _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    double value = values[i];
                    // Precision -2: 1249.9 gives 12.499 + 0.5 = 12.999, truncated to 12, so 1200;
                    // -1250.0 gives -12.5 - 0.5 = -13, so -1300.
                    res[i] = value >= 0
                        ? (long)(value / level + pos) * _level
                        : (long)(value / level - pos) * _level;
                }
            }
        }
        /// <summary>
        /// Double input rounded into int results. The range test uses the long-derived limits,
        /// which guard the long intermediate, and the int cast follows.
        /// </summary>
        unsafe internal override void Op(double* values, int* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.doubleValue : 0;
            var nullres = hasNull ? _resultColumn.NullValue.intValue : 0;
            double pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        double value = values[i];
                        // In range, 6.5 gives 7.0, so 7, and -6.5 gives -7. Out-of-range values go
                        // through Math.Round(value, 0) and then the int cast.
                        res[i] = value < _roundLimitMax && value > _roundLimitMin? value >= 0 ? (int)(value + pos) : (int)(value - pos): (int)Math.Round(value, _precision);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        double value = values[i];
                        // With precision 2, 3.14159 gives 314.159 + 0.5 = 314.659, truncated to
                        // 314, and 314 / 100 in long gives 3.
                        res[i] = value < _roundLimitMax && value > _roundLimitMin? value >= 0
                            ? (int)((long)(value * _level + pos) / _level)
                            : (int)((long)(value * _level - pos) / _level):(int)Math.Round(value, _precision);
                    }
                }
                return;
            }
            // _precision < 0
            double level= _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    double value = values[i];
                    // Precision -1: 44.9 gives 4.49 + 0.5 = 4.99, truncated to 4, so 40.
                    res[i] = value >= 0
                        ? (int)((long)(value / level + pos) * _level)
                        : (int)((long)(value / level - pos) * _level);
                }
            }
        }
        /// <summary>
        /// Double input rounded into short results. The range gate and Math.Round fallback work as
        /// in the long-result overload, and the short cast is last.
        /// </summary>
        unsafe internal override void Op(double* values, short* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.doubleValue : 0;
            var nullres = hasNull ? _resultColumn.NullValue.shortValue : (short)0;
            double pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        double value = values[i];
                        // In range, -0.5 gives -1.0, so -1, and 0.49 gives 0.99, so 0.
                        res[i] = value < _roundLimitMax && value > _roundLimitMin? value >= 0 ? (short)(value + pos) : (short)(value - pos): (short)Math.Round(value, _precision);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        double value = values[i];
                        // With precision 1, 12.34 gives 123.4 + 0.5 = 123.9, truncated to 123, and
                        // 123 / 10 = 12.
                        res[i] = value < _roundLimitMax && value > _roundLimitMin? value >= 0
                            ? (short)((long)(value * _level + pos) / _level)
                            : (short)((long)(value * _level - pos) / _level):(short)Math.Round(value, _precision);
                    }
                }
                return;
            }
            // _precision < 0
            double level= _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    double value = values[i];
                    // Precision -2: 149.9 gives 1.499 + 0.5 = 1.999, truncated to 1, so 100.
                    res[i] = value >= 0
                        ? (short)((long)(value / level + pos) * _level)
                        : (short)((long)(value / level - pos) * _level);
                }
            }
        }
        /// <summary>
        /// Double input rounded into sbyte results, gated by the long-derived limits with the
        /// Math.Round fallback outside them.
        /// </summary>
        unsafe internal override void Op(double* values, sbyte* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.doubleValue : 0;
            var nullres = hasNull ? _resultColumn.NullValue.sbyteValue : (sbyte)0;
            double pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        double value = values[i];
                        // In range, 99.5 gives 100.0, so 100.
                        res[i] = value < _roundLimitMax && value > _roundLimitMin? value >= 0 ? (sbyte)(value + pos) : (sbyte)(value - pos): (sbyte)Math.Round(value, _precision);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        double value = values[i];
                        // With precision 2, -1.75 gives -175 - 0.5 = -175.5, truncated to -175,
                        // and -175 / 100 in long gives -1.
                        res[i] = value < _roundLimitMax && value > _roundLimitMin? value >= 0
                            ? (sbyte)((long)(value * _level + pos) / _level)
                            : (sbyte)((long)(value * _level - pos) / _level):(sbyte)Math.Round(value, _precision);
                    }
                }
                return;
            }
            // _precision < 0
            double level= _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    double value = values[i];
                    // Precision -1: 44.0 gives 4.4 + 0.5 = 4.9, truncated to 4, so 40.
                    res[i] = value >= 0
                        ? (sbyte)((long)(value / level + pos) * _level)
                        : (sbyte)((long)(value / level - pos) * _level);
                }
            }
        }
        /// <summary>
        /// Double input rounded into byte results, with the same range gate and Math.Round
        /// fallback.
        /// </summary>
        unsafe internal override void Op(double* values, byte* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.doubleValue : 0;
            var nullres = hasNull ? _resultColumn.NullValue.byteValue : (byte)0;
            double pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        double value = values[i];
                        // In range, 254.6 gives 255.1, so 255.
                        res[i] = value < _roundLimitMax && value > _roundLimitMin? value >= 0 ? (byte)(value + pos) : (byte)(value - pos): (byte)Math.Round(value, _precision);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        double value = values[i];
                        // With precision 1, 9.96 gives about 99.6 + 0.5 = 100.1, truncated to 100,
                        // and 100 / 10 = 10.
                        res[i] = value < _roundLimitMax && value > _roundLimitMin? value >= 0
                            ? (byte)((long)(value * _level + pos) / _level)
                            : (byte)((long)(value * _level - pos) / _level):(byte)Math.Round(value, _precision);
                    }
                }
                return;
            }
            // _precision < 0
            double level= _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    double value = values[i];
                    // Precision -1: 205 gives 20.5 + 0.5 = 21.0, so 210.
                    res[i] = value >= 0
                        ? (byte)((long)(value / level + pos) * _level)
                        : (byte)((long)(value / level - pos) * _level);
                }
            }
        }
        /// <summary>
        /// Double input rounded into char codes. In the precision-0 arm the cast to char applies
        /// directly to the offset double, without a long step.
        /// </summary>
        unsafe internal override void Op(double* values, char* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.doubleValue : 0;
            var nullres = hasNull ? _resultColumn.NullValue.charValue : (char)0;
            double pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        double value = values[i];
                        // In range, 64.7 gives 65.2, so code 65. Outside the limits,
                        // Math.Round(value, 0) is cast to char.
                        res[i] = value < _roundLimitMax && value > _roundLimitMin? (char)(value >= 0 ? value + pos : value - pos): (char)Math.Round(value, _precision);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        double value = values[i];
                        // With precision 1, 65.04 gives about 650.4 + 0.5 = 650.9, truncated to
                        // 650, and 650 / 10 = 65.
                        res[i] = value < _roundLimitMax && value > _roundLimitMin? value >= 0
                            ? (char)((long)(value * _level + pos) / _level)
                            : (char)((long)(value * _level - pos) / _level): (char)Math.Round(value, _precision);
                    }
                }
                return;
            }
            // _precision < 0
            double level= _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    double value = values[i];
                    // Precision -1: 66 gives 6.6 + 0.5 = 7.1, truncated to 7, so 70.
                    res[i] = value >= 0
                        ? (char)((long)(value / level + pos) * _level)
                        : (char)((long)(value / level - pos) * _level);
                }
            }
        }
        /// <summary>
        /// Double input rounded into double results, the one pairing where the positive-precision
        /// arm returns a double with the requested decimal digits from double input. The range gate
        /// sends large values and NaN to Math.Round(value, _precision), which keeps them as double.
        /// </summary>
        unsafe internal override void Op(double* values, double* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.doubleValue : 0;
            var nullres = hasNull ? _resultColumn.NullValue.doubleValue : 0;
            double pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        double value = values[i];
                        // In range the result is whole: 2.5 gives 3.0 by way of a long. NaN and
                        // values outside the long range take Math.Round(value, 0) and stay double.
                        res[i] = value < _roundLimitMax && value > _roundLimitMin? value >= 0 ? (long)(value + pos) : (long)(value - pos):Math.Round(value, _precision);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        double value = values[i];
                        // With precision 1, 515.36 gives 5154 and then 515.4 after the floating
                        // division. With precision 1, -7.25 gives -72.5 - 0.5 = -73.0, truncated
                        // to -73, so -7.3.
                        res[i] = value < _roundLimitMax && value > _roundLimitMin? value >= 0
                            ? (double)(long)(value * _level + pos) / _level
                            : (double)(long)(value * _level - pos) / _level: Math.Round(value, _precision);
                    }
                }
                return;
            }
            // _precision < 0
            double level= _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    double value = values[i];
                    // Precision -1: 15.0 gives 1.5 + 0.5 = 2.0, so 20, widened from long to
                    // double.
                    res[i] = value >= 0
                        ? (long)(value / level + pos) * _level
                        : (long)(value / level - pos) * _level;
                }
            }
        }
        /// <summary>
        /// Double input rounded into float results. The fast paths compute in double and long, and
        /// the Math.Round fallback is cast to float.
        /// </summary>
        unsafe internal override void Op(double* values, float* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.doubleValue : 0;
            var nullres = hasNull ? _resultColumn.NullValue.floatValue : 0;
            double pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        double value = values[i];
                        // In range, 1.5 gives 2.0, so 2, stored as float; outside,
                        // (float)Math.Round(value, 0) is stored.
                        res[i] = value < _roundLimitMax && value > _roundLimitMin? value >= 0 ? (long)(value + pos) : (long)(value - pos): (float)Math.Round(value, _precision);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        double value = values[i];
                        // With precision 2, 0.125 gives 12.5 + 0.5 = 13.0, truncated to 13, and 13
                        // / 100.0 = 0.13, then stored as float.
                        res[i] = value < _roundLimitMax && value > _roundLimitMin? value >= 0
                            ? (float)((double)(long)(value * _level + pos) / _level)
                            : (float)((double)(long)(value * _level - pos) / _level): (float)Math.Round(value, _precision);
                    }
                }
                return;
            }
            // _precision < 0
            double level= _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    double value = values[i];
                    // Precision -1: -35.0 gives -3.5 - 0.5 = -4.0, so -40f.
                    res[i] = value >= 0
                        ? (long)(value / level + pos) * _level
                        : (long)(value / level - pos) * _level;
                }
            }
        }
        /// <summary>
        /// Double input rounded into decimal results. The positive-precision arm divides a decimal
        /// by _level, and the fallback converts Math.Round's double to decimal.
        /// </summary>
        unsafe internal override void Op(double* values, decimal* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.doubleValue : 0;
            var nullres = hasNull ? _resultColumn.NullValue.decimalValue : 0;
            var pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        double value = values[i];
                        // In range, 7.5 gives 8.0, so 8, then 8m. Outside,
                        // (decimal)Math.Round(value, 0) is stored, and that double-to-decimal
                        // conversion throws OverflowException when the magnitude exceeds decimal's
                        // range.
                        res[i] = value < _roundLimitMax && value > _roundLimitMin? value >= 0 ? (decimal)(long)(value + pos) : (decimal)(long)(value - pos): (decimal)Math.Round(value, _precision);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        double value = values[i];
                        // (decimal)(long)(...) / _level is a decimal division. With precision 2,
                        // 2.5 gives 250.5, truncated to 250, and 250m / 100 = 2.5m.
                        res[i] = value < _roundLimitMax && value > _roundLimitMin ? value >= 0
                            ? (decimal) (long)(value * _level + pos) / _level
                            : (decimal) (long)(value * _level - pos) / _level: (decimal) Math.Round(value, _precision);
                    }
                }
                return;
            }
            // _precision < 0
            var level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    double value = values[i];
                    // level is a long copy here, so value / level is double divided by long:
                    // precision -1 gives 25.0 / 10 + 0.5 = 3.0, so 30, stored as 30m.
                    res[i] = value >= 0
                        ? (long)(value / level + pos) * _level
                        : (long)(value / level - pos) * _level;
                }
            }
        }
        /// <summary>
        /// Float input rounded into long results. value * _level is evaluated in float, so the
        /// scaled value carries float precision before the double 0.5 is added. Float inputs take
        /// the arithmetic paths directly, without the _roundLimit test used for double and decimal.
        /// </summary>
        unsafe internal override void Op(float* values, long* res, long count)
        {
            // The source sentinel is a float compared with exact equality.
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.floatValue : 0;
            var nullres = hasNull ? _resultColumn.NullValue.longValue : 0;
            var pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        float value = values[i];
                        // float + double gives double: 1.5f gives 2.0, so 2, and -1.5f gives -2.0,
                        // so -2.
                        res[i] = (long)(value >= 0 ? value + pos : value - pos);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        float value = values[i];
                        // With precision 1, 1.25f * 10 = 12.5f, plus 0.5 gives 13.0, truncated to
                        // 13, and 13 / 10 in long gives 1.
                        res[i] = value >= 0
                            ? (long)((long)(value * _level + pos) / _level)
                            : (long)((long)(value * _level - pos) / _level);
                    }
                }
                return;
            }
            // _precision < 0
            double level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    float value = values[i];
                    // value / level is float divided by double. With precision -2, 250f gives 2.5
                    // + 0.5 = 3.0, so 300.
                    res[i] = value >= 0
                        ? (long)(value / level + pos) * _level
                        : (long)(value / level - pos) * _level;
                }
            }
        }
        /// <summary>
        /// Float input rounded into int results, with float-precision scaling and the int cast
        /// last.
        /// </summary>
        unsafe internal override void Op(float* values, int* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.floatValue : 0;
            var nullres = hasNull ? _resultColumn.NullValue.intValue : 0;
            var pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        float value = values[i];
                        // 0.5f gives 1.0, so 1.
                        res[i] = (int)(value >= 0 ? value + pos : value - pos);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        float value = values[i];
                        // With precision 2, 3.75f gives 375 + 0.5 = 375.5, truncated to 375, and
                        // 375 / 100 = 3.
                        res[i] = value >= 0
                            ? (int)((long)(value * _level + pos) / _level)
                            : (int)((long)(value * _level - pos) / _level);
                    }
                }
                return;
            }
            // _precision < 0
            double level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    float value = values[i];
                    // Precision -1: -15f gives -1.5 - 0.5 = -2.0, so -20.
                    res[i] = value >= 0
                        ? (int)((long)(value / level + pos) * _level)
                        : (int)((long)(value / level - pos) * _level);
                }
            }
        }
        /// <summary>
        /// Float input rounded into short results, with the short cast after rounding.
        /// </summary>
        unsafe internal override void Op(float* values, short* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.floatValue : 0;
            var nullres = hasNull ? _resultColumn.NullValue.shortValue : (short)0;
            var pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        float value = values[i];
                        // -2.5f gives -3.0, so -3.
                        res[i] = (short)(value >= 0 ? value + pos : value - pos);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        float value = values[i];
                        // With precision 1, 99.5f gives 995 + 0.5 = 995.5, truncated to 995, and
                        // 995 / 10 = 99.
                        res[i] = value >= 0
                            ? (short)((long)(value * _level + pos) / _level)
                            : (short)((long)(value * _level - pos) / _level);
                    }
                }
                return;
            }
            // _precision < 0
            double level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    float value = values[i];
                    // Precision -1: 1234f gives 123.4 + 0.5 = 123.9, truncated to 123, so 1230.
                    res[i] = value >= 0
                        ? (short)((long)(value / level + pos) * _level)
                        : (short)((long)(value / level - pos) * _level);
                }
            }
        }
        /// <summary>
        /// Float input rounded into sbyte results, with the sbyte cast after rounding.
        /// </summary>
        unsafe internal override void Op(float* values, sbyte* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.floatValue : 0;
            var nullres = hasNull ? _resultColumn.NullValue.sbyteValue : (sbyte)0;
            var pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        float value = values[i];
                        // 12.5f gives 13.0, so 13.
                        res[i] = (sbyte)(value >= 0 ? value + pos : value - pos);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        float value = values[i];
                        // With precision 2, -0.5f gives -50 - 0.5 = -50.5, truncated to -50, and
                        // -50 / 100 in long gives 0.
                        res[i] = value >= 0
                            ? (sbyte)((long)(value * _level + pos) / _level)
                            : (sbyte)((long)(value * _level - pos) / _level);
                    }
                }
                return;
            }
            // _precision < 0
            double level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    float value = values[i];
                    // Precision -1: 35f gives 3.5 + 0.5 = 4.0, so 40.
                    res[i] = value >= 0
                        ? (sbyte)((long)(value / level + pos) * _level)
                        : (sbyte)((long)(value / level - pos) * _level);
                }
            }
        }
        /// <summary>
        /// Float input rounded into byte results, with the byte cast after rounding.
        /// </summary>
        unsafe internal override void Op(float* values, byte* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.floatValue : 0;
            var nullres = hasNull ? _resultColumn.NullValue.byteValue : (byte)0;
            var pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        float value = values[i];
                        // 127.5f gives 128.0, so 128.
                        res[i] = (byte)(value >= 0 ? value + pos : value - pos);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        float value = values[i];
                        // With precision 1, 7.25f gives 72.5 + 0.5 = 73.0, truncated to 73, and 73
                        // / 10 = 7.
                        res[i] = value >= 0
                            ? (byte)((long)(value * _level + pos) / _level)
                            : (byte)((long)(value * _level - pos) / _level);
                    }
                }
                return;
            }
            // _precision < 0
            double level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    float value = values[i];
                    // Precision -2: 150f gives 1.5 + 0.5 = 2.0, so 200.
                    res[i] = value >= 0
                        ? (byte)((long)(value / level + pos) * _level)
                        : (byte)((long)(value / level - pos) * _level);
                }
            }
        }
        /// <summary>
        /// Float input rounded into char codes, converted to UTF-16 code units after rounding.
        /// </summary>
        unsafe internal override void Op(float* values, char* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.floatValue : 0;
            var nullres = hasNull ? _resultColumn.NullValue.charValue : (char)0;
            var pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        float value = values[i];
                        // 97.4f gives 97.9, truncated to 97.
                        res[i] = (char)(value >= 0 ? value + pos : value - pos);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        float value = values[i];
                        // With precision 1, 65.5f gives 655 + 0.5 = 655.5, truncated to 655, and
                        // 655 / 10 = 65.
                        res[i] = value >= 0
                            ? (char)((long)(value * _level + pos) / _level)
                            : (char)((long)(value * _level - pos) / _level);
                    }
                }
                return;
            }
            // _precision < 0
            double level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    float value = values[i];
                    // Precision -1: 95f gives 9.5 + 0.5 = 10.0, so 100.
                    res[i] = value >= 0
                        ? (char)((long)(value / level + pos) * _level)
                        : (char)((long)(value / level - pos) * _level);
                }
            }
        }
        /// <summary>
        /// Float input rounded into double results. Positive precision keeps decimal digits through
        /// a double division, with the scaling done in float.
        /// </summary>
        unsafe internal override void Op(float* values, double* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.floatValue : 0;
            var nullres = hasNull ? _resultColumn.NullValue.doubleValue : 0;
            var pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        float value = values[i];
                        // 2.75f gives 3.25, truncated to 3, widened to 3.0.
                        res[i] = value >= 0 ? (long)(value + pos) : (long)(value - pos);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        float value = values[i];
                        // With precision 2, 0.375f gives 37.5 + 0.5 = 38.0, truncated to 38, and
                        // 38 / 100.0 = 0.38.
                        res[i] = value >= 0
                            ? (double)(long)(value * _level + pos) / _level
                            : (double)(long)(value * _level - pos) / _level;
                    }
                }
                return;
            }
            // _precision < 0
            double level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    float value = values[i];
                    // Precision -1: 65f gives 6.5 + 0.5 = 7.0, so 70.0.
                    res[i] = value >= 0
                        ? (long)(value / level + pos) * _level
                        : (long)(value / level - pos) * _level;
                }
            }
        }
        /// <summary>
        /// Float input rounded into float results. The quotient is computed in double and narrowed
        /// to float on store.
        /// </summary>
        unsafe internal override void Op(float* values, float* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.floatValue : 0;
            var nullres = hasNull ? _resultColumn.NullValue.floatValue : 0;
            var pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        float value = values[i];
                        // -0.75f gives -1.25, truncated to -1, stored as -1f.
                        res[i] = value >= 0 ? (long)(value + pos) : (long)(value - pos);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        float value = values[i];
                        // With precision 1, 2.25f gives 22.5 + 0.5 = 23.0, truncated to 23, and 23
                        // / 10.0 = 2.3 in double, then stored as float.
                        res[i] = value >= 0
                            ? (float)((double)(long)(value * _level + pos) / _level)
                            : (float)((double)(long)(value * _level - pos) / _level);
                    }
                }
                return;
            }
            // _precision < 0
            double level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    float value = values[i];
                    // Precision -1: 45f gives 4.5 + 0.5 = 5.0, so 50f.
                    res[i] = value >= 0
                        ? (long)(value / level + pos) * _level
                        : (long)(value / level - pos) * _level;
                }
            }
        }
        /// <summary>
        /// Float input rounded into decimal results. The positive-precision quotient is a decimal
        /// division, which is then passed through double.
        /// </summary>
        unsafe internal override void Op(float* values, decimal* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.floatValue : 0;
            var nullres = hasNull ? _resultColumn.NullValue.decimalValue : 0;
            var pos = _mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        float value = values[i];
                        // 4.5f gives 5.0, so 5, stored as 5m.
                        res[i] = value >= 0 ? (long)(value + pos) : (long)(value - pos);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        float value = values[i];
                        // With precision 1, 1.25f gives 12.5 + 0.5 = 13.0, truncated to 13, and 13
                        // / 10m = 1.3m, then through double back to decimal.
                        res[i] = value >= 0
                            ? (decimal)(double)((long)(value * _level + pos) / (decimal)_level)
                            : (decimal)(double)((long)(value * _level - pos) / (decimal)_level);
                    }
                }
                return;
            }
            // _precision < 0
            double level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    float value = values[i];
                    // Precision -2: 349f gives 3.49 + 0.5 = 3.99, truncated to 3, so 300m.
                    res[i] = value >= 0
                        ? (long)(value / level + pos) * _level
                        : (long)(value / level - pos) * _level;
                }
            }
        }
        /// <summary>
        /// Decimal input rounded into long results. The offset is 0.5m and the rounding arithmetic
        /// stays in decimal, while the range test converts the value to double. A
        /// decimal-to-integer cast throws OverflowException when the value does not fit.
        /// </summary>
        unsafe internal override void Op(decimal* values, long* res, long count)
        {
            // The source sentinel is a decimal compared by value, so 1.0m and 1.00m count as
            // equal.
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.decimalValue : 0;
            var nullres = hasNull ? _resultColumn.NullValue.longValue : 0;
            // Converting _mid to decimal keeps the offset exactly 0.5m, so value + pos is a
            // decimal sum with no binary rounding.
            decimal pos = (decimal)_mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        decimal value = values[i];
                        // 2.5m + 0.5m = 3.0m gives 3, and -2.5m - 0.5m = -3.0m gives -3. A value
                        // whose double form reaches the long limits goes through Math.Round(value,
                        // 0) on decimal, which by default rounds halves to even.
                        res[i] = (double)value < _roundLimitMax && (double)value > _roundLimitMin? value >= 0 ? (long)(value + pos) : (long)(value - pos):(long)Math.Round(value, _precision);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        decimal value = values[i];
                        // With precision 1, 515.36m gives 5153.6m + 0.5m = 5154.1m, truncated to
                        // 5154, then 5154m / 10 = 515.4m, and the long cast gives 515.
                        res[i] = (double)value < _roundLimitMax && (double)value > _roundLimitMin? value >= 0
                            ? (long)((decimal)(long)(value * _level + pos) / _level)
                            : (long)((decimal)(long)(value * _level - pos) / _level): (long)Math.Round(value, _precision);
                    }
                }
                return;
            }
            // _precision < 0
            var level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    decimal value = values[i];
                    // level is a long copy, so value / level is a decimal division. With precision
                    // -2, 1250m gives 12.5m + 0.5m = 13.0m, so 13, times 100 = 1300.
                    res[i] = value >= 0
                        ? (long)(value / level + pos) * _level
                        : (long)(value / level - pos) * _level;
                }
            }
        }
        /// <summary>
        /// Decimal input rounded into int results. The positive-precision arm divides long by long,
        /// and out-of-range values go through Math.Round on decimal.
        /// </summary>
        unsafe internal override void Op(decimal* values, int* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.decimalValue : 0;
            var nullres = hasNull ? _resultColumn.NullValue.intValue : 0;
            decimal pos = (decimal)_mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        decimal value = values[i];
                        // 0.5m gives 1.0m, so 1, and -0.4m gives -0.9m, which truncates to 0.
                        res[i] = (double)value < _roundLimitMax && (double)value > _roundLimitMin? value >= 0 ? (int)(value + pos) : (int)(value - pos): (int)Math.Round(value, _precision);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        decimal value = values[i];
                        // With precision 2, 3.456m gives 345.6m + 0.5m = 346.1m, truncated to 346,
                        // and 346 / 100 in long gives 3.
                        res[i] = (double)value < _roundLimitMax && (double)value > _roundLimitMin? value >= 0
                            ? (int)((long)(value * _level + pos) / _level)
                            : (int)((long)(value * _level - pos) / _level): (int)Math.Round(value, _precision);
                    }
                }
                return;
            }
            // _precision < 0
            var level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    decimal value = values[i];
                    // Precision -1: 25m gives 2.5m + 0.5m = 3.0m, so 30.
                    res[i] = value >= 0
                        ? (int)((long)(value / level + pos) * _level)
                        : (int)((long)(value / level - pos) * _level);
                }
            }
        }
        /// <summary>
        /// Decimal input rounded into short results, using decimal arithmetic up to the truncation.
        /// </summary>
        unsafe internal override void Op(decimal* values, short* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.decimalValue : 0;
            var nullres = hasNull ? _resultColumn.NullValue.shortValue : (short)0;
            decimal pos = (decimal)_mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        decimal value = values[i];
                        // -10.5m gives -11.0m, so -11.
                        res[i] = (double)value < _roundLimitMax && (double)value > _roundLimitMin? value >= 0 ? (short)(value + pos) : (short)(value - pos):(short)Math.Round(value, _precision);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        decimal value = values[i];
                        // With precision 1, 99.99m gives 999.9m + 0.5m = 1000.4m, truncated to
                        // 1000, and 1000 / 10 = 100.
                        res[i] = (double)value < _roundLimitMax && (double)value > _roundLimitMin? value >= 0
                            ? (short)((long)(value * _level + pos) / _level)
                            : (short)((long)(value * _level - pos) / _level) : (short)Math.Round(value, _precision);
                    }
                }
                return;
            }
            // _precision < 0
            var level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    decimal value = values[i];
                    // Precision -2: 1049m gives 10.49m + 0.5m = 10.99m, truncated to 10, so 1000.
                    res[i] = value >= 0
                        ? (short)((long)(value / level + pos) * _level)
                        : (short)((long)(value / level - pos) * _level);
                }
            }
        }
        /// <summary>
        /// Decimal input rounded into sbyte results, with exact decimal offsets.
        /// </summary>
        unsafe internal override void Op(decimal* values, sbyte* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.decimalValue : 0;
            var nullres = hasNull ? _resultColumn.NullValue.sbyteValue : (sbyte)0;
            decimal pos = (decimal)_mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        decimal value = values[i];
                        // 12.5m gives 13.0m, so 13.
                        res[i] = (double)value < _roundLimitMax && (double)value > _roundLimitMin? value >= 0 ? (sbyte)(value + pos) : (sbyte)(value - pos):(sbyte)Math.Round(value, _precision);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        decimal value = values[i];
                        // With precision 1, -4.44m gives -44.4m - 0.5m = -44.9m, truncated to -44,
                        // and -44 / 10 = -4.
                        res[i] = (double)value < _roundLimitMax && (double)value > _roundLimitMin? value >= 0
                            ? (sbyte)((long)(value * _level + pos) / _level)
                            : (sbyte)((long)(value * _level - pos) / _level) : (sbyte)Math.Round(value, _precision);
                    }
                }
                return;
            }
            // _precision < 0
            var level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    decimal value = values[i];
                    // Precision -1: 64m gives 6.4m + 0.5m = 6.9m, truncated to 6, so 60.
                    res[i] = value >= 0
                        ? (sbyte)((long)(value / level + pos) * _level)
                        : (sbyte)((long)(value / level - pos) * _level);
                }
            }
        }
        /// <summary>
        /// Decimal input rounded into byte results, with exact decimal offsets.
        /// </summary>
        unsafe internal override void Op(decimal* values, byte* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.decimalValue : 0;
            var nullres = hasNull ? _resultColumn.NullValue.byteValue : (byte)0;
            decimal pos = (decimal)_mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        decimal value = values[i];
                        // 199.5m gives 200.0m, so 200.
                        res[i] = (double)value < _roundLimitMax && (double)value > _roundLimitMin? value >= 0 ? (byte)(value + pos) : (byte)(value - pos) : (byte)Math.Round(value, _precision);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        decimal value = values[i];
                        // With precision 2, 2.995m gives 299.5m + 0.5m = 300.0m, truncated to 300,
                        // and 300 / 100 = 3.
                        res[i] = (double)value < _roundLimitMax && (double)value > _roundLimitMin? value >= 0
                            ? (byte)((long)(value * _level + pos) / _level)
                            : (byte)((long)(value * _level - pos) / _level) : (byte)Math.Round(value, _precision);
                    }
                }
                return;
            }
            // _precision < 0
            var level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    decimal value = values[i];
                    // Precision -1: 85m gives 8.5m + 0.5m = 9.0m, so 90.
                    res[i] = value >= 0
                        ? (byte)((long)(value / level + pos) * _level)
                        : (byte)((long)(value / level - pos) * _level);
                }
            }
        }
        /// <summary>
        /// Decimal input rounded into char codes, converted to UTF-16 code units after the decimal
        /// rounding.
        /// </summary>
        unsafe internal override void Op(decimal* values, char* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.decimalValue : 0;
            var nullres = hasNull ? _resultColumn.NullValue.charValue : (char)0;
            decimal pos = (decimal)_mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        decimal value = values[i];
                        // 65.5m gives 66.0m, so code 66.
                        res[i] = (double)value < _roundLimitMax && (double)value > _roundLimitMin? value >= 0 ? (char)(value + pos) : (char)(value - pos) : (char)Math.Round(value, _precision);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        decimal value = values[i];
                        // With precision 1, 65.94m gives 659.4m + 0.5m = 659.9m, truncated to 659,
                        // and 659 / 10 = 65.
                        res[i] = (double)value < _roundLimitMax && (double)value > _roundLimitMin? value >= 0
                            ? (char)((long)(value * _level + pos) / _level)
                            : (char)((long)(value * _level - pos) / _level) : (char)Math.Round(value, _precision);
                    }
                }
                return;
            }
            // _precision < 0
            var level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    decimal value = values[i];
                    // Precision -1: 65m gives 6.5m + 0.5m = 7.0m, so 70.
                    res[i] = value >= 0
                        ? (char)((long)(value / level + pos) * _level)
                        : (char)((long)(value / level - pos) * _level);
                }
            }
        }
        /// <summary>
        /// Decimal input rounded into double results. The positive-precision quotient is divided in
        /// decimal before conversion to double, so the scaled digits are exact until that final
        /// conversion.
        /// </summary>
        unsafe internal override void Op(decimal* values, double* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.decimalValue : 0;
            var nullres = hasNull ? _resultColumn.NullValue.doubleValue : 0;
            var pos = (decimal)_mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        decimal value = values[i];
                        // In range, 1.5m gives 2.0m, so 2, stored as 2.0. Outside,
                        // (double)Math.Round(value, 0) is stored.
                        res[i] = (double)value < _roundLimitMax && (double)value > _roundLimitMin? value >= 0 ? (long)(value + pos) : (long)(value - pos):(double)Math.Round(value, _precision);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        decimal value = values[i];
                        // With precision 2, 1.005m gives 100.5m + 0.5m = 101.0m, truncated to 101,
                        // and 101m / 100 = 1.01m, stored as the double 1.01.
                        res[i] = (double)value < _roundLimitMax && (double)value > _roundLimitMin? value >= 0
                            ? (double)((decimal)(long)(value * _level + pos) / _level)
                            : (double)((decimal)(long)(value * _level - pos) / _level) : (double)Math.Round(value, _precision);
                    }
                }
                return;
            }
            // _precision < 0
            var level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    decimal value = values[i];
                    // Precision -1: -25m gives -2.5m - 0.5m = -3.0m, so -30, widened to -30.0.
                    res[i] = value >= 0
                        ? (long)(value / level + pos) * _level
                        : (long)(value / level - pos) * _level;
                }
            }
        }
        /// <summary>
        /// Decimal input rounded into float results, with the decimal quotient narrowed to float at
        /// the end.
        /// </summary>
        unsafe internal override void Op(decimal* values, float* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.decimalValue : 0;
            var nullres = hasNull ? _resultColumn.NullValue.floatValue : 0;
            var pos = (decimal)_mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        decimal value = values[i];
                        // -1.5m gives -2.0m, so -2, stored as -2f.
                        res[i] = (double)value < _roundLimitMax && (double)value > _roundLimitMin? value >= 0 ? (long)(value + pos) : (long)(value - pos):(float)Math.Round(value, _precision);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        decimal value = values[i];
                        // With precision 1, 0.25m gives 2.5m + 0.5m = 3.0m, truncated to 3, and 3m
                        // / 10 = 0.3m, stored as 0.3f.
                        res[i] = (double)value < _roundLimitMax && (double)value > _roundLimitMin? value >= 0
                            ? (float)((decimal)(long)(value * _level + pos) / _level)
                            : (float)((decimal)(long)(value * _level - pos) / _level): (float)Math.Round(value, _precision);
                    }
                }
                return;
            }
            // _precision < 0
            var level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    decimal value = values[i];
                    // Precision -2: 50m gives 0.5m + 0.5m = 1.0m, so 100f.
                    res[i] = value >= 0
                        ? (long)(value / level + pos) * _level
                        : (long)(value / level - pos) * _level;
                }
            }
        }
        /// <summary>
        /// Decimal input rounded into decimal results. The positive-precision arm keeps the
        /// requested digits through a decimal division, and out-of-range values keep Math.Round's
        /// decimal result with no integer cast.
        /// </summary>
        unsafe internal override void Op(decimal* values, decimal* res, long count)
        {
            var hasNull = _allowNull && _columns[0].AllowNull;
            var nullCol0 = hasNull ? _columns[0].NullValue.decimalValue : 0;
            var nullres = hasNull ? _resultColumn.NullValue.decimalValue : 0;
            var pos = (decimal)_mid;
            if (_level == 0) // round to integer result value.
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        decimal value = values[i];
                        // In range, 2.5m gives 3.0m, so 3, stored as 3m. Outside the long range
                        // the decimal Math.Round(value, 0) result is stored directly.
                        res[i] = (double)value < _roundLimitMax && (double)value > _roundLimitMin? value >= 0 ? (long)(value + pos) : (long)(value - pos) : Math.Round(value, _precision);
                    }
                }
                return;
            }

            if (_precision > 0) // extarct factional part. (Round(515.36;1) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (hasNull && nullCol0 == values[i])
                        res[i] = nullres;
                    else
                    {
                        decimal value = values[i];
                        // With precision 2, 19.995m gives 1999.5m + 0.5m = 2000.0m, so 2000, and
                        // 2000m / 100 = 20m. -19.994m gives -1999.4m - 0.5m = -1999.9m, truncated
                        // to -1999, so -19.99m.
                        res[i] = (double)value < _roundLimitMax && (double)value > _roundLimitMin? value >= 0
                            ? (decimal)(long)(value * _level + pos) / _level
                            : (decimal)(long)(value * _level - pos) / _level: Math.Round(value, _precision);
                    }
                }
                return;
            }
            // _precision < 0
            var level = _level;
            for (int i = 0; i < count; i++)
            {
                if (hasNull && nullCol0 == values[i])
                    res[i] = nullres;
                else
                {
                    decimal value = values[i];
                    // Precision -1: 15m gives 1.5m + 0.5m = 2.0m, so 2, times 10 = 20, stored as
                    // 20m.
                    res[i] = value >= 0
                        ? (long)(value / level + pos) * _level
                        : (long)(value / level - pos) * _level;
                }
            }
        }
        #endregion
    }
}
