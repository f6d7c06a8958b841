using System;

namespace C1.FlexMap
{
	using System.Globalization;
	using C1.Win.Interop;

	/// <summary>
	/// Represents distance scale (ruler) and scaled bar.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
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
				throw new ArgumentNullException("map");

			_map = map;

			_map.ViewportBoundsChanged += OnSizeChanged;
			_map.CenterChanged += OnCenterChanged;
			_map.ZoomChanged += OnZoomChanged;
			_map.CoordinateSystemChanged += OnCoordinateSystemChanged;
		}

		void IDisposable.Dispose()
		{
			if (_map != null)
			{
				_map.ViewportBoundsChanged -= OnSizeChanged;
				_map.CenterChanged -= OnCenterChanged;
				_map.ZoomChanged -= OnZoomChanged;
				_map.CoordinateSystemChanged -= OnCoordinateSystemChanged;
			}
		}

		/// <summary>
		/// Gets or sets the minimum width of the distance scale in pixels. Default is 0.
		/// </summary>
		public double MinPixels
		{
			get { return _minPixels; }
			set
			{
				_minPixels = value;
				UpdateScale();
			}
		}

		/// <summary>
		/// Gets or sets the maximum width of the distance scale in pixels. Default is 500.
		/// </summary>
		public double MaxPixels
		{
			get { return _maxPixels; }
			set
			{
				_maxPixels = value;
				UpdateScale();
			}
		}

		/// <summary>
		/// Gets current width of the distance scale in metric units in pixels.
		/// </summary>
		public double MetricPixels
		{
			get { return _metricPixels; }
		}

		/// <summary>
		/// Gets current width of the distance scale in British Imperial units in pixels.
		/// </summary>
		public double ImperialPixels
		{
			get { return _imperialPixels; }
		}

		/// <summary>
		/// Gets current label in metric units.
		/// </summary>
		public string MetricLabel
		{
			get { return _metricLabel; }
		}

		/// <summary>
		/// Gets current label in British Imperial units.
		/// </summary>
		public string ImperialLabel
		{
			get { return _imperialLabel; }
		}

		private void OnSizeChanged(object sender, EventArgs eArgs)
		{
			UpdateScale();
		}

		private void OnCenterChanged(object sender, EventArgs eArgs)
		{
			UpdateScale();
		}

		private void OnZoomChanged(object sender, EventArgs eArgs)
		{
			UpdateScale();
		}

		private void OnCoordinateSystemChanged(object sender, EventArgs eArgs)
		{
			UpdateScale();
		}

		/// <summary>
		/// Updates scale width.
		/// </summary>
		public void UpdateScale()
		{
			// Metric works directly in metres and switches to km once the rounded value needs more
			// than 3 digits (log10 of 1000).
			UpdateScale(1, 1000, "km", "m", out _metricPixels, out _metricLabel);
			// The imperial factor turns metres into feet; above 4 digits (log10 of 5280 rounded
			// up) the label moves to miles.
			UpdateScale(3.2808399, 5280, "mi", "ft", out _imperialPixels, out _imperialLabel);
		}

		private static string AdjustMetricUnit(ref double kilometers)
		{
			var unit = "km";

			// The float literal is compared after widening to double, so the threshold is very
			// close to, but not exactly, 0.001.
			if (kilometers < 0.001f)
			{
				kilometers *= 100000;
				unit = "cm";
			}
			else if (kilometers < 1)
			{
				kilometers *= 1000;
				unit = "m";
			}

			return unit;
		}

		private static string AdjustImperialUnit(ref double miles)
		{
			var unit = "mi";

			// One inch expressed in miles (1/63360); below it the value is shown in inches.
			if (miles < 0.00018939393339678645)
			{
				miles *= 63360;
				unit = "in";
			}
			else if (miles < 1)
			{
				miles *= 5280;
				unit = "ft";
			}

			return unit;
		}

		private static int FloorDistance(double distance)
		{
			// normalizes distance to 2 significant numbers
			var magnitude = Math.Pow(10, (int)Math.Log10(distance)) / 2;
			return (int)(Math.Floor(distance / magnitude) * magnitude);
		}

		private void UpdateScale(double meterToUnit, double largeToSmall, string largeUnit, string unit, out double scaleWidth, out string scaleLabel)
		{
			// Both ends of the bar are measured from the viewport centre, so the scale is true for
			// the map centre and not for its edges.
			var min = GetDistance(_minPixels) * meterToUnit;
			var max = GetDistance(_maxPixels) * meterToUnit;

			// Casting to int truncates, so a range below one unit gives 0 and the label reads "0
			// m" or "0 ft".
			var scaleDistance = Roundest((int)min, (int)max);

			// Going by digit count, 999 stays in small units, while 1000 becomes "1 km" or 10000
			// ft becomes "1 mi".
			if (scaleDistance.ToString(CultureInfo.CurrentCulture).Length <= Math.Ceiling(Math.Log10(largeToSmall)))
			{
				scaleLabel = scaleDistance.ToString() + " " + unit;
			}
			else
			{
				min /= largeToSmall;
				max /= largeToSmall;
				scaleDistance = Roundest((int)min, (int)max);
				scaleLabel = scaleDistance.ToString() + " " + largeUnit;
			}

			// Position of the rounded distance within [min, max], used to place the bar width
			// between MinPixels and MaxPixels; equal min and max divide by zero.
			var relativeWidth = (scaleDistance - min) / (max - min);
			// Clamped at zero so a rounded value below min never gives a negative width.
			scaleWidth = Math.Max(_minPixels * (1 - relativeWidth) + _maxPixels * relativeWidth, 0);
		}

		private double GetDistance(double pixels)
		{
			var point = new Point(Convert.ToDouble(_map.ViewportBounds.Width) / 2 + pixels, Convert.ToDouble(_map.ViewportBounds.Height) / 2);
			point.Offset(_map.ViewportBounds.Left, _map.ViewportBounds.Top);
			return _map.Distance(_map.Center, _map.ScreenToGeographic(point));
		}

		/// <summary>
		/// Keeps the digits of max up to and including the first one that differs from min, then
		/// zero-fills; for min 1234 and max 1876 this gives 1800, which always lies between them.
		/// </summary>
		private static int Roundest(int min, int max)
		{
			// we can round up max and round down min so difference(number of unrounded digit) is same
			// and that number should be easily calculable; hence, find first digit that is different between two
			var top = max.ToString(CultureInfo.InvariantCulture);
			var bottom = min.ToString(CultureInfo.InvariantCulture);
			for (var i = 0; i < top.Length; i++)
			{
				// A shorter min means the numbers differ at the leading digit, so only max's first
				// digit is kept: min 87 and max 1234 give 1000.
				if (top.Length > bottom.Length || top[i] != bottom[i])
				{
					return int.Parse(top.Substring(0, i + 1).PadRight(top.Length, '0'), CultureInfo.InvariantCulture);
				}
			}
			// Reached only when min equals max.
			return max;
		}
	}
}
