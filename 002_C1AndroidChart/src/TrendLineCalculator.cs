using System;
#if !XFORMS
#endif
#if WINFX
using System.Windows;
using NSOutputType = System.Double;
using System.Windows.Media;
#elif XFORMS
using C1.Xamarin.Forms.Chart;
using NSOutputType = System.Double;
#elif MAUI
using NSOutputType = System.Double;
#if (__UNIFIED__)
using Foundation;
using NSOutputType = System.NSDecimal;
using UIKit;
#else
using MonoTouch.Foundation;
using MonoTouch.UIKit;
#endif
#elif SILVERLIGHT
using System.Windows;
using NSOutputType = System.Double;
using System.Windows.Media;
#if NETFX_CORE
using Windows.UI.Xaml;
using NSOutputType = System.Double;
using NPoint = Windows.Foundation.Point;
using NSize = Windows.Foundation.Size;
using NColor = Windows.UI.Color;
#else
#endif
#elif NETCORE
using NSOutputType = System.Double;
using System.Windows;
using System.Windows.Media;
#elif ANDROID
using Android.Content;
using Android.Graphics;
using C1.Android.Core;
using C1.Android.DataCollection;
using Java.Lang;
using Java.Lang.Annotation;
using NSOutputType = System.Double;
using C1.DataCollection;
using Debug = System.Diagnostics.Debug;
using NPoint = System.Object;
using NSize = System.Object;
using UIImage = System.Object;
using NImage = System.Object;
using NColor = System.Object;
using AttachedObject = System.Object;
using PointF = C1.Android.Core.C1Point;
#else
using NSOutputType = System.Double;
#endif


#if MAUI
using Colors = Microsoft.Maui.Graphics.Colors;
#elif WINFX || XFORMS || NETCORE
using Colors = System.Windows.Media.Colors;
#endif
#if XFORMS
using Brushes = C1.Xamarin.Forms.Chart.Brushes;
#elif ANDROID || __IOS__
using Brushes = Android.Graphics.Color;
#else
using Brushes = System.Windows.Media.Brushes;
#endif

#if XFORMS
#elif MAUI
#elif ANDROID
#elif !SILVERLIGHT
#endif


#if SILVERLIGHT
#else
#endif

namespace C1.Android.Chart
{

	/// <summary>
	/// Provides calculation for the trend line.
	/// </summary>
	internal class TrendLineCalculator : System.ComponentModel.INotifyPropertyChanged
	{
		/// <summary>
		/// Returns a new instance of the <see cref="TrendLineCalculator"/> class.
		/// </summary>
		public TrendLineCalculator()
		{
		}

		private FitType _fitType;

		/// <summary>
		/// Gets or sets fit type.
		/// </summary>
		public FitType FitType
		{
			get { return _fitType; }
			set 
			{
				if (_fitType != value)
				{
					_fitType = value;
					ClearCache();
					OnPropertyChanged("FitType");
				}
			} 
		}

		private int _order = 2;

		/// <summary>
		/// Gets or sets order (value of degree + 1) for polynomial fit type.
		/// </summary>
		public int Order
		{
			get { return _order; }
			set 
			{
				if (_order != value)
				{
					_order = value;
					ClearCache();
					OnPropertyChanged("Order");
				}
			} 
		}

		private int _sampleCount = 200;

		/// <summary>
		/// Gets or sets count of sample points.
		/// </summary>
		public int SampleCount
		{
			get { return _sampleCount; }
			set 
			{ 
				if (_sampleCount != value)
				{
					_sampleCount = value;
					ClearCache();
					OnPropertyChanged("SampleCount");
				}
			}
		}

		private double _minx = System.Double.NaN;

		/// <summary>
		/// Gets or sets minimum value of X-axis.
		/// </summary>
		public double MinX
		{
			get { return _minx; }
			set
			{
				if (_minx != value)
				{
					_minx = value;
					ClearCache();
					OnPropertyChanged("MinX");
				}
			}
		}

		private double _maxx = System.Double.NaN;

		/// <summary>
		/// Gets or sets maximum value of X-axis.
		/// </summary>
		public double MaxX
		{
			get { return _maxx; }
			set
			{
				if (_maxx != value)
				{
					_maxx = value;
					ClearCache();
					OnPropertyChanged("MaxX");
				}
			}
		}

		/// <summary>
		/// Gets x values of sample data points. 
		/// </summary>
		/// <remarks>Call the <see cref="Calculate"/> first.</remarks>
		public double[] XVals { get { return _xvals; } }

		/// <summary>
		/// Gets y values of sample data points.
		/// </summary>
		/// <remarks>Call the <see cref="Calculate"/> first.</remarks>
		public double[] YVals { get { return _yvals; } }

		/// <summary>
		/// Gets coefficients of sample curve which fits data values.
		/// </summary>
		/// <remarks>Call the <see cref="Calculate"/> first.</remarks>
		public double[] Coeffs { get { return _coeffs; } }

		private double[] _xvals;
		private double[] _yvals;
		private double[] _coeffs;

		/// <summary>
		/// Clears cache. 
		/// </summary>
		public void ClearCache()
		{
			_xvals = null;
			_yvals = null;
			_coeffs = null;
		}

		/// <summary>
		/// Calculates sample curve which fits data values.
		/// </summary>
		/// <param name="xvals">X-values of data points.</param>
		/// <param name="yvals">Y-values of data points.</param>
		public bool Calculate(double[] xvals, double[] yvals)
		{
			if (_xvals != null && _yvals != null)
				return true;

			// yvals only
			if (xvals == null && yvals != null)
			{
				int count = yvals.Length;
				xvals = new double[count];
				for (int i = 0; i < count; i++)
					xvals[i] = i;
			}

			if (xvals != null && yvals != null)
			{
				var min = this.MinX;
				var max = this.MaxX;

				var fitType = _fitType;
				// whether simple or detailed
				if (fitType == Chart.FitType.AverageX || fitType == Chart.FitType.AverageY ||
                    fitType == Chart.FitType.MinX || fitType == Chart.FitType.MinY ||
                    fitType == Chart.FitType.MaxX || fitType == Chart.FitType.MaxY)
				{
					return CalculateSimple(xvals, yvals);
				}

				int length = System.Math.Min(xvals.Length, yvals.Length);
				var xa = new double[length];
				var ya = new double[length];
				double xamin = double.MaxValue, xamax = double.MinValue;
				for (int i = 0; i < length; i++)
				{
					xa[i] = xvals[i];
					if (xa[i] < xamin)
						xamin = xa[i];
					if (xa[i] > xamax)
						xamax = xa[i];
					ya[i] = yvals[i];
				}

				int n = System.Math.Min(_order + 1, length);
				int count = System.Math.Max(_sampleCount - 1, 1);

				_coeffs = new double[n];

				try
				{
					LeastSquaresMethod.SolveLeastSquares(
							length, xa, ya, n, _coeffs, fitType, false);
				}
				catch (System.Exception)
				{
					return false;
				}

				if (!double.IsNaN(min))
					xamin = min;
				if (!double.IsNaN(max))
					xamax = max;
				double xstep = (xamax - xamin) / (count - 1);
				_xvals = new double[count];
				_yvals = new double[count];
				for (int i = 0; i < count; i++)
				{
					double x = xamin + xstep * i;
					double y = LeastSquaresMethod.Aproximate(fitType, _coeffs, x);
					_xvals[i] = x;
					_yvals[i] = y;
				}
			}

			return true;
		}

		private bool CalculateSimple(double[] xvals, double[] yvals)
		{
			int length = System.Math.Min(xvals.Length, yvals.Length);
			var fitType = _fitType;
			double xmin = double.MaxValue, xmax = double.MinValue;
			double ymin = double.MaxValue, ymax = double.MinValue;

			double cx = 0;
			double cy = 0;
			for(int i=0; i< length; i++)
			{
				double vx = xvals[i];
				if (vx < xmin) xmin = vx;
				if (vx > xmax) xmax = vx;
				cx += vx;

				double vy = yvals[i];
				if (vy < ymin) ymin = vy;
				if (vy > ymax) ymax = vy;
				cy += vy;
			}
			cx /= length;
			cy /= length;

			_xvals = new double[2];
			_yvals = new double[2];
			switch (fitType)
			{
				case Chart.FitType.MinX:
					{
						_xvals[0] = xmin;
						_xvals[1] = xmin;
						_yvals[0] = ymin;
						_yvals[1] = ymax;
					}
					break;
				case Chart.FitType.MaxX:
					{
						_xvals[0] = xmax;
						_xvals[1] = xmax;
						_yvals[0] = ymin;
						_yvals[1] = ymax;
					}
					break;
				case Chart.FitType.MinY:
					{
						_xvals[0] = xmin;
						_xvals[1] = xmax;
						_yvals[0] = ymin;
						_yvals[1] = ymin;
					}
					break;
				case Chart.FitType.MaxY:
					{
						_xvals[0] = xmin;
						_xvals[1] = xmax;
						_yvals[0] = ymax;
						_yvals[1] = ymax;
					}
					break;
				case Chart.FitType.AverageX:
					{
						_xvals[0] = cx;
						_xvals[1] = cx;
						_yvals[0] = ymin;
						_yvals[1] = ymax;
					}
					break;
				case Chart.FitType.AverageY:
					{
						_xvals[0] = xmin;
						_xvals[1] = xmax;
						_yvals[0] = cy;
						_yvals[1] = cy;
					}
					break;
			}
			return true;

		}

        #region INotifyPropertyChange
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		private void OnPropertyChanged(string propertyName)
		{
			if (this.PropertyChanged != null)
				this.PropertyChanged(this, 
					new System.ComponentModel.PropertyChangedEventArgs(propertyName));
		}
        #endregion
    }
}
