/*
 * Computes moving-average series over chart data and keeps the result in _xvals and _yvals until
 * Type or Period changes or ClearCache is called. Calculate chooses the simple, exponential,
 * weighted or triangular routine, and each routine fills both arrays. Changing a setting clears
 * them and raises PropertyChanged. Because Calculate returns at once while a result is cached, new
 * input data takes effect only after ClearCache. Output starts once Period points are available,
 * so it has Period − 1 fewer points than the input.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.UWP.Chart
{
    /// <summary>
    /// Represents calculator used to calculate series MovingAverage.
    /// </summary>
    internal class MovingAverageCalculator : INotifyPropertyChanged
    {
        private MovingAverageType _type;
        private int _period = 2;
        private double[] _xvals;
        private double[] _yvals;

        /// <summary>
        /// Gets or sets Type of moving average calculation.
        /// </summary>
        public MovingAverageType Type
        {
            get
            {
                return _type;
            }
            set
            {
                // Assigning an equal value neither clears the cache nor raises the event.
                if (_type != value)
                {
                    _type = value;
                    ClearCache();
                    OnPropertyChanged("Type");
                }
            }
        }

        /// <summary>
        /// Gets or sets the number of points to be included in the calculation.
        /// </summary>
        public int Period
        {
            get
            {
                return _period;
            }
            set
            {
                if (_period != value)
                {
                    _period = value;
                    ClearCache();
                    OnPropertyChanged("Period");
                }
            }
        }

        /// <summary>
        /// Gets the calculated MovingAverage X values.
        /// </summary>
        public double[] XVals
        {
            get { return _xvals; }
        }

        /// <summary>
        /// Gets the calculated MovingAverage Y values.
        /// </summary>
        public double[] YVals
        {
            get { return _yvals; }
        }

        /// <summary>
        /// Reset the calculated data.
        /// </summary>
        public void ClearCache()
        {
            _xvals = null;
            _yvals = null;
        }

        /// <summary>
        /// Calculate the collection of values representing a moving average for series.
        /// </summary>
        /// <param name="xvals">X values in the origin chart series.</param>
        /// <param name="yvals">Y values in the origin chart series.</param>
        public void Calculate(double[] xvals, double[] yvals)
        {
            // Returns the cached result without looking at the new arguments.
            if (_xvals != null && _yvals != null)
            {
                return;
            }

            // Missing x values become the indices 0, 1, 2, ..., so a y-only series is averaged
            // against its positions.
            if (xvals == null && yvals != null)
            {
                int cnt = yvals.Length;
                xvals = new double[cnt];
                for (int i = 0; i < cnt; i++)
                {
                    xvals[i] = i;
                }
            }

            // Without y values nothing is computed and the cache stays empty.
            if (xvals != null && yvals != null)
            {
                switch (Type)
                {
                    case MovingAverageType.Simple:
                        CalculateSimple(xvals, yvals);
                        break;
                    case MovingAverageType.Exponential:
                        CalculateExpotential(xvals, yvals);
                        break;
                    case MovingAverageType.Weighted:
                        CalculateWeighted(xvals, yvals);
                        break;
                    case MovingAverageType.Triangular:
                        CalculateTriangular(xvals, yvals);
                        break;
                }
            }
        }

        /// <summary>
        /// Keeps a running window sum: it adds the newest value, drops the one that left the
        /// window, and emits sum / period once the window is full. Example: period 3 and y = {1, 2,
        /// 3, 4} give 2 and 3 at x[2] and x[3]. With forTMA the first period − 1 points are also
        /// emitted as averages of the values seen so far (1 and 1.5 here), so the output matches
        /// the input length.
        /// </summary>
        private void CalculateSimple(double[] ox, double[] oy, bool forTMA = false)
        {
            int cnt = ox.Length;
            int period = Period;
            double sum = 0;
            List<double> xs = new List<double>();
            List<double> ys = new List<double>();
            for (int i = 0; i < cnt; i++)
            {
                sum += oy[i];
                if (i >= period)
                {
                    sum -= oy[i - period];
                }
                if (i >= period - 1)
                {
                    xs.Add(ox[i]);
                    ys.Add(sum / period);
                }
                else if (forTMA)
                {
                    xs.Add(ox[i]);
                    ys.Add(sum / (i + 1));
                }
            }
            _xvals = xs.ToArray();
            _yvals = ys.ToArray();
        }

        /// <summary>
        /// Weighted average with weights 1 to period, the newest heaviest, divided by their sum w.
        /// y1 is the weighted window sum and dy the plain sum of the previous window. Sliding one
        /// step adds period × newest and subtracts dy, which lowers every older weight by one and
        /// drops the oldest value. Example: period 3, y = {1, 2, 3, 4}, w = 6: y1 = 14 gives 2.33
        /// at i = 2, then 14 + 12 − 6 = 20 gives 3.33.
        /// </summary>
        private void CalculateWeighted(double[] ox, double[] oy)
        {
            int cnt = ox.Length;
            int period = Period;
            double w = period * (period + 1) * 0.5;
            double dy = 0;
            double y1 = 0;
            List<double> xs = new List<double>();
            List<double> ys = new List<double>();
            for (int i = 0; i < cnt; i++)
            {
                if (i > 0)
                {
                    dy += oy[i - 1];
                }
                // Keeps dy to the period values just before i.
                if (i > period)
                {
                    dy -= oy[i - period - 1];
                }
                if (i < period - 1)
                {
                    y1 += oy[i] * (i + 1);
                }
                else
                {
                    y1 += oy[i] * period;
                    if (i > period - 1)
                    {
                        y1 -= dy;
                    }
                    xs.Add(ox[i]);
                    ys.Add(y1 / w);
                }
            }
            _xvals = xs.ToArray();
            _yvals = ys.ToArray();
        }

        /// <summary>
        /// Seeds with the mean of the first period − 1 values, then from index period − 1 applies
        /// dy += α(y − dy) with α = 2 / (period + 1) and emits every step. Example: period 3 and y
        /// = {2, 4, 6, 8} give a seed of 3, then 4.5 and 6.25.
        /// </summary>
        private void CalculateExpotential(double[] ox, double[] oy)
        {
            int cnt = ox.Length;
            int period = Period;
            double dy = 0;
            List<double> xs = new List<double>();
            List<double> ys = new List<double>();
            for (int i = 0; i < cnt; i++)
            {
                if (i <= period - 2)
                {
                    dy += oy[i];
                    if (i == period - 2)
                    {
                        dy /= period - 1;
                    }
                }
                else
                {
                    dy = dy + ((2.0 / (period + 1.0)) * (oy[i] - dy));
                    xs.Add(ox[i]);
                    ys.Add(dy);
                }
            }
            _xvals = xs.ToArray();
            _yvals = ys.ToArray();
        }

        /// <summary>
        /// Smooths twice. A simple average with forTMA fills _xvals and _yvals at full input
        /// length; those arrays are read back as input, and a second simple average over them
        /// replaces the cache. Example: period 2 and y = {2, 4, 6} give 2, 3, 5 in the first pass
        /// and 2.5, 4 as the result.
        /// </summary>
        private void CalculateTriangular(double[] ox, double[] oy)
        {
            int period = Period;
            CalculateSimple(ox, oy, true);
            List<double> xs = new List<double>();
            List<double> ys = new List<double>();
            double y1 = 0;
            ox = _xvals;
            oy = _yvals;
            int cnt = ox.Length;
            for (int i = 0; i < cnt; i++)
            {
                y1 += oy[i];
                if (i >= period)
                {
                    y1 -= oy[i - period];
                }
                if (i >= period - 1)
                {
                    xs.Add(ox[i]);
                    ys.Add(y1 / period);
                }
            }
            _xvals = xs.ToArray();
            _yvals = ys.ToArray();
        }

        /// <summary>
        /// Event PropertyChanged.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// OnPropertyChanged.
        /// </summary>
        /// <param name="propertyName">PropertyName.</param>
        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
