using System;
using System.Collections.Generic;
using DorviRo.Plotters;
using C1.iOS.Chart;
using C1.iOS.Core;
using CoreGraphics;

namespace DorviRo.Plotters
{
	/// <summary>
	/// BubblePlotter class for rendering Bubble type chart.
	/// </summary>
	internal class BubblePlotter : LinePlotter
	{
		private double _minSize, _maxSize;
		private double _minValue, _maxValue;
		private double _MIN_SIZE = 5;
		private double _MAX_SIZE = 30;

		/// <summary>
		///  Initializes a new instance of the BubblePlotter class.
		/// </summary>
		/// <param name="chart">The def generated chart.</param>
		/// <param name="dataInfo">The data info.</param>
		public BubblePlotter(IChart chart, DataInfo dataInfo)
			: base(chart, dataInfo)
		{
			this.Flags = PlotterFlags.Symbols;
		}

		/// <summary>
		/// Adjust limits for all bubbles.
		/// <param name="plotRect">content area rect.</param>
		/// </summary>
		public override _Rect AdjustLimits(_Rect plotRect)
		{
			// get size scaling
			var tmp = this.Chart.GetOption("BubbleMinSize");
			this._minSize = (tmp is double) ? (double)tmp : _MIN_SIZE;
			tmp = this.Chart.GetOption("BubbleMaxSize");
			this._maxSize = (tmp is double) ? (double)tmp : _MAX_SIZE;

			// override graph dimensions
			IList<IChartSeries> series = this.Chart.Series;
			int sn = series.Count;
			double minval = double.NaN, maxval = double.NaN;
			for (int s = 0; s < sn; s++)
			{
				IChartSeries sd = series[s];
				// Series with their own non-bubble chart type are left out of the global size
				// range.
				if (sd.ChartType != null && sd.ChartType.Value != ChartType.Bubble)
					continue;
				var sv = sd.GetValues(2);
				if (sv != null)
				{
					int sz = sv.Length;
					for (int i = 0; i < sz; i++)
					{
						if (DataUtils.IsValid(sv[i]))
						{
							if (double.IsNaN(minval) || sv[i] < minval)
								minval = sv[i];
							if (double.IsNaN(maxval) || sv[i] > maxval)
								maxval = sv[i];
						}
					}
				}
			}
			this._minValue = minval;
			this._maxValue = maxval;

			// get graph with no bubble adjustments
			_Rect rct = base.AdjustLimits(plotRect);

			// increase dimensions if necessary
			IChartAxis ax = this.Chart.AxisX;
			IChartAxis ay = this.Chart.AxisY;
			// Padding is skipped on log axes; a LogBase of NaN counts as a linear axis.
			if (!(ax.LogBase > 0))
			{
				double wx = plotRect.Width;
				// This widens the value range so that half of the largest bubble fits on each
				// edge. For example, a width of 300 px with a 30 px max bubble over a 0..100 range
				// gives xs = 2.7 px per unit, so the range grows by about 5.6 units per side.
				double wk = wx - this._maxSize;
				double xs = wk / rct.Width;
				rct.Left -= this._maxSize * 0.5d / xs;
				rct.Width += this._maxSize / xs;
			}
			if (!(ay.LogBase > 0))
			{
				double hy = plotRect.Height;
				double hk = hy - this._maxSize;
				double ys = hk / rct.Height;
				rct.Top -= this._maxSize * 0.5d / ys;
				rct.Height += this._maxSize / ys;
			}
			return rct;
		}

		/// <summary>
		/// Clears the plotter's collection of saved data.
		/// </summary>
		public override void Clear()
		{
			base.Clear();
			_minValue = _maxValue = double.NaN;
		}

		/// <summary>
		/// Plots bubbles for a given series on given engine.
		/// </summary>
		/// <param name="engine">Engine on which chart is plotted.</param>
		/// <param name="series">The associated series.</param>
		public override void PlotSeries(IRenderEngine engine, IChartSeries series)
		{
			// get minimum and maximum data values.
			if (_chart.ChartType != ChartType.Bubble)
			{
				// When the chart type is not Bubble, AdjustLimits did not gather the range, so
				// this series' own size range is used instead.
				var tmp = this.Chart.GetOption("BubbleMinSize");
				this._minSize = (tmp is double) ? (double)tmp : _MIN_SIZE;
				tmp = this.Chart.GetOption("BubbleMaxSize");
				this._maxSize = (tmp is double) ? (double)tmp : _MAX_SIZE;

				double min = double.NaN, max = double.NaN;
				var sv = series.GetValues(2);
				if (sv != null)
				{
					int sz = sv.Length;
					for (int i = 0; i < sz; i++)
					{
						if (DataUtils.IsValid(sv[i]))
						{
							if (double.IsNaN(min) || sv[i] < min)
								min = sv[i];
							if (double.IsNaN(max) || sv[i] > max)
								max = sv[i];
						}
					}
				}
				this._minValue = min;
				this._maxValue = max;
			}

			// call base prologue and render data
			base.PlotSeries(engine, series);

			// return to default state
			if (_chart.ChartType != ChartType.Bubble)
			{
				// The range is reset so that a later series does not reuse this series' scaling.
				_minValue = _maxValue = double.NaN;
			}
		}

		// but scale appropriately
		protected override double GetSymbolSize(IChartSeries series, int i)
		{
			// The size stays 0 when there is no size data or no range.
			double size = 0;
			var sv = series.GetValues(2);
			if (sv != null && i < sv.Length && !double.IsNaN(this._minValue) && !double.IsNaN(this._maxValue))
			{
				size = sv[i];
				if (DataUtils.IsValid(size))
				{
					// get scaling for this size
					double scalex = (this._minValue == this._maxValue)
						? 1.0d : Math.Sqrt((size - this._minValue) / (this._maxValue - this._minValue));
					// calculate area which represents this size
					size = this._minSize + (this._maxSize - this._minSize) * scalex;
				}
			}
			return size;
		}
	}
}
