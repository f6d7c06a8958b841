using System;
using System.ComponentModel;
using C1.Win.Interop;

namespace C1.FlexMap
{
	/// <summary>The property <see cref="DistanceScale.MinPixels "/>Gets or sets the minimum number of pixels.</summary>
	/// <remarks>The property <see cref="DistanceScale.MinPixels "/>Gets or sets the minimum number of pixels to display distance label and scale.
	/// The property <see cref="DistanceScale.MaxPixels "/>Gets or sets the maximum number of pixels to display distance label and scale.</remarks>
	[
		EditorBrowsable(EditorBrowsableState.Never),
	]
	public class DistanceScale : IDisposable
	{
		private double _minPixels;
		private double _maxPixels = 500.0;
		private	double _metricPixels;
		private double _imperialPixels;
		private string _metricLabel = "m";
		private string _imperialLabel = "ft";
		private readonly C1FlexMap _map;

		/// <remarks>
		/// The MinPixels and MaxPixels properties determine to display distance scale and label.
		/// </remarks>
		internal DistanceScale(C1FlexMap map)
		{
		
		if (map == null) throw new ArgumentNullException(nameof(map));
		_map = map;
		_map.ViewportBoundsChanged += this.OnSizeChanged;
		_map.CenterChanged += this.OnCenterChanged;
		_map.ZoomChanged += this.OnZoomChanged;
		_map.CoordinateSystemChanged += this.OnCoordinateSystemChanged;
		}

		void IDisposable.Dispose()
		{
		if (_map != null)
			{
				_map.ViewportBoundsChanged -= this.OnSizeChanged;
				_map.CenterChanged -= this.OnCenterChanged;
				_map.ZoomChanged -= this.OnZoomChanged;
				_map.CoordinateSystemChanged -= this.OnCoordinateSystemChanged;
		}
		}

		/// <summary>Gets or sets the minimum number of pixels to display distance label and scale.</summary>
		public double MinPixels
		{
			get
			{
				return _minPixels;
			}

			set
			{
				_minPixels = value;
				UpdateScale();
			}
		}

		/// <summary>Gets or sets the maximum number of pixels to display distance label and scale.</summary>
		public double MaxPixels
		{
			get
			{
				return _maxPixels;
			}

			set
			{
				_maxPixels = value;
				UpdateScale();
			}
		}

		/// <summary>Metric pixels to display distance label and scale.</summary>
		public double MetricPixels
		{
			get { return _metricPixels; }
		}

		/// <summary>Imperial pixels to display distance label and scale.</summary>
		public double ImperialPixels
		{
			get { return _imperialPixels; }
		}

		/// <summary>Metric label to display distance label and scale.</summary>
		public string MetricLabel
		{
			get { return _metricLabel; }
		}

		/// <summary>Imperial label to display distance label and scale.</summary>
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

		/// <summary>Update metric and imperial scale.</summary>
		public void UpdateScale()
		{
		// Meters are the base unit, so the metric factor is 1 and a kilometer is 1000 meters,
		// which lets labels of up to four digits stay in meters.
		UpdateScale(1.0, 1000.0, "km", "m", out _metricPixels, out _metricLabel);
		// 3.28083990 turns meters into feet and a mile is 5280 feet, so labels of up to four
		// digits stay in feet before switching to miles.
		UpdateScale(3.28083990, 5280.0, "mi", "ft", out _imperialPixels, out _imperialLabel);
		}

		private static string AdjustMetricUnit(ref double kilometers)
		{
			var unit = "km";
		if (kilometers < 0.001f)
			{
				kilometers *= 100000;
				unit = "cm";
		}
		else if (kilometers < 1.0f)
			{
				kilometers *= 1000;
				unit = "m";
		}
		return unit;
		}

		private static string AdjustImperialUnit(ref double miles)
		{
			var unit = "mi";
		if (miles < 0.000189393933f)
			{
				miles *= 5280 * 12;
				unit = "in";
		}
		else if (miles < 1.0f)
			{
				miles *= 5280;
				unit = "ft";
		}
		return unit;
		}

		private static int FloorDistance(double distance)
		{
			// Steps are half of the largest power of ten not above the distance, for example 734
			// rounds down in steps of 50 to 700.
			var num = Math.Pow(10, (int)Math.Log10(distance)) / 2;
		return (int)(Math.Floor(distance / num) * num);
		}

		private void UpdateScale(double meterToUnit, double largeToSmall, string largeUnit, string unit, out double scaleWidth, out string scaleLabel)
		{
			// Distances are measured from the map center along a horizontal line, so the scale
			// follows the current zoom, center and projection.
			var minDistance = GetDistance(_minPixels) * meterToUnit;
			var maxDistance = GetDistance(_maxPixels) * meterToUnit;

		var roundedDistance = Roundest((int)minDistance, (int)maxDistance);
		// The small unit is kept while the rounded value has at most ceil(log10(largeToSmall))
		// digits, three for both 1000 and 5280, so 500 m stays in meters and 1200 m becomes 1 km.
		if (roundedDistance.ToString(System.Globalization.CultureInfo.CurrentCulture).Length <=
				Math.Ceiling(Math.Log10(largeToSmall)))
		{
				scaleLabel = roundedDistance + " " + unit;
		}
		else
		{
				// Both bounds are rescaled so that ratio below stays in the unit the label uses.
				minDistance /= largeToSmall;
				maxDistance /= largeToSmall;
				roundedDistance = Roundest((int)minDistance, (int)maxDistance);
				scaleLabel = roundedDistance + " " + largeUnit;
		}

		// Interpolates the bar width between MinPixels and MaxPixels, for example min 0 m, max 800
		// m and rounded 500 m give a ratio of 0.625.
		var ratio = (roundedDistance - minDistance) / (maxDistance - minDistance);
		// Clamped at zero so a rounded value below minDistance never gives a negative width.
		scaleWidth = Math.Max(_minPixels * (1 - ratio) + _maxPixels * ratio, 0);
		}

		private double GetDistance(double pixels)
		{
			// The point lies pixels to the right of the viewport center, in viewport coordinates
			// before the offset below.
			var screenCenter = new Point(_map.ViewportBounds.Width / 2 + pixels, _map.ViewportBounds.Height / 2);
			screenCenter.Offset(_map.ViewportBounds.Left, _map.ViewportBounds.Top);
			return _map.Distance(_map.Center, _map.ScreenToGeographic(screenCenter));
		}

		/// <summary>
		/// Keeps the leading digits that min and max share plus the first differing digit of max,
		/// then pads with zeros, for example 123 and 189 give 180.
		/// </summary>
		private static int Roundest(int min, int max)
		{
			var maxText = max.ToString(System.Globalization.CultureInfo.InvariantCulture);
			var minText = min.ToString(System.Globalization.CultureInfo.InvariantCulture);

		for (int i = 0; i < maxText.Length; i++)
		{
				// When max has more digits than min, only its first digit is kept, for example 87
				// and 1234 give 1000.
				if (maxText.Length > minText.Length || maxText[i] != minText[i])
					return int.Parse(maxText.Substring(0, i + 1).PadRight(maxText.Length, '0'), System.Globalization.CultureInfo.InvariantCulture);
		}

		// Reached only when min and max are equal, or when max is empty of digits the loop can
		// check.
		return max;
		}
	}
}
