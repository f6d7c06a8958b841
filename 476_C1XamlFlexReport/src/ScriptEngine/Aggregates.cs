// Written from its callers: the aggregate functions the script names in ScriptAggregateInfo (Sum, Avg, Count, ...,
// WeightedAvg) stand in no file of this part. A script such as Sum(Amount) or Sum(Amount, "GroupName") finds the
// aggregate by name and calls its Value method with the unevaluated argument expressions; the aggregate walks the
// records of the data scope (the current one, or the named one) and evaluates the argument on each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

#if WINFORMS
namespace C1.Win.FlexReport.ScriptEngine
#else
namespace C1.Xaml.FlexReport.ScriptEngine
#endif
{
    /// <summary>The base of the aggregates: the walk over a data scope's records, and the result of the values.</summary>
    internal abstract class ScriptAggregate
    {
        public ReportScriptContextBase ScriptContext;

        /// <summary>The aggregate over the current data scope.</summary>
        public object Value(Expression arg)
        {
            return Aggregate(arg, null, null);
        }

        /// <summary>
        /// The aggregate with a second argument (the rank, percentile, paired series or weight) for the aggregates
        /// that take one, else over the named data scope.
        /// </summary>
        public object Value(Expression arg, Expression second)
        {
            return HasSecondArgument ? Aggregate(arg, second, null) : Aggregate(arg, null, second);
        }

        /// <summary>The aggregate with a second argument over the named data scope.</summary>
        public object Value(Expression arg, Expression second, Expression dataScope)
        {
            return Aggregate(arg, second, dataScope);
        }

        protected virtual bool HasSecondArgument
        {
            get { return false; }
        }

        /// <summary>Whether the second argument is evaluated on each record (true) or once (false).</summary>
        protected virtual bool SecondPerRecord
        {
            get { return false; }
        }

        private DataScope FindDataScope(Expression dataScopeExpression)
        {
            DataScope dataScope = ScriptContext.DataScope;
            if (dataScopeExpression == null)
                return dataScope;
            object ident = dataScopeExpression.Evaluate();
            string name = ident as string;
            while (dataScope != null)
            {
                if (name != null ? string.Compare(dataScope.Name, name, StringComparison.OrdinalIgnoreCase) == 0 : dataScope.Source == ident)
                    return dataScope;
                dataScope = dataScope.Parent;
            }
            throw new ScriptException(Strings.ScriptEngineDataScopeNotFound, ident);
        }

        private object Aggregate(Expression arg, Expression second, Expression dataScopeExpression)
        {
            DataScope scope = FindDataScope(dataScopeExpression);
            if (scope == null || scope.DataHandler == null)
                return null;
            object once = second != null && !SecondPerRecord ? second.Evaluate() : null;
            var values = new List<object>();
            var seconds = new List<object>();
            DataHandler dh = scope.DataHandler;
            using (new BookmarkHolder(dh))
            {
                dh.MoveFirst();
                while (!dh.EOF())
                {
                    object v = arg.Evaluate();
                    if (v != null && v != DBNull.Value)
                    {
                        values.Add(v);
                        if (second != null && SecondPerRecord)
                            seconds.Add(second.Evaluate());
                    }
                    dh.MoveNext();
                }
            }
            return Compute(values, SecondPerRecord ? (object)seconds : once);
        }

        /// <summary>The result of the non-null values (and of the second argument).</summary>
        protected abstract object Compute(List<object> values, object second);

        protected static List<double> Numbers(List<object> values)
        {
            var result = new List<double>(values.Count);
            foreach (var v in values)
            {
                if (v is bool b)
                    result.Add(b ? -1 : 0);
                else if (v is IConvertible c && !(v is string s && !double.TryParse(s, NumberStyles.Any, CultureInfo.CurrentCulture, out _)))
                    result.Add(c.ToDouble(CultureInfo.CurrentCulture));
            }
            return result;
        }

        protected static int Compare(object a, object b)
        {
            if (a is IConvertible && b is IConvertible && !(a is string) && !(b is string) && !(a is DateTime) && !(b is DateTime))
                return Convert.ToDouble(a, CultureInfo.InvariantCulture).CompareTo(Convert.ToDouble(b, CultureInfo.InvariantCulture));
            return Comparer<object>.Default.Compare(a, b);
        }

        protected static double Variance(List<double> x, bool population)
        {
            int n = x.Count;
            if (n == 0 || (!population && n < 2))
                return double.NaN;
            double mean = x.Average();
            double ss = x.Sum(v => (v - mean) * (v - mean));
            return ss / (population ? n : n - 1);
        }

        protected static List<KeyValuePair<object, int>> Frequencies(List<object> values)
        {
            var order = new List<object>();
            var counts = new Dictionary<object, int>();
            foreach (var v in values)
            {
                if (counts.TryGetValue(v, out int c))
                    counts[v] = c + 1;
                else
                {
                    counts[v] = 1;
                    order.Add(v);
                }
            }
            return order.Select(v => new KeyValuePair<object, int>(v, counts[v]))
                .OrderByDescending(kv => kv.Value).ToList();
        }
    }

    internal class SumAggregate : ScriptAggregate
    {
        protected override object Compute(List<object> values, object second)
        {
            return values.Count == 0 ? null : (object)Numbers(values).Sum();
        }
    }

    internal class MinAggregate : ScriptAggregate
    {
        protected override object Compute(List<object> values, object second)
        {
            object r = null;
            foreach (var v in values)
                if (r == null || Compare(v, r) < 0)
                    r = v;
            return r;
        }
    }

    internal class MaxAggregate : ScriptAggregate
    {
        protected override object Compute(List<object> values, object second)
        {
            object r = null;
            foreach (var v in values)
                if (r == null || Compare(v, r) > 0)
                    r = v;
            return r;
        }
    }

    internal class AvgAggregate : ScriptAggregate
    {
        protected override object Compute(List<object> values, object second)
        {
            var x = Numbers(values);
            return x.Count == 0 ? null : (object)x.Average();
        }
    }

    internal class CountAggregate : ScriptAggregate
    {
        protected override object Compute(List<object> values, object second)
        {
            return values.Count;
        }
    }

    internal class CountDistinctAggregate : ScriptAggregate
    {
        protected override object Compute(List<object> values, object second)
        {
            return values.Distinct().Count();
        }
    }

    internal class RangeAggregate : ScriptAggregate
    {
        protected override object Compute(List<object> values, object second)
        {
            var x = Numbers(values);
            return x.Count == 0 ? null : (object)(x.Max() - x.Min());
        }
    }

    internal class VarAggregate : ScriptAggregate
    {
        protected override object Compute(List<object> values, object second)
        {
            return Variance(Numbers(values), false);
        }
    }

    internal class VarPAggregate : ScriptAggregate
    {
        protected override object Compute(List<object> values, object second)
        {
            return Variance(Numbers(values), true);
        }
    }

    internal class StDevAggregate : ScriptAggregate
    {
        protected override object Compute(List<object> values, object second)
        {
            return Math.Sqrt(Variance(Numbers(values), false));
        }
    }

    internal class StDevPAggregate : ScriptAggregate
    {
        protected override object Compute(List<object> values, object second)
        {
            return Math.Sqrt(Variance(Numbers(values), true));
        }
    }

    internal class MedianAggregate : ScriptAggregate
    {
        protected override object Compute(List<object> values, object second)
        {
            var x = Numbers(values);
            if (x.Count == 0)
                return null;
            x.Sort();
            int n = x.Count;
            return n % 2 == 1 ? x[n / 2] : (x[n / 2 - 1] + x[n / 2]) / 2;
        }
    }

    internal class ModeAggregate : ScriptAggregate
    {
        protected override object Compute(List<object> values, object second)
        {
            var f = Frequencies(values);
            return f.Count == 0 ? null : f[0].Key;
        }
    }

    /// <summary>The nth largest value (n from 1).</summary>
    internal class NthLargestAggregate : ScriptAggregate
    {
        protected override bool HasSecondArgument { get { return true; } }

        protected override object Compute(List<object> values, object second)
        {
            int n = Convert.ToInt32(second, CultureInfo.InvariantCulture);
            var sorted = values.OrderByDescending(v => v, Comparer<object>.Create(Compare)).ToList();
            return n >= 1 && n <= sorted.Count ? sorted[n - 1] : null;
        }
    }

    /// <summary>The nth smallest value (n from 1).</summary>
    internal class NthSmallestAggregate : ScriptAggregate
    {
        protected override bool HasSecondArgument { get { return true; } }

        protected override object Compute(List<object> values, object second)
        {
            int n = Convert.ToInt32(second, CultureInfo.InvariantCulture);
            var sorted = values.OrderBy(v => v, Comparer<object>.Create(Compare)).ToList();
            return n >= 1 && n <= sorted.Count ? sorted[n - 1] : null;
        }
    }

    /// <summary>The nth most frequent value (n from 1).</summary>
    internal class NthMostFrequentAggregate : ScriptAggregate
    {
        protected override bool HasSecondArgument { get { return true; } }

        protected override object Compute(List<object> values, object second)
        {
            int n = Convert.ToInt32(second, CultureInfo.InvariantCulture);
            var f = Frequencies(values);
            return n >= 1 && n <= f.Count ? f[n - 1].Key : null;
        }
    }

    /// <summary>The value at a percentile (0 to 1), interpolated between the two nearest values.</summary>
    internal class PercentileAggregate : ScriptAggregate
    {
        protected override bool HasSecondArgument { get { return true; } }

        protected override object Compute(List<object> values, object second)
        {
            var x = Numbers(values);
            if (x.Count == 0)
                return null;
            x.Sort();
            double p = Math.Max(0, Math.Min(1, Convert.ToDouble(second, CultureInfo.InvariantCulture)));
            double pos = p * (x.Count - 1);
            int lo = (int)Math.Floor(pos);
            int hi = Math.Min(lo + 1, x.Count - 1);
            return x[lo] + (x[hi] - x[lo]) * (pos - lo);
        }
    }

    /// <summary>The aggregates over pairs: the argument and the second series, record by record.</summary>
    internal abstract class PairAggregate : ScriptAggregate
    {
        protected override bool HasSecondArgument { get { return true; } }
        protected override bool SecondPerRecord { get { return true; } }

        protected override object Compute(List<object> values, object second)
        {
            var ys = (List<object>)second;
            var x = new List<double>();
            var y = new List<double>();
            for (int i = 0; i < values.Count; i++)
            {
                if (ys[i] == null || ys[i] == DBNull.Value)
                    continue;
                x.Add(Convert.ToDouble(values[i], CultureInfo.CurrentCulture));
                y.Add(Convert.ToDouble(ys[i], CultureInfo.CurrentCulture));
            }
            return x.Count == 0 ? null : (object)Compute(x, y);
        }

        protected abstract double Compute(List<double> x, List<double> y);

        protected static double Covariance(List<double> x, List<double> y)
        {
            double mx = x.Average(), my = y.Average();
            double s = 0;
            for (int i = 0; i < x.Count; i++)
                s += (x[i] - mx) * (y[i] - my);
            return s / x.Count;
        }
    }

    internal class CovarianceAggregate : PairAggregate
    {
        protected override double Compute(List<double> x, List<double> y)
        {
            return Covariance(x, y);
        }
    }

    internal class CorrelationAggregate : PairAggregate
    {
        protected override double Compute(List<double> x, List<double> y)
        {
            return Covariance(x, y) / Math.Sqrt(Variance(x, true) * Variance(y, true));
        }
    }

    /// <summary>The average of the argument weighted by the second series.</summary>
    internal class WeightedAvgAggregate : PairAggregate
    {
        protected override double Compute(List<double> x, List<double> w)
        {
            double sw = 0, s = 0;
            for (int i = 0; i < x.Count; i++)
            {
                s += x[i] * w[i];
                sw += w[i];
            }
            return s / sw;
        }
    }
}
