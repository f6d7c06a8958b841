/*
 * Draws histogram and ranged histogram series as bars that run from a baseline origin to each
 * value, and adds each bar as a rectangular hit area. AdjustLimits widens the data range to hold
 * whole bins and the origin, and stores that origin in _origin. PlotSeries reads the stored origin
 * and clamps it to the value axis. PlotSeries has an upright path and a rotated path, which differ
 * in which axis carries the bin positions and which carries the values. Two overridable hooks
 * supply a per-bar origin and style. Bars are drawn through DrawSymbol or, for custom symbols,
 * DrawCustomSymbol with the series callbacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SmartAssembly.Attributes;

namespace DorviRo.Plotters
{
	[DoNotObfuscateType]
	class HistogramPlotter : BasePlotter
	{
		private const double DEFAULT_WIDTH = 1;
		/// <summary>
		/// Baseline value the bars grow from; AdjustLimits writes it and PlotSeries reads it.
		/// </summary>
		private double _origin;

		public HistogramPlotter(IChart chart, DataInfo info)
			: base(chart, info)
		{ }

		public override void Clear()
		{
			base.Clear();
		}

		public override _Rect AdjustLimits(_Rect plotRect)
		{
			IChart chart = Chart;

			double minx = _dataInfo.getMinX();
			double miny = _dataInfo.getMinY();
			double maxx = _dataInfo.getMaxX();
			double maxy = _dataInfo.getMaxY();
			double dx = _dataInfo.getDeltaX();

			// A bin spacing of zero or less falls back to DEFAULT_WIDTH, so the range still covers
			// one bin.
			if (dx <= 0)
				dx = DEFAULT_WIDTH;
			// Histogram bins start at their x value, so only the right side grows. Other types
			// center bins on x, so half a bin is added on each side. For example, minx 0, maxx 4
			// and dx 1 give 0 to 5 for Histogram and -0.5 to 4.5 otherwise.
			double delta = chart.ChartType == ChartType.Histogram ? 0 : 0.5;

			if (chart.IsRotated())
			{
				_origin = double.IsNaN(chart.AxisY.Origin) ? 0 : chart.AxisY.Origin;
				// On a linear value axis the value range is stretched to include the origin, so
				// bars grown from it fit. For example, data from 5 to 9 with origin 0 gives 0 to
				// 9. Log axes are left unchanged.
				if (double.IsNaN(chart.AxisY.LogBase))
				{
					if (_origin > maxy)
						maxy = _origin;
					else if (_origin < miny)
						miny = _origin;
				}
				return new _Rect(miny, minx - delta * dx, maxy - miny, maxx - minx + dx);
			}
			else
			{
				_origin = double.IsNaN(chart.AxisX.Origin) ? 0 : chart.AxisX.Origin;
				if (double.IsNaN(Chart.AxisY.LogBase))
				{
					if (_origin > maxy)
						maxy = _origin;
					else if (_origin < miny)
						miny = _origin;
				}
				return new _Rect(minx - delta * dx, miny, maxx - minx + dx, maxy - miny);
			}
		}

		/// <summary>
		/// Overridable hook for a per-bar baseline; here every bar uses the shared origin.
		/// </summary>
		public virtual double GetSymbolOrigin(ISeries ser, double origin, int i, int len)
		{
			return origin;
		}

		/// <summary>
		/// Overridable hook for a per-bar fill and stroke; null keeps the series colors.
		/// </summary>
		public virtual _Style GetSymbolStyle(ISeries ser, int i, int len)
		{
			return null;
		}

		public override void PlotSeries(IRenderEngine engine, ISeries series)
		{
			ChartType? chartType = series.ChartType == null && Chart != null ? Chart.ChartType : series.ChartType;
			// A series of any other type draws nothing here.
			if (chartType != ChartType.Histogram && chartType != ChartType.RangedHistogram)
				return;
			var histogramSeries = (IHistogramSeries)series;
			double[] xvalues = series.GetValues(1);
			string[] catVals = chartType == ChartType.RangedHistogram ?
				((IRangedHistogramSeries)histogramSeries).GetXLabels() :
				null;
			// A ranged histogram shows its labels on the x axis at each x value. Each x must be
			// distinct, since Dictionary.Add throws on a repeated key, and the label array needs
			// at least as many entries as there are x values.
			if (xvalues != null && xvalues.Length > 0 && catVals != null && catVals.Length > 0)
			{
				var dict = new Dictionary<double, string>();
				for (int i = 0; i < xvalues.Length; i++)
				{
					dict.Add(xvalues[i], catVals[i]);
				}
				(series.AxisX == null ? series.Chart.AxisX : series.AxisX).CustomLabels = dict;
			}
			int pidx = Chart.Series.IndexOf(series);

			// step and width stay 1 for ranged histograms and become BinWidth for plain ones.
			double step = 1;
			IAxis axisx = GetAxisX(series);
			IAxis axisy = GetAxisY(series);

			double width = step;
			var xs = series.GetValues(0);
			var ys = series.GetValues(1);
			if (xs == null)
				return;

			if (chartType == ChartType.Histogram)
			{
				step *= histogramSeries.BinWidth;
				width *= histogramSeries.BinWidth;
			}

			int idx = this.Chart.Series.IndexOf(series);
			var style = this.GetStyle(series);
			var style2 = this.GetSelectedSymStyle(series);
			// Gives the selected-point style the series color when it has no fill, by changing the
			// returned style object itself.
			if (style2 != null && style2.Fill == null)
				style2.Fill = _chart.GetColor(idx);
			var altStyle = ((IStyleProvider)series).GetStyle("AltStyle");
			// selIdx is -1 unless this series is the selected one, so no bar matches it.
			int selIdx = this.Chart.SelectedSeries == series ? this.Chart.SelectedIndex : -1;
			var stroke = style.Stroke;
			var fill = style.Fill;

			// no style
			if (stroke == null && fill == null)
			{
				stroke = fill = _chart.GetColor(idx);
				fill = AddTransparency(fill);
			}

			// inside stroke if 'not selected'
			else if (fill == null && IsSelected(series))
			{
				fill = this._chart.GetColor(idx);
				fill = AddTransparency(fill);
			}

			// n covers only the indexes present in both arrays.
			int n = xs.Length;
			if (ys != null)
				n = Math.Min(n, ys.Length);

			double origin = _origin;
			bool hasCustomSymbol = series.HasCustomSymbol;

			var clipRect = GetClipRect(axisx, axisy);
			// The clip is set once here and cleared after both loops; neither loop returns early,
			// so the reset is reached.
			engine.SetClipRect(clipRect);

			if (!Chart.IsRotated())//default orientation
			{
				// The origin is clamped into the value axis range, so bars start at the visible
				// edge; for example, origin 0 on an axis from 10 to 50 becomes 10.
				if (origin < axisy.GetMin())
					origin = axisy.GetMin();
				else if (origin > axisy.GetMax())
					origin = axisy.GetMax();

			var yconv = axisy.Convert(origin);
			double lefty = axisx.GetMin();
			double righty = axisx.GetMax();
			for (int i = 0; i < n; i++)
			{
				double datax = ys != null ? ys[i] : i;
				double datay = xs[i];

				// Once the hook returns a style, its fill and stroke stay in use for later bars
				// until another style is returned.
				var symbolStyle = GetSymbolStyle(series, i, n);
				if (symbolStyle != null)
				{
					fill = symbolStyle.Fill;
					stroke = symbolStyle.Stroke;
				}
				yconv = axisy.Convert(GetSymbolOrigin(series, origin, i, n));
				engine.SetFill(fill);
				engine.SetStroke(stroke);
				engine.SetStrokeThickness(style.StrokeThickness);
				if (DataUtils.IsValid(datax, datay))
				{
					// Ranged bars are centered on x, so x 3 with step 1 spans 2.5 to 3.5. Plain
					// histogram bars start at x, so BinWidth 2 at x 3 spans 3 to 5.
					double offset = chartType == ChartType.Histogram ?
					0 : -0.5 * step;

					double dataleft = datax + offset;
					double dataright = datax + offset + width;
					// Bars wholly outside the axis range are skipped; partly visible ones are
					// drawn and clipped.
					if (dataleft < lefty && dataright < lefty)
						continue;
					if (dataleft > righty && dataright > righty)
						continue;
					dataleft = axisx.Convert(dataleft);
					dataright = axisx.Convert(dataright);

					if (DataUtils.IsValid(dataleft) && DataUtils.IsValid(dataright))
					{
						var datatopy = axisy.Convert(datay);

						// Min and Abs keep the width and height positive whether the bar rises
						// above the origin line or falls below it.
						_Rect prect = new _Rect(
							Math.Min(dataleft, dataright),
							Math.Min(datatopy, yconv),
							Math.Abs(dataright - dataleft),
							Math.Abs(yconv - datatopy)
						);

						var hitarea = new RectArea(prect);
						// The selected point's style wins. Otherwise a negative value uses the alt
						// style, and null keeps the engine settings already made.
						var pointStyle = style2 != null && i == selIdx ? style2 : null;
						if (altStyle != null && pointStyle == null && datay < 0)
							pointStyle = altStyle;

						if (hasCustomSymbol)
						{
							// The custom symbol is anchored at the middle of the bar's value edge,
							// in pixels.
							DrawCustomSymbol(engine, series, i, dataleft + 0.5 * (dataright - dataleft), datatopy, prect, pointStyle);
						}
						else
						{
							DrawSymbol(engine, prect, pointStyle);
						}
						hitarea.Tag = new DataPoint(pidx, i, datax, datay);
						HitTester.Add(hitarea, pidx);
					}
				}
			}
		}
			else//inverted axes
			{
				// In the rotated path the value axis is horizontal and bins run along the vertical
				// axis. The hit tag stores the value and the position in swapped order to match.
				if (origin < axisx.GetMin())
					origin = axisx.GetMin();
				else if (origin > axisx.GetMax())
					origin = axisx.GetMax();

				double xconv = axisx.Convert(origin);
				double lefty = axisy.GetMin();
				double righty = axisy.GetMax();

				for (int i = 0; i < n; i++)
				{
					double datax = (ys != null ? ys[i] : i);
					double datay = xs[i];

					xconv = axisx.Convert(GetSymbolOrigin(series, origin, i, n));

					var symbolStyle = GetSymbolStyle(series, i, n);
					if (symbolStyle != null)
					{
						fill = symbolStyle.Fill;
						stroke = symbolStyle.Stroke;
					}
					engine.SetFill(fill);
					engine.SetStroke(stroke);
					engine.SetStrokeThickness(style.StrokeThickness);

					if (DataUtils.IsValid(datax, datay))
					{
						double offset = chartType == ChartType.Histogram ? 0 : -0.5 * step;

						double datatop = datax + offset;
						double databottom = datax + offset + width;
						if (datatop < lefty && databottom < lefty)
							continue;
						if (datatop > righty && databottom > righty)
							continue;
						datatop = axisy.Convert(datatop);
						databottom = axisy.Convert(databottom);

						var dataleft = axisx.Convert(datay);

						_Rect prect = new _Rect(
							Math.Min(dataleft, xconv),
							Math.Min(datatop, databottom),
							Math.Abs(xconv - dataleft),
							Math.Abs(databottom - datatop)
						);
						var hitarea = new RectArea(prect);
						var pointStyle = style2 != null && i == selIdx ? style2 : null;
						if (altStyle != null && pointStyle == null && datay < 0)
							pointStyle = altStyle;
						if (hasCustomSymbol)
						{
							DrawCustomSymbol(engine, series, i, dataleft, datatop + 0.5 * (databottom - datatop), prect, pointStyle);
						}
						else
						{
							DrawSymbol(engine, prect, pointStyle);
						}
						hitarea.Tag = new DataPoint(pidx, i, datay, datax);
						HitTester.Add(hitarea, pidx);
					}
				}
			}
			engine.SetClipRect(null);
		}

		// draw symbol
		void DrawSymbol(IRenderEngine engine, _Rect rect, _Style style)
		{
			// A null style keeps the fill, stroke and thickness the caller already set on the
			// engine.
			if (style != null)
			{
				engine.SetStroke(style.Stroke);
				engine.SetFill(style.Fill);
				engine.SetStrokeThickness(style.StrokeThickness);
			}
			engine.DrawRect(rect.Left, rect.Top, rect.Width, rect.Height);
		}

		// draw symbol
		void DrawCustomSymbol(IRenderEngine engine, ISeries series, int i, double x, double y,
			_Rect rect, _Style style)
		{
			if (style != null)
			{
				engine.SetStroke(style.Stroke);
				engine.SetFill(style.Fill);
				engine.SetStrokeThickness(style.StrokeThickness);
			}
			// OnSymbolRendering decides whether the default rectangle is drawn, and
			// OnSymbolRendered is called in both cases.
			if (series.OnSymbolRendering(engine, i, x, y))
				engine.DrawRect(rect.Left, rect.Top, rect.Width, rect.Height);
			series.OnSymbolRendered(engine, i, x, y);
		}
	}
}
