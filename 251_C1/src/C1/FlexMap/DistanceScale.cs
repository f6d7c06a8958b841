namespace C1.FlexMap
{
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using C1.Win.Interop;

    /// <summary>
    /// Distance scale, converts screen pixels into map metric and imperial units.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class DistanceScale : IDisposable
    {
        private double _minPixels;
        private double _maxPixels = 500;
        private double _metricPixels;
        private double _imperialPixels;
        private string _metricLabel = "m";
        private string _imperialLabel = "ft";
        private readonly C1FlexMap _map;

        internal DistanceScale(C1FlexMap map)
        {
            if (map == null)
            {
                throw new ArgumentNullException("map");
            }
            _map = map;
            _map.ViewportMoved += MapViewportMoved;
            _map.CenterMoved += MapCenterMoved;
            _map.ZoomAdjusted += MapZoomAdjusted;
            _map.CoordinateSystemUpdated += MapCoordinateSystemUpdated;
        }

        void IDisposable.Dispose()
        {
            if (_map != null)
            {
                _map.ViewportMoved -= MapViewportMoved;
                _map.CenterMoved -= MapCenterMoved;
                _map.ZoomAdjusted -= MapZoomAdjusted;
                _map.CoordinateSystemUpdated -= MapCoordinateSystemUpdated;
            }
        }

        /// <summary>
        /// Gets or sets the minimum number of pixels to use.
        /// </summary>
        public double MinPixels
        {
            get { return _minPixels; }
            set { _minPixels = value; UpdateScale(); }
        }

        /// <summary>
        /// Gets or sets the maximum number of pixels to use.
        /// </summary>
        public double MaxPixels
        {
            get { return _maxPixels; }
            set { _maxPixels = value; UpdateScale(); }
        }

        /// <summary>
        /// Gets the number of pixels corresponding to the metric distance.
        /// </summary>
        public double MetricPixels
        {
            get { return _metricPixels; }
        }

        /// <summary>
        /// Gets the number of pixels corresponding to the imperial distance.
        /// </summary>
        public double ImperialPixels
        {
            get { return _imperialPixels; }
        }

        /// <summary>
        /// Gets the metric distance label.
        /// </summary>
        public string MetricLabel
        {
            get { return _metricLabel; }
        }

        /// <summary>
        /// Gets the imperial distance label.
        /// </summary>
        public string ImperialLabel
        {
            get { return _imperialLabel; }
        }

        private void MapViewportMoved(object sender, EventArgs e)
        {
            UpdateScale();
        }

        private void MapCenterMoved(object sender, EventArgs e)
        {
            UpdateScale();
        }

        private void MapZoomAdjusted(object sender, EventArgs e)
        {
            UpdateScale();
        }

        private void MapCoordinateSystemUpdated(object sender, EventArgs e)
        {
            UpdateScale();
        }

        /// <summary>
        /// Updates distance scale.
        /// </summary>
        /// <remarks>
        /// This method is called automatically on all major <see cref="C1FlexMap"/> events.
        /// </remarks>
        public void UpdateScale()
        {
            // Each unit system picks its own round length. The multiplier converts the map
            // distance into the small unit, and largeUnits is how many small units make a large
            // one.
            UpdateScale(1, 1000, "km", "m", out _metricPixels, out _metricLabel);
            // 3.2808399 is feet per metre, and 5280 feet make a mile.
            UpdateScale(3.2808399, 5280, "mi", "ft", out _imperialPixels, out _imperialLabel);
        }

        private static string ReduceMetricDistance(ref double metricDistance)
        {
            string metricLabel = "km";
            if (metricDistance < 0.001f)
            {
                metricDistance *= 100000;
                metricLabel = "cm";
            }
            else if (metricDistance < 1)
            {
                metricDistance *= 1000;
                metricLabel = "m";
            }

            return metricLabel;
        }

        private static string ReduceImperialDistance(ref double imperialDistance)
        {
            string imperialLabel = "mi";
            if (imperialDistance < 1f / 5280)
            {
                imperialDistance *= 12 * 5280;
                imperialLabel = "in";
            }
            else if (imperialDistance < 1.0)
            {
                imperialDistance *= 5280;
                imperialLabel = "ft";
            }

            return imperialLabel;
        }

        private static int GetRound(double value)
        {
            double scale = Math.Pow(10, (int)Math.Log10(value)) / 2;
            return (int)(Math.Floor(value / scale) * scale);
        }
        
        /// <summary>
        /// Maps the pixel range [MinPixels, MaxPixels] to a distance range, picks a round distance
        /// inside it, and interpolates that distance back to a bar length in pixels.
        /// </summary>
        private void UpdateScale(double multiplier, int largeUnits, string metricLargeLabel, string metricSmallLabel, out double newPixels, out string newLabel)
        {
            double metricMin = GetMetricRange(_minPixels) * multiplier;
            double metricMax = GetMetricRange(_maxPixels) * multiplier;

            int round = GetRound((int)metricMin, (int)metricMax);
            // The small unit is kept while the number fits the large unit's digit width. Metric
            // shows up to 999 m (three digits), and imperial shows up to 9999 ft (four digits).
            if (round.ToString(CultureInfo.CurrentCulture).Length <= Math.Ceiling(Math.Log10(largeUnits)))
            {
                newLabel = round.ToString() + " " + metricSmallLabel;
            }
            else
            {
                // The range is rescaled to large units before rounding again, so the label and the
                // fraction below use the same unit.
                metricMin /= largeUnits;
                metricMax /= largeUnits;
                round = GetRound((int)metricMin, (int)metricMax);
                newLabel = round.ToString() + " " + metricLargeLabel;
            }

            // Linear interpolation. Example: min 1234, max 1567 and round 1500 give a fraction of
            // about 0.8, so the bar is about 80% of the way from MinPixels to MaxPixels.
            double fraction = (round - metricMin) / (metricMax - metricMin);
            // Clamped so that a round value below the range never gives a negative bar length.
            newPixels = Math.Max(_minPixels * (1 - fraction) + _maxPixels * fraction, 0);
        }

        /// <summary>
        /// Measures the distance from the map center to a point screenDistance pixels to the right
        /// of the viewport middle.
        /// </summary>
        private double GetMetricRange(double screenDistance)
        {
            var point = new Win.Interop.Point(_map.ViewportBounds.Width / 2 + screenDistance, _map.ViewportBounds.Height / 2);
            point.Offset(_map.ViewportBounds.Left, _map.ViewportBounds.Top);
            return _map.Distance(_map.Center, _map.ScreenToGeographic(point));
        }

        /// <summary>
        /// Keeps the leading digits that v1 and v2 share, plus the first digit that differs from
        /// v2, and zero-fills the rest. Example: 1234 and 1567 give 1500, and 87 and 143 give 100.
        /// Equal values return v2.
        /// </summary>
        private static int GetRound(int v1, int v2)
        {
            var v1String = v1.ToString(CultureInfo.InvariantCulture);
            var v2String = v2.ToString(CultureInfo.InvariantCulture);

            string longString = v2String;

            // Step two: determine digit scheme
            for (int i = 0; i < longString.Length; i++)
            {
                // When v2 is longer (more digits) or i is greater than max index of v1
                // The if statement will evaluate to true, parse the full string, pad with zero, and out the max number of zeroes 
                if (longString.Length > v1String.Length || longString[i] != v1String[i])
                {
                    return int.Parse(longString.Substring(0, i+1).PadRight(longString.Length, '0'), CultureInfo.InvariantCulture);
                }
            }

            return v2;
        }
    }
}
