/*
 * Draws a pie or donut chart. Render lays out the header, footer and legend and shrinks the
 * remaining rectangle by a margin. RenderData then computes the center, radius and start angle,
 * and RenderPie and RenderSlices draw each slice through DrawSlice. Every drawn slice leaves a
 * PieSegment or DonutSegment in _areas, tagged with its data index. RenderLabels walks that list
 * to place data labels, and HitTest searches it later to map a point to a slice. The selected
 * slice is held back and drawn after the others, and subclasses can override GetSum, GetRotation
 * and RenderPie while reusing slice drawing, labels and hit testing.
 */
#region Imports
using System;
using System.Collections.Generic;
using System.Linq;
#endregion Imports

namespace DorviRo
{
    /// <summary>
    /// Keeps the geometry of the last Render call in its fields, so HitTest answers only for what
    /// was drawn most recently.
    /// </summary>
    internal class PieRenderer : ChartRendererBase
    {
        #region Fields
        /// <summary>
        /// Same object as the base _chartBase, typed as IPieChart for the pie-specific settings.
        /// </summary>
        protected IPieChart _chart;
        /// <summary>
        /// Pie center in pixels, set by RenderData before RenderPie runs; RenderSlices and
        /// overrides read it instead of taking it as a parameter.
        /// </summary>
        protected _Point _center;
        private _Rect _plotRect;
        /// <summary>
        /// Outer radius after shrinking for exploded slices; HitTest treats a value of 1 or less as
        /// a collapsed plot, which also holds before the first render since it starts at 0.
        /// </summary>
        private double _radius;
        /// <summary>
        /// Mid angle in radians of each valid slice, appended by RenderSlice and cleared at the
        /// start of RenderData.
        /// </summary>
        private List<double> _angles = new List<double>();
        /// <summary>
        /// Hit areas of the drawn slices in drawing order, each tagged with its data index; rebuilt
        /// by every RenderData and read by RenderLabels and HitTest.
        /// </summary>
        private List<IHitArea> _areas = new List<IHitArea>();
        #endregion Fields

        #region Ctr
        public PieRenderer(IPieChart chart)
        {
            _chartBase = _chart = chart;
        }
        #endregion Ctr

        #region Public Functions
        /// <summary>
        /// Order matters here: titles and legend reserve space first, and slices must be drawn
        /// before labels because RenderLabels reads the _areas that RenderData fills.
        /// </summary>
        public void Render(IRenderEngine2 engine, int w, int h)
        {
            if (w == 0 || h == 0)
                return; // no rendering needed

            _Rect r = new _Rect(0, 0, w, h);

            // Each DrawTitle call returns the rectangle left after the title, so the footer and
            // legend are measured against what remains.
            r = DrawTitle(engine, r, _chart.Header, false);
            r = DrawTitle(engine, r, _chart.Footer, true);

            ILegend legend = _chart.Legend;
            r = MeasureLegend(engine, legend, r);
            // MeasureLegend runs even for Position.None, but nothing is drawn in that case.
            if (legend.Position != Position.None)
                legend.Render(engine, _legendPosition, _legendRect);


            IPieDataLabel dataLabel = _chart.DataLabel;
            // Labels are drawn only when a data label exists, has non-empty content and a position
            // other than None.
            bool flag = dataLabel != null
                && !string.IsNullOrEmpty(dataLabel.Content)
                && dataLabel.Position != PieLabelPosition.None;
            // A fixed 20 pixel margin on every side; outside labels with a positive Offset add
            // that much, e.g. Offset 15 gives 35.
            int margin = 20;
            if (flag && dataLabel.Offset > 0 && dataLabel.Position == PieLabelPosition.Outside)
                margin += dataLabel.Offset;
            _Margin m = new _Margin() { Left = margin, Top = margin, Right = margin, Bottom = margin };
            r = m.Apply(r);

            _chart.OnRendering(engine, w, h);

            // series area
            RenderData(engine, r);

            // Stored so HitTest can tell plot clicks apart from title or legend clicks.
            _plotRect = r;

            // labels
            if (flag)
            {
                RenderLabels(engine);
            }

            _chart.OnRendered(engine, w, h);
        }
        #endregion Public Functions

        #region Render Labels for Pie

        /// <summary>
        /// For each drawn slice, computes an anchor from the label position and substitutes the
        /// data point's values into the content. The chart may veto or edit the text, then the
        /// overlapping rule is applied and the text is drawn, optionally with a line to the slice
        /// edge.
        /// </summary>
        private void RenderLabels(IRenderEngine2 engine)
        {
            int length = _areas.Count;
            IPieDataLabel dl = _chart.DataLabel;
            PieLabelPosition position = dl.Position;
            int margin = 2;
            bool connectingLine = dl.ConnectingLine;
            int offset = dl.Offset;
            // A connecting line needs some distance to be visible, so an offset of 0 becomes 8
            // pixels.
            if (connectingLine && offset == 0)
            {
                offset = 8;
            }
            // Text fill and stroke both use the style's Stroke color, and these engine settings
            // apply to every label in the loop.
            _Style textStyle = dl.GetStyle(null);
            engine.SetFill(textStyle.Stroke);
            engine.SetStrokeThickness(textStyle.StrokeThickness);
            engine.SetStroke(textStyle.Stroke);
            engine.SetFont(textStyle.Font);
            _Style style = dl.Border ? dl.GetStyle("Border") : null;
            for (int i = 0; i < length; i++)
            {
                PieSegment segment = _areas[i] as PieSegment;
                if (segment == null) { continue; }
                // Tag holds the data index set by DrawSlice; segments without an int tag get no
                // label.
                if (segment.Tag is int)
                {
                    // angle starts as the slice's Angle, treated as degrees until the conversion
                    // below.
                    double rad = segment.Radius;
                    double angle = segment.Angle;
                    double extraAngle = 0;
                    // Both alignment codes stay 1 in this method; they are what RenderRotatedText
                    // and HandleOverlapping receive.
                    int ha = 1;
                    int va = 1;
                    if (position == PieLabelPosition.Center)
                    {
                        var ds = segment as DonutSegment;
                        // Center, Radial and Circular move the anchor to the middle of the ring:
                        // rad becomes (outer + inner) / 2, e.g. outer 100 and inner 40 give 70,
                        // and a plain pie gives half the radius.
                        rad *= 0.5 * (1 + (ds == null ? 0 : ds.InnerRadius) / segment.Radius);
                    }
                    else if (position == PieLabelPosition.Radial)
                    {
                        var ds = segment as DonutSegment;
                        rad *= 0.5 * (1 + (ds == null ? 0 : ds.InnerRadius) / segment.Radius);
                        angle = MathUtils.ClampAngle(angle);
                        // Radial text is rotated along the radius; slices in the left half (angle
                        // between 90 and 180 in either sign) turn another 180 degrees so the text
                        // is not upside down.
                        extraAngle = -angle;
                        if ((angle <= -90 && angle >= -180) || (angle >= 90 && angle <= 180))
                            extraAngle += 180;
                    }
                    else if (position == PieLabelPosition.Circular)
                    {
                        var ds = segment as DonutSegment;
                        rad *= 0.5 * (1 + (ds == null ? 0 : ds.InnerRadius) / segment.Radius);
                        angle = MathUtils.ClampAngle(angle);
                        // Circular text follows the arc, rotated by the slice angle itself.
                        extraAngle = angle;
                    }

                    angle *= MathUtils.ToRadians;

                    // Outside labels sit offset pixels beyond the edge and Inside labels offset
                    // pixels within it, e.g. radius 100 and offset 8 give 108 or 92.
                    double d = rad;
                    if (position == PieLabelPosition.Outside)
                        d += offset;
                    else if (position == PieLabelPosition.Inside)
                        d -= offset;
                    _Point pt = new _Point(segment.Center.X + d * Math.Cos(angle), segment.Center.Y + d * Math.Sin(angle));
                    if (dl.Border && position != PieLabelPosition.Center)
                    {
                        if (ha == 0)
                        {//left
                            pt.X += margin;
                        }
                        else if (ha == 2)
                        {//right 
                            pt.X -= margin;
                        }
                        if (va == 0)
                        {//top
                            pt.Y += margin;
                        }
                        else if (va == 2)
                        {//bottom
                            pt.Y -= margin;
                        }
                    }

                    // The hit info points at the slice edge and carries the data index, so
                    // Keywords can fill Content from that data point; a negative PointIndex means
                    // no label.
                    var hitInfo = new HitTestInfo(_chartBase, new _Point(segment.Center.X + rad * Math.Cos(angle), segment.Center.Y + rad * Math.Sin(angle)), ChartElement.SeriesSymbol);
                    hitInfo.SetData(null, (int)segment.Tag);
                    if (hitInfo.PointIndex >= 0)
                    {
                        var keywords = new Keywords(hitInfo);
                        string text = keywords.Replace(dl.Content);
                        if (!string.IsNullOrEmpty(text))
                        {
                            //Adjust position for outside and inside label position
                            var p = pt;
                            // p keeps the unadjusted anchor so the position can be recomputed from
                            // it after trimming changes the text size.
                            pt = AdjustPosition(engine, p, angle, text, position);
                            if (connectingLine)
                            {
                                // The connecting line runs from the adjusted label point back to
                                // the slice edge at the same angle.
                                _Point pt0 = new _Point(segment.Center.X + rad * Math.Cos(angle), segment.Center.Y + rad * Math.Sin(angle));
                                engine.DrawLine(pt.X, pt.Y, pt0.X, pt0.Y);
                            }

                            var ds = segment as DonutSegment;
                            // OnLabelRendering may edit text through ref, and by returning false
                            // it suppresses the label and OnLabelRendered.
                            if (_chart.OnLabelRendering(engine, ref text, segment.Center.X, segment.Center.Y, (int)segment.Tag,
                                segment.Radius, ds == null ? 0 : ds.InnerRadius, segment.Angle, segment.Sweep))
                            {
                                //Handle overlapping
                                if (dl.Overlapping != PieLabelOverlapping.Default)
                                {
                                    // Outside labels get no fit check; the other positions measure
                                    // the text against the slice geometry.
                                    if (position == PieLabelPosition.Radial)
                                        text = HandleOverlappingRadial(engine, text, dl.Overlapping, segment);
                                    else if (position == PieLabelPosition.Circular)
                                        text = HandleOverlappingCircular(engine, text, dl.Overlapping, segment);
                                    else if (position != PieLabelPosition.Outside)
                                        text = HandleOverlapping(engine, text, dl.Overlapping, pt, segment, va);

                                    // Hide returns null when the text does not fit and Trim can
                                    // yield empty text; in both cases nothing is drawn for this
                                    // slice.
                                    if (string.IsNullOrEmpty(text))
                                        continue;

                                    //New location after trimming
                                    pt = AdjustPosition(engine, p, angle, text, position);
                                }

                                //Render text
                                if (position == PieLabelPosition.Circular)
                                    RenderUtils.RenderCircularText(engine, text, pt, segment.Center, extraAngle, rad, textStyle, style);
                                else
                                    RenderUtils.RenderRotatedText(engine, text, pt, ha, va, pt, extraAngle, textStyle, style);

                                _chart.OnLabelRendered(engine, text, segment.Center.X, segment.Center.Y, (int)segment.Tag,
                                    segment.Radius, ds == null ? 0 : ds.InnerRadius, segment.Angle, segment.Sweep);
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Shifts the anchor along angle a (radians) so the text box clears the edge. Outside moves
        /// it out by half the text size plus 2, and Inside moves it in by 0.6 of the size plus 2.
        /// Example: a 40 by 12 label outside at angle 0 moves right by 22 and not vertically, and
        /// other positions come back unchanged.
        /// </summary>
        private _Point AdjustPosition(IRenderEngine engine, _Point pt, double a, string content, PieLabelPosition pos)
        {
            _Size sz = engine.MeasureString(content);
            double padx = 0, pady = 0;
            if (pos == PieLabelPosition.Outside)
            {
                padx = 0.5 * sz.Width + 2;
                pady = 0.5 * sz.Height + 2;
            }
            else if (pos == PieLabelPosition.Inside)
            {
                padx = -(0.6 * sz.Width + 2);
                pady = -(0.6 * sz.Height + 2);
            }
            pt.X += padx * Math.Cos(a);
            pt.Y += pady * Math.Sin(a);
            return pt;
        }

        /// <summary>
        /// Fits radial text to the ring thickness: the full radius for a pie, outer minus inner for
        /// a donut (100 and 40 give 60). Hide drops text wider than that, and Trim shortens it with
        /// an end ellipsis.
        /// </summary>
        private string HandleOverlappingRadial(IRenderEngine2 engine, string content, PieLabelOverlapping over, PieSegment seg)
        {
            _Size sz = engine.MeasureString(content);
            double r = seg.Radius;
            if (seg is DonutSegment)
            {
                r -= ((DonutSegment)seg).InnerRadius;
            }

            if (over == PieLabelOverlapping.Hide)
            {
                if (sz.Width > r)
                {
                    content = null;
                }
            }
            else if (over == PieLabelOverlapping.Trim)
            {
                content = RenderUtils.Compact(engine, content, r, EllipsisFormat.End);
            }
            return content;
        }

        /// <summary>
        /// Fits circular text to the arc length at mid-ring, which is the mid radius times the
        /// sweep in radians. Example: pie radius 100 and sweep 60 give 50 × 1.047 ≈ 52 pixels.
        /// </summary>
        private string HandleOverlappingCircular(IRenderEngine2 engine, string content, PieLabelOverlapping over, PieSegment seg)
        {
            _Size sz = engine.MeasureString(content);
            double s = 0.5 * seg.Radius;
            if (seg is DonutSegment)
            {
                s = 0.5 * (seg.Radius + ((DonutSegment)seg).InnerRadius);
            }
            double maxwidth = s * seg.Sweep * MathUtils.ToRadians;

            if (over == PieLabelOverlapping.Hide)
            {
                if (sz.Width > maxwidth)
                {
                    content = null;
                }
            }
            else if (over == PieLabelOverlapping.Trim)
            {
                content = RenderUtils.Compact(engine, content, maxwidth, EllipsisFormat.End);
            }
            return content;
        }

        /// <summary>
        /// Finds the free horizontal span at the label's height. It crosses that horizontal line
        /// with the two lines through the center at Angle − Sweep and Angle + Sweep, and with the
        /// outer circle and, for donuts, the inner circle. It then takes the nearest crossings left
        /// and right of the label point. Hide drops text wider than the span or not inside the
        /// segment, and Trim narrows the width in 10 pixel steps until the text box fits.
        /// </summary>
        private string HandleOverlapping(IRenderEngine2 engine, string content, PieLabelOverlapping over, _Point pt, PieSegment seg, int va)
        {
            _Size sz = engine.MeasureString(content);
            List<double> x = new List<double>();
            // With va equal to 1 the shift is zero.
            pt.Y += (1 - va) * 0.5 * sz.Height;//Center/Bottom alignment
            double angleB = (seg.Angle - seg.Sweep) * MathUtils.ToRadians;
            double angleE = (seg.Angle + seg.Sweep) * MathUtils.ToRadians;
            double cx = seg.Center.X;
            double cy = seg.Center.Y;
            double xb = seg.Center.X + seg.Radius * Math.Cos(angleB);
            double yb = seg.Center.Y + seg.Radius * Math.Sin(angleB);
            // x where the edge line meets y = pt.Y; a horizontal edge divides by zero, and the NaN
            // or huge result is filtered out.
            double xnew = (xb - cx) / (yb - cy) * (pt.Y - cy) + cx;
            if (!double.IsNaN(xnew) && Math.Abs(xnew) < 100000)
            {
                x.Add(xnew);
            }
            double xe = seg.Center.X + seg.Radius * Math.Cos(angleE);
            double ye = seg.Center.Y + seg.Radius * Math.Sin(angleE);
            xnew = (xe - cx) / (ye - cy) * (pt.Y - cy) + cx;
            if (!double.IsNaN(xnew) && Math.Abs(xnew) < 10000)
            {
                x.Add(xnew);
            }

            // Circle crossings at height pt.Y are x = cx ± sqrt(R² − d²); r holds R² − d², and
            // there are none when the line misses the circle.
            double d = seg.Center.Y - pt.Y;
            double r = seg.Radius * seg.Radius - d * d;
            if (r > 0)
            {
                double xnew1 = seg.Center.X - Math.Sqrt(r);
                double xnew2 = seg.Center.X + Math.Sqrt(r);
                x.Add(xnew1);
                x.Add(xnew2);
            }
            if (seg is DonutSegment)
            {
                r = ((DonutSegment)seg).InnerRadius * ((DonutSegment)seg).InnerRadius - d * d;
                if (r > 0)
                {
                    double xnew1 = seg.Center.X - Math.Sqrt(r);
                    double xnew2 = seg.Center.X + Math.Sqrt(r);
                    x.Add(xnew1);
                    x.Add(xnew2);
                }
            }
            // After sorting, min ends as the last crossing left of pt.X and max as the first one
            // right of it; a side with no crossing stays at pt.X, shrinking the span.
            x.Sort();
            double min = pt.X;
            double max = pt.X;
            for (int i = 0; i < x.Count; i++)
            {
                if (x[i] < pt.X)
                {
                    min = x[i];
                }
                else if (x[i] > pt.X)
                {
                    max = x[i];
                    break;
                }
            }

            if (over == PieLabelOverlapping.Hide)
            {
                if (sz.Width > (max - min))
                {
                    content = null;
                }

                if (!string.IsNullOrEmpty(content) && !InsideSegment(engine, seg, pt, content))
                {
                    content = null;
                }
            }
            else if (over == PieLabelOverlapping.Trim)
            {
                // A span of 0 or less skips the loop and leaves the text unchanged; if no width
                // fits, the last compacted text is kept.
                for (double maxWd = (max - min); maxWd > 0; maxWd -= 10)
                {
                    content = RenderUtils.Compact(engine, content, maxWd, EllipsisFormat.End);
                    if (InsideSegment(engine, seg, pt, content))
                        break;
                }
            }
            return content;
        }
        /// <summary>
        /// True when all four corners of the text box centered at pt lie within maxd pixels of the
        /// segment, as measured by seg.Distance.
        /// </summary>
        private bool InsideSegment(IRenderEngine engine, PieSegment seg, _Point pt, string s, double maxd = 10.0)
        {
            _Size sz = engine.MeasureString(s);
            double w = 0.5 * sz.Width;
            double h = 0.5 * sz.Height;
            _Point[] pts = new _Point[] { new _Point(pt.X - w, pt.Y - h), new _Point(pt.X - w, pt.Y + h), 
                    new _Point(pt.X + w, pt.Y - h), new _Point(pt.X + w, pt.Y + h)  };
            foreach (_Point p in pts)
            {
                if (seg.Distance(p) > maxd)
                {
                    return false;
                }
            }
            return true;
        }
        #endregion Render Lables For Pie

        #region Private Function
        /// <summary>
        /// Clears the hit areas, picks the start angle, sizes the pie to rect and hands off to
        /// RenderPie. When GetValues returns null or the sum is 0, nothing is drawn, so _areas
        /// stays empty and HitTest finds no slice.
        /// </summary>
        private void RenderData(IRenderEngine2 engine, _Rect rect)
        {
            var values = _chart.GetValues();

            _angles.Clear();
            _areas.Clear();

            if (values == null)
                return;

            int length = values.Length;
            var sum = GetSum();
            // StartAngle is in degrees, shifted by 180, and converted to radians below.
            double angle = _chart.StartAngle + 180.0;
            bool reversed = _chart.Reversed;
            double innerRadius = _chart.InnerRadius;
            // InnerRadius is a fraction of the outer radius.
            if (innerRadius < 0)
                innerRadius = 0; //change inner radius to 0 when is negative
            else if (innerRadius > 1)
                innerRadius = 1; //change inner radius to 1.0 when is out of range
            double offset = _chart.Offset;
            var selItemOffset = _chart.SelectedItemOffset;

            int selIdx = _chart.SelectedIndex;
            // When SelectedItemPosition is neither Auto nor None, StartAngle is replaced so the
            // middle of the selected slice lands on that side. Example: values 1, 1, 2, index 2,
            // Left: GetRotation gives 360 × (2 + 1) / 4 = 270, so slices start at −90 and the
            // selected one spans 90..270 with its middle at 180.
            if (selIdx >= 0 && selIdx < length)
            {
                double selVal = values[selIdx];
                var pos = _chart.SelectedItemPosition;
                if (pos != Position.Auto && pos != Position.None && DataUtils.IsValid(selVal))
                {
                    double selAng = 0;
                    if (pos == Position.Left) selAng = 180;
                    else if (pos == Position.Top) selAng = reversed ? 90 : -90;
                    else if (pos == Position.Bottom) selAng = reversed ? -90 : 90;
                    selAng -= GetRotation(selIdx);
                    // Reversed charts advance slices in the negative direction, so the target
                    // angle is mirrored.
                    if (reversed) selAng = -selAng;
                    angle = selAng;
                }
            }
            #region Render slices
            if (sum > 0.0)
            {
                double currentAngle = angle * Math.PI / 180;
                double cx = rect.Left + 0.5 * rect.Width;
                double cy = rect.Top + 0.5 * rect.Height;
                // Half the smaller side, but at least 1 pixel.
                double radius = Math.Min(0.5 * rect.Width, 0.5 * rect.Height);
                if (radius < 1)
                    radius = 1;

                _center = new _Point(cx, cy);
                // Offsets are fractions of the radius; the radius shrinks so an exploded slice
                // still fits, then offset becomes pixels. Example: radius 50 and offset 0.25 give
                // radius 40 and an offset of 10 pixels.
                double selRadMult = Math.Max(offset, selItemOffset);
                if (selRadMult > 0)
                {
                    radius /= 1 + selRadMult;
                    offset *= radius;
                }
                _radius = radius;

                double r_inner = innerRadius * radius;
                RenderPie(engine, radius, r_inner, currentAngle, offset);
            }
            #endregion
        }

        /// <summary>
        /// Sums absolute values, skipping those DataUtils.IsValid rejects; slice sweeps and
        /// GetRotation both divide by it.
        /// </summary>
        internal virtual double GetSum()
        {
            return _chart.GetValues().Select(v => Math.Abs(v)).Where(val => DataUtils.IsValid(val)).Sum();
        }

        /// <summary>
        /// Returns, in degrees, the angle from the first slice's start to the middle of slice
        /// selIdx: valid values before it plus half its own, as a share of 360.
        /// </summary>
        protected virtual double GetRotation(int selIdx)
        {
            double[] values = _chart.GetValues().Select(v => Math.Abs(v)).ToArray();
            double sum = GetSum();

            double left = values.Take(selIdx).Where(val => DataUtils.IsValid(val)).Sum();
            double thickness = values[selIdx];
            var rot = 360 * (left + 0.5 * thickness) / sum;
            return rot;
        }

        #region Render Pie
        /// <summary>
        /// Lays the values over the whole circle; SunburstRenderer replaces this with its tree
        /// layout.
        /// </summary>
        protected virtual void RenderPie(IRenderEngine2 engine, double r, double irad, double startAngle, double offset)
        {
            double[] values = _chart.GetValues();
            double sum = GetSum();
            RenderSlices(engine, values, sum, r, irad, startAngle, 2 * Math.PI, offset);
        }

        /// <summary>
        /// Lays slices out one after another from angle, each sweeping 2π·value/sum, and skips
        /// invalid values. Exploded slices move their center along their mid angle. The selected
        /// slice is only recorded in the loop and drawn at the end so it lies on top.
        /// </summary>
        private void RenderSlices(IRenderEngine2 engine, double[] values, double sum, double r, double irad, double angle, double totalSweep, double offset)
        {
            int length = values.Length;
            double cx = _center.X;
            double cy = _center.Y;
            bool reversed = _chart.Reversed;

            double selItemOffset = _chart.SelectedItemOffset;

            Slice selSlice = null;

            for (int i = 0; i < length; i++)
            {
                double val = values[i];
                if (!DataUtils.IsValid(val))
                    continue;
                val = Math.Abs(val);
                bool isSelected = _chart.SelectionMode == ChartSelectionMode.Point && i == _chart.SelectedIndex;
                double xcenter = cx, ycenter = cy;
                object c = _chart.GetColor(i);
                engine.SetStroke(c);
                engine.SetStrokePattern(null);
                engine.SetStrokeThickness(1);
                // Stroke uses the full color and fill the same color at 0.7 opacity, unless the
                // Selected style overrides them.
                c = c.SetOpacity(0.7);
                engine.SetFill(c);

                //show selection style
                if (_chart.SelectionMode == ChartSelectionMode.Point && i == _chart.SelectedIndex)
                {
                    _Style style = _chart.GetStyle("Selected");
                    if (style != null)
                    {
                        if (style.Fill != null) engine.SetFill(style.Fill);
                        if (style.Stroke != null) engine.SetStroke(style.Stroke);
                        engine.SetStrokeThickness(style.StrokeThickness);
                        if (style.StrokePattern != null) engine.SetStrokePattern(style.StrokePattern);
                    }
                }

                // A value equal to the sum, i.e. the only nonzero slice, gets exactly a full
                // circle.
                double sweep = Math.Abs(val - sum) < 1e-10 ? 2 * Math.PI : 2 * Math.PI * val / sum;
                // The selected slice moves by SelectedItemOffset times the radius, the others by
                // the pixel offset computed in RenderData.
                double rad = isSelected ? selItemOffset * r : offset;
                double currentAngle = reversed ? angle - 0.5 * sweep : angle + 0.5 * sweep;
                if (rad > 0)
                {
                    xcenter += rad * Math.Cos(currentAngle);
                    ycenter += rad * Math.Sin(currentAngle);
                }
                // A full-circle slice always stays at the center.
                if (sweep >= 2 * Math.PI)
                {
                    xcenter = cx; ycenter = cy;
                }
                if (isSelected)
                {
                    selSlice = new Slice() { I = i, CX = xcenter, CY = ycenter, R = r, RI = irad, Angle = angle, Sweep = sweep };
                }
                RenderSlice(engine, xcenter, ycenter, currentAngle, i, r, irad, angle, sweep, isSelected);

                //advance the angle for next slice
                if (reversed)
                    angle -= sweep;
                else
                    angle += sweep;
            }

            if (selSlice != null)
            {
                // The held-back slice is drawn with its full-opacity color, then the Selected
                // style on top.
                object c = _chart.GetColor(selSlice.I);
                engine.SetFill(c);
                engine.SetStroke(c);

                _Style style = _chart.GetStyle("Selected");
                if (style != null)
                {
                    if (style.Fill != null) engine.SetFill(style.Fill);
                    if (style.Stroke != null) engine.SetStroke(style.Stroke);
                    engine.SetStrokeThickness(style.StrokeThickness);
                    if (style.StrokePattern != null) engine.SetStrokePattern(style.StrokePattern);
                }
                RenderSelectedSlice(engine, selSlice);
            }
        }


        /// <summary>
        /// Records the mid angle of every slice, selected or not, but draws only unselected ones.
        /// </summary>
        protected void RenderSlice(IRenderEngine2 engine, double cx, double cy, double currentAngle, int i, double r, double irad, double angle, double sweep, bool isSelected)
        {
            _angles.Add(currentAngle);

            if (isSelected)
            {//hold the selectedslice and render it at last to make sure it appears on top of others
                return;
            }
            else
            {
                DrawSlice(engine, i, cx, cy, r, irad, angle, sweep);
            }
        }

        protected void RenderSelectedSlice(IRenderEngine2 engine, Slice selSlice)
        {
            DrawSlice(engine, selSlice.I, selSlice.CX, selSlice.CY, selSlice.R, selSlice.RI, selSlice.Angle, selSlice.Sweep);
        }

        /// <summary>
        /// Draws one slice and registers its hit area tagged with data index i; for reversed charts
        /// the slice spans angle − sweep to angle. A zero sweep draws and registers nothing, and a
        /// false OnSliceRendering skips drawing, the hit area and OnSliceRendered.
        /// </summary>
        private void DrawSlice(IRenderEngine2 engine, int i, double cx, double cy, double r, double irad, double angle, double sweep)
        {
            if (!_chart.OnSliceRendering(engine, cx, cy, i, r, irad, angle, sweep))
                return;

            if (_chart.Reversed)
            {
                if (irad > 0)
                {
                    if (sweep != 0)
                    { // avoid drawing empty segments
                        engine.DrawDonutSegment(cx, cy, r, irad, angle - sweep, sweep);
                        var seg = new DonutSegment(new _Point(cx, cy), r, irad, angle - sweep, sweep);
                        seg.Tag = i;
                        _areas.Add(seg);
                    }
                }
                else
                {
                    if (sweep != 0)
                    { // avoid drawing empty segments
                        engine.DrawPieSegment(cx, cy, r, angle - sweep, sweep);
                        var seg = new PieSegment(new _Point(cx, cy), r, angle - sweep, sweep);
                        seg.Tag = i;
                        _areas.Add(seg);
                    }
                }
            }
            else
            {
                if (irad > 0)
                {
                    if (sweep != 0)
                    { // avoid drawing empty segments
                        engine.DrawDonutSegment(cx, cy, r, irad, angle, sweep);
                        var seg = new DonutSegment(new _Point(cx, cy), r, irad, angle, sweep);
                        seg.Tag = i;
                        _areas.Add(seg);
                    }
                }
                else
                {
                    if (sweep != 0)
                    { // avoid drawing empty segments
                        engine.DrawPieSegment(cx, cy, r, angle, sweep);
                        var seg = new PieSegment(new _Point(cx, cy), r, angle, sweep);
                        seg.Tag = i;
                        _areas.Add(seg);
                    }
                }
            }

            _chart.OnSliceRendered(engine, cx, cy, i, r, irad, angle, sweep);
        }
        #endregion Render Pie
        #endregion Render Functions

        #region Legend/HitTest
        /// <summary>
        /// Classifies a point against the rectangles of the last Render, in the order header,
        /// footer, legend, then plot. In the plot the first area containing the point wins with
        /// distance 0, otherwise the nearest area by Distance is reported with that distance.
        /// </summary>
        internal HitTestInfo HitTest(_Point pt)
        {
            var hit = new HitTestInfo(_chart, pt, ChartElement.None);

            int index = -1;
            if (_headerRect.Contains(pt.X, pt.Y))
            {
                hit.ChartElement = ChartElement.Header;				
            }
            else if (_footerRect.Contains(pt.X, pt.Y))
            {
                hit.ChartElement = ChartElement.Footer;
            }
            else if (_legendRect.Contains(pt.X, pt.Y))
            {
                hit.ChartElement = ChartElement.Legend;
                index = _chart.Legend.HitTest(pt.X, pt.Y);
                // A legend entry index is used as a data index only when it is below the number of
                // drawn areas.
                if (index >= 0 && index < _areas.Count)
                {
                    hit.SetData(null, index);
                }
            }
            else if (_plotRect.Contains(pt.X, pt.Y) || _radius <= 1)
            {//the _radius<=1, means we got a rendering collapse and the pane may be invisible.
                int length = _areas.Count;
                double mindist = double.NaN;
                IHitArea closeArea = null;
                for (int i = 0; i < length; i++)
                {
                    _Point stPt = pt;
                    var seg = _areas[i];
                    if (seg.Contains(stPt))
                    {
                        hit.SetData(null, (int)seg.Tag);
                        hit.Distance = 0;
                        break;
                    }
                    else
                    {
                        double dist = seg.Distance(stPt);
                        if (!double.IsNaN(dist))
                        {
                            if (double.IsNaN(mindist) || (dist < mindist))
                            {
                                mindist = dist;
                                closeArea = seg;
                            }
                        }
                    }
                }
                // The nearest-area fallback applies only when Distance is not 0 after the loop.
                if (hit.Distance != 0 && closeArea != null)
                {
                    hit.SetData(null, (int)closeArea.Tag);
                    hit.Distance = mindist;
                }
                hit.ChartElement = ChartElement.ChartArea;
            }

            return hit;
        }
        #endregion

        /// <summary>
        /// Snapshot of a slice whose drawing is postponed: data index, center, outer and inner
        /// radius, start angle and sweep in radians.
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
        }
    }
}
