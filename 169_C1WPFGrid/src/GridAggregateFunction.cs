using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace C1.WPF.Grid
{
    /// <summary>
    /// Provides base class for aggregate functions to calculate values in <see cref="C1.WPF.Grid.BrateTra"/> column footer.
    /// </summary>
    public class GridAggregateFunction
    {
        /// <summary>
        /// Matches "{value}" or "{0}" with an optional ":format" suffix of word characters, such as
        /// "{value:N2}"; group 2 holds the suffix including its colon.
        /// </summary>
        static Regex regex = new Regex(@"\{(?<name>value|0)(?<format>:\w*)?\}");
        /// <summary>
        /// Gets or sets the text to display in aggregated row.
        /// Set to null or empty string to display aggregate function caption.
        /// </summary>
        public string Caption { get; set; }

        /// <summary>
        /// Gets or sets the built-in aggregate function.
        /// </summary>
        public GridAggregate Aggregate { get; set; } = GridAggregate.Custom;

        /// <summary>
        /// Gets the value that determined whether aggregated value is numeric of formatted text.
        /// Returns false if <see cref="C1.WPF.Grid.GridAggregateFunction"/> equals "Count", true otherwise.
        /// </summary>
        public virtual bool IsNumeric => Aggregate != GridAggregate.Count;
        /// <summary>
        /// Provides function to calculate the aggregate value.
        /// </summary>
        /// <param name="column"><see cref="C1.WPF.Grid.GridColumn"/> for which to aggregate.</param>
        /// <param name="rows">Collection of <see cref="C1.WPF.Grid.GridRow"/> to aggregate.</param>
        /// <returns>Aggregated value.</returns>
        public virtual double GetValue(GridColumn column, IEnumerable<GridRow> rows)
        {
            // Tally computes in decimal; the cast to double may lose precision for very large or
            // very precise sums.
            return (double)Tally.GetValue(column, rows, this.Aggregate);
        }

        /// <summary>
        /// Builds footer text by rewriting every "{value}" or "{0}" placeholder in the caption into
        /// a composite format item for the computed value.
        /// </summary>
        internal string GetText(GridColumn column, IEnumerable<GridRow> rows)
        {
            var value = this.GetValue(column, rows);
            // Every match becomes "{0...}", so a caption like "Total: {value}" with column format
            // "N2" turns into "Total: {0:N2}" before string.Format runs.
            return string.Format(regex.Replace(GetCaption(), match =>
                {
                    // Column format applies only when the placeholder carries none of its own.
                    var format = string.IsNullOrWhiteSpace(column.Format) ? "" : ":" + column.Format;
                    if(match.Groups[2].Success)
                    {
                        // A placeholder format overrides the column format; "{value:}" keeps the
                        // bare colon, which yields "{0:}".
                        format = match.Groups[2].Value;
                    }
                    return "{0" + format + "}";
                }), value);
        }

        /// <summary>
        /// An explicit caption wins; otherwise a localized caption is chosen by aggregate kind.
        /// </summary>
        private string GetCaption()
        {
            if (!string.IsNullOrWhiteSpace(this.Caption))
                return this.Caption;
            switch (this.Aggregate)
            {
                // None shows nothing, so the value is computed but never displayed.
                case GridAggregate.None:
                    return "";
                case GridAggregate.Sum:
                    return Resources.Resources.SumCaption;
                case GridAggregate.Count:
                    return Resources.Resources.CountCaption;
                case GridAggregate.Average:
                    return Resources.Resources.AverageCaption;
                case GridAggregate.Maximum:
                    return Resources.Resources.MaximumCaption;
                case GridAggregate.Minimum:
                    return Resources.Resources.MinimumCaption;
                case GridAggregate.Range:
                    return Resources.Resources.RangeCaption;
                case GridAggregate.Std:
                    return Resources.Resources.StdCaption;
                case GridAggregate.Var:
                    return Resources.Resources.VarCaption;
                case GridAggregate.StdPop:
                    return Resources.Resources.StdPopCaption;
                case GridAggregate.VarPop:
                    return Resources.Resources.VarPopCaption;
            }
            // Custom and any unlisted kind fall back to the bare value.
            return "{value}";
        }

        /// <summary>
        /// Serves as the hash function.
        /// </summary>
        /// <returns>Hash code for the current object.</returns>
        public override int GetHashCode()
        {
            // Built-in functions hash by kind so that equal instances share a hash code; Custom
            // functions keep reference identity.
            if (this.Aggregate == GridAggregate.Custom)
                return base.GetHashCode();
            else
                return this.Aggregate.GetHashCode();
        }

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <param name="obj">The <see cref="T:System.Object"/> to compare with the current <see cref="T:System.Object"/>.</param>
        /// <returns>true if the specified object  is equal to the current object; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            // Two non-Custom functions with the same Aggregate are equal even when their captions
            // differ; a Custom function equals only itself.
            if (this.Aggregate != GridAggregate.Custom)
            {
                GridAggregateFunction other = obj as GridAggregateFunction;
                if (other != null)
                    return other.Aggregate == this.Aggregate;
            }
            // Also reached when obj is null or not a GridAggregateFunction.
            return base.Equals(obj);
        }

        /// <summary>
        /// Gets an instance of <see cref="C1.WPF.Grid.GridAggregateFunction"/> that calculates sum of numeric column values.
        /// </summary>
        public static GridAggregateFunction Sum { get; } = new GridAggregateFunction() { Aggregate = GridAggregate.Sum };

        /// <summary>
        /// Gets an instance of <see cref="C1.WPF.Grid.GridAggregateFunction"/> that calculates count of numeric column values.
        /// </summary>
        public static GridAggregateFunction Count { get; } = new GridAggregateFunction() { Aggregate = GridAggregate.Count };

        /// <summary>
        /// Gets an instance of <see cref="C1.WPF.Grid.GridAggregateFunction"/> that calculates average of numeric column values.
        /// </summary>
        public static GridAggregateFunction Average { get; } = new GridAggregateFunction() { Aggregate = GridAggregate.Average };

        /// <summary>
        /// Gets an instance of <see cref="C1.WPF.Grid.GridAggregateFunction"/> that calculates maximum of numeric column values.
        /// </summary>
        public static GridAggregateFunction Maximum { get; } = new GridAggregateFunction() { Aggregate = GridAggregate.Maximum };

        /// <summary>
        /// Gets an instance of <see cref="C1.WPF.Grid.GridAggregateFunction"/> that calculates minimum of numeric column values.
        /// </summary>
        public static GridAggregateFunction Minimum { get; } = new GridAggregateFunction() { Aggregate = GridAggregate.Minimum };

        /// <summary>
        /// Gets an instance of <see cref="C1.WPF.Grid.GridAggregateFunction"/> that calculates range of numeric column values.
        /// </summary>
        public static GridAggregateFunction Range { get; } = new GridAggregateFunction() { Aggregate = GridAggregate.Range };

        /// <summary>
        /// Gets an instance of <see cref="C1.WPF.Grid.GridAggregateFunction"/> that calculates standard deviation of numeric column values.
        /// </summary>
        public static GridAggregateFunction Std { get; } = new GridAggregateFunction() { Aggregate = GridAggregate.Std };

        /// <summary>
        /// Gets an instance of <see cref="C1.WPF.Grid.GridAggregateFunction"/> that calculates the variance of numeric column values.
        /// </summary>
        public static GridAggregateFunction Var { get; } = new GridAggregateFunction() { Aggregate = GridAggregate.Var };

        /// <summary>
        /// Gets an instance of <see cref="C1.WPF.Grid.GridAggregateFunction"/> that calculates standard deviation of numeric values as if the values are population.
        /// </summary>
        public static GridAggregateFunction StdPop { get; } = new GridAggregateFunction() { Aggregate = GridAggregate.StdPop };

        /// <summary>
        /// Gets an instance of <see cref="C1.WPF.Grid.GridAggregateFunction"/> that calculates the variance of numeric values as if the values are population.
        /// </summary>
        public static GridAggregateFunction VarPop { get; } = new GridAggregateFunction() { Aggregate = GridAggregate.VarPop };


    }
}
