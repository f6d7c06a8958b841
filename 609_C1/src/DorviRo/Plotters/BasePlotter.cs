using System;
using System.Collections.Generic;
using System.Text;
using C1.iOS.Chart;
using C1.iOS.Core;
using CoreGraphics;

namespace DorviRo.Plotters
{
	/// <summary>
	/// BasePlotter class, base for child plotters: LinePlotter, AreaPlotter ,BarPlotter ,BubblePlotter.
	/// </summary>
	internal class BasePlotter : IPlotter
	{
		protected IChart _chart;
		protected DataInfo _dataInfo;
		private PlotterFlags _flags;
		/// <summary>
		/// This is the diameter of the hit-test circle placed around each data point.
		/// </summary>
		protected double DEFAULT_SYM_SIZE = 10;
		/// <summary>
		/// These hold the running stacked totals per x value, positive and negative kept apart.
		/// They are shared by every series drawn with this plotter until Clear is called.
		/// </summary>
		protected Dictionary<double, double> stackPos = new Dictionary<double, double>();
		protected Dictionary<double, double> stackNeg = new Dictionary<double, double>();

		/// <summary>
		/// Initializes a new instance of the <see cref="BasePlotter" /> class.
		/// </summary>
		/// <param name="chart">The def generated chart.</param>
		/// <param name="dataInfo">The data info.</param>
		public BasePlotter(IChart chart, DataInfo dataInfo)
		{
			_chart = chart;
			_dataInfo = dataInfo;
		}

		/// <summary>
		/// Gets the def generated chart.
		/// </summary>
		public IChart Chart
		{
			get { return _chart; }
		}

		/// <summary>
		/// Gets or sets the hit tester.
		/// </summary>
		public HitTester HitTester
		{
			get;
			set;
		}

		/// <summary>
		/// Adjust limits to meet current type of chart (ScatterChart ,AreaChart ,BubbleChart ...).
		/// <param name="plotRect">Content area.</param>
		/// or corrected content area rect
		/// </summary>
		public virtual _Rect AdjustLimits(_Rect plotRect)
		{
			return plotRect;
		}

		/// <summary>
		/// Gets the plotting axis X for a given series.
		/// </summary>
		/// <param name="series">The associated series.</param>
		protected IChartAxis GetAxisX(IChartSeries series)
		{
			// get x axis
			if (series.AxisX == null)
				return _chart.AxisX;
			else
				return series.AxisX;
		}

		/// <summary>
		/// Gets the plotting axis Y for a given series.
		/// </summary>
		/// <param name="series">The associated series.</param>
		protected IChartAxis GetAxisY(IChartSeries series)
		{
			// get y axis
			if (series.AxisY == null)
				return _chart.AxisY;
			else
				return series.AxisY;
		}

		/// <summary>
		/// Plots the series on given engine.
		/// </summary>
		/// <param name="engine">Engine on which chart is plotted.</param>
		/// <param name="series">The associated series.</param>
		public virtual void PlotSeries(IRenderEngine engine, IChartSeries series)
		{
		}

		/// <summary>
		/// Clears the plotter's collection of saved data.
		/// </summary>
		public virtual void Clear()
		{
			stackPos.Clear();
			stackNeg.Clear();
		}

		internal bool IsSelected(IChartSeries series)
		{
			return _chart.SelectionMode == ChartSelectionModeType.Series && SeriesIsEqual(_chart.SelectedSeries, series);
		}

		protected _Style GetStyle(IChartSeries series)
		{
			var style = ((IStyleProvider)series).GetStyle(null);

			if (IsSelected(series))
			{
				var selectionStyle = ((IStyleProvider)_chart).GetStyle("Selected");
				if (selectionStyle != null)
				{
					// The selection style is layered over the series style, with the selection
					// taking precedence.
					style = selectionStyle.Combine(style);
				}
			}

			return style;
		}

		internal bool SeriesIsEqual(IChartSeries s1, IChartSeries s2)
		{
			if(s1 == null || s2 == null)
			{
				return false;
			}

			// Series are matched by binding and name, not by reference, so a recreated series
			// keeps its selected state.
			if (s1.Binding == s2.Binding && ((ChartSeries)s1).SeriesName == ((ChartSeries)s2).SeriesName)
			{
				return true;
			}
			return false;
		}

		protected _Style GetSelectedSymStyle(IChartSeries series)
		{
			_Style selSymStyle = null;
			if (this.Chart.SelectionMode == ChartSelectionModeType.Point || this.Chart.SelectionMode == ChartSelectionModeType.Series)
			{
				var selectedStyle = ((IStyleProvider)_chart).GetStyle("Selected");
				if (selectedStyle != null)
				{
					var style = ((IStyleProvider)series).GetStyle(null);
					var symStyle = ((IStyleProvider)series).GetStyle("Symbol");
					// The symbol style is layered over the series style, and the selection style
					// is then layered over the result.
					symStyle = symStyle.Combine(style);

					selSymStyle = selectedStyle.Combine(symStyle);
				}
			}
			return selSymStyle;
		}

		/// <summary>
		/// Adds transparency to given color value.
		/// </summary>
		/// <param name="fill">color value</param>
		protected object AddTransparency(object fill)
		{
			// Translucency is applied only to integer colors and only for fewer than 1000 points.
			// Larger datasets keep opaque fills.
			if (fill is int && _dataInfo.NPts < 1000)
			{
				fill = ColorEx.ToArgb(ColorEx.FromArgb((int)fill).ColorWithAlpha(0.7f));
			}
			return fill;
		}

		/// <summary>
		/// Gets the point recalculation function on X axes.
		/// </summary>
		/// <param name="ax">The X axe.</param>
		/// <param name="ay">The Y axe.</param>
		/// <returns>Recalculation function.</returns>
		protected virtual Func<double, double, double> GetConvertFuncX(IChartAxis ax, IChartAxis ay)
		{
			IRadarChart rc = _chart as IRadarChart;
			// Radar charts map the pair (x, y) together through the chart's polar conversion.
			// Cartesian charts map each coordinate through its own axis.
			return rc != null ?
				(Func<double, double, double>)((x, y) => rc.Convert(new _Point(x, y)).X) :
				(Func<double, double, double>)((x, y) => ax.Convert(x));
		}

		/// <summary>
		/// Gets the point recalculation function on Y axes.
		/// </summary>
		/// <param name="ax">The X axe.</param>
		/// <param name="ay">The Y axe.</param>
		/// <returns>Recalculation function.</returns>
		protected virtual Func<double, double, double> GetConvertFuncY(IChartAxis ax, IChartAxis ay)
		{
			IRadarChart rc = _chart as IRadarChart;
			return rc != null ?
				(Func<double, double, double>)((x, y) => rc.Convert(new _Point(x, y)).Y) :
				(Func<double, double, double>)((x, y) => ay.Convert(y));
		}

		/// <summary>
		/// Returns the plotter flags.
		/// </summary>
		public PlotterFlags Flags
		{
			get
			{
				return _flags;
			}
			set
			{
				_flags = value;
			}
		}

		/// <summary>
		/// Splits list of doubles to odd chain by NaN doubles;
		///  as arrary of lists doubles.
		/// </summary>
		/// <param name="sourceList">List for splitting.</param>
		/// <param name="internalListMinCount">Filter for internal lists of doubles, in split list, if emty internal list size &lt; internalListMinCount, this list will be skipped. </param>
		protected List<List<double>> SplitListByNullDatas(List<double> sourceList, int internalListMinCount)
		{
			List<List<double>> result = new List<List<double>>();

			List<double> cur = new List<double>();
			foreach (double d in sourceList)
			{
				if (double.IsNaN(d))
				{
					// The current chunk is kept only if it reaches the minimum count. Consecutive
					// NaNs yield empty chunks, which a minimum of 1 or more discards.
					if (cur.Count >= internalListMinCount)
						result.Add(cur);
					cur = new List<double>();
				}
				else
					cur.Add(d);
			}

			if (cur.Count >= internalListMinCount)
				result.Add(cur);

			return result;
		}

		protected T GetOption<T>(string name)
		{
			// This is a direct cast, so it throws if the option is missing and T is a value type,
			// or if the type differs. The overload with a default value avoids that.
			return (T)_chart.GetOption(name);
		}

		protected T GetOption<T>(string name, T defValue)
		{
			T res = defValue;
			object val = _chart.GetOption(name);
			if (val is T)
			{
				res = (T)val;
			}
			return res;
		}

		/// <summary>
		/// Updating list of PlotElementToDraw for series.
		/// </summary>
		/// <param name="series">The series.</param>
		protected void UpdatePlotElementList(ChartSeries series)
		{
			// if no animation or animation is being set only on axis - update elements as new
			AnimationProcessType v = ((FlexChart)this.Chart).animationProcessType;
			// Any other animation state, including none, clears the saved shapes so they are
			// rebuilt from scratch.
			if (!(v == AnimationProcessType.Update_Point || v == AnimationProcessType.Update_Series)) // animation reset here
			{
				series.PlotElementToDrawList.Clear();
			}
		}
	}
}
