/*
 * Rounds each value of one source column into a result column to a fixed precision: positive keeps
 * digits after the point, zero gives whole numbers, negative rounds to tens, hundreds and so on.
 * The constructor derives a power-of-ten multiplier and range limits, GetProperties writes the
 * precision as "precisionParam: N", and Deserialize parses it back. ApplyValues has one overload
 * for each pairing of nine input and output element types. Each overload maps the source null
 * sentinel to the result sentinel, chooses one of three paths from the precision, and stops once
 * IsAborted is set. Rounding goes half away from zero by adding or subtracting 0.5 before a
 * truncating cast, and out-of-range double and decimal inputs fall back to Math.Round.
 */
using System;
using System.Text.RegularExpressions;

namespace C1.DataEngine
{
    /// <summary>
    /// Source values come from Columns[0] and results go to Result, both held by the base class,
    /// which also supplies AllowNull, FunctionName and IsAborted.
    /// </summary>
    internal class Round : ColumnOperation2
    {
        /// <summary>
        /// Number of decimal places kept. It selects the ApplyValues path and is the value
        /// GetProperties serializes; for example 2 keeps hundredths and -1 rounds to tens.
        /// </summary>
        private int _precision;
        /// <summary>
        /// Initialize sets this to 0 for precision 0 and otherwise to 10 raised to |precision|, so
        /// both 2 and -2 give 100. Both constructors replace the -1 start value before any kernel
        /// runs.
        /// </summary>
        private long _level = -1;       // _level 表示 round 操作中乘数是多少
        /// <summary>
        /// The half that is added to non-negative values and subtracted from negative ones before
        /// truncation, which turns a truncating cast into half-away-from-zero rounding.
        /// </summary>
        private double _mid = .5;
        /// <summary>
        /// Upper bound of the fast path for double and decimal inputs. It stays long.MaxValue
        /// unless precision is positive, in which case it becomes long.MaxValue / _level.
        /// </summary>
        private long _roundLimitMax = long.MaxValue;
        /// <summary>
        /// Mirror of the upper bound. For positive precision it is the negated maximum, so the
        /// accepted band is symmetric around zero.
        /// </summary>
        private long _roundLimitMin = long.MinValue;

        /// <summary>
        /// Binds the operation to a source column and a result column name through the base
        /// constructor, then derives the fields that depend on precision.
        /// </summary>
        public Round(ColumnImpl column, string resultColumn, int precision)
            : base(column, resultColumn)
        {
            this.Initialize(precision);
        }

        /// <summary>
        /// Creates the operation with only its precision set and passes no columns to the base
        /// constructor.
        /// </summary>
        public Round(int precision)
            : base()
        {
            this.Initialize(precision);
        }

        /// <summary>
        /// Derives every field that depends on precision. Both constructors call it, so these
        /// fields are set before any ApplyValues call.
        /// </summary>
        private void Initialize(int precision)
        {
            // The function name includes the signed precision, for example "rnd2" or "rnd-1".
            this.FunctionName = "rnd" + precision;
            this._precision = precision;
            // Zero needs a value of its own because 10^0 = 1 would look like a positive
            // multiplier; the kernels test _level == 0 to select the whole-number path.
            if (precision == 0)
            {
                this._level = 0;
            }
            else
            {
                // Math.Pow works in double and the result is cast to long, so precisions 3 and -3
                // both give 1000.
                this._level = (long)Math.Pow(10, Math.Abs(precision));
            }
            // Only the positive path multiplies values by _level before a long cast, so only it
            // needs narrower limits.
            if (precision > 0)
            {
                // In exact arithmetic, integer division gives the largest magnitude whose product
                // with _level still fits in a long. For precision 2 that is 9223372036854775807 /
                // 100 = 92233720368547758.
                this._roundLimitMax = long.MaxValue / (long)this._level;
                this._roundLimitMin = -this._roundLimitMax;
            }
        }

        /// <summary>
        /// Appends the precision to the base property text. The result is "precisionParam: 2" when
        /// the base text is empty and "&lt;base&gt;, precisionParam: 2" otherwise, which is the
        /// layout Deserialize expects.
        /// </summary>
        public override string GetProperties()
        {
            string retval = base.GetProperties();
            if (!string.IsNullOrEmpty(retval))
            {
                retval += ", ";
            }
            else
            {
                // A null base result is normalized to an empty string, so the output never starts
                // with a separator.
                retval = "";
            }
            return retval + "precisionParam: " + this._precision;
        }

        /// <summary>
        /// Group 1 optionally takes any earlier properties ending in a comma and whitespace, and
        /// group 2 captures a signed integer. For "x: y, precisionParam: -2", group 2 is "-2".
        /// </summary>
        private static readonly Regex regex = new Regex(@"(.*,\s)?precisionParam:\s(-?\d+)");
        /// <summary>
        /// Rebuilds a Round from stored column metadata. It returns null when the properties text
        /// has no precisionParam entry.
        /// </summary>
        public static IOperation Deserialize(Metadata.ColumnInfo info)
        {
            Match m = regex.Match(info.OperationProperties);
            Round retval = null;
            // The column lookup runs only after the match succeeds and the precision group has
            // captured digits.
            if (m.Success && m.Groups.Count == 3 && m.Groups[2].Success)
            {
                int precision;
                // Digits that do not fit an int, such as "99999999999", fail TryParse and fall
                // back to precision 0.
                precision = int.TryParse(m.Groups[2].Value, out precision) ? precision : 0;
                // The source column is found by the full name of the first operation column, and
                // the result column takes the name stored in info.FullName.
                retval = new Round(info.Meta.FindByFullname(info.OperationColumns[0]), info.FullName, precision);
            }
            return retval;
        }

        #region override base abstract method

        /// <summary>
        /// Rounds count long values into a long buffer. The path is chosen once per call, and the
        /// abort flag is checked before every element, so after an abort the remaining res entries
        /// are left unwritten by this call.
        /// </summary>
        internal override unsafe void ApplyValues(long* values, long* res, long count)
        {
            // Null mapping runs only when both this operation and the source column allow nulls.
            // Otherwise && short-circuits the sentinel test and every value, including 0, is
            // rounded.
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            long nullValue = allowNull ? this.Columns[0].NullValue.Int64Value : 0L;
            long resNullValue = allowNull ? this.Result.NullValue.Int64Value : 0L;
            double mid = _mid;

            // _level is 0 only for precision 0, so this test selects the whole-number path;
            // _precision then separates the positive and negative paths.
            if (_level == 0)
            {
                // round 结果为 long
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    // An input equal to the source sentinel is written as the result column's
                    // sentinel without rounding, because the two sentinels are read separately and
                    // need not be equal.
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    long longValue = values[i];
                    // Adding 0.5 to non-negative values, subtracting it from negative ones, then
                    // truncating toward zero rounds half away from zero. A whole long comes back
                    // as itself: 7 → 7.5 → 7 and -7 → -7.5 → -7.
                    res[i] = (long)(longValue >= 0 ? longValue + mid : longValue - mid);
                }

            }
            else if (_precision > 0)
            {
                // round 的精度 > 0的情况下，应保持对原始列数据类型的兼容性，对于round 其他方式都兼容，以便处理28.1*100=2809.9999999999993 这样 round 成 2809 的bug
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    long longValue = values[i];
                    // For a whole input this is an identity. With precision 2, 5 × 100 = 500;
                    // adding 0.5 truncates back to 500, and 500 / 100.0 = 5.0 is cast to 5.
                    res[i] = (long)(longValue >= 0 ? (long)(longValue * _level + mid) / (double)_level : (long)(longValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                //round 的精度<0 情况
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    long longValue = values[i];
                    // Divides by 10^|precision|, rounds half away from zero and multiplies back.
                    // With precision -2: 1250 → 12.5 + 0.5 = 13 → 1300, 1249 → 12.99 → 12 → 1200,
                    // and -1250 → -13 → -1300.
                    res[i] = (long)(longValue >= 0 ? (long)(longValue / scale + mid) * _level : (long)(longValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Uses the same three paths as the long-to-long overload, but each rounded result is
        /// narrowed to int before it is stored, and the result sentinel is read through Int32Value.
        /// </summary>
        internal override unsafe void ApplyValues(long* values, int* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            long nullValue = allowNull ? this.Columns[0].NullValue.Int64Value : 0L;
            int resNullValue = allowNull ? this.Result.NullValue.Int32Value : 0;
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 int （和long 分支相似，只是res 数据类型为 int）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    long longValue = values[i];
                    // The double is truncated to long and then narrowed. In an unchecked context a
                    // long outside int range keeps only its low 32 bits, so 3000000000 becomes
                    // -1294967296.
                    res[i] = (int)(long)(longValue >= 0 ? longValue + mid : longValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    long longValue = values[i];
                    // The quotient is a double equal to the input, so this int conversion starts
                    // from a double rather than from a long.
                    res[i] = (int)(longValue >= 0 ? (long)(longValue * _level + mid) / (double)_level : (long)(longValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    long longValue = values[i];
                    // With precision -3: 1500 → 1.5 + 0.5 = 2 → 2000, and -1499 → -1.499 - 0.5 =
                    // -1.999 → -1 → -1000. The product is a long before the int cast.
                    res[i] = (int)(longValue >= 0 ? (long)(longValue / scale + mid) * _level : (long)(longValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Writes short results. The source sentinel is still read through Int64Value because the
        /// input is long, while the result sentinel is read through Int16Value.
        /// </summary>
        internal override unsafe void ApplyValues(long* values, short* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            long nullValue = allowNull ? this.Columns[0].NullValue.Int64Value : 0L;
            short resNullValue = allowNull ? this.Result.NullValue.Int16Value : (short)0;
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 short （和long 分支相似，只是res 数据类型为 short）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    long longValue = values[i];
                    // Narrowing long to short keeps the low 16 bits in an unchecked context, so
                    // 40000 becomes -25536 while 123 stays 123.
                    res[i] = (short)(long)(longValue >= 0 ? longValue + mid : longValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    long longValue = values[i];
                    // Precision 1 on 123: 1230 + 0.5 truncates to 1230, and 1230 / 10.0 = 123.0 is
                    // cast to 123.
                    res[i] = (short)(longValue >= 0 ? (long)(longValue * _level + mid) / (double)_level : (long)(longValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    long longValue = values[i];
                    // Precision -1: 45 → 4.5 + 0.5 = 5 → 50, 44 → 4.9 → 4 → 40, and -45 → -4.5 -
                    // 0.5 = -5 → -50, so halves move away from zero.
                    res[i] = (short)(longValue >= 0 ? (long)(longValue / scale + mid) * _level : (long)(longValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Writes sbyte results. Their range, -128..127, is much narrower than the long input, so
        /// values near the edges can leave the range after rounding.
        /// </summary>
        internal override unsafe void ApplyValues(long* values, sbyte* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            long nullValue = allowNull ? this.Columns[0].NullValue.Int64Value : 0L;
            sbyte resNullValue = allowNull ? this.Result.NullValue.SByteValue : (sbyte)0;
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 sbyte （和long 分支相似，只是res 数据类型为 sbyte）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    long longValue = values[i];
                    // -100 → -100.5 truncates toward zero to -100, which fits in sbyte unchanged.
                    res[i] = (sbyte)(long)(longValue >= 0 ? longValue + mid : longValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    long longValue = values[i];
                    // Whole inputs come back from the division by _level with the same value, so
                    // the only change here is the sbyte conversion.
                    res[i] = (sbyte)(longValue >= 0 ? (long)(longValue * _level + mid) / (double)_level : (long)(longValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    long longValue = values[i];
                    // With precision -1, 125 → 12.5 + 0.5 = 13 → 130, which narrows to -126 in an
                    // unchecked context.
                    res[i] = (sbyte)(longValue >= 0 ? (long)(longValue / scale + mid) * _level : (long)(longValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Writes byte results. Negative rounded values lose their sign once converted to the
        /// unsigned byte.
        /// </summary>
        internal override unsafe void ApplyValues(long* values, byte* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            long nullValue = allowNull ? this.Columns[0].NullValue.Int64Value : 0L;
            byte resNullValue = allowNull ? this.Result.NullValue.ByteValue : (byte)0;
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 byte （和long 分支相似，只是res 数据类型为 byte）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    long longValue = values[i];
                    // -1 → -1.5 truncates to -1, and in an unchecked context (byte)-1 is 255.
                    res[i] = (byte)(long)(longValue >= 0 ? longValue + mid : longValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    long longValue = values[i];
                    // Precision 2 on 200: 20000 + 0.5 truncates to 20000, and dividing by 100.0
                    // gives 200.0, stored as 200.
                    res[i] = (byte)(longValue >= 0 ? (long)(longValue * _level + mid) / (double)_level : (long)(longValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    long longValue = values[i];
                    // Precision -1 on 255: 25.5 + 0.5 = 26 → 260, whose low 8 bits give 4 in an
                    // unchecked context.
                    res[i] = (byte)(longValue >= 0 ? (long)(longValue / scale + mid) * _level : (long)(longValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Stores each rounded number as a UTF-16 code unit. The char cast from long keeps the low
        /// 16 bits in an unchecked context.
        /// </summary>
        internal override unsafe void ApplyValues(long* values, char* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            long nullValue = allowNull ? this.Columns[0].NullValue.Int64Value : 0L;
            char resNullValue = allowNull ? this.Result.NullValue.CharValue : '\0';
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 char （和long 分支相似，只是res 数据类型为 char）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    long longValue = values[i];
                    // 65 → 65.5 → 65, stored as 'A'.
                    res[i] = (char)(long)(longValue >= 0 ? longValue + mid : longValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    long longValue = values[i];
                    // The positive path yields the original whole number as a double, which is
                    // then converted to char.
                    res[i] = (char)(longValue >= 0 ? (long)(longValue * _level + mid) / (double)_level : (long)(longValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    long longValue = values[i];
                    // Precision -1 on 64: 6.4 + 0.5 = 6.9 → 6 → 60, stored as '<'.
                    res[i] = (char)(longValue >= 0 ? (long)(longValue / scale + mid) * _level : (long)(longValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Double output. The whole-number and negative paths produce a long that widens to double
        /// on assignment, while the positive path stores its double quotient directly.
        /// </summary>
        internal override unsafe void ApplyValues(long* values, double* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            long nullValue = allowNull ? this.Columns[0].NullValue.Int64Value : 0L;
            double resNullValue = allowNull ? this.Result.NullValue.DoubleValue : 0;
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 double （和long 分支相似，只是res 数据类型为 double）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    long longValue = values[i];
                    // -3 → -3.5 truncates to -3 and is stored as -3.0.
                    res[i] = (long)(longValue >= 0 ? longValue + mid : longValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    long longValue = values[i];
                    // Precision 3 on 42: 42000 + 0.5 truncates to 42000, and dividing by 1000.0
                    // gives 42.0.
                    res[i] = (double)(longValue >= 0 ? (long)(longValue * _level + mid) / (double)_level : (long)(longValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    long longValue = values[i];
                    // Precision -2 on -350: -3.5 - 0.5 = -4 → -400, stored as -400.0.
                    res[i] = (long)(longValue >= 0 ? (long)(longValue / scale + mid) * _level : (long)(longValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Float output. Converting long to float is exact only up to 2^24 in magnitude, so for
        /// example 16777217 is stored as 16777216.
        /// </summary>
        internal override unsafe void ApplyValues(long* values, float* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            long nullValue = allowNull ? this.Columns[0].NullValue.Int64Value : 0L;
            float resNullValue = allowNull ? this.Result.NullValue.SingleValue : 0;
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 float （和long 分支相似，只是res 数据类型为 float）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    long longValue = values[i];
                    // The truncated long converts to float on assignment: 8 → 8.5 → 8 → 8f.
                    res[i] = (long)(longValue >= 0 ? longValue + mid : longValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    long longValue = values[i];
                    // The double quotient is narrowed to float. Precision 1 on 7 gives 70.5 → 70 →
                    // 7.0 → 7f.
                    res[i] = (float)(longValue >= 0 ? (long)(longValue * _level + mid) / (double)_level : (long)(longValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    long longValue = values[i];
                    // Precision -3 on 2500: 2.5 + 0.5 = 3 → 3000, stored as 3000f.
                    res[i] = (long)(longValue >= 0 ? (long)(longValue / scale + mid) * _level : (long)(longValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Decimal output. Long results convert to decimal exactly, while the positive path
        /// converts its double quotient with an explicit decimal cast.
        /// </summary>
        internal override unsafe void ApplyValues(long* values, decimal* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            long nullValue = allowNull ? this.Columns[0].NullValue.Int64Value : 0L;
            decimal resNullValue = allowNull ? this.Result.NullValue.DecimalValue : decimal.Zero;
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 decimal （和long 分支相似，只是res 数据类型为 decimal）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    long longValue = values[i];
                    // 9 → 9.5 → 9, stored as 9m.
                    res[i] = (long)(longValue >= 0 ? longValue + mid : longValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    long longValue = values[i];
                    // Precision 2 on 9: 900 + 0.5 truncates to 900, and dividing by 100.0 gives
                    // 9.0, converted to 9m.
                    res[i] = (decimal)(longValue >= 0 ? (long)(longValue * _level + mid) / (double)_level : (long)(longValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    long longValue = values[i];
                    // Precision -1 on 15: 1.5 + 0.5 = 2 → 20, stored as 20m.
                    res[i] = (long)(longValue >= 0 ? (long)(longValue / scale + mid) * _level : (long)(longValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Rounds int values into long. The sentinel is read as Int32Value to match the input.
        /// Multiplying by the long _level promotes each value, so for precision up to 9 the product
        /// of any int stays inside long range.
        /// </summary>
        internal override unsafe void ApplyValues(int* values, long* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            int nullValue = allowNull ? this.Columns[0].NullValue.Int32Value : 0;
            long resNullValue = allowNull ? this.Result.NullValue.Int64Value : 0L;
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 long （和int 分支相似，只是res 数据类型为 long）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    int intValue = values[i];
                    // Widening to long loses nothing, and 123 → 123.5 → 123 leaves a whole int
                    // unchanged.
                    res[i] = (long)(intValue >= 0 ? intValue + mid : intValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    int intValue = values[i];
                    // int × long gives a long product. Precision 2 on -8 gives -800 - 0.5 = -800.5
                    // → -800 → -8.0 → -8.
                    res[i] = (long)(intValue >= 0 ? (long)(intValue * _level + mid) / (double)_level : (long)(intValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    int intValue = values[i];
                    // Dividing by the double scale gives a double. Precision -2 on 149 is 1.49 +
                    // 0.5 = 1.99 → 1 → 100, and on 150 it is 2 → 200.
                    res[i] = (long)(intValue >= 0 ? (long)(intValue / scale + mid) * _level : (long)(intValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// int in and int out. Only the negative path can round a value past int.MaxValue, because
        /// it may round up to the next multiple of _level.
        /// </summary>
        internal override unsafe void ApplyValues(int* values, int* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            int nullValue = allowNull ? this.Columns[0].NullValue.Int32Value : 0;
            int resNullValue = allowNull ? this.Result.NullValue.Int32Value : 0;
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 int （和int 分支相似）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    int intValue = values[i];
                    // A value that started as an int passes through (long) and back to int
                    // unchanged, for example -42 → -42.5 → -42.
                    res[i] = (int)(long)(intValue >= 0 ? intValue + mid : intValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    int intValue = values[i];
                    // Precision 1 on 2147483647: 21474836470 fits in a long, adding 0.5 truncates
                    // back to it, and dividing by 10 returns 2147483647.0.
                    res[i] = (int)(intValue >= 0 ? (long)(intValue * _level + mid) / (double)_level : (long)(intValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    int intValue = values[i];
                    // Precision -1 on 2147483647: 214748364.7 + 0.5 → 214748365 → 2147483650,
                    // which narrows to -2147483646 in an unchecked context.
                    res[i] = (int)(intValue >= 0 ? (long)(intValue / scale + mid) * _level : (long)(intValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Narrows int results to short. The rounding is the same as for int output; only the final
        /// store differs.
        /// </summary>
        internal override unsafe void ApplyValues(int* values, short* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            int nullValue = allowNull ? this.Columns[0].NullValue.Int32Value : 0;
            short resNullValue = allowNull ? this.Result.NullValue.Int16Value : (short)0;
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 short （和int 分支相似，只是res 数据类型为 short）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    int intValue = values[i];
                    // 70000 → 70000.5 → 70000, which becomes 4464 as a short in an unchecked
                    // context.
                    res[i] = (short)(long)(intValue >= 0 ? intValue + mid : intValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    int intValue = values[i];
                    // Precision 4 on 12: 120000 + 0.5 truncates to 120000, and dividing by 10000.0
                    // gives 12.0, stored as 12.
                    res[i] = (short)(intValue >= 0 ? (long)(intValue * _level + mid) / (double)_level : (long)(intValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    int intValue = values[i];
                    // Precision -2 on 32767: 327.67 + 0.5 → 328 → 32800, which wraps to -32736 in
                    // an unchecked context.
                    res[i] = (short)(intValue >= 0 ? (long)(intValue / scale + mid) * _level : (long)(intValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Narrows int results to sbyte. Inputs already inside -128..127 can still round out of
        /// range on the negative path.
        /// </summary>
        internal override unsafe void ApplyValues(int* values, sbyte* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            int nullValue = allowNull ? this.Columns[0].NullValue.Int32Value : 0;
            sbyte resNullValue = allowNull ? this.Result.NullValue.SByteValue : (sbyte)0;
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 sbyte （和int 分支相似，只是res 数据类型为 sbyte）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    int intValue = values[i];
                    // -128 → -128.5 → -128, the lowest sbyte value, kept exactly.
                    res[i] = (sbyte)(long)(intValue >= 0 ? intValue + mid : intValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    int intValue = values[i];
                    // A whole int comes back from the division with the same value and is then
                    // converted to sbyte.
                    res[i] = (sbyte)(intValue >= 0 ? (long)(intValue * _level + mid) / (double)_level : (long)(intValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    int intValue = values[i];
                    // Precision -1 on -125: -12.5 - 0.5 = -13 → -130, which is below sbyte range
                    // and narrows to 126 in an unchecked context.
                    res[i] = (sbyte)(intValue >= 0 ? (long)(intValue / scale + mid) * _level : (long)(intValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Narrows int results to byte. The result sentinel is read as ByteValue and stored without
        /// conversion.
        /// </summary>
        internal override unsafe void ApplyValues(int* values, byte* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            int nullValue = allowNull ? this.Columns[0].NullValue.Int32Value : 0;
            byte resNullValue = allowNull ? this.Result.NullValue.ByteValue : (byte)0;
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 byte （和int 分支相似，只是res 数据类型为 byte）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    int intValue = values[i];
                    // 256 → 256.5 → 256, which is 0 as a byte in an unchecked context.
                    res[i] = (byte)(long)(intValue >= 0 ? intValue + mid : intValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    int intValue = values[i];
                    // Precision 1 on 99: 990 + 0.5 truncates to 990, and dividing by 10.0 gives
                    // 99.0, stored as 99.
                    res[i] = (byte)(intValue >= 0 ? (long)(intValue * _level + mid) / (double)_level : (long)(intValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    int intValue = values[i];
                    // Precision -1 on 254: 25.4 + 0.5 = 25.9 → 25 → 250. On 255 it is 26 → 260,
                    // which wraps to 4 in an unchecked context.
                    res[i] = (byte)(intValue >= 0 ? (long)(intValue / scale + mid) * _level : (long)(intValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Stores rounded int values as char code units. The result sentinel is read through
        /// CharValue.
        /// </summary>
        internal override unsafe void ApplyValues(int* values, char* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            int nullValue = allowNull ? this.Columns[0].NullValue.Int32Value : 0;
            char resNullValue = allowNull ? this.Result.NullValue.CharValue : '\0';
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 char （和int 分支相似，只是res 数据类型为 char）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    int intValue = values[i];
                    // -1 → -1.5 → -1, whose low 16 bits give code unit 65535 in an unchecked
                    // context.
                    res[i] = (char)(long)(intValue >= 0 ? intValue + mid : intValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    int intValue = values[i];
                    // The quotient equals the whole input, so 97 is stored as 'a'.
                    res[i] = (char)(intValue >= 0 ? (long)(intValue * _level + mid) / (double)_level : (long)(intValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    int intValue = values[i];
                    // Precision -1 on 97: 9.7 + 0.5 = 10.2 → 10 → 100, stored as 'd'.
                    res[i] = (char)(intValue >= 0 ? (long)(intValue / scale + mid) * _level : (long)(intValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Double output from int input. On the whole-number path the long always equals the int,
        /// so it converts to double exactly.
        /// </summary>
        internal override unsafe void ApplyValues(int* values, double* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            int nullValue = allowNull ? this.Columns[0].NullValue.Int32Value : 0;
            double resNullValue = allowNull ? this.Result.NullValue.DoubleValue : 0;
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 double （和int 分支相似，只是res 数据类型为 double）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    int intValue = values[i];
                    // The long from truncation widens to double on assignment, for example 11 →
                    // 11.5 → 11 → 11.0.
                    res[i] = (long)(intValue >= 0 ? intValue + mid : intValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    int intValue = values[i];
                    // Precision 2 on 1: 100 + 0.5 truncates to 100, and dividing by 100.0 gives
                    // 1.0.
                    res[i] = (double)(intValue >= 0 ? (long)(intValue * _level + mid) / (double)_level : (long)(intValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    int intValue = values[i];
                    // Precision -1 on -5: -0.5 - 0.5 = -1 → -10, stored as -10.0.
                    res[i] = (long)(intValue >= 0 ? (long)(intValue / scale + mid) * _level : (long)(intValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Float output from int input. Ints above 2^24 in magnitude may be rounded by the
        /// long-to-float conversion; for example 16777217 is stored as 16777216.
        /// </summary>
        internal override unsafe void ApplyValues(int* values, float* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            int nullValue = allowNull ? this.Columns[0].NullValue.Int32Value : 0;
            float resNullValue = allowNull ? this.Result.NullValue.SingleValue : 0;
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 float （和int 分支相似，只是res 数据类型为 float）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    int intValue = values[i];
                    // The truncated long converts to float on assignment: -6 → -6.5 → -6 → -6f.
                    res[i] = (long)(intValue >= 0 ? intValue + mid : intValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    int intValue = values[i];
                    // The double quotient is narrowed to float. Precision 1 on 3 gives 30.5 → 30 →
                    // 3.0 → 3f.
                    res[i] = (float)(intValue >= 0 ? (long)(intValue * _level + mid) / (double)_level : (long)(intValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    int intValue = values[i];
                    // Precision -2 on 50: 0.5 + 0.5 = 1 → 100, stored as 100f. On 49 it is 0.99 →
                    // 0 → 0f.
                    res[i] = (long)(intValue >= 0 ? (long)(intValue / scale + mid) * _level : (long)(intValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Decimal output from int input. Long results convert to decimal exactly.
        /// </summary>
        internal override unsafe void ApplyValues(int* values, decimal* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            int nullValue = allowNull ? this.Columns[0].NullValue.Int32Value : 0;
            decimal resNullValue = allowNull ? this.Result.NullValue.DecimalValue : decimal.Zero;
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 decimal （和int 分支相似，只是res 数据类型为 decimal）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    int intValue = values[i];
                    // 6 → 6.5 → 6, stored as 6m.
                    res[i] = (long)(intValue >= 0 ? intValue + mid : intValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    int intValue = values[i];
                    // The double quotient goes through an explicit decimal conversion. Precision 1
                    // on 6 gives 60.5 → 60 → 6.0 → 6m.
                    res[i] = (decimal)(intValue >= 0 ? (long)(intValue * _level + mid) / (double)_level : (long)(intValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    int intValue = values[i];
                    // Precision -1 on -6: -0.6 - 0.5 = -1.1 → -1 → -10, stored as -10m.
                    res[i] = (long)(intValue >= 0 ? (long)(intValue / scale + mid) * _level : (long)(intValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// short inputs are compared with a sentinel read through Int16Value and are promoted to
        /// long or double before any arithmetic.
        /// </summary>
        internal override unsafe void ApplyValues(short* values, long* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            short nullValue = allowNull ? this.Columns[0].NullValue.Int16Value : (short)0;
            long resNullValue = allowNull ? this.Result.NullValue.Int64Value : 0L;
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 long （和short 分支相似，只是res 数据类型为 long）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    short shortValue = values[i];
                    // -32768 → -32768.5 truncates to -32768, widened to long.
                    res[i] = (long)(shortValue >= 0 ? shortValue + mid : shortValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    short shortValue = values[i];
                    // Precision 2 on 300: 30000 + 0.5 truncates to 30000, and dividing by 100.0
                    // gives 300.0, stored as 300.
                    res[i] = (long)(shortValue >= 0 ? (long)(shortValue * _level + mid) / (double)_level : (long)(shortValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    short shortValue = values[i];
                    // Precision -3 on 32767: 32.767 + 0.5 → 33 → 33000, which a long holds.
                    res[i] = (long)(shortValue >= 0 ? (long)(shortValue / scale + mid) * _level : (long)(shortValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Every short fits in an int, so with int output a value changes only through rounding on
        /// the negative path.
        /// </summary>
        internal override unsafe void ApplyValues(short* values, int* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            short nullValue = allowNull ? this.Columns[0].NullValue.Int16Value : (short)0;
            int resNullValue = allowNull ? this.Result.NullValue.Int32Value : 0;
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 int （和short 分支相似，只是res 数据类型为 int）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    short shortValue = values[i];
                    // The value passes through long and back to int unchanged, for example 999 →
                    // 999.5 → 999.
                    res[i] = (int)(long)(shortValue >= 0 ? shortValue + mid : shortValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    short shortValue = values[i];
                    // Precision 1 on -7: -70 - 0.5 truncates to -70, and dividing by 10.0 gives
                    // -7.0, stored as -7.
                    res[i] = (int)(shortValue >= 0 ? (long)(shortValue * _level + mid) / (double)_level : (long)(shortValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    short shortValue = values[i];
                    // Precision -2 on -32768: -327.68 - 0.5 → -328 → -32800, which an int holds.
                    res[i] = (int)(shortValue >= 0 ? (long)(shortValue / scale + mid) * _level : (long)(shortValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// short in and short out. The negative path can round past the short range.
        /// </summary>
        internal override unsafe void ApplyValues(short* values, short* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            short nullValue = allowNull ? this.Columns[0].NullValue.Int16Value : (short)0;
            short resNullValue = allowNull ? this.Result.NullValue.Int16Value : (short)0;
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 short （和short 分支相似）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    short shortValue = values[i];
                    // Whole shorts come back unchanged, for example 123 → 123.5 → 123.
                    res[i] = (short)(long)(shortValue >= 0 ? shortValue + mid : shortValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    short shortValue = values[i];
                    // Precision 3 on 10: 10000 + 0.5 truncates to 10000, and dividing by 1000.0
                    // gives 10.0, stored as 10.
                    res[i] = (short)(shortValue >= 0 ? (long)(shortValue * _level + mid) / (double)_level : (long)(shortValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    short shortValue = values[i];
                    // Precision -1 on 32765: 3276.5 + 0.5 = 3277 → 32770, past short.MaxValue,
                    // which narrows to -32766 in an unchecked context.
                    res[i] = (short)(shortValue >= 0 ? (long)(shortValue / scale + mid) * _level : (long)(shortValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Narrows short results to sbyte, so most of the short range cannot be represented in the
        /// result.
        /// </summary>
        internal override unsafe void ApplyValues(short* values, sbyte* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            short nullValue = allowNull ? this.Columns[0].NullValue.Int16Value : (short)0;
            sbyte resNullValue = allowNull ? this.Result.NullValue.SByteValue : (sbyte)0;
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 sbyte （和short 分支相似，只是res 数据类型为 sbyte）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    short shortValue = values[i];
                    // 300 → 300.5 → 300, which becomes 44 as an sbyte in an unchecked context.
                    res[i] = (sbyte)(long)(shortValue >= 0 ? shortValue + mid : shortValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    short shortValue = values[i];
                    // The positive path returns the whole short as a double of the same value
                    // before the sbyte conversion.
                    res[i] = (sbyte)(shortValue >= 0 ? (long)(shortValue * _level + mid) / (double)_level : (long)(shortValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    short shortValue = values[i];
                    // Precision -1 on 95: 9.5 + 0.5 = 10 → 100, still inside sbyte range.
                    res[i] = (sbyte)(shortValue >= 0 ? (long)(shortValue / scale + mid) * _level : (long)(shortValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Narrows short results to the unsigned byte. Negative rounded values lose their sign.
        /// </summary>
        internal override unsafe void ApplyValues(short* values, byte* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            short nullValue = allowNull ? this.Columns[0].NullValue.Int16Value : (short)0;
            byte resNullValue = allowNull ? this.Result.NullValue.ByteValue : (byte)0;
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 byte （和short 分支相似，只是res 数据类型为 byte）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    short shortValue = values[i];
                    // -2 → -2.5 → -2, which is 254 as a byte in an unchecked context.
                    res[i] = (byte)(long)(shortValue >= 0 ? shortValue + mid : shortValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    short shortValue = values[i];
                    // Precision 2 on 255: 25500 + 0.5 truncates to 25500, and dividing by 100.0
                    // gives 255.0, stored as 255.
                    res[i] = (byte)(shortValue >= 0 ? (long)(shortValue * _level + mid) / (double)_level : (long)(shortValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    short shortValue = values[i];
                    // Precision -2 on 150: 1.5 + 0.5 = 2 → 200. On 149 it is 1.99 → 1 → 100.
                    res[i] = (byte)(shortValue >= 0 ? (long)(shortValue / scale + mid) * _level : (long)(shortValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Stores rounded short values as char code units. The input is treated as a number, not a
        /// character.
        /// </summary>
        internal override unsafe void ApplyValues(short* values, char* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            short nullValue = allowNull ? this.Columns[0].NullValue.Int16Value : (short)0;
            char resNullValue = allowNull ? this.Result.NullValue.CharValue : '\0';
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 char （和short 分支相似，只是res 数据类型为 char）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    short shortValue = values[i];
                    // 48 → 48.5 → 48, stored as '0'.
                    res[i] = (char)(long)(shortValue >= 0 ? shortValue + mid : shortValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    short shortValue = values[i];
                    // Precision 1 on 48 yields 48.0 and then the code unit '0'.
                    res[i] = (char)(shortValue >= 0 ? (long)(shortValue * _level + mid) / (double)_level : (long)(shortValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    short shortValue = values[i];
                    // Precision -1 on 48: 4.8 + 0.5 = 5.3 → 5 → 50, stored as '2'.
                    res[i] = (char)(shortValue >= 0 ? (long)(shortValue / scale + mid) * _level : (long)(shortValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Double output from short input. The whole-number and negative paths widen a long, and
        /// the positive path stores the double quotient.
        /// </summary>
        internal override unsafe void ApplyValues(short* values, double* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            short nullValue = allowNull ? this.Columns[0].NullValue.Int16Value : (short)0;
            double resNullValue = allowNull ? this.Result.NullValue.DoubleValue : 0;
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 double （和short 分支相似，只是res 数据类型为 double）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    short shortValue = values[i];
                    // -9 → -9.5 → -9, widened to -9.0.
                    res[i] = (long)(shortValue >= 0 ? shortValue + mid : shortValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    short shortValue = values[i];
                    // Precision 2 on 12: 1200 + 0.5 truncates to 1200, and dividing by 100.0 gives
                    // 12.0.
                    res[i] = (double)(shortValue >= 0 ? (long)(shortValue * _level + mid) / (double)_level : (long)(shortValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    short shortValue = values[i];
                    // Precision -2 on 12: 0.12 + 0.5 = 0.62 → 0 → 0, so magnitudes below half of
                    // _level collapse to 0.0.
                    res[i] = (long)(shortValue >= 0 ? (long)(shortValue / scale + mid) * _level : (long)(shortValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Float output from short input. Every short value is exact as a float.
        /// </summary>
        internal override unsafe void ApplyValues(short* values, float* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            short nullValue = allowNull ? this.Columns[0].NullValue.Int16Value : (short)0;
            float resNullValue = allowNull ? this.Result.NullValue.SingleValue : 0;
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 float （和short 分支相似，只是res 数据类型为 float）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    short shortValue = values[i];
                    // 14 → 14.5 → 14, stored as 14f.
                    res[i] = (long)(shortValue >= 0 ? shortValue + mid : shortValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    short shortValue = values[i];
                    // Precision 1 on -1: -10 - 0.5 truncates to -10, and dividing by 10.0 gives
                    // -1.0, stored as -1f.
                    res[i] = (float)(shortValue >= 0 ? (long)(shortValue * _level + mid) / (double)_level : (long)(shortValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    short shortValue = values[i];
                    // Precision -1 on -1: -0.1 - 0.5 = -0.6 → 0 → 0, stored as 0f.
                    res[i] = (long)(shortValue >= 0 ? (long)(shortValue / scale + mid) * _level : (long)(shortValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Decimal output from short input. Long results convert exactly, and the positive path
        /// uses an explicit conversion from double.
        /// </summary>
        internal override unsafe void ApplyValues(short* values, decimal* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            short nullValue = allowNull ? this.Columns[0].NullValue.Int16Value : (short)0;
            decimal resNullValue = allowNull ? this.Result.NullValue.DecimalValue : decimal.Zero;
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 decimal （和short 分支相似，只是res 数据类型为 decimal）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    short shortValue = values[i];
                    // 4 → 4.5 → 4, stored as 4m.
                    res[i] = (long)(shortValue >= 0 ? shortValue + mid : shortValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    short shortValue = values[i];
                    // Precision 2 on 4: 400 + 0.5 truncates to 400, and dividing by 100.0 gives
                    // 4.0, converted to 4m.
                    res[i] = (decimal)(shortValue >= 0 ? (long)(shortValue * _level + mid) / (double)_level : (long)(shortValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    short shortValue = values[i];
                    // Precision -1 on 5: 0.5 + 0.5 = 1 → 10, stored as 10m.
                    res[i] = (long)(shortValue >= 0 ? (long)(shortValue / scale + mid) * _level : (long)(shortValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// sbyte inputs span -128..127 and are compared with a sentinel read through SByteValue.
        /// Each value is promoted before any arithmetic.
        /// </summary>
        internal override unsafe void ApplyValues(sbyte* values, long* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            sbyte nullValue = allowNull ? this.Columns[0].NullValue.SByteValue : (sbyte)0;
            long resNullValue = allowNull ? this.Result.NullValue.Int64Value : 0L;
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 long （和sbyte 分支相似，只是res 数据类型为 long）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    sbyte sbyteValue = values[i];
                    // -128 → -128.5 truncates to -128.
                    res[i] = (long)(sbyteValue >= 0 ? sbyteValue + mid : sbyteValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    sbyte sbyteValue = values[i];
                    // Precision 1 on 127: 1270 + 0.5 truncates to 1270, and dividing by 10.0 gives
                    // 127.0, stored as 127.
                    res[i] = (long)(sbyteValue >= 0 ? (long)(sbyteValue * _level + mid) / (double)_level : (long)(sbyteValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    sbyte sbyteValue = values[i];
                    // Precision -2 on 127: 1.27 + 0.5 = 1.77 → 1 → 100.
                    res[i] = (long)(sbyteValue >= 0 ? (long)(sbyteValue / scale + mid) * _level : (long)(sbyteValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Widens sbyte values into int results. The result sentinel is read through Int32Value.
        /// </summary>
        internal override unsafe void ApplyValues(sbyte* values, int* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            sbyte nullValue = allowNull ? this.Columns[0].NullValue.SByteValue : (sbyte)0;
            int resNullValue = allowNull ? this.Result.NullValue.Int32Value : 0;
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 int （和sbyte 分支相似，只是res 数据类型为 int）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    sbyte sbyteValue = values[i];
                    // Every sbyte fits in an int, so the narrowing keeps the value, for example -7
                    // → -7.5 → -7.
                    res[i] = (int)(long)(sbyteValue >= 0 ? sbyteValue + mid : sbyteValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    sbyte sbyteValue = values[i];
                    // Precision 3 on -3: -3000 - 0.5 truncates to -3000, and dividing by 1000.0
                    // gives -3.0, stored as -3.
                    res[i] = (int)(sbyteValue >= 0 ? (long)(sbyteValue * _level + mid) / (double)_level : (long)(sbyteValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    sbyte sbyteValue = values[i];
                    // Precision -1 on -126: -12.6 - 0.5 = -13.1 → -13 → -130, which an int holds.
                    res[i] = (int)(sbyteValue >= 0 ? (long)(sbyteValue / scale + mid) * _level : (long)(sbyteValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Widens sbyte values into short results.
        /// </summary>
        internal override unsafe void ApplyValues(sbyte* values, short* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            sbyte nullValue = allowNull ? this.Columns[0].NullValue.SByteValue : (sbyte)0;
            short resNullValue = allowNull ? this.Result.NullValue.Int16Value : (short)0;
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 short （和sbyte 分支相似，只是res 数据类型为 short）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    sbyte sbyteValue = values[i];
                    // 100 → 100.5 → 100.
                    res[i] = (short)(long)(sbyteValue >= 0 ? sbyteValue + mid : sbyteValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    sbyte sbyteValue = values[i];
                    // Precision 2 on 45: 4500 + 0.5 truncates to 4500, and dividing by 100.0 gives
                    // 45.0, stored as 45.
                    res[i] = (short)(sbyteValue >= 0 ? (long)(sbyteValue * _level + mid) / (double)_level : (long)(sbyteValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    sbyte sbyteValue = values[i];
                    // Precision -2 on -50: -0.5 - 0.5 = -1 → -100.
                    res[i] = (short)(sbyteValue >= 0 ? (long)(sbyteValue / scale + mid) * _level : (long)(sbyteValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// sbyte in and sbyte out. Only the negative path can leave the sbyte range.
        /// </summary>
        internal override unsafe void ApplyValues(sbyte* values, sbyte* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            sbyte nullValue = allowNull ? this.Columns[0].NullValue.SByteValue : (sbyte)0;
            sbyte resNullValue = allowNull ? this.Result.NullValue.SByteValue : (sbyte)0;
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 sbyte （和sbyte 分支相似）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    sbyte sbyteValue = values[i];
                    // Every sbyte passes through this path unchanged, for example 5 → 5.5 → 5.
                    res[i] = (sbyte)(long)(sbyteValue >= 0 ? sbyteValue + mid : sbyteValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    sbyte sbyteValue = values[i];
                    // Precision 2 on -128: -12800 - 0.5 truncates to -12800, and dividing by 100.0
                    // gives -128.0, stored as -128.
                    res[i] = (sbyte)(sbyteValue >= 0 ? (long)(sbyteValue * _level + mid) / (double)_level : (long)(sbyteValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    sbyte sbyteValue = values[i];
                    // Precision -1 on 125: 12.5 + 0.5 = 13 → 130, which narrows to -126 in an
                    // unchecked context.
                    res[i] = (sbyte)(sbyteValue >= 0 ? (long)(sbyteValue / scale + mid) * _level : (long)(sbyteValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Narrows sbyte values to byte, so negative results lose their sign.
        /// </summary>
        internal override unsafe void ApplyValues(sbyte* values, byte* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            sbyte nullValue = allowNull ? this.Columns[0].NullValue.SByteValue : (sbyte)0;
            byte resNullValue = allowNull ? this.Result.NullValue.ByteValue : (byte)0;
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 byte （和sbyte 分支相似，只是res 数据类型为 byte）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    sbyte sbyteValue = values[i];
                    // -5 → -5.5 → -5, which is 251 as a byte in an unchecked context.
                    res[i] = (byte)(long)(sbyteValue >= 0 ? sbyteValue + mid : sbyteValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    sbyte sbyteValue = values[i];
                    // Precision 1 on 20 gives 200.5 → 200 → 20.0, stored as 20.
                    res[i] = (byte)(sbyteValue >= 0 ? (long)(sbyteValue * _level + mid) / (double)_level : (long)(sbyteValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    sbyte sbyteValue = values[i];
                    // Precision -1 on 24: 2.4 + 0.5 = 2.9 → 2 → 20. On 25 it is 3 → 30.
                    res[i] = (byte)(sbyteValue >= 0 ? (long)(sbyteValue / scale + mid) * _level : (long)(sbyteValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Stores rounded sbyte values as char code units.
        /// </summary>
        internal override unsafe void ApplyValues(sbyte* values, char* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            sbyte nullValue = allowNull ? this.Columns[0].NullValue.SByteValue : (sbyte)0;
            char resNullValue = allowNull ? this.Result.NullValue.CharValue : '\0';
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 char （和sbyte 分支相似，只是res 数据类型为 char）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    sbyte sbyteValue = values[i];
                    // -1 → -1.5 → -1, stored as code unit 65535 in an unchecked context.
                    res[i] = (char)(long)(sbyteValue >= 0 ? sbyteValue + mid : sbyteValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    sbyte sbyteValue = values[i];
                    // Precision 1 on 90 yields 90.0, stored as 'Z'.
                    res[i] = (char)(sbyteValue >= 0 ? (long)(sbyteValue * _level + mid) / (double)_level : (long)(sbyteValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    sbyte sbyteValue = values[i];
                    // Precision -1 on 90: 9 + 0.5 = 9.5 → 9 → 90, stored as 'Z'. On 95 it is 10 →
                    // 100, stored as 'd'.
                    res[i] = (char)(sbyteValue >= 0 ? (long)(sbyteValue / scale + mid) * _level : (long)(sbyteValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Double output from sbyte input.
        /// </summary>
        internal override unsafe void ApplyValues(sbyte* values, double* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            sbyte nullValue = allowNull ? this.Columns[0].NullValue.SByteValue : (sbyte)0;
            double resNullValue = allowNull ? this.Result.NullValue.DoubleValue : 0;
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 double （和sbyte 分支相似，只是res 数据类型为 double）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    sbyte sbyteValue = values[i];
                    // -20 → -20.5 → -20, widened to -20.0.
                    res[i] = (long)(sbyteValue >= 0 ? sbyteValue + mid : sbyteValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    sbyte sbyteValue = values[i];
                    // Precision 1 on 3: 30 + 0.5 truncates to 30, and dividing by 10.0 gives 3.0.
                    res[i] = (double)(sbyteValue >= 0 ? (long)(sbyteValue * _level + mid) / (double)_level : (long)(sbyteValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    sbyte sbyteValue = values[i];
                    // Precision -1 on -15: -1.5 - 0.5 = -2 → -20, stored as -20.0.
                    res[i] = (long)(sbyteValue >= 0 ? (long)(sbyteValue / scale + mid) * _level : (long)(sbyteValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Float output from sbyte input. Every sbyte is exact as a float.
        /// </summary>
        internal override unsafe void ApplyValues(sbyte* values, float* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            sbyte nullValue = allowNull ? this.Columns[0].NullValue.SByteValue : (sbyte)0;
            float resNullValue = allowNull ? this.Result.NullValue.SingleValue : 0;
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 float （和sbyte 分支相似，只是res 数据类型为 float）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    sbyte sbyteValue = values[i];
                    // 33 → 33.5 → 33, stored as 33f.
                    res[i] = (long)(sbyteValue >= 0 ? sbyteValue + mid : sbyteValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    sbyte sbyteValue = values[i];
                    // Precision 2 on -1: -100 - 0.5 truncates to -100, and dividing by 100.0 gives
                    // -1.0, stored as -1f.
                    res[i] = (float)(sbyteValue >= 0 ? (long)(sbyteValue * _level + mid) / (double)_level : (long)(sbyteValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    sbyte sbyteValue = values[i];
                    // Precision -1 on 35: 3.5 + 0.5 = 4 → 40, stored as 40f.
                    res[i] = (long)(sbyteValue >= 0 ? (long)(sbyteValue / scale + mid) * _level : (long)(sbyteValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Decimal output from sbyte input.
        /// </summary>
        internal override unsafe void ApplyValues(sbyte* values, decimal* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            sbyte nullValue = allowNull ? this.Columns[0].NullValue.SByteValue : (sbyte)0;
            decimal resNullValue = allowNull ? this.Result.NullValue.DecimalValue : decimal.Zero;
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 decimal （和sbyte 分支相似，只是res 数据类型为 decimal）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    sbyte sbyteValue = values[i];
                    // -4 → -4.5 → -4, stored as -4m.
                    res[i] = (long)(sbyteValue >= 0 ? sbyteValue + mid : sbyteValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    sbyte sbyteValue = values[i];
                    // Precision 1 on 12: 120 + 0.5 truncates to 120, and dividing by 10.0 gives
                    // 12.0, converted to 12m.
                    res[i] = (decimal)(sbyteValue >= 0 ? (long)(sbyteValue * _level + mid) / (double)_level : (long)(sbyteValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    sbyte sbyteValue = values[i];
                    // Precision -2 on 127: 1.27 + 0.5 = 1.77 → 1 → 100, stored as 100m.
                    res[i] = (long)(sbyteValue >= 0 ? (long)(sbyteValue / scale + mid) * _level : (long)(sbyteValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// byte is unsigned, so byteValue &gt;= 0 always holds and every conditional below takes
        /// its first arm. The sentinel is read through ByteValue.
        /// </summary>
        internal override unsafe void ApplyValues(byte* values, long* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            byte nullValue = allowNull ? this.Columns[0].NullValue.ByteValue : (byte)0;
            long resNullValue = allowNull ? this.Result.NullValue.Int64Value : 0L;
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 long （和byte 分支相似，只是res 数据类型为 long）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    byte byteValue = values[i];
                    // 200 → 200.5 → 200.
                    res[i] = (long)(byteValue >= 0 ? byteValue + mid : byteValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    byte byteValue = values[i];
                    // Precision 2 on 255: 25500 + 0.5 truncates to 25500, and dividing by 100.0
                    // gives 255.0, stored as 255.
                    res[i] = (long)(byteValue >= 0 ? (long)(byteValue * _level + mid) / (double)_level : (long)(byteValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    byte byteValue = values[i];
                    // Precision -1 on 5: 0.5 + 0.5 = 1 → 10. On 4 it is 0.9 → 0 → 0.
                    res[i] = (long)(byteValue >= 0 ? (long)(byteValue / scale + mid) * _level : (long)(byteValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Widens byte values into int results. The subtract-half arms never run for an unsigned
        /// input.
        /// </summary>
        internal override unsafe void ApplyValues(byte* values, int* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            byte nullValue = allowNull ? this.Columns[0].NullValue.ByteValue : (byte)0;
            int resNullValue = allowNull ? this.Result.NullValue.Int32Value : 0;
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 int （和byte 分支相似，只是res 数据类型为 int）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    byte byteValue = values[i];
                    // 17 → 17.5 → 17.
                    res[i] = (int)(long)(byteValue >= 0 ? byteValue + mid : byteValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    byte byteValue = values[i];
                    // Precision 3 on 1: 1000 + 0.5 truncates to 1000, and dividing by 1000.0 gives
                    // 1.0, stored as 1.
                    res[i] = (int)(byteValue >= 0 ? (long)(byteValue * _level + mid) / (double)_level : (long)(byteValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    byte byteValue = values[i];
                    // Precision -2 on 250: 2.5 + 0.5 = 3 → 300, which is above byte range but fits
                    // in an int.
                    res[i] = (int)(byteValue >= 0 ? (long)(byteValue / scale + mid) * _level : (long)(byteValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Widens byte values into short results.
        /// </summary>
        internal override unsafe void ApplyValues(byte* values, short* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            byte nullValue = allowNull ? this.Columns[0].NullValue.ByteValue : (byte)0;
            short resNullValue = allowNull ? this.Result.NullValue.Int16Value : (short)0;
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 short （和byte 分支相似，只是res 数据类型为 short）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    byte byteValue = values[i];
                    // 255 → 255.5 → 255.
                    res[i] = (short)(long)(byteValue >= 0 ? byteValue + mid : byteValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    byte byteValue = values[i];
                    // Precision 1 on 128: 1280 + 0.5 truncates to 1280, and dividing by 10.0 gives
                    // 128.0, stored as 128.
                    res[i] = (short)(byteValue >= 0 ? (long)(byteValue * _level + mid) / (double)_level : (long)(byteValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    byte byteValue = values[i];
                    // Precision -1 on 255: 25.5 + 0.5 = 26 → 260, which a short holds.
                    res[i] = (short)(byteValue >= 0 ? (long)(byteValue / scale + mid) * _level : (long)(byteValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Narrows byte values to sbyte, so in an unchecked context inputs above 127 come out
        /// negative.
        /// </summary>
        internal override unsafe void ApplyValues(byte* values, sbyte* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            byte nullValue = allowNull ? this.Columns[0].NullValue.ByteValue : (byte)0;
            sbyte resNullValue = allowNull ? this.Result.NullValue.SByteValue : (sbyte)0;
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 sbyte （和byte 分支相似，只是res 数据类型为 sbyte）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    byte byteValue = values[i];
                    // 200 → 200.5 → 200, which is -56 as an sbyte in an unchecked context.
                    res[i] = (sbyte)(long)(byteValue >= 0 ? byteValue + mid : byteValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    byte byteValue = values[i];
                    // The quotient equals the whole byte, so 100 is stored as 100.
                    res[i] = (sbyte)(byteValue >= 0 ? (long)(byteValue * _level + mid) / (double)_level : (long)(byteValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    byte byteValue = values[i];
                    // Precision -1 on 120: 12 + 0.5 → 12 → 120. On 125 it is 13 → 130, which
                    // narrows to -126 in an unchecked context.
                    res[i] = (sbyte)(byteValue >= 0 ? (long)(byteValue / scale + mid) * _level : (long)(byteValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// byte in and byte out. Only the negative path can round beyond 255.
        /// </summary>
        internal override unsafe void ApplyValues(byte* values, byte* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            byte nullValue = allowNull ? this.Columns[0].NullValue.ByteValue : (byte)0;
            byte resNullValue = allowNull ? this.Result.NullValue.ByteValue : (byte)0;
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 byte （和byte 分支相似）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    byte byteValue = values[i];
                    // Every byte comes back unchanged, for example 9 → 9.5 → 9.
                    res[i] = (byte)(long)(byteValue >= 0 ? byteValue + mid : byteValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    byte byteValue = values[i];
                    // Precision 2 on 7: 700 + 0.5 truncates to 700, and dividing by 100.0 gives
                    // 7.0, stored as 7.
                    res[i] = (byte)(byteValue >= 0 ? (long)(byteValue * _level + mid) / (double)_level : (long)(byteValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    byte byteValue = values[i];
                    // Precision -1 on 255: 26 → 260, stored as 4 in an unchecked context. On 249
                    // it is 24.9 + 0.5 = 25.4 → 25 → 250.
                    res[i] = (byte)(byteValue >= 0 ? (long)(byteValue / scale + mid) * _level : (long)(byteValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Stores rounded byte values as char code units. On the whole-number path every code unit
        /// stays below 256.
        /// </summary>
        internal override unsafe void ApplyValues(byte* values, char* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            byte nullValue = allowNull ? this.Columns[0].NullValue.ByteValue : (byte)0;
            char resNullValue = allowNull ? this.Result.NullValue.CharValue : '\0';
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 char （和byte 分支相似，只是res 数据类型为 char）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    byte byteValue = values[i];
                    // 66 → 66.5 → 66, stored as 'B'.
                    res[i] = (char)(long)(byteValue >= 0 ? byteValue + mid : byteValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    byte byteValue = values[i];
                    // Precision 1 on 66 gives 66.0, stored as 'B'.
                    res[i] = (char)(byteValue >= 0 ? (long)(byteValue * _level + mid) / (double)_level : (long)(byteValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    byte byteValue = values[i];
                    // Precision -1 on 66: 6.6 + 0.5 = 7.1 → 7 → 70, stored as 'F'.
                    res[i] = (char)(byteValue >= 0 ? (long)(byteValue / scale + mid) * _level : (long)(byteValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Double output from byte input.
        /// </summary>
        internal override unsafe void ApplyValues(byte* values, double* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            byte nullValue = allowNull ? this.Columns[0].NullValue.ByteValue : (byte)0;
            double resNullValue = allowNull ? this.Result.NullValue.DoubleValue : 0;
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 double （和byte 分支相似，只是res 数据类型为 double）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    byte byteValue = values[i];
                    // 250 → 250.5 → 250, stored as 250.0.
                    res[i] = (long)(byteValue >= 0 ? byteValue + mid : byteValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    byte byteValue = values[i];
                    // Precision 2 on 10: 1000 + 0.5 truncates to 1000, and dividing by 100.0 gives
                    // 10.0.
                    res[i] = (double)(byteValue >= 0 ? (long)(byteValue * _level + mid) / (double)_level : (long)(byteValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    byte byteValue = values[i];
                    // Precision -2 on 49: 0.49 + 0.5 = 0.99 → 0 → 0.0. On 50 it is 1 → 100.0.
                    res[i] = (long)(byteValue >= 0 ? (long)(byteValue / scale + mid) * _level : (long)(byteValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Float output from byte input. Every byte is exact as a float.
        /// </summary>
        internal override unsafe void ApplyValues(byte* values, float* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            byte nullValue = allowNull ? this.Columns[0].NullValue.ByteValue : (byte)0;
            float resNullValue = allowNull ? this.Result.NullValue.SingleValue : 0;
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 float （和byte 分支相似，只是res 数据类型为 float）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    byte byteValue = values[i];
                    // 1 → 1.5 → 1, stored as 1f.
                    res[i] = (long)(byteValue >= 0 ? byteValue + mid : byteValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    byte byteValue = values[i];
                    // Precision 1 on 1: 10 + 0.5 truncates to 10, and dividing by 10.0 gives 1.0,
                    // stored as 1f.
                    res[i] = (float)(byteValue >= 0 ? (long)(byteValue * _level + mid) / (double)_level : (long)(byteValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    byte byteValue = values[i];
                    // Precision -1 on 15: 1.5 + 0.5 = 2 → 20, stored as 20f.
                    res[i] = (long)(byteValue >= 0 ? (long)(byteValue / scale + mid) * _level : (long)(byteValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Decimal output from byte input.
        /// </summary>
        internal override unsafe void ApplyValues(byte* values, decimal* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            byte nullValue = allowNull ? this.Columns[0].NullValue.ByteValue : (byte)0;
            decimal resNullValue = allowNull ? this.Result.NullValue.DecimalValue : decimal.Zero;
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 decimal （和byte 分支相似，只是res 数据类型为 decimal）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    byte byteValue = values[i];
                    // 128 → 128.5 → 128, stored as 128m.
                    res[i] = (long)(byteValue >= 0 ? byteValue + mid : byteValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    byte byteValue = values[i];
                    // Precision 2 on 3: 300 + 0.5 truncates to 300, and dividing by 100.0 gives
                    // 3.0, converted to 3m.
                    res[i] = (decimal)(byteValue >= 0 ? (long)(byteValue * _level + mid) / (double)_level : (long)(byteValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    byte byteValue = values[i];
                    // Precision -2 on 151: 1.51 + 0.5 = 2.01 → 2 → 200, stored as 200m.
                    res[i] = (long)(byteValue >= 0 ? (long)(byteValue / scale + mid) * _level : (long)(byteValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// char input is treated as the number of its UTF-16 code unit. char is unsigned, so
        /// charValue &gt;= 0 always holds and only the first arm of each conditional runs.
        /// </summary>
        internal override unsafe void ApplyValues(char* values, long* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            // The source sentinel is read through CharValue and compared as a char.
            char nullValue = allowNull ? this.Columns[0].NullValue.CharValue : '\0';
            long resNullValue = allowNull ? this.Result.NullValue.Int64Value : 0L;
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 long （和char 分支相似，只是res 数据类型为 long）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    char charValue = values[i];
                    // 'A' (65) → 65.5 → 65.
                    res[i] = (long)(charValue >= 0 ? charValue + mid : charValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    char charValue = values[i];
                    // Precision 2 on 'A': 6500 + 0.5 truncates to 6500, and dividing by 100.0
                    // gives 65.0, stored as 65.
                    res[i] = (long)(charValue >= 0 ? (long)(charValue * _level + mid) / (double)_level : (long)(charValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    char charValue = values[i];
                    // Precision -1 on 'A': 6.5 + 0.5 = 7 → 70.
                    res[i] = (long)(charValue >= 0 ? (long)(charValue / scale + mid) * _level : (long)(charValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Writes the rounded code unit numbers as int.
        /// </summary>
        internal override unsafe void ApplyValues(char* values, int* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            char nullValue = allowNull ? this.Columns[0].NullValue.CharValue : '\0';
            int resNullValue = allowNull ? this.Result.NullValue.Int32Value : 0;
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 int （和char 分支相似，只是res 数据类型为 int）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    char charValue = values[i];
                    // 'z' (122) → 122.5 → 122.
                    res[i] = (int)(long)(charValue >= 0 ? charValue + mid : charValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    char charValue = values[i];
                    // Precision 1 on 'z': 1220 + 0.5 truncates to 1220, and dividing by 10.0 gives
                    // 122.0, stored as 122.
                    res[i] = (int)(charValue >= 0 ? (long)(charValue * _level + mid) / (double)_level : (long)(charValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    char charValue = values[i];
                    // Precision -2 on 'z': 1.22 + 0.5 = 1.72 → 1 → 100.
                    res[i] = (int)(charValue >= 0 ? (long)(charValue / scale + mid) * _level : (long)(charValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Writes the rounded code unit numbers as short. Code units above 32767 do not fit.
        /// </summary>
        internal override unsafe void ApplyValues(char* values, short* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            char nullValue = allowNull ? this.Columns[0].NullValue.CharValue : '\0';
            short resNullValue = allowNull ? this.Result.NullValue.Int16Value : (short)0;
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 short （和char 分支相似，只是res 数据类型为 short）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    char charValue = values[i];
                    // Code unit 40000 → 40000.5 → 40000, which is -25536 as a short in an
                    // unchecked context.
                    res[i] = (short)(long)(charValue >= 0 ? charValue + mid : charValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    char charValue = values[i];
                    // Precision 1 on '0' (48) gives 48.0, stored as 48.
                    res[i] = (short)(charValue >= 0 ? (long)(charValue * _level + mid) / (double)_level : (long)(charValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    char charValue = values[i];
                    // Precision -1 on '0' (48): 4.8 + 0.5 = 5.3 → 5 → 50.
                    res[i] = (short)(charValue >= 0 ? (long)(charValue / scale + mid) * _level : (long)(charValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Writes code unit numbers as sbyte. On the whole-number path only code units 0..127 keep
        /// their value.
        /// </summary>
        internal override unsafe void ApplyValues(char* values, sbyte* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            char nullValue = allowNull ? this.Columns[0].NullValue.CharValue : '\0';
            sbyte resNullValue = allowNull ? this.Result.NullValue.SByteValue : (sbyte)0;
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 sbyte （和char 分支相似，只是res 数据类型为 sbyte）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    char charValue = values[i];
                    // 'a' (97) → 97.5 → 97 is kept, while code unit 233 becomes -23 in an
                    // unchecked context.
                    res[i] = (sbyte)(long)(charValue >= 0 ? charValue + mid : charValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    char charValue = values[i];
                    // Precision 2 on 'a' gives 97.0, stored as 97.
                    res[i] = (sbyte)(charValue >= 0 ? (long)(charValue * _level + mid) / (double)_level : (long)(charValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    char charValue = values[i];
                    // Precision -1 on 'a': 9.7 + 0.5 = 10.2 → 10 → 100.
                    res[i] = (sbyte)(charValue >= 0 ? (long)(charValue / scale + mid) * _level : (long)(charValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Writes code unit numbers as byte. In an unchecked context units above 255 keep only
        /// their low 8 bits.
        /// </summary>
        internal override unsafe void ApplyValues(char* values, byte* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            char nullValue = allowNull ? this.Columns[0].NullValue.CharValue : '\0';
            byte resNullValue = allowNull ? this.Result.NullValue.ByteValue : (byte)0;
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 byte （和char 分支相似，只是res 数据类型为 byte）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    char charValue = values[i];
                    // Code unit 256 → 256.5 → 256 is stored as 0, while 'A' stays 65.
                    res[i] = (byte)(long)(charValue >= 0 ? charValue + mid : charValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    char charValue = values[i];
                    // Precision 1 on 'A' gives 65.0, stored as 65.
                    res[i] = (byte)(charValue >= 0 ? (long)(charValue * _level + mid) / (double)_level : (long)(charValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    char charValue = values[i];
                    // Precision -1 on 'A': 6.5 + 0.5 = 7 → 70.
                    res[i] = (byte)(charValue >= 0 ? (long)(charValue / scale + mid) * _level : (long)(charValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// char in and char out. The rounding works on code unit numbers, so a negative precision
        /// can change characters.
        /// </summary>
        internal override unsafe void ApplyValues(char* values, char* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            char nullValue = allowNull ? this.Columns[0].NullValue.CharValue : '\0';
            char resNullValue = allowNull ? this.Result.NullValue.CharValue : '\0';
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 char （和char 分支相似）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    char charValue = values[i];
                    // Each code unit comes back unchanged, for example 'x' → 120.5 → 120 → 'x'.
                    res[i] = (char)(long)(charValue >= 0 ? charValue + mid : charValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    char charValue = values[i];
                    // Precision 1 on 'x' gives 120.0, stored as 'x'.
                    res[i] = (char)(charValue >= 0 ? (long)(charValue * _level + mid) / (double)_level : (long)(charValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    char charValue = values[i];
                    // Precision -1 on 'x' (120): 12 + 0.5 = 12.5 → 12 → 120, still 'x'. On 'u'
                    // (117): 11.7 + 0.5 = 12.2 → 12 → 120, so 'u' becomes 'x'.
                    res[i] = (char)(charValue >= 0 ? (long)(charValue / scale + mid) * _level : (long)(charValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Double output from char input.
        /// </summary>
        internal override unsafe void ApplyValues(char* values, double* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            char nullValue = allowNull ? this.Columns[0].NullValue.CharValue : '\0';
            double resNullValue = allowNull ? this.Result.NullValue.DoubleValue : 0;
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 double （和char 分支相似，只是res 数据类型为 double）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    char charValue = values[i];
                    // '!' (33) → 33.5 → 33, stored as 33.0.
                    res[i] = (long)(charValue >= 0 ? charValue + mid : charValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    char charValue = values[i];
                    // Precision 2 on '!' gives 3300 + 0.5 → 3300 → 33.0.
                    res[i] = (double)(charValue >= 0 ? (long)(charValue * _level + mid) / (double)_level : (long)(charValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    char charValue = values[i];
                    // Precision -1 on '!': 3.3 + 0.5 = 3.8 → 3 → 30.0.
                    res[i] = (long)(charValue >= 0 ? (long)(charValue / scale + mid) * _level : (long)(charValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Float output from char input. Every code unit is exact as a float.
        /// </summary>
        internal override unsafe void ApplyValues(char* values, float* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            char nullValue = allowNull ? this.Columns[0].NullValue.CharValue : '\0';
            float resNullValue = allowNull ? this.Result.NullValue.SingleValue : 0;
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 float （和char 分支相似，只是res 数据类型为 float）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    char charValue = values[i];
                    // Code unit 65535 → 65535.5 → 65535, stored as 65535f.
                    res[i] = (long)(charValue >= 0 ? charValue + mid : charValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    char charValue = values[i];
                    // Precision 1 on code unit 7: 70 + 0.5 → 70 → 7.0, stored as 7f.
                    res[i] = (float)(charValue >= 0 ? (long)(charValue * _level + mid) / (double)_level : (long)(charValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    char charValue = values[i];
                    // Precision -2 on code unit 65535: 655.35 + 0.5 → 655 → 65500, stored as
                    // 65500f.
                    res[i] = (long)(charValue >= 0 ? (long)(charValue / scale + mid) * _level : (long)(charValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Decimal output from char input.
        /// </summary>
        internal override unsafe void ApplyValues(char* values, decimal* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            char nullValue = allowNull ? this.Columns[0].NullValue.CharValue : '\0';
            decimal resNullValue = allowNull ? this.Result.NullValue.DecimalValue : decimal.Zero;
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 decimal （和char 分支相似，只是res 数据类型为 decimal）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    char charValue = values[i];
                    // '9' (57) → 57.5 → 57, stored as 57m.
                    res[i] = (long)(charValue >= 0 ? charValue + mid : charValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    char charValue = values[i];
                    // Precision 1 on '9' gives 570 + 0.5 → 570 → 57.0, converted to 57m.
                    res[i] = (decimal)(charValue >= 0 ? (long)(charValue * _level + mid) / (double)_level : (long)(charValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    char charValue = values[i];
                    // Precision -1 on '9': 5.7 + 0.5 = 6.2 → 6 → 60, stored as 60m.
                    res[i] = (long)(charValue >= 0 ? (long)(charValue / scale + mid) * _level : (long)(charValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Rounds double values into long. Unlike integral inputs, a double uses the whole-number
        /// and positive paths only while it lies strictly between _roundLimitMin and
        /// _roundLimitMax; any other value goes to Math.Round.
        /// </summary>
        internal override unsafe void ApplyValues(double* values, long* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            // The sentinel is matched with ==, so an input counts as null only if it has exactly
            // the sentinel's double value.
            double nullValue = allowNull ? this.Columns[0].NullValue.DoubleValue : 0.0;
            long resNullValue = allowNull ? this.Result.NullValue.Int64Value : 0L;
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 long （和double 分支相似，只是res 数据类型为 long）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    double doubleValue = values[i];
                    // In range: 2.5 → 3.0 → 3, -2.5 → -3.0 → -3, and 2.4 → 2.9 → 2. With precision
                    // 0 the limits stay at the long bounds, so values at or beyond ±2^63,
                    // infinities and NaN fail the test and use Math.Round(x, 0), which rounds
                    // midpoints to even.
                    res[i] = !(doubleValue < _roundLimitMax && doubleValue > _roundLimitMin) ? (long)Math.Round(doubleValue, _precision) : doubleValue >= 0 ? (long)(doubleValue + mid) : (long)(doubleValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    double doubleValue = values[i];
                    // In range, precision 2 on 3.14159: 314.159 + 0.5 → 314 → 3.14, and the outer
                    // long cast truncates that to 3. Values at or beyond ±long.MaxValue / _level,
                    // which is 92233720368547758 for precision 2, take the Math.Round fallback
                    // instead of being multiplied.
                    res[i] = !(doubleValue < _roundLimitMax && doubleValue > _roundLimitMin) ? (long)Math.Round(doubleValue, _precision) : (long)(doubleValue >= 0 ? (long)(doubleValue * _level + mid) / (double)_level : (long)(doubleValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    double doubleValue = values[i];
                    // This path has no range guard. Precision -1 on 1234.5: 123.45 + 0.5 = 123.95
                    // → 123 → 1230, while 1235.0 gives 124 → 1240.
                    res[i] = (long)(doubleValue >= 0 ? (long)(doubleValue / scale + mid) * _level : (long)(doubleValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Rounds double values into int, using the same range guard as the long overload on the
        /// whole-number and positive paths.
        /// </summary>
        internal override unsafe void ApplyValues(double* values, int* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            double nullValue = allowNull ? this.Columns[0].NullValue.DoubleValue : 0.0;
            int resNullValue = allowNull ? this.Result.NullValue.Int32Value : 0;
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 int （和double 分支相似，只是res 数据类型为 int）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    double doubleValue = values[i];
                    // The fallback converts Math.Round's double straight to int, while the
                    // in-range arm goes through long first: 2.5 → 3 and -0.5 → -1.0 → -1.
                    res[i] = !(doubleValue < _roundLimitMax && doubleValue > _roundLimitMin) ? (int)Math.Round(doubleValue, _precision) : doubleValue >= 0 ? (int)(long)(doubleValue + mid) : (int)(long)(doubleValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    double doubleValue = values[i];
                    // Precision 2 on 2.996: 299.6 + 0.5 = 300.1 → 300 → 3.0 → 3. On 2.994: 299.9 →
                    // 299 → 2.99, which the int cast truncates to 2.
                    res[i] = !(doubleValue < _roundLimitMax && doubleValue > _roundLimitMin) ? (int)Math.Round(doubleValue, _precision) : (int)(doubleValue >= 0 ? (long)(doubleValue * _level + mid) / (double)_level : (long)(doubleValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    double doubleValue = values[i];
                    // Precision -2 on 149.9: 1.499 + 0.5 = 1.999 → 1 → 100. The long product is
                    // then narrowed to int.
                    res[i] = (int)(doubleValue >= 0 ? (long)(doubleValue / scale + mid) * _level : (long)(doubleValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Rounds double values into short, with the same range guard on the whole-number and
        /// positive paths.
        /// </summary>
        internal override unsafe void ApplyValues(double* values, short* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            double nullValue = allowNull ? this.Columns[0].NullValue.DoubleValue : 0.0;
            short resNullValue = allowNull ? this.Result.NullValue.Int16Value : (short)0;
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 short （和double 分支相似，只是res 数据类型为 short）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    double doubleValue = values[i];
                    // In range, 1.5 → 2.0 → 2 and -1.5 → -2.0 → -2, and the long is then narrowed
                    // to short.
                    res[i] = !(doubleValue < _roundLimitMax && doubleValue > _roundLimitMin) ? (short)Math.Round(doubleValue, _precision) : doubleValue >= 0 ? (short)(long)(doubleValue + mid) : (short)(long)(doubleValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    double doubleValue = values[i];
                    // Precision 1 on -0.26: -2.6 - 0.5 = -3.1 → -3 → -0.3, which the short cast
                    // truncates to 0.
                    res[i] = !(doubleValue < _roundLimitMax && doubleValue > _roundLimitMin) ? (short)Math.Round(doubleValue, _precision) : (short)(doubleValue >= 0 ? (long)(doubleValue * _level + mid) / (double)_level : (long)(doubleValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    double doubleValue = values[i];
                    // Precision -1 on -44.9: -4.49 - 0.5 = -4.99 → -4 → -40.
                    res[i] = (short)(doubleValue >= 0 ? (long)(doubleValue / scale + mid) * _level : (long)(doubleValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Rounds double values into sbyte, with the same range guard on the whole-number and
        /// positive paths.
        /// </summary>
        internal override unsafe void ApplyValues(double* values, sbyte* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            double nullValue = allowNull ? this.Columns[0].NullValue.DoubleValue : 0.0;
            sbyte resNullValue = allowNull ? this.Result.NullValue.SByteValue : (sbyte)0;
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 sbyte （和double 分支相似，只是res 数据类型为 sbyte）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    double doubleValue = values[i];
                    // In range, 126.5 → 127.0 → 127, the largest sbyte. 127.5 rounds to 128, which
                    // narrows to -128 in an unchecked context.
                    res[i] = !(doubleValue < _roundLimitMax && doubleValue > _roundLimitMin) ? (sbyte)Math.Round(doubleValue, _precision) : doubleValue >= 0 ? (sbyte)(long)(doubleValue + mid) : (sbyte)(long)(doubleValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    double doubleValue = values[i];
                    // Precision 1 on 9.96: 99.6 + 0.5 = 100.1 → 100 → 10.0, stored as 10.
                    res[i] = !(doubleValue < _roundLimitMax && doubleValue > _roundLimitMin) ? (sbyte)Math.Round(doubleValue, _precision) : (sbyte)(doubleValue >= 0 ? (long)(doubleValue * _level + mid) / (double)_level : (long)(doubleValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    double doubleValue = values[i];
                    // Precision -1 on 64.9: 6.49 + 0.5 = 6.99 → 6 → 60.
                    res[i] = (sbyte)(doubleValue >= 0 ? (long)(doubleValue / scale + mid) * _level : (long)(doubleValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Rounds double values into byte, with the same range guard on the whole-number and
        /// positive paths.
        /// </summary>
        internal override unsafe void ApplyValues(double* values, byte* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            double nullValue = allowNull ? this.Columns[0].NullValue.DoubleValue : 0.0;
            byte resNullValue = allowNull ? this.Result.NullValue.ByteValue : (byte)0;
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 byte （和double 分支相似，只是res 数据类型为 byte）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    double doubleValue = values[i];
                    // In range, 0.4 → 0.9 → 0 and 254.5 → 255.0 → 255.
                    res[i] = !(doubleValue < _roundLimitMax && doubleValue > _roundLimitMin) ? (byte)Math.Round(doubleValue, _precision) : doubleValue >= 0 ? (byte)(long)(doubleValue + mid) : (byte)(long)(doubleValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    double doubleValue = values[i];
                    // Precision 2 on 0.999: 99.9 + 0.5 = 100.4 → 100 → 1.0, stored as 1.
                    res[i] = !(doubleValue < _roundLimitMax && doubleValue > _roundLimitMin) ? (byte)Math.Round(doubleValue, _precision) : (byte)(doubleValue >= 0 ? (long)(doubleValue * _level + mid) / (double)_level : (long)(doubleValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    double doubleValue = values[i];
                    // Precision -1 on 199.9: 19.99 + 0.5 = 20.49 → 20 → 200.
                    res[i] = (byte)(doubleValue >= 0 ? (long)(doubleValue / scale + mid) * _level : (long)(doubleValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Rounds double values into char code units, with the same range guard on the whole-number
        /// and positive paths.
        /// </summary>
        internal override unsafe void ApplyValues(double* values, char* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            double nullValue = allowNull ? this.Columns[0].NullValue.DoubleValue : 0.0;
            char resNullValue = allowNull ? this.Result.NullValue.CharValue : '\0';
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 char （和double 分支相似，只是res 数据类型为 char）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    double doubleValue = values[i];
                    // In range, 64.5 → 65.0 → 65, stored as 'A'.
                    res[i] = !(doubleValue < _roundLimitMax && doubleValue > _roundLimitMin) ? (char)Math.Round(doubleValue, _precision) : doubleValue >= 0 ? (char)(long)(doubleValue + mid) : (char)(long)(doubleValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    double doubleValue = values[i];
                    // Precision 1 on 65.04: 650.4 + 0.5 = 650.9 → 650 → 65.0, stored as 'A'.
                    res[i] = !(doubleValue < _roundLimitMax && doubleValue > _roundLimitMin) ? (char)Math.Round(doubleValue, _precision) : (char)(doubleValue >= 0 ? (long)(doubleValue * _level + mid) / (double)_level : (long)(doubleValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    double doubleValue = values[i];
                    // Precision -1 on 65.04: 6.504 + 0.5 = 7.004 → 7 → 70, stored as 'F'.
                    res[i] = (char)(doubleValue >= 0 ? (long)(doubleValue / scale + mid) * _level : (long)(doubleValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// double in and double out, so the positive path keeps fractional digits in the stored
        /// result.
        /// </summary>
        internal override unsafe void ApplyValues(double* values, double* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            double nullValue = allowNull ? this.Columns[0].NullValue.DoubleValue : 0.0;
            double resNullValue = allowNull ? this.Result.NullValue.DoubleValue : 0;
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 double （和double 分支相似）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    double doubleValue = values[i];
                    // In range the result is a whole number widened from long: 7.5 → 8.0 → 8 →
                    // 8.0. Out of range, Math.Round(x, 0) leaves already-whole values unchanged,
                    // and NaN and infinities come back as they were.
                    res[i] = !(doubleValue < _roundLimitMax && doubleValue > _roundLimitMin) ? (double)Math.Round(doubleValue, _precision) : doubleValue >= 0 ? (long)(doubleValue + mid) : (long)(doubleValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    double doubleValue = values[i];
                    // The quotient stays a double, so precision 2 on 3.14159 stores the double
                    // nearest 3.14. The fallback uses Math.Round(x, 2), which takes midpoints to
                    // even instead of away from zero.
                    res[i] = !(doubleValue < _roundLimitMax && doubleValue > _roundLimitMin) ? (double)Math.Round(doubleValue, _precision) : (doubleValue >= 0 ? (long)(doubleValue * _level + mid) / (double)_level : (long)(doubleValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    double doubleValue = values[i];
                    // Precision -1 on 15.0: 1.5 + 0.5 = 2 → 20, stored as 20.0.
                    res[i] = (long)(doubleValue >= 0 ? (long)(doubleValue / scale + mid) * _level : (long)(doubleValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Rounds double values into float, with the same range guard on the whole-number and
        /// positive paths.
        /// </summary>
        internal override unsafe void ApplyValues(double* values, float* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            double nullValue = allowNull ? this.Columns[0].NullValue.DoubleValue : 0.0;
            float resNullValue = allowNull ? this.Result.NullValue.SingleValue : 0;
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 float （和double 分支相似，只是res 数据类型为 float）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    double doubleValue = values[i];
                    // The fallback narrows Math.Round's double to float, while the in-range arm
                    // stores a long converted to float: -7.5 → -8.0 → -8f.
                    res[i] = !(doubleValue < _roundLimitMax && doubleValue > _roundLimitMin) ? (float)Math.Round(doubleValue, _precision) : doubleValue >= 0 ? (long)(doubleValue + mid) : (long)(doubleValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    double doubleValue = values[i];
                    // The conditional mixes a float and a double, so its type is double and the
                    // whole expression is narrowed to float once. Precision 1 on 0.26 gives 2.6 +
                    // 0.5 = 3.1 → 3 → 0.3, stored as the float nearest 0.3.
                    res[i] = (float)(!(doubleValue < _roundLimitMax && doubleValue > _roundLimitMin) ? (float)Math.Round(doubleValue, _precision) : doubleValue >= 0 ? (long)(doubleValue * _level + mid) / (double)_level : (long)(doubleValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    double doubleValue = values[i];
                    // Precision -2 on 250.0: 2.5 + 0.5 = 3 → 300, stored as 300f.
                    res[i] = (long)(doubleValue >= 0 ? (long)(doubleValue / scale + mid) * _level : (long)(doubleValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Rounds double values into decimal. An explicit double-to-decimal conversion throws
        /// OverflowException for NaN, infinities or magnitudes beyond decimal range.
        /// </summary>
        internal override unsafe void ApplyValues(double* values, decimal* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            double nullValue = allowNull ? this.Columns[0].NullValue.DoubleValue : 0.0;
            decimal resNullValue = allowNull ? this.Result.NullValue.DecimalValue : decimal.Zero;
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 decimal （和double 分支相似，只是res 数据类型为 decimal）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    double doubleValue = values[i];
                    // In range the long result converts to decimal exactly, for example 0.5 → 1.0
                    // → 1 → 1m. Out of range, Math.Round's double is converted with an explicit
                    // cast.
                    res[i] = !(doubleValue < _roundLimitMax && doubleValue > _roundLimitMin) ? (decimal)Math.Round(doubleValue, _precision) : doubleValue >= 0 ? (long)(doubleValue + mid) : (long)(doubleValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    double doubleValue = values[i];
                    // Precision 2 on 0.125: 12.5 + 0.5 = 13 → 0.13, then converted from double to
                    // decimal.
                    res[i] = !(doubleValue < _roundLimitMax && doubleValue > _roundLimitMin) ? (decimal)Math.Round(doubleValue, _precision) : (decimal)(doubleValue >= 0 ? (long)(doubleValue * _level + mid) / (double)_level : (long)(doubleValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    double doubleValue = values[i];
                    // Precision -1 on -5.0: -0.5 - 0.5 = -1 → -10, stored as -10m.
                    res[i] = (long)(doubleValue >= 0 ? (long)(doubleValue / scale + mid) * _level : (long)(doubleValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Rounds float values into long. Float inputs have no range guard. In the positive path,
        /// floatValue * _level is computed in float because the long _level converts to float;
        /// adding mid then widens the sum to double.
        /// </summary>
        internal override unsafe void ApplyValues(float* values, long* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            float nullValue = allowNull ? this.Columns[0].NullValue.SingleValue : (float)0;
            long resNullValue = allowNull ? this.Result.NullValue.Int64Value : 0L;
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 long （和float 分支相似，只是res 数据类型为 long）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    float floatValue = values[i];
                    // 2.5f → 3.0 → 3 and -2.5f → -3.0 → -3. The float widens to double when mid is
                    // added.
                    res[i] = (long)(floatValue >= 0 ? floatValue + mid : floatValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    float floatValue = values[i];
                    // Precision 1 on 0.25f: the float product is 2.5, and adding 0.5 gives 3 →
                    // 0.3, which the long cast truncates to 0.
                    res[i] = (long)(floatValue >= 0 ? (long)(floatValue * _level + mid) / (double)_level : (long)(floatValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    float floatValue = values[i];
                    // Dividing the float by the double scale gives a double. Precision -1 on
                    // 14.5f: 1.45 + 0.5 = 1.95 → 1 → 10.
                    res[i] = (long)(floatValue >= 0 ? (long)(floatValue / scale + mid) * _level : (long)(floatValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Rounds float values into int. There is no range guard, and the same float-then-double
        /// arithmetic as in the long overload applies.
        /// </summary>
        internal override unsafe void ApplyValues(float* values, int* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            float nullValue = allowNull ? this.Columns[0].NullValue.SingleValue : (float)0;
            int resNullValue = allowNull ? this.Result.NullValue.Int32Value : 0;
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 int （和float 分支相似，只是res 数据类型为 int）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    float floatValue = values[i];
                    // On the whole-number path, 3.5f → 4.0 → 4 and -0.4f → -0.9 → 0.
                    res[i] = (int)(long)(floatValue >= 0 ? floatValue + mid : floatValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    float floatValue = values[i];
                    // Precision 1 on 9.75f: the float product is 97.5, and adding 0.5 gives 98 →
                    // 9.8, which the int cast truncates to 9.
                    res[i] = (int)(floatValue >= 0 ? (long)(floatValue * _level + mid) / (double)_level : (long)(floatValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    float floatValue = values[i];
                    // Precision -2 on 50f: 0.5 + 0.5 = 1 → 100.
                    res[i] = (int)(floatValue >= 0 ? (long)(floatValue / scale + mid) * _level : (long)(floatValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Rounds float values into short.
        /// </summary>
        internal override unsafe void ApplyValues(float* values, short* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            float nullValue = allowNull ? this.Columns[0].NullValue.SingleValue : (float)0;
            short resNullValue = allowNull ? this.Result.NullValue.Int16Value : (short)0;
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 short （和float 分支相似，只是res 数据类型为 short）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    float floatValue = values[i];
                    // 1.5f → 2.0 → 2, then narrowed from long to short.
                    res[i] = (short)(long)(floatValue >= 0 ? floatValue + mid : floatValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    float floatValue = values[i];
                    // Precision 2 on 1.5f: 150 + 0.5 truncates to 150, and dividing by 100.0 gives
                    // 1.5, which the short cast truncates to 1.
                    res[i] = (short)(floatValue >= 0 ? (long)(floatValue * _level + mid) / (double)_level : (long)(floatValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    float floatValue = values[i];
                    // Precision -1 on -25f: -2.5 - 0.5 = -3 → -30.
                    res[i] = (short)(floatValue >= 0 ? (long)(floatValue / scale + mid) * _level : (long)(floatValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Rounds float values into sbyte.
        /// </summary>
        internal override unsafe void ApplyValues(float* values, sbyte* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            float nullValue = allowNull ? this.Columns[0].NullValue.SingleValue : (float)0;
            sbyte resNullValue = allowNull ? this.Result.NullValue.SByteValue : (sbyte)0;
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 sbyte （和float 分支相似，只是res 数据类型为 sbyte）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    float floatValue = values[i];
                    // -0.5f → -1.0 → -1.
                    res[i] = (sbyte)(long)(floatValue >= 0 ? floatValue + mid : floatValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    float floatValue = values[i];
                    // Precision 1 on 12.25f: the float product is 122.5, and adding 0.5 gives 123
                    // → 12.3, which the sbyte cast truncates to 12.
                    res[i] = (sbyte)(floatValue >= 0 ? (long)(floatValue * _level + mid) / (double)_level : (long)(floatValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    float floatValue = values[i];
                    // Precision -1 on 12.5f: 1.25 + 0.5 = 1.75 → 1 → 10.
                    res[i] = (sbyte)(floatValue >= 0 ? (long)(floatValue / scale + mid) * _level : (long)(floatValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Rounds float values into byte.
        /// </summary>
        internal override unsafe void ApplyValues(float* values, byte* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            float nullValue = allowNull ? this.Columns[0].NullValue.SingleValue : (float)0;
            byte resNullValue = allowNull ? this.Result.NullValue.ByteValue : (byte)0;
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 byte （和float 分支相似，只是res 数据类型为 byte）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    float floatValue = values[i];
                    // 0.5f → 1.0 → 1. A negative value such as -1.5f → -2.0 → -2 becomes 254 in an
                    // unchecked context.
                    res[i] = (byte)(long)(floatValue >= 0 ? floatValue + mid : floatValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    float floatValue = values[i];
                    // Precision 2 on 0.375f: 37.5 + 0.5 = 38 → 0.38, which the byte cast truncates
                    // to 0.
                    res[i] = (byte)(floatValue >= 0 ? (long)(floatValue * _level + mid) / (double)_level : (long)(floatValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    float floatValue = values[i];
                    // Precision -1 on 7.5f: 0.75 + 0.5 = 1.25 → 1 → 10.
                    res[i] = (byte)(floatValue >= 0 ? (long)(floatValue / scale + mid) * _level : (long)(floatValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Rounds float values into char code units.
        /// </summary>
        internal override unsafe void ApplyValues(float* values, char* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            float nullValue = allowNull ? this.Columns[0].NullValue.SingleValue : (float)0;
            char resNullValue = allowNull ? this.Result.NullValue.CharValue : '\0';
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 char （和float 分支相似，只是res 数据类型为 char）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    float floatValue = values[i];
                    // 96.5f → 97.0 → 97, stored as 'a'.
                    res[i] = (char)(long)(floatValue >= 0 ? floatValue + mid : floatValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    float floatValue = values[i];
                    // Precision 1 on 97.25f: 972.5 + 0.5 = 973 → 97.3, truncated to 97 and stored
                    // as 'a'.
                    res[i] = (char)(floatValue >= 0 ? (long)(floatValue * _level + mid) / (double)_level : (long)(floatValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    float floatValue = values[i];
                    // Precision -1 on 97f: 9.7 + 0.5 = 10.2 → 10 → 100, stored as 'd'.
                    res[i] = (char)(floatValue >= 0 ? (long)(floatValue / scale + mid) * _level : (long)(floatValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Rounds float values into double. The positive path keeps fractional digits.
        /// </summary>
        internal override unsafe void ApplyValues(float* values, double* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            float nullValue = allowNull ? this.Columns[0].NullValue.SingleValue : (float)0;
            double resNullValue = allowNull ? this.Result.NullValue.DoubleValue : 0;
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 double （和float 分支相似，只是res 数据类型为 double）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    float floatValue = values[i];
                    // 0.75f → 1.25 → 1, stored as 1.0.
                    res[i] = (long)(floatValue >= 0 ? floatValue + mid : floatValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    float floatValue = values[i];
                    // Precision 2 on 0.5f: 50 + 0.5 truncates to 50, and dividing by 100.0 gives
                    // 0.5.
                    res[i] = (double)(floatValue >= 0 ? (long)(floatValue * _level + mid) / (double)_level : (long)(floatValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    float floatValue = values[i];
                    // Precision -1 on 0.5f: 0.05 + 0.5 = 0.55 → 0 → 0.0.
                    res[i] = (long)(floatValue >= 0 ? (long)(floatValue / scale + mid) * _level : (long)(floatValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// float in and float out. The positive path keeps fractional digits, while the other paths
        /// store whole numbers.
        /// </summary>
        internal override unsafe void ApplyValues(float* values, float* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            float nullValue = allowNull ? this.Columns[0].NullValue.SingleValue : (float)0;
            float resNullValue = allowNull ? this.Result.NullValue.SingleValue : 0;
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 float （和float 分支相似）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    float floatValue = values[i];
                    // The long result converts to float on assignment, for example 2.25f → 2.75 →
                    // 2 → 2f.
                    res[i] = (long)(floatValue >= 0 ? floatValue + mid : floatValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    float floatValue = values[i];
                    // Precision 2 on 0.125f: 12.5 + 0.5 = 13 → 0.13, narrowed to the float nearest
                    // 0.13.
                    res[i] = (float)(floatValue >= 0 ? (long)(floatValue * _level + mid) / (double)_level : (long)(floatValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    float floatValue = values[i];
                    // Precision -2 on 149f: 1.49 + 0.5 = 1.99 → 1 → 100f.
                    res[i] = (long)(floatValue >= 0 ? (long)(floatValue / scale + mid) * _level : (long)(floatValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Rounds float values into decimal. The positive path converts its double quotient with an
        /// explicit decimal cast.
        /// </summary>
        internal override unsafe void ApplyValues(float* values, decimal* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            float nullValue = allowNull ? this.Columns[0].NullValue.SingleValue : (float)0;
            decimal resNullValue = allowNull ? this.Result.NullValue.DecimalValue : decimal.Zero;
            double mid = _mid;

            if (_level == 0)
            {
                // round 结果为 decimal （和float 分支相似，只是res 数据类型为 decimal）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    float floatValue = values[i];
                    // -1.5f → -2.0 → -2, stored as -2m.
                    res[i] = (long)(floatValue >= 0 ? floatValue + mid : floatValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    float floatValue = values[i];
                    // Precision 1 on 0.75f: 7.5 + 0.5 = 8 → 0.8, then explicitly converted from
                    // double to decimal.
                    res[i] = (decimal)(floatValue >= 0 ? (long)(floatValue * _level + mid) / (double)_level : (long)(floatValue * _level - mid) / (double)_level);
                }
            }
            else
            {
                double scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    float floatValue = values[i];
                    // Precision -1 on 0.75f: 0.075 + 0.5 = 0.575 → 0 → 0m.
                    res[i] = (long)(floatValue >= 0 ? (long)(floatValue / scale + mid) * _level : (long)(floatValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Rounds decimal values into long. mid and scale are decimals here, so the adding and
        /// dividing steps stay in decimal arithmetic, and the same range guard as for double
        /// applies to the whole-number and positive paths.
        /// </summary>
        internal override unsafe void ApplyValues(decimal* values, long* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            decimal nullValue = allowNull ? this.Columns[0].NullValue.DecimalValue : decimal.Zero;
            long resNullValue = allowNull ? this.Result.NullValue.Int64Value : 0L;
            // The double 0.5 converts to exactly 0.5m.
            decimal mid = (decimal)_mid;

            if (_level == 0)
            {
                // round 结果为 long （和decimal 分支相似，只是res 数据类型为 long）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    decimal decimalValue = values[i];
                    // The long limits convert to decimal exactly for the comparison. In range,
                    // 2.5m → 3.0m → 3 and -2.5m → -3; beyond the long bounds, Math.Round(decimal,
                    // 0) rounds midpoints to even.
                    res[i] = !(decimalValue < _roundLimitMax && decimalValue > _roundLimitMin) ? (long)Math.Round(decimalValue, _precision) : decimalValue >= 0 ? (long)(decimalValue + mid) : (long)(decimalValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    decimal decimalValue = values[i];
                    // Precision 2 on 1.256m: 125.600m + 0.5m = 126.100m → 126 → 1.26m, which the
                    // outer long cast truncates to 1.
                    res[i] = !(decimalValue < _roundLimitMax && decimalValue > _roundLimitMin) ? (long)Math.Round(decimalValue, _precision) : (long)(decimalValue >= 0 ? (long)(decimalValue * _level + mid) / (decimal)_level : (long)(decimalValue * _level - mid) / (decimal)_level);
                }
            }
            else
            {
                decimal scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    decimal decimalValue = values[i];
                    // Precision -2 on 1250m: 12.5m + 0.5m = 13 → 1300. A quotient outside long
                    // range makes the decimal-to-long conversion throw OverflowException, because
                    // such conversions are always checked.
                    res[i] = (long)(decimalValue >= 0 ? (long)(decimalValue / scale + mid) * _level : (long)(decimalValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Rounds decimal values into int, with the same range guard on the whole-number and
        /// positive paths.
        /// </summary>
        internal override unsafe void ApplyValues(decimal* values, int* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            decimal nullValue = allowNull ? this.Columns[0].NullValue.DecimalValue : decimal.Zero;
            int resNullValue = allowNull ? this.Result.NullValue.Int32Value : 0;
            decimal mid = (decimal)_mid;

            if (_level == 0)
            {
                // round 结果为 int （和decimal 分支相似，只是res 数据类型为 int）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    decimal decimalValue = values[i];
                    // In range, 0.5m → 1.0m → 1 and -0.49m → -0.99m → 0.
                    res[i] = !(decimalValue < _roundLimitMax && decimalValue > _roundLimitMin) ? (int)Math.Round(decimalValue, _precision) : decimalValue >= 0 ? (int)(long)(decimalValue + mid) : (int)(long)(decimalValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    decimal decimalValue = values[i];
                    // Here the positive path yields a decimal quotient, and converting a decimal
                    // outside int range to int throws OverflowException. Precision 1 on 7.45m
                    // gives 74.5m + 0.5m = 75 → 7.5m → 7.
                    res[i] = !(decimalValue < _roundLimitMax && decimalValue > _roundLimitMin) ? (int)Math.Round(decimalValue, _precision) : (int)(decimalValue >= 0 ? (long)(decimalValue * _level + mid) / (decimal)_level : (long)(decimalValue * _level - mid) / (decimal)_level);
                }
            }
            else
            {
                decimal scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    decimal decimalValue = values[i];
                    // Precision -1 on 7.45m: 0.745m + 0.5m = 1.245m → 1 → 10. The int cast here
                    // narrows a long.
                    res[i] = (int)(decimalValue >= 0 ? (long)(decimalValue / scale + mid) * _level : (long)(decimalValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Rounds decimal values into short, with the same range guard on the whole-number and
        /// positive paths.
        /// </summary>
        internal override unsafe void ApplyValues(decimal* values, short* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            decimal nullValue = allowNull ? this.Columns[0].NullValue.DecimalValue : decimal.Zero;
            short resNullValue = allowNull ? this.Result.NullValue.Int16Value : (short)0;
            decimal mid = (decimal)_mid;

            if (_level == 0)
            {
                // round 结果为 short （和decimal 分支相似，只是res 数据类型为 short）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    decimal decimalValue = values[i];
                    // In range, 12.5m → 13.0m → 13, narrowed from long to short.
                    res[i] = !(decimalValue < _roundLimitMax && decimalValue > _roundLimitMin) ? (short)Math.Round(decimalValue, _precision) : decimalValue >= 0 ? (short)(long)(decimalValue + mid) : (short)(long)(decimalValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    decimal decimalValue = values[i];
                    // Precision 2 on -3.999m: -399.9m - 0.5m = -400.4m → -400 → -4m, stored as -4.
                    res[i] = !(decimalValue < _roundLimitMax && decimalValue > _roundLimitMin) ? (short)Math.Round(decimalValue, _precision) : (short)(decimalValue >= 0 ? (long)(decimalValue * _level + mid) / (decimal)_level : (long)(decimalValue * _level - mid) / (decimal)_level);
                }
            }
            else
            {
                decimal scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    decimal decimalValue = values[i];
                    // Precision -2 on 4950m: 49.5m + 0.5m = 50 → 5000.
                    res[i] = (short)(decimalValue >= 0 ? (long)(decimalValue / scale + mid) * _level : (long)(decimalValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Rounds decimal values into sbyte, with the same range guard on the whole-number and
        /// positive paths.
        /// </summary>
        internal override unsafe void ApplyValues(decimal* values, sbyte* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            decimal nullValue = allowNull ? this.Columns[0].NullValue.DecimalValue : decimal.Zero;
            sbyte resNullValue = allowNull ? this.Result.NullValue.SByteValue : (sbyte)0;
            decimal mid = (decimal)_mid;

            if (_level == 0)
            {
                // round 结果为 sbyte （和decimal 分支相似，只是res 数据类型为 sbyte）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    decimal decimalValue = values[i];
                    // In range, -127.5m → -128.0m → -128, the lowest sbyte.
                    res[i] = !(decimalValue < _roundLimitMax && decimalValue > _roundLimitMin) ? (sbyte)Math.Round(decimalValue, _precision) : decimalValue >= 0 ? (sbyte)(long)(decimalValue + mid) : (sbyte)(long)(decimalValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    decimal decimalValue = values[i];
                    // Precision 1 on 0.96m: 9.6m + 0.5m = 10.1m → 10 → 1m, stored as 1.
                    res[i] = !(decimalValue < _roundLimitMax && decimalValue > _roundLimitMin) ? (sbyte)Math.Round(decimalValue, _precision) : (sbyte)(decimalValue >= 0 ? (long)(decimalValue * _level + mid) / (decimal)_level : (long)(decimalValue * _level - mid) / (decimal)_level);
                }
            }
            else
            {
                decimal scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    decimal decimalValue = values[i];
                    // Precision -1 on 44.9m: 4.49m + 0.5m = 4.99m → 4 → 40.
                    res[i] = (sbyte)(decimalValue >= 0 ? (long)(decimalValue / scale + mid) * _level : (long)(decimalValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Rounds decimal values into byte, with the same range guard on the whole-number and
        /// positive paths.
        /// </summary>
        internal override unsafe void ApplyValues(decimal* values, byte* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            decimal nullValue = allowNull ? this.Columns[0].NullValue.DecimalValue : decimal.Zero;
            byte resNullValue = allowNull ? this.Result.NullValue.ByteValue : (byte)0;
            decimal mid = (decimal)_mid;

            if (_level == 0)
            {
                // round 结果为 byte （和decimal 分支相似，只是res 数据类型为 byte）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    decimal decimalValue = values[i];
                    // In range, 254.5m → 255.0m → 255. 255.5m rounds to 256, which narrows to 0 in
                    // an unchecked context.
                    res[i] = !(decimalValue < _roundLimitMax && decimalValue > _roundLimitMin) ? (byte)Math.Round(decimalValue, _precision) : decimalValue >= 0 ? (byte)(long)(decimalValue + mid) : (byte)(long)(decimalValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    decimal decimalValue = values[i];
                    // Precision 2 on 2.555m: 255.5m + 0.5m = 256 → 2.56m, which the byte cast
                    // truncates to 2.
                    res[i] = !(decimalValue < _roundLimitMax && decimalValue > _roundLimitMin) ? (byte)Math.Round(decimalValue, _precision) : (byte)(decimalValue >= 0 ? (long)(decimalValue * _level + mid) / (decimal)_level : (long)(decimalValue * _level - mid) / (decimal)_level);
                }
            }
            else
            {
                decimal scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    decimal decimalValue = values[i];
                    // Precision -2 on 250m: 2.5m + 0.5m = 3 → 300, which is stored as 44 in an
                    // unchecked context.
                    res[i] = (byte)(decimalValue >= 0 ? (long)(decimalValue / scale + mid) * _level : (long)(decimalValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Rounds decimal values into char code units, with the same range guard on the
        /// whole-number and positive paths.
        /// </summary>
        internal override unsafe void ApplyValues(decimal* values, char* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            decimal nullValue = allowNull ? this.Columns[0].NullValue.DecimalValue : decimal.Zero;
            char resNullValue = allowNull ? this.Result.NullValue.CharValue : '\0';
            decimal mid = (decimal)_mid;

            if (_level == 0)
            {
                // round 结果为 char （和decimal 分支相似，只是res 数据类型为 char）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    decimal decimalValue = values[i];
                    // In range, 47.5m → 48.0m → 48, stored as '0'.
                    res[i] = !(decimalValue < _roundLimitMax && decimalValue > _roundLimitMin) ? (char)Math.Round(decimalValue, _precision) : decimalValue >= 0 ? (char)(long)(decimalValue + mid) : (char)(long)(decimalValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    decimal decimalValue = values[i];
                    // Precision 1 on 48.05m: 480.5m + 0.5m = 481 → 48.1m, truncated to 48 and
                    // stored as '0'.
                    res[i] = !(decimalValue < _roundLimitMax && decimalValue > _roundLimitMin) ? (char)Math.Round(decimalValue, _precision) : (char)(decimalValue >= 0 ? (long)(decimalValue * _level + mid) / (decimal)_level : (long)(decimalValue * _level - mid) / (decimal)_level);
                }
            }
            else
            {
                decimal scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    decimal decimalValue = values[i];
                    // Precision -1 on 48m: 4.8m + 0.5m = 5.3m → 5 → 50, stored as '2'.
                    res[i] = (char)(decimalValue >= 0 ? (long)(decimalValue / scale + mid) * _level : (long)(decimalValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Rounds decimal values into double. The positive path converts its decimal quotient with
        /// an explicit double cast.
        /// </summary>
        internal override unsafe void ApplyValues(decimal* values, double* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            decimal nullValue = allowNull ? this.Columns[0].NullValue.DecimalValue : decimal.Zero;
            double resNullValue = allowNull ? this.Result.NullValue.DoubleValue : 0;
            decimal mid = (decimal)_mid;

            if (_level == 0)
            {
                // round 结果为 double （和decimal 分支相似，只是res 数据类型为 double）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    decimal decimalValue = values[i];
                    // In range the long result widens to double, for example 1.5m → 2.0m → 2 →
                    // 2.0. Out of range, Math.Round's decimal is converted to double.
                    res[i] = !(decimalValue < _roundLimitMax && decimalValue > _roundLimitMin) ? (double)Math.Round(decimalValue, _precision) : decimalValue >= 0 ? (long)(decimalValue + mid) : (long)(decimalValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    decimal decimalValue = values[i];
                    // Precision 3 on 0.0005m: 0.5m + 0.5m = 1 → 0.001m, converted to the double
                    // nearest 0.001.
                    res[i] = !(decimalValue < _roundLimitMax && decimalValue > _roundLimitMin) ? (double)Math.Round(decimalValue, _precision) : (double)(decimalValue >= 0 ? (long)(decimalValue * _level + mid) / (decimal)_level : (long)(decimalValue * _level - mid) / (decimal)_level);
                }
            }
            else
            {
                decimal scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    decimal decimalValue = values[i];
                    // Precision -3 on 500m: 0.5m + 0.5m = 1 → 1000, stored as 1000.0.
                    res[i] = (long)(decimalValue >= 0 ? (long)(decimalValue / scale + mid) * _level : (long)(decimalValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// Rounds decimal values into float, with the same range guard on the whole-number and
        /// positive paths.
        /// </summary>
        internal override unsafe void ApplyValues(decimal* values, float* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            decimal nullValue = allowNull ? this.Columns[0].NullValue.DecimalValue : decimal.Zero;
            float resNullValue = allowNull ? this.Result.NullValue.SingleValue : 0;
            decimal mid = (decimal)_mid;

            if (_level == 0)
            {
                // round 结果为 float （和decimal 分支相似，只是res 数据类型为 float）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    decimal decimalValue = values[i];
                    // In range, -0.5m → -1.0m → -1, stored as -1f.
                    res[i] = !(decimalValue < _roundLimitMax && decimalValue > _roundLimitMin) ? (float)Math.Round(decimalValue, _precision) : decimalValue >= 0 ? (long)(decimalValue + mid) : (long)(decimalValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    decimal decimalValue = values[i];
                    // Precision 1 on 2.25m: 22.5m + 0.5m = 23 → 2.3m, converted to the float
                    // nearest 2.3.
                    res[i] = !(decimalValue < _roundLimitMax && decimalValue > _roundLimitMin) ? (float)Math.Round(decimalValue, _precision) : (float)(decimalValue >= 0 ? (long)(decimalValue * _level + mid) / (decimal)_level : (long)(decimalValue * _level - mid) / (decimal)_level);
                }
            }
            else
            {
                decimal scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    decimal decimalValue = values[i];
                    // Precision -1 on -2.25m: -0.225m - 0.5m = -0.725m → 0 → 0, stored as 0f.
                    res[i] = (long)(decimalValue >= 0 ? (long)(decimalValue / scale + mid) * _level : (long)(decimalValue / scale - mid) * _level);
                }
            }
        }
        /// <summary>
        /// decimal in and decimal out. Apart from mid, every value stays in decimal or long from
        /// input to result.
        /// </summary>
        internal override unsafe void ApplyValues(decimal* values, decimal* res, long count)
        {
            bool allowNull = (this.AllowNull && this.Columns[0].AllowNull);
            decimal nullValue = allowNull ? this.Columns[0].NullValue.DecimalValue : decimal.Zero;
            decimal resNullValue = allowNull ? this.Result.NullValue.DecimalValue : decimal.Zero;
            decimal mid = (decimal)_mid;

            if (_level == 0)
            {
                // round 结果为 decimal （和decimal 分支相似）
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }

                    decimal decimalValue = values[i];
                    // In range the long result converts back to decimal, for example 2.5m → 3.
                    // Outside the long bounds, Math.Round keeps the value in decimal and rounds
                    // midpoints to even.
                    res[i] = !(decimalValue < _roundLimitMax && decimalValue > _roundLimitMin) ? Math.Round(decimalValue, _precision) : decimalValue >= 0 ? (long)(decimalValue + mid) : (long)(decimalValue - mid);
                }

            }
            else if (_precision > 0)
            {
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    decimal decimalValue = values[i];
                    // Precision 2 on 1.245m: 124.5m + 0.5m = 125 → 1.25m, while the fallback
                    // Math.Round(1.245m, 2) would give 1.24m, so the two paths treat midpoints
                    // differently.
                    res[i] = !(decimalValue < _roundLimitMax && decimalValue > _roundLimitMin) ? Math.Round(decimalValue, _precision) : (decimalValue >= 0 ? (long)(decimalValue * _level + mid) / (decimal)_level : (long)(decimalValue * _level - mid) / (decimal)_level);
                }
            }
            else
            {
                decimal scale = _level;
                for (int i = 0; i < count && !IsAborted; ++i)
                {
                    if (allowNull && nullValue == values[i])
                    {
                        res[i] = resNullValue;
                        continue;
                    }
                    decimal decimalValue = values[i];
                    // Precision -1 on 1234.5m: 123.45m + 0.5m = 123.95m → 123 → 1230, stored as
                    // 1230m.
                    res[i] = (long)(decimalValue >= 0 ? (long)(decimalValue / scale + mid) * _level : (long)(decimalValue / scale - mid) * _level);
                }
            }
        }
        #endregion
    }
}
