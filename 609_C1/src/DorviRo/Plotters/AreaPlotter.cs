using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using C1.iOS.Chart;
using C1.iOS.Core;
using CoreGraphics;

namespace DorviRo.Plotters
{
	/// <summary>
	/// AreaPlotter class for rendering Area type chart.
	/// </summary>
	internal class AreaPlotter : BasePlotter
	{
		/// <summary>
		///  Initializes a new instance of the AreaPlotter class.
		/// </summary>
		/// <param name="chart">The def generated chart.</param>
		/// <param name="dataInfo">The data info.</param>
		public AreaPlotter(IChart chart, DataInfo dataInfo)
			: base(chart, dataInfo)
		{
		}

		/// <summary>
		/// Increases limits for associated area in content area for transition of area's baseLine (so it will be inside content area).
		/// </summary>
		/// <param name="plotRect">The content area.</param>
		/// <returns>Corrected content area.</returns>
		public override _Rect AdjustLimits(_Rect plotRect)
		{
			// Spline curves can overshoot their data points, so the value range is padded by 10%
			// on each side. For example, 0..100 becomes -10..120.
			if ((this.Flags & PlotterFlags.Splines) != 0)
			{
				if (_chart.IsRotated())
				{
					// Linear padding would be meaningless on a log axis, so the range is padded
					// only when the axis has no log base (NaN).
					if (double.IsNaN(_chart.AxisX.LogBase))
					{
						// In a rotated chart values run horizontally, so the padding goes on the
						// left/right extent instead of the top/bottom.
						var leftX = plotRect.Left;
						var rightX = plotRect.Right;
						var wxp = 0.1 * (rightX - leftX);
						leftX -= wxp;
						rightX += wxp;
						plotRect.Left = leftX;
						plotRect.Width = rightX - leftX;
					}

				}
				else
				{
					if (double.IsNaN(_chart.AxisY.LogBase))
					{
						var topY = plotRect.Top;
						var bottomY = plotRect.Bottom;
						var wyp = 0.1 * (bottomY - topY);
						topY -= wyp;
						bottomY += wyp;
						plotRect.Top = topY;
						plotRect.Height = bottomY - topY;
					}

				}

			}

			return base.AdjustLimits(plotRect);
		}

		public override void PlotSeries(IRenderEngine engine, IChartSeries series)
		{
			// This must run first so that a fresh render starts from an empty list of saved
			// shapes. During point or series update animations the saved shape is kept and reused
			// instead.
			UpdatePlotElementList((ChartSeries)series);
			IChartAxis ax = GetAxisX(series);
			IChartAxis ay = GetAxisY(series);

			Func<double, double, double> convertX = GetConvertFuncX(ax, ay);
			Func<double, double, double> convertY = GetConvertFuncY(ax, ay);
			_Rect plotRect = this.Chart.GetPlotRect();
			int si = this.Chart.Series.IndexOf(series);

			IChartSeries sd = series;
			double[] xvals = series.GetValues(0);
			double[] yvals = series.GetValues(1);

			// no data
			if (xvals == null)
				return;

			// get array sizes
			int len = xvals.Length;
			// has_x and has_y mean the same thing here: whether the second value array exists.
			// Without it, the point index is used as x.
			bool has_x = true;
			bool has_y = true;
			if (yvals == null) {
				has_x = false;
				yvals = new double[len];
				has_y = false;
			} else if (yvals.Length < len) {
				// If the arrays differ in length, only the common prefix is plotted.
				len = yvals.Length;
			}
			if (len == 0)
				return;

			int[] order = Enumerable.Range(0, len).ToArray();
			// cannot sort without x data
			if (yvals != null && has_y)
			{
				// Sorting happens on copies of the series arrays. It orders the points by the array
				// read as x (yvals here), and the other array is permuted along with it.
				yvals = yvals.Take(len).ToArray();
				Array.Sort(yvals, order);
				double[] srcVals = xvals;
				xvals = order.Select(k => srcVals[k]).ToArray();
			}

			// collect data
			List<double> pxs = new List<double>();
			List<double> pys = new List<double>();
			List<double> pxs1 = new List<double>();
			List<double> pys1 = new List<double>();
			var stacking = this.Chart.Stacking;
			bool stacked = stacking != ChartStackingType.None;
			bool stacked100 = stacking == ChartStackingType.Stacked100pc;
			if (sd.ChartType != null)
			{
				// A series with its own chart type is never stacked, even when the chart stacks.
				stacked = stacked100 = false;
			}
			bool rotated = this.Chart.IsRotated();
			bool isRadar = this.Chart is IRadarChart;
			bool hasNulls = false;
			// breaks line into non-null segments
			var interpolateNulls = this.GetOption<bool>("InterpolateNulls");
			double maxX = double.NaN;
			double minX = double.NaN;

			for (int i = 0; i < len; i++)
			{
				// Note the naming swap: yvals holds the x coordinates and xvals holds the values.
				double x = has_x ? yvals[i] : i;
				double yVal = xvals[i];

				if (double.IsNaN(maxX) || x > maxX)
				{
					maxX = x;
				}
				if (double.IsNaN(minX) || x < minX)
				{
					minX = x;
				}

				// skip invalid data
				if (DataUtils.IsValid(x, yVal))
				{
					// convert
					double xx = (rotated) ? convertY(yVal, x) : convertX(x, yVal);

					// handle stacking
					if (stacked)
					{
						if (stacked100)
						{
							// In percent stacking each value is divided by the absolute sum at
							// this x. For example, 20 in a column totalling 80 becomes 0.25.
							double v = _dataInfo.getStackedAbsSum(x);
							yVal /= v;
						}
						// accumulate values
						double prev = 0;
						// Positive and negative values pile up on separate stacks, so a negative
						// value never cancels a positive stack. The stacks persist across series
						// until Clear is called.
						if (yVal >= 0) //positive
						{
							// prev stays 0 for the first series at this x, so the lower edge
							// starts at zero.
							stackPos.TryGetValue(x, out prev);
							yVal = stackPos[x] = prev + yVal;
						}
						else
						{//negative
							stackNeg.TryGetValue(x, out prev);
							yVal = stackNeg[x] = prev + yVal;
						}

						// pxs1/pys1 collect the lower edge of the stacked band, which is the
						// previous stack top. This keeps them index-aligned with pxs/pys.
						if (rotated)
						{
							// clamp on negative stacks otherwise nothing is displayed
							if (prev < ax.GetMin())
							{
								prev = ax.GetMin();
							}

							pxs1.Add(ax.Convert(prev));
							pys1.Add(xx);

						}
						else
						{
							pxs1.Add(convertX(x, prev));
							// clamp on negative stacks otherwise nothing is displayed
							if (prev < ay.GetMin())
							{
								prev = ay.GetMin();
							}

							pys1.Add(convertY(x, prev));
						}
					}

					if (rotated)
					{
						double yy = ax.Convert(yVal);
						if (!double.IsNaN(xx) && !double.IsNaN(yy))
						{
							pxs.Add(yy);
							pys.Add(xx);

							// Hit regions are recorded only for points inside the plot area, but
							// every valid point is still drawn.
							if (plotRect.Contains(yy, xx))
							{
								CircleArea area = new CircleArea(new _Point(yy, xx), DEFAULT_SYM_SIZE);
								area.Tag = new ChartDataPoint(si, order[i], yVal, x);
								HitTester.Add(area, si);
							}
						}
						else
						{
							hasNulls = true;
							// A NaN placeholder is written into both the top and bottom lists so
							// that the segment split below stays aligned.
							if (!interpolateNulls)
							{
								pxs.Add(double.NaN);
								pys.Add(double.NaN);

								pxs1.Add(double.NaN);
								pys1.Add(double.NaN);
							}
						}
					}
					else
					{
						double yy = convertY(x, yVal);
						xx = convertX(x, yVal);
						if (!double.IsNaN(xx) && !double.IsNaN(yy))
						{
							pxs.Add(xx);
							pys.Add(yy);

							if (plotRect.Contains(xx, yy))
							{
								CircleArea area = new CircleArea(new _Point(xx, yy), DEFAULT_SYM_SIZE);
								area.Tag = new ChartDataPoint(si, order[i], x, yVal);
								HitTester.Add(area, si);
							}
						}
						else
						{
							hasNulls = true;
							if (!interpolateNulls)
							{
								pxs.Add(double.NaN);
								pys.Add(double.NaN);

								pxs1.Add(double.NaN);
								pys1.Add(double.NaN);
							}
						}
					}
				}
				else
				{
					hasNulls = true;
					if (!interpolateNulls)
					{
						pxs.Add(double.NaN);
						pys.Add(double.NaN);

						pxs1.Add(double.NaN);
						pys1.Add(double.NaN);
					}
				}
			}

			var style = GetStyle(sd);
			var si_cur = this.Chart.Series.IndexOf(series);
			var color = style.Stroke;
			var fill = style.Fill;
			if (color == null)
				color = _chart.GetColor(si_cur);
			if (fill == null)
			{
				fill = _chart.GetColor(si_cur);
				// add transparency
				fill = AddTransparency(fill);
			}
			double thickness = style.StrokeThickness;
			bool is_spline = (this.Flags & PlotterFlags.Splines) != 0;

			engine.SetStrokePattern(style.StrokePattern);
			engine.SetClipRect(new CGRect(plotRect.Left, plotRect.Top, plotRect.Width, plotRect.Height));

			//  if not interpolatNaN & has NaN
			if (!(interpolateNulls || !hasNulls))
			{
				var xs = new List<double>();
				var ys = new List<double>();
				// split along NaNs
				var xseg = new List<double>();
				var yseg = new List<double>();

				var bxs = new List<double>();
				var bys = new List<double>();
				var bxseg = new List<double>();
				var byseg = new List<double>();

				for (int ni = 0; ni < pxs.Count; ni++)
				{
					/// add all non-NaN points to current segment
					if (!double.IsNaN(pxs[ni]))
					{
						xseg.Add(pxs[ni]);
						yseg.Add(pys[ni]);

						if (stacked)
						{
							bxseg.Add(pxs1[ni]);
							byseg.Add(pys1[ni]);
						}
					}

					/// split segment on NaNs and end of x - array
					bool ends = (ni == pxs.Count - 1); // end of data, need to draw rest the of points
					// A segment closes either at a NaN or at the last point. Segments with a
					// single point are dropped and produce no area.
					if (double.IsNaN(pxs[ni]) || ends) //  if  array y ends with NULL
					{
						///* split current segment into separate DataSegment
						if (xseg.Count > 1)
						{
							// Each segment is smoothed separately so that the spline never bridges
							// a gap.
							ConvertToSplineVals(xseg, yseg, is_spline);

							HitTester.Add(new LinesArea(xseg, yseg), si);
							xs.AddRange(xseg);
							ys.AddRange(yseg);
							xseg.Clear();
							yseg.Clear();

							if (stacked)
							{
								ConvertToSplineVals(bxseg, byseg, is_spline);
								bxs.AddRange(bxseg);
								bys.AddRange(byseg);
								bxseg.Clear();
								byseg.Clear();
							}

						}
						// if current point is NaN, add it to series list, to preserve NaN loction
						if (double.IsNaN(pxs[ni]))
						{
							xseg.Clear();
							yseg.Clear();
							bxseg.Clear();
							byseg.Clear();
							xs.Add(double.NaN);
							ys.Add(double.NaN);
							if (stacked)
							{
								bxs.Add(double.NaN);
								bys.Add(double.NaN);
							}
						}
						// if segment ends without NaNs, add first point - to close polygon
						else if (ends && xseg.Count > 0)
						{
							// If the data ends without a trailing NaN, the first point of the
							// unflushed segment is appended. Once a segment has been flushed, xseg
							// is empty and nothing is added.
							xs.Add(xseg[0]);
							ys.Add(yseg[0]);
							if (stacked)
							{
								bxs.Add(bxseg[0]);
								bys.Add(byseg[0]);
							}
						}
					}

				}
				// store processed results
				pxs = xs;
				pys = ys;
				pxs1 = bxs;
				pys1 = bys;
			}
			else
			{
				// Without gaps the whole series is smoothed as one curve. The hit area uses the
				// smoothed points.
				ConvertToSplineVals(pxs, pys, is_spline);
				ConvertToSplineVals(pxs1, pys1, is_spline);

				HitTester.Add(new LinesArea(pxs, pys), si);
			}

			// create a 100% area across the plot, or 0-line if there are negative values
			// or stacked, in which case they use stacked values
			// or polar charts.
			// Note: clamping is handled in GetConvert
			var baseLine = 0d;
			if (!isRadar)
			{
				if (rotated)
				{
					// Rotated charts fill from the axis minimum, while unrotated charts fill down
					// to value 0. Radar charts keep a baseline of 0.
					baseLine = ax.Convert(ax.GetMin());
				}
				else
				{
					baseLine = ay.Convert(0);
				}
			}

			engine.SetFill(fill);
			engine.SetStroke(null);

			// save curveToDraw
			var newStyle = new _Style();
			{
				newStyle.Fill = fill;
				newStyle.Stroke = color;
				newStyle.StrokeThickness = thickness;
				newStyle.StrokePattern = style.StrokePattern;
			}
			// The shape is only recorded here; the actual fill is produced from the saved element.
			SaveElementToDraw(series, pxs, pys, pxs1, pys1, isRadar, stacked, newStyle, baseLine, is_spline);

			engine.SetClipRect(null);
		}

		private void ConvertToSplineVals(List<double> xvals, List<double> yvals, bool isSpline)
		{
			if (isSpline)
			{
				// A null result leaves the input points unchanged.
				Spline.SplineResult result = Spline.ConvertToSpline(xvals, yvals);
				if (result != null)
				{
					xvals.Clear();
					xvals.AddRange(result.Xs);

					yvals.Clear();
					yvals.AddRange(result.Ys);
				}
			}
		}

		/// <summary>
		/// Saves area's data to dictionary, later is used at FlexChart updating.
		/// </summary>
		/// <param name="series">Associated series.</param>
		/// <param name="xvals">The xvals.</param>
		/// <param name="yvals">The yvals.</param>
		/// <param name="baseLineXS">The baseLineXS.</param>
		/// <param name="baseLineYS">The baseLineYS.</param>
		/// <param name="isRadar">if set to <c>true</c> [is radar].</param>
		/// <param name="stacked">if set to <c>true</c> [stacked].</param>
		/// <param name="engineStyle">The engine style.</param>
		/// <param name="baseLine">The base line.</param>
		/// <param name="isSpline">if set to <c>true</c> [is spline].</param>
		private void SaveElementToDraw(IChartSeries series, List<double> xvals, List<double> yvals, List<double> baseLineXS, List<double> baseLineYS, bool isRadar, bool stacked, _Style engineStyle, double baseLine, bool isSpline)
		{
			//  not need to save - ignore, FlexChart.Updating() - will be called
			bool updateElement = ((FlexChart)this.Chart).animationProcessType == AnimationProcessType.Update_Point || ((FlexChart)this.Chart).animationProcessType == AnimationProcessType.Update_Series;
			AreaToDraw el;
			List<PlotElementToDraw> plotElementToDrawList = ((ChartSeries)series).PlotElementToDrawList;
			// During update animations the existing element is mutated in place so the animation
			// can tween from its old geometry. The style and reversal flag are not refreshed.
			if (updateElement && plotElementToDrawList.Count > 0)
			{
				el = (AreaToDraw)plotElementToDrawList[0];

				el.xs = xvals.ToArray();
				el.ys = yvals.ToArray();
				el.baseLine = baseLine;
				// A stacked lower edge is stored only when it has at least two points. Otherwise
				// the fill drops to baseLine.
				if (baseLineXS != null && baseLineXS.Count > 1)
				{
					el.baseLineXS = baseLineXS.ToArray();
					el.baseLineYS = baseLineYS.ToArray();
				}
			}
			else
			{
				// vals are already here
				el = new AreaToDraw(xvals.ToArray(), yvals.ToArray(), engineStyle);
				el.baseLine = baseLine;
				el.isAxisXReverted = this.Chart.AxisX.Reversed;

				if (baseLineXS != null && baseLineXS.Count > 1)
				{
					el.baseLineXS = baseLineXS.ToArray();
					el.baseLineYS = baseLineYS.ToArray();
				}
				plotElementToDrawList.Add(el);
			}
		}
	}
}
