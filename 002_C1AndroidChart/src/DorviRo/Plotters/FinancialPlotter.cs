/*
 * Builds candlestick or high-low bar elements for a financial series. AdjustLimits widens the X
 * range so end symbols fit and grows the Y range from per-series values. PlotSeries reads the
 * high, X, low, open and close value sets into shared fields, clips them to a common length and
 * calls PrepareElement for each point whose X is in view. PrepareElement converts each item to
 * pixels, registers a hit-test rectangle and stores a FinancialToDraw in the series' draw list.
 * Calculate and GetItem are virtual hooks that run after the shared arrays are filled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using C1.Android.Chart;
using C1.Android.Core;

namespace DorviRo.Plotters
{
	internal class FinancialPlotter : BasePlotter
	{
		public FinancialPlotter(IChart chart, DataInfo dataInfo) : base(chart, dataInfo)
		{
			// Candle mode is on by default; with the flag cleared, PrepareElement builds high-low
			// bars whose hit area is the high-low span instead of the open-close body.
			Flags = PlotterFlags.Candle;
		}

		/// <summary>
		/// Calculate correctly plot rectangle area.
		/// </summary>
		/// <param name="plotRect">Plot rectangle.</param>
		public override _Rect AdjustLimits(_Rect plotRect)
		{
			// Starts from the data-wide ranges, then only grows the Y range with per-series
			// values; the X range is kept as the data info gives it.
			double minX = _dataInfo.getMinX(), minY = _dataInfo.getMinY(), maxX = _dataInfo.getMaxX(), maxY = _dataInfo.getMaxY();
			double delta = _dataInfo.getDeltaX();
			if (delta <= 0)
				delta = 1;
			var series = Chart.Series;
			int count = series.Count;
			int symbolSize = 0;
			for (int i = 0; i < count; i++)
			{
				IChartSeries ser = series[i];
				// Series bound to a different Y axis are skipped because their values belong to
				// another scale.
				if (ser.AxisY != null && ser.AxisY != Chart.AxisY)
					continue;
				var ys = ser.GetValues(2);
				var yls = ser.GetValues(3);
				var yrs = ser.GetValues(4);
				// The count starts from value set 2 and shrinks to the shortest of the other sets
				// present. If set 2 is missing it stays 0 and the series is skipped.
				int len = 0;
				if (ys != null)
					len = ys.Length;
				if (yls != null)
					len = Math.Min(len, yls.Length);
				if (yrs != null)
					len = Math.Min(len, yrs.Length);
				if (len <= 0)
					continue;
				else
				{
					// The largest symbol size among the contributing series sets the horizontal
					// padding below.
					int symSz = ser.SymbolSize;
					if (symSz > symbolSize)
						symbolSize = symSz;
					for (int j = 0; j < len; j++)
					{
						List<double> yList = new List<double>();
						if (ys != null)
							yList.Add(ys[j]);
						if (yls != null)
							yList.Add(yls[j]);
						if (yrs != null)
							yList.Add(yrs[j]);
						foreach (var t in yList)
						{
							// Invalid entries are ignored, and a NaN starting bound is replaced by
							// the first valid value.
							if (!DataUtils.IsValid(t))
								continue;
							if (Double.IsNaN(minY) || t < minY)
								minY = t;
							if (Double.IsNaN(maxY) || t > maxY)
								maxY = t;
						}
					}
				}
			}
			double w = maxX - minX;
			_Rect pr = Chart.GetPlotRect();
			if (pr.Width > 0)
			{
				// Two pixels are added to the symbol size, and the X span is stretched so the real
				// data fills Width - symbolSize pixels, centred by moving minX left by half the
				// extra. Example: width 400 and symbol 8 give 10; span 100 becomes 400/390*100 ≈
				// 102.56, and minX moves left by about 1.28.
				symbolSize += 2;
				double w1 = pr.Width / (pr.Width - symbolSize) * w;
				minX -= 0.5 * (w1 - w);
				w = w1;
			}
			// When rotated, the value range goes on the horizontal and the X range on the vertical
			// of the returned rectangle.
			var isRotated = Chart.IsRotated();
			if (!isRotated)
				return new _Rect(minX, minY, w, maxY - minY);
			else
				return new _Rect(minY, minX, maxY - minY, w);
		}

		/// <summary>
		/// Render series for FlexChart.
		/// </summary>
		public override void PlotSeries(IRenderEngine engine, IChartSeries series)
		{
			((ChartSeries)series).PlotElementToDrawList.Clear();
			((ChartSeries)series).AnimationPlotElementToDrawList.Clear();

			// Both draw lists were emptied above so each render rebuilds them. si is the series
			// index used for default colours, hit areas and data point tags.
			int si = this.Chart.Series.IndexOf(series);
			IChartAxis ax = GetAxisX(series);
			IChartAxis ay = GetAxisY(series);

			// Value-set order is 0 high, 1 X, 2 low, 3 open, 4 close. The fields are shared with
			// GetItem.
			_highs = series.GetValues(0);
			double[] xs = series.GetValues(1);
			_lows = series.GetValues(2);
			_opens = series.GetValues(3);
			_closes = series.GetValues(4);

			double WX = 1;
			bool isRotated = this.Chart.IsRotated();
			bool isCandle = (Flags & PlotterFlags.Candle) > 0;

			// Without highs nothing is plotted, and GetItem relies on them being present.
			if (_highs == null)
				return;

			// Missing per-series X values fall back to the shared X values of the data info. If
			// those are missing too, point indices serve as X.
			if (xs == null)
			{
				var xvals = _dataInfo.getXVals();
				if (xvals != null)
				{
					xs = xvals.ToArray();
				}
			}

			if (xs != null)
			{
				var dx = _dataInfo.getDeltaX();
				// In data-unit mode (_isPixel false) the element width is the X step. In pixel
				// mode the width comes from SymbolSize instead.
				if (dx > 0 && !_isPixel)
				{
					WX *= dx;
				}
			}
			
			// Clips to the shortest present array, e.g. 10 highs, 8 lows and 9 X values give 8
			// points.
			int len = _highs.Length;
			if (_lows != null)
				len = Math.Min(len, _lows.Length);
			if (_opens != null)
				len = Math.Min(len, _opens.Length);
			if (_closes != null)
				len = Math.Min(len, _closes.Length);
			bool useXValues = true;
			if (xs == null)
			{
				useXValues = false;
				xs = new double[len];
			}
			else
				len = Math.Min(len, xs.Length);
			
			// Calculate runs once len is final and before any GetItem call.
			Calculate(len);

			double w = _isPixel ? (double)series.SymbolSize : WX;
			_Style st = GetStyle(series);
			_Style selSymStyle = GetSelectedSymStyle(series);
			if (selSymStyle != null && selSymStyle.Fill == null)
				selSymStyle.Fill = _chart.GetColor(si);
			_Style altStyle = ((IStyleProvider)series).GetStyle("AltStyle");
			int selIndex = -1;
			if (SeriesIsEqual(this.Chart.SelectedSeries, series))
				selIndex = this.Chart.SelectedIndex;
			else
				selIndex = -1;

			Object defFill = st.Fill != null ? st.Fill : _chart.GetColor(si);
			Object defStroke = st.Stroke != null ? st.Stroke : _chart.GenerateBorderColor(defFill);

			// These bounds come from the Y axis object when rotated and from the X axis otherwise;
			// points whose X falls outside them build no element.
			double yMin = isRotated ? ay.GetMin() : ax.GetMin();
			double yMax = isRotated ? ay.GetMax() : ax.GetMax();
			_Rect rect = this.Chart.GetPlotRect();
			rect.Left -= 10;
			rect.Width += 20;


			for (int i = 0; i < len; i++)
			{
				double x = useXValues ? xs[i] : i;

				if (DataUtils.IsValid(x) && yMin <= x && x <= yMax)
				{
					_Style styleInEngine = new _Style();
					styleInEngine.Stroke = defStroke;
					styleInEngine.StrokeThickness = st.StrokeThickness;
					styleInEngine.StrokePattern = st.StrokePattern;
					FinItem item = GetItem(i, x);
					// If the alternate style sets a stroke, fill or pattern, rising items (Open <
					// Close) take its fill and stroke. Otherwise rising items get a null fill and
					// keep the default stroke. Items with Open >= Close always use the default
					// fill and stroke.
					if ((altStyle.Stroke != null) || (altStyle.Fill != null) || (altStyle.StrokePattern != null))
					{
						styleInEngine.Fill = item.Open >= item.Close ? defFill : altStyle.Fill;
						styleInEngine.Stroke = item.Open >= item.Close ? defStroke : altStyle.Stroke;
					}
					else
					{
						styleInEngine.Fill = item.Open >= item.Close ? defFill : null;
						styleInEngine.Stroke = defStroke;
					}

					PrepareElement(engine, styleInEngine, ax, ay, si, i, w, item, isCandle, series);
				}
			}
		}

		protected virtual void PrepareElement(
			IRenderEngine engine,
			_Style styleInEngine,
			IChartAxis ax,
			IChartAxis ay,
			int si,
			int pi,
			double w,	// width of element on graph
			FinItem item,
			bool isCandle,
			IChartSeries series
			)
		{
			double xv = item.X, yhigh = item.High, ylow = item.Low, yopen = item.Open, yclose = item.Close;
			var point = new ChartDataPoint(si, pi, xv, yhigh);
			RectArea area;
			double yMin = double.NaN, yMax = double.NaN;
			double xLeft = double.NaN, xRight = double.NaN;

			bool rotated = this.Chart.IsRotated();
			// Swapping lets the rest of the method treat ax as the X value axis and ay as the
			// price axis in either orientation.
			if (rotated)
			{
				IChartAxis tmpAx = ay;
				ay = ax;
				ax = tmpAx;
			}

			if (!_isPixel)
			{
				xLeft = ax.Convert(xv - 0.5 * w);
				xRight = ax.Convert(xv + 0.5 * w);
				// A reversed axis can map the left edge to the larger pixel, so the ends are
				// swapped to keep the width positive.
				if (xLeft > xRight)
				{
					double temp = xLeft;
					xLeft = xRight;
					xRight = temp;
				}
			}

			xv = ax.Convert(xv);

			// In pixel mode w is already in pixels, so the edges are placed around the converted
			// centre.
			if (_isPixel)
			{
				xLeft = xv - 0.5 * w;
				xRight = xv + 0.5 * w;
			}

			if (isCandle)
			{
				// Y axis
				if (DataUtils.IsValid(yopen, yclose))
				{
					yopen = ay.Convert(yopen);
					yclose = ay.Convert(yclose);
					yMin = Math.Min(yopen, yclose);
					// The body is at least one pixel tall, so an item whose open equals its close
					// still gets a visible, hittable rectangle.
					var height = Math.Max(1, Math.Abs(yopen - yclose));
					yMax = yMin + height;
					if (rotated)
						area = new RectArea(new _Rect(yMin, xLeft, yMax - yMin, xRight - xLeft));
					else
						area = new RectArea(new _Rect(xLeft, yMin, xRight - xLeft, yMax - yMin));
					// The tag carries series index, point index, X and high, which hit testing
					// reports for this rectangle.
					area.Tag = point;
					HitTester.Add(area, si);
				}

				// High and low are converted only when valid; an invalid value is passed on
				// unconverted.
				if (DataUtils.IsValid(yhigh))
					yhigh = ay.Convert(yhigh);
				if (DataUtils.IsValid(ylow))
					ylow = ay.Convert(ylow);
			}
			else
			{
				// Bar mode uses the full high-low span as the hit rectangle, and open and close
				// are converted one by one.
				if (DataUtils.IsValid(yhigh, ylow))
				{
					yhigh = ay.Convert(yhigh);
					ylow = ay.Convert(ylow);
					yMin = Math.Min(yhigh, ylow);
					yMax = yMin + Math.Abs(yhigh - ylow);
					if (rotated)
						area = new RectArea(new _Rect(yMin, xLeft, yMax - yMin, xRight - xLeft));
					else
						area = new RectArea(new _Rect(xLeft, yMin, xRight - xLeft, yMax - yMin));
					area.Tag = point;
					HitTester.Add(area, si);
				}
				if (DataUtils.IsValid(yopen))
					yopen = ay.Convert(yopen);
				if (DataUtils.IsValid(yclose))
					yclose = ay.Convert(yclose);
			}

			// The last argument is half the pixel width between the left and right edges.
			SaveElementToDraw(series, styleInEngine, isCandle, rotated, xv, yhigh, ylow, yopen, yclose, 0.5 * (xRight - xLeft));
		}

		private void SaveElementToDraw(IChartSeries series, _Style style, 
			bool isCandle, bool isRotated, double x, double high, double low, double open, double close, double columnWidth)
		{
			FinancialToDraw financialToDraw = new FinancialToDraw(style, isCandle, isRotated, x, high, low, open, close, columnWidth);
			((ChartSeries)series).PlotElementToDrawList.Add(financialToDraw);
		}

		protected virtual FinItem GetItem(int i, double x)
		{
			// Missing optional arrays yield NaN for that field.
			return new FinItem()
			{
				X = x,
				High = _highs[i],
				Low = _lows != null ? _lows[i] : Double.NaN,
				Open = _opens != null ? _opens[i] : Double.NaN,
				Close = _closes != null ? _closes[i] : Double.NaN
			};
		}

		/// <summary>
		/// Calculate extend parameters for series.
		/// </summary>
		protected virtual void Calculate(int len)
		{
		}

		/// <summary>
		/// Filled by PlotSeries on each render and read by GetItem during that same call.
		/// </summary>
		protected double[] _highs;
		protected double[] _lows;
		protected double[] _opens;
		protected double[] _closes;
		/// <summary>
		/// True means the element width is SymbolSize in pixels; false means it is the data X step
		/// converted through the axis.
		/// </summary>
		protected bool _isPixel = true;
	}
}
