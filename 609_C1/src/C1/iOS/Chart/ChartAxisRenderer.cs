/*
 * Lays out and draws one chart axis: it measures label extents so space can be reserved, maps data
 * values to pixel positions (linear, logarithmic or through a custom delegate), and paints ticks,
 * gridlines, labels, the axis line and the title on Cartesian charts (Render) and on radar or
 * polar charts (RenderPolar). UpdateActualLimits settles the visible min/max, the zoom and scroll
 * state and the label lists; GetHeight fills _annoSize and _actualAngle; Layout stores the
 * rectangles and rebuilds the val0/k coefficients that Convert uses. CalcMajorUnit and
 * GetAnnoNumber read _annoSize and _axrect, so tick spacing depends on the last GetHeight and
 * Layout calls. During a render pass, _rects collects the label boxes already drawn so that later
 * labels can be dropped when they collide.
 */
using System;
using System.Collections.Generic;
using C1.iOS.Core;
using Foundation;

namespace C1.iOS.Chart
{
    /// <summary>
    /// Bound to the single axis passed to the constructor. Every cached size, limit, label list and
    /// conversion coefficient here belongs to that axis.
    /// </summary>
    internal class ChartAxisRenderer
    {
        /// <summary>
        /// Besides IChartAxis, this object is cast to IStyleProvider and ChartAxis in many places,
        /// so the instance must implement both.
        /// </summary>
        private IChartAxis _axis;
        /// <summary>
        /// Annotation size;
        /// </summary>
        private _Size _annoSize;
        /// <summary>
        /// Measured title text size, set by GetHeight only when Title is non-empty.
        /// DrawTitleAndLine uses its Height to inset vertical titles from the axis edge.
        /// </summary>
        private _Size _szTitle;
        /// <summary>
        /// Plot area stored by Layout. Major and minor gridlines span its full width or height.
        /// </summary>
        private _Rect _plotrect;
        /// <summary>
        /// Axis strip stored by Layout. For Y axes the incoming width and height are passed in
        /// swapped order, and UpdateConvert, ConvertBack and GetAnnoNumber all read this stored
        /// form.
        /// </summary>
        private _Rect _axrect;

        /// <summary>
        /// Category or custom labels. When non-empty, Render and RenderPolar draw these instead of
        /// generating numeric, time or log labels, and GetHeight measures them directly.
        /// </summary>
        internal List<string> _lbls = new List<string>();
        /// <summary>
        /// Data positions paired by index with _lbls. When empty, the labels sit at positions 0, 1,
        /// 2 and so on (see GetValues and Render).
        /// </summary>
        private List<double> _values = new List<double>();

        private const double _GRIDLINE_WIDTH = 0.25;
        private const double _LINE_WIDTH = 1;

        // _TICK_WIDTH+_TICK_OVERLAP shoud be 2
        private const double _TICK_WIDTH = 1;
        /// <summary>
        /// Major tick length. With the tickPos factor of 1, -1 or 0 it gives outward/inward reaches
        /// of 6/0, 0/6 or 3/3.
        /// </summary>
        private const double _TICK_HEIGHT = 6;
        /// <summary>
        /// Counted together with _TICK_WIDTH and _TICK_LABEL_DISTANCE in the Y-axis thickness in
        /// GetHeight, adding 1 + 1 + 4 = 6 to the label width.
        /// </summary>
        private const double _TICK_OVERLAP = 1;

        /// <summary>
        /// Gap between the far end of a tick and the label anchor point.
        /// </summary>
        private const double _TICK_LABEL_DISTANCE = 4.0;

        /// <summary>
        /// Upper bound on the total number of minor ticks CreateMinors collects across both of its
        /// loops, which keeps a tiny MinorUnit from producing an unbounded list.
        /// </summary>
        private const double MAX_MINOR = 1000.0;

        /// <summary>
        /// Set by UpdateActualLimits when the data type is Date. It routes FormatValue to date
        /// formatting and makes Render and RenderPolar build labels with CreateTimeLabels.
        /// </summary>
        private bool isTime = false;
        /// <summary>
        /// Visible minimum after explicit limits, polar forcing, widening and scale/scroll have
        /// been applied in UpdateActualLimits.
        /// </summary>
        private double _actualMin;
        private double _actualMax;

        /// <summary>
        /// Boxes of labels drawn in the current pass. Render and RenderPolar clear it at the start;
        /// RenderLabel and DrawRotatedLabel append to it; TestIntersection checks new labels
        /// against it.
        /// </summary>
        private List<_Rect> _rects = new List<_Rect>();
        /// <summary>
        /// Label angle settled by GetHeight: NaN becomes 0, or -45 when auto-rotated X labels would
        /// overlap. Render and RenderPolar clamp it to ±90 again.
        /// </summary>
        private double _actualAngle;

        /// <summary>
        /// Date format picked by TimeUtils from the actual range. FormatValue and CreateTimeLabels
        /// use it when the axis Format is empty.
        /// </summary>
        string _defFmtTime;

        /// <summary>
        /// Construct a AxisRenderer.
        /// </summary>
        /// <param name="axis"></param>
        public ChartAxisRenderer(IChartAxis axis)
        {
            _axis = axis;
            // Makes Convert callable before the first Layout. With val0 and k still 0, every value
            // maps to 0 until UpdateConvert sets real coefficients.
            _convertFunc = ConvertRegular;
        }

        /// <summary>
        /// Actual minimum value of the axis
        /// </summary>
        public double ActualMin
        {
            get
            {
                return _actualMin;
            }
        }

        /// <summary>
        /// Actual maximum value of the axis
        /// </summary>
        public double ActualMax
        {
            get
            {
                return _actualMax;
            }
        }

        /// <summary>
        /// Get actual of the axis
        /// </summary>
        public _Rect AxisRect
        {
            get
            {
                return _axrect;
            }
        }

        /// <summary>
        /// Label extent computed by GetHeight (for rotated labels, of their bounding box).
        /// GetAnnoNumber divides the axis length by it to estimate how many labels fit.
        /// </summary>
        public _Size AnnoSize
        {
            get { return _annoSize; }
            set { _annoSize = value; }
        }

        /// <summary>
        /// Returns the thickness the axis needs across its length: 2 for lines, plus the label
        /// extent (height on X, width plus 6 on Y), plus the outward tick reach, plus the title
        /// height. maxw is used only by the X-axis overlap test. Side effects: this sets _annoSize,
        /// _actualAngle and _szTitle and leaves the engine font set to the last style used.
        /// </summary>
        public double GetHeight(IRenderEngine engine, double maxw)
        {
            var axis = _axis;
            double min = axis.GetMin();
            double max = axis.GetMax();
            double range = max - min;
            // The precision is only used to round logarithms for natural-log axes. Math.Round
            // accepts 0 to 15 digits and throws outside that range, hence the reset to 0.
            int precis = (int)NicePrecision(range);
            if (precis < 0 || precis > 15)
            { // The value ​​exceeds the recommended precision 15 ​​decimal places.
                precis = 0;
            }
            // Margin of 10% of the range, added beyond each end when estimating the widest numeric
            // label.
            double l100 = 0.1 * range;


            var lbls = _lbls;
            double angle = axis.LabelAngle;
            _actualAngle = double.IsNaN(angle) ? 0 : angle;
            if (_axis.Labels)
            {
                var style = (_axis as IStyleProvider).GetStyle();
                // MeasureString uses the engine's current font, so the axis label font must be set
                // before any measuring.
                engine.SetFont(style.Font as C1Font);
                if (lbls != null && lbls.Count > 0)
                {
                    // Width and height are maximised independently, so the result can combine the
                    // widest label with the tallest one.
                    _annoSize = new _Size();
                    for (int i = 0; i < lbls.Count; i++)
                    {
                        if (lbls[i] != null)
                        {
                            var size = engine.MeasureString(lbls[i]);
                            if (size.Width > _annoSize.Width)
                            {
                                _annoSize.Width = (double)size.Width;
                            }
                            if (size.Height > _annoSize.Height)
                            {
                                _annoSize.Height = (double)size.Height;
                            }
                        }
                    }
                    // When the tick label of the X axis is overlapped, rotated label.
                    if (double.IsNaN(angle) && axis.AxisType == AxisType.X)
                    {
                        if (IsOverlapped(engine, maxw))
                        {
                            angle = _actualAngle = -45;
                        }
                        else
                        {
                            _actualAngle = 0;
                        }
                    }
                }
                else
                {
                    // Without category labels, the extent is estimated from the two extreme
                    // formatted values. Example for min 0, max 100: the margin is 10,
                    // NiceTickNumber(-10) = 10 and NiceTickNumber(110) = 200, so "10" and "200"
                    // are measured.
                    string lblMin = "";
                    string lblMax = "";
                    if (axis.LogBase == Math.E)
                    {
                        // For natural-log axes, the limits are rounded in log space to the
                        // computed precision, then converted back before formatting.
                        double doubleMin = Math.Exp(Math.Round(Math.Log(min), precis));
                        double doubleMax = Math.Exp(Math.Round(Math.Log(max), precis));
                        lblMin = FormatValue(doubleMin);
                        lblMax = FormatValue(doubleMax);
                    }
                    else
                    {
                        lblMin = FormatValue(NiceTickNumber(min - l100));
                        lblMax = FormatValue(NiceTickNumber(max + l100));
                    }
                    // The value is calculated, rather than the label, judge the absolute value is still a static value.
                    var szMin = engine.MeasureString(lblMin);
                    // Starts from the minimum label's size and grows it with the maximum label's
                    // size.
                    _annoSize = new _Size((double)szMin.Width, (double)szMin.Height);
                    var szMax = engine.MeasureString(lblMax);
                    if (szMax.Width > _annoSize.Width)
                    {
                        _annoSize.Width = (double)szMax.Width;
                    }
                    if (szMax.Height > _annoSize.Height)
                    {
                        _annoSize.Height = (double)szMax.Height;
                    }
                }
                if (!double.IsNaN(angle) && angle != 0)
                {
                    // Radar charts keep the unrotated extent. Other charts clamp the angle to ±90
                    // and take the rotated bounding box.
                    if (!(axis.Chart is IRadarChart))
                    {
                        if (angle > 90)
                        {
                            angle = 90;
                        }
                        else if (angle < -90)
                        {
                            angle = -90;
                        }
                        var rad = RenderUtils.Angle2Radian(angle);
                        var tmpWidth = _annoSize.Width;
                        var tmpHeight = _annoSize.Height;
                        // Bounding box of a w×h box rotated by θ: w' = w·|cosθ| + h·|sinθ|, h' =
                        // w·|sinθ| + h·|cosθ|. For 40×10 at -45° both come to about 35.4.
                        _annoSize.Width = tmpWidth * Math.Abs(Math.Cos(rad)) + tmpHeight * Math.Abs(Math.Sin(rad));
                        _annoSize.Height = tmpWidth * Math.Abs(Math.Sin(rad)) + tmpHeight * Math.Abs(Math.Cos(rad));
                    }
                }
            }
            else
            {
                _annoSize = new _Size();
            }
            double h = 2; // 2 is estimated value. Width of lines.
            // X axes add the label height. Y axes add the label width plus label distance, tick
            // width and overlap (4 + 1 + 1).
            if (axis.AxisType == Chart.AxisType.X)
            {
                h += _annoSize.Height;
            }
            else
            {
                h += _annoSize.Width + _TICK_LABEL_DISTANCE + _TICK_WIDTH + _TICK_OVERLAP;
            }

            // ticks
            double thTick = 0;
            double lenTick = _TICK_HEIGHT;
            double tickPos = _TICK_WIDTH;
            var tr = axis.MajorTickMarks;
            if (tr == ChartTickMarkType.Outside)
                tickPos = _TICK_WIDTH;
            else if (tr == ChartTickMarkType.Inside)
                tickPos = -_TICK_WIDTH;
            else if (tr == ChartTickMarkType.Cross)
                tickPos = 0;
            if (tr != ChartTickMarkType.None)
                thTick = 0.5 * (1 + tickPos) * lenTick;

            // Minor ticks are measured with the same length 6 here, although RenderMinors draws
            // them 4 long. The larger outward reach of major and minor is kept.
            tr = axis.MinorTickMarks;
            if (tr == ChartTickMarkType.Outside)
                tickPos = _TICK_WIDTH;
            else if (tr == ChartTickMarkType.Inside)
                tickPos = -_TICK_WIDTH;
            else if (tr == ChartTickMarkType.Cross)
                tickPos = 0;
            if (tr != ChartTickMarkType.None)
                thTick = Math.Max(thTick, 0.5 * (1 + tickPos) * lenTick);

            h += thTick;

            // The title is measured in its own "Title" style font, and only its height adds to the
            // thickness.
            if (!string.IsNullOrEmpty(axis.Title))
            {
                string title = axis.Title;
                var tstyle = (_axis as IStyleProvider).GetStyle("Title");
                engine.SetFont(tstyle.Font as C1Font);
                var szTitle = engine.MeasureString(title);
                _szTitle = new _Size((double)szTitle.Width, (double)szTitle.Height);
                h += (_szTitle.Height);
            }
            return h;
        }

        /// <summary>
        /// Must run before Convert gives meaningful positions, because UpdateConvert reads the
        /// _axrect set here.
        /// </summary>
        public void Layout(_Rect axisRect, _Rect plotRect)
        {
            bool isVert = IsVertical();
            bool isNear = IsNear();

            // Remember rect(Necessary in Render)
            _plotrect = plotRect;
            if (isVert)
            {
                // Vertical axes are stored with the incoming Height and Width passed in swapped
                // order.
                _axrect = new _Rect(axisRect.Left, axisRect.Top, axisRect.Height, axisRect.Width);
            }
            else
            {
                _axrect = axisRect;
            }
            // Coefficients are rebuilt on every layout, so changes to limits, Reversed, LogBase or
            // custom conversion take effect only from here on.
            UpdateConvert();
        }

        private bool IsVertical()
        {
            return _axis.AxisType == AxisType.Y;
        }

        /// <summary>
        /// Any position other than Top or Right counts as near, which includes Bottom, Left and
        /// None. A near Y axis puts its labels left of its right edge; a near X axis puts them
        /// below its top edge.
        /// </summary>
        private bool IsNear()
        {
            return _axis.Position != ChartPositionType.Top && _axis.Position != ChartPositionType.Right;
        }

        /// <summary>
        /// Draws major ticks, gridlines and labels for each generated value, then minor ticks and
        /// gridlines, then the axis line and title. Position None draws nothing.
        /// </summary>
        public void Render(IRenderEngine engine)
        {
            if (_axis.Position == ChartPositionType.None)
            {
                return;
            }
            // Nullable only so the comparisons below also work for angle.Value. The clamp keeps
            // rotation within ±90.
            double? angle = _actualAngle;
            if (angle > 90)
            {
                angle = 90;
            }
            else if (angle < -90)
            {
                angle = -90;
            }

            bool isVert = IsVertical();
            bool isNear = IsNear();

            var axis = _axis;
            double min = axis.GetMin();
            double max = axis.GetMax();
            double range = max - min;

            // Axis visual element
            var style = (_axis as IStyleProvider).GetStyle();
            // A NaN range skips all ticks, labels and grids, but the title and axis line are still
            // drawn below.
            if (!double.IsNaN(range))
            {
                // A CalcMajorUnit result of 0 falls back to a tenth of the rounded range. For
                // example, range 37 gives NiceTickNumber 50 and a unit of 5.
                double majorUnit = CalcMajorUnit();
                if (majorUnit == 0)
                {
                    majorUnit = NiceTickNumber(range) * 0.1;
                }
                // Number of steps that fit in the range. For example, range 100 with unit 20 gives
                // 6.
                int cnt = (int)(Math.Floor(range / majorUnit) + 1);
                List<double> vals = new List<double>();
                List<string> lbls = new List<string>();

                // Clear labels rects.
                _rects.Clear();

                // First multiple of the unit at or above min. For min 3 and unit 5: floor(0.6)·5 =
                // 0 < 3, so it moves to 5.
                double val = Math.Floor(min / majorUnit) * majorUnit;
                if (val < min)
                {
                    val += majorUnit;
                }

                bool isCategory = false;

                // Time axis
                if (_lbls != null && _lbls.Count > 0)
                {
                    // Precedence is explicit labels, then time labels, then linear labels, then
                    // log labels. lbls aliases _lbls here rather than copying it.
                    lbls = _lbls;

                    // Labels without values are categories placed at their indices.
                    if (_values.Count == 0)
                    {
                        isCategory = true;
                        for (int i = 0; i < lbls.Count; i++)
                            vals.Add(i);
                    }
                    else
                        vals = _values;
                }
                else if (isTime)
                {
                    // The time generator picks its own spacing from the actual limits; val and cnt
                    // do not control it.
                    CreateTimeLabels(val, cnt, vals, lbls);
                }
                else if (double.IsNaN(axis.LogBase))
                { // Axis of Actual values
                    CreateLabels(val, cnt, majorUnit, vals, lbls);
                }
                else
                { // Logarithmic axis
                    // Log labels come from the actual limits and the user's MajorUnit (NaN or ≤ 0
                    // selects decade mode).
                    CreateLogLabels(_actualMin, _actualMax, _axis.MajorUnit, vals, lbls, true);
                }

                // Takes the smaller of the two counts, so a values/labels length mismatch never
                // indexes past either list.
                cnt = Math.Min(vals.Count, lbls.Count);

                // Ticks number (do not consider Minor tick)
                double lenTick = _TICK_HEIGHT;
                double tickPos = _TICK_WIDTH;
                var tr = axis.MajorTickMarks;
                if (tr == ChartTickMarkType.Outside)
                    tickPos = _TICK_WIDTH;
                else if (tr == ChartTickMarkType.Inside)
                    tickPos = -_TICK_WIDTH;
                else if (tr == ChartTickMarkType.Cross)
                    tickPos = 0;
                // Tick end offsets measured outward from the axis line: Outside gives dnear 0 and
                // dfar 6, Inside -6 and 0, Cross -3 and 3. None keeps the Outside numbers, but no
                // tick is drawn.
                double dnear = 0.5 * (tickPos - 1) * lenTick;
                double dfar = 0.5 * (1 + tickPos) * lenTick;

                int align = GetLabelAlign(isVert);
                var gridStyle = (_axis as IStyleProvider).GetStyle("MajorGrid");
                var styleText = style;
                // Painting basic information
                engine.SetFill(style.Stroke);
                engine.SetFont(style.Font as C1Font);
                // szMaxText ends up holding the smallest label width and height (used for the
                // X-axis event boxes); szMaxText2 holds the largest (used for the Y-axis event
                // boxes).
                CoreGraphics.CGSize szMaxText = new CoreGraphics.CGSize();
                CoreGraphics.CGSize szMaxText2 = new CoreGraphics.CGSize();
                for (int i = 0; i < cnt; i++)
                {
                    CoreGraphics.CGSize szText = new CoreGraphics.CGSize();
                    string slbl = lbls[i];
                    if (angle != 0)
                    {
                        szText = engine.MeasureString(slbl);
                    }
                    else
                    {
                        szText = engine.MeasureString(slbl);
                    }
                    if (szMaxText2.Width < szText.Width)
                    {
                        szMaxText2.Width = (szText.Width);
                    }
                    if (szMaxText2.Height < szText.Height)
                    {
                        szMaxText2.Height = (szText.Height);
                    }
                    if (i == 0)
                    {
                        szMaxText.Width = (szText.Width);
                        szMaxText.Height = (szText.Height);
                    }
                    else
                    {
                        if (szMaxText.Width > szText.Width)
                        {
                            szMaxText.Width = (szText.Width);
                        }
                        if (szMaxText.Height > szText.Height)
                        {
                            szMaxText.Height = (szText.Height);
                        }
                    }
                }
                // Rendering scale and the line grid axes
                for (int i = 0; i < cnt; i++)
                {
                    // Each index pairs a value with its label. Values outside [min, max] are
                    // skipped below but still keep their index, which matters for the category
                    // stepping.
                    double svalue = vals[i];
                    string slbl = lbls[i];
                    engine.MeasureString(slbl);
                    // A label is drawn only when Labels is on, its text is non-null and the
                    // ChartAxis flag isLabelHidenInDynamic is off.
                    bool lblvisible = _axis.Labels && slbl != null && !(_axis as ChartAxis).isLabelHidenInDynamic;
                    // Show i%unit==0 AxisLabel in Category Axis. unit default is 1.
                    if (lblvisible && isCategory && _axis.MajorUnit > 0 && i % _axis.MajorUnit != 0)
                    {
                        // Category axes label only every MajorUnit-th index. For example,
                        // MajorUnit 3 labels indices 0, 3, 6 and so on.
                        lblvisible = false;
                    }
                    if (svalue >= min && svalue <= max)
                    {
                        bool showGrid = _axis.MajorGrid;
                        if (isVert)
                        {
                            // Y pixel of this value. It positions the gridline, the tick and the
                            // label anchor.
                            double ln = Convert(svalue);

                            // Paint a rough grid 
                            if (showGrid)
                            {
                                engine.SetStroke(gridStyle.Stroke);
                                engine.SetStrokeThickness(gridStyle.StrokeThickness);
                                engine.SetStrokePattern(gridStyle.StrokePattern);
                                engine.DrawLine(_plotrect.Left, ln, _plotrect.Right, ln);
                            }

                            // Paint the scale line and axis lines
                            engine.SetStrokePattern(null);
                            engine.SetStroke(styleText.Stroke);
                            engine.SetStrokeThickness(styleText.StrokeThickness);
                            // Together with isUpdateLabel, this decides whether the label is left
                            // to the label-loading handler instead of being drawn here.
                            bool isXF = ((ChartBase)_axis.Chart).IsXF;
                            if (isNear)
                            {
                                if (tr != ChartTickMarkType.None)
                                {
                                    // On a near vertical axis, ticks run leftward from the right
                                    // edge: from Right - dnear to Right - dfar.
                                    engine.DrawLine(_axrect.Right - dnear, ln, _axrect.Right - dfar, ln);
                                }
                                else
                                {
                                    // With no ticks, the label anchor moves in to sit just
                                    // _TICK_LABEL_DISTANCE from the axis line.
                                    dfar = 0;
                                }
                                if (lblvisible)
                                {
                                    engine.SetFill(style.Stroke);
                                    // Anchor to the left of the tick. The event box below puts its
                                    // right edge here, sized to the largest label and vertically
                                    // centred.
                                    _Point pt = new _Point(_axrect.Right - dfar - _TICK_LABEL_DISTANCE, ln);
                                    RenderLabelLoadingEventArgs args = new RenderLabelLoadingEventArgs(engine, svalue, slbl, new CoreGraphics.CGRect(), (ChartAxis)_axis, i);
                                    args.Rect = new CoreGraphics.CGRect(pt.X - szMaxText2.Width, pt.Y - szMaxText2.Height / 2, szMaxText2.Width, szMaxText2.Height);
                                    bool isUpdateLabel = false;
                                    // True when the handler returns true on an IsNative axis, or
                                    // when the axis is not IsNative but IsXFCustom. The label is
                                    // then drawn here only if the chart is not IsXF.
                                    isUpdateLabel = (((ChartAxis)_axis).OnAxisLabelLoading(args) && (((ChartAxis)_axis).IsNative)) || (!((ChartAxis)_axis).IsNative && ((ChartAxis)_axis).IsXFCustom);
                                    // The handler may replace the text, and a null replacement
                                    // suppresses drawing.
                                    slbl = args.LabelString;
                                    if (!isUpdateLabel || (isUpdateLabel && !isXF))
                                    {
                                        if (slbl != null)
                                        {
                                            // Each rotation sign has its own pair of alignment
                                            // codes for RenderRotatedText, with separate codes for
                                            // exactly ±90. An unrotated label goes through
                                            // RenderLabel with horizontal code 2 and the vertical
                                            // code from GetLabelAlign.
                                            if (angle > 0)
                                            {
                                                if (angle == 90)
                                                {
                                                    RenderUtils.RenderRotatedText(engine, slbl, pt, 1, 2, pt, angle.Value);
                                                }
                                                else
                                                {
                                                    RenderUtils.RenderRotatedText(engine, slbl, pt, 2, 1, pt, angle.Value);
                                                }
                                            }
                                            else if (angle < 0)
                                            {
                                                if (angle == -90)
                                                {
                                                    RenderUtils.RenderRotatedText(engine, slbl, pt, 1, 0, pt, angle.Value);
                                                }
                                                else
                                                {
                                                    RenderUtils.RenderRotatedText(engine, slbl, pt, 2, 1, pt, angle.Value);
                                                }
                                            }
                                            else
                                            {
                                                RenderLabel(engine, svalue, slbl, pt, 2, align);
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if (tr != ChartTickMarkType.None)
                                {
                                    // On a far vertical axis, ticks run rightward from the left
                                    // edge, and labels start to the right of the tick using
                                    // horizontal code 0.
                                    engine.DrawLine(_axrect.Left + dnear, ln, _axrect.Left + dfar, ln);
                                }
                                if (lblvisible)
                                {
                                    engine.SetFill(style.Stroke);
                                    _Point pt = new _Point(_axrect.Left + dfar + _TICK_LABEL_DISTANCE, ln);
                                    RenderLabelLoadingEventArgs args = new RenderLabelLoadingEventArgs(engine, svalue, slbl, new CoreGraphics.CGRect(), (ChartAxis)_axis, i);
                                    args.Rect = new CoreGraphics.CGRect(pt.X, pt.Y - szMaxText2.Height / 2, szMaxText2.Width, szMaxText2.Height);
                                    bool isUpdateLabel = false;
                                    isUpdateLabel = (((ChartAxis)_axis).OnAxisLabelLoading(args) && (((ChartAxis)_axis).IsNative)) || (!((ChartAxis)_axis).IsNative && ((ChartAxis)_axis).IsXFCustom);

                                    slbl = args.LabelString;
                                    if (!isUpdateLabel || (isUpdateLabel && !isXF))
                                    {
                                        if (slbl != null)
                                        {
                                            if (angle > 0)
                                            {
                                                if (angle == 90)
                                                {
                                                    RenderUtils.RenderRotatedText(engine, slbl, pt, 1, 0, pt, angle.Value);
                                                }
                                                else
                                                {
                                                    RenderUtils.RenderRotatedText(engine, slbl, pt, 0, 1, pt, angle.Value);
                                                }
                                            }
                                            else if (angle < 0)
                                            {
                                                if (angle == -90)
                                                {
                                                    RenderUtils.RenderRotatedText(engine, slbl, pt, 1, 2, pt, angle.Value);
                                                }
                                                else
                                                {
                                                    RenderUtils.RenderRotatedText(engine, slbl, pt, 0, 1, pt, angle.Value);
                                                }
                                            }
                                            else
                                            {
                                                RenderLabel(engine, svalue, slbl, pt, 0, align);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        { // Horizontal
                            double rn;
                            // X pixel of this value. A non-finite result hides the label but does
                            // not stop the gridline and tick calls.
                            rn = Convert(svalue);

                            if (double.IsNaN(rn) || double.IsInfinity(rn))
                            {
                                lblvisible = false;
                            }
                            // Paint a rough grid 
                            if (showGrid)
                            {
                                engine.SetStroke(gridStyle.Stroke);
                                engine.SetStrokeThickness(gridStyle.StrokeThickness);
                                engine.SetStrokePattern(gridStyle.StrokePattern);
                                engine.DrawLine(rn, _plotrect.Top, rn, _plotrect.Bottom);
                            }

                            // Paint the scale lines and axis lines  
                            engine.SetStrokePattern(null);
                            engine.SetStroke(styleText.Stroke);
                            engine.SetStrokeThickness(styleText.StrokeThickness);
                            bool isXF = ((ChartBase)_axis.Chart).IsXF;
                            if (isNear)
                            {
                                // On a near X axis, the tick is drawn only when its label was
                                // actually drawn. Hidden, culled or handler-drawn labels therefore
                                // also lose their tick.
                                bool bRenderTick = false;
                                if (lblvisible)
                                {
                                    engine.SetFill(style.Stroke);
                                    // The anchor sits dfar below the top edge. The event box is
                                    // centred on it horizontally and sized to the smallest label.
                                    _Point pt = new _Point(rn, _axrect.Top + dfar);
                                    RenderLabelLoadingEventArgs args = new RenderLabelLoadingEventArgs(engine, svalue, slbl, new CoreGraphics.CGRect(), (ChartAxis)_axis, i);
                                    args.Rect = new CoreGraphics.CGRect(pt.X - szMaxText.Width / 2, pt.Y, szMaxText.Width, szMaxText.Height);
                                    bool isUpdateLabel = false;
                                    isUpdateLabel = (((ChartAxis)_axis).OnAxisLabelLoading(args) && (((ChartAxis)_axis).IsNative)) || (!((ChartAxis)_axis).IsNative && ((ChartAxis)_axis).IsXFCustom);

                                    slbl = args.LabelString;
                                    if (!isUpdateLabel || (isUpdateLabel && !isXF))
                                    {
                                        if (slbl != null)
                                        {
                                            if (angle != 0)
                                            {
                                                // DrawRotatedLabel returns false when the overlap
                                                // rule suppresses the label, which also suppresses
                                                // the tick.
                                                bRenderTick = DrawRotatedLabel(engine, slbl, pt, angle.Value, isNear);
                                            }
                                            else
                                            {
                                                // Unrotated X labels take their horizontal code from
                                                // GetLabelAlign and vertical code 0, so they hang
                                                // below the anchor.
                                                bRenderTick = RenderLabel(engine, svalue, slbl, pt, align, 0);
                                            }
                                        }
                                    }
                                }
                                if (tr != ChartTickMarkType.None)
                                {
                                    if (bRenderTick)
                                    {
                                        rn = Convert(svalue);
                                        engine.DrawLine(rn, _axrect.Top + dnear, rn, _axrect.Top + dfar);
                                    }
                                }
                            }
                            else
                            {
                                // On a far X axis, ticks are drawn whether or not the label
                                // appears. Labels sit above the bottom edge with vertical code 2.
                                if (lblvisible)
                                {
                                    engine.SetFill(style.Stroke);
                                    _Point pt = new _Point(rn, _axrect.Bottom - dfar);
                                    RenderLabelLoadingEventArgs args = new RenderLabelLoadingEventArgs(engine, svalue, slbl, new CoreGraphics.CGRect(), (ChartAxis)_axis, i);
                                    args.Rect = new CoreGraphics.CGRect(pt.X - szMaxText.Width / 2, pt.Y - szMaxText.Height, szMaxText.Width, szMaxText.Height);
                                    bool isUpdateLabel = false;
                                    isUpdateLabel = (((ChartAxis)_axis).OnAxisLabelLoading(args) && (((ChartAxis)_axis).IsNative)) || (!((ChartAxis)_axis).IsNative && ((ChartAxis)_axis).IsXFCustom);

                                    slbl = args.LabelString;
                                    if (!isUpdateLabel || (isUpdateLabel && !isXF))
                                    {
                                        if (slbl != null)
                                        {
                                            if (angle != 0)
                                            {
                                                DrawRotatedLabel(engine, slbl, pt, angle.Value, isNear);
                                            }
                                            else
                                            {
                                                RenderLabel(engine, svalue, slbl, pt, align, 2);
                                            }
                                        }
                                    }
                                }
                                if (tr != ChartTickMarkType.None)
                                {
                                    rn = Convert(svalue);
                                    engine.DrawLine(rn, _axrect.Bottom - dnear, rn, _axrect.Bottom - dfar);
                                }
                            }
                        }
                    }
                }
                // The major values are passed so that minor ticks landing exactly on a major value
                // are left out.
                DrawMinorGridAndTicks(engine, vals, isVert, isNear);
            }
            // Runs even when the range is NaN, so the axis line and title always appear unless
            // Position is None.
            DrawTitleAndLine(engine, style, isVert, isNear);
        }

        /// <summary>
        /// Minor grid and ticks
        /// </summary>
        /// <param name="engine"></param>
        /// <param name="vals"></param>
        private void DrawMinorGridAndTicks(IRenderEngine engine, List<double> vals, bool isVert, bool isNear)
        {
            // Nothing to draw when the minor grid is off and minor ticks are None.
            if (!_axis.MinorGrid && _axis.MinorTickMarks == ChartTickMarkType.None)
            {
                // no grid, no ticks, just return
                return;
            }

            // Linear axes step from the major values. Log axes draw minors only when MinorUnit >
            // 0, and otherwise draw none.
            if (double.IsNaN(_axis.LogBase))
            {
                // not logarithmic
                CreateMinors(engine, vals, isVert, isNear, false);
            }
            else
            {
                if (_axis.MinorUnit > 0)
                {
                    List<double> allVals = new List<double>();
                    // A positive unit puts CreateLogLabels in power mode. A null label list means
                    // only values are produced.
                    CreateLogLabels(_actualMin, _actualMax, _axis.MinorUnit, allVals, null, false);
                    List<double> ticks = new List<double>();
                    for (int i = 0; i < allVals.Count; i++)
                    {
                        double svalue = allVals[i];
                        // IndexOf compares doubles exactly, so only values equal to a major value
                        // are skipped. Values at or below _actualMin are dropped too.
                        if (vals.IndexOf(svalue) == -1)
                        {
                            if (svalue > _actualMin)
                            {
                                ticks.Add(svalue);
                            }
                        }
                    }
                    RenderMinors(engine, ticks, isVert, isNear);
                }
            }
        }

        /// <summary>
        /// The axis line is drawn on the edge facing the plot (right for near Y, left for far Y,
        /// top for near X, bottom for far X). The title goes on the outer side, centred along the
        /// axis and rotated -90 or +90 on vertical axes.
        /// </summary>
        private void DrawTitleAndLine(IRenderEngine engine, _Style style, bool isVert, bool isNear)
        {
            engine.SetStroke(style.Stroke);
            engine.SetStrokeThickness(style.StrokeThickness);
            engine.SetStrokePattern(style.StrokePattern);
            if (isVert)
            {
                if (isNear)
                {
                    // The left axis, the scale value to the right of the
                    if (_axis.AxisLine)
                    {
                        engine.DrawLine(_axrect.Right, _axrect.Top, _axrect.Right, _axrect.Bottom);
                    }
                    // Draw the left axis labels
                    if (!string.IsNullOrEmpty(_axis.Title))
                    {
                        // The title centre sits half the title's measured height in from the outer
                        // edge, so the rotated text stays inside the strip GetHeight reserved for
                        // it.
                        _Point pt = new _Point(_axrect.Left + _szTitle.Height * 0.5, // Off by one char 0.5
                            _axrect.Top + 0.5 * _axrect.Height);
                        var axisStyle = ((IStyleProvider)_axis).GetStyle("Title");
                        engine.SetFill(axisStyle.Stroke);
                        engine.SetFont(axisStyle.Font as C1Font);
                        RenderUtils.RenderRotatedText(engine, _axis.Title, pt, 1, 1, pt, -90);
                    }
                }
                else
                {
                    // Scale on the right, left of the scale value
                    if (_axis.AxisLine)
                    {
                        engine.DrawLine(_axrect.Left, _axrect.Top, _axrect.Left, _axrect.Bottom);
                    }// Draw the right axis labels
                    if (!string.IsNullOrEmpty(_axis.Title))
                    {
                        _Point pt = new _Point(_axrect.Right - _szTitle.Height * 0.5, _axrect.Top + 0.5 * _axrect.Height);
                        var axisStyle = ((IStyleProvider)_axis).GetStyle("Title");
                        engine.SetFill(axisStyle.Stroke);
                        engine.SetFont(axisStyle.Font as C1Font);
                        RenderUtils.RenderRotatedText(engine, _axis.Title, pt, 1, 1, pt, 90);
                    }
                }
            }
            else
            {
                if (isNear)
                {
                    // The lower axis, the scale value shows the top of
                    if (_axis.AxisLine)
                    {
                        engine.DrawLine(_axrect.Left, _axrect.Top, _axrect.Right, _axrect.Top);
                    }// Draw the axis labels
                    if (!string.IsNullOrEmpty(_axis.Title))
                    {
                        var axisStyle = ((IStyleProvider)_axis).GetStyle("Title");
                        engine.SetFill(axisStyle.Stroke);
                        engine.SetFont(axisStyle.Font as C1Font);
                        RenderUtils.RenderText(engine, _axis.Title,
                            new _Point(_axrect.Left + 0.5 * _axrect.Width, _axrect.Bottom), 1, 2, null, null, null);
                    }
                }
                else
                {
                    // The upper axis, the scale value to the lower bottom
                    if (_axis.AxisLine)
                    {
                        engine.DrawLine(_axrect.Left, _axrect.Bottom, _axrect.Right, _axrect.Bottom);
                    }
                    // Draw the top axis tags
                    if (!string.IsNullOrEmpty(_axis.Title))
                    {
                        var axisStyle = ((IStyleProvider)_axis).GetStyle("Title");
                        engine.SetFill(axisStyle.Stroke);
                        engine.SetFont(axisStyle.Font as C1Font);
                        RenderUtils.RenderText(engine, _axis.Title,
                            new _Point(_axrect.Left + 0.5 * _axrect.Width, _axrect.Top),
                            1, 0, null, null, null);
                    }
                }
            }
        }

        /// <summary>
        /// Builds values and labels the same way as Render, then draws in polar geometry around
        /// radarChart.Center. The Y axis is radial: rings or polygons as gridlines, ticks along the
        /// start-angle spoke. The X axis is angular: spokes as gridlines, labels outside the outer
        /// ring. No label-loading event is raised here.
        /// </summary>
        public void RenderPolar(IRenderEngine engine, IRadarChart radarChart)
        {
            if (_axis.Position == ChartPositionType.None)
            {
                return;
            }
            double? angle = _actualAngle;
            if (angle > 90)
            {
                angle = 90;
            }
            else if (angle < -90)
            {
                angle = -90;
            }

            bool isVert = IsVertical();
            bool isNear = IsNear();

            var axis = _axis;
            double min = axis.GetMin();
            double max = axis.GetMax();
            double range = max - min;

            // Axis visual element
            var style = (_axis as IStyleProvider).GetStyle();

            var radius = radarChart.Radius;
            var center = radarChart.Center;
            var isPolarExt = radarChart.IsPolar;
            if (!double.IsNaN(range))
            {
                double majorUnit = CalcMajorUnit();
                if (majorUnit == 0)
                {
                    majorUnit = NiceTickNumber(range) * 0.1;
                }
                int cnt = (int)(Math.Floor(range / majorUnit) + 1);
                List<double> vals = new List<double>();
                List<string> lbls = new List<string>();

                // Clear labels rects.
                _rects.Clear();

                double val = Math.Floor(min / majorUnit) * majorUnit;
                if (val < min)
                {
                    val += majorUnit;
                }

                bool isCategory = false;

                // Time axis
                if (_lbls != null && _lbls.Count > 0)
                {
                    lbls = _lbls;

                    if (_values.Count == 0)
                    {
                        isCategory = true;
                        for (int i = 0; i < lbls.Count; i++)
                            vals.Add(i);
                    }
                    else
                        vals = _values;
                }
                else if (isTime)
                {
                    CreateTimeLabels(val, cnt, vals, lbls);
                }
                else if (double.IsNaN(axis.LogBase))
                { // Axis of Actual values
                    CreateLabels(val, cnt, majorUnit, vals, lbls);
                }
                else
                { // Logarithmic axis
                    CreateLogLabels(_actualMin, _actualMax, _axis.MajorUnit, vals, lbls, true);
                }

                cnt = Math.Min(vals.Count, lbls.Count);

                // Ticks number (do not consider Minor tick)
                double lenTick = _TICK_HEIGHT;
                double tickPos = _TICK_WIDTH;
                var tr = axis.MajorTickMarks;
                if (tr == ChartTickMarkType.Outside)
                    tickPos = _TICK_WIDTH;
                else if (tr == ChartTickMarkType.Inside)
                    tickPos = -_TICK_WIDTH;
                else if (tr == ChartTickMarkType.Cross)
                    tickPos = 0;
                double dnear = 0.5 * (tickPos - 1) * lenTick;
                double dfar = 0.5 * (1 + tickPos) * lenTick;

                int align = GetLabelAlign(isVert);

                var gridStyle = (_axis as IStyleProvider).GetStyle("MajorGrid");
                var styleText = style;
                // Painting basic information
                engine.SetFill(style.Stroke);
                engine.SetFont(style.Font as C1Font);
                // Radial (Y) branch: each value becomes a ring whose radius comes from its
                // converted Y position.
                if (isVert)
                {
                    // Rendering scale and the line grid axes
                    for (int i = 0; i < cnt; i++)
                    {
                        double svalue = vals[i];
                        string slbl = lbls[i];
                        bool lblvisible = _axis.Labels && slbl != null;
                        // Show i%unit==0 AxisLabel in Category Axis. unit default is 1.
                        if (lblvisible && isCategory && _axis.MajorUnit > 0 && i % _axis.MajorUnit != 0)
                        {
                            lblvisible = false;
                        }
                        if (svalue >= min && svalue <= max)
                        {
                            bool showGrid = _axis.MajorGrid;
                            // Converted Y pixel. The ring radius lre is how far that pixel lies
                            // above Center.Y.
                            double ln = Convert(svalue) + 0;
                            double lre = radarChart.Center.Y - ln;
                            // Paint a rough grid
                            if (showGrid)
                            {
                                engine.SetStroke(gridStyle.Stroke);
                                engine.SetStrokeThickness(gridStyle.StrokeThickness);
                                engine.SetStrokePattern(gridStyle.StrokePattern);
                                // The fill is cleared before the ring or polygon outline is drawn.
                                engine.SetFill(null);
                                if (isPolarExt)
                                {
                                    engine.DrawEllipse(radarChart.Center.X, radarChart.Center.Y, lre, lre);
                                }
                                else
                                {
                                    // Radar form: a polygon whose corners lie at the angles of the
                                    // X values at this radius. Index 0 pairs with the last value
                                    // so the shape closes, and at least 2 values are required.
                                    var vlist = radarChart.AxisX.GetValues();
                                    if (vlist != null && vlist.Count > 1)
                                    {
                                        for (int k = 0; k < vlist.Count; k++)
                                        {
                                            double angle1 = GetAngle(radarChart, vlist[k == 0 ? vlist.Count - 1 : k - 1]), angle2 = GetAngle(radarChart, vlist[k]);
                                            engine.DrawLine(lre * Math.Cos(angle1) + radarChart.Center.X, lre * Math.Sin(angle1) + radarChart.Center.Y,
                                                    lre * Math.Cos(angle2) + radarChart.Center.X, lre * Math.Sin(angle2) + radarChart.Center.Y);
                                        }
                                    }
                                }
                            }
                            // Paint the scale line and axis lines
                            engine.SetStrokePattern(null);
                            engine.SetStroke(styleText.Stroke);
                            engine.SetStrokeThickness(styleText.StrokeThickness);

                            // Start angle in radians, shifted by -π/2 so that 0 points straight up
                            // on screen. For example, at 0° cos = 0 and sin = -1, so y0 = Center.Y
                            // - lre.
                            var a = radarChart.StartAngle * (Math.PI / 180) - (Math.PI / 2);
                            double x0 = lre * Math.Cos(a) + radarChart.Center.X, y0 = lre * Math.Sin(a) + radarChart.Center.Y;
                            if (isNear)
                            {
                                if (tr != ChartTickMarkType.None)
                                {
                                    // The tick runs perpendicular to the spoke along (-sin a, cos
                                    // a). For a start angle of 0 that direction is horizontal.
                                    engine.DrawLine(x0 - dnear * Math.Sin(a), y0 + dnear * Math.Cos(a), x0 - dfar * Math.Sin(a), y0 + +dfar * Math.Cos(a));
                                }
                                if (lblvisible)
                                {
                                    engine.SetFill(style.Stroke);
                                    // The label x is taken from the spoke point minus the tick
                                    // reach and the gap, while y is the converted pixel ln rather
                                    // than y0.
                                    _Point pt = new _Point(x0 - dfar - _TICK_LABEL_DISTANCE, ln);
                                    if (angle > 0)
                                    {
                                        if (angle == 90)
                                        {
                                            // At exactly ±90, the anchor shifts right by the label
                                            // gap before the rotated text is drawn.
                                            pt.X += _TICK_LABEL_DISTANCE;
                                            RenderUtils.RenderRotatedText(engine, slbl, pt, 1, 2, pt, angle.Value);
                                        }
                                        else
                                        {
                                            RenderUtils.RenderRotatedText(engine, slbl, pt, 2, 1, pt, angle.Value);
                                        }
                                    }
                                    else if (angle < 0)
                                    {
                                        if (angle == -90)
                                        {
                                            pt.X += _TICK_LABEL_DISTANCE;
                                            RenderUtils.RenderRotatedText(engine, slbl, pt, 1, 0, pt, angle.Value);
                                        }
                                        else
                                        {
                                            RenderUtils.RenderRotatedText(engine, slbl, pt, 2, 1, pt, angle.Value);
                                        }
                                    }
                                    else
                                    {
                                        RenderLabel(engine, svalue, slbl, pt, 2, align);
                                    }
                                }
                            }
                            else
                            {
                                if (tr != ChartTickMarkType.None)
                                {
                                    // The far branch places ticks and labels from the axis
                                    // rectangle's left edge, not from the spoke point.
                                    engine.DrawLine(_axrect.Left + dnear, ln, _axrect.Left + dfar, ln);
                                }
                                if (lblvisible)
                                {
                                    engine.SetFill(style.Stroke);
                                    _Point pt = new _Point(_axrect.Left + dfar + _TICK_LABEL_DISTANCE, ln);
                                    if (angle > 0)
                                    {
                                        if (angle == 90)
                                        {
                                            RenderUtils.RenderRotatedText(engine, slbl, pt, 1, 0, pt, angle.Value);
                                        }
                                        else
                                        {
                                            RenderUtils.RenderRotatedText(engine, slbl, pt, 0, 1, pt, angle.Value);
                                        }
                                    }
                                    else if (angle < 0)
                                    {
                                        if (angle == -90)
                                        {
                                            RenderUtils.RenderRotatedText(engine, slbl, pt, 1, 2, pt, angle.Value);
                                        }
                                        else
                                        {
                                            RenderUtils.RenderRotatedText(engine, slbl, pt, 0, 1, pt, angle.Value);
                                        }
                                    }
                                    else
                                    {
                                        RenderLabel(engine, svalue, slbl, pt, 0, align);
                                    }
                                }
                            }
                        }
                    }
                }
                else
                { // Horizontal
                    // Rendering scale and the line grid axes
                    for (int i = 0; i < cnt; i++)
                    {
                        double svalue = vals[i];
                        string slbl = lbls[i];
                        bool lblvisible = _axis.Labels && slbl != null;
                        // Show i%unit==0 AxisLabel in Category Axis. unit default is 1.
                        if (lblvisible && isCategory && _axis.MajorUnit > 0 && i % _axis.MajorUnit != 0)
                        {
                            lblvisible = false;
                        }
                        if (svalue >= min && svalue <= max)
                        {
                            bool showGrid = _axis.MajorGrid;
                            // Angle in radians of this X value, supplied by the radar chart.
                            double pointAngle = GetAngle(radarChart, svalue);
                            // Labels sit 4 beyond the outer ring along the value's direction.
                            double r1 = radius + 4;
                            double cosA = Math.Cos(pointAngle), sinA = Math.Sin(pointAngle);
                            double x0 = r1 * cosA + radarChart.Center.X, y0 = r1 * sinA + radarChart.Center.Y;
                            // Used only to hide the label when the converted value is not finite.
                            double rn = Convert(svalue);

                            if (double.IsNaN(rn) || double.IsInfinity(rn))
                            {
                                lblvisible = false;
                            }
                            if (showGrid)
                            {
                                double x1 = radius * cosA + radarChart.Center.X, y1 = radius * sinA + radarChart.Center.Y;
                                engine.SetStroke(gridStyle.Stroke);
                                engine.SetStrokeThickness(gridStyle.StrokeThickness);
                                engine.SetStrokePattern(gridStyle.StrokePattern);
                                // Gridline is a spoke from the centre to the outer ring.
                                engine.DrawLine(radarChart.Center.X, radarChart.Center.Y, x1, y1);
                            }
                            // Paint the scale lines and axis lines
                            engine.SetStrokePattern(null);
                            engine.SetStroke(styleText.Stroke);
                            engine.SetStrokeThickness(styleText.StrokeThickness);

                            // The tick lies along the spoke, from radius + dnear to radius + dfar.
                            // Outside covers radius to radius + 6.
                            if (tr != ChartTickMarkType.None)
                            {
                                double r2 = radius + dnear;
                                double r3 = radius + dfar;
                                double x2 = r2 * cosA + radarChart.Center.X, y2 = r2 * sinA + radarChart.Center.Y;
                                double x3 = r3 * cosA + radarChart.Center.X, y3 = r3 * sinA + radarChart.Center.Y;
                                engine.DrawLine(x2, y2, x3, y3);
                            }

                            if (lblvisible)
                            {
                                engine.SetFill(style.Stroke);
                                _Point pt = new _Point(x0, y0);
                                // The spoke angle is converted to degrees to pick alignment codes,
                                // so labels extend away from the ring.
                                var result = GetPolarLabelAlign((pointAngle) * 180.0 / Math.PI);
                                RenderLabel(engine, svalue, slbl, pt, (int)result.X, (int)result.Y);
                            }
                        }
                    }
                } // Horizontal
            }
            // Axis line: the radial axis draws the start-angle spoke; the angular axis draws the
            // outer circle (polar) or polygon (radar), skipping edges with NaN angles.
            if (_axis.AxisLine)
            {
                engine.SetStroke(style.Stroke);
                engine.SetStrokeThickness(style.StrokeThickness);
                engine.SetStrokePattern(style.StrokePattern);
                engine.SetFill(null);
                if (isVert)
                {
                    {
                        var startAngle = radarChart.StartAngle * (Math.PI / 180) - (Math.PI / 2);
                        double x1 = radius * Math.Cos(startAngle) + radarChart.Center.X, y1 = radius * Math.Sin(startAngle) + radarChart.Center.Y;// end
                        engine.DrawLine(radarChart.Center.X, radarChart.Center.Y, x1, y1);
                    }
                }
                else
                {
                    if (isPolarExt)
                    {
                        engine.DrawEllipse(radarChart.Center.X, radarChart.Center.Y, radius, radius);
                    }
                    else
                    {
                        var vlist = radarChart.AxisX.GetValues();
                        if (vlist != null && vlist.Count > 1)
                        {

                            for (int k = 0; k < vlist.Count; k++)
                            {
                                double angle1 = GetAngle(radarChart, vlist[k == 0 ? vlist.Count - 1 : k - 1]), angle2 = GetAngle(radarChart, vlist[k]);
                                if (!double.IsNaN(angle1) && !double.IsNaN(angle2))
                                {
                                    engine.DrawLine(radius * Math.Cos(angle1) + radarChart.Center.X, radius * Math.Sin(angle1) + radarChart.Center.Y,
                                        radius * Math.Cos(angle2) + radarChart.Center.X, radius * Math.Sin(angle2) + radarChart.Center.Y);
                                }
                            }
                        }
                    }
                }
            }
        }


        private double GetAngle(IRadarChart radarChart, double val)
        {
            return radarChart.ConvertAngle(val);
        }

        /// <summary>
        /// Wraps the angle once into about ±180, then returns alignment codes: X is 0 on the right
        /// half, 2 on the left and 1 straight up or down; Y is 2 at -90 (top), 0 at 90 (bottom) and
        /// 1 otherwise. Example: 0° gives (0, 1), 180° gives (2, 1), -90° gives (1, 2).
        /// </summary>
        private _Point GetPolarLabelAlign(double angle)
        {
            if (angle < -180)
            {
                angle += 360;
            }
            else if (angle > 180)
            {
                angle -= 360;
            }
            _Point align = new _Point();
            if (angle == -90)
            {
                align.Y = 2;
            }
            else if (angle == 90)
            {
                align.Y = 0;
            }
            else
            {
                align.Y = 1;
            }
            if (Math.Abs(angle) < 90)
            {
                align.X = -1;
            }
            else if (Math.Abs(angle) > 90)
            {
                align.X = 1;
            }
            align.X += 1;
            return align;
        }

        private bool DrawRotatedLabel(IRenderEngine engine, string s, _Point lblpt, double angle, bool isNear)
        {
            var szLabel = engine.MeasureString(s);
            // Collision box uses the text height (+2) as its width and the text width as its
            // height, an upright approximation of the rotated label placed at the anchor.
            var rect = new _Rect(lblpt.X, lblpt.Y, (double)(szLabel.Height + 2), (double)(szLabel.Width));
            // Show always draws. Auto draws only if the box hits no earlier label. Any other
            // setting never draws.
            bool renderTick = _axis.OverlappingLabels == ChartOverlappingLabels.Show || (_axis.OverlappingLabels == ChartOverlappingLabels.Auto && TestIntersection(rect));
            if (renderTick)
            {
                _rects.Add(rect);
                if (angle != 90 && angle != -90)
                {
                    if (isNear)
                    {
                        // Except at ±90, the anchor moves outward by half the text height times
                        // |sin(angle)|: down for near axes, up for far axes.
                        lblpt.Y += 0.5 * szLabel.Height * Math.Abs(Math.Sin(RenderUtils.Angle2Radian(angle)));
                    }
                    else
                    {
                        lblpt.Y -= 0.5 * szLabel.Height * Math.Abs(Math.Sin(RenderUtils.Angle2Radian(angle)));
                    }
                }
                // Near axes use code 0 for positive angles and 2 for negative; far axes use the
                // reverse.
                int align = isNear ? angle > 0 ? 0 : 2 : angle > 0 ? 2 : 0;
                RenderUtils.RenderRotatedText(engine, s, lblpt, align, 1, lblpt, angle);
            }
            return renderTick;
        }

        /// <summary>
        /// Defaults to 1 (centre). Vertical axes honour only Top → 0 and Bottom → 2; horizontal
        /// axes honour only Left → 0 and Right → 2. Any other setting stays 1.
        /// </summary>
        private int GetLabelAlign(bool isVert)
        {
            int align = 1;
            AxisLabelAlignment alignment = _axis.LabelAlignment;
            if (alignment != AxisLabelAlignment.Center)
            {
                if (isVert)
                {
                    if (alignment == AxisLabelAlignment.Top)
                    {
                        align = 0;
                    }
                    else if (alignment == AxisLabelAlignment.Bottom)
                    {
                        align = 2;
                    }
                }
                else
                {
                    if (alignment == AxisLabelAlignment.Left)
                    {
                        align = 0;
                    }
                    else if (alignment == AxisLabelAlignment.Right)
                    {
                        align = 2;
                    }
                }
            }
            return align;
        }

        /// <summary>
        /// Format scale value.
        /// </summary>
        /// <param name="value">Scale value</param>
        /// <returns>String</returns>
        internal string FormatValue(double value)
        {
            // Time values are OADate doubles, converted to DateTime and formatted with Format or
            // the default chosen from the range.
            if (isTime)
            {
                string fmt = string.IsNullOrEmpty(_axis.Format) ? _defFmtTime : _axis.Format;
                return DataUtils.FromOADate(value).ToString(fmt);
            }
            if (string.IsNullOrEmpty(_axis.Format))
            {
                // Natural-log axes without Format show "e " plus the exponent, so e² gives "e 2".
                // Non-positive values give an empty label.
                if (_axis.LogBase == Math.E)
                {
                    if (value > 0)
                    {
                        return string.Format("e {0}", Math.Log(value));
                    }
                    else
                    {
                        return "";
                    }
                }
                else
                    return value.ToString("0.##");
            }
            else
            {
                // The D and X standard formats apply only to integral types, so the value is
                // truncated to int first (12.7 with "D3" → "012"). Any d, D, x or X anywhere in
                // the format string triggers the truncation.
                if (_axis.Format.Contains("d") || _axis.Format.Contains("D") || _axis.Format.Contains("x") || _axis.Format.Contains("X"))
                    return ((int)value).ToString(_axis.Format);
                return value.ToString(_axis.Format);
            }
        }

        /// <summary>
        /// Sets pixel = val0 + k·value, or val0 + k·ln(value) on log axes. Example: an X axis with
        /// left 50, width 200, min 0 and max 100 gives k = 2 and val0 = 50, so 25 → 100. A Y axis
        /// with top 10, height 300 and the same range gives k = -3 and val0 = 310, so 0 → 310 and
        /// 100 → 10.
        /// </summary>
        private void UpdateConvert()
        {
            // A custom conversion replaces the coefficient maps entirely.
            if (_customConvert != null)
            {
                _convertFunc = CustomConvertWrapper;
                return;
            }
            double min = _axis.GetMin();
            double max = _axis.GetMax();
            // Equal limits would divide by zero, so k and val0 become 0 and every value maps to 0.
            if (min == max)
            {
                val0 = k = 0;
                _convertFunc = ConvertRegular;
                return;
            }

            double left = _axrect.Left;
            double width = _axrect.Width;
            double top = _axrect.Top;
            double height = _axrect.Height;

            AxisType tp = _axis.AxisType;
            double logbase = _axis.LogBase;
            // LogBase NaN or ≤ 0 selects a linear map. Reversed flips the sign of k and moves val0
            // to the opposite edge.
            if (double.IsNaN(logbase) || logbase <= 0)
            { // Not logarithmic.
                if (_axis.Reversed)
                {
                    if (tp == AxisType.Y)
                    {
                        k = height / (max - min);
                        val0 = top - min * height / (max - min);
                    }
                    else
                    {
                        k = -width / (max - min);
                        val0 = left + width + min * width / (max - min);
                    }
                }
                else
                {
                    if (tp == AxisType.Y)
                    {
                        k = -height / (max - min);
                        val0 = top + height + min * height / (max - min);
                    }
                    else
                    {
                        k = width / (max - min);
                        val0 = left - min * width / (max - min);
                    }
                }
                _convertFunc = ConvertRegular;
            }
            else
            { // Logarithmic.
                // Only the ratio of logarithms matters, so natural logs work for any base.
                // Example: X axis, left 0, width 200, min 1, max 100: k ≈ 43.43, val0 = 0, so 10 →
                // 100, the middle.
                double denom = Math.Log(max / min);
                if (_axis.Reversed)
                {
                    if (tp == AxisType.Y)
                    {
                        k = height / denom;
                        val0 = top - k * Math.Log(min);
                    }
                    else
                    {
                        k = -width / denom;
                        val0 = left + width - k * Math.Log(min);
                    }
                }
                else
                {
                    if (tp == AxisType.Y)
                    {
                        k = -height / denom;
                        val0 = top + height - k * Math.Log(min);
                    }
                    else
                    {
                        k = width / denom;
                        val0 = left - k * Math.Log(min);
                    }
                }
                _convertFunc = ConvertLog;
            }
        }
        private double ConvertRegular(double val)
        {
            return val0 + k * val;
        }
        /// <summary>
        /// A logarithm needs a positive value, so non-positive values are pinned to the bottom edge
        /// of the axis rectangle.
        /// </summary>
        private double ConvertLog(double val)
        {
            if (val <= 0)
            {
                return AxisRect.Bottom;
            }
            return val0 + k * Math.Log(val);
        }

        /// <summary>
        /// Reflects the map built by the last Layout (or 0 before any Layout).
        /// </summary>
        public double Convert(double val)
        {
            return _convertFunc(val);
        }
        /// <summary>
        /// Inverts a pixel position using _actualMin/_actualMax and the stored rectangle. Example:
        /// an X axis with left 50, width 200 and range 0..100 maps pixel 100 to 0 + 50·100/200 =
        /// 25. Equal limits return 0.
        /// </summary>
        public double ConvertBack(double val)
        {
            if (_actualMax == _actualMin)
            {
                return 0;
            }
            if (_customConvertBack != null)
            {
                // The custom inverse is called with 0 for both extra arguments.
                return _customConvertBack(val, 0, 0);
            }

            double o = _axrect.Left;
            double w = _axrect.Width;
            double p = _axrect.Top;
            double h = _axrect.Height;
            double d = _actualMax - _actualMin;
            double lb = _axis.LogBase;
            var tp = _axis.AxisType;
            if (double.IsNaN(lb) || lb <= 0)
            { // Regular
                if (_axis.Reversed)
                {
                    if (tp == AxisType.Y)
                    {
                        return _actualMin + (val - p) * d / h;
                    }
                    else
                    {
                        return _actualMin + (o + w - val) * d / w;
                    }
                }
                else
                {
                    if (tp == AxisType.Y)
                    {
                        return _actualMax - (val - p) * d / h;
                    }
                    else
                    {
                        return _actualMin + (val - o) * d / w;
                    }
                }
            }
            else
            { // Logarithmic
                // Fraction of the axis length, measured from the minimum end; a reversed axis
                // measures from the other end.
                double k;
                if (_axis.Reversed)
                {
                    if (tp == AxisType.Y)
                    {
                        k = (val - p) / h;
                    }
                    else
                    {
                        k = 1 - (val - o) / w;
                    }
                }
                else
                {
                    if (tp == AxisType.Y)
                    {
                        k = 1 - (val - p) / h;
                    }
                    else
                    {
                        k = (val - o) / w;
                    }
                }

                // Interpolates in log space and converts back: base^(ln value / ln base) = value.
                // Example: min 1, max 100 and fraction 0.5 give 10.
                return Math.Pow(lb, (Math.Log(_actualMin) + (Math.Log(_actualMax) - Math.Log(_actualMin)) * k) / Math.Log(lb));
            }
        }

        public void UpdateActualLimits(DataType? dataType, double dataMin, double dataMax, List<string> labels = null, List<double> values = null)
        {
            _axis.GetMin();
            _axis.GetMax();

            // Date data switches formatting and label generation to time mode.
            isTime = dataType == DataType.Date ? true : false;

            var _chartAxis = (ChartAxis)_axis;
            double min = _axis.Min;
            double max = _axis.Max;
            // An explicit Min or Max that passes DataUtils.IsValid wins; otherwise the data limits
            // are used.
            _actualMin = DataUtils.IsValid(min) ? min : dataMin;
            _actualMax = DataUtils.IsValid(max) ? max : dataMax;


            // The raw data range is stored on the ChartAxis, where scale, scroll and
            // DisplayedRange are measured against it.
            _chartAxis._actualDataMin = dataMin;
            _chartAxis._actualDataMax = dataMax;

            // The angular axis of a polar chart always spans 0 to 360.
            if (IsPolar())
            {
                _actualMin = 0;
                _actualMax = 360;
            }

            // A zero-width range is widened by 0.5 on each side, so 5..5 becomes 4.5..5.5. This
            // keeps later divisions by the range finite.
            if (_actualMin == _actualMax)
            {
                _actualMin -= 0.5; _actualMax += 0.5;
            }

            double lb = _axis.LogBase;
            // Log axes need positive limits: a non-positive min becomes 1, and a max below min
            // becomes min + 1.
            if (lb > 0)
            {
                if (_actualMin <= 0) { _actualMin = 1; }
                if (_actualMax < _actualMin) { _actualMax = _actualMin + 1; }
            }
            if (isTime)
            {
                _defFmtTime = TimeUtils.GetTimeDefaultFormat(_actualMax, _actualMin);
            }

            // Runs after the limits are settled and may narrow them to the zoom window.
            ApplyScaleAndScrollPosition(_chartAxis, _chartAxis.Scale, _chartAxis.ScrollPosition);
            var axisLabelDict = _axis.CustomLabels;
            // CustomLabels replaces any passed labels and values, with keys as positions and
            // values as text. Both lists are cleared and refilled in place, so references held
            // elsewhere, such as the one returned by GetValues, see the new content.
            if (axisLabelDict != null)
            {
                _lbls.Clear();
                _values.Clear();
                foreach (var item in axisLabelDict)
                {
                    _lbls.Add(item.Value);
                    _values.Add(item.Key);
                }
            }
            else
            {
                _lbls.Clear();
                if (labels != null)
                    _lbls.AddRange(labels);

                _values.Clear();
                if (values != null)
                    _values.AddRange(values);
            }
        }

        /// <summary>
        /// Narrows _actualMin/_actualMax to the zoom window described by Scale (fraction of the
        /// data range shown), ScrollPosition (0 = start, 1 = end) and DisplayedRange (window
        /// length). The ChartAxis Min/Max, gesture state and back-up values are then reconciled,
        /// and the derived Scale, ScrollPosition and DisplayedRange are written back to the axis.
        /// </summary>
        private void ApplyScaleAndScrollPosition(ChartAxis axis, double scale, double scrollPosition)
        {
            double min = _actualMin;
            double max = _actualMax;
            // limit range 0..1
            if (scale < 0)
                scale = 0;
            else if (scale > 1)
                scale = 1;

            //get current scroll position from another axis when this axis does not have 
            FlexChart chart = (FlexChart)axis.Chart;
            //y axis
            var axisY = chart.AxisY;
            //x axis
            var axisX = chart.AxisX;
            // On a rotated chart, an X axis takes the Y axis's scroll position and scale (and the
            // Y axis the X axis's) whenever that axis has a scroll position set.
            if (chart.Rotated)
            {
                if (axis.AxisType == AxisType.X && !double.IsNaN(axisY.ScrollPosition))
                {
                    scrollPosition = axisY.ScrollPosition;
                    scale = axisY.Scale;
                }

                if (axis.AxisType == AxisType.Y && !double.IsNaN(axisX.ScrollPosition))
                {
                    scrollPosition = axisX.ScrollPosition;
                    scale = axisX.Scale;
                }
            }

            // A scale strictly between 0 and 1 opens a window of scale × data range, offset by the
            // scroll position across the remaining span. Example: data 0..100, scale 0.25, scroll
            // 0.5 gives delta 37.5 and a window of 37.5..62.5.
            if (scale != 0 && scale != 1)
            {
                min = axis._actualDataMin;
                max = axis._actualDataMin + (axis._actualDataMax - axis._actualDataMin) * scale;

                scrollPosition = scrollPosition < 0 ? 0 : scrollPosition > 1 ? 1 : scrollPosition;
                double delta = 0;
                if (scrollPosition >= 0 && scrollPosition <= 1)
                {
                    delta = ((axis._actualDataMax - axis._actualDataMin) * (1 - scale)) * scrollPosition;
                }
                min = min + delta;
                max = max + delta;
            }

            //limit displayed range
            //is is set and is changed
            if (!double.IsNaN(axis.DisplayedRange) && axis.DisplayedRange != preDisplayedRange)
            {
                //check displayed range is over max range
                if ((min + axis.DisplayedRange) <= axis._actualDataMax)
                {
                    max = min + axis.DisplayedRange;
                }
                else
                {
                    max = axis._actualDataMax;
                }
                axis.Scale = (max - min) / (axis._actualDataMax - axis._actualDataMin);
                axis.ScrollPosition = (min - axis._actualDataMin) / ((axis._actualDataMax - axis._actualDataMin) - (max - min));

                preDisplayedRange = axis.DisplayedRange;
            }
            else if (axis.DisplayedRange == preDisplayedRange)
            {
                axis.DisplayedRange = preDisplayedRange = max - min;
            }
            //limit min and max
            //check min is set and min is in range
            if (!double.IsNaN(axis.Min) && axis.Min > axis._actualDataMin && axis.Min < axis._actualDataMax)
            {
                //check in case axis.Min is backup max value
                if (min < axis.Min)
                {
                    min = axis.Min;
                }
                //check min value changed
                if (axis.Min != axis.BackUpMin)
                {
                    min = axis.Min;
                }
                //in the case of swiping
                else if (axis.actualMin > axis.Min && axis.IsGesture)
                {
                    min = axis.actualMin;
                    max = axis.actualMax;
                }
                //update displayed range
                axis.DisplayedRange = preDisplayedRange = max - min;
                //update scale and scroll position
                axis.Scale = (max - min) / (axis._actualDataMax - axis._actualDataMin);
                axis.ScrollPosition = (min - axis._actualDataMin) / ((axis._actualDataMax - axis._actualDataMin) - (max - min));
            }
            //set min out of slider range is not available
            else if (!double.IsNaN(axis.Min) && axis.Min < axis._actualDataMin)
            {
                min = axis.Min;
                //in the case of swiping
                if (axis.actualMin > axis.Min && axis.IsGesture)
                {
                    min = axis.actualMin;
                    max = axis.actualMax;
                }
            }

            //check max is set and max is in range
            if (!double.IsNaN(axis.Max) && axis.Max > axis._actualDataMin && axis.Max < axis._actualDataMax)
            {
                //check in case axis.Max is backup max value
                if (max > axis.Max)
                {
                    max = axis.Max;
                }
                //check max value changed
                if (axis.Max != axis.BackUpMax)
                {
                    max = axis.Max;
                }
                //in the case of swiping
                else if (axis.actualMax < axis.Max && axis.IsGesture)
                {
                    max = axis.actualMax;
                    min = axis.actualMin;
                }
                axis.DisplayedRange = preDisplayedRange = max - min;
                //update scale and scroll position
                axis.Scale = (max - min) / (axis._actualDataMax - axis._actualDataMin);
                axis.ScrollPosition = (min - axis._actualDataMin) / ((axis._actualDataMax - axis._actualDataMin) - (max - min));
            }
            //set max out of slider range ir not available
            else if (!double.IsNaN(axis.Max) && axis.Max > axis._actualDataMax)
            {
                max = axis.Max;
                //in the case of swiping
                if (axis.actualMax < axis.Max && axis.IsGesture)
                {
                    max = axis.actualMax;
                    min = axis.actualMin;
                }
            }

            // An X axis whose window came out as exactly 0..0 keeps the limits it had on entry.
            if (axis.AxisType != AxisType.X || min != 0 || max != 0)
            {
                _actualMin = min;
                _actualMax = max;
            }

            // Records this pass's Min and Max, so the next pass can tell a user change from a
            // repeated value.
            axis.BackUpMin = axis.Min;
            axis.BackUpMax = axis.Max;

            //reset flag
            axis.IsGesture = false;
        }

        /// <summary>
        /// Moves the zoom window so that dataValue lands at its Min, Centre or Max, stores the
        /// result as ScrollPosition and refreshes the chart. Example: data 0..100, window 20, value
        /// 50 with Centre gives an offset of 40 over a scroll span of 80, so ScrollPosition 0.5.
        /// </summary>
        internal void ScrollTo(double dataValue, AxisScrollPosition position)
        {
            ChartAxis axis = (ChartAxis)_axis;
            // Nothing to scroll when the data limits are unknown or the whole range is already
            // shown.
            if ((double.IsNaN(axis._actualDataMin) && double.IsNaN(axis._actualDataMax)) || axis.Scale == 1)
            {
                return;
            }

            // calculate current range
            double range = _actualMax - _actualMin;
            // calculate current scroll range
            double scrollRange = axis._actualDataMax - axis._actualDataMin - range;
            // calculate position based on current Min value
            double scrollPos = 0;
            // limit value
            if (dataValue < axis._actualDataMin) dataValue = axis._actualDataMin;
            // Only the lower bound of the offset is clamped here. ApplyScaleAndScrollPosition
            // clamps the position to 0..1 when the scale is between 0 and 1.
            if (dataValue > axis._actualDataMax) dataValue = axis._actualDataMax;
            // calculate
            if (position == AxisScrollPosition.Center)
            {
                scrollPos = dataValue - axis._actualDataMin - (range / 2);
            }
            if (position == AxisScrollPosition.Max)
            {
                scrollPos = dataValue - axis._actualDataMin - range;
            }
            if (position == AxisScrollPosition.Min)
            {
                scrollPos = dataValue - axis._actualDataMin;
            }
            // limit value
            if (scrollPos < 0) scrollPos = 0;
            // update
            axis.ScrollPosition = scrollPos / scrollRange;
            ((FlexChart)_axis.Chart).Refresh();
        }
        /// <summary>
        /// Dates are converted to their OADate double and scrolled like numbers.
        /// </summary>
        internal void ScrollTo(DateTime dateTime, AxisScrollPosition position)
        {
            var dataValue = DataUtils.ToOADate(dateTime);
            ScrollTo(dataValue, position);
        }

        private void CreateLabels(double start, int len, double delta,
     List<double> vals, List<string> lbls)
        {
            for (int i = 0; i < len; i++)
            {
                // Rounding to 14 decimals removes accumulated float error, so 0 + 0.1·3 yields 0.3
                // rather than 0.30000000000000004.
                double val = Math.Round(start + delta * i, 14);
                string s = FormatValue(val);
                vals.Add(val);
                lbls.Add(s);
            }
        }

        private void CreateTimeLabels(double start, int len,
            List<double> vals, List<string> lbls)
        {
            double dmin = _actualMin, dmax = _actualMax;
            DateTime tmin = DataUtils.FromOADate(_actualMin), tmax = DataUtils.FromOADate(_actualMax);
            string fmt = _axis.Format;

            // The target label count comes from GetAnnoNumber and is capped at 12. It determines
            // the largest span allowed between labels.
            double annoCount = GetAnnoNumber(_axis.AxisType == AxisType.Y);
            if (annoCount > 12)
                annoCount = 12;

            var maxSpan = TimeSpan.FromDays((_actualMax - _actualMin) / annoCount);
            bool unitNotSet = double.IsNaN(_axis.MajorUnit) || _axis.MajorUnit <= 0;
            // Without a MajorUnit, TimeUtils picks a rounded span no larger than needed; otherwise
            // MajorUnit is taken as a number of days.
            var ts = unitNotSet ?
                TimeUtils.NiceTimeSpan(maxSpan, fmt) :
                TimeSpan.FromDays(_axis.MajorUnit);

            if (string.IsNullOrEmpty(fmt))
                fmt = _defFmtTime;

            long sp = ts.Ticks;
            // The start is rounded to the span via TimeUtils and is kept only if the rounding does
            // not return NaN.
            var dtemp = TimeUtils.RoundTime(dmin, ts.TotalDays, false);
            if (!double.IsNaN(dtemp))
            {
                dmin = dtemp;
            }
            dtemp = TimeUtils.RoundTime(dmax, ts.TotalDays, true);
            if (!double.IsNaN(dtemp))
            {
                dmax = dtemp;
            }
            var t = DataUtils.FromOADate(dmin);

            // Regular date year month time formatted axis scale.
            if (ts.TotalDays >= 365 && unitNotSet)
            { // year
                t = new DateTime(tmin.Year, 1, 1);
                if (t < tmin) t = t.AddYears(1);
                int intval = (int)(ts.TotalDays / 365);
                for (DateTime idt = t; idt <= tmax; idt = idt.AddYears(intval))
                {
                    var sdbl = DataUtils.ToOADate(idt);
                    vals.Add(sdbl);
                    lbls.Add(FormatValue(sdbl));
                }
            }
            else if (ts.TotalDays >= 30 && unitNotSet)
            { // month
                t = new DateTime(tmin.Year, tmin.Month, 1);
                if (t < tmin) t = t.AddMonths(1);
                int intval = (int)(ts.TotalDays / 30);
                for (DateTime idt = t; idt <= tmax; idt = idt.AddMonths(intval))
                {
                    var sdbl = DataUtils.ToOADate(idt);
                    vals.Add(sdbl);
                    lbls.Add(FormatValue(sdbl));
                }
            }
            else
            {
                // Use the supplied time
                long tk = sp;

                // When the rounded start lies more than one step before the minimum, it jumps
                // forward by whole steps (integer division of ticks). The loop then keeps only
                // times at or after the minimum.
                long res = (tmin - t).Ticks;
                if (res > tk)
                {
                    t = t.AddTicks((long)Math.Floor((double)(res / tk)) * tk);
                }
                for (; t <= tmax; t = t.AddTicks(sp))
                {
                    if (t >= tmin)
                    {
                        double val = DataUtils.ToOADate(t);
                        vals.Add(val);
                        lbls.Add(FormatValue(val));
                    }
                }
            }
        }

        /// <summary>
        /// Log-axis tick values. Decade mode (unit ≤ 0 or NaN) emits base^i·(1 + k·tick) for each
        /// exponent; power mode emits tick^i. n0 and n1 are the exponents in logbase that bracket
        /// min and max, and values outside [min, max] are dropped.
        /// </summary>
        private void CreateLogLabels(double min, double max, double unit,
            List<double> vals, List<string> lbls, bool isLabels)
        {
            double logbase = _axis.LogBase;
            double lg0 = Math.Log(logbase);
            double n0 = Math.Floor(Math.Log(min) / lg0);
            double n1 = Math.Ceiling(Math.Log(max) / lg0);
            double tick = logbase; // tick = step rate. 10 for scale 10
            // tick of power², 2, 4, 8, 16, 32...
            // tick of power^e, 1~2.718, 2.718~7.389, 7.389~20.09...
            bool logDecade = true; // true = decade, false = power
            if (unit > 0)
            {
                // Use MinorUnit.
                logDecade = false;
                tick = unit;
                // Upward to decade.
                if (tick < logbase) { tick = logbase; }
            }


            // Estimated tick count. Example: base 10, range 1..1e6 gives exponents 0..6, so 7 in
            // decade mode.
            double ticksnum = (n1 - n0 + 1) * logbase / tick;
            int step = 1;
            if (isLabels)
            {
                // Estimated maximum tick cnt.
                double estimatedTickCount = GetAnnoNumber(IsVertical());
                if (ticksnum > estimatedTickCount)
                {
                    // Too many ticks for the space are thinned by skipping exponents. 7 ticks with
                    // room for 5 gives step floor(7/5 + 1) = 2, so exponents 0, 2, 4, 6.
                    step = (int)Math.Floor(ticksnum / estimatedTickCount + 1);
                }
                else if (logDecade)
                {
                    // Log power.
                    if (ticksnum <= 0.2 * estimatedTickCount)
                    {
                        // Few decades relative to the available space add intermediate values.
                        // tick = 2 for base 10 yields 1, 3, 5, 7 and 9 times each power.
                        tick = 0.2 * logbase;
                    }
                    else if (ticksnum <= 0.1 * estimatedTickCount)
                    {
                        tick = 0.1 * logbase;
                    }
                }
            }
            for (double i = n0; i <= n1; i += step)
            {
                if (logDecade)
                {
                    // Backward compatibility.
                    double basei = Math.Pow(logbase, i);
                    // With tick = base, only k = 0 passes, giving exactly one value per power.
                    for (int k = 0; k * tick < logbase - 1; k++)
                    {
                        double val = basei * (1 + k * tick);
                        if (val >= min && val <= max)
                        {
                            if (k == 0)
                            {
                                // Power values are inserted at the front, so they come first (in
                                // reverse order). Under Auto overlap they are tested before, and
                                // therefore win over, intermediate values.
                                vals.Insert(0, val);
                                if (lbls != null)
                                {
                                    lbls.Insert(0, FormatValue(val));
                                }
                            }
                            else
                            {
                                vals.Add(val);
                                if (lbls != null)
                                {
                                    lbls.Add(FormatValue(val));
                                }
                            }
                        }
                    }
                }
                else
                {
                    double val = Math.Pow(tick, i);
                    if (val >= min && val <= max)
                    {
                        vals.Add(val);
                        if (lbls != null)
                        {
                            lbls.Add(FormatValue(val));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Minor positions step by delta (MinorUnit, or half the major step) down from the first
        /// major value and up from it. Values exactly equal to a major value are skipped. Example:
        /// majors 0, 10, 20, range 0..25, delta 5 gives 5 and 15.
        /// </summary>
        private void CreateMinors(IRenderEngine engine,
            List<double> vals, bool isVert, bool isNear, bool isCategory)
        {
            if (vals != null && vals.Count > 1)
            {

                double majUnit = _axis.MajorUnit;
                // Without MajorUnit, the major step is the gap between the first two major values,
                // so at least two are required.
                double step = double.IsNaN(majUnit) || majUnit <= 0 ? vals[1] - vals[0] : majUnit;
                // Default is half of the scale
                double delta = double.IsNaN(_axis.MinorUnit) || _axis.MinorUnit <= 0 ? step * 0.5 : _axis.MinorUnit;
                List<double> ticks = new List<double>();
                for (double val0 = vals[0]; val0 > _actualMin && ticks.Count < MAX_MINOR; val0 -= delta)
                {
                    if (vals.IndexOf(val0) == -1)
                    {
                        ticks.Add(val0);
                    }
                }
                // Category Axis or time span is greater than the minimum settings, the minor numeric grid judgments.
                for (double val0 = vals[0] + delta; val0 < _actualMax && ticks.Count < MAX_MINOR; val0 += delta)
                {
                    if (vals.IndexOf(val0) == -1)
                    {
                        ticks.Add(val0);
                    }
                    else if (isCategory && !double.IsNaN(majUnit) && val0 % majUnit != 0)
                    {
                        ticks.Add(val0);
                    }
                }
                RenderMinors(engine, ticks, isVert, isNear);
            }
        }

        private void RenderMinors(IRenderEngine engine, List<double> ticks, bool isVert, bool isNear)
        {
            // Minor ticks are 4 long: Outside spans 0..4, Inside -4..0, Cross -2..2 relative to
            // the axis line. None draws gridlines only.
            double lenTick = 4;
            double tickPos = _TICK_WIDTH;
            var tr = _axis.MinorTickMarks;

            bool renderTick = true;
            if (tr == ChartTickMarkType.Outside)
                tickPos = _TICK_WIDTH;
            else if (tr == ChartTickMarkType.Inside)
                tickPos = -_TICK_WIDTH;
            else if (tr == ChartTickMarkType.Cross)
                tickPos = 0;
            else
                renderTick = false;

            // ticks
            double dnear = 0.5 * (tickPos - 1) * lenTick;
            double dfar = 0.5 * (1 + tickPos) * lenTick;

            int cnt = ticks == null ? 0 : ticks.Count;
            bool plotgrid = _axis.MinorGrid;
            var rcPlot = _plotrect;
            var styleText = (_axis as IStyleProvider).GetStyle();
            // MinorGrid Style.
            var gridStyle = (_axis as IStyleProvider).GetStyle("MinorGrid");
            // Tick and grid styles alternate for each value, so both are set again before each
            // line.
            for (int i = 0; i < cnt; i++)
            {
                if (isVert)
                {
                    double ln = Convert(ticks[i]);
                    if (renderTick)
                    {
                        engine.SetStrokePattern(null);
                        engine.SetStroke(styleText.Stroke);
                        engine.SetStrokeThickness(styleText.StrokeThickness);

                        if (isNear)
                        {
                            engine.DrawLine(_axrect.Right - dnear, ln, _axrect.Right - dfar, ln);
                        }
                        else
                        {
                            engine.DrawLine(_axrect.Left + dnear, ln, _axrect.Left + dfar, ln);
                        }
                    }

                    if (plotgrid)
                    {
                        engine.SetStroke(gridStyle.Stroke);
                        engine.SetStrokeThickness(gridStyle.StrokeThickness);
                        engine.SetStrokePattern(gridStyle.StrokePattern);
                        engine.DrawLine(rcPlot.Left, ln, rcPlot.Right, ln);
                    }
                }
                else
                {
                    // not vert
                    double rn;
                    rn = Convert(ticks[i]);
                    if (renderTick)
                    {
                        engine.SetStrokePattern(null);
                        engine.SetStroke(styleText.Stroke);
                        engine.SetStrokeThickness(styleText.StrokeThickness);

                        if (isNear)
                        {
                            engine.DrawLine(rn, _axrect.Top + dnear, rn, _axrect.Top + dfar);
                        }
                        else
                        {
                            engine.DrawLine(rn, _axrect.Bottom - dnear, rn, _axrect.Bottom - dfar);
                        }
                    }

                    if (plotgrid)
                    {
                        engine.SetStroke(gridStyle.Stroke);
                        engine.SetStrokeThickness(gridStyle.StrokeThickness);
                        engine.SetStrokePattern(gridStyle.StrokePattern);
                        engine.DrawLine(rn, rcPlot.Top, rn, rcPlot.Bottom);
                    }
                }
            }
        }

        private bool RenderLabel(IRenderEngine engine, double val, string text, _Point pos, int ha, int va)
        {
            bool isRenderLabel = false;
            if (!string.IsNullOrEmpty(text))
            {
                // In Auto mode, TestIntersection goes to RenderText as its admission test. A
                // returned rectangle of zero width is treated as not drawn.
                var rect = _axis.OverlappingLabels == ChartOverlappingLabels.Auto ?
                    RenderUtils.RenderText(engine, text, pos, ha, va, null, null, TestIntersection) :
                        RenderUtils.RenderText(engine, text, pos, ha, va, null, null, null);
                if (rect.Width > 0)
                {
                    // The stored box is shifted by 2 and widened by 4, so following labels are
                    // tested against padding.
                    rect.Left += 2; // Avoid overlap
                    rect.Width += 4;
                    _rects.Add(rect);
                    isRenderLabel = true;
                }
            }
            return isRenderLabel;
        }

        /// <summary>
        /// Returns true when rect touches no label already drawn in this pass. RenderLabel and
        /// DrawRotatedLabel use it to decide whether a label may be drawn.
        /// </summary>
        private bool TestIntersection(_Rect rect)
        {
            for (int i = _rects.Count, j = 0; j < i; j++)
            {
                if (_rects[j].Intersect(rect))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Spreads the in-range labels proportionally across width w and reports overlap if
        /// consecutive ones are closer than the label width + 12. Example: w 300, range 0..9, 10
        /// labels are 33.3 apart, so a 25-wide label (needing 37) overlaps.
        /// </summary>
        private bool IsOverlapped(IRenderEngine engine, double w)
        {
            var lbls = _lbls;
            if (lbls != null && lbls.Count > 0)
            {
                int count = lbls.Count;
                // _values is used only when it pairs one-to-one with the labels; otherwise indices
                // are used as positions.
                var vals = _values != null && _values.Count == count ? _values : null;
                double lastX = 0;
                for (int i = 0; i < count; i++)
                {
                    double val = vals != null ? vals[i] : i;
                    if (val >= _actualMin && val <= _actualMax)
                    {
                        double x = w * (val - _actualMin) / (_actualMax - _actualMin);
                        var seize = engine.MeasureString(lbls[i]);
                        if (i > 0 && Math.Abs(x - lastX) < seize.Width + 12)
                        {
                            return true;
                        }
                        lastX = x;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// A positive MajorUnit is used directly. Otherwise cnt = range / label capacity is tried
        /// as a rounded 2·cnt, then an upward-snapped cnt, then NiceTickNumber(cnt), which is never
        /// below cnt. Example: range 100 with capacity 10: precision -1, NiceNumber(20, 1, true) =
        /// 20 ≥ 10, so the unit is 20.
        /// </summary>
        private double CalcMajorUnit()
        {
            double majorUnit = _axis.MajorUnit;
            if (double.IsNaN(majorUnit) || majorUnit <= 0)
            {
                double range = _actualMax - _actualMin;
                double precis = NicePrecision(range); // How many decimal. 
                // out cntrequired, [2, 5]
                double cnt = range / GetAnnoNumber(_axis.AxisType == AxisType.Y);
                majorUnit = NiceNumber(2 * cnt, -precis, true);
                if (majorUnit < cnt)
                {
                    majorUnit = NiceNumber(cnt, -precis + 1, false);
                }

                if (majorUnit < cnt)
                {
                    majorUnit = NiceTickNumber(cnt);
                }
            }
            return majorUnit;
        }

        /// <summary>
        /// Calculation tick label values ​​automatically.
        /// </summary>
        /// <param name="x">Axis visible range.</param>
        /// <returns></returns>
        private double NiceTickNumber(double x)
        {
            if (x == 0.0)
            {
                return x;
            }

            if (x < 0.0)
            {
                x = -x;
            }

            double exp = Math.Floor(Math.Log10(x));
            double f = x / Math.Pow(10.0, exp); // To get the power of 10
            double nice;

            if (f <= 1)
                nice = 1;
            else if (f <= 2)
                nice = 2;
            else if (f <= 5)
                nice = 5;
            else
                nice = 10;

            return nice * Math.Pow(10.0, exp);
        }

        /// <summary>
        /// Get the tick number specified height (horizontal).
        /// </summary>
        private double GetAnnoNumber(bool isVert)
        {
            double annoHeight = isVert ? _annoSize.Height : _annoSize.Width;
            double axisHeight = isVert ? _axrect.Height : _axrect.Width;
            if (annoHeight > 0 && axisHeight > 0)
            {
                var v = Math.Floor(axisHeight / annoHeight);
                if (v <= 0)
                {
                    v = 1;
                }
                // Display up to 10 tick.
                return Math.Min(v, 10);
            }
            return 10;
        }

        /// <summary>
        /// Calculates the number of decimal places.
        /// </summary>
        /// <param name="range"></param>
        /// <returns></returns>
        private double NicePrecision(double range)
        {
            if (range <= 0 || double.IsNaN(range))
            {
                return 0;
            }

            double lgx = Math.Log10(range);
            double d;

            if (lgx >= 0)
                d = Math.Floor(lgx);
            else
                d = Math.Ceiling(lgx);

            if (range / Math.Pow(10, d) < 3)  //not check this condition for double type
            {
                d = -d + 1;
                if (range / Math.Pow(10, d) < 3)
                    d = d + 1;
            }
            return d;
        }

        /// <summary>
        /// Scales x by 10^exp and snaps it. Round mode uses thresholds 1.5, 3, 4.5, 7 for 1, 2, 4,
        /// 5 or 10; otherwise it rounds up to 1, 2, 5 or 10. Example: NiceNumber(20, 1, true): f =
        /// 2 → 2 → 20.
        /// </summary>
        private double NiceNumber(double x, double exp, bool round)
        {
            if (x == 0.0)
                return x;

            if (x < 0.0)
                x = -x;

            double f = x / Math.Pow(10.0, exp);
            double nice = 10;

            if (round)
            {
                if (f < 1.5)
                    nice = 1;
                else if (f < 3)
                    nice = 2;
                else if (f < 4.5)
                    nice = 4;
                else if (f < 7)
                    nice = 5;
            }
            else
            {
                if (f <= 1)
                    nice = 1;
                else if (f <= 2)
                    nice = 2;
                else if (f <= 5)
                    nice = 5;
            }
            return nice * Math.Pow(10.0, exp);
        }

        /// <summary>
        /// True only for the X axis of a radar chart whose IsPolar is set. UpdateActualLimits fixes
        /// that axis to 0..360.
        /// </summary>
        private bool IsPolar()
        {
            return _axis.AxisType == AxisType.X && _axis.Chart is IRadarChart && ((IRadarChart)_axis.Chart).IsPolar;
        }

        private Func<double, double, double, double> _customConvert, _customConvertBack;
        /// <summary>
        /// The forward delegate takes effect at the next UpdateConvert (run by Layout). The inverse
        /// is used by ConvertBack immediately.
        /// </summary>
        internal void SetCustomConversion(Func<double, double, double, double> convert, Func<double, double, double, double> convertBack)
        {
            _customConvert = convert;
            _customConvertBack = convertBack;
        }

        /// <summary>
        /// Gets the values ​​of the axis. 
        /// </summary>
        /// <returns></returns>
        internal List<double> GetValues()
        {
            // Category labels without values yield a fresh list 0..n-1. Otherwise the internal
            // _values list itself is returned, and UpdateActualLimits later clears and refills it.
            if (_values.Count == 0 && _lbls.Count > 0)
            {
                var vals = new List<double>();
                for (int i = 0; i < _lbls.Count; i++)
                {
                    vals.Add(i);
                }
                return vals;
            }
            return _values;
        }

        /// <summary>
        /// Coefficients of the linear map written by UpdateConvert: pixel = val0 + k·value, or
        /// k·ln(value) for log axes.
        /// </summary>
        private double val0, k;
        private Func<double, double> _convertFunc;
        /// <summary>
        /// DisplayedRange applied in the last pass, so ApplyScaleAndScrollPosition can tell a new
        /// value from a repeat. NaN at first.
        /// </summary>
        private double preDisplayedRange = double.NaN;

        /// <summary>
        /// The custom function receives (Left, Right) on X, but (Top, Height) on Y. A reversed X axis
        /// mirrors the result within the axis rectangle, a reversed Y axis against the bottom edge.
        /// </summary>
        private double CustomConvertWrapper(double val)
        {
            if (_axis.AxisType == AxisType.X)
            {
                if (_axis.Reversed)
                {
                    // A reversed X axis mirrors inside the rectangle: with left 0 and right 200, a
                    // custom result of 50 becomes 150.
                    return _axrect.Left + _axrect.Right - _customConvert(val, _axrect.Left, _axrect.Right);
                }
                return _customConvert(val, _axrect.Left, _axrect.Right);
            }
            if (_axis.Reversed)
            {
                return _axrect.Bottom - _customConvert(val, _axrect.Top, _axrect.Height);
            }
            return _customConvert(val, _axrect.Top, _axrect.Height);

        }

    }
}
