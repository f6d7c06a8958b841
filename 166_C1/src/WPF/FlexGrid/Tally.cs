/*
 * Computes an aggregate over the cells of a range as a decimal. Custom aggregates go to the grid's
 * OnCustomAggregate, and the Result left on the event args is returned. For the others, one pass
 * over the cells collects minimum, maximum, sum, count and, for variance and deviation, the sum of
 * squares. The switch then derives the requested figure from those values.
 */
using System;

namespace C1.WPF.FlexGrid
{
    internal static class Tally
    {
        internal static decimal GetValue(BrateTra grid, Aggregate agg, CellRange rng)
        {
            if (agg == Aggregate.Custom)
            {
                CustomAggregateEventArgs e = new CustomAggregateEventArgs(grid.Cells, rng);
                grid.OnCustomAggregate(e);
                return e.Result;
            }
            else
            {
                decimal min = (0.0M);
                decimal max = (0.0M);
                decimal sqr = (0.0M);
                decimal total = (0.0M);
                decimal count = (0.0M);
                // The sum of squares is gathered only for the four aggregates that need it.
                bool calcSqr = agg == Aggregate.Std
                    || agg == Aggregate.Var
                    || agg == Aggregate.StdPop
                    || agg == Aggregate.VarPop;
                foreach (CellRange r in rng.Cells)
                {
                    if (grid.IsRangeValid(r))
                    {
                        Row row = grid.Rows[r.Row];
                        Column col = grid.Columns[r.Column];
                        // Only valid cells that the grid includes in aggregates take part.
                        if (grid.IncludeInAggregate(row, col))
                        {
                            object value = row.GetDataRaw(col);
                            // Empty strings and dates count as no value, and booleans count as 1
                            // or 0.
                            if (Object.Equals(value, String.Empty))
                                value = null;
                            if (value is bool)
                                value = (bool)value ? 1 : 0;
                            if (value is DateTime)
                                value = null;
                            if (value != null && grid.TryChangeType(ref value, typeof(decimal)))
                            {
                                decimal x = (decimal)value;
                                // While count is still zero, the value seeds both min and max.
                                if (count == (0.0M))
                                    min = max = x;
                                if (x < min)
                                    min = x;
                                if (x > max)
                                    max = x;
                                total += x;
                                if (calcSqr)
                                    sqr += x * x;
                            }
                            // count grows for every included cell, numeric or not, so values 2 and
                            // 4 plus one empty cell give count 3 and mean 2.
                            count++;
                        }
                    }
                }
                // No cells gives a mean of 0 instead of a division by zero.
                decimal mean = count == (0.0m) ? (0.0m) : total / count;
                switch (agg)
                {
                    case Aggregate.Average:
                        return mean;
                    case Aggregate.Count:
                        return count;
                    case Aggregate.Maximum:
                        return max;
                    case Aggregate.Minimum:
                        return min;
                    case Aggregate.Range:
                        return max - min;
                    case Aggregate.Sum:
                        return total;
                    case Aggregate.VarPop:
                        // Population variance is the mean of squares minus the squared mean: for 2
                        // and 4, sqr is 20, count is 2 and mean is 3, so 10 − 9 = 1. A single
                        // value or none gives 0.
                        return count <= (1.0m) ? (0.0m) : (sqr / count - mean * mean);
                    case Aggregate.StdPop:
                        // The square root goes through double because Math.Sqrt has no decimal
                        // overload.
                        return count <= (1.0m) ? (0.0m) : (decimal)Math.Sqrt((double)(sqr / count - mean * mean));
                    case Aggregate.Var:
                        // Sample variance scales the population figure by count/(count − 1), so 2
                        // and 4 give 1 · 2 / 1 = 2.
                        return count <= (1.0m) ? (0.0m) : ((sqr / count - mean * mean) * count / (count - (1.0m)));
                    case Aggregate.Std:
                        return count <= (1.0m) ? (0.0m) : (decimal)Math.Sqrt((double)((sqr / count - mean * mean) * count / (count - (1.0m))));
                    default:
                        return (0.0m);
                }
            }
        }
    }
}
