/*
 * Turns raw values into histogram bars for the chart in one of two ways, chosen per call by
 * Calculate. The classic path buckets x values into fixed-width bins aligned to multiples of the
 * width and returns bin starts with counts. The other path either sums y values per category name
 * or counts y values into labelled range bins, with optional underflow and overflow bins. Both
 * paths store results that XVals, YVals and, for the second path, XLabels() read back until the
 * next calculation or ClearCache. The binning properties raise PropertyChanged when they change,
 * and some of them are overwritten with automatic values during calculation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace C1.Android.Chart
{
    internal class HistogramCalculator : INotifyPropertyChanged
    {
        /// <summary>
        /// Results of the last calculation: bar positions, bar heights and, for the range-label
        /// path, bar captions.
        /// </summary>
        private double[] _xvals;
        private double[] _yvals;
        private string[] _xLabels;

        /// <summary>
        /// Whether values beyond OverflowBin or at or below UnderflowBin get their own bar; only
        /// the range-label path reads these.
        /// </summary>
        private bool _showOverflowBin;
        private bool _showUnderflowBin;

        // overflow bin
        // > this value will be placed to the last bin interval
        private double _overflowBin = double.NaN;
        // underflow bin
        // <= this value will be placed to the first bin interval
        private double _underflowBin = double.NaN;

        /// <summary>
        /// Only the range-label path reads the mode; the classic path always uses BinWidth and
        /// computes it when it is unset.
        /// </summary>
        private HistogramBinning _mode;

        // number of bins when HistogramBinning.NumberOfBins was selected;
        private int _numberOfBins;
        // bin width when HistogramBinning.BinWidth was selected;
        private double _binWidth = double.NaN;

        /// <summary>
        /// Used for range labels when the bin width is at least 1, and always for the underflow and
        /// overflow captions.
        /// </summary>
        private const string NumberFormat = "0";

        public HistogramCalculator()
        {
        }

        /// <summary>
        /// Sample standard deviation, dividing by n − 1. A single value gives 0/0 and yields NaN,
        /// and identical values give 0.
        /// </summary>
        private double STDEV(double[] values)
        {
            var avg = values.Average();
            return Math.Sqrt(values.Sum(v => (v - avg) * (v - avg)) / (values.Count() - 1));
        }

        /// <summary>
        /// Automatic underflow threshold: mean minus three standard deviations.
        /// </summary>
        private double AutoUnderflowValue(double[] values)
        {
            return values.Average() - STDEV(values) * 3;
        }

        /// <summary>
        /// Automatic overflow threshold: mean plus three standard deviations.
        /// </summary>
        private double AutoOverflowValue(double[] values)
        {
            return values.Average() + STDEV(values) * 3;
        }

        /// <summary>
        /// Width 3.5σ / n^(1/3); for example, σ = 2 with 8 values gives 3.5 · 2 / 2 = 3.5.
        /// </summary>
        private double AutoBinWidth(double[] values)
        {
            return 3.5 * STDEV(values) / Math.Pow(values.Count(), 1.0f / 3);
        }

        /// <summary>
        /// Picks enough decimals to tell bin edges apart. Widths of at least 1, and zero, negative
        /// or NaN widths, give whole numbers. Otherwise decimals = ceil(−log10 w) + 1, so 0.25
        /// gives ceil(0.60) + 1 = 2 ("0.00") and 0.01 gives 3 ("0.000").
        /// </summary>
        private static string RangeLabelFormat(double binWidth)
        {
            if (!(binWidth > 0) || binWidth >= 1)
                return NumberFormat;
            var decimals = (int)Math.Ceiling(-Math.Log10(binWidth)) + 1;
            return "0." + new string('0', decimals);
        }

        public HistogramBinning BinningMode
        {
            get { return _mode; }
            set 
            {
                if (_mode != value)
                {
                    _mode = value;
                    OnPropertyChanged("BinningMode");
                }
            }
        }

        public double BinWidth
        {
            get { return _binWidth; }
            set 
            {
                // Zero, negative and NaN widths are ignored because 0 > 0 and NaN > 0 are false.
                // Automatic width applies only while the field is NaN, which this setter cannot
                // assign.
                if (_binWidth != value && value > 0)
                {
                    _binWidth = value;
                    OnPropertyChanged("BinWidth");
                }
            }
        }

        public double OverflowBin
        {
            get { return _overflowBin; }
            set
            {
                // NaN is accepted and brings back the automatic mean + 3σ threshold. Because NaN
                // != NaN, assigning NaN while the value is already NaN still raises
                // PropertyChanged.
                if (_overflowBin != value)
                {
                    _overflowBin = value;
                    OnPropertyChanged("OverflowBin");
                }
            }
        }

        public double UnderflowBin
        {
            get { return _underflowBin; }
            set
            {
                // Same NaN behaviour as OverflowBin, with the automatic threshold at mean − 3σ.
                if (_underflowBin != value)
                {
                    _underflowBin = value;
                    OnPropertyChanged("UnderflowBin");
                }
            }
        }

        public int NumberOfBins
        {
            get { return _numberOfBins; }
            set 
            {
                // Non-positive counts are ignored. In Auto and BinWidth modes the range-label path
                // overwrites this field with its own bin count without raising PropertyChanged.
                if (_numberOfBins != value && value > 0)
                {
                    _numberOfBins = value;
                    OnPropertyChanged("NumberOfBins");
                }
            }
        }

        public bool ShowOverflowBin
        {
            get { return _showOverflowBin;  }
            set
            {
                if (_showOverflowBin != value)
                {
                    _showOverflowBin = value;
                    OnPropertyChanged("ShowOverflowBin");
                }
            }
        }

        public bool ShowUnderflowBin
        {
            get { return _showUnderflowBin; }
            set
            {
                if (_showUnderflowBin != value)
                {
                    _showUnderflowBin = value;
                    OnPropertyChanged("ShowUnderflowBin");
                }
            }
        }

        public double[] XVals
        {
            get { return _xvals; }
        }

        /// <summary>
        /// Set only by the range-label path. The classic path leaves earlier labels in place, and
        /// ClearCache does not reset them.
        /// </summary>
        public string[] XLabels()
        {
            return _xLabels;
        }

        public double[] YVals
        {
            get { return _yvals; }
        }

        /// <summary>
        /// Drops the bar data so XVals and YVals return null until the next Calculate; labels and
        /// binning settings are kept.
        /// </summary>
        public void ClearCache()
        {
            _xvals = null;
            _yvals = null;
        }

        /// <summary>
        /// When only y values are supplied, positions 0..n−1 are synthesized so both paths have x
        /// data. Missing or empty input leaves the previous results untouched, and the method
        /// returns true in every case. A null type or Histogram selects the classic path; any other
        /// chart type selects the range-label path, which reads yvals rather than xvals.
        /// </summary>
        public bool Calculate(double[] xvals, double[] yvals, ChartType? type, List<string> names = null)
        {
            if (xvals == null && yvals != null)
            {
                var count = yvals.Length;
                xvals = new double[count];
                for (int i = 0; i < count; i++)
			    {
                    xvals[i] = i;
                } 

            }
            if (xvals != null && yvals != null && xvals.Length > 0 && yvals.Length > 0)
            {
                if (type == null || type == ChartType.Histogram)
                    CalculateClassicHistogram(xvals, yvals);
                else
                    CalculateExcelHistogram(xvals, yvals, names);
            }

            return true;
        }

        /// <summary>
        /// Only x values are counted. yvals contributes just its length, so points beyond the
        /// shorter array are ignored. Only bins that receive a value appear, ordered by bin start.
        /// </summary>
        private void CalculateClassicHistogram(double[] xvals, double[] yvals)
        {
            var len = Math.Min(xvals.Length, yvals.Length);

            var xmin = xvals.Min();
            var xmax = xvals.Max();

            // The width is assigned through the property, so a computed width raises
            // PropertyChanged. A NaN or zero result (one value, or all values equal) is rejected
            // by the setter, and the field keeps its old value.
            if (double.IsNaN(_binWidth) || _binWidth <= 0)
            {
                BinWidth = AutoBinWidth(xvals);
            }

            var hists = new Dictionary<double, double>();

            // Aligns bins to multiples of the width: xmin = 3 with width 2 gives startbin 2 and
            // bins [2,4), [4,6), and so on.
            var startbin = Math.Floor(xmin / _binWidth) * _binWidth;

            for (int i = 0; i < len; i++)
            {
                // Rounding to 14 decimals keeps floating-point noise from splitting one bin into
                // several keys. For example, x = 5.5 with startbin 2 and width 2 gives 2 +
                // floor(1.75) · 2 = 4.
                var bin = Math.Round(startbin + Math.Floor((xvals[i] - startbin) / _binWidth) * _binWidth, 14);

                if (!hists.ContainsKey(bin))
                {
                    hists.Add(bin, 0);
                }

                hists[bin]++;
            }

            // order histogram by bin value
            var orderedhists = hists.OrderBy(p => p.Key);

            var size = orderedhists.Count();
            this._xvals = new double[size];
            this._yvals = new double[size];
            for (int i = 0; i < size; ++i)
            {
                var pair = orderedhists.ElementAt(i);
                _xvals[i] = pair.Key;
                _yvals[i] = pair.Value;
            }
        }

        /// <summary>
        /// With names, y values that share a name are summed into one bar labelled with that name,
        /// so names must have at least as many entries as yvals. With names null, the y values
        /// themselves are the data and are counted into range bins. An empty names list produces no
        /// bars and keeps the old results.
        /// </summary>
        private void CalculateExcelHistogram(double[] xvals, double[] yvals, List<string> names = null)
        {
            Dictionary<string, double> hist = new Dictionary<string, double>();
            if (names != null)
            {
                if (names.Count > 0)
                {
                    var tuplelist = new List<KeyValuePair<string, double>>();
                    for (int i = 0; i < yvals.Length; i++)
                    {
                        tuplelist.Add(new KeyValuePair<string, double>(names.ElementAt(i), yvals[i]));
                    }
                    var q = from item in tuplelist
                            group item by item.Key into g
                            select new
                            {
                                Name = g.Key,
                                Sum = g.Sum(p => p.Value)
                            };
                    foreach (var t in q)
                    {
                        hist.Add(t.Name, t.Sum);
                    }
                }
            }
            else
            {
                var underflowPoints = new List<double>();
                var overflowPoints = new List<double>();

                var points = yvals;

                // Regular bins span from the smallest to the largest y value, unless a populated
                // special bin moves that end to its threshold.
                var xmin = yvals.Min();
                var xmax = yvals.Max();

                var excludedItemsCount = 0;
                // Overflow is split off first, so the underflow test only sees points at or below
                // the overflow threshold. excludedItemsCount counts special bins that actually
                // received points and is subtracted wherever regular bins are sized.
                if (_showOverflowBin)
                {
                    if (double.IsNaN(_overflowBin))
                    {
                        // The computed threshold is stored without raising PropertyChanged and is
                        // reused on later calls until OverflowBin is set back to NaN.
                        _overflowBin = AutoOverflowValue(yvals);
                    }
                    overflowPoints = points.Where(v => v > _overflowBin).ToList();
                    points = points.Where(v => v <= _overflowBin).ToArray();
                    if (overflowPoints.Count > 0)
                    {
                        xmax = _overflowBin;
                        excludedItemsCount++;
                    }
                }
                if (_showUnderflowBin)
                {
                    if (double.IsNaN(_underflowBin))
                    {
                        _underflowBin = AutoUnderflowValue(yvals);
                    }
                    underflowPoints = points.Where(v => v <= _underflowBin).ToList();
                    points = points.Where(v => v > _underflowBin).ToArray();
                    if (underflowPoints.Count > 0)
                    {
                        xmin = _underflowBin;
                        excludedItemsCount++;
                    }
                }
                // Auto always recomputes the width from all y values, including those sent to
                // special bins. For example, a range of 10 with width 3.5 and one special bin
                // gives ceil(2.86) + 1 = 4 bins.
                if (_mode == HistogramBinning.Auto)
                {
                    _binWidth = AutoBinWidth(yvals);
                    _numberOfBins = (int)Math.Ceiling((xmax - xmin) / _binWidth) + excludedItemsCount;
                }
                else if (_mode == HistogramBinning.NumberOfBins)
                {
                    // The range is split evenly among the bins left after special bins; 5 bins
                    // with both special bins populated leave 3, so a range of 0 to 9 gives width
                    // 3. If no regular bins remain, the width is NaN and no range bars are built.
                    var numbersWithoutSpecialBins = _numberOfBins - excludedItemsCount;
                    _binWidth = numbersWithoutSpecialBins > 0 ? ((xmax - xmin) / numbersWithoutSpecialBins) : double.NaN;
                }
                else if (_mode == HistogramBinning.BinWidth)
                {
                    if (double.IsNaN(_binWidth) || _binWidth <= 0)
                    {
                        _binWidth = AutoBinWidth(yvals);
                    }
                    _numberOfBins = (int)Math.Ceiling((xmax - xmin) / _binWidth) + excludedItemsCount;
                }
                var xi = xmin;
                // Labels become dictionary keys, so two bins that format to the same text would
                // make Add throw.
                var rangeFormat = RangeLabelFormat(_binWidth);
                var regularBins = _numberOfBins - excludedItemsCount;
                var binIndex = 0;
                if (_showUnderflowBin && underflowPoints.Count > 0)
                {
                    hist.Add(string.Format("≤ {0}", xmin.ToString("0")), underflowPoints.Count);
                }
                if (!double.IsNaN(_binWidth))
                {
                    // Walks bin starts from xmin in steps of the width and stops at xmax or after
                    // regularBins bars, whichever comes first.
                    while (xi < xmax && binIndex < regularBins)
                    {
                        var rangeMax = xi + _binWidth;
                        binIndex++;
                        // The last regular bin is stretched to xmax so the top values are still
                        // counted. When an overflow bar exists, a bin that overshoots xmax is
                        // clipped to the threshold.
                        if (binIndex == regularBins && rangeMax < xmax)
                        {
                            rangeMax = xmax;
                        }
                        if (rangeMax > xmax && _showOverflowBin && overflowPoints.Count > 0)
                        {
                            rangeMax = xmax;
                        }
                        // The first bar is closed on both ends so xmin itself is counted. Later
                        // bars exclude their left edge because that value belongs to the previous
                        // bar, or to the underflow bar when one precedes them.
                        if (hist.Count == 0)
                        {
                            hist.Add(string.Format("[{0}-{1}]", xi.ToString(rangeFormat), rangeMax.ToString(rangeFormat)),
                                points.Count(d => d <= rangeMax && d >= xi));
                        }
                        else
                        {
                            hist.Add(string.Format("({0}-{1}]", xi.ToString(rangeFormat), rangeMax.ToString(rangeFormat)),
                                    points.Count(d => d <= rangeMax && d > xi));
                        }
                        xi += _binWidth;
                    }
                }
                // The overflow bar is added only while the bar count is below _numberOfBins.
                if (_showOverflowBin && overflowPoints.Count > 0 && hist.Count < _numberOfBins)
                {
                    hist.Add(string.Format("> {0}", xmax.ToString("0")), overflowPoints.Count);
                }
            }

            // Bars are placed at 0, 1, 2, and so on. Keys and Values of one dictionary enumerate
            // in matching order, so label i belongs to count i.
            if (hist.Count > 0)
            {
                _yvals = hist.Values.ToArray();
                _xvals = new double[_yvals.Length];
                for (int i = 0; i < _xvals.Length; i++)
                {
                    _xvals[i] = i;
                }
                _xLabels = hist.Keys.ToArray();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The setters call this only when the stored value compares unequal, apart from the NaN
        /// case noted above.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
