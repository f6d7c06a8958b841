using System;
using System.Collections.Generic;
using C1.iOS.Core;
using C1.iOS.Chart;

namespace DorviRo.Plotters {
	/// <summary>
	/// Plots Column and Bar series as rectangles, either side by side within each X slot or
	/// stacked, and records each rectangle for drawing and for hit testing.
	/// </summary>
	internal class ColumnPlotter : BasePlotter {
		private const double DEFAULT_WIDTH = 0.7;
		private double _origin;
		/// <summary>
		/// Count of series sharing the chart's main axes that can be columns; accumulated in
		/// AdjustLimits and reset only by Clear, so Clear must run before each layout pass or the
		/// count keeps growing.
		/// </summary>
		private int nser;

		public ColumnPlotter(IChart chart, DataInfo info) : base(chart, info) { }

		public bool IsRelative {
			get;
			set;
		}

		public override void Clear() {
			base.Clear();
			nser = 0;
		}

		public override _Rect AdjustLimits(_Rect plotRect) {
			var chart = Chart;
			//how much series are "Column" in reality?
			for (int pass = 0; pass < chart.Series.Count; pass++) {
				var ser = chart.Series[pass];
				// A series without its own ChartType counts as a column, so the count here assumes
				// the chart-level type is Column or Bar.
				if (ser.ChartType != null) // check for fixed column type only
					if (ser.ChartType != ChartType.Column && ser.ChartType != ChartType.Bar)
						continue;
				//check series axes
				if (ser.AxisX != null && ser.AxisX != chart.AxisX)
					continue;
				if (ser.AxisY != null && ser.AxisY != chart.AxisY)
					continue;
				//serie
				nser++;
			}
			//not column chart or bar chart
			if (nser == 0)
				return plotRect;

			double minX = _dataInfo.getMinX();
			double minY = _dataInfo.getMinY();
			double maxX = _dataInfo.getMaxX();
			double maxY = _dataInfo.getMaxY();
			double deltaX = _dataInfo.getDeltaX();
			// With a single distinct X the spacing is zero; using 1 keeps a visible slot width.
			if (deltaX <= 0)
				deltaX = 1;
			if (chart.IsRotated()) {
				// When the chart is rotated the value axis is horizontal, so the origin comes from
				// the Y axis object.
				_origin = double.IsNaN(chart.AxisY.Origin) ? 0 : chart.AxisY.Origin; //0 when no axis min/max & origin to 0
				// Columns are drawn from the origin, so the range is stretched to include it; on a
				// log axis it is left out.
				if (double.IsNaN(chart.AxisY.LogBase) && nser > 0) {
					if (_origin > maxY)
						maxY = _origin;
					else if (_origin < minY)
						minY = _origin;
				}
				// Half a slot is added on each side of the category range so the first and last
				// columns are not cut in half, e.g. X from 0 to 4 with spacing 1 gives a range
				// from -0.5 to 4.5.
				return new _Rect(minY, minX - 0.5 * deltaX, maxY - minY, maxX - minX + deltaX);
			}
			_origin = double.IsNaN(chart.AxisX.Origin) ? 0 : chart.AxisX.Origin;
			if (double.IsNaN(Chart.AxisY.LogBase) && nser > 0) {
				if (_origin > maxY)
					maxY = _origin;
				else if (_origin < minY)
					minY = _origin;
			}
			return new _Rect(minX - 0.5 * deltaX, minY, maxX - minX + deltaX, maxY - minY);
		}

		/// <summary>
		/// Hook for subclasses to give each point its own baseline; the default is the common
		/// origin.
		/// </summary>
		public virtual double GetSymbolOrigin(IChartSeries ser, double origin, int i, int len) {
			return origin;
		}

		/// <summary>
		/// Hook for per-point styles; a null result keeps the series fill and stroke.
		/// </summary>
		public virtual _Style GetSymbolStyle(IChartSeries ser, int i, int len) {
			return null;
		}

		public override void PlotSeries(IRenderEngine engine, IChartSeries series) {
			//remove data for previously plot
			((ChartSeries)series).PlotElementToDrawList.Clear();
			((ChartSeries)series).AnimationPlotElementToDrawList.Clear();

			//index of series relative to plotter series
			int pass = Chart.Series.IndexOf(series);
			//location in location model
			int nser2 = nser;
			bool isBar = false;
			//how much series are this type in reality?
			for (int i = pass - 1; i >= 0; i--) {
				var ser = Chart.Series[i].ChartType != null ? (ChartType)Chart.Series[i].ChartType : Chart.ChartType;
				if (ser == ChartType.Column || ser == ChartType.Bar) continue;
				pass--;
			}
			//override: single series, own axes - total layering
			if (Chart.ChartType != ChartType.Column && Chart.ChartType != ChartType.Bar) {
				pass = 0;
				nser2 = 1;
				isBar = true;
			}
			if ((series.AxisX != null && series.AxisX != Chart.AxisX) || (series.AxisY != null && series.AxisY != Chart.AxisY)) {
				pass = 0;
				nser2 = 1;
				isBar = true;
			}

			// layout constants
			if (nser2 == 0) nser2 = 1;
			int serieIndex = this.Chart.Series.IndexOf(series);
			double widthPc = DEFAULT_WIDTH; // width as percentage (*100) of available slot space
			double widthPx = 0; // width in pixels
			var axisX = GetAxisX(series);
			var axisY = GetAxisY(series);

			var sizeInEngine = GetOption<ElementSize>("ClusterSize");
			if (sizeInEngine.SizeType == ElementSizeType.Percentage) {
				widthPx = 0;
				// A percentage ClusterSize, so a value of 70 gives 0.7 of the slot.
				widthPc = sizeInEngine.Value / 100;
			} else {
				widthPx = sizeInEngine.Value;
				widthPc = 1;
			}
			// IsRelative overrides ClusterSize so columns fill the whole slot.
			if (IsRelative) {
				widthPx = 0;
				widthPc = 1;
			}
			// With widthPc 0.7 and 2 series, each series gets 0.35 of the slot, laid out left to
			// right by pass.
			double width2 = widthPc / nser2; // width of one series slot

			var ys = series.GetValues(0);
			var xs = series.GetValues(1);
			if (ys == null)
				return;

			if (xs != null) {
				var dx = _dataInfo.getDeltaX();
				// If the data info has no spacing, the gap between the first two X values is used
				// instead.
				if (dx <= 0 && xs.Length > 1)
					dx = Math.Abs(xs[1] - xs[0]);
				if (dx > 0) {
					widthPc *= dx;
					width2 *= dx;
				}
			}

			var frame = new _Style(); //reused

			int index = this.Chart.Series.IndexOf(series);
			var st = GetStyle(series);
			var stSel = GetSelectedSymStyle(series);
			if (stSel != null && stSel.Fill == null)
				stSel.Fill = _chart.GetColor(index);

			// Get style for altSymbols
			var stAlt = ((IStyleProvider)series).GetStyle("AltStyle");

			var selSeriesIndex = -1;
			if (SeriesIsEqual(Chart.SelectedSeries, series))
				selSeriesIndex = Chart.SelectedIndex;
			else
				selSeriesIndex = -1;

			// style
			object stroke = st.Stroke;
			object fill = st.Fill;
			if (fill == null)
				fill = _chart.GetColor(index); //for background
			if (stroke == null)
				stroke = _chart.GenerateBorderColor(fill);
			object serFill = fill, serStroke = stroke;
			// Only indexes that exist in both the Y values and the X values are plotted.
			int len = ys.Length; //limits column up to X or Y bounds, when Xs or Ys available!
			if (xs != null)
				len = Math.Min(len, xs.Length);

			double zero = _origin;

			bool stackNorm = Chart.Stacking != ChartStackingType.None;
			bool isPercent = Chart.Stacking == ChartStackingType.Stacked100pc;
			// Stacking applies only to series that take their type from the chart; series with
			// their own type, or using the full slot, are drawn plainly.
			if (series.ChartType != null || isBar) { //not in individual series is Column (could be Bar)
				stackNorm = isPercent = false;
			}

			bool isRotated = Chart.IsRotated();
			//clipping
			var pltRect = this.Chart.GetPlotRect();
			engine.SetClipRect(new CoreGraphics.CGRect(pltRect.Left, pltRect.Top, pltRect.Width, pltRect.Height));
			if (!isRotated) {
				// Clamps the baseline into the visible Y range so columns do not start off-screen.
				if (zero < axisY.GetMin()) zero = axisY.GetMin(); else if (zero > axisY.GetMax()) zero = axisY.GetMax();
				double r0 = axisY.Convert(zero); // transform on Y axis

				// zoom range
				double minX = axisX.GetMin();
				double maxX = axisX.GetMax();

				for (int i = 0; i < len; i++) {
					double x = xs != null ? xs[i] : i;
					double y = ys[i];

					var stSym = GetSymbolStyle(series, i, len);
					// A per-point style applies to its own point; a null result keeps the series
					// fill and stroke.
					if (stSym != null) {
						fill = stSym.Fill;
						stroke = stSym.Stroke;
					} else {
						fill = serFill;
						stroke = serStroke;
					}
					r0 = axisY.Convert(GetSymbolOrigin(series, zero, i, len));

					engine.SetFill(fill);
					engine.SetStroke(stroke);
					engine.SetStrokeThickness(st.StrokeThickness);
					engine.SetStrokePattern(st.StrokePattern);

					frame.Fill = fill;
					frame.Stroke = stroke;
					frame.StrokeThickness = st.StrokeThickness;
					frame.StrokePattern = st.StrokePattern;

					if (DataUtils.IsValid(x, y)) {
						if (stackNorm) {
							// calculate drop zone
							double x0 = x - 0.5 * widthPc;
							double x1 = x + 0.5 * widthPc;
							// Skips columns that lie wholly outside the zoomed X range.
							if ((x0 < minX && x1 < minX) || (x0 > maxX && x1 > maxX))
								continue;
							x0 = axisX.Convert(x0);
							x1 = axisX.Convert(x1);
							if (!(DataUtils.IsValid(x0) && DataUtils.IsValid(x1)))
								continue;

							//percentage treatment of Y data
							if (isPercent) {
								double ya = _dataInfo.getStackedAbsSum(x);
								// For 100% stacking the value becomes a fraction of the absolute
								// sum at that X, for example 2 of a total of 8 gives 0.25.
								y = y / ya;
							}

							//dynamic origin
							double y0;
							double ry0;
							double ry1;
							// Positive and negative values stack separately, so negative segments
							// grow downward from zero; a missing entry reads as 0. The stack
							// dictionaries are not cleared here.
							if (y > 0) {
								stackPos.TryGetValue(x, out y0); //could be undefined
								ry0 = axisY.Convert(y0);	//transform on axis
								ry1 = axisY.Convert(y0 + y);
								stackPos[x] = y0 + y;
							} else {
								stackNeg.TryGetValue(x, out y0); //could be undefined
								ry0 = axisY.Convert(y0);	//transform on axis
								ry1 = axisY.Convert(y0 + y);
								stackNeg[x] = y0 + y;
							}
							// vertical rectangle
							_Rect r = new _Rect(Math.Min(x0, x1), Math.Min(ry0, ry1), Math.Abs(x1 - x0), Math.Abs(ry1 - ry0));

							//adjust width for single series only
							if (widthPx > 0) {
								double clst = 1 - widthPx / r.Width;
								if (clst < 0)
									clst = 0;
								double cl = r.Left + 0.5 * r.Width;
								r.Left += (cl - r.Left) * clst; //adjust if needed
								r.Width = Math.Min(widthPx, r.Width);
							}

							//hit model
							var hitRect = new RectArea(r);

							//choose style - for single selection and hits only
							_Style frm = null;
							if (stSel != null && i == selSeriesIndex) {
								frm = stSel;
							}
							if (stAlt.Stroke != null || stAlt.Fill != null || stAlt.StrokePattern != null) {
								// The alternate style marks negative values, and the selection
								// style takes priority over it.
								if (frm == null && y < 0) {
									frm = stAlt;
								}
							}
							if (frm == null) {
								frm = frame;
							}

							//add to draw model
							SaveElementToDraw(r, frm, series, i, r0);

							//add to hit model
							hitRect.Tag = new ChartDataPoint(serieIndex, i, x, y0 + y);
							HitTester.Add(hitRect, serieIndex);
						} else {
							// calculate drop zone
							double x0 = x - 0.5 * widthPc + pass * width2;
							double x1 = x - 0.5 * widthPc + (pass + 1) * width2;
							if ((x0 < minX && x1 < minX) || (x0 > maxX && x1 > maxX))
								continue;
							x0 = axisX.Convert(x0);
							x1 = axisX.Convert(x1);
							if (!(DataUtils.IsValid(x0) && DataUtils.IsValid(x1)))
								continue;

							//plain
							double y1 = axisY.Convert(y);

							// vertical rectangle
							_Rect r = new _Rect(Math.Min(x0, x1), Math.Min(y1, r0), Math.Abs(x1 - x0), Math.Abs(r0 - y1));

							//limits
							//adjust width for single series only
							if (widthPx > 0) {
								// The fixed pixel width is shared by the series, and each column
								// shrinks toward the category centre rather than its own slot
								// centre.
								double wid0 = widthPx / nser2;
								double clst = 1 - wid0 / r.Width;
								if (clst < 0)
									clst = 0;
								double cl = axisX.Convert(x);
								r.Left += (cl - r.Left) * clst; //adjust if needed
								r.Width = Math.Min(wid0, r.Width);
							}

							//hit model
							var hitRect = new RectArea(r);

							//choose style - for single selection and hits only
							_Style frm = null;
							if (stSel != null && i == selSeriesIndex) {
								frm = stSel;
							}
							if (stAlt.Stroke != null || stAlt.Fill != null || stAlt.StrokePattern != null) {
								if (frm == null && y < 0) {
									frm = stAlt;
								}
							}
							if (frm == null) {
								frm = frame;
							}

							//add to draw model
							SaveElementToDraw(r, frm, series, i, r0);

							//add to hit model
							var pt = new ChartDataPoint(serieIndex, i, x, y);
							pt.SeriesName = series.Name;
							var vals = ((ChartAxis)axisX).GetXValues();
							// Category labels are attached only when their count matches the
							// number of points plotted.
							if (vals.Count == len)
								pt.ValueX = vals[i];
							hitRect.Tag = pt;
							HitTester.Add(hitRect, serieIndex);
						}
					} else
						SaveElementToDraw(_Rect.Empty, null, series, i, r0);
				}
			} else { //horizontal
				// In the rotated layout the roles swap: categories run along Y and values along X.
				if (zero < axisX.GetMin()) zero = axisX.GetMin(); else if (zero > axisX.GetMax()) zero = axisX.GetMax();
				double r0 = axisX.Convert(zero); // transform on X axis
				// current Y zoom
				double minY = axisY.GetMin();
				double maxY = axisY.GetMax();

				for (int i = 0; i < len; i++) {
					double x = xs != null ? xs[i] : i;
					double y = ys[i];

					r0 = axisX.Convert(GetSymbolOrigin(series, zero, i, len));
					var stSym = GetSymbolStyle(series, i, len);
					if (stSym != null) {
						fill = stSym.Fill;
						stroke = stSym.Stroke;
					} else {
						fill = serFill;
						stroke = serStroke;
					}
					
					engine.SetFill(fill);
					engine.SetStroke(stroke);
					engine.SetStrokeThickness(st.StrokeThickness);
					engine.SetStrokePattern(st.StrokePattern);
					
					frame.Fill = fill;
					frame.Stroke = stroke;
					frame.StrokeThickness = st.StrokeThickness;
					frame.StrokePattern = st.StrokePattern;
					
					if (DataUtils.IsValid(x) && DataUtils.IsValid(y)) {
						if (stackNorm) {
							// calculate drop zone
							double y0 = x - 0.5 * widthPc;
							double y1 = x + 0.5 * widthPc;
							if ((y0 < minY && y1 < minY) || (y0 > maxY && y1 > maxY))
								continue;
							y0 = axisY.Convert(y0);
							y1 = axisY.Convert(y1);

							//percentage treatment of Y data
							if (isPercent) {
								double ya = _dataInfo.getStackedAbsSum(x);
								y = y / ya;
							}

							//dynamic origin
							double x1;
							double x2;
							double x0;
							if (y > 0) {
								stackPos.TryGetValue(x, out x0); //could be undefined
								x1 = axisX.Convert(x0);	//transform on axis
								x2 = axisX.Convert(x0 + y);
								stackPos[x] = x0 + y;
							} else {
								stackNeg.TryGetValue(x, out x0); //could be undefined
								x1 = axisX.Convert(x0);	//transform on axis
								x2 = axisX.Convert(x0 + y);
								stackNeg[x] = x0 + y;
							}
							// horizontal rectangle
							_Rect r = new _Rect(Math.Min(x1, x2), Math.Min(y0, y1), Math.Abs(x2 - x1), Math.Abs(y1 - y0));

							//adjust width for single series only
							if (widthPx > 0) {
								double clst = 1 - widthPx / r.Height;
								if (clst < 0)
									clst = 0;
								double cl = r.Top + 0.5 * r.Height;
								r.Top += (cl - r.Top) * clst; //adjust if needed
								r.Height = Math.Min(widthPx, r.Height);
							}

							//hit model
							var hitRect = new RectArea(r);

							//choose style - for single selection and hits only
							_Style frm = null;
							if (stSel != null && i == selSeriesIndex) {
								frm = stSel;
							}
							if (stAlt.Stroke != null || stAlt.Fill != null || stAlt.StrokePattern != null) {
								if (frm == null && y < 0) {
									frm = stAlt;
								}
							}
							if (frm == null) {
								frm = frame;
							}

							//add to draw model
							SaveElementToDraw(r, frm, series, i, r0);

							//add to hit model
							hitRect.Tag = new ChartDataPoint(serieIndex, i, x0 + y, x);
							HitTester.Add(hitRect, serieIndex);

						} else {
							double y0 = x - 0.5 * widthPc + pass * width2;
							double y1 = x - 0.5 * widthPc + (pass + 1) * width2;
							if ((y0 < minY && y1 < minY) || (y0 > maxY && y1 > maxY))
								continue;
							y0 = axisY.Convert(y0); //left
							y1 = axisY.Convert(y1); //right, y0 < y1

							//plain
							double x1 = axisX.Convert(y);

							// horizontal rectangle
							_Rect r = new _Rect(Math.Min(x1, r0), Math.Min(y0, y1), Math.Abs(r0 - x1), Math.Abs(y1 - y0));

							//adjust width for single series only
							if (widthPx > 0) {
								double wid0 = widthPx / nser2;
								double clst = 1 - wid0 / r.Height;
								if (clst < 0)
									clst = 0;
								double cl = axisY.Convert(x);
								r.Top += (cl - r.Top) * clst; //adjust if needed
								r.Height = Math.Min(wid0, r.Height);
							}

							//hit model
							var hitRect = new RectArea(r);

							//choose style - for single selection and hits only
							_Style frm = null;
							if (stSel != null && i == selSeriesIndex) {
								frm = stSel;
							}
							if (stAlt.Stroke != null || stAlt.Fill != null || stAlt.StrokePattern != null) {
								if (frm == null && y < 0) {
									frm = stAlt;
								}
							}
							if (frm == null) {
								frm = frame;
							}

							//add to draw model
							SaveElementToDraw(r, frm, series, i, r0);

							//add to hit model
							hitRect.Tag = new ChartDataPoint(serieIndex, i, y, x);
							HitTester.Add(hitRect, serieIndex);
						}
					} else {
						SaveElementToDraw(_Rect.Empty, null, series, i, r0);
					}
				} //for
			}

			engine.SetClipRect(null); //restore clipping
		}

		void SaveElementToDraw(_Rect rect, _Style style, IChartSeries series, int pointIndex, double originScreen) {
			List<PlotElementToDraw> plotModel = ((ChartSeries)series).PlotElementToDrawList;
			plotModel.Add(new ColumnToDraw(style, rect) { baseLine = originScreen }); //column has baseline
		}
	}
}
