/*
 * Turns a series' X and Y values into line, spline, step and symbol draw elements plus hit-test
 * areas. PlotSeries walks the points once, applying stacking and axis conversion into pixel lists.
 * Invalid points become NaN gap markers unless nulls are interpolated. SaveElementToDraw then
 * stores one LineToDraw or SplineToDraw as the first entry of the series' draw list. Symbols are
 * saved afterwards and, when lines are drawn, are attached to that element by point index, so the
 * line must be saved first. Step charts lengthen the point list, and
 * ConfigureSymbolToDrawForStepChart realigns the symbols to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.Android.Chart;
using C1.Android.Core;

namespace DorviRo.Plotters
{
	internal class LinePlotter : BasePlotter
	{
		public LinePlotter(IChart chart, DataInfo info)
			: base(chart, info)
		{
		}

		/// <summary>
		/// Pads the value extent by 10% of its range on each side, only for linear axes (LogBase
		/// NaN): the X extent when rotated, the Y extent otherwise. Example: Top 0 and Bottom 50
		/// become -5 and 55, height 60.
		/// </summary>
		public _Rect AdjustSplineLimits(_Rect plotRect)
		{
			double minXLimited, minYLimited, maxXLimited, maxYLimited;

			//Shift borders of plotting area, so that
			//discrete axes could display maxPos and minPos
			//start and end

			if (_chart.IsRotated())
			{
				if (Double.IsNaN(_chart.AxisX.LogBase))
				{
					minXLimited = plotRect.Left;
					maxXLimited = plotRect.Right;

					double diffX = 0.1 * (maxXLimited - minXLimited);
					minXLimited = minXLimited - diffX;
					maxXLimited = maxXLimited + diffX;

					plotRect.Left = minXLimited;
					plotRect.Width = maxXLimited - minXLimited;
				}
			}
			else
			{
				if (Double.IsNaN(_chart.AxisY.LogBase))
				{
					minYLimited = plotRect.Top;
					maxYLimited = plotRect.Bottom;

					// An all-zero range becomes 0 to 1; a flat non-zero range is left unchanged
					// because its padding is 0.
					if (minYLimited == maxYLimited && minYLimited == 0)
						maxYLimited = 1;
					else
					{
						double diffY = 0.1 * (maxYLimited - minYLimited);
						minYLimited = minYLimited - diffY;
						maxYLimited = maxYLimited + diffY;
					}

					plotRect.Top = minYLimited;
					plotRect.Height = maxYLimited - minYLimited;
				}
			}

			return plotRect;
		}

		/// <summary>
		/// Defers to the base limits; no padding from AdjustSplineLimits is applied here.
		/// </summary>
		public override _Rect AdjustLimits(_Rect plotRect)
		{
			return base.AdjustLimits(plotRect);
		}

		/// <summary>
		/// Implementation of render series - lines, areas, splines, symbols.
		/// </summary>
		/// <param name="engine">Render engine.</param>
		/// <param name="series">Series to drawing.</param>
		public override void PlotSeries(IRenderEngine engine, IChartSeries series)
		{
			bool plotLines = (Flags & PlotterFlags.Lines) != 0;
			
			// When lines are drawn, UpdatePlotElementList handles the existing draw list;
			// otherwise both lists are emptied so only symbols are stored.
			if (plotLines)
				UpdatePlotElementList((ChartSeries)series);
			else
			{
				((ChartSeries)series).PlotElementToDrawList.Clear();
				((ChartSeries)series).AnimationPlotElementToDrawList.Clear();
			}

			// Symbol parameters are rebuilt on each render, one entry per stored symbol.
			List<object[]> _symbolParameters = ((ChartSeries)series).SymbolParameters;
			_symbolParameters.Clear();
			IChartAxis ax = GetAxisX(series);
			IChartAxis ay = GetAxisY(series);
			// Each conversion function takes both data coordinates, so a pixel coordinate may
			// depend on X and Y together.
			Func<double, double, double> convX = GetConvertFuncX(ax, ay);
			Func<double, double, double> convY = GetConvertFuncY(ax, ay);
			int si = this.Chart.Series.IndexOf(series);
			_Rect rect = this.Chart.GetPlotRect();

			double[] ys = series.GetValues(0);
			double[] xs = series.GetValues(1);
			if (ys == null) // we can't plot without Y values, X values are optional
				return;
			_Style st = GetStyle(series);
			_Style symStyle = ((IStyleProvider)series).GetStyle("Symbol");
			_Style altStyle = ((IStyleProvider)series).GetStyle("AltStyle");
			int selIndex = -1;

			object tempSeries = this.Chart.SelectedSeries;

			if (SeriesIsEqual(tempSeries as IChartSeries, series))
			{
				selIndex = this.Chart.SelectedIndex;
			}
			else
			{
				selIndex = -1;
			}

			_Style selSymStyle = GetSelectedSymStyle(series);

			if (selSymStyle != null && selSymStyle.Fill == null)
				selSymStyle.Fill = _chart.GetColor(si);

			// X values are optional. Without them, indices 0..n-1 are used; with them, the shorter
			// array sets the count.
			int len = ys.Length;
			bool useXValues = true;
			if (xs == null)
			{
				useXValues = false;
				xs = new double[len];
			}
			else
				len = Math.Min(len, xs.Length);
			if (len == 0)
				return;

			double symSz = series.SymbolSize;
			bool plotSym = (Flags & PlotterFlags.Symbols) != 0;

			Object defFill = st.Fill;
			if (defFill == null)
				defFill = _chart.GetColor(si);
			Object defStroke = st.Stroke;
			if (defStroke == null)
				defStroke = _chart.GenerateBorderColor(defFill);

			Object symStroke = symStyle.Stroke;
			if (symStroke == null) symStroke = defStroke;
			Object symFill = symStyle.Fill;
			if (symFill == null) symFill = defFill;

			_Style styleInEngine = new _Style();
			styleInEngine.Stroke = defStroke;
			styleInEngine.StrokeThickness = st.StrokeThickness;
			styleInEngine.StrokePattern = st.StrokePattern;

			List<double> xss = new List<double>();
			List<double> yss = new List<double>();
			// The invert list exists only when symbols are drawn and the alternate style sets
			// something. It records per point whether the raw Y was negative.
			List<bool> invert = (altStyle.Stroke != null || altStyle.Fill != null || altStyle.StrokePattern != null) && plotSym ? new List<bool>() : null;

			bool rotated = this.Chart.IsRotated();

			bool isRadar = this.Chart is IRadarChart;

			ChartStackingType stacking = this.Chart.Stacking;
			bool stack = stacking != ChartStackingType.None;
			bool stack100 = stacking == ChartStackingType.Stacked100pc;

			// A series with its own chart type is never stacked, even when the chart stacks.
			if (series.ChartType != null)
				stack = stack100 = false;

			bool intNulls = this.GetOption<bool>("InterpolateNulls");
			bool sawNulls = false;

			for (int i = 0; i < len; i++)
			{
				double x = useXValues ? xs[i] : i;
				double y = ys[i];

				// create valid point
				if (DataUtils.IsValid(x, y))
				{
					ChartDataPoint point;

					// Positive and negative values accumulate in separate running totals per X.
					// Example: at x = 2, values 3 and 4 from two series plot at 3 and 7, while -1
					// plots at -1. For 100% stacking each value is first divided by the absolute
					// sum at that X, so 3 out of 10 becomes 0.3.
					if (stack)
					{
						if (stack100)
						{
							double div = _dataInfo.getStackedAbsSum(x);

							y /= div;
						}

						if (y >= 0.0)
						{
							double prev = 0.0;
							stackPos.TryGetValue(x, out prev);
							y = stackPos[x] = prev + y;
						}
						else
						{
							double prev = 0.0;
							stackNeg.TryGetValue(x, out prev);
							y = stackNeg[x] = prev + y;
						}
					}

					// The data point tag keeps data coordinates, with X and Y swapped when
					// rotated, while x and y become pixel coordinates.
					if (rotated)
					{
						point = new ChartDataPoint(si, i, y, x);
						double tmpX = convX(y, x);
						y = convY(y, x);
						x = tmpX;
					}
					else
					{
						point = new ChartDataPoint(si, i, x, y);
						double tmpX = x;
						x = convX(tmpX, y);
						y = convY(tmpX, y);
					}

					if (DataUtils.IsValid(x, y))
					{
						xss.Add(x);
						yss.Add(y);
						if (invert != null)
							invert.Add(ys[i] < 0);	// should we interpolate wrt zero?

						//Filter
						bool addArea = true;

						// The exact comparison means only a symbols-only plotter asks for a
						// per-point size and skips hit areas for zero-size points.
						if (Flags == PlotterFlags.Symbols) //add area for scatter chart only when point need to draw
						{
							symSz = GetSymbolSize(series, i);
							addArea = symSz > 0;
						}

						if (addArea)
						{
							var area = new CircleArea(new _Point(x, y), 0.5 * symSz);
							area.Tag = point;
							HitTester.Add(area, si);
						}
					}
					else
					{
						// A point that fails conversion or was invalid from the start marks a gap.
						// Unless nulls are interpolated, a NaN pair keeps xss aligned one-to-one
						// with the source index.
						sawNulls = true;
						if (!intNulls)
						{
							xss.Add(Double.NaN);
							yss.Add(Double.NaN);
							if (invert != null) invert.Add(false);
						}
					}
				}
				else // if interpolating Nulls we merely ignore such points, otherwise we need them for bounds checking in splines
				{
					sawNulls = true;
					if (!intNulls)
					{
						xss.Add(Double.NaN);
						yss.Add(Double.NaN);
						if (invert != null) invert.Add(false);
					}
				}
			} // end for

			// Passed to the line element as its baseline: the bottom of the plot area, or its left
			// edge when rotated.
			double baseLevel = rect.Bottom;
			if (rotated)
			{
				baseLevel = rect.Left;
			}

			// actual plotting
			if (plotLines)
			{
				// Each source point added exactly one entry, so xss has len entries here. Every
				// run of two or more points gets its own hit area, then the whole list with its
				// NaN markers is added as one more.
				if (sawNulls && !intNulls)
				{
					List<double> cxs = new List<double>();
					List<double> cys = new List<double>();
					// chop up into sub-areas
					List<double> txs = new List<double>();
					List<double> tys = new List<double>();
					for (int i = 0; i < len; i++)
					{
						if (Double.IsNaN(xss[i]))
						{
							if (txs.Count > 1)
							{
								HitTester.Add(new LinesArea(txs, tys), si);
							}
							txs.Clear();
							tys.Clear();
						}
						else
						{
							txs.Add(xss[i]);
							tys.Add(yss[i]);
						}
						cxs.Add(xss[i]);
						cys.Add(yss[i]);
					}
					if (cxs.Count > 1)
					{
						// Radar lines are closed by repeating the first point at the end of the
						// drawn lists.
						if (isRadar)
						{
							//close up
							xss.Add(xss[0]);
							yss.Add(yss[0]);
						}
						HitTester.Add(new LinesArea(cxs, cys), si);
					}
				}
				else
				{
					if (isRadar && xss.Count > 0)
					{
						//close up
						xss.Add(xss[0]);
						yss.Add(yss[0]);
					}
					HitTester.Add(new LinesArea(xss, yss), si);
				}

				// Runs before symbols are saved, since symbols on a line are stored inside this
				// element.
				SaveElementToDraw(engine, xss, yss, series, styleInEngine, baseLevel);
			}

			// markers
			if (plotSym && symSz > 0)
			{
				_Style symbolStyle = new _Style();
				symbolStyle.Fill = symFill;
				if (defFill == defStroke && symStroke == null)
					symbolStyle.Stroke = 0; //no border 
				else
					symbolStyle.Stroke = symStroke;
				symbolStyle.StrokeThickness = symStyle.StrokeThickness;
				// Clones keep the selected and alternate colours apart from the base style, so
				// setting them never alters symbols drawn with the normal style.
				_Style altSymbolStyle = symbolStyle.Clone();
				_Style invSymbolStyle = symbolStyle.Clone();


				// When a radar line was closed, this count includes the repeated first point.
				len = Math.Min(xss.Count, yss.Count);


				// Prepare rectangle for check if point is in it.
				rect.Left -= 1E-3;
				rect.Width += 2E-3;
				rect.Top -= 1E-3;
				rect.Height += 2E-3;
				// The plot rectangle was widened by 0.001 on each side so points exactly on its
				// edge still count as inside.
				for (int i = 0; i < len; i++)
				{
					double x = xss[i];
					double y = yss[i];

					if (IsValid(x, y, rect))
					{
						bool isSel = null != selSymStyle && selIndex == i;
						
						// In series selection mode every point of the selected series is
						// highlighted; otherwise only the point at SelectedIndex is.
						if (this.Chart.SelectionMode == ChartSelectionModeType.Series)
						{
							if (SeriesIsEqual(this.Chart.SelectedSeries, series))
								isSel = null != selSymStyle;
							else
								isSel = false;
						}
						
						// An index past the invert list, such as the closing radar point, reuses
						// the first point's flag, matching the repeated first point.
						bool inv = (invert != null && (i < invert.Count ? invert[i] : invert[0]));
						if (isSel)
						{
							altSymbolStyle.Fill = selSymStyle.Fill;
							altSymbolStyle.Stroke = selSymStyle.Stroke;
							altSymbolStyle.StrokeThickness = selSymStyle.StrokeThickness;
							altSymbolStyle.StrokePattern = selSymStyle.StrokePattern;
						}
						else if (inv)
						{
							// This writes into a separate style, so later points that are
							// not inverted keep the normal symbol style.
							invSymbolStyle.Fill = altStyle.Fill;
							invSymbolStyle.Stroke = altStyle.Stroke;
							invSymbolStyle.StrokeThickness = altStyle.StrokeThickness;
							invSymbolStyle.StrokePattern = altStyle.StrokePattern;
						}
						SaveSymbolToDraw(engine, x, y, GetSymbolSize(series, i), series.SymbolMarker, series, i, isSel ? altSymbolStyle : (inv ? invSymbolStyle : symbolStyle), plotLines);
						SaveSymbolParameters(_symbolParameters, x, y, series.SymbolSize, true);
					}
					else
					{
						// Points outside the plot area are still stored, with the normal style and
						// needsDisplay false.
						SaveSymbolToDraw(engine, x, y, GetSymbolSize(series, i), series.SymbolMarker, series, i, symbolStyle, plotLines);
						SaveSymbolParameters(_symbolParameters, x, y, series.SymbolSize, false);
					}
				}

				// Step lines hold 2n-1 points, so symbols stored by source index must move to the
				// even positions.
				if ((Flags & PlotterFlags.Step) != 0)
				{
					ConfigureSymbolToDrawForStepChart(len, series, plotLines);
				}
			}

			if (series.HasCustomSymbol)
			{
				((ChartSeries)series).ConfigureRealSymbolEventArgs();
			}
		}

		/// <summary>
		/// Virtual hook for per-point sizes; here every point gets the series size.
		/// </summary>
		protected virtual double GetSymbolSize(IChartSeries series, int i)
		{
			return series.SymbolSize;
		}

		//Save the symbol to chart's <see cref="ChartSeries.PlotElementToDrawList"/> property.
		private void SaveSymbolToDraw(IRenderEngine engine, double x, double y, double sz, ChartMarkerType marker, IChartSeries series, int pointIndex, _Style style, bool isSymbolOnLine)
		{
			SymbolToDraw symbolToDraw = new SymbolToDraw(x, y, style, pointIndex, false);
			symbolToDraw.symbolSize = sz;
			symbolToDraw.marker = marker;

			// add symbol to series' plot element list
			List<PlotElementToDraw> plotEleList = ((ChartSeries)series).PlotElementToDrawList;
			// A symbol on a line goes into the line's array at its point index. The array is
			// reallocated to the line's point count when missing or of another length. Without a
			// line element the symbol is not stored.
			if (isSymbolOnLine)
			{
				if (plotEleList.Count < 1) return;
				LineToDraw lineToDraw = (LineToDraw)plotEleList[0];
				if (lineToDraw.symbolsToDraw == null || lineToDraw.symbolsToDraw.Length != lineToDraw.xs.Length)
					lineToDraw.symbolsToDraw = new SymbolToDraw[lineToDraw.xs.Length];
				lineToDraw.symbolsToDraw[pointIndex] = symbolToDraw;
			}
			else
				plotEleList.Add(symbolToDraw);
		}

		private void SaveSymbolParameters(List<object[]> symbolParameters, double x, double y, double symbolSize, bool needsDisplay)
		{
			// Entries are x, y, the size twice and whether the point lies in the plot area.
			object[] result = new object[5];
			result[0] = x;
			result[1] = y;
			result[2] = symbolSize;
			result[3] = symbolSize;
			result[4] = needsDisplay;
			symbolParameters.Add(result);
		}

		private void ConfigureSymbolToDrawForStepChart(int len, IChartSeries series, bool isSymbolOnLine)
		{
			List<PlotElementToDraw> plotElementList = ((ChartSeries)series).PlotElementToDrawList;
			if (isSymbolOnLine)
			{
				// Example with len 3: the step line has 5 points, and symbols s0, s1, s2 at
				// positions 0..2 become s0, null, s1, null, s2. Each symbol then sits on an
				// original point and the corners get none.
				LineToDraw lineToDraw = (LineToDraw)plotElementList[0];
				List<SymbolToDraw> symbolToDrawList = lineToDraw.symbolsToDraw.ToList();
				//The count of '_steps' is (2*len)-1, and the symbolToDrawList is equal to '_steps', so remove useless symbol
				//when step to Line/ScatterLine/Area chart.
				if (symbolToDrawList.Count > len)
					symbolToDrawList.RemoveRange(len, symbolToDrawList.Count - len);

				List<SymbolToDraw> renewSymbolToDraw = new List<SymbolToDraw>();
				for (int i = 0; i < len; i++)
				{
					renewSymbolToDraw.Add(symbolToDrawList[i]);
					if (i < len - 1)
						renewSymbolToDraw.Add(null);
				}
				for (int i = 0; i < renewSymbolToDraw.Count; i++)
				{
					lineToDraw.symbolsToDraw[i] = renewSymbolToDraw[i];
				}
			}
		}

		private bool IsValid(double x, double y, _Rect prect)
		{
			return DataUtils.IsValid(x) && DataUtils.IsValid(y) &&
				(int)prect.Left <= (int)x && (int)prect.Right >= (int)x &&
				(int)prect.Top <= (int)y && (int)prect.Bottom >= (int)y;
		}

		//Save all kinds of chart's plot element to chart's <see cref="ChartSeries.PlotElementToDrawList"/> property.
		private void SaveElementToDraw(IRenderEngine engine, IList<double> xs, IList<double> ys, IChartSeries series,
			_Style style, double baseLine)
		{
			// Empty point lists store nothing.
			if (xs.Count < 1)
				return;

			// During point or series update animations the existing first element is reused and
			// only its arrays are replaced. Otherwise a new element is appended.
			bool userCreateAnimation = ((FlexChart)this.Chart).animationProcessType == AnimationProcessType.Update_Point
				|| ((FlexChart)this.Chart).animationProcessType == AnimationProcessType.Update_Series;
			LineToDraw lineToDraw = null;
			bool isSplineArea = (Flags & PlotterFlags.Splines) != 0;

			List<double> splineXS = null, splineYS = null;
			if (isSplineArea)
				ConvertToSplinesArray(xs.ToList(), ys.ToList(), out splineXS, out splineYS);

			List<PlotElementToDraw> plotElementList = ((ChartSeries)series).PlotElementToDrawList;

			if (userCreateAnimation && plotElementList.Count > 0)
			{
				//Update point only.
				lineToDraw = (LineToDraw)plotElementList[0];
				lineToDraw.xs = xs.ToArray();
				lineToDraw.ys = ys.ToArray();
				if (isSplineArea)
				{
					SplineToDraw splineToDraw = (SplineToDraw)lineToDraw;
					splineToDraw.splineXS = splineXS.ToArray();
					splineToDraw.splineYS = splineYS.ToArray();
				}
				else if ((Flags & PlotterFlags.Step) != 0)
				{
					List<double> stepXs, stepYs;
					UpdatePlotterStep(xs, ys, out stepXs, out stepYs);
					lineToDraw.xs = stepXs.ToArray();
					lineToDraw.ys = stepYs.ToArray();
				}
			}
			else
			{
				// Splines keep both the raw pixel points and the smoothed points.
				if (isSplineArea)
					lineToDraw = new SplineToDraw(xs.ToArray(), ys.ToArray(), splineXS.ToArray(), splineYS.ToArray(), style);
				else if ((Flags & PlotterFlags.Step) != 0)
				{
					List<double> stepXs, stepYs;
					UpdatePlotterStep(xs, ys, out stepXs, out stepYs);
					lineToDraw = new LineToDraw(stepXs.ToArray(), stepYs.ToArray(), style);
				}
				else
					lineToDraw = new LineToDraw(xs.ToArray(), ys.ToArray(), style);

				// New elements record the baseline and whether the X axis is reversed.
				lineToDraw.baseLine = baseLine;
				lineToDraw.isAxisXReverted = this.Chart.AxisX.Reversed;
				plotElementList.Add(lineToDraw);
			}
		}

		/// <summary>
		/// Inserts a corner between each pair of points: horizontal then vertical normally,
		/// vertical then horizontal when rotated. Example: (0,10) and (5,20) give (0,10), (5,10),
		/// (5,20); n points give 2n-1.
		/// </summary>
		private void UpdatePlotterStep(IList<double> xs, IList<double> ys, out List<double> stepXs, out List<double> stepYs)
		{
			stepXs = new List<double>();
			stepYs = new List<double>();
			for (int i = 0; i < xs.Count; i++)
			{
				stepXs.Add(xs.ElementAt(i));
				stepYs.Add(ys.ElementAt(i));
				if (i < xs.Count - 1)
				{
					if (this._chart.IsRotated())
					{
						stepXs.Add(xs.ElementAt(i));
						stepYs.Add(ys.ElementAt(i + 1));
					}
					else
					{
						stepXs.Add(xs.ElementAt(i + 1));
						stepYs.Add(ys.ElementAt(i));
					}
				}
			}
		}

		private void ConvertToSplinesArray(List<double> xs, List<double> ys,
			out List<double> newXS, out List<double> newYS)
		{
			// Both lists are split with the same call so the x and y runs line up, and each run is
			// smoothed separately.
			List<List<double>> xLists = SplitListByNullDatas(xs, 1);
			List<List<double>> yLists = SplitListByNullDatas(ys, 1);

			newXS = new List<double>();
			newYS = new List<double>();

			for (int i = 0; i < xLists.Count; i++)
			{
				Spline.SplineResult res = Spline.ConvertToSpline(xLists[i], yLists[i]);

				// do  not throw exception from library.
				// if library is used by user, user would ignore the exception, then the splines would be wrong
				// just return a array without the splined array

				if (res == null)
				{
					// When the spline routine returns null, the run's raw points are used instead.
					newXS.AddRange(xLists[i]);
					newYS.AddRange(yLists[i]);
				}
				else
				{
					newXS.AddRange(res.Xs);
					newYS.AddRange(res.Ys);
				}

				// A NaN pair between runs keeps the gaps in the smoothed output.
				if (i != xLists.Count - 1)
				{
					newXS.Add(Double.NaN);
					newYS.Add(Double.NaN);
				}
			}
		}
	}
}
