using System;
using System.Collections.Generic;
#if WINDOWS_UWP
using C1.UWP.Core;
namespace C1.UWP.Grid
#else
using C1.WPF.Core;
namespace C1.WPF.Grid
#endif
{
    internal static class Tally
    {
        internal static decimal GetValue(GridColumn c, IEnumerable<GridRow> rows)
        {
            GridAggregate tt = c.Aggregate;

            decimal minimum = 0;
            decimal maximum = 0;
            decimal sum = 0;
            decimal sumSq = 0;
            decimal count = 0;
            var extendedRange = false;
            var hasValue = false;

            if (tt == GridAggregate.VarPop ||
                tt == GridAggregate.StdPop ||
                tt == GridAggregate.Var ||
                tt == GridAggregate.Std)
            {
                extendedRange = true;
            }

            foreach (var cr in rows)
            {
                var value = cr.GetCellValue(GridCellType.Cell, c);
                // Empty strings count as blanks, not as parse failures.
                if (object.Equals(value, string.Empty))
                {
                    value = null;
                }
                if (value is bool)
                {
                    // Booleans count as 1 and 0, so Sum over a check column gives the number of
                    // checked rows.
                    value = (bool)value ? 1 : 0;
                }
                if (value is DateTime)
                {
                    // Dates are left out of numeric aggregates but still add to count below.
                    value = null;
                }

                if (value != null && TryConvertToDecimal(ref value))
                {
                    decimal numVal = (decimal)value;

                    // The first numeric value seeds both extremes; without this a set of
                    // all-positive values would report a minimum of 0.
                    if (!hasValue)
                    {
                        maximum = minimum = numVal;
                        hasValue = true;
                    }

                    if (numVal < minimum)
                    {
                        minimum = numVal;
                    }
                    if (numVal > maximum)
                    {
                        maximum = numVal;
                    }
                    sum = sum + numVal;
                    if (extendedRange)
                        sumSq = sumSq + (numVal * numVal);
                }
                // Every row is counted, blanks and non-numeric values included, so Average divides
                // by all rows: values 2, 4 and one blank give 6 / 3 = 2.
                count++;
            }

            var avg = count == 0 ? 0 : sum / count;
            var result = 0m;
            switch (tt)
            {
                case GridAggregate.Average:
                    result = avg;
                    break;
                case GridAggregate.Count:
                    result = count;
                    break;
                case GridAggregate.Maximum:
                    result = maximum;
                    break;
                case GridAggregate.Minimum:
                    result = minimum;
                    break;
                case GridAggregate.Range:
                    result = maximum - minimum;
                    break;
                case GridAggregate.Sum:
                    result = sum;
                    break;
                case GridAggregate.VarPop:
                    // Population variance as mean of squares minus squared mean: values 2 and 4
                    // give 10 - 9 = 1.
                    result = count > 1 ? sumSq / count - avg * avg : 0;
                    break;
                case GridAggregate.StdPop:
                    // Computed in double because decimal has no square root; a single row returns
                    // 0.
                    result = count > 1 ? (decimal)Math.Sqrt((double)(sumSq / count - avg * avg)) : 0;
                    break;
                case GridAggregate.Var:
                    // Sample variance scales the population value by count / (count - 1): values 2
                    // and 4 give 1 * 2 / 1 = 2.
                    result = count > 1 ? (sumSq / count - avg * avg) * count / (count - 1) : 0;
                    break;
                case GridAggregate.Std:
                    result = count > 1 ? (decimal)Math.Sqrt((double)((sumSq / count - avg * avg) * count / (count - 1))) : 0;
                    break;
                case GridAggregate.None:
                default:
                    break;
            }

            return result;
        }

        private static bool TryConvertToDecimal(ref object val)
        {
            if (val is decimal)
            {
                return true;
            }

            // val is non-null here; the caller checks for null first.
            Type t = val.GetType();
            if (t.IsNumeric())
            {
                val = Convert.ToDecimal(val);
                return true;
            }
            if (t == typeof(string))
            {
                decimal result;
                // Parses with the current culture's number format.
                if (decimal.TryParse((string)val, out result))
                {
                    val = result;
                    return true;
                }
            }
            return false;
        }
    }
}
