/*
 * Draws financial series, as candles or as high-low bars, and widens the axis limits so the end
 * symbols fit. AdjustLimits scans the low, open and close values of series on the chart's Y axis
 * to stretch the Y range, and pads the X range by the widest symbol size. PlotSeries loads the
 * high, low, open and close arrays into shared fields, calls Calculate, and then reads each point
 * back through GetItem. Each point is then passed to DrawSymbol, which converts it to screen
 * units, registers a hit rectangle and queues a FinancialToDraw element on the series.
 */
using System;
using System.Collections.Generic;
using C1.iOS.Chart;
using C1.iOS.Core;

namespace DorviRo.Plotters {
	internal class FinancialPlotter : BasePlotter {
		protected double[] _highs;
		protected double[] _lows;
		protected double[] _opens;
		protected double[] _closes;
		/// <summary>
		/// When true, symbol width is the series SymbolSize in pixels; otherwise it is one X
		/// spacing in data units.
		/// </summary>
		protected bool _isPixel = true;

		public FinancialPlotter(IChart chart, DataInfo dataInfo)
			: base(chart, dataInfo) {
			// Candle is on by default, so PlotSeries draws candle bodies unless a subclass clears
			// this flag.
			this.Flags = PlotterFlags.Candle;
		}

		public override _Rect AdjustLimits(_Rect plotRect) {
			double minX = _dataInfo.getMinX();
			double minY = _dataInfo.getMinY();
			double maxX = _dataInfo.getMaxX();
			double maxY = _dataInfo.getMaxY();
			_dataInfo.getDeltaX();

			var multi = Chart.Series;
			int nser = multi.Count;
			//symCount max
			int symCount = 0;

			for (int pass = 0; pass < nser; pass++) {
				var ser = multi[pass];
				//check ser axes
				if (ser.AxisY != null && ser.AxisY != Chart.AxisY)
					continue;
				// Value index 0 holds highs, 1 holds X, and 2, 3 and 4 hold low, open and close.
				// Highs are not scanned here and stay in the limits from _dataInfo.
				var yLowValues = ser.GetValues(2); //indexes for financials!
				var yOpenValues = ser.GetValues(3);
				var yCloseValues = ser.GetValues(4);
				// len starts at 0 and only shrinks through Math.Min, so a series with no values at
				// index 2 adds nothing to the Y range or the symbol padding.
				int len = 0;
				if (yLowValues != null) len = yLowValues.Length;
				if (yOpenValues != null) len = Math.Min(len, yOpenValues.Length);
				if (yCloseValues != null) len = Math.Min(len, yCloseValues.Length);
				if (len > 0) {
					// Only series with data set the largest SymbolSize used for padding.
					int symCount2 = ser.SymbolSize;
					if (symCount2 > symCount)
						symCount = symCount2;

					for (int i = 0; i < len; i++) {
						List<double> vals = new List<double>();
						if (yLowValues != null) vals.Add(yLowValues[i]);
						if (yOpenValues != null) vals.Add(yOpenValues[i]);
						if (yCloseValues != null) vals.Add(yCloseValues[i]);
						foreach (double y in vals)
							if (DataUtils.IsValid(y)) {
								//minY
								if (double.IsNaN(minY) || y < minY)
									minY = y;
								//maxY
								if (double.IsNaN(maxY) || y > maxY)
									maxY = y;
							}
					}
				}
			}

			//adjust for symbol width
			double delta = maxX - minX;
			var r2 = Chart.GetPlotRect();
			if (r2.Width > 0) {
				// Two extra pixels are added, and the X span grows so that symCount pixels of the
				// plot map to the added span. For a width of 200, a symbol size of 8 and a span of
				// 10: symCount is 10, delta2 = 200/190*10 ≈ 10.53, and minX moves left by about
				// 0.26.
				symCount += 2;
				double delta2 = r2.Width / (r2.Width - symCount) * delta;
				minX -= 0.5 * (delta2 - delta);
				delta = delta2;
			}

			// Rotated charts put the value range on the horizontal and the category range on the
			// vertical.
			if (Chart.IsRotated()) {
				return new _Rect(minY, minX, maxY - minY, delta);
			}
			return new _Rect(minX, minY, delta, maxY - minY);
		}

		public override void PlotSeries(IRenderEngine engine, IChartSeries series) {
			//remove data for previously plot
			((ChartSeries)series).PlotElementToDrawList.Clear();
			((ChartSeries)series).AnimationPlotElementToDrawList.Clear();

			int serieIndex = Chart.Series.IndexOf(series);
			var axisX = GetAxisX(series);
			var axisY = GetAxisY(series);

			// These fields are read later by GetItem, so they must be loaded before Calculate and
			// the drawing loop run.
			_highs = series.GetValues(0);
			var xs = series.GetValues(1);
			_lows = series.GetValues(2);
			_opens = series.GetValues(3);
			_closes = series.GetValues(4);

			double barSpacing = 1;
			bool isRotated = Chart.IsRotated();

			//candle flag
			bool drawBars = (Flags & PlotterFlags.Candle) > 0;
			//no data
			if (_highs == null)
				return;

			//len and xs
			if (xs == null) {
				// Without per-series X values, the shared X values from _dataInfo are used.
				var xx = _dataInfo.getXVals();
				if (xx != null) xs = xx.ToArray(); 
			}
			if (xs != null) {
				var dx = _dataInfo.getDeltaX();
				// Spacing only scales to data units in non-pixel mode, where the width is
				// converted through the axis.
				if (dx > 0 && !_isPixel)
					barSpacing *= dx;
			}
			int len = _highs.Length;
			if (_lows != null)
				len = Math.Min(len, _lows.Length);
			if (_opens != null)
				len = Math.Min(len, _opens.Length);
			if (_closes != null)
				len = Math.Min(len, _closes.Length);
			bool autoX = true;
			// With no X values at all, each point is placed at its index.
			if (xs == null) {
				autoX = false;
				xs = new double[len];
			} else {
				len = Math.Min(len, xs.Length);
			}

			// Called once with the final length, before any GetItem call, so subclasses can derive
			// the arrays.
			Calculate(len);

			//symbol width
			double w = _isPixel ? series.SymbolSize : barSpacing;
			
			//style
			var st = GetStyle(series);
			var stSel = GetSelectedSymStyle(series);
			if (stSel != null && stSel.Fill == null)
				stSel.Fill = _chart.GetColor(serieIndex);	
			// Get style for altSymbols
			var stAlt = ((IStyleProvider)series).GetStyle("AltStyle");
			
			//go to style
			object fill2 = st.Fill != null ? st.Fill : _chart.GetColor(serieIndex);
			object stroke = st.Stroke != null ? st.Stroke : _chart.GenerateBorderColor(fill2);
			//long
			engine.SetStroke(stroke);
			engine.SetStrokeThickness(st.StrokeThickness);
			engine.SetStrokePattern(st.StrokePattern);
				
			// zoom range //use new range
			double minX = isRotated ? axisY.GetMin() : axisX.GetMin();
			double maxX = isRotated ? axisY.GetMax() : axisX.GetMax();
				
			//clipping
			var plotRect2 = this.Chart.GetPlotRect();
			// The clip area is widened by 10 pixels on each side, so half-candles at the plot
			// edges are not cut off.
			plotRect2.Left -= 10; //affects candle rendering 
			plotRect2.Width += 20;
			engine.SetClipRect(new CoreGraphics.CGRect(plotRect2.Left, plotRect2.Top, plotRect2.Width, plotRect2.Height));
			
			for (int i = 0; i < len; i++) {
				//start
				double x = autoX ? xs[i] : i;
				// Points outside the visible category range get no draw element and no hit area.
				if (DataUtils.IsValid(x) && minX <= x && x <= maxX) {
						
					//frm and styles
					_Style frame = new _Style();
					frame.Stroke = stroke;
					frame.StrokeThickness = st.StrokeThickness;
					frame.StrokePattern = st.StrokePattern;

					FinItem item = GetItem(i, x);

					// Open >= Close uses the series fill; otherwise the alternate style is used,
					// or a null fill, which leaves the body hollow. A NaN open or close makes the
					// comparison false.
					if (stAlt.Stroke != null || stAlt.Fill != null || stAlt.StrokePattern != null) {
						engine.SetFill(item.Open >= item.Close ? fill2 : stAlt.Fill);
						engine.SetStroke(item.Open >= item.Close ? stroke : stAlt.Stroke);
						
						frame.Fill = item.Open >= item.Close ? fill2 : stAlt.Fill;
						frame.Stroke = item.Open >= item.Close ? stroke : stAlt.Stroke;
					} else {
						engine.SetFill(item.Open >= item.Close ? fill2 : null);
						engine.SetStroke(stroke);
						
						frame.Fill = item.Open >= item.Close ? fill2 : null;
						frame.Stroke = stroke;
					}
					DrawSymbol(engine, frame, axisX, axisY, serieIndex, i, w, item, drawBars, series);
				} //decision
			}
			
			//clipping
			engine.SetClipRect(null); //restore
		}

		protected virtual void DrawSymbol(IRenderEngine engine, //draw purpose
			_Style styleInEngine, //target style
			IChartAxis ax, IChartAxis ay, //hit test target
			int si, int pi, //hit test target for si	
			double w, 
			FinItem item, bool isCandle, IChartSeries series) {

			// x-axis position in data units
			double x = item.X;
			double y1 = item.High;
			double y2 = item.Low;
			double y3 = item.Open;
			double y4 = item.Close;

			ChartDataPoint pt = new ChartDataPoint(si, pi, x, y1);
			RectArea rectArea; //reused

			double x0 = Double.NaN;
			double x1 = Double.NaN;
			double x0b = Double.NaN;
			double x1b = Double.NaN;
			bool isRotated = Chart.IsRotated();
			// After the swap, ax is always the category axis and ay is always the value axis.
			if (isRotated) { //swap
				var tmp = ay;
				ay = ax;
				ax = tmp;
			}
			//start
			if (!_isPixel) {
				// Both edges are converted in data units and then ordered, because a reversed axis
				// yields x0b > x1b.
				x0b = ax.Convert(x - 0.5 * w);
				x1b = ax.Convert(x + 0.5 * w);
				if (x0b > x1b) {
					double tmp = x0b;
					x0b = x1b;
					x1b = tmp;
				}
			}
			x = ax.Convert(x);
			if (_isPixel) {
				// In pixel mode, the edges sit w/2 pixels either side of the converted centre.
				x0b = x - 0.5 * w;
				x1b = x + 0.5 * w;
			}
			if (isCandle) {
				if (DataUtils.IsValid(y3, y4)) {
					y3 = ay.Convert(y3);
					y4 = ay.Convert(y4);
					x0 = Math.Min(y3, y4);
					// The body is at least 1 pixel tall, so an open equal to the close still gets
					// a hit area.
					double height = Math.Max(1, Math.Abs(y3 - y4));
					x1 = x0 + height;
					//axes after transform
					if (isRotated)
						rectArea = new RectArea(new _Rect(x0, x0b, x1 - x0, x1b - x0b));
					else
						rectArea = new RectArea(new _Rect(x0b, x0, x1b - x0b, x1 - x0));
					rectArea.Tag = pt;
					HitTester.Add(rectArea, si);
				}
				if (DataUtils.IsValid(y1))
					y1 = ay.Convert(y1);
				if (DataUtils.IsValid(y2))
					y2 = ay.Convert(y2);
			} else { //base of the barchart
				//high-low range
				if (DataUtils.IsValid(y1, y2)) {
					y1 = ay.Convert(y1);
					y2 = ay.Convert(y2);
					x0 = Math.Min(y1, y2);
					x1 = x0 + Math.Abs(y1 - y2);
					if (isRotated)
						rectArea = new RectArea(new _Rect(x0, x0b, x1 - x0, x1b - x0b));
					else
						rectArea = new RectArea(new _Rect(x0b, x0, x1b - x0b, x1 - x0));
					rectArea.Tag = pt;
					HitTester.Add(rectArea, si);
				}
				//open close
				if (DataUtils.IsValid(y3))
					y3 = ay.Convert(y3);
				if (DataUtils.IsValid(y4))
					y4 = ay.Convert(y4);
				
			}

			// Half the symbol width is passed; values that failed IsValid stay unconverted.
			SaveElementToDraw(series, styleInEngine, isCandle, isRotated, x, y1, y2, y3, y4, 0.5 * (x1b - x0b));
		}

		void SaveElementToDraw(IChartSeries series, _Style style, bool isCandle, bool isRotated, 
			double x ,double high, double low, double open, double close, double columnWidth) {
			var plotModel = ((ChartSeries)series).PlotElementToDrawList;
			plotModel.Add(new FinancialToDraw(style, isCandle, isRotated, x, high, low, open, close, columnWidth));
		}

		protected virtual FinItem GetItem(int i, double x) {
			// Low, open and close are optional arrays and fall back to NaN; High is always read
			// from _highs.
			return new FinItem(){
				X = x, 
				High = _highs[i], 
				Low = _lows != null ? _lows[i] : Double.NaN,
				Open = _opens != null ? _opens[i] : Double.NaN, 
				Close = _closes != null ? _closes[i] : Double.NaN
			};
		}

		/// <summary>
		/// Empty hook for subclasses that compute derived values before drawing.
		/// </summary>
		protected virtual void Calculate(int len) {
		} 
	}
}
