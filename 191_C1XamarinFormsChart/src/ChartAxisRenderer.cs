/*
 * Converts between axis data values and pixel positions inside the axis rectangle, and formats
 * axis values as text. UpdateData stores the actual range and rectangle; UpdateConvert then picks
 * a linear, logarithmic or custom mapping and precomputes val0 and k, so that Convert reduces to
 * val0 plus k times the value or its logarithm. ConvertBack works from the stored actual range
 * rather than from val0 and k. UpdateConvert has to run after UpdateData and after
 * SetCustomConversion for Convert to reflect them.
 */
using C1.Xamarin.Forms.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;

namespace C1.Xamarin.Forms.Chart
{
	/// <summary>
	/// Manages the rendering of a <see cref="ChartAxis"/> object.
	/// </summary>
	internal class ChartAxisRenderer
	{
		private IChartAxis _axis;
		private _Size _annoSize;

		// size of title
		private _Size _szTitle;

		// plot rect
		private _Rect _plotrect;

		// axis max rect
		private _Rect _axrect;


		const double _GRIDLINE_WIDTH = 0.25;
		const double _LINE_WIDTH = 1;
		const double _TICK_WIDTH = 1;
		const double _TICK_HEIGHT = 6;
		const double _TICK_OVERLAP = 1;
		const double _TICK_LABEL_DISTANCE = 4;
		const double MAX_MINOR = 1000;		
		
		/// <summary>
		/// Cached list of valid labels.
		/// </summary>
		internal List<string> _lbls = new List<string>();
		/// <summary>
		/// Cached list of valid positions for labels.
		/// </summary>
		private List<double> _values = new List<double>();
		/// <summary>
		/// Cached layouts for axis annotations.
		/// </summary>
		private List<_Rect> _rects = new List<_Rect>();

		bool isTime;
		double _actualMin, _actualMax;
		double _actualAngle;
		string _defFmtTime;
		/// <summary>
		/// Offset and scale of the forward mapping, set by UpdateConvert.
		/// </summary>
		double val0;
		double k;

		private Func<double, double> _convertFunc;
		private Func<double, double, double, double> _customConvert;
		private Func<double, double, double, double> _customConvertBack;

		/// <summary>
		/// Initializes a new instance of the ChartAxisRenderer class.
		/// </summary>
		public ChartAxisRenderer(IChartAxis axis)
		{
			_axis = axis;
			// Until UpdateConvert runs, val0 and k are zero, so every value converts to 0.
			_convertFunc = ConvertRegular;
		}

		/// <summary>
		/// Gets the actual axis minimum.
		/// </summary>
		public double ActualMin { get { return _actualMin; } }
		
		/// <summary>
		/// Gets the actual axis maximum.
		/// </summary>
		public double ActualMax { get { return _actualMax; } }
		/// <summary>
		/// Gets the axis rect.
		/// </summary>
		public _Rect AxisRect { get { return _axrect; } }

		/// <summary>
		/// Gets Annotation size
		/// </summary>
		public _Size AnnoSize
		{
			get { return _annoSize; }
			set { _annoSize = value; }
		}

		internal void UpdateData(double actualMin, double actualMax, _Rect axisRect)
		{
			_actualMin = actualMin;
			_actualMax = actualMax;
			_axrect = axisRect;
		}

		/// <summary>
		/// With no format and a natural-log axis, a value prints as "e" followed by its natural
		/// log, so e squared gives "e 2", and a non-positive value gives an empty string; otherwise
		/// "0.##" turns 3.14159 into "3.14".
		/// </summary>
		internal string FormatValue(double value)
		{
			if (isTime)
			{
				string fmt = string.IsNullOrEmpty(_axis.Format) ? _defFmtTime : _axis.Format;
				return DataUtils.FromOADate(value).ToString(fmt);
			}
			else
			{
				if (string.IsNullOrEmpty(_axis.Format))
				{
					if (_axis.LogBase == Math.E)
					{
						if (!(value > 0))
							return "";
						else
							return string.Format("e {0}", Math.Log(value));
					}
					return value.ToString("0.##");
				}
				else
				{
					// The d and x specifiers apply only to integers and throw for a double, so the
					// value is truncated first; for example 12.7 with "X" is formatted as 12.
					if (_axis.Format.Contains("d") || _axis.Format.Contains("D") || _axis.Format.Contains("x") || _axis.Format.Contains("X"))
					{
						int val = (int)value;
						return val.ToString(_axis.Format);
					}
					return value.ToString(_axis.Format);
				}
			}
		}

		internal void UpdateConvert()
		{			
			// A custom conversion takes precedence over both the linear and the log mapping.
			if (_customConvert != null)
			{
				_convertFunc = CustomConvertWrapper;
				return;
			}

			// calculate val0, k for the transform function

			double minxa = _axis.GetMin(), maxxa = _axis.GetMax();
			// Equal bounds would divide by zero, so k is zero and every value maps to 0.
			if (minxa == maxxa)
			{
				this.val0 = 0;
				this.k = 0;
				_convertFunc = ConvertRegular;
				return;
			}

			// bottom holds the rectangle's Top because screen Y grows downward. For an unreversed
			// Y axis with Top 10, Height 100 and range 0 to 50, k is -2 and val0 is 110, so 0 maps
			// to 110 and 50 maps to 10.
			double left = _axrect.Left, width = _axrect.Width, bottom = _axrect.Top, height = _axrect.Height;
			AxisType type = _axis.AxisType;
			double logBase = _axis.LogBase;

			if (double.IsNaN(logBase) || logBase <= 0)
			{
				if (_axis.Reversed)
				{
					if (type == AxisType.Y)
					{
						k = (height) / (maxxa - minxa);
						val0 = bottom - minxa * (height) / (maxxa - minxa);
					}
					else
					{
						k = -(width) / (maxxa - minxa);
						val0 = left + width + minxa * (width) / (maxxa - minxa);
					}
				}
				else
				{
					if (type == AxisType.Y)
					{
						k = -(height) / (maxxa - minxa);
						val0 = bottom + height + minxa * (height) / (maxxa - minxa);
					}
					else
					{
						k = (width) / (maxxa - minxa);
						val0 = left - minxa * (width) / (maxxa - minxa);
					}
				}

				_convertFunc = ConvertRegular;
			}
			else
			{
				// Only the ratio of the bounds matters here, so natural logs serve any base; both
				// bounds must be positive for the result to be finite.
				double val = Math.Log(maxxa / minxa);

				if (_axis.Reversed)
				{
					if (type == AxisType.Y)
					{
						k = (height) / val;
						val0 = bottom - k * Math.Log(minxa);
					}
					else
					{
						k = -(width) / val;
						val0 = left + width - k * Math.Log(minxa);
					}
				}
				else
				{
					if (type == AxisType.Y)
					{
						k = -(height) / val;
						val0 = bottom + height - k * Math.Log(minxa);
					}
					else
					{
						k = (width) / val;
						val0 = left - k * Math.Log(minxa);
					}
				}

				_convertFunc = ConvertLog;
			}
		}

		private double ConvertRegular(double val)
		{
			return val0 + k * val;
		}

		private double ConvertLog(double val)
		{
			// Non-positive values have no logarithm and are pinned to the bottom of the axis
			// rectangle.
			if (val <= 0)
				return AxisRect.Bottom;
			return val0 + k * Math.Log(val);
		}

		/// <summary>
		/// Convert from axis value to pixel of chart.
		/// </summary>
		/// <param name="val">Axis value.</param>
		/// <returns>The converted value.</returns>
		public double Convert(double val)
		{
			return _convertFunc(val);
		}

		/// <summary>
		/// Convert from pixel of chart to axis value.
		/// </summary>
		public double ConvertBack(double val)
		{
			// An empty range returns 0 instead of dividing by zero.
			if (_actualMax == _actualMin)
				return 0;

			// The custom inverse receives zeros for its two range arguments.
			if (_customConvertBack != null)
				return _customConvertBack(val, 0, 0);

			double left = _axrect.Left, width = _axrect.Width, top = _axrect.Top, height = _axrect.Height;
			double wdmin = _actualMax - _actualMin;
			double logBase = _axis.LogBase;
			AxisType type = _axis.AxisType;

			if (double.IsNaN(logBase) || logBase <= 0)
			{
				if (_axis.Reversed)
				{
					if (type == AxisType.Y)
						return _actualMin + (val - top) * wdmin / height;
					else
						return _actualMin + (left + width - val) * wdmin / width;
				}
				else
				{
					if (type == AxisType.Y)
						return _actualMax - (val - top) * wdmin / height;
					else
						return _actualMin + (val - left) * wdmin / width;
				}
			}
			else
			{
				// percent is the fraction of the axis measured from the minimum end; the value is
				// interpolated in log space, and raising logBase to ln(x)/ln(logBase) gives x
				// back, so a range of 1 to 100 with percent 0.5 returns 10.
				double percent = 0;
				
				if (_axis.Reversed)
				{
					if (type == AxisType.Y)
						percent = (val - top) / (height);
					else
						percent = 1 - (val - left) / width;
				}
				else 
				{
					if (type == AxisType.Y)
						percent = 1 - (val - top) / height;
					else
						percent = (val - left) / width;
				}

				return Math.Pow(logBase, (Math.Log(_actualMin) + (Math.Log(_actualMax) - Math.Log(_actualMin)) * percent) / Math.Log(logBase));
			}
		}

		internal void SetCustomConversion(Func<double, double, double, double> convert, Func<double, double, double, double> convertBack)
		{
			_customConvert = convert;
			_customConvertBack = convertBack;
		}

		/// <summary>
		/// When there are labels but no positions, the positions are the label indexes 0 to n-1,
		/// returned in a new list that is not cached.
		/// </summary>
		internal List<double> GetValues()
		{
			if (_values.Count == 0 && _lbls.Count > 0)
			{
				List<double> vals = new List<double>();
				for (int i = 0; i < _lbls.Count; i++)
				{
					vals.Add(i);
				}
				return vals;
			}
			else
				return _values;
		}

		/// <summary>
		/// X axes pass Left and Right to the custom function, while Y axes pass Top and Height; a
		/// reversed Y axis subtracts the custom result from Bottom.
		/// </summary>
		private double CustomConvertWrapper(double val)
		{
			if (_axis.AxisType == AxisType.X)
			{
				if (_axis.Reversed)
				{
					// A reversed X axis mirrors the custom result within the axis rectangle.
					return _axrect.Left + _axrect.Right - _customConvert(val, _axrect.Left, _axrect.Right);
				}
				else
				{
					return _customConvert(val, _axrect.Left, _axrect.Right);
				}
			}
			else
			{
				if (_axis.Reversed)
				{
					return _axrect.Bottom - _customConvert(val, _axrect.Top, _axrect.Height);
				}
				else
				{
					return _customConvert(val, _axrect.Top, _axrect.Height);
				}
			}
		}
	}
}
