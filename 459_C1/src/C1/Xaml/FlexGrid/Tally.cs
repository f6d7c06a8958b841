/*
 * Computes one decimal aggregate over a grid cell range. Custom aggregates are passed to the
 * grid's custom-aggregate handler, which supplies the result. Standard aggregates walk each cell
 * in the range and keep only valid cells that the grid includes in aggregates. Each kept value is
 * converted to decimal and added to running count, sum, minimum, maximum and, for the statistical
 * kinds, a sum of squares that the final result is derived from.
 */
using System;

namespace C1.Xaml.FlexGrid
{
    static internal class Tally
    {
        static internal decimal GetValue(BrateTra grid, Aggregate agg, CellRange rng)
        {
            // custom aggregates
            if (agg == Aggregate.Custom)
            {
                var e = new CustomAggregateEventArgs(grid.Cells, rng);
                grid.OnCustomAggregate(e);
                return e.Result;
            }

            // standard aggregates
            decimal min = 0, max = 0, val, cnt = 0, sum = 0, sum2 = 0;
            bool stats = false;
            // Only the four variance and deviation kinds need the sum of squares, so it is
            // accumulated just for them.
            switch (agg)
            {
                case Aggregate.Std:
                case Aggregate.Var:
                case Aggregate.StdPop:
                case Aggregate.VarPop:
                    stats = true;
                    break;
            }
            foreach (CellRange r in rng.Cells)
            {
                if (grid.IsRangeValid(r))
                {
                    var row = grid.Rows[r.Row];
                    var col = grid.Columns[r.Column];
                    if (grid.IncludeInAggregate(row, col))
                    {
                        // get value
                        var c = row.GetDataRaw(col);

                        // empty values, not supported
                        if (c != null && System.Object.Equals(c, String.Empty))
                        {
                            c = null;
                        }

                        // handle booleans as 0 or 1
                        if (c is bool)
                        {
                            // Booleans count as 1 or 0, so Sum over a checkbox column gives the
                            // number of checked cells; empty strings and dates are dropped
                            // instead.
                            c = (bool)c ? 1 : 0;
                        }

                        // ignore DateTime
                        if (c is DateTime)
                        {
                            c = null;
                        }

                        // process value
                        if (c != null && grid.TryChangeType(ref c, typeof(decimal)))
                        {
                            // cnt grows for every included cell even when its value is null or
                            // fails to convert, so Count and the averages divide by all included
                            // cells, not only numeric ones.
                            val = (decimal)c;
                            if (cnt == 0) max = min = val;
                            if (val < min) min = val;
                            if (val > max) max = val;
                            sum += val;
                            if (stats) sum2 += val * val;
                        }

                        // update counter
                        cnt++;
                    }
                }
            }

            // calculate aggregate
            var avg = cnt == 0 ? 0 : sum / cnt;
            switch (agg)
            {
                case Aggregate.Average:
                    return avg;
                case Aggregate.Count:
                    return cnt;
                case Aggregate.Maximum:
                    return max;
                case Aggregate.Minimum:
                    return min;
                case Aggregate.Range:
                    return max - min;
                case Aggregate.Sum:
                    return sum;
                case Aggregate.VarPop:
                    // Population variance is the mean of squares minus the squared mean: values 2
                    // and 4 give sum2 20, cnt 2 and avg 3, so 20/2 - 9 = 1.
                    return cnt > 1 ? sum2 / cnt - avg * avg : 0;
                case Aggregate.StdPop:
                    return cnt > 1 ? (decimal)Math.Sqrt((double)(sum2 / cnt - avg * avg)) : 0;
                // sample variance
                case Aggregate.Var:
                    // Sample variance rescales by cnt/(cnt-1): for 2 and 4 that is 1 * 2 / 1 = 2,
                    // and Std takes its square root through double, about 1.414.
                    return cnt > 1 ? (sum2 / cnt - avg * avg) * cnt / (cnt - 1) : 0;
                // sample standard deviation
                case Aggregate.Std:
                    return cnt > 1 ? (decimal)Math.Sqrt((double)((sum2 / cnt - avg * avg) * cnt / (cnt - 1))) : 0;
            }

            // can't get here
            return 0;
        }
    }
}
