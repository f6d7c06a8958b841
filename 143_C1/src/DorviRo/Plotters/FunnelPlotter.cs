/*
 * Lays out a funnel chart from the first series' values and adds a hit area for each drawn
 * segment. AdjustLimits returns the raw data bounds, swapped on a rotated chart. PlotSeries reads
 * the neck and funnel type options, then takes one of two paths. It either stacks centered
 * rectangles whose widths scale with each value, or splits the funnel's total area among the
 * values in proportion and cuts the outline top-down into trapezoids and neck rectangles.
 * GetTrapezoidOffsetY and GetTrapezoidArea convert between area and height, and SetStyle sets each
 * segment's colors before it is drawn.
 */
using System;
using System.Linq;

namespace DorviRo.Plotters
{
	class FunnelPlotter : ColumnPlotter
	{
		/// <summary>
		/// Create a FunnelPlotter.
		/// </summary>
		public FunnelPlotter(IChart chart, DataInfo dataInfo)
			: base(chart, dataInfo)
		{ }
		
		public override _Rect AdjustLimits(_Rect plotRect)
		{
			var info = _dataInfo;
			double minx = info.getMinX();
			double miny = info.getMinY();
			double maxx = info.getMaxX();
			double maxy = info.getMaxY();

			// A rotated chart swaps the axes, so the x and y extents trade places in the returned
			// rectangle.
			if (!Chart.IsRotated())
				return new _Rect(minx, miny, maxx - minx, maxy - miny);
			else
				return new _Rect(miny, minx, maxy - miny, maxx - minx);
		}
		
		public override void PlotSeries(IRenderEngine engine, ISeries series)
		{
			int sidx = Chart.Series.IndexOf(series);
			if (sidx > 0) // draw on first series only
				return;

			Chart.GetOption("Neck");
			var xvals = series.GetValues(0);
			var yvals = series.GetValues(1);
			var pr = Chart.GetPlotRect();
			double neckWidth = GetOption<double>("FunnelNeckWidth");
			// Both neck fractions are clamped to the range 0 to 1; for example 1.4 becomes 1 and
			// -0.2 becomes 0.
			neckWidth = Math.Max(Math.Min(1, neckWidth), 0);
			double neckHeight = GetOption<double>("FunnelNeckHeight");
			neckHeight = Math.Max(Math.Min(1, neckHeight), 0);
			FunnelChartType type = (FunnelChartType)this.Chart.GetOption("FunnelType");
			double width = neckWidth * pr.Width;
			// Left, Top, Width, Height of funnel.
			double L = pr.Left;
			double T = pr.Top;
			double W = pr.Width;
			double H = pr.Height;
			double range = 0;
			double offxNeckTurningPointX = 0;
			double offxNeckTurningPointY = 0;
			if (xvals == null)
				return;
			// A zero neck width becomes 1, because segment areas are later divided by width to get
			// rectangle heights.
			width = width != 0 ? width : 1;
			int nn = xvals.Length;
			if (yvals != null)
				nn = Math.Min(nn, yvals.Length);
			// range is the sum of the valid values among the first nn entries; each segment's
			// share of the funnel area is its value divided by this sum.
			for (int i = 0; i < nn; i++)
				range += DataUtils.IsValid(xvals[i]) ? xvals[i] : 0;
			int selIdx = this.Chart.SelectedSeries == series ? this.Chart.SelectedIndex : -1;

			var symStyle = GetSelectedSymStyle(series);
			var altStyle = ((IStyleProvider)series).GetStyle("AltStyle");
			var style = GetStyle(series);

			if (type == FunnelChartType.Rectangle)
			{
				// Every point gets 1/nn of the plot height, but T advances only for valid points.
				// width tracks the previous segment's width and starts at the full plot width.
				H = H / nn;
				width = W;
				double? magnifyRatio = null;
				for (int i = 0; i < nn; i++)
				{
					double datax = yvals != null ? yvals[i] : i;
					double datay = xvals[i];
					this.SetStyle(engine, style, symStyle, altStyle, datay, i, selIdx);
					if (DataUtils.IsValid(datax) && DataUtils.IsValid(datay))
					{
						if (magnifyRatio == null)
						{
							var max = xvals.Max();
							// Scales values so the largest one spans the full plot width; W = 200
							// and a maximum of 50 give a ratio of 4, so a value of 25 is drawn 100
							// wide.
							magnifyRatio = W / max;
						}
						IHitArea hitArea;
						double currWidth = magnifyRatio.Value * datay;
						// Centers each segment under the one before it: with a previous width of
						// 200 and a current width of 100, L moves right by 50.
						L = L + (width - currWidth) / 2;
						engine.DrawRect(L, T, currWidth, H);
						hitArea = new FunnelSegment(new _Point(L, T), currWidth, H, (currWidth), H);
						T = T + H;
						width = currWidth;
						hitArea.Tag = new DataPoint(sidx, i, datax, datay);
						this.HitTester.Add(hitArea, sidx);
					}
				}
				return;
			}
			else
			{
				// The neck turning point is where the sloped sides meet the neck. With Left 0,
				// Width 200, Top 0, Height 100 and both neck fractions 0.5, it is at (50, 50).
				offxNeckTurningPointX = pr.Left + pr.Width * (1 - neckWidth) / 2;
				offxNeckTurningPointY = pr.Top + pr.Height * (1 - neckHeight);
				// angle is the horizontal inset on each side per unit of height; the example gives
				// 50 / 50 = 1.
				double angle = (1 - neckWidth) * pr.Width / 2 / (pr.Height * (1 - neckHeight));
				// A cone of zero height, from a neck height of 1 or an empty plot, gives NaN or
				// infinity. Drawing then starts at the neck with W equal to the neck width, so
				// every segment takes the rectangle branch.
				if (double.IsNaN(angle) || double.IsInfinity(angle))
				{
					W = width;
					L = offxNeckTurningPointX;
					T = offxNeckTurningPointY;
				}
				// The total funnel area is a neck-wide band over the full height plus the two side
				// triangles; the example gives 200*0.5*100 + 50*50 = 12500.
				double totalArea = pr.Width * neckWidth * pr.Height + ((pr.Width * (1 - neckWidth)) / 2) * pr.Height * (1 - neckHeight);
				for (int i = 0; i < nn; i++)
				{
					double datax = yvals != null ? yvals[i] : i;
					double datay = xvals[i];
					double[] xs = null, ys = null;
					this.SetStyle(engine, style, symStyle, altStyle, datay, i, selIdx);
					if (DataUtils.IsValid(datax) && DataUtils.IsValid(datay))
					{
						IHitArea area;
						var area1 = totalArea * datay / range;
						double height = 0;
						// While the current top width is still wider than the neck, the segment
						// lies in the sloped part.
						if (W > width)
						{
							height = GetTrapezoidOffsetY(W, area1, angle);
							// A segment that ends above the neck is a plain trapezoid, and W
							// shrinks by offx on each side for the next segment.
							if (T + height < offxNeckTurningPointY)
							{
								double offx = angle * height;
								xs = new double[] { L, L + offx, L + W - offx, L + W };
								ys = new double[] { T, T + height, T + height, T };
								area = new FunnelSegment(new _Point(L, T), W, height, W - offx - offx, 0);
								W = W - 2 * offx;
								L += offx;
								T += height;
							}
							else
							{
								//Second stage,Rectangle Shaped
								height = offxNeckTurningPointY - T;//in this Height is the actual height of trapezoid
								double offx = angle * height;
								// The segment crosses the neck. The trapezoid down to the turning
								// point uses part of its area, and the rest becomes a neck-wide
								// rectangle of height remaining area / width, drawn together as
								// one six-point outline. In the example, a share of 7500 starting
								// 29.29 down with W 141.42 uses 2500 in a trapezoid 20.71 high,
								// leaving a rectangle 50 high.
								area1 = area1 - GetTrapezoidArea(W, angle, height);
								double newHeight = area1 / width;
								xs = new double[] { L, L + offx, L + offx, L + offx + width, L + offx + width, L + W };
								ys = new double[] { T, T + height, T + height + newHeight, T + height + newHeight, T + height, T };
								area = new FunnelSegment(new _Point(L, T), W, height + newHeight, width, newHeight);
								W = width;
								L = L + offx;
								T = T + height + newHeight;
							}
							engine.DrawPolygon(xs, ys);
						}
						else
						{
							// Inside the neck, a segment is a neck-wide rectangle whose height is
							// its area divided by the neck width.
							double newHeight = area1 / width;
							engine.DrawRect(L, T, W, newHeight);
							area = new FunnelSegment(new _Point(L, T), width, newHeight, width, newHeight);
							T = T + newHeight;
						}
						area.Tag = new DataPoint(sidx, i, datax, datay);
						this.HitTester.Add(area, sidx);
					}
				}
			}
		}

		/// <summary>
		/// Area of a symmetric trapezoid whose sides move in by angle*height: the two side
		/// triangles together give offx*height, plus the middle rectangle. Width 200, angle 1 and
		/// height 50 give 2500 + 5000 = 7500.
		/// </summary>
		double GetTrapezoidArea(double width, double angle, double height)
		{
			double offx = height * angle;
			double area = (offx * height);//triangle1 area
			area = area + (height * (width - (offx * 2)));// rectangle area
			return area;
		}

		/// <summary>
		/// Inverts GetTrapezoidArea by solving area = width*h - angle*h*h for the smaller root. A
		/// negative discriminant, where the area is more than the cone can hold, is clamped to 0,
		/// which gives the height where the sides would meet. Width 200, angle 1 and area 7500 give
		/// 100 - sqrt(10000 - 7500) = 50.
		/// </summary>
		private double GetTrapezoidOffsetY(double width, double area, double angle)
		{
			double d = Math.Pow(width / 2 / angle, 2) - (area / angle);
			return width / 2 / angle - Math.Sqrt(d >= 0 ? d : 0);
		}

		/// <summary>
		/// Stroke and fill come from the style when it sets them, otherwise from the chart palette
		/// by point index, so unstyled segments each get their own color. The selected point's
		/// style, or for a negative value the alt style, then overrides whatever parts it sets.
		/// </summary>
		private void SetStyle(IRenderEngine engine, _Style style, _Style selSymStyle,
			_Style altStyle, double datay, int i, int selIdx)
		{
			object stroke = (style != null && style.Stroke != null) ? style.Stroke : Chart.GetColor(i);
			object fill = (style != null && style.Fill != null) ? style.Fill : Chart.GetColor(i);
			engine.SetStroke(stroke);
			engine.SetFill(fill);
			if (style != null) engine.SetStrokeThickness(style.StrokeThickness);
			if (style != null) engine.SetStrokePattern(style.StrokePattern);

			_Style ss = selSymStyle != null && i == selIdx ? selSymStyle : null;
			if (datay < 0 && ss == null && altStyle != null)
				ss = altStyle;
			if (ss != null)
			{
				if (ss.Stroke != null)
					engine.SetStroke(ss.Stroke);
				if (ss.Fill != null)
					engine.SetFill(ss.Fill);
				engine.SetStrokePattern(ss.StrokePattern);
				engine.SetStrokeThickness(ss.StrokeThickness);
			}
		}
	}
}
