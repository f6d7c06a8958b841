/*
 * Lays out and draws a chart, then answers hit tests and places data labels against what was
 * drawn. RenderChart runs the whole pass in a fixed order: BindX reads the x items, DataInfo
 * analyses the series, and the default plotter and any financial or spline plotter widen the data
 * limits. The first limits are stored on the FlexChart and the axes' actual limits are updated.
 * After that come the titles, the legend measure and axis layout, the axes, the series and finally
 * the legend. Plotters are created lazily, shared across series and all hold the same DataInfo.
 * RenderData fills one HitTester, and HitTest and RenderDataLabels read its areas after a render
 * has run.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using C1.UWP.Core;
using DorviRo;
using DorviRo.Plotters;
using Windows.UI.Xaml;

namespace C1.UWP.Chart
{
	internal class ChartRenderer : ChartRendererBase
	{
		/// <summary>
		/// Assigned by RenderChart, not by the constructor, so it stays null until the first
		/// render; HitTest checks for that.
		/// </summary>
		protected IChart _chart;
        /// <summary>
        /// Passed to every plotter's constructor, so each Analyse call in RenderChart updates the
        /// data all plotters read.
        /// </summary>
        protected DataInfo _dataInfo = new DataInfo();
		private _Rect _plotRect; // rectangle allocated for plotting area
		private LinePlotter _linePlotter;
		private AreaPlotter _areaPlotter;
		private ColumnPlotter _columnPlotter;
		private BubblePlotter _bubblePlotter;
		private FinancialPlotter _financialPlotter;
		private WaterfallPlotter _waterfallPlotter;
		private HitTester _hitTester;

		/// <summary>
		/// Rectangles of the labels actually drawn by RenderDataLabels, each tagged with its data
		/// point; cleared at the start of every label pass.
		/// </summary>
		private List<RectArea> _lblAreas = new List<RectArea>();
		/// <summary>
		/// Filled by BindX together with _xlabels; after BindX at most one of the two lists holds
		/// items.
		/// </summary>
		private List<double> _xvals = new List<double>();
		private List<string> _xlabels = new List<string>();
		private List<FrameworkElement> _dataLabels = new List<FrameworkElement>();
		/// <summary>
		/// Set by BindX to the type of the last numeric or date x item, and used as the x data type
		/// when DataInfo reports none.
		/// </summary>
		private DataType? _xDataType = null;

		public ChartRenderer(IChart chart)
		{
		}

		public _Rect PlotRect
		{
			get { return _plotRect; }
		}

		public DataInfo DataInfo
		{
			get { return this._dataInfo; }
		}

		/// <summary>
		/// Each lazy plotter below is one instance per renderer, reused for every series that maps
		/// to it, and GetPlotter rewrites its Flags on each request.
		/// </summary>
		protected LinePlotter LinePlotter
		{
			get
			{
				if (_linePlotter == null)
				{
					_linePlotter = new LinePlotter(this._chart, _dataInfo);
				}
				return _linePlotter;
			}
		}

		protected AreaPlotter AreaPlotter
		{
			get
			{
				if (_areaPlotter == null)
				{
					_areaPlotter = new AreaPlotter(this._chart, _dataInfo);
				}
				return _areaPlotter;
			}
		}

		protected ColumnPlotter ColumnPlotter
		{
			get
			{
				if (_columnPlotter == null)
				{
					_columnPlotter = new ColumnPlotter(this._chart, _dataInfo);
				}
				return _columnPlotter;
			}
		}

		protected BubblePlotter BubblePlotter
		{
			get
			{
				if (_bubblePlotter == null)
				{
					_bubblePlotter = new BubblePlotter(this._chart, _dataInfo);
				}
				return _bubblePlotter;
			}
		}

		protected FinancialPlotter FinancialPlotter
		{
			get
			{
				if (_financialPlotter == null)
				{
					_financialPlotter = new FinancialPlotter(this._chart, _dataInfo);
				}
				return _financialPlotter;
			}
		}

		protected WaterfallPlotter WaterfallPlotter
		{
			get
			{
				if (_waterfallPlotter == null)
				{
					_waterfallPlotter = new WaterfallPlotter(this._chart, _dataInfo);
				}
				return _waterfallPlotter;
			}
		}

		private HitTester HitTester
		{
			get
			{
				if (_hitTester == null)
				{
					_hitTester = new HitTester(this._chart);
				}
				return _hitTester;
			}
		}

		public void RenderChart(IChart chart, IRenderEngine engine, double w, double h)
		{
			// Sets the base class field and this one together, so base helpers and this class
			// always see the same chart.
			_chartBase = _chart = chart;
			_Size size = new _Size(w, h);

			// get margin
			_Margin margin = chart.GetMargin();
			// Starting area is the full size minus the chart margin; titles and legend cut it down
			// later and layoutSingle replaces _plotRect with the final plot area.
			_Rect rect = new _Rect(margin.Left, margin.Top, w - margin.Left - margin.Right, h - margin.Top - margin.Bottom);
			_plotRect = rect;

			bool isRotated = chart.IsRotated();
			ChartStackingType stacking = chart.Stacking;
			IChartAxis axX = chart.AxisX;
			IChartAxis axY = chart.AxisY;
			BindX();
			IList<IChartSeries> series = chart.Series;

			// analyze the data
			this._dataInfo.Analyse(series, isRotated, stacking, _xvals != null && _xvals.Count > 0 ? _xvals : null, axX.LogBase > 0, axY.LogBase > 0);
			// Limits in data units with x horizontal; e.g. x 1..5 and y 10..30 give a rect at
			// (1,10) with size 4 by 20.
			_Rect limitRect = new _Rect(this._dataInfo.getMinX(), this._dataInfo.getMinY(), this._dataInfo.getMaxX() - this._dataInfo.getMinX(), this._dataInfo.getMaxY() - this._dataInfo.getMinY());
			if (isRotated)
			{
				// For a rotated chart the y range becomes horizontal: the example above becomes a
				// rect at (10,1) with size 20 by 4.
				limitRect = new _Rect(limitRect.Top, limitRect.Left, limitRect.Height, limitRect.Width);
			}

			// we can use default plotter here: the properties used
			// in AdjustLimits are shared with the derived plotters
			IPlotter plotter = this.GetPlotter();
			// Clear runs before AdjustLimits, so the limits are worked out after the plotter's
			// previous state is reset.
			plotter.Clear();
			limitRect = plotter.AdjustLimits(limitRect);

			// adjust for financial charts
			bool hasCandles = false;
			bool hasSplines = false;
			for (int i = 0; i < series.Count; i++)
			{
				// A series' own chart type wins over the chart-wide type, so mixed charts are
				// detected series by series.
				ChartType ct = (series[i].ChartType != null) ? series[i].ChartType.Value : chart.ChartType;
				if (ct == ChartType.Candlestick || ct == ChartType.HighLowOpenClose)
				{
					hasCandles = true;
				}
				else if (ct == ChartType.Spline || ct == ChartType.SplineSymbols || ct == ChartType.SplineArea)
				{
					hasSplines = true;
				}
			}
			// A candle or HLOC series in a chart whose default plotter is not the financial one
			// still gets the financial limit adjustment.
			if (hasCandles && !ReferenceEquals(plotter, FinancialPlotter))
			{
				limitRect = FinancialPlotter.AdjustLimits(limitRect);
			}
			// The extra spline adjustment is skipped when the chart-wide type name begins with
			// "Spline", so it applies only to spline series mixed into a chart of another type.
			if (hasSplines && (chart.ChartType.ToString().StartsWith("Spline") == false))
			{
				limitRect = LinePlotter.AdjustSplineLimits(limitRect);
			}

			// adjust axes limits
			if (((FlexChart)this._chart).AxisXInitM.Count < 2)
			{
				((FlexChart)this._chart).AxisXInitM.Add(limitRect.Left);
				((FlexChart)this._chart).AxisXInitM.Add(limitRect.Right);
			}
			// Limits are stored only while fewer than two are held, so later renders keep the
			// limits recorded on the first pass.
			if (((FlexChart)this._chart).AxisYInitM.Count < 2)
			{
				((FlexChart)this._chart).AxisYInitM.Add(limitRect.Top);
				((FlexChart)this._chart).AxisYInitM.Add(limitRect.Bottom);
			}
			if (isRotated)
			{
				// When rotated, the category data type goes to the vertical axis along with the
				// labels and values, and the horizontal axis gets the y data type.
				DataType? dataType = _dataInfo.GetDataTypeX();
				if (dataType ==null)
				{
					dataType = this._xDataType;
				}
				// Stored initial and actual limits are copied onto the axes before
				// UpdateActualLimits receives the new data limits.
				this.ExchangeAxesMinAndMax((ChartAxis)axX, (ChartAxis)axY, true,
					limitRect.Left, limitRect.Right, limitRect.Top, limitRect.Bottom);
				axX.UpdateActualLimits(this._dataInfo.GetDataTypeY(), limitRect.Left, limitRect.Right, null, null);
				axY.UpdateActualLimits(dataType, limitRect.Top, limitRect.Bottom, this._xlabels, this._xvals);
			}
			else
			{
				DataType? dataType = _dataInfo.GetDataTypeX();
				if (dataType == null)
				{
					dataType = this._xDataType;
				}
				this.ExchangeAxesMinAndMax((ChartAxis)axX, (ChartAxis)axY, false,
					limitRect.Left, limitRect.Right, limitRect.Top, limitRect.Bottom);
				axX.UpdateActualLimits(dataType, limitRect.Left, limitRect.Right, this._xlabels, this._xvals);
				axY.UpdateActualLimits(this._dataInfo.GetDataTypeY(), limitRect.Top, limitRect.Bottom, null, null);
			}

			_Style style = ((IStyleProvider)chart).GetStyle(null);
			if (style != null)
			{
				if (style.Font != null)
				{
					engine.SetFont(style.Font as C1Font);
				}
			}
			// Header and footer each take the rectangle left by the previous step, and what
			// remains is passed to Layout.
			rect = this.DrawTitle(engine, rect, this._chart.Header, false);
			rect = this.DrawTitle(engine, rect, this._chart.Footer, true);

			// get a copy of the axes so we can change the collection
			List<IChartAxis> axes = this._chart.GetAxes();
			// Stays true only when there are no series or every series is Hidden; the result is
			// written to every axis.
			bool staticAxis = true;
			foreach (var s in series)
			{
				if (s.Visibility != ChartSeriesVisibilityType.Hidden)
				{
					staticAxis = false;
					break;
				}
			}
			foreach (IChartAxis axis in axes)
            {
				((ChartAxis)axis).isLabelHidenInDynamic = staticAxis;
            }
			// Extra axes get their limits before Layout, because layoutSingle reads axis limits
			// and sizes.
			UpdateAuxAxes(axes, isRotated);
			this.Layout(engine, rect, size);
			// OnRendering fires after layout but before any axis is drawn, and OnRenderingData
			// fires after the axes and before the series.
			chart.OnRendering(engine, w, h);

			this.RenderAxes(engine, axes);
			chart.OnRenderingData(engine);
			this.RenderData(chart, engine, plotter);

			// we should render the legend last, for a rare
			// chance when series are active
			IChartLegend legend = this._chart.Legend;
			if (legend.Position != ChartPositionType.None)
			{
				// Legend position and rectangle are the ones computed while Layout measured the
				// legend.
				legend.Render(engine, this._legendPosition, this._legendRect);
			}
		}
		/// <summary>
		/// Copies stored [min, max] pairs onto the axes, and applies each pair only when its list
		/// holds exactly two entries. When rotated the pairs swap, so the horizontal axis takes the
		/// Y lists and the vertical axis takes the X lists.
		/// </summary>
		private void ExchangeAxesMinAndMax(ChartAxis ax, ChartAxis ay, bool rotated, double dataXMin, double dataXMax, double dataYMin, double dataYMax)
        {
			if (rotated)
			{
				FlexChart flex = (FlexChart)ax.Chart;
				if (flex.AxisYInitM.Count == 2)
				{
					ax._initMin = flex.AxisYInitM[0];
					ax._initMax = flex.AxisYInitM[1];
				}
				if (flex.AxisXInitM.Count == 2)
				{
					ay._initMin = flex.AxisXInitM[0];
					ay._initMax = flex.AxisXInitM[1];
				}
				if (flex.axisYM.Count == 2)
				{
					ax.actualMin = flex.axisYM[0];
					ax.actualMax = flex.axisYM[1];
				}
				if (flex.axisXM.Count == 2)
				{
					ay.actualMin = flex.axisXM[0];
					ay.actualMax = flex.axisXM[1];
				}
			}
			else
			{
				FlexChart flex = (FlexChart)ax.Chart;
				if (flex.AxisXInitM.Count == 2)
				{
					ax._initMin = flex.AxisXInitM[0];
					ax._initMax = flex.AxisXInitM[1];
				}
				if (flex.AxisYInitM.Count == 2)
				{
					ay._initMin = flex.AxisYInitM[0];
					ay._initMax = flex.AxisYInitM[1];
				}
				if (flex.axisXM.Count == 2)
				{
					ax.actualMin = flex.axisXM[0];
					ax.actualMax = flex.axisXM[1];
				}
				if (flex.axisYM.Count == 2)
				{
					ay.actualMin = flex.axisYM[0];
					ay.actualMax = flex.axisYM[1];
				}
			}
		}

		/// <summary>
		/// Measures the legend first so that it shrinks the rectangle, then lays out axes and the
		/// plot area in what is left.
		/// </summary>
		internal virtual void Layout(IRenderEngine engine, _Rect rect, _Size size)
		{
			if (this._chart.Legend.Position != ChartPositionType.None)
			{
				rect = this.MeasureLegend(engine, this._chart.Legend, rect);
			}
			this.layoutSingle(engine, rect, size);
		}

		internal virtual void RenderAxes(IRenderEngine engine, IList<IChartAxis> axes)
		{
			for (int i = 0; i < axes.Count; i++)
			{
				axes[i].Render(engine);
			}
		}

		/// <summary>
		/// Clears hit areas from the previous render first. Series marked Visible or Plot are
		/// drawn; other states still fetch a plotter but draw nothing and add no hit areas.
		/// </summary>
		private void RenderData(IChart chart, IRenderEngine engine, IPlotter plotter)
		{
			this.HitTester.Clear();
			for (int i = 0; i < chart.Series.Count; i++)
			{
				IChartSeries ser = chart.Series[i];
				plotter = this.GetPlotter(ser); // default plotter could be overridden by ser
				if (ser.Visibility == ChartSeriesVisibilityType.Visible || ser.Visibility == ChartSeriesVisibilityType.Plot)
				{
					plotter.HitTester = this.HitTester;
					plotter.PlotSeries(engine, ser);
				}
			}
		}

		/// <summary>
		/// Checks in priority order: header, footer, legend, then the chart body. A legend hit
		/// whose index falls outside the series list keeps the Legend element with no series. In
		/// the body the nearest data point is attached even when the element ends up AxisX, AxisY
		/// or ChartArea.
		/// </summary>
		public ChartHitTestInfo HitTest(_Point pt)
		{
			if (_chart == null)
			{
				return null;
			}
			ChartHitTestInfo hti = new ChartHitTestInfo(_chart, pt, ChartElementType.None);
			if (this._headerRect.Contains(pt.X, pt.Y))
			{
				hti.ChartElement = ChartElementType.Header;
			}
			else if (this._footerRect.Contains(pt.X, pt.Y))
			{
				hti.ChartElement = ChartElementType.Footer;
			}
			else if (this._legendRect.Contains(pt.X, pt.Y))
			{
				hti.ChartElement = ChartElementType.Legend;
				int i = this._chart.Legend.HitTest(pt.X, pt.Y);
				if (i >= 0 && i < this._chart.Series.Count)
				{
					hti.SetData(this._chart.Series[i], -1);
				}
			}
			else
			{
				// A NaN coordinate counts as inside on that dimension, so a point with NaN x is
				// tested against the plot's vertical range alone.
				bool xIn = double.IsNaN(pt.X) || pt.X >= this._plotRect.Left && pt.X <= this._plotRect.Right;
				bool yIn = double.IsNaN(pt.Y) || pt.Y >= this._plotRect.Top && pt.Y <= this._plotRect.Bottom;
				if (this._hitTester != null && xIn && yIn)
				{
					var hr = this._hitTester.HitTest(pt, false);
					if (hr != null && hr.Area != null)
					{
						hti.SetDataPoint(hr.Area.Tag as ChartDataPoint);
						hti.Distance = hr.Distance;
					}
				}
				// AxisX is tested before AxisY and both before the plot area, so a point inside an
				// axis drawn at the origin within the plot reports that axis.
				if (this._chart.AxisX.Rect.Contains(pt.X, pt.Y))
				{
					hti.ChartElement = ChartElementType.AxisX;
				}
				else if (this._chart.AxisY.Rect.Contains(pt.X, pt.Y))
				{
					hti.ChartElement = ChartElementType.AxisY;
				}
				else if (this._plotRect.Contains(pt.X, pt.Y))
				{
					hti.ChartElement = ChartElementType.PlotArea;
				}
				else
				{
					hti.ChartElement = ChartElementType.ChartArea;
				}
			}
			return hti;
		}

		/// <summary>
		/// Returns null when nothing has been rendered yet or when no hit area of that series
		/// matches the point.
		/// </summary>
		public ChartHitTestInfo HitTest(_Point pt, int seriesIndex)
		{
			if (_chart != null && this._hitTester != null)
			{
				var hr = _hitTester.HitTestSeries(pt, seriesIndex, false);
				if (hr != null && hr.Area != null)
				{
					ChartHitTestInfo hti = new ChartHitTestInfo(_chart, pt, ChartElementType.None);
					hti.SetDataPoint(hr.Area.Tag as ChartDataPoint);
					hti.Distance = hr.Distance;
					return hti;
				}
			}
			return null;
		}

		#region Protected / Private helpers

		/// <summary>
		/// With no series given, any waterfall series in the chart makes the waterfall plotter the
		/// default; otherwise the series' chart type, or the chart's, picks the plotter.
		/// </summary>
		protected virtual IPlotter GetPlotter(IChartSeries series = null)
		{
			if (series is IWaterfall || (series == null && _chart.Series.Any(s => s is IWaterfall)))
			{
				return this.WaterfallPlotter;
			}
			var ctype = (series != null && series.ChartType != null) ? series.ChartType.Value : _chart.ChartType;
			var plotter = this.GetPlotter(ctype);
			return plotter;
		}

		/// <summary>
		/// Returns null for chart types not listed. Because the Line, Area and Financial plotters
		/// are shared, the flags set here last only until the next call, so the caller must use the
		/// plotter first.
		/// </summary>
		protected IPlotter GetPlotter(ChartType chartType)
		{
			IPlotter plotter = null;
			switch (chartType)
			{
				case ChartType.Line:
					LinePlotter lp = this.LinePlotter;
					lp.Flags = PlotterFlags.Lines;
					plotter = lp;
					break;
				case ChartType.Scatter:
					lp = LinePlotter;
					lp.Flags = PlotterFlags.Symbols;
					plotter = lp;
					break;
				case ChartType.LineSymbols:
					lp = LinePlotter;
					lp.Flags = PlotterFlags.Symbols | PlotterFlags.Lines;
					plotter = lp;
					break;
				case ChartType.Area:
					AreaPlotter ap = this.AreaPlotter;
					ap.Flags = PlotterFlags.None;
					plotter = ap;
					break;
				case ChartType.Spline:
					lp = LinePlotter;
					lp.Flags = PlotterFlags.Lines | PlotterFlags.Splines;
					plotter = lp;
					break;
				case ChartType.SplineSymbols:
					lp = LinePlotter;
					lp.Flags = PlotterFlags.Symbols | PlotterFlags.Lines | PlotterFlags.Splines;
					plotter = lp;
					break;
				case ChartType.SplineArea:
					ap = AreaPlotter;
					ap.Flags = PlotterFlags.Lines | PlotterFlags.Splines;
					plotter = ap;
					break;
				case ChartType.Column:
					plotter = ColumnPlotter;
					break;
				// Column and Bar both map to the same ColumnPlotter with its flags left untouched.
				case ChartType.Bar:
					plotter = ColumnPlotter;
					break;
				case ChartType.Bubble:
					plotter = BubblePlotter;
					break;
				case ChartType.Candlestick:
					FinancialPlotter fp = FinancialPlotter;
					fp.Flags = PlotterFlags.Candle;
					plotter = fp;
					break;
				case ChartType.HighLowOpenClose:
					fp = FinancialPlotter;
					fp.Flags = PlotterFlags.None;
					plotter = fp;
					break;
			}
			return plotter;
		}

		/// <summary>
		/// First pass: shrinks the edges of a rect-relative box by each axis's size, with X axes
		/// using lx, rx, uy, dy and Y axes using ly, ry, tx, bx. Then it merges the two sets,
		/// applies plot margins and fixes _plotRect. Second pass: places each axis, stacking edge
		/// axes outward in list order.
		/// </summary>
		private void layoutSingle(IRenderEngine engine, _Rect rect, _Size size)
		{
			double W = rect.Width;
			double H = rect.Height;
			// Caps the thickness of an X axis at 75% of the height and of a Y axis at 75% of the
			// width; e.g. a 400x300 area allows at most 225 and 300.
			_Size chartW = new _Size(W, 0.75 * H);
			_Size chartH = new _Size(H, 0.75 * W);

			double lx = 0, tx = 0;
			double rx = W, bx = H;
			double ly = 0, uy = 0;
			double ry = W, dy = H;

			// we will populate the series axes (the main ones and those belonging to the series)
			List<IChartAxis> axes = this._chart.GetAxes();

			for (int ax = 0; ax < axes.Count; ax++)
			{
				IChartAxis axis = axes[ax];
				double origin = axis.Origin;
				if (axis.AxisType == AxisType.X)
				{
					double height = axis.GetHeight(engine, W);
					if (height > chartW.Height) { height = chartW.Height; }
					axis.DesiredSize = new _Size(chartW.Width, height);
					if (this._chart.IsRotated())
					{
						// Maps a rotated category origin onto the Y axis range; e.g. with DataInfo
						// origin 0 and end 4, an origin of 2 gives (2.5)/5 = 0.5, the midpoint of
						// AxisY.
						double fraction = (origin - (this._dataInfo.getOrigin() - 0.5)) / (this._dataInfo.getEnd() + 0.5 - (this._dataInfo.getOrigin() - 0.5));
						origin = this._chart.AxisY.GetMin() + fraction * (this._chart.AxisY.GetMax() - this._chart.AxisY.GetMin());
					}
					// An origin counts only when it lies strictly inside the other axis's range;
					// HasOrigin keeps this for the second pass.
					bool layoutAtOrigin = axis.HasOrigin = !double.IsNaN(origin) && origin > this._chart.AxisY.GetMin() && origin < this._chart.AxisY.GetMax();
					ChartPositionType pt = axis.Position == ChartPositionType.Auto ? ChartPositionType.Bottom : axis.Position;
					if (pt == ChartPositionType.Bottom)
					{
						// Half the annotation width is kept free at both ends so the end labels
						// fit inside the area.
						lx = Math.Max(lx, axis.AnnoSize.Width * 0.5);
						rx = Math.Min(rx, W - axis.AnnoSize.Width * 0.5);
						if (layoutAtOrigin)
						{
							double orgPixel = this._convertY(origin, uy, dy);
							// At the origin the axis takes only what overhangs the bottom; e.g.
							// with AxisY 0..100 and a 0..300 span, origin 10 maps to 270, and
							// height 40 overhangs by 10, so dy becomes 290.
							dy -= Math.Max(0, orgPixel + height - dy);
						}
						else
						{
							dy -= height;
						}
					}
					else if (pt == ChartPositionType.Top)
					{
						lx = Math.Max(lx, axis.AnnoSize.Width * 0.5);
						rx = Math.Min(rx, W - axis.AnnoSize.Width * 0.5);
						if (layoutAtOrigin)
						{
							double orgPixel = this._convertY(origin, uy, dy);
							uy += Math.Max(0, uy - (orgPixel - height));
						}
						else
						{
							uy += height;
						}
					}
				}
				else if (axis.AxisType == AxisType.Y)
				{
					double width = axis.GetHeight(engine, H);
					if (width > chartH.Height) { width = chartH.Height; }
					// The Y axis size is stored with the length along the axis as width and the
					// thickness as height, the same as the rectangles built in the second pass.
					axis.DesiredSize = new _Size(chartH.Width, width);
					DataType? dtx = this._dataInfo.GetDataTypeX();
					if (dtx == DataType.Date && !this._chart.IsRotated())
					{
						double fraction = (origin - (this._dataInfo.getOrigin() - 0.5)) / (this._dataInfo.getEnd() + 0.5 - (this._dataInfo.getOrigin() - 0.5));
						origin = this._chart.AxisX.GetMin() + fraction * (this._chart.AxisX.GetMax() - this._chart.AxisX.GetMin());
					}
					bool layoutAtOrigin = axis.HasOrigin = !double.IsNaN(origin) && origin > this._chart.AxisX.GetMin() && origin < this._chart.AxisX.GetMax();
					ChartPositionType pt = axis.Position == ChartPositionType.Auto ? ChartPositionType.Left : axis.Position;
					if (pt == ChartPositionType.Left)
					{
						tx = Math.Max(tx, axis.AnnoSize.Width * 0.5);
						bx = Math.Min(bx, H - axis.AnnoSize.Width * 0.5);
						if (layoutAtOrigin)
						{
							double orgPixel = this._convertX(origin, ly, ry);
							ly += Math.Max(0, ly - (orgPixel - width));
						}
						else
						{
							ly += width;
						}
					}
					else if (pt == ChartPositionType.Right)
					{
						tx = Math.Max(tx, axis.AnnoSize.Width * 0.5);
						bx = Math.Min(bx, H - axis.AnnoSize.Width * 0.5);
						if (layoutAtOrigin)
						{
							double orgPixel = this._convertX(origin, ly, ry);
							ry -= Math.Max(0, orgPixel + width - ry);
						}
						else
						{
							ry -= width;
						}
					}
				}
			}

			// we'll maintain specified plot margins in terms of overall edges of the chart
			var mrg = this._chart.GetPlotMargin();
			if (!double.IsNaN(mrg.Left))
			{
				// A set plot margin replaces the measured edge on both axis sets; unset edges keep
				// the tighter of the two and shift into chart coordinates by rect's offset.
				lx = ly = mrg.Left;
			}
			else
			{
				lx = ly = Math.Max(lx, ly) + rect.Left;
			}
			if (!double.IsNaN(mrg.Right))
			{
				// Right and bottom margins are measured from the full control size, not from rect;
				// e.g. a right margin of 20 at width 500 puts the right edge at 480.
				rx = ry = size.Width - mrg.Right;
			}
			else
			{
				rx = ry = Math.Min(rx, ry) + rect.Left;
			}
			if (!double.IsNaN(mrg.Top))
			{
				tx = uy = mrg.Top;
			}
			else
			{
				tx = uy = Math.Max(tx, uy) + rect.Top;
			}
			if (!double.IsNaN(mrg.Bottom))
			{
				bx = dy = size.Height - mrg.Bottom;
			}
			else
			{
				bx = dy = Math.Min(bx, dy) + rect.Top;
			}

			// allocate the center rectangle for rendering the data
			W = Math.Max(1, rx - lx);
			H = Math.Max(1, bx - tx);

			// layout axes
			// first, layout at the edges
			_plotRect = new _Rect(lx, tx, W, H);

			// render background before axes
			_Style style = ((IStyleProvider)this._chart).GetStyle("Plot");
			// The plot background is drawn here, before any axis renders, so axes paint over it.
			if (style != null)
				if (style.Fill != null || style.Stroke != null)
				{
					engine.SetStroke(style.Stroke);
					engine.SetStrokeThickness(style.StrokeThickness);
					engine.SetStrokePattern(style.StrokePattern);
					engine.SetFill(style.Fill);
					engine.DrawRect(lx, tx, W, H);
				}

			for (int ax = 0; ax < axes.Count; ax++)
			{
				IChartAxis axis = axes[ax];
				double origin = axis.Origin;
				if (axis.AxisType == AxisType.X)
				{
					_Rect axr = new _Rect();
					ChartPositionType pt = axis.Position == ChartPositionType.Auto ? ChartPositionType.Bottom : axis.Position;
					// if the origin is set, but it doesn't fall into the desired plotting range, treat it as if it weren't set
					if (!axis.HasOrigin) // axis is on the edge
					{
						if (pt == ChartPositionType.Bottom)
						{
							axr = new _Rect(lx, dy, W, axis.DesiredSize.Height);
							// Each edge axis at the bottom sits below the previous one, so earlier
							// axes in the list end up nearer the plot.
							dy += axis.DesiredSize.Height;
						}
						else if (pt == ChartPositionType.Top)
						{
							axr = new _Rect(lx, uy - axis.DesiredSize.Height, W, axis.DesiredSize.Height);
							uy -= axis.DesiredSize.Height;
						}
						else
						{
							// Positions other than Top and Bottom get a one-pixel-high strip at
							// the current top edge.
							axr = new _Rect(lx, uy, W, 1);
						}
					}
					else // axis is located in the plot area
					{
						if (this._chart.IsRotated())
						{
							double fraction = (origin - (this._dataInfo.getOrigin() - 0.5)) / (this._dataInfo.getEnd() + 0.5 - (this._dataInfo.getOrigin() - 0.5));
							origin = this._chart.AxisY.GetMin() + fraction * (this._chart.AxisY.GetMax() - this._chart.AxisY.GetMin());
						}
						double ycoord = this._convertY(origin, this._plotRect.Top, this._plotRect.Bottom);
						if (pt == ChartPositionType.Bottom)
						{
							axr = new _Rect(lx, ycoord, W, axis.DesiredSize.Height);
							dy += Math.Max(0, axr.Bottom - this._plotRect.Bottom);
						}
						else if (pt == ChartPositionType.Top)
						{
							axr = new _Rect(lx, ycoord - axis.DesiredSize.Height, W, axis.DesiredSize.Height);
							uy -= Math.Max(0, this._plotRect.Top - axr.Top);
						}
					}
					axis.Layout(axr, this._plotRect);
				}
				else if (axis.AxisType == AxisType.Y)
				{
					_Rect axr = new _Rect();
					ChartPositionType pt = axis.Position == ChartPositionType.Auto ? ChartPositionType.Left : axis.Position;
					// if the origin is not set, or it doesn't fall into the desired plotting range, treat it as if it weren't set
					if (!axis.HasOrigin) // axis is on the edge
					{
						if (pt == ChartPositionType.Left)
						{
							// Left edge axes are placed just outside ly and push ly further left
							// for the next one; right ones do the same from ry.
							axr = new _Rect(ly - axis.DesiredSize.Height, tx, H, axis.DesiredSize.Height);
							ly -= axis.DesiredSize.Height;
						}
						else if (pt == ChartPositionType.Right)
						{
							axr = new _Rect(ry, tx, H, axis.DesiredSize.Height);
							ry += axis.DesiredSize.Height;
						}
						else
						{
							axr = new _Rect(ly, tx, H, 1);
						}
					}
					else // axis is located in the plot area
					{
						DataType? dtx = this._dataInfo.GetDataTypeX();
						if (dtx == DataType.Date && !this._chart.IsRotated())
						{
							double fraction = (origin - (this._dataInfo.getOrigin() - 0.5)) / (this._dataInfo.getEnd() + 0.5 - (this._dataInfo.getOrigin() - 0.5));
							origin = this._chart.AxisX.GetMin() + fraction * (this._chart.AxisX.GetMax() - this._chart.AxisX.GetMin());
						}
						double xcoord = this._convertX(origin, this._plotRect.Left, this._plotRect.Right);
						if (pt == ChartPositionType.Left)
						{
							axr = new _Rect(xcoord - axis.DesiredSize.Height, tx, H, axis.DesiredSize.Height);
							ly -= axis.DesiredSize.Height;
						}
						else if (pt == ChartPositionType.Right)
						{
							axr = new _Rect(xcoord, tx, H, axis.DesiredSize.Height);
							ry += axis.DesiredSize.Height;
						}
					}
					axis.Layout(axr, this._plotRect);
				}
			}
		}

		/// <summary>
		/// Uses the hit areas from the last RenderData, so a render must have run first. Each data
		/// point with a label is converted to pixels, nudged back toward the plot by AdjustPoint,
		/// then either drawn with an optional connecting line or handed to the loading event with
		/// its adjusted point.
		/// </summary>
		internal void RenderDataLabels(IRenderEngine engine)
		{
			this._lblAreas.Clear();
			IChartDataLabel dl = this._chart.DataLabel;
			ChartLabelPosition position = dl.Position;
			IList<IChartSeries> series = this._chart.Series;
			int NO_SERIES = series.Count;

			bool border = dl.Border;
			_Style sb = ((IStyleProvider)dl).GetStyle(null);
			
			engine.SetFill(sb.Stroke);
			engine.SetStrokeThickness(sb.StrokeThickness);
			engine.SetStroke(sb.Stroke);
			engine.SetFont(sb.Font as C1Font);

			_Style fb = ((IStyleProvider)dl).GetStyle("Border");
			// With the border turned off, the border style's stroke thickness is set to 0 so that
			// no outline shows.
			if (dl.Border == false)
			{
				fb.StrokeThickness = 0;
			}
			int distance = 2;
			int offset = dl.Offset;
			bool conn = dl.ConnectingLine;
			// set default values
			if (offset == 0)
			{
				// Default offset is 16 with a connecting line, else 0; a border takes off the
				// 2-pixel gap. E.g. 0 with line and border gives 14, so a Top label moves up 2+14
				// = 16.
				offset = conn ? 16 : 0;
			}
			if (border)
			{
				offset -= distance;
			}
			// The plot rect grows by one pixel on every side, so points lying exactly on its edge
			// still get labels.
			_Rect plotRec = new _Rect(this._plotRect.Left - 1, this._plotRect.Top - 1, this._plotRect.Width + 2, this._plotRect.Height + 2);
			for (int i = 0; i < NO_SERIES; i++)
			{
				IChartSeries ser = series[i];
				IDataLabelProvider idlp = ser as IDataLabelProvider;
				// render chart labels
				List<IHitArea> areas = this._hitTester.GetArea(i);
				if (areas != null)
				{
					int NO_DATAPTS = areas.Count;
					for (int j = 0; j < NO_DATAPTS; j++)
					{
						ChartDataPoint dp = areas[j].Tag as ChartDataPoint;
						// A series that provides label rules can turn off a label for each point;
						// such points are skipped.
						if (idlp != null && !idlp.IsDataLabel(dp))
						{
							dp = null;
						}
						if (dp != null)
						{
							ChartHitTestInfo hti = new ChartHitTestInfo(this._chart, new _Point(), ChartElementType.None);
							hti.SetDataPoint(dp);
							Keywords kw = new Keywords(hti);
							var value = kw.Replace(dl.Content);
							var ax = ser.AxisX != null ? ser.AxisX : this._chart.AxisX;
							var ay = ser.AxisY != null ? ser.AxisY : this._chart.AxisY;
							var ppt = Convert(new _Point(dp.DataX, dp.DataY), ax, ay);
							var area = areas[j];
							double extent = 0.0;

							// For bar or column areas the label is centred on the bar across the
							// category direction, and extent holds that bar's width or height.
							if (area is RectArea)
							{
								if (this._chart.IsRotated())
								{
									ppt.Y = (area as RectArea).Rect.Top + 0.5 * (area as RectArea).Rect.Height;
									extent = (area as RectArea).Rect.Height;
								}
								else
								{
									ppt.X = (area as RectArea).Rect.Left + 0.5 * (area as RectArea).Rect.Width;
									extent = (area as RectArea).Rect.Width;
								}
							}
							if (!plotRec.Contains(ppt.X, ppt.Y)) // if the plot point (x,y) outside of series plot area
							{
								continue;
							}

							_Rect? re = null;
							var sz = engine.MeasureString(value);
							bool dataLoading = ((ChartBase)_chartBase).IsDataLabelsLoading();
							var translatedPoint = AdjustPoint(position, new _Point(ppt.X, ppt.Y), new _Size(sz.Width, sz.Height), plotRec);
							// While label loading is active nothing is drawn here; the adjusted
							// point is kept on dp.Point for the event.
							if (!dataLoading)
							{
								ppt.X = translatedPoint.X;
								ppt.Y = translatedPoint.Y;
							}
							else
							{
								dp.Point = translatedPoint;
							}
							dp.ValueY = hti._yfmt;
							dp.ValueX = hti._xfmt.ToString();
							switch (position)
							{
								case ChartLabelPosition.Top:
									if (conn)
									{
										engine.DrawLine(ppt.X, ppt.Y, ppt.X, ppt.Y - offset);
									}
									ppt.Y -= distance + offset;
									if (!dataLoading)
									{
										re = RenderUtils.RenderText(engine, value, ppt, 1, 2, sb, fb, null);
									}
									else
									{
										// In loading mode Top and Bottom labels shift the stored
										// point by half the bar extent; Left, Right and Center do
										// not.
										dp.Point = new _Point(dp.Point.X, dp.Point.Y - (extent / 2));
									}
									break;
								case ChartLabelPosition.Bottom:
									if (conn)
									{
										engine.DrawLine(ppt.X, ppt.Y, ppt.X, ppt.Y + offset);
									}
									ppt.Y += distance + offset;
									if (!dataLoading)
									{
										re = RenderUtils.RenderText(engine, value, ppt, 1, 0, sb, fb, null);
									}
									else
									{
										dp.Point = new _Point(dp.Point.X, dp.Point.Y + (extent / 2));
									}
									break;
								case ChartLabelPosition.Left:
									if (conn)
									{
										engine.DrawLine(ppt.X, ppt.Y, ppt.X - offset, ppt.Y);
									}
									ppt.X -= distance + offset;
									if (!dataLoading)
									{
										re = RenderUtils.RenderText(engine, value, ppt, 2, 1, sb, fb, null);
									}
									break;
								case ChartLabelPosition.Right:
									if (conn)
									{
										engine.DrawLine(ppt.X, ppt.Y, ppt.X + offset, ppt.Y);
									}
									ppt.X += distance + offset;
									if (!dataLoading)
									{
										re = RenderUtils.RenderText(engine, value, ppt, 0, 1, sb, fb, null);
									}
									break;
								case ChartLabelPosition.Center:
									if (!dataLoading)
									{
										re = RenderUtils.RenderText(engine, value, ppt, 1, 1, sb, fb, null);
									}
									break;
								case ChartLabelPosition.None:
									break;
							}
							if (dataLoading)
							{
								var labelRendering = new DataLabelLoadingEventArgs(dp, null, position);
								labelRendering.Engine = engine;
								((ChartBase)_chartBase).OnDataLabelsLoading(labelRendering);
							}
							// Only drawn labels get a hit rectangle, so labels in loading mode and
							// at position None are not recorded.
							if (re.HasValue)
							{
								var ha = new RectArea(re.Value);
								ha.Tag = dp;
								this._lblAreas.Add(ha);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Pulls a label back toward the plot rect, allowing a 10-pixel overhang; e.g. a Top label
		/// at y 15 with height 30 and plot top 0 reaches -15, beyond -10, so it moves down 5 to 20.
		/// Note that 10 / 2 is integer division and gives 5.
		/// </summary>
		private _Point AdjustPoint(ChartLabelPosition position, _Point pt, _Size sz, _Rect pr)
		{
			var increaementValue = 10;
			switch (position)
			{
				case ChartLabelPosition.Top:
					if (pt.Y - sz.Height < (pr.Top - increaementValue))
					{
						pt.Y += Math.Abs(pt.Y - sz.Height - pr.Top  + increaementValue);
					}
					if (pt.X + sz.Width / 2 > pr.Right)
					{
						pt.X -= (pt.X + sz.Width / 2) - pr.Right;
					}
					if (pt.X - sz.Width / 2 < pr.Left - increaementValue)
					{
						pt.X += Math.Abs(pt.X - sz.Width / 2 - pr.Left  + increaementValue);
					}
					break;
				case ChartLabelPosition.Bottom:
					if (pt.Y + sz.Height > pr.Bottom + increaementValue)
					{
						pt.Y -= Math.Abs(pt.Y + sz.Height - pr.Bottom - increaementValue);
					}
					if (pt.Y - increaementValue / 2 < pr.Top)
					{
						pt.Y += Math.Abs(pt.Y - increaementValue / 2 - pr.Top);
					}
					if (pt.X + sz.Width / 2 > pr.Right)
					{
						pt.X -= (pt.X + sz.Width / 2) - pr.Right;
					}
					if (pt.X - sz.Width / 2 < pr.Left  )
					{
						pt.X += Math.Abs(pt.X - sz.Width / 2 - pr.Left + increaementValue);
					}
					break;
				case ChartLabelPosition.Left:
					if (pt.X - sz.Width < pr.Left - increaementValue)
					{
						pt.X += Math.Abs(pt.X - sz.Width - pr.Left  + increaementValue);
					}
					if (pt.Y - sz.Height / 2 < pr.Top)
					{
						pt.Y += Math.Abs(pt.Y - sz.Height / 2 - pr.Top) + increaementValue / 2;
					}
					break;
				case ChartLabelPosition.Right:
					if (pt.X + sz.Width > pr.Right + increaementValue)
					{
						pt.X -= pt.X + sz.Width - pr.Right - increaementValue;
					}
					if (pt.Y - sz.Height / 2 < pr.Top)
					{
						pt.Y += Math.Abs(pt.Y - sz.Height / 2 - pr.Top) + increaementValue / 2;
					}
					break;
				case ChartLabelPosition.Center:
					if (pt.X + sz.Width / 2 > pr.Right + increaementValue)
					{
						pt.X -= pt.X + sz.Width / 2 - pr.Right - increaementValue;
					}
					else if (pt.X - sz.Width / 2 < pr.Left - increaementValue)
					{
						pt.X += Math.Abs(pt.X - sz.Width / 2 - pr.Left + increaementValue);
					}
					if (pt.Y - sz.Height / 2 < pr.Top)
					{
						pt.Y += Math.Abs(pt.Y - sz.Height / 2 - pr.Top) + increaementValue / 2;
					}
					break;
			}
			return new _Point(pt.X, pt.Y);
		}

		/// <summary>
		/// Rebuilds the x lists from the chart's x items. Numbers, dates (as OLE automation dates)
		/// and integral or decimal values go into _xvals, and every item's text goes into _xlabels.
		/// If all items converted, labels are dropped; otherwise values are dropped. E.g. {1, "a"}
		/// keeps labels "1", "a", no values, and type Number.
		/// </summary>
		private void BindX()
		{
			this._xDataType = null;
			this._xlabels.Clear();
			this._xvals.Clear();

			var items = _chart.GetXItems();
			if (items != null)
			{
				int len = items.Count;
				for (int i = 0; i < len; i++)
				{
					object item = items[i];
					if (item is double)
					{
						this._xvals.Add((double)item);
						this._xDataType = DataType.Number;
					}
					else if (item is DateTime)
					{
						this._xvals.Add(DataUtils.ToOADate((DateTime)item));
						this._xDataType = DataType.Date;
					}
					else if (item is long || item is int || item is short || item is decimal || item is byte)
					{
						this._xvals.Add(System.Convert.ToDouble(item));
						this._xDataType = DataType.Number;
					}
					this._xlabels.Add(item != null ? item.ToString() : null);
				}
				if (this._xvals.Count == len)
				{
					this._xlabels.Clear();
				}
				else
				{
					this._xvals.Clear();
				}
			}
		}

		/// <summary>
		/// Treats every axis after the first two as extra. It gathers the series bound to it by
		/// reference and takes the min and max over their data rects, with hidden and legend-only
		/// series left out. NaN limits are passed when no series contributes.
		/// </summary>
		private void UpdateAuxAxes(List<IChartAxis> axes, bool isRotated)
		{
			for (int i = 2; i < axes.Count; i++)
			{
				IChartAxis axis = axes[i];
				List<IChartSeries> attachedSeries = new List<IChartSeries>();
				for (int j = 0; j < this._chart.Series.Count; j++)
				{
					IChartSeries cs = this._chart.Series[j];
					if (cs.AxisX == axis || cs.AxisY == axis)
					{
						attachedSeries.Add(cs);
					}
				}
				double min = double.NaN;
				double max = double.NaN;
				for (int j = 0; j < attachedSeries.Count; j++)
				{
					IChartSeries cs = attachedSeries[j];
					if (cs.Visibility != ChartSeriesVisibilityType.Hidden && cs.Visibility != ChartSeriesVisibilityType.Legend)
						{
						var rect = DataUtils.GetDataRect(cs);
						if (rect != _Rect.Empty)
						{
							// Uses the horizontal data range when the axis runs along data x: an X
							// axis unrotated or a Y axis rotated.
							if ((axis.AxisType == AxisType.X && isRotated == false) || (axis.AxisType == AxisType.Y && isRotated == true))
							{
								if (double.IsNaN(min) || rect.Left < min)
								{
									min = rect.Left;
								}
								if (double.IsNaN(max) || rect.Right > max)
								{
									max = rect.Right;
								}
							}
							else
							{
								if (double.IsNaN(min) || rect.Top < min)
								{
									min = rect.Top;
								}
								if (double.IsNaN(max) || rect.Bottom > max)
								{
									max = rect.Bottom;
								}
							}
						}
					}
				}
				// Takes the data type from the first attached series; an extra axis with no
				// attached series gets none.
				DataType? dataType = attachedSeries.Count > 0 ? (DataType?)attachedSeries[0].GetDataType(0) : null;
				axes[i].UpdateActualLimits(dataType, min, max, null, null);
			}
		}

		public virtual _Point Convert(_Point pt, IChartAxis ax, IChartAxis ay)
		{
			// Each coordinate goes through its own axis, so series with their own axes convert
			// against those and not the chart's main ones.
			return new _Point(ax.Convert(pt.X), ay.Convert(pt.Y));
		}

		/// <summary>
		/// Maps x linearly onto left..right using AxisX limits; e.g. an axis 0..100 over 50..450
		/// puts 25 at 150, or at 350 when reversed.
		/// </summary>
		private double _convertX(double x, double left, double right)
		{
			var ax = this._chart.AxisX;
			if (ax.Reversed)
			{
				return right - (right - left) * (x - ax.GetMin()) / (ax.GetMax() - ax.GetMin());
			}
			return left + (right - left) * (x - ax.GetMin()) / (ax.GetMax() - ax.GetMin());
		}

		/// <summary>
		/// Maps y with the maximum at top unless the axis is reversed; e.g. an axis 0..100 over
		/// 0..300 puts 25 at 225, or at 75 when reversed.
		/// </summary>
		private double _convertY(double y, double top, double bottom)
		{
			var ay = this._chart.AxisY;
			if (ay.Reversed)
			{
				return top + (bottom - top) * (y - ay.GetMin()) / (ay.GetMax() - ay.GetMin());
			}
			return bottom - (bottom - top) * (y - ay.GetMin()) / (ay.GetMax() - ay.GetMin());
		}
        #endregion
    }
}
