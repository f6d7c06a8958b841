/*
 * Draws a series as a polyline, spline or step line with optional point symbols, chosen by Flags,
 * and adds hit areas for points and line runs. PlotSeries first converts each data point to
 * pixels, applying stacking and rotation, and collects the results in xs and ys. An invalid point
 * adds a NaN placeholder unless nulls are interpolated. PlotSeries then draws the lines in runs
 * split at those placeholders through DrawLines. Finally it draws symbols over the same
 * coordinates with DrawSymbol or DrawCustomSymbol. AdjustLimits adds spline padding before the
 * base limits are applied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SmartAssembly.Attributes;

namespace DorviRo.Plotters
{
	[DoNotObfuscateType]
	class LinePlotter : BasePlotter
	{

		public LinePlotter(IChart chart, DataInfo info)
			: base(chart, info)
		{ }

		/// <summary>
		/// Pads the value side of the limits by 10% at each end on a linear axis, leaving room for
		/// spline curves that can pass beyond the data points. For example, Top 0 and Bottom 100
		/// become -10 and 110. A rotated chart pads Left and Width instead, and a log axis is left
		/// unchanged.
		/// </summary>
		public _Rect AdjustSplineLimits(_Rect plotRect)
		{
			if (this._chart.IsRotated())
			{
				if (double.IsNaN(_chart.AxisX.LogBase))
				{
					double y1 = plotRect.Left;
					double y2 = plotRect.Right;
					var offset = 0.1 * (y2 - y1);

					y1 -= offset;
					y2 += offset;

					plotRect.Left = y1;
					plotRect.Width = y2 - y1;
				}
			}
			else
			{
				if (double.IsNaN(_chart.AxisY.LogBase))
				{
					double y1 = plotRect.Top;
					double y2 = plotRect.Bottom;
					var offset = 0.1 * (y2 - y1);

					y1 -= offset;
					y2 += offset;

					plotRect.Top = y1;
					plotRect.Height = y2 - y1;
				}
			}
			return plotRect;
		}

		public override _Rect AdjustLimits(_Rect plotRect)
		{
			if ((Flags & PlotterFlags.Splines) != 0)
				plotRect = AdjustSplineLimits(plotRect);

			return base.AdjustLimits(plotRect);
		}

		public override void PlotSeries(IRenderEngine engine, ISeries series)
		{
			IAxis axisx = GetAxisX(series);
			IAxis axisy = GetAxisY(series);

			Func<double, double, double> xconv = GetConvertFuncX(axisx, axisy);
			Func<double,double, double> yconv = GetConvertFuncY(axisx, axisy);

			int idx = Chart.Series.IndexOf(series);
			var prect = GetClipRect(axisx, axisy);

			var xvals = series.GetValues(0);
			var yvals = series.GetValues(1);

			if (xvals == null)
				return;

			var style = GetStyle(series);
			var symStyle = ((IStyleProvider)series).GetStyle("Symbol");
			var altStyle = ((IStyleProvider)series).GetStyle("AltStyle");
			int selIdx = Chart.SelectedSeries == series ? Chart.SelectedIndex : -1;
			var symStyle2 = GetSelectedSymStyle(series);
			if (symStyle2 != null && symStyle2.Fill == null)
				symStyle2.Fill = this._chart.GetColor(idx);

			int n = xvals.Length;

			// Without a second value array, each point's x is its index, and the zero-filled array
			// is never read.
			bool custom = yvals != null; 
			if (!custom)
			{
				yvals = new double[n];
			}
			else
			{
				n = Math.Min(n, yvals.Length);
			}

			// An empty series draws nothing and adds no hit areas.
			if (n == 0)
				return;

			double size = series.SymbolSize;


			bool symbols = (Flags & PlotterFlags.Symbols) != 0;
			bool lines = (Flags & PlotterFlags.Lines) != 0;
			var stroke = style.Stroke;
			var fill = style.Fill;

			// no style
			if (stroke == null && fill == null)
				stroke = fill = _chart.GetColor(idx);

			// inside stroke if 'not selected'
			else if (fill == null && IsSelected(series))
			{
				fill = this._chart.GetColor(idx);
				fill = AddTransparency(fill);
			}

			// Symbols use their own stroke and fill when set, and otherwise fall back to the
			// line's colors.
			var stroke2 = symStyle.Stroke;
			if (stroke2 == null)
				stroke2 = stroke;
			var fill2 = symStyle.Fill;
			if (fill2 == null)
				fill2 = fill;


			engine.SetStroke(stroke);
			engine.SetStrokeThickness(style.StrokeThickness);
			engine.SetStrokePattern(style.StrokePattern);

			var xs = new List<double>();
			var ys = new List<double>();
			// negativeYs runs in step with xs and marks points whose raw value is negative, for
			// alt-styled symbols. It exists only when there is an alt style and symbols are on.
			List<bool> negativeYs = null;
			if (altStyle != null && symbols)
				negativeYs = new List<bool>();

			bool rotated = this.Chart.IsRotated();
			bool polar = (this.Chart is IRadarChart);
			var stacking = this.Chart.Stacking;
			bool stacked = stacking != Stacking.None;
			bool pc100 = stacking == Stacking.Stacked100pc;
			if (series.ChartType != null)
			{
				// A series with its own chart type is never stacked, whatever the chart's stacking
				// setting.
				stacked = pc100 = false;
			}
			bool interpolateNulls = this.GetOption<bool>("InterpolateNulls");

			bool isInvalid = false;

			bool hasCustomSymbol = series.HasCustomSymbol;

			for (int i = 0; i < n; i++)
			{
				double x = custom ? yvals[i] : i,
					y = xvals[i];

				if (DataUtils.IsValid(x, y))
				{
					DataPoint hitTag;
					// stacked charts: accumulate pos and neg values separately, see #79367
					if (stacked)
					{
						// Under 100% stacking each value becomes its share of the absolute sum at
						// x; values 30 and -10 at one x give 0.75 and -0.25.
						if (pc100)
						{
							double sum = _dataInfo.getStackedAbsSum(x);
							y /= sum;
						}
						// The running totals are keyed by x, so values 2 and then 3 at the same x
						// plot at 2 and 5.
						if (y >= 0)
						{
							double dy = 0;
							stackPos.TryGetValue(x, out dy);
							y = stackPos[x] = dy + y;
						}
						else
						{
							double dy = 0;
							stackNeg.TryGetValue(x, out dy);
							y = stackNeg[x] = dy + y;
						}
					}

					// On a rotated chart the value runs along the horizontal axis, so the
					// conversion arguments and the hit tag's pair are swapped.
					if (rotated)
					{
						hitTag = new DataPoint(idx, i, y, x);
						var x1 = xconv(y, x);
						y = yconv(y, x);
						x = x1;
					}
					else
					{
						hitTag = new DataPoint(idx, i, x, y);
						var x1 = x;
						x = xconv(x1, y);
						y = yconv(x1, y);
					}
					if (DataUtils.IsValid(x, y))
					{
						xs.Add(x);
						ys.Add(y);
						if (negativeYs != null)
							negativeYs.Add(xvals[i] < 0);

						bool symbolIsVisible = true;
						// Only in symbols-only mode does each point get its own size from
						// GetSymbolSize; a size of zero or less then adds no hit area.
						if (Flags == PlotterFlags.Symbols)
						{
							size = GetSymbolSize(series, i);
							symbolIsVisible = size > 0;
						}
						if (symbolIsVisible)
						{
							var hitarea = new CircleArea(new _Point(x, y), 0.5 * size);
							hitarea.Tag = hitTag;
							HitTester.Add(hitarea, idx);
						}
					}
					else
					{
						// A point whose pixel conversion fails is treated like invalid data. It
						// leaves a NaN break in the line, or with interpolation it is dropped so
						// its neighbors join.
						isInvalid = true;
						if (!interpolateNulls)
						{
							// one NaN double is enough to distinguish between the null value
							xs.Add(double.NaN);
							ys.Add(double.NaN);
							if (negativeYs != null) negativeYs.Add(false);
						}
					}
				}
				else
				{
					isInvalid = true;
					if (!interpolateNulls)
					{
						// one NaN double is enough to distinguish between the null value
						xs.Add(double.NaN);
						ys.Add(double.NaN);
						if (negativeYs != null) negativeYs.Add(false);
					}
				}
			}

			if (lines)
			{
				engine.SetClipRect(prect);
				// Without interpolation, xs holds exactly one entry per point, so indexes 0 to n-1
				// are in range. Each NaN ends the current run, and a run of fewer than two points
				// is not drawn.
				if (isInvalid && !interpolateNulls)
				{
					// find NaNs and draw by chunks
					List<double> xs1 = new List<double>();
					List<double> ys1 = new List<double>();
					for (int i = 0; i < n; i++)
					{
						if (double.IsNaN(xs[i]))
						{
							if (xs1.Count > 1)
							{
								DrawLines(engine, xs1.ToArray(), ys1.ToArray());
								HitTester.Add(new LinesArea(xs1, ys1), idx);
							}
							xs1.Clear();
							ys1.Clear();
						}
						else
						{
							xs1.Add(xs[i]);
							ys1.Add(ys[i]);
						}
					}
					if (xs1.Count > 1)
					{
						// A radar chart closes the outline by repeating the first point. In the
						// run-by-run case this happens only when the first point is valid, and
						// only the last run gets it.
						if (polar && !double.IsNaN(xs[0]))
						{
							xs1.Add(xs[0]);
							ys1.Add(ys[0]);
						}

						DrawLines(engine, xs1, ys1);
						HitTester.Add(new LinesArea(xs1, ys1), idx);
					}
				}
				else
				{
					if (polar && xs.Count > 0)
					{
						xs.Add(xs[0]);
						ys.Add(ys[0]);
						if (negativeYs != null)
							negativeYs.Add(negativeYs[0]);
					}
					DrawLines(engine, xs, ys);
					HitTester.Add(new LinesArea(xs, ys), idx);
				}
				engine.SetClipRect(null);
			}

			// draw symbols
			engine.SetStrokePattern(null);
			bool hasSym = symbols && size > 0; //bug #79636: Series.SymbolSize > 0
			if (hasCustomSymbol || hasSym)
			{
				engine.SetFill(fill2);
				if (fill == stroke && stroke2 == null) // #79580 bug: acting as marked color series
					engine.SetStroke(0);
				else
					engine.SetStroke(stroke2);
				engine.SetStrokeThickness(symStyle.StrokeThickness);

				// The collected coordinates may include NaN placeholders and the repeated radar
				// point; IsValid skips the placeholders.
				n = Math.Min(xs.Count, ys.Count);

				// include border
				prect = new _Rect(
					prect.Left - 0.001,
					prect.Top - 0.001,
					prect.Width + 0.002,
					prect.Height + 0.002);

				for (int i = 0; i < n; i++)
				{
					double x = xs[i],
						y = ys[i];

					// The base colors are set again for every point, because a selected or
					// alt-styled symbol leaves its fill, stroke and thickness on the engine.
					engine.SetFill(fill2);
					if (fill == stroke && stroke2 == null) // #79580 bug: acting as marked color series
						engine.SetStroke(0);
					else
						engine.SetStroke(stroke2);
					engine.SetStrokeThickness(symStyle.StrokeThickness);

					if (IsValid(x, y, prect))
					{
						if (hasSym)
						{
							bool sel = symStyle2 != null && selIdx == i;
							// An index past the end of negativeYs falls back to its first entry.
							bool altSym = negativeYs != null && (i < negativeYs.Count ? negativeYs[i] : negativeYs[0]);

							if (sel)
							{
								engine.SetFill(symStyle2.Fill);
								engine.SetStroke(symStyle2.Stroke);
								engine.SetStrokeThickness(symStyle2.StrokeThickness);
							}
							else if (altSym)
							{
								engine.SetFill(altStyle.Fill);
								engine.SetStroke(altStyle.Stroke);
								engine.SetStrokeThickness(altStyle.StrokeThickness);
							}

							if (hasCustomSymbol)
							{
								DrawCustomSymbol(engine, series, i, x, y, GetSymbolSize(series, i), series.SymbolMarker);
							}
							else
							{
								DrawSymbol(engine, x, y, GetSymbolSize(series, i), series.SymbolMarker);
							}
						}
						else
						{
							// With no built-in symbol, a custom symbol gets only the two
							// callbacks, and nothing is drawn by default.
							series.OnSymbolRendering(engine, i, x, y);
							series.OnSymbolRendered(engine, i, x, y);
						}
					}
				}
			}
		}

		/// <summary>
		/// Overridable per-point symbol size; here every point uses the series size.
		/// </summary>
		protected virtual double GetSymbolSize(ISeries series, int i)
		{
			return series.SymbolSize;
		}

		/// <summary>
		/// Dot draws an ellipse centered on the point with radius half the size. Box draws a square
		/// of side sz centered on the point. Any other marker draws nothing.
		/// </summary>
		protected void DrawSymbol(IRenderEngine engine, double x, double y, double sz, SymbolMarker marker)
		{
			if (marker == SymbolMarker.Dot)
				engine.DrawEllipse(x, y, 0.5 * sz, 0.5 * sz);
			else if (marker == SymbolMarker.Box)
				engine.DrawRect(x - 0.5 * sz, y - 0.5 * sz, sz, sz);
		}

		/// <summary>
		/// OnSymbolRendering's result decides whether the default marker is drawn, and
		/// OnSymbolRendered runs in both cases.
		/// </summary>
		private void DrawCustomSymbol(IRenderEngine engine, ISeries series, int i, double x, double y, double sz, SymbolMarker marker)
		{
			if (series.OnSymbolRendering(engine, i, x, y))
				DrawSymbol(engine, x, y, sz, marker);
			series.OnSymbolRendered(engine, i, x, y);
		}

		/// <summary>
		/// A point must be finite and inside prect, edges included; the 0.001 widening in
		/// PlotSeries keeps points on the clip border.
		/// </summary>
		bool IsValid(double x, double y, _Rect prect)
		{
			return DataUtils.IsValid(x) && DataUtils.IsValid(y)
			&& prect.Left <= x && prect.Right >= x
			&& prect.Top <= y && prect.Bottom >= y;
		}

		/// <summary>
		/// Lists of different lengths, or with fewer than two points, draw nothing. Splines go
		/// through Spline.Calculate, and step mode adds a corner after every point except the last.
		/// </summary>
		void DrawLines(IRenderEngine engine, IList<double> xs, IList<double> ys)
		{
			int c = xs.Count;
			int cys = ys.Count;
			if (c != cys )
				return;

			if (c < 2)
				return;

			if ((Flags & PlotterFlags.Splines) != 0)
			{
				var spline = new Spline(xs.ToArray(), ys.ToArray());
				var result = spline.Calculate();
				engine.DrawLines(result.Xs, result.Ys);

			}
			else if ((Flags & PlotterFlags.Step) != 0)
			{
				var xss = new List<double>();
				var yss = new List<double>();
				// Non-rotated steps turn (0,0),(1,5) into (0,0),(1,0),(1,5), horizontal then
				// vertical; rotated steps give (0,0),(0,5),(1,5).
				for (int i = 0; i < c; i++)
				{
					xss.Add(xs.ElementAt(i));
					yss.Add(ys.ElementAt(i));
					if (i < c - 1)
                    {
						if (this._chart.IsRotated())
                        {
							xss.Add(xs.ElementAt(i));
							yss.Add(ys.ElementAt(i + 1));
						}
						else
						{
							xss.Add(xs.ElementAt(i + 1));
							yss.Add(ys.ElementAt(i));
						}
					}

				}
				engine.DrawLines(xss.ToArray(), yss.ToArray());
			}
			else
				engine.DrawLines(xs.ToArray(), ys.ToArray());
		}   
	}
}
