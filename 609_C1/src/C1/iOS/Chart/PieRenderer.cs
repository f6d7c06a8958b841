// The pie's drawing on iOS: its UWP form (the shape the iOS pie canvas calls), over the iOS core's render engine.
using System;
using System.Collections.Generic;
using System.Linq;
using CoreGraphics;
using C1.iOS.Core;

namespace C1.iOS.Chart
{
    /// <summary>
    /// Renders a pie or donut chart. It lays out the header, footer, legend and plot area, then
    /// builds one hit area per valid value. _areas is both the draw list used by Draw and the list
    /// searched by HitTest.
    /// </summary>
    internal class PieRenderer : ChartRendererBase
    {
        protected IPieChart _chart;
        private List<double> _angles = new List<double>();
        /// <summary>
        /// Filled in slice order by DrawSlice and cleared only in RenderData, so between renders it
        /// still holds the previous layout.
        /// </summary>
        private List<IHitArea> _areas = new List<IHitArea>();
        internal List<PieSegment> AnimationSegements = new List<PieSegment>();
        internal double animationAngle = double.NaN;

        internal _Point _center;
        internal _Rect _plotRect;
        private double _radius;

        public PieRenderer(IPieChart chart)
        {
            _chartBase = _chart = chart;
        }

        /// <summary>
        /// Lays out everything inside a w by h surface and rebuilds the slices. A zero width or
        /// height returns before anything is drawn, and _plotRect is left unchanged.
        /// </summary>
        public void Render(ChartRenderEngine engine, int w, int h)
        {
            if (w == 0 || h == 0)
            {
                return;
            }

            var plotRect = new _Rect(0, 0, w, h);
            plotRect = DrawTitle(engine, plotRect, _chart.Header);
            plotRect = DrawTitle(engine, plotRect, _chart.Footer, true);

            var legend = _chart.Legend;
            plotRect = MeasureLegend(engine, legend, plotRect);

            // The titles and the legend can take more space than there is. A negative size means
            // the plot no longer fits, so neither the legend nor the slices are drawn.
            if (plotRect.Height < 0 || plotRect.Width < 0)
            {
                return;
            }

            if (legend.Position != ChartPositionType.None)
            {
                legend.Render(engine, this._legendPosition, this._legendRect);
            }

            var dataLabel = _chart.DataLabel;
            bool hasContent = dataLabel != null && !string.IsNullOrEmpty(dataLabel.Content);

            // This padding is applied to all four sides. For outside labels it grows by the width
            // of one sample label plus 8, plus any positive Offset. For example, a 60 wide label
            // with Offset 10 gives 20 + 60 + 8 + 10 = 98 on each side. Only the label width is
            // used.
            int padding = 20;
            int margin_right = 8;

            // adjust aspect
            if (hasContent && dataLabel.Position == PieLabelPosition.Outside)
            {
                CGSize sz = new CGSize();
                if (_areas.Count > 0)
                {
                    // This is the first area from the previous render, because _areas is not
                    // cleared until RenderData. On the first render the first name is measured
                    // instead.
                    PieSegment seg = (PieSegment)_areas[0];
                    _Point pt = new _Point(seg.Center.X + seg.Radius * Math.Cos(seg.Angle),
                        seg.Center.Y + seg.Radius * Math.Sin(seg.Angle));
                    ChartHitTestInfo hit = new ChartHitTestInfo(_chart, pt, ChartElementType.None);
                    hit.SetData(null, (int)seg.Tag);
                    Keywords kw = new Keywords(hit);
                    string content = kw.Replace(dataLabel.Content);
                    sz = engine.MeasureString(content);

                }
                else if (((FlexPie)_chart)._names.Length > 0)
                {
                    string content = ((FlexPie)_chart)._names[0];
                    sz = engine.MeasureString(content);
                }
                padding += (int)sz.Width + margin_right;

                if (dataLabel.Offset > 0)
                {
                    padding += dataLabel.Offset;
                }
            }
            var margin = new _Margin() { Left = padding, Top = padding, Right = padding, Bottom = padding };
            plotRect = margin.Apply(plotRect);

            _Style style = ((IStyleProvider)_chart).GetStyle("Plot");
            if (style != null)
            {
                if (style.Stroke != null)
                {
                    engine.SetStroke(style.Stroke);
                }
                if (style.StrokePattern != null)
                {
                    engine.SetStrokePattern(style.StrokePattern);
                }
                engine.SetStrokeThickness(style.StrokeThickness);
                var thickness = style.StrokeThickness;
                if (style.Stroke != null || style.Fill != null)
                {
                    engine.SetFill(style.Fill);
                    // The frame is widened by the stroke thickness on every side, so the border is
                    // drawn outside the plot rectangle.
                    engine.DrawRect(plotRect.Left - thickness, plotRect.Top - thickness, plotRect.Width + 2 * thickness, plotRect.Height + 2 * thickness);
                }
            }

            var r = new CGRect(plotRect.Left, plotRect.Top, plotRect.Width, plotRect.Height);

           _chart.OnRendering(engine, w, h);

            RenderData(engine, plotRect);

            // Assigned only after the slices are rebuilt, so HitTest sees the new plot rectangle
            // only once RenderData has run.
            _plotRect = plotRect;

            _chart.OnRendered(engine, w, h);
        }

        /// <summary>
        /// Draws one label per hit area and expands the data label keywords for that slice. When
        /// ConnectingLine is on and Offset is 0, a default distance of 8 is used so the line has
        /// length.
        /// </summary>
        internal void RenderLabels(IRenderEngine engine)
        {
            int cnt = _areas.Count;

            var dl = _chart.DataLabel;

            var pos = dl.Position;
            var connectingline_len = 2;
            bool showConnectingLine = dl.ConnectingLine;
            int padding = dl.Offset;
            if (showConnectingLine)
            {
                if (padding == 0) padding = 8;
            }
            string labelStyle = null;
            var lblStyle = ((IStyleProvider)dl).GetStyle(labelStyle);
            engine.SetFill(lblStyle.Stroke);
            engine.SetStrokeThickness(lblStyle.StrokeThickness);
            engine.SetStroke(lblStyle.Stroke);
            var font = lblStyle.Font as C1Font;
            // A Scale of 0 means unscaled. Otherwise the label font scales with the pie, matching
            // the radius scaling in RenderData.
            if (((FlexPie)_chart).Scale != 0)
            {
                font = C1Font.Create(font.FontSize * ((FlexPie)_chart).Scale, font.FontFamily, font.IsBold, font.IsItalic);
            }
            engine.SetFont(font);
            var boundaryStyle = ((IStyleProvider)dl).GetStyle("Border");

            if (!dl.Border)
                boundaryStyle.StrokeThickness = 0;
            for (int i = 0; i < cnt; i++)
            {
                var seg = (PieSegment)_areas[i];
                if (seg == null)
                    continue;
                double radius = seg.Radius;
                double angle = seg.Angle;
                int halign = 1, valign = 1;

                if (pos == PieLabelPosition.Center)
                {
                    var s = seg as DonutSegment;
                    // Centre labels sit halfway between the inner and outer radius, which works
                    // out to (radius + inner) / 2. For example, radius 100 and inner radius 40 put
                    // the label at 70. A plain pie segment counts as inner radius 0.
                    radius = radius * 0.5 * (1 + (s == null ? 0 : s.InnerRadius) / seg.Radius);
                }
                else
                {
                    // The angle is in degrees here and is converted to radians only further down.
                    // The narrow bands within 10 degrees of each axis are tested first, so they
                    // take priority over the quadrant branches. Alignment values are 0, 1 or 2,
                    // where 1 means centred.
                    angle = MathUtils.ClampAngle(angle);
                    if (angle <= -170 || angle >= 170)
                    {
                        halign = 2; valign = 1;
                    }
                    else if (angle >= -100 && angle <= -80)
                    {
                        halign = 1; valign = 2;
                    }
                    else if (angle >= -10 && angle <= 10)
                    {
                        halign = 0; valign = 1;
                    }
                    else if (angle >= 80 && angle <= 100)
                    {
                        halign = 1; valign = 0;
                    }
                    else if (-180 < angle && angle < -90)
                    {
                        halign = 2; valign = 2;
                    }
                    else if (-90 <= angle && angle < 0)
                    {
                        halign = 0; valign = 2;
                    }
                    else if (0 < angle && angle < 90)
                    {
                        halign = 0; valign = 0;
                    }
                    else if (90 < angle && angle < 180)
                    {
                        halign = 2; valign = 0;
                    }

                    // Inside labels mirror both alignments, so they face the opposite way from
                    // outside labels.
                    if (pos == PieLabelPosition.Inside)
                    {
                        halign = 2 - halign;
                        valign = 2 - valign;
                    }
                }

                angle *= MathUtils.ToRadians;

                double rr = radius;
                if (pos == PieLabelPosition.Outside)
                {
                    rr += padding;
                }
                else if (pos == PieLabelPosition.Inside)
                {
                    rr -= padding;
                }

                var pt = new _Point(seg.Center.X + rr * Math.Cos(angle), seg.Center.Y + rr * Math.Sin(angle));
                // With a border, the anchor moves by connectingline_len along each alignment: 0
                // adds and 2 subtracts. A centred axis does not move.
                if (dl.Border && pos != PieLabelPosition.Center)
                {
                    if (halign == 0)
                    {
                        pt.X += connectingline_len;
                    }
                    else if (halign == 2)
                    {
                        pt.X -= connectingline_len;
                    }
                    if (valign == 0)
                    {
                        pt.Y += connectingline_len;
                    }
                    else if (valign == 2)
                    {
                        pt.Y -= connectingline_len;
                    }
                }

                var hitTestInfo = new ChartHitTestInfo(_chart, pt, ChartElementType.None);
                hitTestInfo.SetData(null, (int)seg.Tag);
                Keywords keywords = new Keywords(hitTestInfo);
                string label = keywords.Replace(dl.Content);

                // The label is drawn directly only when no loading handler is active and the
                // position is not None. In every other case, including position None,
                // DataLabelsLoading receives the computed point, text and alignment.
                if (!((ChartBase)_chartBase).IsDataLabelsLoading() && pos != PieLabelPosition.None)
                {
                    if (!string.IsNullOrEmpty(label))
                    {
                        if (showConnectingLine)
                        {
                            // The connecting line runs from the label anchor back to the rim of
                            // the slice at the same angle.
                            _Point pt2 = new _Point(seg.Center.X + radius * Math.Cos(angle), seg.Center.Y + radius * Math.Sin(angle));
                            engine.DrawLine(pt.X, pt.Y, pt2.X, pt2.Y);
                        }
                        RenderUtils.RenderText(engine, label, pt, halign, valign, lblStyle, boundaryStyle);
                    }
                }
                else
                {
                    // The point index passed to the event is the position i in _areas, not
                    // seg.Tag.
                    DataLabelLoadingEventArgs eventArgs = new DataLabelLoadingEventArgs(new ChartDataPoint(0, i, double.NaN, double.NaN) { Point = pt, ValueY = label }, null, ChartLabelPosition.None);
                    eventArgs.PieLabelPosition = pos;
                    eventArgs.Engine = engine;
                    eventArgs.HorizontalAlign = halign;
                    eventArgs.VerticalAlign = valign;
                    ((ChartBase)_chartBase).OnDataLabelsLoading(eventArgs);
                }
            }
        }

        /// <summary>
        /// Rebuilds _angles and _areas from the current values. Null values leave both lists empty,
        /// and a sum that is not positive draws no slices.
        /// </summary>
        private void RenderData(ChartRenderEngine engine, _Rect rect)
        {
            var values = _chart.GetValues();
            _angles.Clear();
            _areas.Clear();

            if (values == null)
                return;

            int len = values.Length;
            double sum = GetSum();
            double startAngle = _chart.StartAngle + 180;
            bool clockwise = _chart.Reversed;
            double innerRadius = _chart.InnerRadius;
            // InnerRadius is a fraction of the outer radius and is clamped to the range [0, 1].
            if (innerRadius < 0)
            {
                innerRadius = 0;
            }
            if (innerRadius > 1)
            {
                innerRadius = 1;
            }
            var offset = _chart.Offset;
            var selItemOffset = _chart.SelectedItemOffset;
            int selIdx = _chart.SelectedIndex;
            if (selIdx >= 0 && selIdx < len)
            {
                var selValue = values[selIdx];
                var selPos = _chart.SelectedItemPosition;
                if (selPos != ChartPositionType.Auto && selPos != ChartPositionType.None &&
                    DataUtils.IsValid(selValue))
                {
                    var delta = 0d;
                    if (selPos == ChartPositionType.Left)
                    {
                        delta = 180;
                    }
                    else if (selPos == ChartPositionType.Top)
                    {
                        delta = -90;
                    }
                    else if (selPos == ChartPositionType.Bottom)
                    {
                        delta = 90;
                    }
                    delta -= GetRotation(selIdx);
                    // The selection position replaces StartAngle entirely. The start is chosen so
                    // the middle of the selected slice lands at delta, and Right keeps delta at 0.
                    // For example, Top (-90) with a slice whose middle is at 45 degrees gives a
                    // start of -135. Auto, None, or an invalid selected value keeps StartAngle.
                    startAngle = delta;
                }

            }
            // render values
            if (sum > 0)
            {
                double angle = startAngle * Math.PI / 180;
                double cx = rect.Left + 0.5 * rect.Width;
                double cy = rect.Top + 0.5 * rect.Height;
                // The radius is half of the smaller side, but never less than 1.
                double r = Math.Min(0.5 * rect.Width, 0.5 * rect.Height);
                if (r < 1)
                {
                    r = 1;
                }

                var chart = (FlexPie)_chart;

                if (chart.TranslationX != 0)
                {
                    cx += chart.TranslationX;
                }
                if (chart.TranslationY != 0)
                {
                    cy += chart.TranslationY;
                }
                if (chart.Scale != 0)
                {
                    r = r * chart.Scale;
                }

                _center = new _Point(cx, cy);
                // The radius shrinks so the slice moved farthest still fits, and offset becomes
                // pixels. For example, r = 100 with Offset 0.25 gives r = 80 and offset = 20.
                // SelectedItemOffset stays a fraction and is multiplied by r later.
                double max = Math.Max(offset, selItemOffset);
                if (max > 0)
                {
                    r = r / (1 + max);
                    offset = offset * r;
                }

                _radius = r;
                double irad = innerRadius * r;
                RenderPie(engine, r, irad, angle, offset);
            }
        }

        protected virtual double GetSum()
        {
            return _chart.GetValues().Where(val => DataUtils.IsValid(val)).Sum(val => Math.Abs(val));
        }

        /// <summary>
        /// Returns the angle in degrees from the start to the middle of slice selIdx. For example,
        /// values 10, 20, 30 (sum 60) with selIdx 1 give 360 * (10 + 10) / 60 = 120.
        /// </summary>
        protected virtual double GetRotation(int selIdx)
        {
            var values = _chart.GetValues();
            double sum = GetSum();
            double total = values.Take(selIdx).Where(val => DataUtils.IsValid(val)).Sum(val => Math.Abs(val));
            double value = Math.Abs(values[selIdx]);
            return 360 * (total + 0.5 * value) / sum;
        }

        protected virtual void RenderPie(ChartRenderEngine engine, double r, double irad, double startAngle, double offset)
        {
            var values = _chart.GetValues();
            var sum = GetSum();
            RenderSlices(engine, values, sum, r, irad, startAngle, 2 * Math.PI, offset);
        }

        /// <summary>
        /// Walks the values in order and advances the angle by each sweep. Invalid values are
        /// skipped and take no angle. The selected slice is drawn after the loop, so it is added to
        /// _areas last.
        /// </summary>
        private void RenderSlices(ChartRenderEngine engine, double[] values, double sum, double r, double irad, double angle, double totalSweep, double offset)
        {
            var len = values.Length;
            double cx = _center.X;
            double cy = _center.Y;
            bool clockwise = _chart.Reversed;
            var selItemOffset = _chart.SelectedItemOffset;
            var selIdx = _chart.SelectedIndex;

            Slice selSlice = null;
            for (int i = 0; i < len; i++)
            {
                double value = values[i];
                if (!DataUtils.IsValid(value))
                    continue;
                value = Math.Abs(value);
                var isSelected = _chart.SelectionMode == ChartSelectionModeType.Point && i == _chart.SelectedIndex;
                var _cx = cx;
                var _cy = cy;
                object c = _chart.GetColor(i);

                engine.SetFill(c);
                engine.SetStrokePattern(null);
                // A negative SliceBorderWidth leaves the previous stroke settings in place.
                if (((FlexPie)_chart).SliceBorderWidth >= 0)
                {
                    engine.SetStrokeThickness(((FlexPie)_chart).SliceBorderWidth);
                    var color = _chart.GenerateBorderColor(c);
                    engine.SetStroke(color);
                }

                if (_chart.SelectionMode == ChartSelectionModeType.Point && i == (int)_chart.SelectedIndex)
                {
                    _Style style = ((IStyleProvider)_chart).GetStyle("Selected");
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

                // A value equal to the sum (within 1e-10) gets exactly a full circle rather than a
                // rounded one. For example, values 25 and 75 give sweeps of π/2 and 3π/2.
                double sweep = (Math.Abs(value - sum) < 0.0000000001) ? 2 * Math.PI : 2 * Math.PI * value / sum;
                // The selected slice moves by its own fraction of r. All other slices use the
                // shared offset, which is already in pixels.
                var off = isSelected ? selItemOffset * r : offset;
                // This is the middle of the slice in its sweep direction. Exploded slices move
                // outward along it.
                double currentAngle = clockwise ? (angle - 0.5 * sweep) : (angle + 0.5 * sweep);
                if (off > 0)
                {
                    double a = angle + 0.5 * sweep;
                    if (clockwise)
                    {
                        a = -a;
                    }
                    _cx += off * Math.Cos(currentAngle);
                    _cy += off * Math.Sin(currentAngle);
                }
                // A full circle has no direction to move in, so it stays centred.
                if (sweep >= 2 * Math.PI)
                {
                    _cx = cx;
                    _cy = cy;
                }

                // RenderSlice records the angle for the selected slice but does not draw it. Its
                // area is added after the loop, so it is drawn on top and HitTest tests it last.
                if (isSelected)
                {
                    selSlice = new Slice() { I = i, CX = _cx, CY = _cy, R = r, RI = irad, Angle = angle, Sweep = sweep, Level = 1 };
                }
                RenderSlice(engine, _cx, _cy, currentAngle, i, r, irad, angle, sweep, isSelected, 1);

                if (clockwise)
                {
                    angle -= sweep;
                }
                else
                {
                    angle += sweep;
                }
            }

            if (selSlice != null)
            {
                object c = _chart.GetColor(selSlice.I);
                engine.SetFill(c);
                _Style style = ((IStyleProvider)_chart).GetStyle("Selected");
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
        /// Always records currentAngle, so _angles gets one entry per valid slice. Only unselected
        /// slices are drawn immediately.
        /// </summary>
        protected void RenderSlice(ChartRenderEngine engine, double cx, double cy, double currentAngle, int i, double r, double irad, double angle, double sweep, bool isSelected, int level = 1)
        {
            _angles.Add(currentAngle);
            if (!isSelected)
            {
                DrawSlice(engine, i, cx, cy, r, irad, angle, sweep, level);
            }
        }

        protected void RenderSelectedSlice(ChartRenderEngine engine, Slice selSlice)
        {
            DrawSlice(engine, selSlice.I, selSlice.CX, selSlice.CY, selSlice.R, selSlice.RI, selSlice.Angle, selSlice.Sweep, selSlice.Level);
        }

        /// <summary>
        /// Geometry saved for a slice whose drawing is deferred until the others are done.
        /// </summary>
        protected class Slice
        {
            public int I;
            public double CX;
            public double CY;
            public double R;
            public double RI;
            public double Angle;
            public double Sweep;
            public int Level = 1;
        }

        /// <summary>
        /// Draw a donut or pie segment.
        /// </summary>
        private void DrawSlice(ChartRenderEngine engine, int i, double cx, double cy, double r, double irad, double angle, double sweep, int level = 1)
        {
            // A reversed slice sweeps backward from angle, so the stored segment starts at angle -
            // sweep. An irad of 0 produces a plain pie segment. Each segment stores the current
            // engine style, because Draw applies it later, after other slices have changed the
            // engine.
            if (_chart.Reversed)
            {
                if (irad > 0)
                {
                    var seg = new DonutSegment(new _Point(cx, cy), r, irad, angle - sweep, sweep, engine.Style.Clone(), level);
                    seg.Tag = i;
                    _areas.Add(seg);
                }
                else
                {
                    var seg = new PieSegment(new _Point(cx, cy), r, angle - sweep, sweep, engine.Style.Clone(), level);
                    seg.Tag = i;
                    _areas.Add(seg);
                }
            }
            else
            {
                if (irad > 0)
                {
                    var seg = new DonutSegment(new _Point(cx, cy), r, irad, angle, sweep, engine.Style.Clone(), level);
                    seg.Tag = i;
                    _areas.Add(seg);
                }
                else
                {
                    var seg = new PieSegment(new _Point(cx, cy), r, angle, sweep, engine.Style.Clone(), level);
                    seg.Tag = i;
                    _areas.Add(seg);
                }
            }
        }

        /// <summary>
        /// While animation segments exist, they are drawn instead of the layout areas.
        /// </summary>
        internal void Draw(ChartRenderEngine engine)
        {
            if (AnimationSegements.Count > 0)
            {
                foreach (var segment in AnimationSegements)
                {
                    DrawSegment(engine, segment);
                }
            }
            else
            {
                foreach (var segment in _areas)
                {
                    DrawSegment(engine, segment);
                }
            }
        }
        private void DrawSegment(ChartRenderEngine engine, object item)
        {
            if (item is DonutSegment)
            {
                DonutSegment segment = (DonutSegment)item;
                // Segments with zero sweep or zero ring thickness draw nothing.
                if (segment.OriginalSweep != 0 && (segment.Radius != segment.InnerRadius))
                {
                    engine.Style = segment.Style;
                    engine.DrawDonutSegment(segment.Center.X, segment.Center.Y, segment.Radius, segment.InnerRadius, segment.OriginalAngle, segment.OriginalSweep);
                }
            }
            else if (item is PieSegment)
            {
                PieSegment segment = (PieSegment)item;
                if (segment.OriginalSweep != 0)
                {
                    engine.Style = segment.Style;
                    engine.DrawPieSegment(segment.Center.X, segment.Center.Y, segment.Radius, segment.OriginalAngle, segment.OriginalSweep);
                }
            }
        }

        internal List<IHitArea> Areas
        {
            get
            {
                return _areas;
            }
        }

        /// <summary>
        /// Tests the header, footer, legend and plot area in that order, and the first rectangle
        /// containing the point wins. A legend index counts only if it is below the area count. In
        /// the plot, the first area that contains the point wins with Distance 0. Otherwise the
        /// nearest area is reported, and NaN distances are ignored.
        /// </summary>
        internal ChartHitTestInfo HitTest(_Point pt)
        {
            ChartHitTestInfo hit = new ChartHitTestInfo(_chart, pt, ChartElementType.None);
            int idx = -1;
            if (_headerRect.Contains(pt.X, pt.Y))
            {
                hit.ChartElement = ChartElementType.Header;
            }
            else if (_footerRect.Contains(pt.X, pt.Y))
            {
                hit.ChartElement = ChartElementType.Footer;
            }
            else if (_legendRect.Contains(pt.X, pt.Y))
            {
                hit.ChartElement = ChartElementType.Legend;
                idx = _chart.Legend.HitTest(pt.X, pt.Y);
                if (idx >= 0 && idx < _areas.Count)
                {
                    hit.SetData(null, idx);
                }
            }
            else if (_plotRect.Contains(pt.X, pt.Y))
            {
                var len = _areas.Count;
                var distance = double.NaN;
                IHitArea neareastArea = null;
                for (int i = 0; i < len; i++)
                {
                    _Point pt2 = pt;
                    var area = _areas[i];
                    if (area.Contains(pt2))
                    {
                        hit.SetData(null, (int)area.Tag);
                        hit.Distance = 0;
                        break;
                    }
                    else
                    {
                        var d = area.Distance(pt2);
                        if (!double.IsNaN(d))
                        {
                            if (double.IsNaN(distance) || d < distance)
                            {
                                distance = d;
                                neareastArea = area;
                            }
                        }
                    }
                }
                // A Distance of 0 marks an exact hit from the loop above. Otherwise the nearest
                // area and its distance are reported.
                if (hit.Distance != 0 && neareastArea != null)
                {
                    hit.SetData(null, (int)neareastArea.Tag);
                    hit.Distance = distance;
                }
                hit.ChartElement = ChartElementType.ChartArea;
            }
            return hit;
        }

    }
}
