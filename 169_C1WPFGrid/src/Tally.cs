/*
 * Computes a footer statistic for one column over a set of grid rows, returned as a decimal. The
 * two-argument GetValue takes the aggregate kind from the column itself and hands off to the
 * three-argument overload. That overload reads each row's cell once, keeping a count, sum,
 * minimum, maximum and, for the variance kinds, a sum of squares. It then picks the result by
 * aggregate kind.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using C1.WPF.Core;
using C1.WPF.DateTimeEditors;
using C1.WPF.Grid.Resources;

namespace C1.WPF.Grid
{
    /// <summary>
    /// Helper class that calculates aggregate values (count, sum, min, max, etc.) over grid rows.
    /// </summary>
    internal static class Tally
    {
        internal static decimal GetValue(GridColumn c, IEnumerable<GridRow> rows)
        {
            var agg = c.Aggregate;
            return GetValue(c, rows, agg);
        }
        internal static decimal GetValue(GridColumn column, IEnumerable<GridRow> rows, GridAggregate agg)
        {
            // All five accumulators start at zero, so an empty row set yields 0 for every
            // aggregate kind.
            decimal count = 0;
            decimal sum = 0;
            decimal sumsq = 0;
            decimal min = 0;
            decimal max = 0;
            bool hasValue = false;
            bool isStd = false;
            switch (agg)
            {
                case GridAggregate.Std:
                case GridAggregate.Var:
                case GridAggregate.StdPop:
                case GridAggregate.VarPop:
                    isStd = true;
                    break;
            }

            foreach (var row in rows)
            {
                // treat empty strings as empty cells
                var val = row.GetCellValue(GridCellType.Cell, column);
                if (object.Equals(val, string.Empty))
                {
                    val = null;
                }
                if (val is bool)
                {
                    // Booleans count as 1 and 0, so Sum over a bool column gives the number of
                    // true cells.
                    val = (bool)val ? 1 : 0;
                }
                if (val is DateTime)
                {
                    val = null; // skip dates
                }
                // count/aggregate
                if (val != null && TryConvertToDecimal(ref val))
                {
                    var d = (decimal)val;
                    // The first numeric value seeds both min and max. With no numeric value they
                    // stay 0, so Minimum, Maximum and Range return 0.
                    if (!hasValue)
                    {
                        min = max = d;
                        hasValue = true;
                    }
                    if (d < min)
                    {
                        min = d;
                    }
                    if (d > max)
                    {
                        max = d;
                    }
                    sum += d;
                    if (isStd)
                    {
                        sumsq += d * d;
                    }
                }
                // Every row is counted, including rows whose value is null or not numeric. Count
                // and the Average divisor include them, so values 2, null, 4 average to 2.
                count++;
            }
            var avg = count == 0 ? 0 : sum / count;
            // apply aggregate
            switch (agg)
            {
                case GridAggregate.Average:
                    return avg;
                case GridAggregate.Count:
                    return count;
                case GridAggregate.Maximum:
                    return max;
                case GridAggregate.Minimum:
                    return min;
                case GridAggregate.Range:
                    return max - min;
                case GridAggregate.Sum:
                    return sum;
                case GridAggregate.VarPop:
                    // Variance is the mean of squares minus the squared mean. For 2 and 4: sumsq
                    // 20, count 2, avg 3, so VarPop is 1 and Var is 1·2/1 = 2.
                    return count > 1 ? (sumsq / count) - (avg * avg) : 0;
                case GridAggregate.StdPop:
                    // The square root is taken in double because decimal has no Sqrt, then cast
                    // back.
                    return count > 1 ? (decimal)Math.Sqrt((double)((sumsq / count) - (avg * avg))) : 0;
                case GridAggregate.Var:
                    return count > 1 ? ((sumsq / count) - (avg * avg)) * count / (count - 1) : 0;
                case GridAggregate.Std:
                    return count > 1 ? (decimal)Math.Sqrt((double)(((sumsq / count) - (avg * avg)) * count / (count - 1))) : 0;
            }
            // None, Custom and any unlisted kind give 0.
            return 0;
        }

        /// <summary>
        /// On success val is replaced by its decimal form. Strings are parsed with
        /// decimal.TryParse, and any other type returns false with val unchanged.
        /// </summary>
        private static bool TryConvertToDecimal(ref object val)
        {
            if (val is decimal)
            {
                return true;
            }
            var type = val.GetType();
            if (TypeEx.IsNumeric(type))
            {
                val = Convert.ToDecimal(val);
                return true;
            }
            if(type == typeof(string))
            {
                decimal dec;
                if(decimal.TryParse((string)val, out dec))
                {
                    val = dec;
                    return true;
                }
            }
            return false;
        }
    }
}
