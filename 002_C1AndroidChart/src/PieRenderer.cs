/*
 * Lays out and builds a pie or donut chart. RenderChart takes the header, footer and legend out of
 * the view and reserves a margin for outside labels. RenderData then finds the center and radius,
 * and RenderSlices turns each valid value into a PieSegment or DonutSegment stored in _areas. The
 * label methods place text from each stored segment's center, radius and angle, and HitTest
 * searches the same list. Because RenderData clears and refills _areas, labels and hit tests must
 * run after a render. The outside-label margin is measured from the segments left by the previous
 * render.
 */
using C1.Android.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Widget;

namespace C1.Android.Chart
{
	/// <summary>
	/// Per-chart render state; _areas is the hand-off between slice layout, label placement and
	/// hit-testing.
	/// </summary>
	internal class PieRenderer : ChartRendererBase
	{
		/// <summary>
		/// plotterRect is the whole view and clipHeaderRect is what remains below the header;
		/// DrawTitleAndLegend draws the header and footer in them. ClipMarginRect is the rectangle
		/// framed by the "Plot" style.
		/// </summary>
		_Rect plotterRect, clipHeaderRect, ClipMarginRect;

		protected IPieChart _chart;
		/// <summary>
		/// Set only when RenderData runs with a positive sum.
		/// </summary>
		internal _Point _center;

		/// <summary>
		/// Mid angle of each rendered slice in radians, appended by RenderSlice and cleared by
		/// RenderData.
		/// </summary>
		private List<double> _angles = new List<double>();

		/// <summary>
		/// One segment per valid value in value order, except that the selected slice is appended
		/// last. The value index is therefore in Tag, not in the list position.
		/// </summary>
		private List<IHitArea> _areas = new List<IHitArea>();
		internal List<IHitArea> Areas
		{
			get { return _areas; }
		}

		private _Rect _plotRect;
		internal _Rect PlotRect
		{
			get { return _plotRect; }
		}

		internal List<PieSegment> AnimationSegements = new List<PieSegment>();
		private double _radius;
		internal double animationAngle = double.NaN;
		/// <summary>
		/// Measured size of each custom label view, kept parallel to the FlexPie
		/// DataLabelArgsCache; filled only while that cache is being built.
		/// </summary>
		private List<C1Size> _sizes = new List<C1Size>();

		public PieRenderer(IPieChart chart)
		{
			_chartBase = _chart = chart;
		}

		ChartRenderEngine _engine;
		/// <summary>
		/// Creates its own engine bound to the FlexPie canvas on first use, then rebuilds the
		/// segments inside the _plotRect saved by the last RenderChart.
		/// </summary>
		internal void UpdateRenderData()
		{
			if (_engine == null)
			{
				_engine = new ChartRenderEngine(false);
				_engine.SetCanvas((FrameLayout)((FlexPie)_chart)._canvas);
			}
			RenderData(_engine, _plotRect);
		}

		/// <summary>
		/// Order matters: RenderChart computes the rectangles and the legend layout that
		/// DrawTitleAndLegend reads.
		/// </summary>
		public override void Render(IChartBase chart, C1.Android.Core.IRenderEngine engine, AnimationManager animationManager, double width, double height)
		{
			RenderChart(chart, engine, animationManager, width, height);
			DrawTitleAndLegend((IPieChart)chart, engine, width, height);
		}

		void RenderChart(IChartBase chart, C1.Android.Core.IRenderEngine engine, AnimationManager animationManager, double width, double height)
		{
			// With no size nothing is laid out, and the rectangles from the previous render stay
			// in place.
			if (width == 0 || height == 0)
				return;

			_Rect r = new _Rect(0, 0, width, height);
			this.plotterRect = new _Rect(r.Left, r.Top, r.Width, r.Height);
			// Each clip returns the space left over. The area after the header is saved so the
			// footer's title is placed within it.
			r = ClipHeaderAndFooterRect(engine, r, _chart.Header, false);
			this.clipHeaderRect = new _Rect(r.Left, r.Top, r.Width, r.Height);
			r = ClipHeaderAndFooterRect(engine, r, _chart.Footer, true);

			var lgnd = this._chart.Legend;
			// Returns the space left after the legend; the legend's own position and rectangle are
			// used later by DrawTitleAndLegend and HitTest.
			r = MeasureLegend(engine, lgnd, r);

			if (r.Height < 0 || r.Width < 0)
				return;

			var dl = this._chart.DataLabel;
			var hasDataLabels = (dl != null && !string.IsNullOrEmpty(dl.Content));
			var w = 0;
			var offset = 10; // labels default offset
			// Outside labels need room around the pie. Their width is estimated from one sample
			// label: the first segment's resolved text, or the first name if nothing is rendered
			// yet. For example, text 40 wide with default offset 10 and dl.Offset 5 gives w = 55.
			if (hasDataLabels && dl.Position == PieLabelPosition.Outside)
			{
				var size = new C1Size();
				if (_areas.Count > 0)
				{
					PieSegment seg = (PieSegment)_areas[0];
					// Builds a point on the first segment's rim so the keywords resolve against
					// that segment's value index.
					_Point pt = new _Point(seg.Center.X + seg.Radius * Math.Cos(seg.Angle),
											seg.Center.Y + seg.Radius * Math.Sin(seg.Angle));
					var hti = new ChartHitTestInfo(_chart, pt);
					hti.SetData(null, (int)seg.Tag);
					var ky = new Keywords(hti);
					var tt = ky.Replace(dl.Content);

					size = engine.MeasureString(tt);
				}
				else if (((FlexPie)_chart)._names.Length > 0)
				{
					var name = ((FlexPie)_chart)._names[0];
					size = engine.MeasureString(name);
				}

				w += (int)size.Width + offset;
				if (dl.Offset > 0)
				{
					w += (int)dl.Offset;
				}
			}

			// Without outside labels, w is 0 and a fixed 20-pixel margin is used.
			int margin = w > 0 ? w : 20;
			var mr = new _Margin()
			{
				Left = w,
				Top = w,
				Right = w,
				Bottom = w
			};

			// Insets by w on each side; newRect below insets by margin again. With w = 55 the pie
			// therefore sits 110 pixels in from r's edges on every side.
			r = mr.Apply(r);

			var style = _chart.GetStyle("Plot");

			// cw is usually negative, so the bordered rectangle sits inside r. With thickness 2
			// and margin 20, cw = -18 and the border lies 2 pixels outside the pie's rectangle.
			double cw = style != null ? style.StrokeThickness - margin : -margin;

			ClipMarginRect = new _Rect(r.Left - cw,
								r.Top - cw, r.Width + 2 * cw, r.Height + 2 * cw);

			// Raised before any slice geometry is computed for this pass.
			_chart.OnRendering(engine, width, height);

			_Rect newRect = new _Rect(r.Left + margin,
											r.Top + margin,
											r.Width - 2 * margin,
											r.Height - 2 * margin);

			RenderData((ChartRenderEngine)engine, newRect);

			// Spans from the origin to r's bottom-right corner; HitTest uses it to detect
			// plot-area hits, and UpdateRenderData reuses it.
			this._plotRect = new _Rect(0, 0, r.Width + r.Left, r.Top + r.Height);
		}

		private void DrawTitleAndLegend(IPieChart chart, C1.Android.Core.IRenderEngine engine, double w, double h)
		{
			DrawTitle(engine, plotterRect, _chart.Header, false);
			DrawTitle(engine, clipHeaderRect, _chart.Footer, true);

			var style = _chart.GetStyle("Plot");
			if (style != null)
			{
				if (style.Stroke != null)
					engine.SetStroke(style.Stroke);
				if (style.StrokePattern != null)
					engine.SetStrokePattern(style.StrokePattern);
				engine.SetStrokeThickness(style.StrokeThickness);

				// Stroke thickness is applied in any case, but the rectangle is drawn only when
				// the style has a stroke or a fill.
				if (style.Stroke != null || style.Fill != null)
				{
					engine.SetFill(style.Fill);
					engine.DrawRect(ClipMarginRect.Left,
						ClipMarginRect.Top, ClipMarginRect.Width, ClipMarginRect.Height);
				}
			}

			var legend = this._chart.Legend;
			if (legend.Position != ChartPositionType.None)
			{
				legend.Render(engine, _legendPosition, _legendRect);
			}
		}


		/// <summary>
		/// Does not draw text. For each segment it computes an anchor point and alignments, raises
		/// the data-label-loading event once per label, and caches the event args. Under Hide
		/// overlapping it marks labels that do not fit by setting PieLabelPosition to None.
		/// </summary>
		public void RenderCustomDataLabels(C1.Android.Core.IRenderEngine engine)
		{
			int n = _areas.Count;
			var dl = this._chart.DataLabel;
			PieLabelPosition pos = dl.Position;
			int offset0 = 2; // labels offset from border
			bool hasLine = dl.ConnectingLine;
			int offset = dl.Offset;
			// A connecting line needs a gap, so a zero offset becomes 8.
			if (hasLine && offset == 0)
				offset = 8;

			// This cache lives on the chart, so it outlives individual render passes.
			var dataLabels = ((FlexPie)this._chart).DataLabelArgsCache;

			for (var i = 0; i < n; i++)
			{
				var seg = (PieSegment)_areas[i];
				if (seg == null)
					continue;

				double r = seg.Radius;
				double angle = seg.Angle;
				int vAlign = 1, hAlign = 1;
				// Center labels sit midway between the inner and outer radius. With Radius 100 and
				// InnerRadius 40, r = 100 * 0.5 * 1.4 = 70.
				if (pos == PieLabelPosition.Center)
				{
					var ds = seg as DonutSegment;
					r *= 0.5 * (1 + (ds == null ? 0 : ds.InnerRadius) / seg.Radius);
				}
				else
				{
					// Alignment depends on the clamped angle in degrees. Within 10 degrees of an
					// axis the label is centered on the other axis; in between it is
					// corner-aligned. At 0 degrees hAlign is 0 and vAlign is 1. For Inside both
					// values are mirrored, so the text extends toward the center.
					angle = MathUtils.ClampAngle(angle);
					if (angle <= -170 || angle >= 170)
					{
						hAlign = 2;
						vAlign = 1;
					}
					else if (angle >= -100 && angle <= -80)
					{
						hAlign = 1;
						vAlign = 2;
					}
					else if (angle >= -10 && angle <= 10)
					{
						hAlign = 0;
						vAlign = 1;
					}
					else if (angle >= 80 && angle <= 100)
					{
						hAlign = 1;
						vAlign = 0;
					}
					else if (-180 < angle && angle < -90)
					{
						hAlign = 2;
						vAlign = 2;
					}
					else if (-90 <= angle && angle < 0)
					{
						hAlign = 0;
						vAlign = 2;
					}
					else if (0 < angle && angle < 90)
					{
						hAlign = 0;
						vAlign = 0;
					}
					else if (90 < angle && angle < 180)
					{
						hAlign = 2;
						vAlign = 0;
					}

					if (pos == PieLabelPosition.Inside)
					{
						hAlign = 2 - hAlign;
						vAlign = 2 - vAlign;
					}
				}
				// Everything below works in radians.
				angle *= MathUtils.ToRadians;

				double r1 = r;
				if (pos == PieLabelPosition.Outside)
				{
					r1 += offset;
				}
				else if (pos == PieLabelPosition.Inside)
				{
					r1 -= offset;
				}

				_Point pt = new _Point(
					seg.Center.X + r1 * Math.Cos(angle),
					seg.Center.Y + r1 * Math.Sin(angle));

				// With a border, the anchor moves 2 pixels away from the aligned side so the
				// border does not touch the segment.
				if (dl.Border && pos != PieLabelPosition.Center)
				{
					if (hAlign == 0)
						pt.X += offset0;
					else if (hAlign == 2)
						pt.X -= offset0;

					if (vAlign == 0)
						pt.Y += offset0;
					else if (vAlign == 2)
						pt.Y -= offset0;
				}

				var hti = new ChartHitTestInfo(_chart, pt);
				hti.SetData(null, (int)(seg.Tag));
				var ky = new Keywords(hti);

				var content = ky.Replace(dl.Content);
				var dataPoint = new ChartDataPoint(0, i, double.NaN, double.NaN);
				dataPoint.Point = pt;
				dataPoint.ValueY = content;

				DataLabelLoadingEventArgs eventArgs = null;
				C1Size rSize = new C1Size();
				// some chart can trigger multiple render
				if (dataLabels.Count < n)
				{
					// Args are added in segment order, so dataLabels[i] and _sizes[i] match
					// segment i on later passes.
					eventArgs = new DataLabelLoadingEventArgs(dataPoint, null);
					eventArgs.PieLabelPosition = pos;
					eventArgs.Engine = engine;
					eventArgs.HorizontalAlign = hAlign;
					eventArgs.VerticalAlign = vAlign;

					((FlexPie)_chartBase).OnDataLabelsLoading(eventArgs);
					dataLabels.Add(eventArgs);

					if (eventArgs.View != null)
					{
						
						// The view's measured size replaces string measurement in AdjustPosition
						// and HandleOverlapping.
						rSize = ((FlexPie)_chartBase).GetCustomElementsSize(eventArgs.View);
					}
					else
						rSize = new C1Size();
					_sizes.Add(rSize);
				}
				else
				{
					// On repeat renders the event is not raised again; only the position data of
					// the cached args is refreshed.
					eventArgs = dataLabels[i];
					eventArgs.DataPoint = dataPoint;
					eventArgs.PieLabelPosition = pos;
					eventArgs.HorizontalAlign = hAlign;
					eventArgs.VerticalAlign = vAlign;

					rSize = _sizes[i];

				}


				// for data label overlay hide only
				if (pos != PieLabelPosition.None && !string.IsNullOrEmpty(content))
				{
					var pt0 = pt;
					// The anchor is shifted by the custom view's size instead of the measured
					// text.
					pt = AdjustPosition(engine, pt, angle, content, pos, true, rSize);

					var ds = seg as DonutSegment;
					// Only Hide is handled here. Outside labels are never hidden, and a hidden
					// label is reported through the args rather than removed.
					if (dl.Overlapping == PieLabelOverlapping.Hide)
					{
						if(pos != PieLabelPosition.Outside)
							content = HandleOverlapping(engine, content, dl.Overlapping, pt, seg, vAlign, true, rSize);

						if (string.IsNullOrEmpty(content))
						{
							eventArgs.PieLabelPosition = PieLabelPosition.None;
						}
						else
						{
							eventArgs.PieLabelPosition = pos;
						}
					}

				}
			}
		}

		/// <summary>
		/// Draws the built-in labels. It returns at once when custom data labels are used, which
		/// leaves placement to RenderCustomDataLabels.
		/// </summary>
		internal void RenderLabels(C1.Android.Core.IRenderEngine engine)
		{
			// hide default labels if we are using CustomDataLabels
			bool val = ((ChartBase)_chartBase).HasCustomDataLabel();
			if (val)
				return;

			int n = _areas.Count;
			var dl = this._chart.DataLabel;
			PieLabelPosition pos = dl.Position;
			int offset0 = 2; // labels offset from border
			bool hasLine = dl.ConnectingLine;
			int offset = dl.Offset;
			if (hasLine && offset == 0)
				offset = 8;

			var style = dl.GetStyle(null);
			// The text fill takes the style's stroke color.
			engine.SetFill(style.Stroke);
			engine.SetStrokeThickness(style.StrokeThickness);
			engine.SetStroke(style.Stroke);
			engine.SetStrokePattern(style.StrokePattern);
			C1Font font = style.Font as C1Font;
			// A non-zero chart Scale scales the font size as well as the radius.
			if(((FlexPie)_chart).Scale != 0)
				font = C1Font.Create(font.FontSize * ((FlexPie)_chart).Scale, font.FontFamily,font.IsBold, font.IsItalic);
			engine.SetFont(font);

			var style2 = dl.GetStyle("Border");
			// Turning Border off sets the border thickness to 0, so text is drawn with no visible
			// frame.
			if (!dl.Border)
				style2.StrokeThickness = 0;

			for (var i = 0; i < n; i++)
			{
				var seg = (PieSegment)_areas[i];
				// Skips segments without an integer value index and those with zero or negative
				// radius.
				if (seg == null || seg.Tag == null || !(seg.Tag is int) || seg.Radius <= 0)
					continue;

				double r = seg.Radius;
				double angle = seg.Angle;
				double angle0 = 0;
				// This method computes no quadrant alignment, so every label is centered on its
				// anchor.
				int vAlign = 1, hAlign = 1;
				if (pos == PieLabelPosition.Center)
				{
					var ds = seg as DonutSegment;
					r *= 0.5 * (1 + (ds == null ? 0 : ds.InnerRadius) / seg.Radius);
				}
				else if (pos == PieLabelPosition.Radial)
				{
					var ds = seg as DonutSegment;
					r *= 0.5 * (1 + (ds == null ? 0 : ds.InnerRadius) / seg.Radius);
					angle = MathUtils.ClampAngle(angle);
					angle0 = -angle;
					if (angle <= -90 && angle >= -180 || angle >= 90 && angle <= 180)
						angle0 += 180d;
				}
				else if (pos == PieLabelPosition.Circular)
				{
					var ds = seg as DonutSegment;
					r *= 0.5 * (1 + (ds == null ? 0 : ds.InnerRadius) / seg.Radius);
					angle = MathUtils.ClampAngle(angle);
					angle0 = angle;
				}
				angle *= MathUtils.ToRadians;

				double r1 = r;
				if (pos == PieLabelPosition.Outside)
				{
					r1 += offset;
				}
				else if (pos == PieLabelPosition.Inside)
				{
					r1 -= offset;
				}

				_Point pt = new _Point(
					seg.Center.X + r1 * Math.Cos(angle),
					seg.Center.Y + r1 * Math.Sin(angle));

				if (dl.Border && pos != PieLabelPosition.Center)
				{
					if (hAlign == 0)
						pt.X += offset0;
					else if (hAlign == 2)
						pt.X -= offset0;

					if (vAlign == 0)
						pt.Y += offset0;
					else if (vAlign == 2)
						pt.Y -= offset0;
				}

				// The hit point uses r before the label offset; labels whose point index resolves
				// below 0 are skipped.
				var hti = new ChartHitTestInfo(_chart, new _Point(
					seg.Center.X + r * Math.Cos(angle),
					seg.Center.Y + r * Math.Sin(angle)),
					ChartElementType.SeriesSymbol);
				hti.SetData(null, (int)(seg.Tag));
				if (hti.PointIndex >= 0)
				{
					var ky = new Keywords(hti);
					var content = ky.Replace(dl.Content);
					if (pos != PieLabelPosition.None && !string.IsNullOrEmpty(content))
					{
						var pt0 = pt;
						// Keeps the unadjusted anchor in pt0 so the position can be recomputed
						// after the text is shortened.
						pt = AdjustPosition(engine, pt, angle, content, pos);
						if (hasLine)
						{
							// For Outside, r is the rim radius, so the line joins the label to the
							// slice edge.
							_Point pt1 = new _Point(
								seg.Center.X + r * Math.Cos(angle),
								seg.Center.Y + r * Math.Sin(angle));
							engine.DrawLine(pt.X, pt.Y, pt1.X, pt1.Y);
						}
						var ds = seg as DonutSegment;
						// Each layout has its own fit test; Outside labels are never altered. A
						// null or empty result drops the label, and trimmed text is placed again
						// from pt0 because its width changed.
						if (dl.Overlapping != PieLabelOverlapping.Default)
						{
							if (pos == PieLabelPosition.Radial)
								content = HandleOverlappingRadial(engine, content, dl.Overlapping, seg);
							else if (pos == PieLabelPosition.Circular)
								content = HandleOverlappingCircular(engine, content, dl.Overlapping, seg);
							else if (pos != PieLabelPosition.Outside)
								content = HandleOverlapping(engine, content, dl.Overlapping, pt, seg, vAlign);

							if (string.IsNullOrEmpty(content))
								continue;

							pt = AdjustPosition(engine, pt0, angle, content, pos);
						}
						if (pos == PieLabelPosition.Circular)
						{
							RenderUtils.RenderCircularText(engine, content, pt, seg.Center, angle0, r, style, style2);
						}
						else
						{
							RenderUtils.RenderRotatedText(engine, content, pt, hAlign, vAlign, pt, angle0, style, style2);
						}
					}
				}
			}
		}

		/// <summary>
		/// The available length is the ring thickness. With radius 100 and inner radius 40 it is
		/// 60; a label 70 wide is dropped under Hide or cut with an ending ellipsis under Trim.
		/// </summary>
		string HandleOverlappingRadial(IRenderEngine engine, string content, PieLabelOverlapping over, PieSegment seg)
		{
			var size = engine.MeasureString(content);
			double width = seg.Radius;
			if (seg is DonutSegment)
				width -= ((DonutSegment)seg).InnerRadius;
			if (over == PieLabelOverlapping.Hide)
			{
				if (size.Width > width)
					content = null;
			}
			else if (over == PieLabelOverlapping.Trim)
			{
				content = RenderUtils.Compact(engine, content, width, EllipsisFormat.End);
			}

			return content;
		}

		string HandleOverlappingCircular(IRenderEngine engine, string content, PieLabelOverlapping over, PieSegment seg)
		{
			var size = engine.MeasureString(content);
			double r = 0.5 * seg.Radius;
			if (seg is DonutSegment)
				r = 0.5 * (seg.Radius + ((DonutSegment)seg).InnerRadius);
			// Uses the arc length at mid-radius, with Sweep in degrees. Radius 100 and inner
			// radius 40 give r = 70, and a 30-degree sweep allows about 36.7 pixels.
			double maxw = r * seg.Sweep * MathUtils.ToRadians;

			if (over == PieLabelOverlapping.Hide)
			{
				if (size.Width > maxw)
					content = null;
			}
			else if (over == PieLabelOverlapping.Trim)
			{
				content = RenderUtils.Compact(engine, content, maxw, EllipsisFormat.End);
			}

			return content;
		}

		/// <summary>
		/// Finds the horizontal room at the label's row. It crosses the line y = pt.Y with the two
		/// lines through the center at seg.Angle minus and plus seg.Sweep, and with the outer and
		/// inner circles. The nearest crossings on each side of pt.X bound the room available.
		/// </summary>
		string HandleOverlapping(IRenderEngine engine, string content, PieLabelOverlapping over, _Point pt, PieSegment seg, int va, bool isCustom = false , C1Size customSize = new C1Size())
		{
			var size = isCustom ? customSize : engine.MeasureString(content);
			List<double> xs = new List<double>();

			// we should assume h align is always middle
			// ha = 0, vAlign = 0; ha = 0, va = 1; ha = 1, va = 1;
			// ha = 1, va = 2: ha = 2, va = 2; ha = 2, va = 1;
			pt.Y += (1 - va) * 0.5 * size.Height;
			var ar = (seg.Angle - seg.Sweep) * MathUtils.ToRadians;
			var aa = (seg.Angle + seg.Sweep) * MathUtils.ToRadians;
			var x0 = seg.Center.X;
			var y0 = seg.Center.Y;
			var x1 = seg.Center.X + seg.Radius * Math.Cos(ar);
			var y1 = seg.Center.Y + seg.Radius * Math.Sin(ar);
			// Solves the line through the center and the edge point for x at pt.Y. A horizontal
			// edge divides by zero, so very large or NaN results are dropped.
			var x = (x1 - x0) / (y1 - y0) * (pt.Y - y0) + x0;
			if (!double.IsNaN(x) && Math.Abs(x) < 100000)
				xs.Add(x);
			var x2 = seg.Center.X + seg.Radius * Math.Cos(aa);
			var y2 = seg.Center.Y + seg.Radius * Math.Sin(aa);
			x = (x2 - x0) / (y2 - y0) * (pt.Y - y0) + x0;
			if (!double.IsNaN(x) && Math.Abs(x) < 10000)
				xs.Add(x);
			var a = seg.Center.Y - pt.Y;

			// Chord of the circle at vertical distance a. With R = 100 and a = 60, sqrt(6400) = 80
			// and the crossings are at cx - 80 and cx + 80.
			var r2 = seg.Radius * seg.Radius - a * a;
			if (r2 > 0)
			{
				var xr0 = seg.Center.X - Math.Sqrt(r2);
				var xr1 = seg.Center.X + Math.Sqrt(r2);
				xs.Add(xr0);
				xs.Add(xr1);
			}
			if (seg is DonutSegment)
			{
				var r1 = ((DonutSegment)seg).InnerRadius * ((DonutSegment)seg).InnerRadius - a * a;
				if (r1 > 0)
				{
					var xr0 = seg.Center.X - Math.Sqrt(r1);
					var xr1 = seg.Center.X + Math.Sqrt(r1);
					xs.Add(xr0);
					xs.Add(xr1);
				}
			}
			// After sorting, xl is the last crossing left of pt.X and xr the first one right of
			// it. If there is none on a side, that bound stays at pt.X, so the width is 0.
			xs.Sort();
			var xl = pt.X;
			var xr = pt.X;
			for (int i = 0; i < xs.Count; i++)
			{
				if (xs[i] < pt.X)
					xl = xs[i];
				else if (xs[i] > pt.X)
				{
					xr = xs[i];
					break;
				}
			}
			if (over == PieLabelOverlapping.Hide)
			{
				if (size.Width > xr - xl)
				{
					content = null;
				}

				// Even if the text fits the row, every corner of its box must also lie within 10
				// of the segment.
				if (!string.IsNullOrEmpty(content) && !InsideSegment(engine, seg, pt, content, 10, isCustom, customSize))
				{
					content = null;
				}
			}
			else if (over == PieLabelOverlapping.Trim && !isCustom)
			{
				// Trim narrows the allowed width by 10 each step until the text fits. A width of
				// 55 tries 55, 45, 35, 25, 15 and 5, and keeps the last compaction if none fits.
				// Custom labels are never trimmed.
				for (var w = xr - xl; w > 0; w -= 10)
				{
					content = RenderUtils.Compact(engine, content, w, EllipsisFormat.End);
					if (InsideSegment(engine, seg, pt, content))
						break;
				}

			}

			return content;
		}

		/// <summary>
		/// Tests the four corners of a box centered on pt. It fails if any corner's seg.Distance
		/// exceeds maxd or is NaN.
		/// </summary>
		bool InsideSegment(IRenderEngine engine, PieSegment seg, _Point pt, string s, double maxd = 10, bool isCustom = false, C1Size customSize = new C1Size())
		{
			var size = isCustom ? customSize : engine.MeasureString(s);
			var w = 0.5 * size.Width;
			var h = 0.5 * size.Height;
			var pts = new _Point[]
			{
				new _Point(pt.X - w, pt.Y - h),
				new _Point(pt.X - w, pt.Y + h),
				new _Point(pt.X + w, pt.Y - h),
				new _Point(pt.X + w, pt.Y + h),
			};
			foreach (var p in pts)
			{
				var d = seg.Distance(p);
				if (d > maxd || double.IsNaN(d))
					return false;
			}
			return true;
		}

		/// <summary>
		/// Outside moves the anchor outward by half the size plus 2, and Inside moves it inward by
		/// 0.6 of the size plus 2; other positions are unchanged. x and y are scaled separately by
		/// cos and sin, so a 40x20 Outside label at angle 0 moves +22 in x and 0 in y.
		/// </summary>
		_Point AdjustPosition(IRenderEngine engine, _Point pt, double a, string content, PieLabelPosition pos, bool isCustom = false, C1Size customSize = new C1Size())
		{
			var size = isCustom ? customSize : engine.MeasureString(content);
			double x = 0, y = 0;
			if (pos == PieLabelPosition.Outside)
			{
				x = 0.5 * size.Width + 2;
				y = 0.5 * size.Height + 2;
			}
			else if (pos == PieLabelPosition.Inside)
			{
				x = -(0.6 * size.Width + 2); // for radial distance
				y = -(0.6 * size.Height + 2);
			}
			pt.X += x * Math.Cos(a);
			pt.Y += y * Math.Sin(a);

			return pt;
		}

		void RenderData(ChartRenderEngine engine, _Rect rect)
		{
			double[] vals = _chart.GetValues();

			// Clearing first ensures that null values or a zero sum leave no stale segments for
			// the labels and HitTest.
			_angles.Clear();
			_areas.Clear();

			if (vals == null)
				return;

			int n = vals.Length;
			double sum = GetSum();

			// Half the smaller side, at least 1, then multiplied by a non-zero Scale.
			double r = Math.Min(0.5 * rect.Width, 0.5 * rect.Height);
			if (r < 1)
				r = 1;
			var flexPie = (FlexPie)_chart;
			if (flexPie.Scale != 0)
				r *= flexPie.Scale;

			if (r > 0)
			{
				double angle = _chart.StartAngle + 180;
				var rev = _chart.Reversed;
				double ir = _chart.InnerRadius;
				// InnerRadius is a fraction of the radius, clamped to 0..1.
				if (ir < 0)
					ir = 0;
				else if (ir > 1)
					ir = 1;
				var offset = _chart.Offset;
				var offset2 = _chart.SelectedItemOffset;
				int offIndex = _chart.SelectedIndex;
				// When a selected item has a fixed position, the start angle is rotated so the
				// middle of that slice lands there: Left is 180, Top -90, Bottom 90, and any other
				// position 0. For values 1, 1, 2 with index 1 selected, GetRotation is 135, so Top
				// gives -225.
				if (offIndex >= 0 && offIndex < n)
				{
					var va = vals[offIndex];
					var pos = _chart.SelectedItemPosition;
					if (pos != ChartPositionType.Auto &&
							pos != ChartPositionType.None && DataUtils.IsValid(va))
					{
						var ao = 0d;
						if (pos == ChartPositionType.Left)
							ao = 180;
						else if (pos == ChartPositionType.Top)
							ao = -90;
						else if (pos == ChartPositionType.Bottom)
							ao = 90;
						ao -= GetRotation(offIndex);
						angle = ao;
					}
				}

				// A zero sum, such as all values invalid, leaves no center and no segments.
				if (sum > 0)
				{
					var startAngle = angle * Math.PI / 180;
					var x0 = rect.Left + 0.5 * rect.Width;
					var y0 = rect.Top + 0.5 * rect.Height;
					if (flexPie.TranslationX != 0)
						x0 += flexPie.TranslationX;
					if (flexPie.TranslationY != 0)
						y0 += flexPie.TranslationY;
					_center = new _Point(x0, y0);

					// Exploded slices must stay within the view, so the radius shrinks by the
					// largest offset fraction and Offset becomes pixels. With r = 100 and Offset
					// 0.2, r is about 83.3 and the offset about 16.7.
					var m = Math.Max(offset, offset2);
					if (m > 0)
					{
						r /= (1 + m);
						offset *= r;
					}
					_radius = r;
					double rad = ir * r;

					RenderPie(engine, r, rad, startAngle, offset);
				}
			}
		}

		protected virtual double GetSum()
		{
			var vals = _chart.GetValues();
			// Only valid values count, and negative values count by magnitude.
			return vals.Where(val => DataUtils.IsValid(val)).Sum(val => Math.Abs(val));
		}

		protected virtual double GetRotation(int selIdx)
		{
			var vals = _chart.GetValues();
			double sum = GetSum();
			var sum2 = vals.Take(selIdx).Where(val => DataUtils.IsValid(val)).Sum(val => Math.Abs(val));
			var v2 = Math.Abs(vals[selIdx]);
			// Degrees from the start to the middle of the selected slice: the sum of the earlier
			// valid values plus half of the selected value, as a share of 360.
			return 360 * (sum2 + v2 * 0.5) / sum;
		}

		protected virtual void RenderPie(ChartRenderEngine engine, double r, double irad, double startAngle, double offset)
		{
			var vals = _chart.GetValues();
			double sum = GetSum();
			// The full circle, 2π, is the total sweep.
			RenderSlices(engine, vals, sum, r, irad, startAngle, 2 * Math.PI, offset);
		}

		/// <summary>
		/// Lays out the slices in value order, skipping invalid values. Fill and stroke are set on
		/// the engine before each slice because DrawSlice stores a clone of the engine's current
		/// style in the segment.
		/// </summary>
		void RenderSlices(ChartRenderEngine engine, double[] values, double sum, double r, double irad, double angle, double totalSweep, double offset)
		{
			int n = values.Length;
			double cx = _center.X, cy = _center.Y;
			var rev = _chart.Reversed;
			var offset2 = _chart.SelectedItemOffset;
			int offIndex = _chart.SelectedIndex;

			Slice selSlice = null;
			for (int i = 0; i < n; i++)
			{
				double v = values[i];
				if (DataUtils.IsValid(v))
				{
					v = Math.Abs(v);
					bool isSelected = _chart.SelectionMode == ChartSelectionModeType.Point
								&& i == this._chart.SelectedIndex;
					var cx0 = cx;
					var cy0 = cy;
					var fill = _chart.GetColor(i);

					engine.SetFill(fill);
					engine.SetStrokePattern(null);
					var slicewidth = ((FlexPie)_chart).SliceBorderWidth;
					// A negative slice border width leaves the current stroke unchanged.
					if (slicewidth >= 0)
					{
						engine.SetStrokeThickness(slicewidth);
						var bc = _chart.GenerateBorderColor(fill);
						engine.SetStroke(bc);
					}

					if (_chart.SelectionMode == ChartSelectionModeType.Point && i == this._chart.SelectedIndex)
					{
						var style = _chart.GetStyle("Selected");
						if (style != null)
						{
							if (style.Fill != null)
								engine.SetFill(style.Fill);
							if (style.Stroke != null)
								engine.SetStroke(style.Stroke);
							engine.SetStrokeThickness(style.StrokeThickness);
							if (style.StrokePattern != null)
								engine.SetStrokePattern(style.StrokePattern);
						}
					}

					double sweep;
					// A value equal to the whole sum gets an exact full circle, so no seam is left
					// from rounding.
					if (Math.Abs(v - sum) < 1e-10)
						sweep = 2 * Math.PI;
					else
						sweep = 2 * Math.PI * v / sum;
					// The selected slice moves by SelectedItemOffset times r; other slices use
					// Offset, which RenderData has already turned into pixels.
					double offs = isSelected ? offset2 * r : offset;
					double currentAngle = rev ? angle - 0.5 * sweep : angle + 0.5 * sweep;

					if (offs > 0)
					{
						var a1 = angle + 0.5 * sweep;
						if (rev)
							a1 = -a1;
						// The slice is moved outward along its middle angle.
						cx0 += offs * Math.Cos(currentAngle);
						cy0 += offs * Math.Sin(currentAngle);
					}
					// A full-circle slice has no direction to move in, so it stays centered.
					if (sweep >= 2 * Math.PI)
					{
						cx0 = cx;
						cy0 = cy;
					}

					if (isSelected)
					{
						// The selected slice is kept aside and added after the loop, so its
						// segment comes last in _areas.
						selSlice = new Slice()
						{
							I = i,
							CX = cx0,
							CY = cy0,
							R = r,
							RI = irad,
							Angle = angle,
							Sweep = sweep,
							Level = 1
						};
					}
					RenderSlice(engine, cx0, cy0, currentAngle, i, r, irad, angle, sweep, isSelected, 1);

					// The next slice starts where this one ends, going backwards when Reversed.
					if (rev)
						angle -= sweep;
					else
						angle += sweep;
				}
			}

			if (selSlice != null)
			{
				var fill = _chart.GetColor(selSlice.I);
				// The loop has since changed the engine's style, so the selected slice's fill and
				// "Selected" style are applied again before its segment clones them.
				engine.SetFill(fill);
				var style = _chart.GetStyle("Selected");
				if (style != null)
				{
					if (style.Fill != null)
						engine.SetFill(style.Fill);
					if (style.Stroke != null)
						engine.SetStroke(style.Stroke);
					engine.SetStrokeThickness(style.StrokeThickness);
					if (style.StrokePattern != null)
						engine.SetStrokePattern(style.StrokePattern);
				}
				RenderSelectedSlice(engine, selSlice);
			}
		}

		/// <summary>
		/// Geometry of the selected slice, held until all other slices are added.
		/// </summary>
		protected class Slice
		{
			public int I;
			public double CX, CY, R, RI;
			public double Angle, Sweep;
			public int Level = 1;
		}

		protected void RenderSlice(ChartRenderEngine engine, double cx, double cy, double currentAngle,
			int i, double r, double irad, double angle, double sweep, bool isSelected, int level = 1)
		{
			// The angle is recorded for every slice, including the selected one, whose segment is
			// added later by RenderSelectedSlice.
			_angles.Add(currentAngle);

			// no action for selected item
			if (!isSelected)
			{
				DrawSlice(engine, i, cx, cy, r, irad, angle, sweep, level);
			}
		}

		protected void RenderSelectedSlice(ChartRenderEngine engine, Slice selSlice)
		{
			DrawSlice(engine, selSlice.I, selSlice.CX, selSlice.CY, selSlice.R, selSlice.RI,
					selSlice.Angle, selSlice.Sweep, selSlice.Level);
		}

		/// <summary>
		/// Adds a DonutSegment when the inner radius is positive and a PieSegment otherwise, tagged
		/// with the value index. Reversed slices start at angle - sweep so they cover the same
		/// wedge.
		/// </summary>
		void DrawSlice(ChartRenderEngine engine, int i, double cx, double cy, double r, double irad, double angle, double sweep, int level = 1)
		{
			if (_chart.Reversed)
			{
				if (irad > 0)
				{
					var wedge = new DonutSegment(new _Point(cx, cy), r, irad, angle - sweep, sweep, engine.Style.Clone(), level);
					wedge.Tag = i;
					_areas.Add(wedge);
				}
				else
				{
					var wedge = new PieSegment(new _Point(cx, cy), r, angle - sweep, sweep, engine.Style.Clone(), level);
					wedge.Tag = i;
					_areas.Add(wedge);
				}
			}
			else
			{
				if (irad > 0)
				{
					var wedge = new DonutSegment(new _Point(cx, cy), r, irad, angle, sweep, engine.Style.Clone(), level);
					wedge.Tag = i;
					_areas.Add(wedge);
				}
				else
				{
					var wedge = new PieSegment(new _Point(cx, cy), r, angle, sweep, engine.Style.Clone(), level);
					wedge.Tag = i;
					_areas.Add(wedge);
				}
			}
		}

		/// <summary>
		/// Checks the header, footer, legend and plot rectangles in that order; the first rectangle
		/// that contains the point decides the element.
		/// </summary>
		internal ChartHitTestInfo HitTest(_Point pt)
		{
			var info = new ChartHitTestInfo(_chart, pt);
			int n = -1;

			//header
			if (_headerRect.Contains(pt.X, pt.Y))
			{
				info.ChartElement = ChartElementType.Header;
			}

			//footer
			else if (_footerRect.Contains(pt.X, pt.Y))
			{
				info.ChartElement = ChartElementType.Footer;
			}

			//legend
			else if (_legendRect.Contains(pt.X, pt.Y))
			{
				info.ChartElement = ChartElementType.Legend;
				n = _chart.Legend.HitTest(pt.X, pt.Y);
				// A legend entry index is reported as the point index only when it is within the
				// segment count.
				if (n >= 0 && n < _areas.Count)
				{
					info.SetData(null, n);
				}
			}

			//plot area
			else if (_plotRect.Contains(pt.X, pt.Y))
			{
				int n1 = _areas.Count;
				var dist = double.NaN;
				IHitArea harea = null;

				for (int i = 0; i < n1; i++)
				{
					_Point _pt = pt;
					var area = _areas[i];
					// The first segment that contains the point wins with distance 0; otherwise
					// the segment with the smallest non-NaN distance is kept.
					if (area.Contains(_pt))
					{
						info.SetData(null, (int)(area.Tag));
						info.Distance = 0;
						break;
					}
					else
					{
						var d = area.Distance(_pt);
						if (!double.IsNaN(d))
						{
							if (double.IsNaN(dist) || d < dist)
							{
								dist = d;
								harea = area;
							}
						}
					}
				}

				// When no segment contained the point, the nearest segment and its distance are
				// reported.
				if (info.Distance != 0 && harea != null)
				{
					info.SetData(null, (int)(harea.Tag));
					info.Distance = dist;
				}
				// Any point in the plot rectangle is reported as the chart area, even when no
				// segment was matched.
				info.ChartElement = ChartElementType.ChartArea;
			}
			return info;
		}
	}
}
