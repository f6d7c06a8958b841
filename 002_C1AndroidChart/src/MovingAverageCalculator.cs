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
	/// Provides functionality for calculation of moving average.
	/// </summary>
	internal class MovingAverageCalculator : System.ComponentModel.INotifyPropertyChanged
	{
		/// <summary>
		/// Returns a new instance of the <see cref="MovingAverageCalculator"/> class.
		/// </summary>
		public MovingAverageCalculator()
		{
		}

		private MovingAverageType _type;

		/// <summary>
		/// Gets or sets moving average type.
		/// </summary>
		public MovingAverageType Type
		{
			get { return _type; }
			set
			{
				if (_type != value)
				{
					_type = value;
					ClearCache();
					OnPropertyChanged("Type");
				}
			}
		}

		private int _period = 2;

		/// <summary>
		/// Gets or sets averaging period.
		/// </summary>
		public int Period
		{
			get { return _period; }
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
		/// Gets average value of x-axis values.
		/// </summary>
		/// <remarks>Call the <see cref="Calculate"/> first.</remarks>
		public double[] XVals { get { return _xvals; } }

		/// <summary>
		/// Gets average value of y-axis values.
		/// </summary>
        /// <remarks>Call the <see cref="Calculate"/> first.</remarks>
		public double[] YVals { get { return _yvals; } }

		private double[] _xvals;
		private double[] _yvals;

		/// <summary>
		/// Clears cache.
		/// </summary>
		public void ClearCache()
		{
			_xvals = null;
			_yvals = null;
		}

		/// <summary>
		/// Calculates average values.
		/// </summary>
		/// <param name="xvals">X-values of data points.</param>
		/// <param name="yvals">Y-values of data points.</param>
		public void Calculate(double[] xvals, double[] yvals)
		{
			if (_xvals != null && _yvals != null)
				return;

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
				switch (this.Type)
				{
					case Chart.MovingAverageType.Simple:
						CalculateSimple(xvals, yvals);
						break;
					case Chart.MovingAverageType.Exponential:
						CalculateExpotential(xvals, yvals);
						break;
					case Chart.MovingAverageType.Weighted:
						CalculateWeighted(xvals, yvals);
						break;
					case Chart.MovingAverageType.Triangular:
						CalculateTriangular(xvals, yvals);
						break;
				}
			}
		}

		private void CalculateSimple(double[] ox, double[] oy, bool forTMA=false)
		{
			int len = ox.Length;
			int p = this.Period;
			double tmpSum = 0;
			var tmpXVals = new System.Collections.Generic.List<double>();
			var tmpYVals = new System.Collections.Generic.List<double>();
			for (int i = 0; i < len; i++)
			{
				tmpSum += oy[i];
				if (i >= p)
					tmpSum -= oy[i - p];

				if (i >= p - 1)
				{
					tmpXVals.Add(ox[i]);
					tmpYVals.Add(tmpSum / p);
				}
				else if (forTMA)
				{
					// store though period is not satisfied, for TMA
					tmpXVals.Add(ox[i]);
					tmpYVals.Add(tmpSum / (i + 1));
				}
			}
			_xvals = tmpXVals.ToArray();
			_yvals = tmpYVals.ToArray();
		}

		private void CalculateWeighted(double[] ox, double[] oy)
		{
			int len = ox.Length;
			int p = this.Period;
			double denom = p * (p + 1) * 0.5;
			double psum = 0, sum = 0;
			var tmpXVals = new System.Collections.Generic.List<double>();
			var tmpYVals = new System.Collections.Generic.List<double>();
			for (int i = 0; i < len; i++)
			{
				if (i > 0)
					psum += oy[i - 1];
				if (i > p)
					psum -= oy[i - p - 1];

				if (i < p - 1)
					sum += oy[i] * (i + 1);
				else
				{
					sum += oy[i] * p;
					if (i > p - 1)
						sum -=  psum;
					tmpXVals.Add(ox[i]);
					tmpYVals.Add(sum / denom);
				}
			}
			_xvals = tmpXVals.ToArray();
			_yvals = tmpYVals.ToArray();
		}		

		private void CalculateExpotential(double[] ox, double[] oy)
		{
			int len = ox.Length;
			int p = this.Period;
			double tmp = 0;
			var tmpXVals = new System.Collections.Generic.List<double>();
			var tmpYVals = new System.Collections.Generic.List<double>();
			for (int i = 0; i < len; i++)
			{
				if (i <= p - 2)
				{
					tmp += oy[i];
					if (i == p - 2)
						tmp /= p - 1;
				}
				else
				{
					tmp += 2.0 / (p + 1.0) * (oy[i] - tmp);
					tmpXVals.Add(ox[i]);
					tmpYVals.Add(tmp);
				}
			}
			_xvals = tmpXVals.ToArray();
			_yvals = tmpYVals.ToArray();
		}

		private void CalculateTriangular(double[] ox, double[] oy)
		{
			int p = this.Period;
			// simple moving average, kept from the first point
			CalculateSimple(ox, oy, true);
			// moving average of the simple moving average
			var tmpXVals = new System.Collections.Generic.List<double>();
			var tmpYVals = new System.Collections.Generic.List<double>();
			double tmpSum = 0;
			ox = _xvals;
			oy = _yvals;
			int len = ox.Length;
			for (int i = 0; i < len; i++)
			{
				tmpSum += oy[i];
				if (i >= p)
					tmpSum -= oy[i - p];

				if (i >= p - 1)
				{
					tmpXVals.Add(ox[i]);
					tmpYVals.Add(tmpSum / p);
				}
			}
            _xvals = tmpXVals.ToArray();
			_yvals = tmpYVals.ToArray();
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
