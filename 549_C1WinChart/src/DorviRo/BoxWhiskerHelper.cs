using System;
using System.Collections.Generic;
using System.Linq;

namespace DorviRo
{
    /// <summary>
    /// The statistics of a box-and-whisker series: its records (X, Y) are grouped by X in the order the X values first
    /// appear, and for each group the quartiles (the median of each half; with an odd count the median itself belongs
    /// to both halves for InclusiveMedian, to neither for ExclusiveMedian), the mean, the whiskers (the furthest values
    /// within 1.5 interquartile ranges of the box), the outliers beyond them and the inner points between. A group's X
    /// is its number (or date) or, for text, its index. Written from its callers (BoxWhisker, BoxWhiskerPlotter).
    /// </summary>
    internal class BoxWhiskerHelper
    {
        private readonly IBoxWhisker _series;
        private readonly List<object> _keys = new List<object>();
        private readonly List<List<double>> _groups = new List<List<double>>();
        private List<BoxData> _boxes;

        public BoxWhiskerHelper(IBoxWhisker series, List<Tuple<object, double>> data)
        {
            _series = series;
            if (data == null)
                return;
            foreach (var d in data)
            {
                int k = _keys.IndexOf(d.Item1);
                if (k < 0)
                {
                    _keys.Add(d.Item1);
                    _groups.Add(new List<double>());
                    k = _keys.Count - 1;
                }
                if (!double.IsNaN(d.Item2))
                    _groups[k].Add(d.Item2);
            }
        }

        /// <summary>The chart's X items, one a record, become one a group.</summary>
        public List<object> UpdateXItems(List<object> items)
        {
            return items == null ? null : items.Distinct().ToList();
        }

        public int GetXItemCount()
        {
            return _keys.Count;
        }

        public List<BoxData> GetBoxData()
        {
            if (_boxes == null)
            {
                _boxes = new List<BoxData>();
                bool numeric = _keys.All(k => k is DateTime || k is double || k is float || k is decimal || k is int || k is long || k is short || k is byte);
                for (int i = 0; i < _keys.Count; i++)
                {
                    var vals = _groups[i];
                    if (vals.Count == 0)
                        continue;
                    _boxes.Add(Calculate(numeric ? DataUtils.ToDouble(_keys[i]) : i, vals, _series.QuartileCalculation));
                }
            }
            return _boxes;
        }

        /// <summary>The values of the series: each box's median.</summary>
        public double[] GetValues()
        {
            return GetBoxData().Select(b => b.Median).ToArray();
        }

        public object GetItem(int i)
        {
            var boxes = GetBoxData();
            return i >= 0 && i < boxes.Count ? boxes[i] : null;
        }

        internal static BoxData Calculate(double x, IList<double> values, QuartileCalculation calculation)
        {
            var v = values.OrderBy(d => d).ToArray();
            int n = v.Length, half = n / 2;
            double q1, q3;
            if (n == 1)
                q1 = q3 = v[0];
            else
            {
                // the halves below and above the median; an odd count's median joins both or neither
                bool odd = n % 2 == 1, inclusive = calculation == QuartileCalculation.InclusiveMedian;
                int len = odd && inclusive ? half + 1 : half;
                q1 = Median(v, 0, len);
                q3 = Median(v, n - len, len);
            }
            double iqr = q3 - q1, lowFence = q1 - 1.5 * iqr, highFence = q3 + 1.5 * iqr;
            var inside = v.Where(d => d >= lowFence && d <= highFence).ToArray();
            return new BoxData
            {
                X = x,
                Min = inside.Length > 0 ? inside[0] : q1,
                FirstQuartile = q1,
                Median = Median(v, 0, n),
                ThirdQuartile = q3,
                Max = inside.Length > 0 ? inside[inside.Length - 1] : q3,
                Mean = v.Average(),
                Outliers = v.Where(d => d < lowFence || d > highFence).ToArray(),
                InnerPoints = inside,
            };
        }

        private static double Median(double[] sorted, int start, int count)
        {
            int mid = start + count / 2;
            return count % 2 == 1 ? sorted[mid] : 0.5 * (sorted[mid - 1] + sorted[mid]);
        }
    }
}
