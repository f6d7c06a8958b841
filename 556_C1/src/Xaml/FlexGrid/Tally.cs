/*
 * Computes one aggregate value over a cell range of the grid. Custom aggregates are handed to the
 * grid's CustomAggregate handler, which supplies the result. For the others, one pass gathers the
 * minimum, maximum, sum, count and, for the variance kinds, the sum of squares, and a final switch
 * derives the requested result from them.
 */
using System;

namespace C1.Xaml.FlexGrid
{
    //---------------------------------------------------------------
    // Tally gets aggregate values for a specific range.
    internal static class Tally
    {
        internal static decimal GetValue(BrateTra grid, Aggregate agg, CellRange rng)
        {
            if (agg == Aggregate.Custom)
            {
                // call custom handler
                var args = new CustomAggregateEventArgs(grid.Cells, rng);
                grid.OnCustomAggregate(args);
                return args.Result;
            }

            // initialize data (including VarPop, StdPop per issue #45)
            decimal min = 0, max = 0, sum = 0, rv = 0, total = 0, ssq = 0;
            bool calcVar = false;
            bool hasValue = false;
            switch(agg)
            {
                case Aggregate.Var:
                case Aggregate.Std:
                case Aggregate.VarPop:
                case Aggregate.StdPop:
                    calcVar = true;
                    break;
            }

            // tally values
            foreach (CellRange cr in rng.Cells)
            {
                int row = cr.Row, col = cr.Column;
                // Cells outside the grid's valid range are skipped and are not counted.
                if (grid.IsRangeValid(cr))
                {
                    var r = grid.Rows[row];
                    var c = grid.Columns[col];

                    // skip cells that shouldn't be included in aggregates
                    if (!grid.IncludeInAggregate(r, c))
                        continue;

                    // done if not a number (also done if empty, not in VB, though)
                    var val = r.GetDataRaw(c);
                    // An empty string counts as null, a bool as 1 or 0, and a DateTime is kept out
                    // of the numbers. Values that fail conversion to decimal add nothing to sum
                    // but are still counted in total.
                    if (object.Equals(val, string.Empty)) val = null; // act like VB
                    if (val is bool) val = (bool)val ? 1 : 0;         // act like VB in this particular combo!
                    if (val is DateTime) val = null;                  // #509975, forbid already at this level
                    if (val != null && grid.TryChangeType(ref val, typeof(decimal)))
                    {
                        // calculate things
                        var v = (decimal)val;
                        // Min and max are seeded from the first numeric value; with no numeric
                        // values they stay 0.
                        if (!hasValue)
                        {
                            min = max = v;
                            hasValue = true;
                        }
                        if (v < min) min = v;
                        if (v > max) max = v;
                        sum += v;

                        // add square for Variance
                        if (calcVar)
                        {
                            ssq += v * v;
                        }
                    }

                    // count even non-numbers
                    total++;
                }
            }
            // Divides by every counted cell, numeric or not. Example: the cells 2, "x" and 4 give
            // sum 6, total 3 and an average of 2.
            rv = total == 0 ? 0 : sum / total;

            // return total by default
            switch (agg)
            {
                case Aggregate.Average:
                    return rv;
                case Aggregate.Count:
                    return total;
                case Aggregate.Maximum:
                    return max;
                case Aggregate.Minimum:
                    return min;
                case Aggregate.Range:
                    return max - min;
                case Aggregate.Sum:
                    return sum;
                case Aggregate.VarPop:
                    // Population variance is computed as the mean of the squares minus the square
                    // of the mean. Example: 2 and 4 give ssq 20 and rv 3, so 20/2 - 9 = 1.
                    return total <= 1 ? 0 : (ssq / total - rv * rv);
                case Aggregate.StdPop:
                    return total <= 1 ? 0 : (decimal)Math.Sqrt((double)(ssq / total - rv * rv));
                case Aggregate.Var:
                    // Sample variance scales the population value by total/(total-1); for 2 and 4
                    // that is 1 * 2 / 1 = 2.
                    return total <= 1 ? 0 : (ssq / total - rv * rv) * total / (total - 1);
                case Aggregate.Std:
                    return total <= 1 ? 0 : (decimal)Math.Sqrt((double)((ssq / total - rv * rv) * total / (total - 1)));
            }

            // sorry!
            return 0;
        }       
    }   
}
