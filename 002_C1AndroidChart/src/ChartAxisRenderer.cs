/*
 * Measures, lays out and draws one chart axis, and maps data values to pixels and back.
 * UpdateActualLimits fixes the visible range from explicit limits, data, zoom and scroll, sets
 * isTime, and loads category or custom labels into _lbls and _values; GetHeight reads those labels
 * to size labels, ticks and title. Layout stores the rectangles and calls UpdateConvert, which
 * builds the linear, logarithmic or custom mapping that Convert uses, so it must run before
 * drawing. Render and HandleCustomAxesLabels first regenerate tick values, labels and szMax in
 * shared fields, then place grid lines, ticks and labels; RenderPolar does the same for radar
 * charts.
 */
using System;
using System.Collections.Generic;
using C1.Android.Core;
using C1.DataCollection;
using System.Linq;


namespace C1.Android.Chart
{
    /// <summary>
    /// One instance serves the single IChartAxis given to the constructor; all tick, label and
    /// mapping state lives in fields and is rebuilt on each layout and render pass, so an instance
    /// holds the state of one axis at a time.
    /// </summary>
    internal class ChartAxisRenderer
    {
        /// <summary>
        /// Category or custom label texts, refilled in place by UpdateActualLimits; when non-empty
        /// they replace generated labels in CalculateAxesLabelsAndSize and RenderPolar, and
        /// GetHeight measures them one by one.
        /// </summary>
        internal List<string> _lbls = new List<string>();
        /// <summary>
        /// Data positions paired index by index with _lbls; when empty, the labels sit at positions
        /// 0, 1, 2 and so on. CalculateAxesLabelsAndSize and GetValues hand out this same list
        /// instance.
        /// </summary>
        private List<double> _values = new List<double>();
        /// <summary>
        /// Bounds of labels already drawn in the current pass; TestIntersection compares each new
        /// label against them, and the list is cleared whenever labels are regenerated so overlap
        /// checks start fresh.
        /// </summary>
        private List<_Rect> _rects = new List<_Rect>();
        #region private fields
        const double _GRIDLINE_WIDTH = 0.25;
        const double _LINE_WIDTH = 1;
        const double _TICK_WIDTH = 1;
        /// <summary>
        /// Length of a major tick in pixels; the Outside, Inside and Cross settings decide which
        /// part of it lies outside the axis line. RenderPolar uses its own 6.0 and RenderMinors
        /// draws minor ticks 4 pixels long.
        /// </summary>
        const double _TICK_HEIGHT = 6;
        const double _TICK_OVERLAP = 1;
        /// <summary>
        /// Gap in pixels between the outer end of a tick and the nearest edge of its label, also
        /// used as the label offset beyond the rim on polar axes.
        /// </summary>
        const double _TICK_LABEL_DISTANCE = 4;
        /// <summary>
        /// Upper bound on the total number of minor ticks CreateMinors collects across both of its
        /// walks, which keeps the loops finite when the minor unit is tiny compared with the range.
        /// </summary>
        const double MAX_MINOR = 1000;

        IChartAxis _axis;
        /// <summary>
        /// Set by UpdateActualLimits when the data type is Date; values are then date numbers read
        /// with DataUtils.FromOADate, FormatValue formats them as dates and label generation goes
        /// through CreateTimeLabels.
        /// </summary>
        bool isTime = false;
        /// <summary>
        /// Visible range after explicit limits, polar, equal-value, logarithmic and zoom or scroll
        /// adjustments in UpdateActualLimits; log labels, time labels, ConvertBack and minor ticks
        /// read these rather than the axis GetMin and GetMax.
        /// </summary>
        double _actualMin;
        double _actualMax;
        /// <summary>
        /// Size of the largest label, already grown to the bounding box of rotated text; GetHeight
        /// sets it and GetAnnoNumber divides the axis length by it to estimate how many labels fit.
        /// </summary>
        _Size _annoSize;
        /// <summary>
        /// Measured title size from GetHeight; DrawTitleAndLine offsets a vertical axis title by
        /// half its height.
        /// </summary>
        _Size _szTitle;
        _Rect _plotrect;
        /// <summary>
        /// Axis rectangle used for tick, label and title placement and for the pixel mapping; for a
        /// Y axis Layout builds it with Height and Width passed in swapped order.
        /// </summary>
        _Rect _axrect;
        /// <summary>
        /// Label rotation in degrees settled by GetHeight: the axis LabelAngle, 0 when that is NaN,
        /// or -45 when automatic X labels would collide. Render and RenderPolar clamp it to plus or
        /// minus 90.
        /// </summary>
        double _actualAngle;
        /// <summary>
        /// Date format picked by TimeUtils from the actual range; FormatValue falls back to it when
        /// the axis Format is empty.
        /// </summary>
        string _defFmtTime;
        /// <summary>
        /// DisplayedRange last applied by ApplyScaleAndScrollPosition. Starting at NaN, any first
        /// non-NaN DisplayedRange counts as a change and is applied; afterwards a change is
        /// detected by comparing against this value.
        /// </summary>
        private double preDisplayedRange = double.NaN;
        #endregion

        /// <summary>
        /// Until UpdateConvert runs, ConvertRegular uses val0 and k at their default of 0, so every
        /// value converts to pixel 0.
        /// </summary>
        public ChartAxisRenderer(IChartAxis axis)
        {
            _axis = axis;
            _convertFunc = ConvertRegular;
        }

        #region properties
        public double ActualMin
        {
            get { return _actualMin; }
        }

        public double ActualMax
        {
            get { return _actualMax; }
        }

        public _Rect AxisRect
        {
            get { return _axrect; }
        }

        public _Size AnnoSize
        {
            get
            {
                return _annoSize;
            }
            set
            {
                _annoSize = value;
            }
        }
        #endregion

        #region public methods
        /// <summary>
        /// Returns the thickness in pixels the axis needs across its length: a 2-pixel border, the
        /// label extent, the outward part of the ticks and the title height. maxw is the axis
        /// length for the X label overlap test. As side effects it sets _actualAngle, _annoSize and
        /// _szTitle, which later layout and drawing read.
        /// </summary>
        public double GetHeight(IRenderEngine engine, double maxw)
        {
            var axis = _axis;
            double min = axis.GetMin(), max = axis.GetMax(), range = max - min;
            // Math.Round accepts only 0 to 15 digits, so a precision outside that span falls back
            // to 0 before the natural-log case below rounds with it. A range of 100 gives -1 and
            // so 0; a range of 0.5 gives 2.
            var prec = (int)NicePrecision(range);
            if (prec < 0 || prec > 15)
                prec = 0;
            // Generated end labels are estimated a tenth of the range beyond each limit. For 0 to
            // 100 the two probes are NiceTickNumber(-10) = 10 and NiceTickNumber(110) = 200, which
            // are formatted and measured.
            var dr = 0.1 * range;
            var lbls = _lbls;
            var actualLabelAngle = axis.LabelAngle;
            // A NaN LabelAngle means automatic; the stored angle starts at 0 and only the X-axis
            // overlap test below can change it.
            _actualAngle = double.IsNaN(actualLabelAngle) ? 0 : actualLabelAngle;

            // annotation text (height)
            if (_axis.Labels) // draw axis labels?
            {
                // The label font is set before measuring so sizes match those drawn later with the
                // same style.
                _Style style = ((IStyleProvider)_axis).GetStyle(null);
                engine.SetFont(style.Font as C1Font);
                if (lbls != null && lbls.Count > 0)
                {
                    // Category labels: the size is the widest width and tallest height over all
                    // non-null texts, each measured on its own.
                    _annoSize=default(_Size);
                    for (int i = 0; i < lbls.Count; i++)
                    {
                        if (lbls[i] != null)
                        {
                            C1Size sz = engine.MeasureString(lbls[i]);
                            if (sz.Width > _annoSize.Width) _annoSize.Width = sz.Width;
                            if (sz.Height > _annoSize.Height) _annoSize.Height = sz.Height;
                        }
                    }
                    // Automatic rotation applies only to X axes: labels that would collide are
                    // turned to -45 degrees, and setting the local angle too makes the
                    // bounding-box step below grow _annoSize for that rotation.
                    if (double.IsNaN(actualLabelAngle) && axis.AxisType == AxisType.X)
                    {
                        if (IsOverlapped(engine, maxw))
                        {
                            actualLabelAngle = _actualAngle = -45;
                        }
                        else
                        {
                            _actualAngle = 0;
                        }
                    }
                }
                else
                {
                    // Without category labels the two end labels are measured instead; sa and sb
                    // stay empty on the date path, which measures every value itself.
                    string sa = "";
                    string sb = "";
                    // Natural-log axis: min and max are rounded in log space to prec digits before
                    // formatting, because FormatValue without a Format shows such values as e
                    // followed by their logarithm.
                    if (_axis.LogBase == Math.E)
                    {
                        var min0 = Math.Exp(Math.Round(Math.Log(min), prec));
                        var max0 = Math.Exp(Math.Round(Math.Log(max), prec));
                        sa = FormatValue(min0);
                        sb = FormatValue(max0);
                    }
                    else if (isTime && _values != null)
                    {
                        // Date axis: each entry of _values is formatted and the largest size kept;
                        // with _values empty, _annoSize stays zero until szMax is applied below.
                        _annoSize = default(_Size);
                        foreach (double d in _values)
                        {
                            string val = FormatValue(d);
                            C1Size size = engine.MeasureString(val);
                            if (size.Width > _annoSize.Width) _annoSize.Width = size.Width;
                            if (size.Height > _annoSize.Height) _annoSize.Height = size.Height;
                        }
                    }
                    else
                    {
                        sa = FormatValue(NiceTickNumber(min - dr));
                        sb = FormatValue(NiceTickNumber(max + dr));
                    }
                    // Skipped when sa is empty, which happens on the date path or when FormatValue
                    // returns an empty string for a non-positive or NaN natural-log value.
                    if (!string.IsNullOrEmpty(sa))
                    {

                        C1Size sza = engine.MeasureString(sa);
                        _annoSize = new _Size(sza.Width, sza.Height);
                        C1Size szb = engine.MeasureString(sb);
                        if (szb.Width > _annoSize.Width)
                            _annoSize.Width = szb.Width;
                        if (szb.Height > _annoSize.Height)
                            _annoSize.Height = szb.Height;
                    }
                    // szMax holds the largest label generated by the last
                    // CalculateAxesLabelsAndSize call, so the estimate never ends up smaller than
                    // labels actually produced; it is empty before the first such call.
                    if (!szMax.IsEmpty)
                    {
                        if (szMax.Width > _annoSize.Width)
                            _annoSize.Width = szMax.Width;
                        if (szMax.Height > _annoSize.Height)
                            _annoSize.Height = szMax.Height;
                    }
                }
                // Rotated labels take the bounding box of a w by h rectangle turned by the angle:
                // width w|cos|+h|sin|, height w|sin|+h|cos|. A 40 by 10 label at -45 degrees
                // becomes about 35.4 by 35.4. Radar charts skip this step.
                if (!double.IsNaN(actualLabelAngle) && actualLabelAngle != 0 &&!(_axis.Chart is IRadarChart))
                {
                    double hangle = actualLabelAngle;
                    if (hangle > 90)
                        hangle = 90;
                    else if (hangle < -90)
                        hangle = -90;
                    var rangle = hangle * Math.PI / 180;
                    var wd = _annoSize.Width;var ht = _annoSize.Height;
                    _annoSize.Width = wd * Math.Abs(Math.Cos(rangle)) + ht * Math.Abs(Math.Sin(rangle));
                    _annoSize.Height = wd * Math.Abs(Math.Sin(rangle)) + ht * Math.Abs(Math.Cos(rangle));
                }
            }
            else
            {
                // With labels hidden only ticks and title contribute.
                _annoSize = default(_Size);
            }
            // Labels add their height on an X axis, but their width plus the 4-pixel gap and 2
            // more pixels on a Y axis, where text runs across the axis.
            double height = 2; //top border

            // labels
            if (axis.AxisType == AxisType.X)
                height += _annoSize.Height;
            else height += _annoSize.Width + _TICK_LABEL_DISTANCE + 2;

            // ticks
            var ht1 = 0.0;
            double tickHeight = _TICK_HEIGHT;
            // mult maps the tick style to how much of the tick lies outside: 0.5*(1+mult)*6 is 6
            // for Outside, 3 for Cross and 0 for Inside. Any other value keeps mult at 1.
            var mult = 1.0;
            ChartTickMarkType tt = _axis.MajorTickMarks;
            if (tt == ChartTickMarkType.Outside)
                mult = +1;
            else if (tt == ChartTickMarkType.Inside)
                mult = -1;
            else if (tt == ChartTickMarkType.Cross)
                mult = 0;
            if (tt != ChartTickMarkType.None) //There is no affection to the height, if CurrentTickMarks == None
                ht1 = 0.5 * (1 + mult) * tickHeight;
            // Minor ticks are reserved with the same 6-pixel length here, and the larger outside
            // part of major and minor wins.
            tt = _axis.MinorTickMarks;
            if (tt == ChartTickMarkType.Outside)
                mult = +1;
            else if (tt == ChartTickMarkType.Inside)
                mult = -1;
            else if (tt == ChartTickMarkType.Cross)
                mult = 0;
            if (tt != ChartTickMarkType.None) //There is no affection to the height, if CurrentTickMarks == None
                ht1 = Math.Max(ht1, 0.5 * (1 + mult) * tickHeight);
            height += ht1;

            // axis title
            if (!string.IsNullOrEmpty(_axis.Title))
            {
                // The title is measured with the Title style font; _szTitle keeps its size for
                // DrawTitleAndLine and its height is added to the total.
                string stm = _axis.Title;
                _Style stlt = ((IStyleProvider)_axis).GetStyle("Title");
                engine.SetFont(stlt.Font as C1Font);
                C1Size sztm = engine.MeasureString(stm);
                _szTitle = new _Size(sztm.Width, sztm.Height);
                height += _szTitle.Height;
            }
            return height;
        }

        /// <summary>
        /// Stores the plot rectangle and axis rectangle, then rebuilds the value-to-pixel mapping
        /// from them; anything drawn before this call uses the previous mapping.
        /// </summary>
        public void Layout(_Rect axisRect, _Rect plotRect)
        {
            bool isVert = IsVertical();
            bool isNear = IsNear();

            _plotrect = plotRect;

            // axis coords
            if (isVert)
                _axrect = new _Rect(axisRect.Left, axisRect.Top, axisRect.Height, axisRect.Width);
            else
                _axrect = axisRect;

            // Must follow the assignment above, since UpdateConvert reads _axrect.
            UpdateConvert();
        }

        /// <summary>
        /// Only AxisType is checked: Y axes are vertical, every other axis horizontal.
        /// </summary>
        private bool IsVertical()
        {
            return _axis.AxisType == AxisType.Y;
        }

        /// <summary>
        /// Near is every position except Top and Right. Near vertical axes draw ticks and labels
        /// leftward from the right edge of _axrect; near horizontal axes draw downward from its top
        /// edge.
        /// </summary>
        private bool IsNear()
        {
            return _axis.Position != ChartPositionType.Top
                && _axis.Position != ChartPositionType.Right;
        }
        #endregion

        /// <summary>
        /// Tick values, label texts and their usable count from the last CalculateAxesLabelsAndSize
        /// call; Render and HandleCustomAxesLabels read them right after calling it. len is cut to
        /// the shorter list so paired indexing stays in range.
        /// </summary>
        List<double> vals;
        List<string> lbls;
        int len;
        /// <summary>
        /// Builds the tick values and texts for the current range and records the largest label
        /// size in szMax. The source is chosen in order: category or custom labels, then dates,
        /// then a linear scale, then a logarithmic one.
        /// </summary>
        internal void CalculateAxesLabelsAndSize(IRenderEngine engine)
        {
            double min = _axis.GetMin(), max = _axis.GetMax(), range = max - min;
            _Style axisStyle = ((IStyleProvider)_axis).GetStyle(null);

            // A NaN range leaves vals, lbls, len and szMax from the previous call; before any call
            // len is 0, so callers then draw no ticks.
            if (!double.IsNaN(range))
            {
                // CalcMajorUnit can return 0, for example for a zero range or a zero bin width;
                // the fallback is a tenth of the range's nice number, so a range of 37 gives 50 *
                // 0.1 = 5.
                var majorUnit = CalcMajorUnit();
                if (majorUnit == 0)
                    majorUnit = NiceTickNumber(range) * 0.1;
                // Count of ticks that fit: range 100 with unit 20 gives floor(5) + 1 = 6.
                len = (int)(Math.Floor(range / majorUnit) + 1);
                vals = new List<double>();
                lbls = new List<string>();
                _rects.Clear();
                double start;
                // XOR selects the category direction: the X axis of an unrotated chart or the Y
                // axis of a rotated one. With a histogram series there, ticks start exactly at min
                // instead of the next multiple of the unit.
                if ((_axis.AxisType == AxisType.X ^ _axis.Chart.IsRotated()) && _axis.Chart.Series.Any(s => s.ChartType == ChartType.Histogram))
                    start = min;
                else
                {
                    // Otherwise the first multiple of the unit not below min: min 13 and unit 5
                    // give 10, which is below 13, so 15.
                    start = Math.Floor(min / majorUnit) * majorUnit;
                    if (start < min) start += majorUnit;
                }
                if (_lbls != null && _lbls.Count > 0)
                {
                    // Category labels take priority; without explicit values each label sits at
                    // its index, otherwise vals becomes _values itself rather than a copy.
                    lbls = _lbls;
                    if (_values.Count == 0)
                    {
                        for (int i = 0; i < lbls.Count; i++)
                            vals.Add(i);
                    }
                    else
                    {
                        vals = _values;
                    }
                }
                else if (isTime)
                {
                    CreateTimeLabels(start, len, vals, lbls);
                }
                else if (double.IsNaN(_axis.LogBase))
                {
                    CreateLabels(start, len, majorUnit, vals, lbls);
                }
                else
                {
                    // Log labels ignore start and len and work from the actual limits and the axis
                    // MajorUnit.
                    CreateLogLabels(_actualMin, _actualMax, _axis.MajorUnit, vals, lbls, true);
                }

                // Labels and values are supplied separately and may differ in length, so only
                // matching pairs are used.
                len = Math.Min(vals.Count, lbls.Count);
                // szMax is rebuilt from scratch each call as the largest width and height among
                // the used labels.
                szMax = default(C1Size);
                C1Size sz = default(C1Size);
                for (int i = 0; i < len; i++)
                {
                    string s = lbls[i];
                    sz = engine.MeasureString(s);
                    if (szMax.Width < sz.Width)
                    {
                        szMax.Width = sz.Width;
                    }
                    if (szMax.Height < sz.Height)
                    {
                        szMax.Height = sz.Height;
                    }
                }
            }
        }

        /// <summary>
        /// Computes, without drawing, the rectangle each visible label would occupy, using the same
        /// geometry as Render and the common szMax size, raises AxisLabelLoading for it and passes
        /// it to FlexChart.HandleCustomAxesLabels. Axes with Position None are skipped.
        /// </summary>
        internal void HandleCustomAxesLabels(IRenderEngine engine)
        {
            if(_axis.Position == ChartPositionType.None)
            {
                return;
            }
            CalculateAxesLabelsAndSize(engine);
            double min = _axis.GetMin(), max = _axis.GetMax(), range = max - min;
            bool isVert = IsVertical();
            bool isNear = IsNear();
            bool isCustom = false;
            // Custom here means labels placed at index positions, which lets MajorUnit act as a
            // label stride below.
            if (_lbls != null && _lbls.Count > 0 && _values.Count == 0)
            {
                isCustom = true;
            }
            if (!double.IsNaN(range))
            {
                // ticks
                var tickHeight = _TICK_HEIGHT;
                var mult = 1.0;
                var tt = _axis.MajorTickMarks;
                if (tt == ChartTickMarkType.Outside)
                    mult = +1;
                else if (tt == ChartTickMarkType.Inside)
                    mult = -1;
                else if (tt == ChartTickMarkType.Cross)
                    mult = 0;

                // tht0 and tht1 are the inner and outer tick ends relative to the axis edge:
                // Outside gives 0 and 6, Inside -6 and 0, Cross -3 and 3. Labels start beyond
                // tht1.
                var tht0 = 0.5 * (mult - 1) * tickHeight;
                var tht1 = 0.5 * (1 + mult) * tickHeight;
                bool hasCustomLabel = _axis.HasCustomLabel;
                for (int i = 0; i < len; i++)
                {
                    double val = vals[i];
                    string label = lbls[i];
                    // Labels are also suppressed while the axis flag isLabelHidenInDynamic is set.
                    bool showLabel = _axis.Labels && label != null && ((ChartAxis)_axis).isLabelHidenInDynamic == false;
                    // With index positions and a positive MajorUnit only every MajorUnit-th label
                    // shows: MajorUnit 3 keeps indices 0, 3, 6 and so on. The event is still
                    // raised, with an empty rectangle.
                    if (showLabel && isCustom && _axis.MajorUnit > 0 && i % _axis.MajorUnit != 0)
                    {
                        showLabel = false;
                    }
                    // Values outside the axis GetMin to GetMax span raise no event at all.
                    if (val < min || val > max)
                        continue;
                    // The rectangle starts empty and is set only for labels that would be shown.
                    AxisLabelLoadingEventArgs ee = new AxisLabelLoadingEventArgs(engine, val, label, new C1Rect(), (ChartAxis)_axis, i);

                    if (isVert)
                    {
                        double ptv = Convert(val);
                        if (isNear)
                        {
                            if (showLabel)
                            {
                                // Near vertical axis: the label's right edge sits the outer tick
                                // end plus 4 pixels left of the axis edge, centred on the tick.
                                var pt1 = new _Point(_axrect.Right - tht1 - _TICK_LABEL_DISTANCE, ptv);
                                ee.Rect = new C1Rect(pt1.X - szMax.Width, pt1.Y - szMax.Height / 2, szMax.Width, szMax.Height);                               
                            }
                        }
                        else
                        {
                            if (showLabel)
                            {
                                // The far vertical axis mirrors this, with the label's left edge
                                // to the right of the axis edge.
                                var pt1 = new _Point(_axrect.Left + tht1 + _TICK_LABEL_DISTANCE, ptv);
                                ee.Rect = new C1Rect(pt1.X, pt1.Y - szMax.Height / 2, szMax.Width, szMax.Height);
                            }
                        }
                    }
                    else
                    {
                        double ptv = Convert(val);
                        // A non-finite pixel position hides the label but the event is still
                        // raised.
                        if (double.IsNaN(ptv) || double.IsInfinity(ptv))
                        {
                            showLabel = false;
                        }
                        if (isNear)
                        {
                            if (showLabel)
                            {
                                // Near horizontal axis: the label hangs below the outer tick end,
                                // centred on it.
                                var pt1 = new _Point(ptv, _axrect.Top + tht1);
                                ee.Rect = new C1Rect(pt1.X - szMax.Width / 2, pt1.Y, szMax.Width, szMax.Height);                                
                            }
                        }
                        else
                        {
                            if (showLabel)
                            {
                                // Far horizontal axis: the label's bottom edge sits at the outer
                                // tick end above the bottom of the axis rectangle.
                                var pt1 = new _Point(ptv, _axrect.Bottom - tht1);
                                ee.Rect = new C1Rect(pt1.X - szMax.Width / 2, pt1.Y - szMax.Height, szMax.Width, szMax.Height);
                            }
                        }
                    }
                    List<AxisLabelLoadingEventArgs> eeList = ((ChartAxis)_axis).AxisLabelsArgs;
                    // Events fire only while the axis's AxisLabelsArgs list holds fewer than len
                    // entries.
                    if (eeList.Count < len)
                    {
                        ((ChartAxis)_axis).OnAxisLabelLoading(ee);
                        FlexChart flexChart = _axis.Chart as FlexChart;
                        flexChart.HandleCustomAxesLabels(ee);
                    }
                }
            }
        }

        /// <summary>
        /// Draws the axis in this order: regenerate labels, then for each visible major value its
        /// grid line, tick and label, then minor grid and ticks, and last the axis line and title
        /// over them. Axes with Position None draw nothing.
        /// </summary>
        public void Render(IRenderEngine engine)
        {
            if (_axis.Position == ChartPositionType.None)
            {
                return;
            }
            CalculateAxesLabelsAndSize(engine);
            // Rotation is clamped to plus or minus 90 degrees; exactly plus or minus 90 gets
            // centred alignment below.
            double angle = _actualAngle;
            if (angle > 90)
                angle = 90;
            else if (angle < -90)
                angle = -90;

            double min = _axis.GetMin(), max = _axis.GetMax(), range = max - min;
            _Style axisStyle = ((IStyleProvider)_axis).GetStyle(null);
            bool isVert = IsVertical();
            bool isNear = IsNear();
            bool isCustom = false;
            if (_lbls != null && _lbls.Count > 0 && _values.Count == 0)
            {
                isCustom = true;
            }
            if (!double.IsNaN(range))
            {
                // ticks
                var tickHeight = _TICK_HEIGHT;
                var mult = 1.0;
                var tt = _axis.MajorTickMarks;
                if (tt == ChartTickMarkType.Outside)
                    mult = +1;
                else if (tt == ChartTickMarkType.Inside)
                    mult = -1;
                else if (tt == ChartTickMarkType.Cross)
                    mult = 0;

                var tht0 = 0.5 * (mult - 1) * tickHeight;
                var tht1 = 0.5 * (1 + mult) * tickHeight;
                // Both alignments come from the same call; vertical axes pass the value as the
                // vertical alignment of unrotated labels, horizontal axes as the horizontal one.
                int horAlign = GetLabelAlign(isVert);

                int alignAnno = GetLabelAlign(isVert);
                var styleMajorGrid = ((IStyleProvider)_axis).GetStyle("MajorGrid");
                var styleLbl = axisStyle;
                // Fill and font are set once here; each label branch sets the fill again before
                // drawing.
                engine.SetFill(axisStyle.Stroke);
                engine.SetFont(axisStyle.Font as C1Font);
                // With HasCustomLabel set, this method draws no major labels;
                // HandleCustomAxesLabels supplies their rectangles for custom content instead.
                bool hasCustomLabel = _axis.HasCustomLabel;
                for (int i = 0; i < len; i++)
                {
                    double val = vals[i];
                    string label = lbls[i];
                    bool showLabel = _axis.Labels && label != null && ((ChartAxis)_axis).isLabelHidenInDynamic == false;
                    if(showLabel && isCustom && _axis.MajorUnit >0 && i % _axis.MajorUnit !=0)
                    {
                        showLabel = false;
                    }

                    if (val < min || val > max)
                        continue;

                    // Each visible major value draws a grid line across the whole plot rectangle
                    // when MajorGrid is on.
                    bool showGrid = _axis.MajorGrid;

                    if (isVert)
                    {
                        // major grid
                        double ptv = Convert(val);
                        // The grid uses the MajorGrid style, and the stroke pattern is reset
                        // afterwards so ticks and labels are drawn solid.
                        if (showGrid)
                        {
                            engine.SetStroke(styleMajorGrid.Stroke);
                            engine.SetStrokeThickness(styleMajorGrid.StrokeThickness);
                            engine.SetStrokePattern(styleMajorGrid.StrokePattern);
                            engine.DrawLine(_plotrect.Left, ptv, _plotrect.Right, ptv);
                        }
                        engine.SetStrokePattern(null);

                        engine.SetStroke(styleLbl.Stroke);
                        engine.SetStrokeThickness(styleLbl.StrokeThickness);
                        // ticks
                        if (isNear)
                        {
                            // The near vertical tick runs from the inner to the outer end left of
                            // the axis edge; with no ticks tht1 becomes 0, so labels sit just 4
                            // pixels from the edge.
                            if (tt != ChartTickMarkType.None)
                                engine.DrawLine(
                                    _axrect.Right - tht0, ptv,
                                    _axrect.Right - tht1, ptv);
                            else tht1 = 0;

                            // labels
                            if (showLabel && !hasCustomLabel)
                            {
                                engine.SetFill(axisStyle.Stroke);
                                var pt1 = new _Point(_axrect.Right - tht1 - _TICK_LABEL_DISTANCE, ptv);
                                // Rotated labels anchor and rotate about pt1: exactly plus or
                                // minus 90 is centred along the axis, other angles are
                                // right-aligned so the text ends at the anchor. Unrotated labels
                                // go through RenderLabel, which applies the overlap rules and
                                // records the bounds.
                                if (angle > 0)
                                {
                                    if (angle == 90)
                                        RenderUtils.RenderRotatedText(engine, label, pt1, (int)HorizontalAlignment.Center, (int)VerticalAlignment.Bottom, pt1, angle);
                                    else RenderUtils.RenderRotatedText(engine, label, pt1, (int)HorizontalAlignment.Right, (int)VerticalAlignment.Center, pt1, angle);
                                }
                                else if (angle < 0)
                                {
                                    if (angle == -90)
                                        RenderUtils.RenderRotatedText(engine, label, pt1, (int)HorizontalAlignment.Center, (int)VerticalAlignment.Top, pt1, angle);
                                    else RenderUtils.RenderRotatedText(engine, label, pt1, (int)HorizontalAlignment.Right, (int)VerticalAlignment.Center, pt1, angle);
                                }
                                else
                                    RenderLabel(engine, val, label, pt1, (int)HorizontalAlignment.Right, alignAnno);
                            }
                        }
                        else
                        {
                            // ticks
                            if (tt != ChartTickMarkType.None)
                                engine.DrawLine(
                                    _axrect.Left + tht0, ptv,
                                    _axrect.Left + tht1, ptv);

                            // labels
                            if (showLabel && !hasCustomLabel)
                            {
                                engine.SetFill(axisStyle.Stroke);
                                // Far side: labels start 4 pixels beyond the outer tick end and
                                // are left-aligned.
                                var pt1 = new _Point(_axrect.Left + tht1 + _TICK_LABEL_DISTANCE, ptv);
                                if (angle > 0)
                                {
                                    if (angle == 90)
                                        RenderUtils.RenderRotatedText(engine, label, pt1, (int)HorizontalAlignment.Center, (int)VerticalAlignment.Top, pt1, angle);
                                    else RenderUtils.RenderRotatedText(engine, label, pt1, (int)HorizontalAlignment.Left, (int)VerticalAlignment.Center, pt1, angle);
                                }
                                else if (angle < 0)
                                {
                                    if (angle == -90)
                                        RenderUtils.RenderRotatedText(engine, label, pt1, (int)HorizontalAlignment.Center, (int)VerticalAlignment.Bottom, pt1, angle);
                                    else RenderUtils.RenderRotatedText(engine, label, pt1, (int)HorizontalAlignment.Left, (int)VerticalAlignment.Center, pt1, angle);
                                }
                                else
                                    RenderLabel(engine, val, label, pt1, (int)HorizontalAlignment.Left, alignAnno);
                            }
                        }
                    }
                    else
                    {
                        // major grid
                        double ptv = Convert(val);
                        // A non-finite pixel position hides the label; grid and tick are still
                        // drawn from it.
                        if (double.IsNaN(ptv) || double.IsInfinity(ptv))
                        {
                            showLabel = false;
                        }
                        if (showGrid)
                        {
                            engine.SetStroke(styleMajorGrid.Stroke);
                            engine.SetStrokeThickness(styleMajorGrid.StrokeThickness);
                            engine.SetStrokePattern(styleMajorGrid.StrokePattern);
                            engine.DrawLine(ptv, _plotrect.Top, ptv, _plotrect.Bottom);
                        }
                        engine.SetStrokePattern(null);

                        engine.SetStroke(styleLbl.Stroke);
                        engine.SetStrokeThickness(styleLbl.StrokeThickness);
                        // ticks
                        if (isNear)
                        {

                            // hasLabel records whether a label was actually drawn; on near
                            // horizontal axes the tick is drawn only then, so a label dropped by
                            // the overlap test loses its tick as well.
                            bool hasLabel = false;
                            if (showLabel && !hasCustomLabel)
                            {
                                engine.SetFill(axisStyle.Stroke);
                                var pt1 = new _Point(ptv, _axrect.Top + tht1);
                                if (angle != 0)
                                {
                                    // Rotated X labels go through DrawRotatedLabel, which does its
                                    // own overlap check.
                                    hasLabel = DrawRotatedLabel(engine, label, pt1, angle, isNear);
                                }
                                else
                                {
                                    hasLabel = RenderLabel(engine, val, label, pt1, horAlign, (int)VerticalAlignment.Top);
                                }

                            }
                            if (tt != ChartTickMarkType.None)
                            {
                                if (hasLabel)
                                {
                                    ptv = Convert(val);
                                    engine.DrawLine(
                                        ptv, _axrect.Top + tht0,
                                        ptv, _axrect.Top + tht1);
                                }
                            }
                        }
                        else
                        {
                            if (showLabel && !hasCustomLabel)
                            {
                                engine.SetFill(axisStyle.Stroke);
                                var pt1 = new _Point(ptv, _axrect.Bottom - tht1);
                                if (angle != 0)
                                {
                                    DrawRotatedLabel(engine, label, pt1, angle, isNear);
                                }
                                else
                                {
                                    RenderLabel(engine, val, label, pt1, horAlign, (int)VerticalAlignment.Bottom);
                                }

                            }
                            // Far horizontal axis ticks are drawn for every visible value, whether
                            // or not its label was drawn.
                            if (tt != ChartTickMarkType.None)
                            {
                                ptv = Convert(val);
                                // ticks
                                engine.DrawLine(
                                    ptv, _axrect.Bottom - tht0,
                                    ptv, _axrect.Bottom - tht1);
                            }
                        }
                    }
                }

                // Render minor grids and ticks
                DrawMinorGridAndTicks(engine, vals, isVert, isNear);
            }

            // Axis line and title are drawn even when the range is NaN.
            DrawTitleAndLine(engine, axisStyle, isVert, isNear);
        }

        /// <summary>
        /// Draws minor grid lines and ticks when either is enabled. Linear axes place them with
        /// CreateMinors; log axes only when MinorUnit is positive, generating powers of MinorUnit
        /// and dropping any that equal a major value or do not exceed the actual minimum.
        /// </summary>
        private void DrawMinorGridAndTicks(IRenderEngine engine, List<double> vals, bool isVert, bool isNear)
        {
            if (_axis.MinorGrid || _axis.MinorTickMarks != ChartTickMarkType.None)
            {
                if (double.IsNaN(_axis.LogBase))
                {
                    CreateMinors(engine, vals, isVert, isNear, false);
                }
                else
                {
                    if (_axis.MinorUnit > 0)
                    {
                        List<double> ticks = new List<double>();
                        CreateLogLabels(_actualMin, _actualMax, _axis.MinorUnit, ticks, null, false);
                        List<double> tickList = new List<double>();
                        for (int i = 0; i < ticks.Count; i++)
                        {
                            double tick = ticks[i];
                            // IndexOf compares exactly, so only ticks identical to a major value
                            // are dropped.
                            if (vals.IndexOf(tick) == -1 && tick > _actualMin)
                            {
                                tickList.Add(tick);
                            }
                        }
                        RenderMinors(engine, tickList, isVert, isNear);
                    }
                }
            }
        }

        /// <summary>
        /// Draws the axis line on the edge facing the plot and the title on the opposite, outer
        /// edge. Vertical near axes draw the line at the right edge and turn the title -90 degrees
        /// near the left; far axes mirror this with +90. Horizontal near axes put the line on top
        /// and the title at the bottom; far axes the reverse.
        /// </summary>
        private void DrawTitleAndLine(IRenderEngine engine, _Style style, bool isVert, bool isNear)
        {
            // The line uses the axis style; the title switches to the Title style's stroke and
            // font.
            engine.SetStroke(style.Stroke);
            engine.SetStrokeThickness(style.StrokeThickness);
            engine.SetStrokePattern(style.StrokePattern);
            // axis line
            if (isVert)
            {
                if (isNear)
                {
                    if (_axis.AxisLine)
                        engine.DrawLine(_axrect.Right, _axrect.Top, _axrect.Right, _axrect.Bottom);
                    // title
                    if (!string.IsNullOrEmpty(_axis.Title))
                    {
                        // The title centre sits half a title height in from the outer edge, at mid
                        // height of the axis.
                        var pt = new _Point(_axrect.Left + _szTitle.Height * 0.5, _axrect.Top + 0.5 * _axrect.Height);
                        _Style tstyle = ((IStyleProvider)_axis).GetStyle("Title");
                        engine.SetFill(tstyle.Stroke);
                        engine.SetFont(tstyle.Font as C1Font);
                        RenderUtils.RenderRotatedText(engine, _axis.Title, pt, (int)HorizontalAlignment.Center, (int)VerticalAlignment.Center, pt, -90);
                    }
                }
                else
                {
                    if (_axis.AxisLine)
                        engine.DrawLine(_axrect.Left, _axrect.Top, _axrect.Left, _axrect.Bottom);

                    // title
                    if (!string.IsNullOrEmpty(_axis.Title))
                    {
                        var pt = new _Point(_axrect.Right - _szTitle.Height * 0.5, _axrect.Top + 0.5 * _axrect.Height);
                        _Style tstyle = ((IStyleProvider)_axis).GetStyle("Title");
                        engine.SetFill(tstyle.Stroke);
                        engine.SetFont(tstyle.Font as C1Font);
                        RenderUtils.RenderRotatedText(engine, _axis.Title, pt, (int)HorizontalAlignment.Center, (int)VerticalAlignment.Center, pt, 90);
                    }
                }
            }
            else
            {
                if (isNear)
                {
                    if (_axis.AxisLine)
                        engine.DrawLine(_axrect.Left, _axrect.Top, _axrect.Right, _axrect.Top);
                    // title
                    if (!string.IsNullOrEmpty(_axis.Title))
                    {
                        _Style tstyle = ((IStyleProvider)_axis).GetStyle("Title");
                        engine.SetFill(tstyle.Stroke);
                        engine.SetFont(tstyle.Font as C1Font);
                        RenderUtils.RenderText(engine, _axis.Title, new _Point(_axrect.Left + 0.5 * _axrect.Width, _axrect.Bottom), (int)HorizontalAlignment.Center, (int)VerticalAlignment.Bottom);
                    }
                }
                else
                {
                    if (_axis.AxisLine)
                        engine.DrawLine(_axrect.Left, _axrect.Bottom, _axrect.Right, _axrect.Bottom);
                    // title
                    if (!string.IsNullOrEmpty(_axis.Title))
                    {
                        _Style tstyle = ((IStyleProvider)_axis).GetStyle("Title");
                        engine.SetFill(tstyle.Stroke);
                        engine.SetFont(tstyle.Font as C1Font);
                        RenderUtils.RenderText(engine, _axis.Title, new _Point(_axrect.Left + 0.5 * _axrect.Width, _axrect.Top), (int)HorizontalAlignment.Center, (int)VerticalAlignment.Top);
                    }
                }
            }
        }


        /// <summary>
        /// Radar and polar variant of Render. A Y axis draws each value as a ring, an ellipse for
        /// polar charts or a polygon through the X angles for radar charts, plus ticks and labels
        /// along the start radius. An X axis draws each value as a spoke from the centre with its
        /// label just beyond the rim. It builds its own local tick lists, so szMax is left
        /// unchanged.
        /// </summary>
        public void RenderPolar(IRenderEngine engine, IRadarChart radarChart)
        {
            if (_axis.Position == ChartPositionType.None)
            {
                return;
            }
            double angle = _actualAngle;
            if (angle > 90)
                angle = 90;
            else if (angle < -90)
                angle = -90;

            bool isVert = IsVertical();
            bool isNear = IsNear();
            double min = _axis.GetMin(), max = _axis.GetMax(), range = max - min;
            _Style axisStyle = ((IStyleProvider)_axis).GetStyle(null);
            double yRadius = radarChart.Radius;
            _Point center = radarChart.Center;
            bool isPolar = radarChart.IsPolar;

            if (!double.IsNaN(range))
            {
                // Tick values are built as in CalculateAxesLabelsAndSize, without the histogram
                // start; the local vals, lbls and len hide the fields of the same names.
                var majorUnit = CalcMajorUnit();
                if (majorUnit == 0)
                    majorUnit = NiceTickNumber(range) * 0.1;
                var len = (int)(Math.Floor(range / majorUnit) + 1);
                var vals = new List<double>();
                var lbls = new List<string>();
                _rects.Clear();

                // assign values...
                var start = Math.Floor(min / majorUnit) * majorUnit;
                if (start < min)
                    start += majorUnit;
                var isCustom = false;
                if (_lbls != null && _lbls.Count > 0)
                {
                    lbls = _lbls;
                    if (_values.Count == 0)
                    {
                        // Index positions enable the MajorUnit label stride below.
                        isCustom = true;
                        for (int i = 0; i < lbls.Count; i++)
                            vals.Add(i);
                    }
                    else
                    {
                        vals = _values;
                    }
                }
                else if (isTime)
                {
                    CreateTimeLabels(start, len, vals, lbls);
                }
                else if (double.IsNaN(_axis.LogBase))
                {
                    CreateLabels(start, len, majorUnit, vals, lbls);
                }
                else
                {
                    CreateLogLabels(_actualMin, _actualMax, _axis.MajorUnit, vals, lbls, true);
                }
                len = Math.Min(vals.Count, lbls.Count);

                //Ticks properties
                var tickHeight = 6.0;
                var mult = 1.0;
                var tt = _axis.MajorTickMarks;
                if (tt == ChartTickMarkType.Outside)
                    mult = +1;
                else if (tt == ChartTickMarkType.Inside)
                    mult = -1;
                else if (tt == ChartTickMarkType.Cross)
                    mult = 0;
                var tht0 = 0.5 * (mult - 1) * tickHeight;
                var tht1 = 0.5 * (1 + mult) * tickHeight;
                var horAlign = GetLabelAlign(isVert);
                var alignAnno = GetLabelAlign(isVert);
                var styleMajorGrid = ((IStyleProvider)_axis).GetStyle("MajorGrid");
                var styleLbl = axisStyle;
                engine.SetFill(axisStyle.Stroke);
                engine.SetFont(axisStyle.Font as C1Font);

                for (int i = 0; i < len; i++)
                {
                    double val = vals[i];
                    string label = lbls[i];
                    // Unlike Render, this ignores isLabelHidenInDynamic.
                    bool showLabel = _axis.Labels && label != null;
                    if (showLabel && isCustom && _axis.MajorUnit > 0 && i % _axis.MajorUnit != 0)
                    {
                        showLabel = false;
                    }
                    if (val < min || val > max)
                        continue;

                    bool showGrid = _axis.MajorGrid;

                    if (isVert)
                    {
                        // major grid
                        double ptv = Convert(val);
                        // pl, the ring radius, is how far the value's converted position lies
                        // above the chart centre.
                        double pl = radarChart.Center.Y - ptv;

                        if (showGrid)
                        {
                            engine.SetStroke(styleMajorGrid.Stroke);
                            engine.SetStrokeThickness(styleMajorGrid.StrokeThickness);
                            engine.SetStrokePattern(styleMajorGrid.StrokePattern);
                            // Fill is cleared so rings are drawn as outlines.
                            engine.SetFill(null);
                            if (isPolar)
                            {
                                //render as ellipse
                                engine.DrawEllipse(radarChart.Center.X, radarChart.Center.Y, pl, pl);
                            }
                            else
                            {
                                //render as polygon
                                var xValues = radarChart.AxisX.GetValues();
                                if (xValues != null && xValues.Count > 1)
                                {
                                    // Each edge joins the angle of the previous X value to the
                                    // current one; index 0 pairs with the last value, closing the
                                    // polygon. At least two X values are needed.
                                    for (int i1 = 0; i1 < xValues.Count; i1++)
                                    {
                                        var angle1 = GetAngle(radarChart, xValues[i1 == 0 ? xValues.Count - 1 : i1 - 1]);
                                        var angle2 = GetAngle(radarChart, xValues[i1]);
                                        engine.DrawLine(pl * Math.Cos(angle1) + center.X, pl * Math.Sin(angle1) + center.Y, pl * Math.Cos(angle2) + center.X, pl * Math.Sin(angle2) + center.Y);
                                    }
                                }
                            }
                        }
                        engine.SetStrokePattern(null);

                        engine.SetStroke(styleLbl.Stroke);
                        engine.SetStrokeThickness(styleLbl.StrokeThickness);

                        // StartAngle in degrees becomes radians shifted back a quarter turn, so 0
                        // points straight up in y-down screen coordinates: cos(-pi/2) = 0 and
                        // sin(-pi/2) = -1 put the point pl pixels above the centre.
                        var startAngle = radarChart.StartAngle * (Math.PI / 180) - (Math.PI / 2);
                        var x = pl * Math.Cos(startAngle) + center.X;
                        var y = pl * Math.Sin(startAngle) + center.Y;

                        // ticks
                        if (isNear)
                        {
                            if (tt != ChartTickMarkType.None)
                            {
                                // The tick crosses the start radius at right angles, offset along
                                // (-sin, cos) by tht0 and tht1.
                                engine.DrawLine(
                                    x - tht0 * Math.Sin(startAngle), y + tht0 * Math.Cos(startAngle),
                                    x - tht1 * Math.Sin(startAngle), y + tht1 * Math.Cos(startAngle));
                            }

                            // labels
                            if (showLabel)
                            {
                                engine.SetFill(axisStyle.Stroke);
                                // The label anchor is taken horizontally from the ring point x and
                                // vertically from ptv; at exactly plus or minus 90 degrees it
                                // moves back by the 4-pixel gap.
                                var pt1 = new _Point(x - tht1 - _TICK_LABEL_DISTANCE, ptv);
                                if (angle > 0)
                                {
                                    if (angle == 90)
                                    {
                                        pt1.X += _TICK_LABEL_DISTANCE;
                                        RenderUtils.RenderRotatedText(engine, label, pt1, (int)HorizontalAlignment.Center, (int)VerticalAlignment.Bottom, pt1, angle);
                                    }
                                    else RenderUtils.RenderRotatedText(engine, label, pt1, (int)HorizontalAlignment.Right, (int)VerticalAlignment.Center, pt1, angle);
                                }
                                else if (angle < 0)
                                {
                                    if (angle == -90)
                                    {
                                        pt1.X += _TICK_LABEL_DISTANCE;
                                        RenderUtils.RenderRotatedText(engine, label, pt1, (int)HorizontalAlignment.Center, (int)VerticalAlignment.Top, pt1, angle);
                                    }
                                    else RenderUtils.RenderRotatedText(engine, label, pt1, (int)HorizontalAlignment.Right, (int)VerticalAlignment.Center, pt1, angle);
                                }
                                else
                                    RenderLabel(engine, val, label, pt1, (int)HorizontalAlignment.Right, alignAnno);
                            }
                        }
                        else
                        {
                            // ticks
                            if (tt != ChartTickMarkType.None)
                                engine.DrawLine(
                                    _axrect.Left + tht0, ptv,
                                    _axrect.Left + tht1, ptv);

                            // labels
                            if (showLabel)
                            {
                                engine.SetFill(axisStyle.Stroke);
                                var pt1 = new _Point(_axrect.Left + tht1 + _TICK_LABEL_DISTANCE, ptv);
                                if (angle > 0)
                                {
                                    if (angle == 90)
                                        RenderUtils.RenderRotatedText(engine, label, pt1, (int)HorizontalAlignment.Center, (int)VerticalAlignment.Top, pt1, angle);
                                    else RenderUtils.RenderRotatedText(engine, label, pt1, (int)HorizontalAlignment.Left, (int)VerticalAlignment.Center, pt1, angle);
                                }
                                else if (angle < 0)
                                {
                                    if (angle == -90)
                                        RenderUtils.RenderRotatedText(engine, label, pt1, (int)HorizontalAlignment.Center, (int)VerticalAlignment.Bottom, pt1, angle);
                                    else RenderUtils.RenderRotatedText(engine, label, pt1, (int)HorizontalAlignment.Left, (int)VerticalAlignment.Center, pt1, angle);
                                }
                                else
                                    RenderLabel(engine, val, label, pt1, (int)HorizontalAlignment.Left, alignAnno);
                            }
                        }
                    }
                    else
                    {
                        // major grid
                        var anglePolar = GetAngle(radarChart, val);
                        // Each X value becomes an angle through the radar chart; its label anchor
                        // lies 4 pixels beyond the rim along that angle.
                        double ptr = yRadius + _TICK_LABEL_DISTANCE;
                        var cosAngle = Math.Cos(anglePolar);
                        var sinAngle = Math.Sin(anglePolar);
                        double x0 = (ptr) * cosAngle + center.X;
                        double y0 = (ptr) * sinAngle + center.Y;
                        double ptv = Convert(val);
                        // A non-finite ptv hides the label even though its position comes from the
                        // angle alone.
                        if (double.IsNaN(ptv) || double.IsInfinity(ptv))
                        {
                            showLabel = false;
                        }

                        if (showGrid)
                        {
                            // The spoke runs from the centre to the rim.
                            double xLine = yRadius * cosAngle + center.X;
                            double yLine = yRadius * sinAngle + center.Y;
                            engine.SetStroke(styleMajorGrid.Stroke);
                            engine.SetStrokeThickness(styleMajorGrid.StrokeThickness);
                            engine.SetStrokePattern(styleMajorGrid.StrokePattern);
                            engine.DrawLine(center.X, center.Y, xLine, yLine);
                        }
                        engine.SetStrokePattern(null);

                        engine.SetStroke(styleLbl.Stroke);
                        engine.SetStrokeThickness(styleLbl.StrokeThickness);

                        // ticks
                        if (tt != ChartTickMarkType.None)
                        {
                            // Ticks lie along the spoke across the rim, from radius plus tht0 to
                            // radius plus tht1.
                            double ptr1 = yRadius + tht0;
                            double ptr2 = yRadius + tht1;
                            double x1 = ptr1 * cosAngle + center.X;
                            double y1 = ptr1 * sinAngle + center.Y;
                            double x2 = ptr2 * cosAngle + center.X;
                            double y2 = ptr2 * sinAngle + center.Y;
                            engine.DrawLine(x1, y1, x2, y2);
                        }

                        // labels
                        if (showLabel)
                        {
                            engine.SetFill(axisStyle.Stroke);
                            var pt = new _Point(x0, y0);
                            // GetPolarLabelAlign turns the angle in degrees into alignment codes
                            // that keep the label outside the rim.
                            var alignPolar = GetPolarLabelAlign(anglePolar * 180 / Math.PI);
                            RenderLabel(engine, val, label, pt, (int)alignPolar.X, (int)alignPolar.Y);
                        }
                    }
                }
            }

            // Axis line: a Y axis draws the start radius; an X axis draws the rim, a circle when
            // polar or a polygon through the X angles otherwise, skipping edges whose angle is
            // NaN.
            if(_axis.AxisLine)
            {
                engine.SetStroke(axisStyle.Stroke);
                engine.SetStrokeThickness(axisStyle.StrokeThickness);
                engine.SetStrokePattern(axisStyle.StrokePattern);
                engine.SetFill(null);
                if (isVert)
                {
                    var startAngle = radarChart.StartAngle * (Math.PI / 180) - (Math.PI / 2);
                    double x0 = (yRadius) * Math.Cos(startAngle) + center.X;
                    double y0 = (yRadius) * Math.Sin(startAngle) + center.Y;
                    engine.DrawLine(center.X, center.Y, x0, y0);
                }
                else
                {
                    if (isPolar)
                    {
                        engine.DrawEllipse(center.X, center.Y, yRadius, yRadius);
                    }
                    else
                    {
                        var xValues = radarChart.AxisX.GetValues();
                        //render as polygon
                        if (xValues != null && xValues.Count > 1)
                        {
                            for (int i = 0; i < xValues.Count; i++)
                            {
                                var angle1 = GetAngle(radarChart, xValues[i == 0 ? xValues.Count - 1 : i - 1]);
                                var angle2 = GetAngle(radarChart, xValues[i]);
                                if (double.IsNaN(angle1) || double.IsNaN(angle2))
                                {
                                    continue;
                                }
                                engine.DrawLine(yRadius * Math.Cos(angle1) + center.X, yRadius * Math.Sin(angle1) + center.Y, yRadius * Math.Cos(angle2) + center.X, yRadius * Math.Sin(angle2) + center.Y);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Delegates to the chart's ConvertAngle; callers use the result as radians with Math.Cos
        /// and Math.Sin.
        /// </summary>
        private double GetAngle(IRadarChart radarChart, double val)
        {
            return radarChart.ConvertAngle(val);
        }

        /// <summary>
        /// Returns alignment codes as a point, X horizontal and Y vertical, which RenderPolar casts
        /// to int. The angle is first wrapped once into -180 to 180. Y is 2 at -90 (straight up on
        /// screen), 0 at 90 (straight down) and 1 elsewhere. X starts at -1 for |angle| &lt; 90, 1
        /// for |angle| &gt; 90 and 0 at exactly plus or minus 90, then is raised by 1, giving 0, 2
        /// or 1.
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
            _Point horVecPolar;
            horVecPolar = default(_Point);
            if (angle == -90)
            {
                horVecPolar.Y = 2;
            }
            else if (angle == 90)
            {
                horVecPolar.Y = 0;
            }
            else horVecPolar.Y = 1;
            if(Math.Abs(angle)<90)
            {
                horVecPolar.X = -1;
            }
            else if(Math.Abs(angle)>90)
            {
                horVecPolar.X = 1;
            }
            horVecPolar.X++;
            return horVecPolar;
        }

        /// <summary>
        /// Draws a rotated X label at lpt unless the overlap rules reject it, and returns whether
        /// it was drawn. The overlap box is anchored at lpt, text height plus 2 wide and text width
        /// tall. Show always draws; Auto draws only when the box meets no earlier label; any other
        /// setting draws nothing.
        /// </summary>
        private bool DrawRotatedLabel(IRenderEngine engine, string s, _Point lpt, double angle, bool isNear)
        {
            C1Size size = engine.MeasureString(s);
            var rc = new _Rect(lpt.X, lpt.Y, size.Height + 2, size.Width);
            bool canAdd = _axis.OverlappingLabels == ChartOverlappingLabels.Show || (_axis.OverlappingLabels == ChartOverlappingLabels.Auto && TestIntersection(rc));
            if (canAdd)
            {
                _rects.Add(rc);
                // For angles other than plus or minus 90 the anchor moves away from the axis by
                // half the text height times |sin|: a 12-pixel-high label at -45 degrees shifts
                // about 4.2 pixels.
                if (angle != 90 && angle != -90)
                {
                    if (isNear)
                        lpt.Y += 0.5 * size.Height * Math.Abs(Math.Sin(angle * Math.PI / 180));
                    else
                        lpt.Y -= 0.5 * size.Height * Math.Abs(Math.Sin(angle * Math.PI / 180));
                }
                // Alignment depends on side and sign: near axes use Left for positive angles and
                // Right for negative, far axes the reverse.
                int align = isNear ? angle > 0 ? (int)HorizontalAlignment.Left : (int)HorizontalAlignment.Right
                    : angle > 0 ? (int)HorizontalAlignment.Right : (int)HorizontalAlignment.Left;                         
                RenderUtils.RenderRotatedText(engine, s, lpt, align, (int)VerticalAlignment.Center, lpt, angle);

            }
            return canAdd;
        }

        /// <summary>
        /// Maps LabelAlignment to an alignment code for the given orientation. Top and Bottom apply
        /// only to vertical axes and Left and Right only to horizontal ones; a mismatched choice,
        /// such as Top on an X axis, stays Center. The int mixes VerticalAlignment and
        /// HorizontalAlignment values because callers use it in either slot.
        /// </summary>
        private int GetLabelAlign(bool isVert)
        {
            int align = (int)HorizontalAlignment.Center;
            switch (_axis.LabelAlignment)
            {
                case AxisLabelAlignment.Center:
                    align = (int)HorizontalAlignment.Center;
                    break;
                case AxisLabelAlignment.Top:
                    if (isVert)
                        align = (int)VerticalAlignment.Top;
                    break;
                case AxisLabelAlignment.Bottom:
                    if (isVert)
                        align = (int)VerticalAlignment.Bottom;
                    break;
                case AxisLabelAlignment.Left:
                    if (!isVert)
                        align = (int)HorizontalAlignment.Left;
                    break;
                case AxisLabelAlignment.Right:
                    if (!isVert)
                        align = (int)HorizontalAlignment.Right;
                    break;
            }
            return align;
        }
        #region private helper methods
        /// <summary>
        /// Overwrites the actual limits and axis rectangle directly; the pixel mapping keeps its
        /// previous val0 and k until UpdateConvert runs again.
        /// </summary>
        internal void UpdateData(double actualMin, double actualMax, _Rect axisRect)
        {
            _actualMin = actualMin;
            _actualMax = actualMax;
            _axrect = axisRect;
        }

        /// <summary>
        /// Turns a value into label text. Date axes convert it with DataUtils.FromOADate and use
        /// the axis Format or the default date format. Numbers use the axis Format when set;
        /// otherwise natural-log axes show e followed by the logarithm and other axes up to two
        /// decimals.
        /// </summary>
        internal string FormatValue(double value)
        {
            if (isTime)
            {
                var fmt = string.IsNullOrEmpty(_axis.Format) ? _defFmtTime : _axis.Format;
                return DataUtils.FromOADate(value).ToString(fmt);
            }
            if (!string.IsNullOrEmpty(_axis.Format))
            {
                // A Format containing d, D, x or X is treated as an integer format and the value
                // is truncated to int first, since the standard D and X specifiers are valid only
                // for integral types: 12.7 with D3 gives 012.
                if (_axis.Format.Contains("d") || _axis.Format.Contains("D")
                    || _axis.Format.Contains("x") || _axis.Format.Contains("X"))
                    return ((int)value).ToString(_axis.Format);

                return value.ToString(_axis.Format);
            }
            else {
                // Natural-log axes show the logarithm after an e and a space: 100 shows as e
                // followed by about 4.605; non-positive values give an empty string.
                if (_axis.LogBase == Math.E)
                {
                    if (value> 0)
                        return string.Format("e {0}", Math.Log(value));
                    else return "";
                }
                // The 0.## pattern keeps at most two decimals and drops trailing zeros: 3.14159
                // gives 3.14, 2.0 gives 2.
                return value.ToString("0.##");
            }
        }

        /// <summary>
        /// Largest label size from the last CalculateAxesLabelsAndSize call; custom label
        /// rectangles all use it, and GetHeight treats it as a lower bound.
        /// </summary>
        C1Size szMax;

        /// <summary>
        /// Current value-to-pixel function chosen by UpdateConvert; Convert calls through it.
        /// </summary>
        Func<double, double> _convertFunc;
        /// <summary>
        /// Rebuilds the mapping from the axis rectangle and the axis GetMin and GetMax. A custom
        /// conversion wins; equal limits map everything to 0; otherwise the linear or natural-log
        /// mapping is pixel = val0 + k * x, with x the value or its logarithm. Y axes put the
        /// maximum at the top and X axes at the right, and Reversed flips either.
        /// </summary>
        internal void UpdateConvert()
        {
            if (_customConvert != null)
            {
                _convertFunc = CustomConvertWrapper;
                return;
            }
            double min = _axis.GetMin();
            double max = _axis.GetMax();

            //single data point needs a special case
            if (min == max)
            {
                // With min equal to max the slope would divide by zero, so every value maps to
                // pixel 0.
                val0 = 0;
                k = 0;
                _convertFunc = ConvertRegular;
                return;
            }

            double plotxStart = _axrect.Left;
            double plotxwidth = _axrect.Width;
            double plotyStart = _axrect.Top;
            double plotyHeight = _axrect.Height;
            AxisType axtype = _axis.AxisType;

            double logBase = _axis.LogBase;
            // Any positive LogBase selects the log mapping; its base does not matter here, since
            // natural logarithms are used throughout and the base cancels.
            bool log = !double.IsNaN(logBase) && logBase > 0;

            if (!log)
            {
                if (_axis.Reversed)
                {
                    if (axtype == AxisType.Y)
                    {
                        // Reversed Y puts min at the top: top 0, height 200, range 0 to 100 give k
                        // = 2 and val0 = 0, so 25 maps to 50.
                        k = plotyHeight / (max - min);
                        val0 = plotyStart - min * plotyHeight / (max - min);
                    }
                    else
                    {
                        // Reversed X puts min at the right: left 50, width 400, range 0 to 100
                        // give k = -4 and val0 = 450, so 25 maps to 350.
                        k = -plotxwidth / (max - min);
                        val0 = plotxStart + plotxwidth + min * plotxwidth / (max - min);
                    }
                }
                else
                {
                    if (axtype == AxisType.Y)
                    {
                        // Normal Y puts max at the top: top 0, height 200, range 0 to 100 give k =
                        // -2 and val0 = 200, so 25 maps to 150.
                        k = -plotyHeight / (max - min);
                        val0 = plotyStart + plotyHeight + min * plotyHeight / (max - min);
                    }
                    else
                    {
                        // Normal X: left 50, width 400, range 0 to 100 give k = 4 and val0 = 50,
                        // so 25 maps to 150.
                        k = plotxwidth / (max - min);
                        val0 = plotxStart - min * plotxwidth / (max - min);
                    }
                }
                _convertFunc = ConvertRegular;
                return;
            }

            // f is the natural-log span. For an X axis at left 0, width 300, range 1 to 1000, f is
            // about 6.908, k about 43.43 and val0 0, so 10 maps to about 100.
            double f = Math.Log(max / min);

            if (_axis.Reversed)
            {
                if (axtype == AxisType.Y)
                {
                    k = plotyHeight / f;
                    val0 = plotyStart - k * Math.Log(min);
                }
                else
                {
                    k = -plotxwidth / f;
                    val0 = plotxStart + plotxwidth - k * Math.Log(min);
                }
            }
            else
            {
                if (axtype == AxisType.Y)
                {
                    k = -plotyHeight / f;
                    val0 = plotyStart + plotyHeight - k * Math.Log(min);
                }
                else
                {
                    k = plotxwidth / f;
                    val0 = plotxStart - k * Math.Log(min);
                }
            }
            _convertFunc = ConvertLog;
        }

        /// <summary>
        /// Offset and slope of the current mapping, shared by ConvertRegular and ConvertLog.
        /// </summary>
        double val0, k;
        private double ConvertRegular(double val)
        {
            return val0 + k * val;
        }

        /// <summary>
        /// Values of 0 or less have no logarithm and are pinned to the bottom of the axis
        /// rectangle.
        /// </summary>
        private double ConvertLog(double val)
        {
            if (val <= 0)
                return AxisRect.Bottom;
            return val0 + k * Math.Log(val);
        }

        /// <summary>
        /// Maps a data value to a pixel coordinate along the axis through whichever function
        /// UpdateConvert last chose.
        /// </summary>
        public double Convert(double val)
        {
            return _convertFunc(val);
        }

        //x,y are a pixel coordinates
        public double ConvertBack(double val)
        {
            // Inverse of Convert, from pixel to data value, using the actual limits instead of
            // GetMin and GetMax. Equal actual limits return 0 before anything else; a custom
            // inverse is called with 0 for both edge arguments.
            if (_actualMax == _actualMin)
                return 0;

            if (_customConvertBack != null)
            {
                return (double)_customConvertBack(val, 0, 0);
            }

            double plotxStart = _axrect.Left;
            double plotxwidth = _axrect.Width;
            double plotyStart = _axrect.Top;
            double plotyHeight = _axrect.Height;
            double range = _actualMax - _actualMin;
            double logBase = _axis.LogBase;
            AxisType axtype = _axis.AxisType;

            if (double.IsNaN(logBase) || logBase <= 0)
            {
                if (_axis.Reversed)
                {
                    // Linear cases undo the matching forward mapping: for a normal X axis at left
                    // 50, width 400, range 0 to 100, pixel 150 gives 0 + 100 * 100 / 400 = 25.
                    if (axtype == AxisType.Y)
                        return _actualMin + ((val - plotyStart) * range / plotyHeight);

                    return _actualMin + ((plotxStart + plotxwidth - val) * range / plotxwidth);
                }
                else
                {
                    if (axtype == AxisType.Y)
                        return _actualMax - ((val - plotyStart) * range / plotyHeight);

                    return _actualMin + ((val - plotxStart) * range / plotxwidth);
                }
            }

            double f = 0;

            // f is the fraction of the way from the minimum end of the axis to the pixel, flipped
            // for normal Y and reversed X.
            if (_axis.Reversed)
            {
                if (axtype == AxisType.Y)
                    f = (val - plotyStart) / plotyHeight;
                else
                    f = 1 - (val - plotxStart) / plotxwidth;
            }
            else
            {
                if (axtype == AxisType.Y)
                    f = 1 - (val - plotyStart) / plotyHeight;
                else
                    f = (val - plotxStart) / plotxwidth;
            }

            // Interpolates between the logs of the limits and raises the axis base to the result:
            // range 1 to 1000 at f = 1/3 gives ln 10, so 10.
            return Math.Pow(logBase, (Math.Log(_actualMin) + (Math.Log(_actualMax) - Math.Log(_actualMin)) * f) / Math.Log(logBase));
        }

        /// <summary>
        /// Sets the actual limits for a new data pass, then applies zoom and scroll and loads
        /// labels. Explicit Min and Max win over the data limits, and those limits are saved on
        /// ChartAxis as the full data span before the polar, equal-value or log adjustments.
        /// GetHeight and Render read the isTime flag and labels it sets.
        /// </summary>
        public void UpdateActualLimits(DataType? dataType, double dataMin, double dataMax, List<string> labels = null, List<double> values = null)
        {
            double min = _axis.GetMin();
            double max = _axis.GetMax();
            isTime = dataType == DataType.Date;
            ChartAxis axis = (ChartAxis)_axis;
            double min1 = _axis.Min;
            double max1 = _axis.Max;
            _actualMin = DataUtils.IsValid(min1) ? min1 : dataMin;
            _actualMax = DataUtils.IsValid(max1) ? max1 : dataMax;
            axis._actualDataMin = _actualMin;
            axis._actualDataMax = _actualMax;
            // The X axis of a polar radar chart is set to 0 to 360 here.
            if (IsPolar())
            {
                _actualMin = 0;
                _actualMax = 360;
            }
            //If data are all equal
            if (_actualMin == _actualMax)
            {
                // Equal limits are widened by half a unit each way, 5 becoming 4.5 to 5.5, which
                // keeps the range non-zero.
                _actualMin -= 0.5;
                _actualMax += 0.5;
            }

            var logBase = _axis.LogBase;
            // Log axes need a positive range: a minimum of 0 or less becomes 1 and a maximum below
            // it becomes minimum plus 1.
            if (logBase > 0)
            {
                var logBaseNum = Math.Log(logBase);
                if (_actualMin <= 0)
                    _actualMin = 1;
                if (_actualMax < _actualMin)
                    _actualMax = _actualMin + 1;
            }

            if (isTime)
            {
                // The default date format is chosen from these limits, before zoom and scroll are
                // applied.
                _defFmtTime = TimeUtils.GetTimeDefaultFormat(_actualMax, _actualMin);
            }

            //Dynamic Value's sliding
            ApplyScaleAndScrollPosition(axis, ((ChartAxis)_axis).Scale, ((ChartAxis)_axis).ScrollPosition);
            // CustomLabels replace the passed labels: each pair adds its Value as text and its Key
            // as position, in enumeration order. Both lists are cleared and refilled in place, so
            // references taken earlier see the new content.
            var customLabels = _axis.CustomLabels;
            if (customLabels != null)
            {
                _lbls.Clear();
                _values.Clear();

                foreach (var kvp in customLabels)
                {
                    _lbls.Add(kvp.Value);
                    _values.Add(kvp.Key);
                }
            }
            else
            {
                // Without custom labels the lists take copies of the passed labels and values, and
                // stay empty for null.
                _lbls.Clear();
                if (labels != null)
                    _lbls.AddRange(labels);
                _values.Clear();
                if (values != null)
                    _values.AddRange(values);
            }
        }

        /// <summary>
        /// Narrows the actual limits to the visible window. The window comes from Scale and
        /// ScrollPosition, then from a changed DisplayedRange, then explicit Min and Max inside or
        /// beyond the data span adjust it, and Scale, ScrollPosition and DisplayedRange are written
        /// back to match.
        /// </summary>
        private void ApplyScaleAndScrollPosition(ChartAxis axis, double scale, double scrollPosition)
        {
            double actualMin = _actualMin;
            double actualMax = _actualMax;

            // Scale is clamped to 0 to 1; 0 and 1 both mean no zoom.
            if (scale < 0)
            {
                scale = 0;
            }
            else if (scale > 1)
            {
                scale = 1;
            }

            FlexChart flexChart = (FlexChart)axis.Chart;
            ChartAxis axisX = flexChart.AxisX;
            ChartAxis axisY = flexChart.AxisY;
            bool rotated = flexChart.Rotated;
            // On a rotated chart the X axis takes its scale and scroll from the Y axis and the Y
            // axis from the X axis, whenever that other axis has a ScrollPosition.
            if (rotated)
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

            // The window is Scale times the data span long and starts ScrollPosition of the
            // remaining span in. Data 0 to 100, Scale 0.25, ScrollPosition 0.5: length 25, offset
            // 100 * 0.75 * 0.5 = 37.5, window 37.5 to 62.5.
            if (scale != 0 && scale != 1)
            {
                actualMin = axis._actualDataMin;
                actualMax = axis._actualDataMin + (axis._actualDataMax - axis._actualDataMin) * scale;
                if (scrollPosition < 0)
                {
                    scrollPosition = 0;
                }
                else if (scrollPosition > 1)
                {
                    scrollPosition = 1;
                }

                double moveStart = 0;
                // A NaN ScrollPosition passes both clamps and fails this test, so the window then
                // starts at the data minimum.
                if (scrollPosition >= 0 && scrollPosition <= 1)
                {
                    moveStart = ((axis._actualDataMax - axis._actualDataMin) * (1 - scale) * (double)scrollPosition);
                }

                actualMin = actualMin + moveStart;
                actualMax = actualMax + moveStart;
            }

            // A new DisplayedRange sets the window length from its start, clipped at the data
            // maximum, and recomputes Scale and ScrollPosition from it. Data 0 to 100, start 0,
            // DisplayedRange 20: window 0 to 20, Scale 0.2, ScrollPosition 0 / 80 = 0.
            if (!double.IsNaN(axis.DisplayedRange)&&axis.DisplayedRange != preDisplayedRange)
            {
                if ((actualMin + axis.DisplayedRange) <= axis._actualDataMax)
                {
                    actualMax = actualMin + axis.DisplayedRange;
                }
                else
                {
                    actualMax = axis._actualDataMax;
                }

                axis.Scale = (actualMax - actualMin) / (axis._actualDataMax - axis._actualDataMin);
                axis.ScrollPosition = (actualMin - axis._actualDataMin) / (axis._actualDataMax - axis._actualDataMin - (actualMax - actualMin));
                preDisplayedRange = axis.DisplayedRange;
            }
            else if (axis.DisplayedRange == preDisplayedRange)
            {
                // An unchanged DisplayedRange is resynced to the current window length; a NaN one
                // matches neither branch, since NaN never equals itself.
                axis.DisplayedRange = preDisplayedRange = actualMax - actualMin;
            }

            // An explicit Min strictly inside the data span bounds the window start. A Min that
            // changed since the last pass is applied outright; an unchanged one during a gesture
            // keeps the gesture's actualMin and actualMax when they start above it.
            // DisplayedRange, Scale and ScrollPosition are then recomputed.
            if (!double.IsNaN(axis.Min) && axis.Min > axis._actualDataMin && axis.Min < axis._actualDataMax)
            {
                if (actualMin < axis.Min)
                {
                    actualMin = axis.Min;
                }
                if (axis.Min != axis.BackUpMin)
                {
                    actualMin = axis.Min;
                }
                else if (axis.actualMin > axis.Min && axis.IsGesture)
                {
                    actualMin = axis.actualMin;
                    actualMax = axis.actualMax;
                }

                axis.DisplayedRange = preDisplayedRange = actualMax - actualMin;
                axis.Scale = (actualMax - actualMin) / (axis._actualDataMax - axis._actualDataMin);
                axis.ScrollPosition = (actualMin - axis._actualDataMin) / (axis._actualDataMax - axis._actualDataMin - (actualMax - actualMin));
            }
            else if (!double.IsNaN(axis.Min)&& axis.Min < axis._actualDataMin)
            {
                // A Min below the data minimum extends the window down to it, unless an ongoing
                // gesture window starts above it; Scale and ScrollPosition are left unchanged
                // here.
                actualMin = axis.Min;
                if (axis.actualMin > axis.Min && axis.IsGesture)
                {
                    actualMin = axis.actualMin;
                    actualMax = axis.actualMax;
                }
            }

            // An explicit Max strictly inside the data span is handled like Min above, bounding
            // the window end.
            if (!double.IsNaN(axis.Max) && axis.Max > axis._actualDataMin && axis.Max < axis._actualDataMax)
            {
                if (actualMax > axis.Max)
                {
                    actualMax = axis.Max;
                }

                if (axis.Max != axis.BackUpMax)
                {
                    actualMax = axis.Max;
                }
                else if (axis.actualMax < axis.Max && axis.IsGesture)
                {
                    actualMax = axis.actualMax;
                    actualMin = axis.actualMin;
                }

                axis.DisplayedRange = preDisplayedRange = actualMax - actualMin;
                axis.Scale = (actualMax - actualMin) / (axis._actualDataMax - axis._actualDataMin);
                axis.ScrollPosition = (actualMin - axis._actualDataMin) / (axis._actualDataMax - axis._actualDataMin - (actualMax - actualMin));
            }
            else if(!double.IsNaN(axis.Max)&&axis.Max > axis._actualDataMax)
            {
                // A Max above the data maximum extends the window up to it, unless a gesture
                // window ends below it.
                actualMax = axis.Max;
                if (axis.actualMax < axis.Max && axis.IsGesture)
                {
                    actualMax = axis.actualMax;
                    actualMin = axis.actualMin;
                }

            }

            // An X axis result of exactly 0 to 0 is not stored; the limits set earlier in
            // UpdateActualLimits stay in place.
            if(axis.AxisType != AxisType.X||actualMin!=0||actualMax!=0)
            {
                _actualMin = actualMin;
                _actualMax = actualMax;
            }
            //set backup values without modification as before so that gestures could work well due to them.
            axis.BackUpMin = axis.Min;
            axis.BackUpMax = axis.Max;
            // Clearing IsGesture means a gesture's window is honoured for one pass only.
            axis.IsGesture = false;
        }

        /// <summary>
        /// Moves the visible window so dataValue sits at its start, centre or end, by setting
        /// ScrollPosition and refreshing the chart. Nothing happens when Scale is 1 or both data
        /// limits are NaN.
        /// </summary>
        internal void ScrollTo(double dataValue, AxisScrollPosition position)
        {
            ChartAxis axis = (ChartAxis)_axis;
            if ((double.IsNaN(axis._actualDataMin) && double.IsNaN(axis._actualDataMax)) || axis.Scale ==1)
            {
                return;
            }
            double actualRange = _actualMax - _actualMin;
            double dataRange = axis._actualDataMax - axis._actualDataMin - actualRange;
            double rangeStart = 0;
            // The target is first clamped into the data span.
            if (dataValue < axis._actualDataMin)
            {
                dataValue = axis._actualDataMin;
            }

            if (dataValue > axis._actualDataMax)
            {
                dataValue = axis._actualDataMax;
            }

            if (position == AxisScrollPosition.Center)
            {
                // rangeStart is the window start's offset from the data minimum. Data 0 to 100,
                // window 20, value 50: Center gives 40, Max gives 30, Min gives 50.
                rangeStart = dataValue - axis._actualDataMin - actualRange / 2;
            }

            if (position == AxisScrollPosition.Max)
            {
                rangeStart = dataValue - axis._actualDataMin - actualRange;
            }

            if (position == AxisScrollPosition.Min)
            {
                rangeStart = dataValue - axis._actualDataMin;
            }

            // A negative start clamps to 0; a start past the end can give a ScrollPosition above
            // 1, which ApplyScaleAndScrollPosition clamps when it applies a Scale between 0 and 1.
            if (rangeStart < 0)
            {
                rangeStart = 0;
            }

            // ScrollPosition is the start offset over the span left for scrolling: 40 / (100 - 20)
            // = 0.5 in the Center example.
            axis.ScrollPosition = rangeStart / dataRange;
            ((FlexChart)_axis.Chart).Refresh();
        }

        internal void ScrollTo(DateTime dateTime, AxisScrollPosition position)
        {
            // Dates go through the same numeric date form used for date axis values.
            double dataValue = DataUtils.ToOADate(dateTime);
            ScrollTo(dataValue, position);
        }

        /// <summary>
        /// Fills vals and lbls with len evenly spaced values from start, each formatted with
        /// FormatValue.
        /// </summary>
        private void CreateLabels(double start, int len, double delta, List<double> vals, List<string> lbls)
        {
            for (int i = 0; i < len; i++)
            {
                // Rounding to 14 decimals removes accumulated floating error: 0 + 0.1 * 3 gives
                // 0.30000000000000004, stored as 0.3.
                double val = System.Math.Round(start + delta * i, 14);//14 is the max place of round is support.
                string s = FormatValue(val);

                vals.Add(val);
                lbls.Add(s);
            }
        }

        /// <summary>
        /// Builds date tick values and labels between the actual limits, without using start and
        /// len. The step comes from the axis MajorUnit in days or from a nice span for about the
        /// number of labels that fit; automatic steps of a year or a month follow calendar
        /// boundaries, shorter ones a fixed tick count.
        /// </summary>
        private void CreateTimeLabels(double start, int len, List<double> vals, List<string> lbls)
        {
            double min = _actualMin;
            double max = _actualMax;
            DateTime dtMin = DataUtils.FromOADate(_actualMin);
            DateTime dtMax = DataUtils.FromOADate(_actualMax);

            var fmt = _axis.Format;
            // Target label count; the interval is the span in days divided by it.
            double anno = GetAnnoNumber(_axis.AxisType == AxisType.Y);
            if (anno > 12) anno = 12;
            var chart = _axis.Chart;

            double interval = 0;
            if (chart.IsRotated())
            {
                // Rotated charts of these point and line types pad the span by half a day on each
                // side before dividing.
                if (chart.ChartType == ChartType.Scatter || chart.ChartType == ChartType.Bubble || chart.ChartType == ChartType.Line || chart.ChartType == ChartType.LineSymbols || chart.ChartType == ChartType.Area || chart.ChartType == ChartType.Spline || chart.ChartType == ChartType.SplineSymbols || chart.ChartType == ChartType.SplineArea)
                {
                    interval = (_actualMax + 0.5 - (_actualMin - 0.5)) / anno;
                }
                else
                {
                    interval = (_actualMax - _actualMin) / anno;
                }
            }
            else
            {
                interval = (_actualMax - _actualMin) / anno;
            }
            var tsAnno = TimeSpan.FromDays(interval);

            //a custom interval specified?
            var custom = double.IsNaN(_axis.MajorUnit) || _axis.MajorUnit <= 0;
            // custom is true when MajorUnit is NaN or not positive; then TimeUtils.NiceTimeSpan
            // picks the step, otherwise MajorUnit is taken as a number of days.
            var tsTick = custom
                ? TimeUtils.NiceTimeSpan(tsAnno, fmt)
                : TimeSpan.FromDays(_axis.MajorUnit);

            if (string.IsNullOrEmpty(fmt))
                fmt = _defFmtTime;

            var ticks = tsTick.Ticks;

            // TimeUtils.RoundTime aligns the limits to the step; a NaN result keeps the unaligned
            // value.
            var dblDt = TimeUtils.RoundTime(min, tsTick.TotalDays, false);
            if (!double.IsNaN(dblDt)) min = dblDt;
            dblDt = TimeUtils.RoundTime(max, tsTick.TotalDays, true);
            if (!double.IsNaN(dblDt)) max = dblDt;

            var dtStart = DataUtils.FromOADate(min);
            var dtEnd = DataUtils.FromOADate(max);

            // special case if tsTick.TotalDays >= 365
            if (tsTick.TotalDays >= 365 && custom)
            {
                // Yearly steps start on the first 1 January not before the minimum and advance by
                // the step's whole years, so a 730-day step labels every second year.
                dtStart = new DateTime(dtMin.Year, 1, 1);
                if (dtStart < dtMin) dtStart = dtStart.AddYears(1);
                int years = (int)(tsTick.TotalDays / 365);
                for (var dt = dtStart; dt <= dtMax; dt = dt.AddYears(years))
                {
                    var val = DataUtils.ToOADate(dt);
                    vals.Add(val);
                    lbls.Add(FormatValue(val));
                }
            }
            else if (tsTick.TotalDays >= 30 && custom)
            {
                // Monthly steps start on the first day of the first month not before the minimum;
                // the step in days is divided by 30 and truncated, so 90 days gives every third
                // month.
                dtStart = new DateTime(dtMin.Year, dtMin.Month, 1);
                if (dtStart < dtMin) dtStart = dtStart.AddMonths(1);
                int months = (int)(tsTick.TotalDays / 30);
                for (var dt = dtStart; dt <= dtMax; dt = dt.AddMonths(months))
                {
                    var val = DataUtils.ToOADate(dt);
                    vals.Add(val);
                    lbls.Add(FormatValue(val));
                }
            }
            else
            {
                // Shorter steps advance by a fixed tick count from the aligned start.
                long delta = ticks;
                DateTime dt = dtStart;
                // When the aligned start lies more than one step before the minimum, it jumps
                // ahead by whole steps: a 1-day step with a 3.5-day gap skips 3 days. Dates before
                // the minimum are still filtered in the loop.
                long aa = (dtMin - dt).Ticks;
                if (aa > delta)
                {
                    dt = dt.AddTicks((long)Math.Floor((double)aa / delta) * delta);
                }
                for (; dt <= dtMax; dt = dt.AddTicks(delta))
                {
                    if (dt >= dtMin)
                    {
                        var val = DataUtils.ToOADate(dt);
                        vals.Add(val);
                        lbls.Add(FormatValue(val));
                    }
                }
            }
        }

        /// <summary>
        /// Exponents of the lowest and highest decade in the axis base, the floor and ceiling of
        /// the limits' logarithms.
        /// </summary>
        double logMin;
        double logMax;
        /// <summary>
        /// Generates logarithmic tick values between min and max, with labels when lbls is not
        /// null. With unit 0 or less, ticks are base^x times 1 + i * step in each decade; with a
        /// positive unit, ticks are powers of the unit itself. isLabels enables thinning to the
        /// number of labels that fit.
        /// </summary>
        private void CreateLogLabels(double min, double max, double unit, List<double> vals, List<string> lbls, bool isLabels)
        {
            double logBase = _axis.LogBase;
            double lb = System.Math.Log(logBase);

            // For base 10 and range 1 to 1000, logMin is 0 and logMax 3.
            logMin = Math.Floor(System.Math.Log(min) / lb);
            logMax = Math.Ceiling(System.Math.Log(max) / lb);

            // The step starts at the base, which yields only the power itself in each decade: with
            // base 10, i * 10 < 9 holds only for i = 0.
            double val = logBase;
            bool minorLog = true;
            if (unit > 0)
            {
                minorLog = false;
                val = unit;
            }

            //Majorunit never less than the LogBase 
            if (val < logBase)
                val = logBase;

            //calculate the number that scale will be divided
            double countVal = ((logMax - logMin + 1) * logBase / val);
            // skip steps through decades: when countVal, (decades + 1) * base / step, exceeds the
            // labels that fit, skip becomes floor(countVal / anno + 1), so 15 against 10 labels
            // every second decade. Range 1 to 1000 in base 10 gives countVal 4.
            int skip = 1;
            if (isLabels)
            {
                var anno = GetAnnoNumber(IsVertical());
                //get the skip coefficient
                if (countVal > anno)
                {
                    skip = (int)System.Math.Floor(countVal / anno + 1);
                }
                else if (minorLog)
                {
                    // With few decades the step shrinks to a fifth of the base: range 1 to 10 in
                    // base 10 gives countVal 2 against 10 fitting labels, the step becomes 2, and
                    // ticks 1, 3, 5, 7, 9 and 10 appear.
                    if (countVal <= 0.2 * anno)
                        val = 0.2 * logBase;
                    else if (countVal <= 0.1 * anno)
                        val = 0.1 * logBase;
                }
            }

            for (double x = logMin; x <= logMax; x += skip)
            {
                if (minorLog)
                {
                    double temp = System.Math.Pow(logBase, x);
                    for (int i = 0; i * val < logBase - 1; i++)
                    {
                        double val1 = temp * (1 + i * val);
                        if (val1 >= min && val1 <= max)
                        {
                            // The decade's power is inserted at the front and the others appended,
                            // so with sub-steps the list is not ascending: the example above
                            // yields 10, 1, 3, 5, 7, 9.
                            if (i == 0)
                            {
                                vals.Insert(0, val1);
                                if (lbls != null)
                                {
                                    lbls.Insert(0, FormatValue(val1));
                                }
                            }
                            else
                            {
                                vals.Add(val1);
                                if (lbls != null)
                                {
                                    lbls.Add(FormatValue(val1));
                                }
                            }
                        }
                    }
                }
                else
                {
                    // With a positive unit the ticks are unit^x for each x in the decade range of
                    // the axis base, kept only inside min to max.
                    double temp = System.Math.Pow(val, x);

                    if (temp >= min && temp <= max)
                    {
                        vals.Add(temp);
                        if (lbls != null)
                        {
                            lbls.Add(FormatValue(temp));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Collects minor tick positions around the major values and draws them with RenderMinors.
        /// It needs at least two major values; the step is half the major unit unless MinorUnit is
        /// positive. It walks down from the first major value to the actual minimum and up from
        /// there to the actual maximum, skipping exact major values.
        /// </summary>
        private void CreateMinors(IRenderEngine engine, List<double> vals, bool isVert, bool isNear, bool isCategory)
        {
            if (vals != null && vals.Count > 1)
            {
                double majorUnit = _axis.MajorUnit;
                // The major unit falls back to the gap between the first two values.
                double major = double.IsNaN(majorUnit) || majorUnit <= 0 ? vals[1] - vals[0] : majorUnit;
                double minorUnit = _axis.MinorUnit;
                double unit = double.IsNaN(minorUnit) || minorUnit <= 0 ? major * 0.5 : minorUnit;
                List<double> ticks = new List<double>();
                double v = vals[0];
                // Majors 0, 20, 40 with actual range 0 to 50 and step 10: the downward walk stops
                // at once, the upward one yields 10 and 30, skipping 20 and 40.
                while (v > _actualMin && ticks.Count < MAX_MINOR)
                {
                    if (vals.IndexOf(v) == -1)
                    {
                        ticks.Add(v);
                    }
                    v -= unit;
                }

                v = vals[0] + unit;
                while (v < _actualMax && ticks.Count < MAX_MINOR)
                {
                    if (vals.IndexOf(v) == -1)
                    {
                        ticks.Add(v);
                    }

                    else if (isCategory)
                    {
                        // With isCategory set, a position equal to a major value is still kept
                        // when it is not a multiple of MajorUnit.
                        if (!double.IsNaN(majorUnit))
                        {
                            if (v % majorUnit != 0)
                                ticks.Add(v);
                        }
                    }
                    v += unit;
                }

                RenderMinors(engine, ticks, isVert, isNear);
            }
        }

        /// <summary>
        /// Draws minor ticks 4 pixels long in the axis style and minor grid lines across the plot
        /// rectangle in the MinorGrid style. A minor tick style of None still lets the grid be
        /// drawn.
        /// </summary>
        private void RenderMinors(IRenderEngine engine, List<double> ticks, bool isVert, bool isNear)
        {
            double tickHeight = 4;
            double mult = 1.0;
            ChartTickMarkType tt = _axis.MinorTickMarks;
            bool hasTicks = true;

            if (tt == ChartTickMarkType.Outside)
                mult = +1;
            else if (tt == ChartTickMarkType.Inside)
                mult = -1;
            else if (tt == ChartTickMarkType.Cross)
                mult = 0;
            else
                hasTicks = false;

            // Same inner and outer ends as the major ticks, scaled to 4: Outside 0 and 4, Inside
            // -4 and 0, Cross -2 and 2.
            var tht0 = 0.5 * (mult - 1) * tickHeight;
            var tht1 = 0.5 * (1 + mult) * tickHeight;
            int count = ticks != null ? ticks.Count : 0;

            bool showGrid = _axis.MinorGrid;
            var rect = _plotrect;
            var styleTicks = ((IStyleProvider)_axis).GetStyle(null);
            var styleGrid = ((IStyleProvider)_axis).GetStyle("MinorGrid");

            for (int i = 0; i < count; i++)
            {
                if (isVert)
                {
                    var dv = Convert(ticks[i]);
                    if (hasTicks)
                    {
                        // The pattern is reset before each tick because the previous grid line set
                        // the MinorGrid pattern.
                        engine.SetStrokePattern(null);
                        engine.SetStroke(styleTicks.Stroke);
                        engine.SetStrokeThickness(styleTicks.StrokeThickness);
                        if (isNear)
                            engine.DrawLine(_axrect.Right - tht0, dv, _axrect.Right - tht1, dv);
                        else engine.DrawLine(_axrect.Left + tht0, dv, _axrect.Left + tht1, dv);
                    }

                    if (showGrid)
                    {
                        engine.SetStroke(styleGrid.Stroke);
                        engine.SetStrokeThickness(styleGrid.StrokeThickness);
                        engine.SetStrokePattern(styleGrid.StrokePattern);
                        engine.DrawLine(rect.Left, dv, rect.Right, dv);
                    }
                }
                else
                {
                    var dh = Convert(ticks[i]);
                    if (hasTicks)
                    {
                        engine.SetStrokePattern(null);
                        engine.SetStroke(styleTicks.Stroke);
                        engine.SetStrokeThickness(styleTicks.StrokeThickness);
                        if (isNear)
                            engine.DrawLine(dh, _axrect.Top + tht0, dh, _axrect.Top + tht1);
                        else engine.DrawLine(dh, _axrect.Bottom - tht0, dh, _axrect.Bottom - tht1);
                    }

                    if (showGrid)
                    {
                        engine.SetStroke(styleGrid.Stroke);
                        engine.SetStrokeThickness(styleGrid.StrokeThickness);
                        engine.SetStrokePattern(styleGrid.StrokePattern);
                        engine.DrawLine(dh, rect.Top, dh, rect.Bottom);
                    }
                }
            }
        }
        /// <summary>
        /// Draws an unrotated label and reports whether it was drawn; empty or null text draws
        /// nothing. Under Auto, TestIntersection is passed to RenderUtils.RenderText so an
        /// overlapping label can be refused, and a result of zero width counts as not drawn. Drawn
        /// bounds are padded, Left plus 2 and Width plus 4, and added to _rects for later labels.
        /// </summary>
        private bool RenderLabel(IRenderEngine engine, double val, string text, _Point pos,
                                int ha, int va)
        {
            bool ret = false;
            if (!string.IsNullOrEmpty(text))
            {
                _Rect rc = _axis.OverlappingLabels == ChartOverlappingLabels.Auto ?
                    RenderUtils.RenderText(engine, text, pos, ha, va, null, null, TestIntersection)
                        : RenderUtils.RenderText(engine, text, pos, ha, va, null, null, null);

                if (rc.Width > 0)
                {
                    rc.Left = rc.Left + 2;
                    rc.Width = rc.Width + 4;
                    _rects.Add(rc);
                    ret = true;
                }
            }
            return ret;
        }

        /// <summary>
        /// True when rect meets none of the labels drawn so far in this pass.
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
        /// Predicts whether category labels would collide on an X axis of length w. Each in-range
        /// label is placed proportionally between the actual limits; if its distance from the
        /// previous one is under its own width plus 12 pixels, the labels overlap. Ten labels at 0
        /// to 9 over 300 pixels are 33.3 apart, so a 25-pixel label needs 37 and overlaps.
        /// </summary>
        private bool IsOverlapped(IRenderEngine engine, double w)
        {
            List<string> lbls = _lbls;
            if (lbls != null && lbls.Count > 0)
            {
                int count = lbls.Count;
                // Explicit positions are used only when there is exactly one per label; otherwise
                // indices.
                List<double> vals = _values != null && _values.Count == count ? _values : null;
                double lw = 0;
                for (int i = 0; i < count; i++)
                {
                    var v = vals != null ? vals[i] : (double)i;
                    if (v >= _actualMin && v <= _actualMax)
                    {
                        var val = w * (v - _actualMin) / (_actualMax - _actualMin);
                        var size = engine.MeasureString(lbls[i]);
                        if (i > 0)
                        {
                            if (System.Math.Abs(val - lw) < size.Width + 12)
                                return true;
                        }
                        lw = val;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Picks the major tick spacing. A positive MajorUnit is used as is; a histogram on the
        /// category direction uses its bin width; otherwise the range over the labels that fit is
        /// rounded to a nice number. Range 100 with 10 labels: mj0 10, NiceNumber(20, 1, true)
        /// gives 20. Range 37: mj0 3.7, the rounded try gives 1, so NiceNumber(3.7, 0, false) gives
        /// 5.
        /// </summary>
        private double CalcMajorUnit()
        {
            double mj = _axis.MajorUnit;
            if (double.IsNaN(mj) || mj <= 0)
            {
                var histogram = (_axis.AxisType == AxisType.X ^ _axis.Chart.IsRotated()) ? HistogramSeries() : null;
                if (histogram != null)
                {
                    mj = histogram.BinWidth;
                }
                else
                {
                    // calc default major unit
                    double range = _actualMax - _actualMin;
                    double prec = NicePrecision(range);
                    double mj0 = range / GetAnnoNumber(_axis.AxisType == AxisType.Y);
                    mj = NiceNumber(2 * mj0, -prec, true);
                    if (mj < mj0)
                        mj = NiceNumber(mj0, -prec + 1, false);
                    if (mj < mj0)
                        mj = NiceTickNumber(mj0);
                }
            }
            return mj;
        }

        /// <summary>
        /// First series whose ChartType is Histogram, cast to IHistogramSeries, or null.
        /// </summary>
        private IHistogramSeries HistogramSeries()
        {
            var histogram = _axis.Chart.Series.FirstOrDefault(s => s.ChartType == ChartType.Histogram);
            return histogram != null ? (IHistogramSeries)histogram : null;
        }
        /// <summary>
        /// Rounds |x| up to 1, 2, 5 or 10 times a power of ten: 37 gives 50, 110 gives 200, -10
        /// gives 10 and 0 stays 0.
        /// </summary>
        private double NiceTickNumber(double x)
        {
            if (x == 0)
                return x;
            if (x < 0)
                x = -x;

            double e = Math.Log10(x);
            double f = Math.Floor(e);
            double dbl = x / System.Math.Pow(10, f);
            double f1 = 10;
            if (dbl <= 1)
                f1 = 1;
            else if (dbl <= 2)
                f1 = 2;
            else if (dbl <= 5)
                f1 = 5;
            return f1 * System.Math.Pow(10, f);
        }

        /// <summary>
        /// Estimates how many labels fit along the axis: axis length over label length, floored, at
        /// least 1 and at most 10. Vertical axes use heights, horizontal ones widths. A 300-pixel
        /// axis with 40-pixel labels gives 7; unknown sizes give 10.
        /// </summary>
        private double GetAnnoNumber(bool isVert)
        {
            var hc = isVert ? _annoSize.Height : _annoSize.Width;
            var he = isVert ? _axrect.Height : _axrect.Width;
            if (hc > 0 && he > 0)
            {
                double tmp1 = Math.Floor(he / hc);
                if (tmp1 <= 0)
                    tmp1 = 1;
                return Math.Min(tmp1, 10);
            }
            return 10;
        }
        /// <summary>
        /// Returns a decimal exponent for the range: the floor or ceiling of log10, adjusted when
        /// the leading digit part is below 3. Examples: 37 gives 1, 100 gives -1, 0.5 gives 2;
        /// zero, negative and NaN ranges give 0.
        /// </summary>
        private double NicePrecision(double range)
        {
            if (range <= 0 || double.IsNaN(range))
            {
                return 0;
            }
            double tmp = System.Math.Log10(range);
            double e;
            if (tmp >= 0)
                e = System.Math.Floor(tmp);
            else e = System.Math.Ceiling(tmp);
            double dbl = range / System.Math.Pow(10, e);
            // zero, one... very small values mean common -> return 0
            if (dbl < 3)
            {
                e = -e + 1;
                dbl = range / System.Math.Pow(10, e);
                if (dbl < 3)
                    e = e + 1;
            }
            return e;
        }

        /// <summary>
        /// Scales x by 10^-exp and rounds the mantissa to 1, 2, 4, 5 or 10 when round is set (cut
        /// points 1.5, 3, 4.5, 7) or up to 1, 2, 5 or 10 otherwise, then scales back. The sign is
        /// dropped and 0 returns 0.
        /// </summary>
        private double NiceNumber(double x, double exp, bool round)
        {
            if (x == 0)
                return x;
            if (x < 0)
                x = -x;

            double f = x / System.Math.Pow(10, exp);
            double f1 = 10;
            if (round)
            {
                if (f < 1.5)
                    f1 = 1;
                else if (f < 3)
                    f1 = 2;
                else if (f < 4.5)
                    f1 = 4;
                else if (f < 7)
                    f1 = 5;
            }
            else
            {
                if (f <= 1)
                    f1 = 1;
                else if (f <= 2)
                    f1 = 2;
                else if (f <= 5)
                    f1 = 5;
            }
            return f1 * System.Math.Pow(10, exp);
        }
        #endregion


        /// <summary>
        /// True only for the X axis of a radar chart whose IsPolar is set.
        /// </summary>
        private bool IsPolar()
        {
            return _axis.AxisType == AxisType.X && (_axis.Chart is IRadarChart) && ((IRadarChart)_axis.Chart).IsPolar;
        }


        /// <summary>
        /// Optional mapping delegates from SetCustomConversion, each taking a value plus two edge
        /// arguments.
        /// </summary>
        Func<double, double, double, double> _customConvert;
        Func<double, double, double, double> _customConvertBack;

        /// <summary>
        /// Only stores the delegates: Convert picks up the forward one at the next UpdateConvert,
        /// while ConvertBack uses the inverse at once.
        /// </summary>
        internal void SetCustomConversion(Func<double, double, double, double> convert, Func<double, double, double, double> convertBack)
        {
            _customConvert = convert;
            _customConvertBack = convertBack;
        }

        internal List<double> GetValues()
        {
            //for scatter charts, get all point values
            if (_values.Count == 0 && _lbls.Count > 0)
            {
                // Category labels without positions yield a new list of indices 0 to n-1;
                // otherwise the live _values list is returned.
                var values = new List<double>();
                for (var i = 0; i < _lbls.Count; i++)
                    values.Add(i);
                return values;
            }
            return _values;
        }

        /// <summary>
        /// A reversed X axis mirrors the custom result within the axis rectangle, a reversed Y axis
        /// against the bottom edge. Y passes Top and Height
        /// while X passes Left and Right, so the custom function must handle both forms.
        /// </summary>
        private double CustomConvertWrapper(double val)
        {
            if (_axis.AxisType == AxisType.X)
            {
                if (_axis.Reversed)
                {
                    // Left 10, Right 110 and a custom result of 30 give the mirrored position 10 +
                    // 110 - 30 = 90.
                    return _axrect.Left + _axrect.Right - _customConvert(val, _axrect.Left, _axrect.Right);
                }
                return _customConvert(val, _axrect.Left, _axrect.Right);
            }
            else
            {
                if (_axis.Reversed)
                {
                    // Top 0, Height 200, Bottom 200 and a custom result of 50 give the reversed
                    // position 200 - 50 = 150.
                    return _axrect.Bottom - _customConvert(val, _axrect.Top, _axrect.Height);
                }
                return _customConvert(val, _axrect.Top, _axrect.Height);
            }
        }
    }
}
