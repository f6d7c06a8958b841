/*
 * Measures, lays out and draws one chart axis, and maps data values to pixels and back for both
 * cartesian and radar charts. UpdateActualLimits resolves the visible range, the time flag and the
 * label lists, and applies zoom and scroll. GetHeight measures labels, ticks and title to size the
 * axis strip and picks an automatic label angle. Layout stores the axis and plot rectangles and
 * calls UpdateConvert, which sets the val0/k coefficients or a custom function behind Convert;
 * until Layout has run, Convert maps every value to 0. Render or RenderPolar then generate tick
 * values, draw grid, ticks and labels, and use _rects to stop labels from overlapping.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Linq;
using C1.UWP.Core;
using Windows.Foundation;

namespace C1.UWP.Chart
{
    /// <summary>
    /// This class renders the Axis
    /// </summary>
    internal class ChartAxisRenderer
    {
        #region field
        /// <summary>
        /// Source of all settings: range via GetMin/GetMax, flags, units and formats; styles come
        /// from casting it to IStyleProvider, and several paths also cast it to ChartAxis.
        /// </summary>
        private IChartAxis _axis;

        /// <summary>
        /// Label strings set by UpdateActualLimits from CustomLabels or the caller's labels. When
        /// non-empty they replace generated labels in Render and RenderPolar, and they drive
        /// measuring in GetHeight and IsOverlapped.
        /// </summary>
        internal List<string> _lbls = new List<string>();
        /// <summary>
        /// Data positions paired with _lbls by index; when empty, labels are treated as categories
        /// and placed at 0, 1, 2 and so on.
        /// </summary>
        private List<double> _values = new List<double>();

        // size for annotation rendering, The maximum size for large number, and the size for labels for small number.
        private _Size _annoSize;
        // The size of the title of the axis. ( The height or the widht of the title )
        private _Size _szTitle;
        // Rendering areas. ( plot area )
        private _Rect _plotrect;
        // Rendering areas. ( axis )
        private _Rect _axrect;
        /// <summary>
        /// Rectangles of labels already drawn in the current pass. Render and RenderPolar clear it,
        /// RenderLabel and DrawRotatedLabel add to it, and TestIntersection checks new labels
        /// against it.
        /// </summary>
        private List<_Rect> _rects = new List<_Rect>();

        private const double _GRIDLINE_WIDTH = 0.25;
        private const double _LINE_WIDTH = 1;
        private const double _TICK_WIDTH = 1;
        /// <summary>
        /// Major tick length in pixels; GetHeight also reserves this length for minor ticks,
        /// although RenderMinors draws them only 4 pixels long.
        /// </summary>
        private const double _TICK_HEIGHT = 6;
        private const double _TICK_OVERLAP = 1;
        /// <summary>
        /// Gap between a tick's outer end and its label; IsOverlapped also requires three times
        /// this gap between neighbouring labels.
        /// </summary>
        private const double _TICK_LABEL_DISTANCE = 4;
        /// <summary>
        /// Stops CreateMinors once 1000 minor values are collected, so a tiny minor unit cannot
        /// make the loops run almost forever.
        /// </summary>
        private const double MAX_MINOR = 1000;

        /// <summary>
        /// Set by UpdateActualLimits when the data type is Date; it makes FormatValue print dates
        /// and Render use CreateTimeLabels.
        /// </summary>
        private bool isTime;
        /// <summary>
        /// Visible range after explicit Min/Max, polar fixing, zoom and scroll; used by
        /// ConvertBack, CalcMajorUnit, CreateTimeLabels and the log label paths.
        /// </summary>
        private double _actualMin;
        private double _actualMax;
        /// <summary>
        /// Label rotation in degrees chosen by GetHeight, with 0 for the automatic case unless
        /// overlap forces -45; the render methods clamp it to [-90, 90].
        /// </summary>
        private double _actualAngle;

        // Rendering converting.
        private string _defFmtTime;
        /// <summary>
        /// Offset of the linear mapping pixel = val0 + k * value, or val0 + k * ln(value) on log
        /// axes, set by UpdateConvert.
        /// </summary>
        private double val0;
        /// <summary>
        /// Pixels per data unit (or per natural-log unit); negative when pixels grow opposite to
        /// values, e.g. an unreversed Y axis.
        /// </summary>
        private double k;
        /// <summary>
        /// DisplayedRange seen on the previous ApplyScaleAndScrollPosition pass; starting as NaN
        /// makes the first real DisplayedRange count as a change.
        /// </summary>
        private double preDisplayedRange = double.NaN;
        /// <summary>
        /// Mapping used by Convert: ConvertRegular, ConvertLog or CustomConvertWrapper, chosen by
        /// UpdateConvert.
        /// </summary>
        private Func<double, double> _convertFunc;
        /// <summary>
        /// Optional caller mapping set by SetCustomConversion; it takes precedence over the
        /// built-in mappings from the next UpdateConvert on.
        /// </summary>
        private Func<double, double, double, double> _customConvert;
        private Func<double, double, double, double> _customConvertBack;
        #endregion

        #region ctor

        /// <summary>
        /// val0 and k start at 0, so until Layout calls UpdateConvert every value converts to pixel
        /// 0.
        /// </summary>
        public ChartAxisRenderer(IChartAxis axis)
        {
            _axis = axis;
            _convertFunc = ConvertRegular;
        }

        #endregion

        #region properties

        public double ActualMin => _actualMin;

        public double ActualMax => _actualMax;

        /// <summary>
        /// For a Y axis this is the rectangle after Layout swapped width and height, so its Height
        /// is the axis length.
        /// </summary>
        public _Rect AxisRect => _axrect;

        /// <summary>
        /// Largest label box, widened for rotation, written by GetHeight and read by GetAnnoNumber
        /// to estimate how many labels fit.
        /// </summary>
        public _Size AnnoSize
        {
            get { return _annoSize; }
            set { _annoSize = value; }
        }

        #endregion

        #region layout

        /// <summary>
        /// Get Render Height
        /// </summary>
        /// <returns></returns>
        public double GetHeight(IRenderEngine engine, double maxw)
        {
            // Returns the strip thickness across the axis: 2 pixels, plus the label extent, plus
            // the part of the ticks that lies outside, plus the title height. As side effects it
            // fixes _annoSize, _szTitle and _actualAngle for later layout and rendering; maxw is
            // used only for the overlap test.
            IChartAxis axis = _axis;
            double min = axis.GetMin();
            double max = axis.GetMax();
            double span = max - min;
            // The precision only rounds the log exponents below; values outside 0..15 are reset
            // because Math.Round with a digits argument accepts only 0 to 15.
            int prec = (int)NicePrecision(span);

            if (prec < 0 || prec > 15)
                prec = 0;

            // Without explicit labels, the estimate measures nice numbers just beyond the range,
            // min - delta and max + delta. For min 0 and max 87, delta is 8.7; NiceTickNumber
            // drops the sign, so the measured labels become "10" and "100".
            double delta = 0.1 * span;
            List<string> lbls = _lbls;

            // Get label angle
            double laba = axis.LabelAngle;
            // A NaN LabelAngle means automatic; the working angle starts at 0 and may turn into
            // -45 below.
            _actualAngle = double.IsNaN(laba) ? 0 : laba;

            if (_axis.Labels) // Axis Labels
            {
                // measure max Annotation size.
                _Style stlLabel = (_axis as IStyleProvider).GetStyle();

                // The label font must be set before MeasureString so the sizes match what Render
                // will draw.
                engine.SetFont(stlLabel.Font as C1Font);

                if (lbls != null && lbls.Count > 0)
                {
                    // Width and height are maximised separately, so they can come from different
                    // labels.
                    _annoSize = new _Size();

                    for (int i = 0; i < lbls.Count; i++)
                    {
                        if (lbls[i] != null)
                        {
                            Size size = engine.MeasureString(lbls[i]);
                            if (size.Width > _annoSize.Width)
                                _annoSize.Width = size.Width;
                            if (size.Height > _annoSize.Height)
                                _annoSize.Height = size.Height;
                        }
                    }

                    // Automatic rotation applies only to X axes with explicit labels. If
                    // neighbouring labels collide within maxw, both laba and _actualAngle become
                    // -45, so the rotation block below enlarges _annoSize.
                    if (double.IsNaN(laba) && axis.AxisType == AxisType.X)
                    {
                        if (IsOverlapped(engine, maxw))
                        {
                            laba = _actualAngle = -45;
                        }
                        else
                        {
                            _actualAngle = 0;
                        }
                    }
                }
                else
                {
                    string firstLabel = "";
                    string lastLabel = "";

                    // With a natural-log axis the end labels are e raised to the rounded exponent,
                    // which FormatValue prints as "e " followed by the logarithm.
                    if (_axis.LogBase == Math.E)
                    {
                        double roundedMin = Math.Exp(Math.Round(Math.Log(min), prec));
                        double roundedMax = Math.Exp(Math.Round(Math.Log(max), prec));

                        firstLabel = FormatValue(roundedMin);
                        lastLabel = FormatValue(roundedMax);
                    }
                    else
                    {
                        double roundedMin = NiceTickNumber(min - delta);
                        double roundedMax = NiceTickNumber(max + delta);

                        firstLabel = FormatValue(roundedMin);
                        lastLabel = FormatValue(roundedMax);
                    }

                    // Only the first and last estimated labels are measured; the larger width and
                    // height are kept.
                    Size size1 = engine.MeasureString(firstLabel);
                    _annoSize = new _Size(size1.Width, size1.Height);

                    Size size2 = engine.MeasureString(lastLabel);
                    if (size2.Width > _annoSize.Width)
                        _annoSize.Width = size2.Width;
                    if (size2.Height > _annoSize.Height)
                        _annoSize.Height = size2.Height;
                }

                // reflect angle
                if (!double.IsNaN(laba) && laba != 0 && !(_axis.Chart is IRadarChart))
                {
                    double adjusted = laba;
                    // Angles are clamped to [-90, 90] before the trigonometry, as in Render.
                    if (adjusted > 90)
                    {
                        adjusted = 90;
                    }
                    else if (adjusted < -90)
                    {
                        adjusted = -90;
                    }
                    double angle = adjusted * Math.PI / 180;
                    double anw = _annoSize.Width;
                    double anh = _annoSize.Height;
                    _annoSize.Width = anw * Math.Abs(Math.Cos(angle)) + anh * Math.Abs(Math.Sin(angle));
                    _annoSize.Height = anw * Math.Abs(Math.Sin(angle)) + anh * Math.Abs(Math.Cos(angle));
                }
            }
            else
            {
                _annoSize = new _Size();
            }

            double width = 2.0; // Avoid size of title font.

            // On an X axis labels stack across the strip by their height; on a Y axis they take
            // their width plus the tick gap and another 2 pixels.
            if (axis.AxisType == AxisType.X)
            {
                width += _annoSize.Height;
            }
            else
            {
                width += _annoSize.Width + _TICK_LABEL_DISTANCE + 2.0;
            }

            // h1 is the tick length outside the axis line: 0.5 * (1 + sign) * 6 gives 6 for
            // Outside, 3 for Cross and 0 for Inside; None adds nothing.
            double h1 = 0;

            ChartTickMarkType tick = _axis.MajorTickMarks;
            double majorTickHeight = _TICK_HEIGHT;

            double sign2 = 1.0;
            // sign2 starts at 1, so any tick type not listed is sized as Outside.
            if (tick == ChartTickMarkType.Outside)
            {
                sign2 = 1.0;
            }
            else if (tick == ChartTickMarkType.Inside)
            {
                sign2 = -1.0;
            }
            else if (tick == ChartTickMarkType.Cross)
            {
                sign2 = 0.0;
            }
            if (tick != ChartTickMarkType.None)
            {
                h1 = 0.5 * (1 + sign2) * majorTickHeight;
            }

            // Minor ticks are sized with the major tick length, and the larger outside part of the
            // two wins.
            tick = _axis.MinorTickMarks;
            double sign3 = 1.0;
            if (tick == ChartTickMarkType.Outside)
            {
                sign3 = 1.0;
            }
            else if (tick == ChartTickMarkType.Inside)
            {
                sign3 = -1.0;
            }
            else if (tick == ChartTickMarkType.Cross)
            {
                sign3 = 0.0;
            }
            if (tick != ChartTickMarkType.None)
            {
                h1 = Math.Max(h1, 0.5 * (1 + sign3) * majorTickHeight);
            }
            width += h1;

            // measure axis title
            if (!string.IsNullOrEmpty(_axis.Title))
            {
                string str = _axis.Title;
                _Style stlLabel = (_axis as IStyleProvider).GetStyle("Title");

                engine.SetFont(stlLabel.Font as C1Font);

                Size size = engine.MeasureString(str);
                _szTitle = new _Size(size.Width, size.Height);

                // adjust total height
                width += _szTitle.Height;
            }

            return width;
        }

        /// <summary>
        /// Layout
        /// </summary>
        /// <param name="axisRect">axis's size and position</param>
        /// <param name="plotRect">inner plotting area</param>
        public void Layout(_Rect axisRect, _Rect plotRect)
        {
            // Layout only stores geometry and refreshes the value-to-pixel mapping; nothing is
            // measured or drawn.
            bool isVert = IsVertical();
            bool isNear = IsNear();

            _plotrect = plotRect;

            if (isVert)
            {
                // width, height transposed
                _axrect = new _Rect(axisRect.Left, axisRect.Top, axisRect.Height, axisRect.Width);
            }
            else
            {
                _axrect = axisRect;
            }

            // Has to run after _axrect is set, because the mapping coefficients are computed from
            // its edges.
            UpdateConvert();
        }

        #endregion

        #region rendering

        /// internal function : check vertical flag from axis
        bool IsVertical()
        {
            // Only AxisType.Y counts as vertical; every other axis type is laid out horizontally.
            return _axis.AxisType == AxisType.Y;
        }

        /// internal function : check near flag from axis
        bool IsNear()
        {
            // Near means any position other than Top or Right, so Bottom, Left and the remaining
            // values all draw ticks and labels on the near side.
            return _axis.Position != ChartPositionType.Top
              && _axis.Position != ChartPositionType.Right;
        }

        /// <summary>
        /// Main rendering routine
        /// </summary>
        /// <param name="engine"></param>
        public void Render(IRenderEngine engine)
        {
            // A hidden axis draws nothing at all, not even its line or title.
            if (this._axis.Position == ChartPositionType.None)
                return;

            // The working angle is clamped to [-90, 90], and the rotated paths compare it exactly
            // with ±90 to choose a special anchor.
            double laba = _actualAngle;
            if (laba > 90)
            {
                laba = 90;
            }
            else if (laba < -90)
            {
                laba = -90;
            }
            bool isVert = IsVertical();
            bool isNear = IsNear();
            double min = _axis.GetMin();
            double max = _axis.GetMax();
            double span = max - min;

            _Style stlLabel = (_axis as IStyleProvider).GetStyle();

            // A NaN span skips labels, grid lines and ticks, but the axis line and title below are
            // still drawn.
            if (double.IsNaN(span))
            {
                ; // too narrow
            }
            else
            {
                // calc delta
                double delta = CalcMajorUnit();
                // CalcMajorUnit returns the explicit MajorUnit or a computed one; if that is 0, a
                // tenth of the rounded-up span is used, e.g. span 37 gives NiceTickNumber 50 and a
                // step of 5.
                if (delta == 0)
                {
                    delta = NiceTickNumber(span) * 0.1;
                }

                // ticks
                int labs = (int)(Math.Floor(span / delta) + 1);
                List<double> vals = new List<double>();
                List<string> strs = new List<string>();

                _rects.Clear();

                // start from rounded number
                double start = Math.Floor(min / delta) * delta;
                if (start < min)
                    start += delta;

                bool isCategory = false;

                #region labels
                // Explicit labels win over generated ones. strs then refers to the _lbls list
                // itself, and without stored values the labels become categories at their indices.
                if (_lbls != null && _lbls.Count > 0)
                {
                    strs = _lbls;
                    if (_values.Count == 0)
                    {
                        isCategory = true;
                        for (int i = 0; i < strs.Count; i++)
                        {
                            vals.Add(i);
                        }
                    }
                    else
                    {
                        vals = _values;
                    }
                }
                else
                {
                    // Generated labels depend on the data: dates, then linear steps when LogBase
                    // is NaN, otherwise log labels from the actual range and MajorUnit.
                    if (isTime)
                    {
                        CreateTimeLabels(start, labs, vals, strs);
                    }
                    else if (double.IsNaN(_axis.LogBase))
                    {
                        CreateLabels(start, labs, delta, vals, strs);
                    }
                    else
                    {
                        CreateLogLabels(_actualMin, _actualMax, _axis.MajorUnit, vals, strs, true);
                    }
                }
                #endregion

                // Values and strings are paired by index, so only the shorter list's length is
                // walked.
                labs = Math.Min(vals.Count, strs.Count);

                #region grid and ticks
                // hi and ho are the inner and outer tick offsets from the axis line: Outside gives
                // 0 and 6, Inside -6 and 0, Cross -3 and 3; None keeps sign 1.
                double hTick = _TICK_HEIGHT, sign = 1.0; // _TICK_HEIGHT, +1 / -1 / 0

                ChartTickMarkType tick = _axis.MajorTickMarks;

                if (tick == ChartTickMarkType.Outside) sign = 1.0;
                else if (tick == ChartTickMarkType.Inside) sign = -1.0;
                else if (tick == ChartTickMarkType.Cross) sign = 0.0;

                double hi = 0.5 * (sign - 1) * hTick;
                double ho = 0.5 * (1 + sign) * hTick;

                // One alignment code from LabelAlignment is shared by all labels of this pass.
                int align = GetLabelAlign(isVert);

                // grid and tick style
                _Style stlGrid = (_axis as IStyleProvider).GetStyle("MajorGrid");
                // Major ticks share the label style's stroke and thickness.
                _Style stlTick = stlLabel;

                engine.SetFill(stlLabel.Stroke);
                engine.SetFont(stlLabel.Font as C1Font);

                // measure max cx, cy and the smallest label size
                Size minSize = new Size();
                Size cx = new Size();
                for (int i = 0; i < labs; i++)
                {
                    string s = strs[i];
                    Size size = engine.MeasureString(s);
                    if (cx.Width < size.Width)
                        cx.Width = size.Width;
                    if (cx.Height < size.Height)
                        cx.Height = size.Height;
                    if (i == 0)
                    {
                        minSize.Width = size.Width;
                        minSize.Height = size.Height;
                    }
                    else
                    {
                        if (minSize.Width > size.Width)
                            minSize.Width = size.Width;
                        if (minSize.Height > size.Height)
                            minSize.Height = size.Height;
                    }
                }
                //Render labels and grid and ticks.
                for (int i = 0; i < labs; i++)
                {
                    double theVal = vals[i];
                    string text = strs[i];
                    // A label needs Labels switched on, a non-null string and the dynamic-hide
                    // flag off; this line casts the axis to ChartAxis.
                    bool willRenderLabel = _axis.Labels && text != null && !(_axis as ChartAxis).isLabelHidenInDynamic;
                    // On category axes MajorUnit thins labels by index: with MajorUnit 3 only
                    // indices 0, 3, 6 and so on keep labels, while grid lines and ticks still go
                    // to every category.
                    if (willRenderLabel && isCategory && _axis.MajorUnit > 0 && i % _axis.MajorUnit != 0)
                    {
                        willRenderLabel = false;
                    }
                    // Values outside GetMin..GetMax get no grid line, tick or label.
                    if (theVal >= min && theVal <= max) // show inside
                    {

                        bool hasToRenderGrid = _axis.MajorGrid;
                        if (isVert) // vertical, left = min, right = direct
                        {
                            double py = Convert(theVal);

                            if (hasToRenderGrid)
                            {
                                engine.SetStroke(stlGrid.Stroke);
                                engine.SetStrokeThickness(stlGrid.StrokeThickness);
                                engine.SetStrokePattern(stlGrid.StrokePattern);
                                engine.DrawLine(_plotrect.Left, py, _plotrect.Right, py);
                            }

                            // ticks
                            engine.SetStrokePattern((double[])null);
                            engine.SetStroke(stlTick.Stroke);
                            engine.SetStrokeThickness(stlTick.StrokeThickness);

                            bool isXf = (_axis.Chart as ChartBase).IsXF;

                            // On the near (left) side ticks run leftward from the axis rectangle's
                            // right edge, e.g. Outside goes from Right to Right - 6.
                            if (isNear)
                            {
                                if (tick != ChartTickMarkType.None)
                                {
                                    engine.DrawLine(_axrect.Right - hi, py, _axrect.Right - ho, py);
                                }
                                else
                                {
                                    // With no ticks the label gap is measured from the axis line
                                    // itself; ho stays 0 for the rest of this pass because the
                                    // tick type does not change.
                                    ho = 0; //#UWP71385 - need to reset otherwise the last ticks will be off if there's no ticks
                                }

                                if (willRenderLabel)
                                {
                                    engine.SetFill(stlLabel.Stroke);

                                    // The label anchor sits left of the tick by the label gap, at
                                    // the tick's y.
                                    _Point pt_v = new _Point(
                                        _axrect.Right - ho - _TICK_LABEL_DISTANCE, py);


                                    RenderLabelLoadingEventArgs labelLoadArg = new RenderLabelLoadingEventArgs(engine, theVal, text, new _Rect(), _axis as ChartAxis, i);
                                    // The rectangle offered to the event ends at the anchor and is
                                    // centred on the tick, sized by the widest and tallest label.
                                    labelLoadArg.Rect = new _Rect(pt_v.X - cx.Width, (pt_v.Y) - (cx.Height / 2), cx.Width, cx.Height);

                                    //In XF the calculation will happend within this function
                                    bool isCustom = (_axis as ChartAxis).OnAxisLabelLoading(labelLoadArg) && (_axis as ChartAxis).IsNative || !(_axis as ChartAxis).IsNative && (_axis as ChartAxis).IsXFCustom;
                                    text = labelLoadArg.LabelString;

                                    if ((!isCustom || (isCustom && !isXf)) && text != null)
                                    {
                                        //Formula to calculate the position of TickLabel. when Angle is positive, TickLabel will start at its right-bottom corner.
                                        if (laba > 0)
                                        {
                                            if (laba == 90)// 90 degree rotated label.
                                            {
                                                RenderUtils.RenderRotatedText(engine, text, pt_v, 1, 2, pt_v, laba);
                                            }
                                            else // 0 < degeree < 90, just rotated RenderTransform of TickLabel.
                                            {
                                                RenderUtils.RenderRotatedText(engine, text, pt_v, 2, 1, pt_v, laba);
                                            }
                                        }
                                        //Negative Angle, the TickLabel will use its left-bottom corner to calculate the Start Point on the screen.
                                        else if (laba < 0)
                                        {
                                            if (laba == -90)
                                            {
                                                RenderUtils.RenderRotatedText(engine, text, pt_v, 1, 0, pt_v, laba);
                                            }
                                            else
                                            {
                                                RenderUtils.RenderRotatedText(engine, text, pt_v, 2, 1, pt_v, laba);
                                            }
                                        }
                                        else // Angle = 0, just same as normal TickLabel.
                                        {
                                            // Unrotated text is drawn with horizontal code 2 so it
                                            // ends at the anchor, and vertically by the
                                            // LabelAlignment code; RenderLabel also applies the
                                            // overlap test.
                                            RenderLabel(engine, theVal, text, pt_v, 2, align);
                                        }
                                    }

                                }
                            }
                            else
                            {
                                if (tick != ChartTickMarkType.None)
                                {
                                    // On the far (right) side ticks start at the rectangle's left
                                    // edge and extend rightward.
                                    engine.DrawLine(_axrect.Left + hi, py, _axrect.Left + ho, py);
                                }

                                if (willRenderLabel)
                                {
                                    engine.SetFill(stlLabel.Stroke);

                                    _Point pt_v = new _Point(
                                       _axrect.Left + ho + _TICK_LABEL_DISTANCE, py);

                                    RenderLabelLoadingEventArgs labelLoadArg = new RenderLabelLoadingEventArgs(engine, theVal, text, new _Rect(), _axis as ChartAxis, i);

                                    labelLoadArg.Rect = new _Rect(pt_v.X, (pt_v.Y) - (cx.Height / 2), cx.Width, cx.Height);

                                    bool isCustom = (_axis as ChartAxis).OnAxisLabelLoading(labelLoadArg) && (_axis as ChartAxis).IsNative || !(_axis as ChartAxis).IsNative && (_axis as ChartAxis).IsXFCustom;
                                    text = labelLoadArg.LabelString;

                                    if ((!isCustom || (isCustom && !isXf)) && text != null)
                                    {
                                        //Same as top, but reversed.
                                        if (laba > 0)
                                        {
                                            if (laba == 90)
                                            {
                                                RenderUtils.RenderRotatedText(engine, text, pt_v, 1, 0, pt_v, laba);
                                            }
                                            else
                                            {
                                                RenderUtils.RenderRotatedText(engine, text, pt_v, 0, 1, pt_v, laba);
                                            }
                                        }
                                        else if (laba < 0)
                                        {
                                            if (laba == -90)
                                            {
                                                RenderUtils.RenderRotatedText(engine, text, pt_v, 1, 2, pt_v, laba);
                                            }
                                            else
                                            {
                                                RenderUtils.RenderRotatedText(engine, text, pt_v, 0, 1, pt_v, laba);
                                            }
                                        }
                                        else
                                        {
                                            RenderLabel(engine, theVal, text, pt_v, 0, align);
                                        }
                                    }
                                }
                            }
                        }
                        else // horizontal, left = min, right = max
                        {
                            // px is checked because a NaN or infinite position cannot place a
                            // label; the grid line and tick are still attempted.
                            double px = Convert(theVal);
                            if (double.IsNaN(px) || double.IsInfinity(px))
                            {
                                willRenderLabel = false;
                            }
                            if (hasToRenderGrid)
                            {
                                engine.SetStroke(stlGrid.Stroke);
                                engine.SetStrokeThickness(stlGrid.StrokeThickness);
                                engine.SetStrokePattern(stlGrid.StrokePattern);
                                engine.DrawLine(px, _plotrect.Top, px, _plotrect.Bottom);
                            }

                            // ticks
                            engine.SetStrokePattern((double[])null);
                            engine.SetStroke(stlTick.Stroke);
                            engine.SetStrokeThickness(stlTick.StrokeThickness);

                            bool isXf = (_axis.Chart as ChartBase).IsXF;

                            if (isNear)
                            {
                                // On the near horizontal side the tick is drawn only when its
                                // label was actually drawn, so a hidden, skipped or overlapping
                                // label also leaves no major tick.
                                bool rendered = false;

                                if (willRenderLabel)
                                {
                                    engine.SetFill(stlLabel.Stroke);
                                    // Bottom-axis labels hang below the tick's outer end.
                                    _Point pt_h = new _Point(px, _axrect.Top + ho);
                                    RenderLabelLoadingEventArgs labelLoadArg = new RenderLabelLoadingEventArgs(engine, theVal, text, new _Rect(), _axis as ChartAxis, i);
                                    // The event rectangle is centred on the tick and uses the
                                    // smallest label size.
                                    labelLoadArg.Rect = new _Rect((pt_h.X) - (minSize.Width / 2), pt_h.Y, minSize.Width, minSize.Height);
                                    bool isCustom = (_axis as ChartAxis).OnAxisLabelLoading(labelLoadArg) && (_axis as ChartAxis).IsNative || !(_axis as ChartAxis).IsNative && (_axis as ChartAxis).IsXFCustom;
                                    text = labelLoadArg.LabelString;

                                    if (!isCustom || (isCustom && !isXf))
                                        if (text != null)
                                        {
                                            if (laba != 0)
                                            {
                                                // DrawRotatedLabel runs its own overlap test and
                                                // reports whether the label was drawn.
                                                rendered = DrawRotatedLabel(engine, text, pt_h, laba, isNear);
                                            }
                                            else
                                            {
                                                // Centred horizontally by the alignment code and
                                                // top-aligned with code 0, so text hangs below the
                                                // anchor.
                                                rendered = RenderLabel(engine, theVal, text, pt_h, align, 0);
                                            }
                                        }
                                }

                                if (tick != ChartTickMarkType.None)
                                {
                                    if (rendered)
                                    {
                                        // The position is computed again with the same mapping
                                        // before the tick is drawn.
                                        px = Convert(theVal);
                                        engine.DrawLine(px, _axrect.Top + hi, px, _axrect.Top + ho);
                                    }
                                }

                            }
                            else
                            {
                                if (willRenderLabel)
                                {
                                    engine.SetFill(stlLabel.Stroke);
                                    // Top-axis labels sit above the tick's outer end,
                                    // bottom-aligned with code 2.
                                    _Point pt_h = new _Point(px, _axrect.Bottom - ho);

                                    RenderLabelLoadingEventArgs labelLoadArg = new RenderLabelLoadingEventArgs(engine, theVal, text, new _Rect(), _axis as ChartAxis, i);
                                    labelLoadArg.Rect = new _Rect((pt_h.X) - (minSize.Width / 2), (pt_h.Y) - (minSize.Height), minSize.Width, minSize.Height);

                                    bool isCustom = (_axis as ChartAxis).OnAxisLabelLoading(labelLoadArg) && (_axis as ChartAxis).IsNative || !(_axis as ChartAxis).IsNative && (_axis as ChartAxis).IsXFCustom;
                                    text = labelLoadArg.LabelString;

                                    if (!isCustom || (isCustom && !isXf))
                                        if (text != null)
                                        {
                                            if (laba != 0)
                                            {
                                                DrawRotatedLabel(engine, text, pt_h, laba, isNear);
                                            }
                                            else
                                            {
                                                RenderLabel(engine, theVal, text, pt_h, align, 2);
                                            }
                                        }
                                }

                                // Unlike the near side, far-side ticks do not depend on whether
                                // their label was drawn.
                                if (tick != ChartTickMarkType.None)
                                {
                                    px = Convert(theVal);
                                    engine.DrawLine(px, _axrect.Bottom - hi, px, _axrect.Bottom - ho);
                                }
                            }
                        }


                    } // within valid range
                }
                #endregion

                #region minor grid and ticks
                // Minors come after the majors because they are derived from the major value list
                // and must skip its entries.
                DrawMinorGridAndTicks(engine, vals, isVert, isNear);

                #endregion
            }
            // axis line and title
            DrawTitleAndLine(engine, stlLabel, isVert, isNear);
        }

        private void DrawMinorGridAndTicks(IRenderEngine engine, List<double> vals, bool isVert, bool isNear)
        {
            // Nothing is computed unless a minor grid or minor ticks are wanted.
            if (_axis.MinorGrid || _axis.MinorTickMarks != ChartTickMarkType.None)
            {
                if (double.IsNaN(_axis.LogBase))
                {
                    // Linear axes step from the major values; category handling is off on this
                    // path.
                    CreateMinors(engine, vals, isVert, isNear, false);
                }
                else
                {
                    // Log axes get minors only with a positive MinorUnit. Values are generated
                    // without labels, and those equal to a major or not above _actualMin are
                    // dropped, using exact equality.
                    if (_axis.MinorUnit > 0)
                    {
                        List<double> vls = new List<double>();
                        CreateLogLabels(_actualMin, _actualMax, _axis.MinorUnit, vls, null, false);

                        //Remove Majors To Get Minor
                        List<double> minors = new List<double>();
                        for (int i = 0; i < vls.Count; i++)
                        {
                            double v = vls[i];
                            if (vals.IndexOf(v) == -1 && v > _actualMin)
                            {
                                minors.Add(v);
                            }
                        }
                        RenderMinors(engine, minors, isVert, isNear);
                    }
                }
            }
        }

        private void DrawTitleAndLine(IRenderEngine engine, _Style style, bool isVert, bool isNear)
        {
            // axis line and title
            engine.SetStroke(style.Stroke);
            engine.SetStrokeThickness(style.StrokeThickness);
            engine.SetStrokePattern(style.StrokePattern);

            if (isVert)
            {
                if (isNear)
                {
                    // The left axis line runs down the rectangle's right edge, next to the plot.
                    if (_axis.AxisLine)
                        engine.DrawLine(_axrect.Right, _axrect.Top, _axrect.Right, _axrect.Bottom);

                    if (!string.IsNullOrEmpty(_axis.Title))
                    {
                        // The title's centre is half a title height in from the outer edge and
                        // halfway along the axis; rotated by -90 it reads bottom to top.
                        _Point pt = new _Point(
                            _axrect.Left + _szTitle.Height * 0.5, _axrect.Top + 0.5 * _axrect.Height);

                        //Draw Title
                        _Style stlTitle = (_axis as IStyleProvider).GetStyle("Title");
                        engine.SetFill(stlTitle.Stroke);
                        engine.SetFont(stlTitle.Font as C1Font);
                        RenderUtils.RenderRotatedText(engine, _axis.Title, pt, 1, 1, pt, -90);
                    }
                }
                else
                {
                    if (_axis.AxisLine)
                        engine.DrawLine(_axrect.Left, _axrect.Top, _axrect.Left, _axrect.Bottom);

                    if (!string.IsNullOrEmpty(_axis.Title))
                    {
                        // A right-side title sits at the outer right edge and is rotated +90,
                        // reading top to bottom.
                        _Point pt = new _Point(
                            _axrect.Right - _szTitle.Height * 0.5, _axrect.Top + 0.5 * _axrect.Height);

                        //Draw Title
                        _Style stlTitle = (_axis as IStyleProvider).GetStyle("Title");
                        engine.SetFill(stlTitle.Stroke);
                        engine.SetFont(stlTitle.Font as C1Font);
                        RenderUtils.RenderRotatedText(engine, _axis.Title, pt, 1, 1, pt, 90);
                    }
                }
            }
            else
            {
                if (isNear)
                {
                    if (_axis.AxisLine)
                        engine.DrawLine(_axrect.Left, _axrect.Top, _axrect.Right, _axrect.Top);

                    if (!string.IsNullOrEmpty(_axis.Title))
                    {
                        _Style stlTitle = (_axis as IStyleProvider).GetStyle("Title");

                        engine.SetFill(stlTitle.Stroke);
                        engine.SetFont(stlTitle.Font as C1Font);

                        // A bottom title is centred along the axis with vertical code 2 at the
                        // strip's bottom edge; a top title uses code 0 at the top edge.
                        RenderUtils.RenderText(engine, _axis.Title, new _Point(
                            _axrect.Left + 0.5 * _axrect.Width, _axrect.Bottom),
                            1, 2, null, null, null);
                    }
                }
                else
                {
                    if (_axis.AxisLine)
                        engine.DrawLine(_axrect.Left, _axrect.Bottom, _axrect.Right, _axrect.Bottom);

                    if (!string.IsNullOrEmpty(_axis.Title))
                    {
                        _Style stlTitle = (_axis as IStyleProvider).GetStyle("Title");

                        engine.SetFill(stlTitle.Stroke);
                        engine.SetFont(stlTitle.Font as C1Font);

                        RenderUtils.RenderText(engine, _axis.Title, new _Point(
                            _axrect.Left + 0.5 * _axrect.Width, _axrect.Top),
                            1, 0, null, null, null);
                    }
                }
            }
        }

        /// <summary>
        /// Draws the axis on a radar chart. A vertical (radial) axis gets rings or polygons as grid
        /// lines and ticks along the start-angle spoke; a horizontal (angular) axis gets spokes,
        /// ticks beyond the rim and labels outside the rim. Label selection repeats Render, and no
        /// title is drawn.
        /// </summary>
        public void RenderPolar(IRenderEngine engine, IRadarChart radarChart)
        {
            if (this._axis.Position == ChartPositionType.None)
                return;

            double laba = _actualAngle;
            if (laba > 90)
            {
                laba = 90;
            }
            else if (laba < -90)
            {
                laba = -90;
            }
            bool isVert = IsVertical();
            bool isNear = IsNear();
            double min = _axis.GetMin();
            double max = _axis.GetMax();
            double span = max - min;

            _Style stlLabel = (_axis as IStyleProvider).GetStyle();
            double radarRadius = radarChart.Radius;
            _Point radarCenter = radarChart.Center;
            bool isPolar = radarChart.IsPolar;

            if (double.IsNaN(span))
            {
                ; // too narrow
            }
            else
            {
                // calc delta
                double delta = CalcMajorUnit();
                if (delta == 0)
                {
                    delta = NiceTickNumber(span) * 0.1;
                }

                // ticks
                int labs = (int)(Math.Floor(span / delta) + 1);
                List<double> vals = new List<double>();
                List<string> strs = new List<string>();

                _rects.Clear();

                // start from rounded number
                double start = Math.Floor(min / delta) * delta;
                if (start < min)
                    start += delta;

                bool isCategory = false;

                #region labels
                if (_lbls != null && _lbls.Count > 0)
                {
                    strs = _lbls;
                    if (_values.Count == 0)
                    {
                        isCategory = true;
                        for (int i = 0; i < strs.Count; i++)
                        {
                            vals.Add(i);
                        }
                    }
                    else
                    {
                        vals = _values;
                    }
                }
                else
                {
                    if (isTime)
                    {
                        CreateTimeLabels(start, labs, vals, strs);
                    }
                    else if (double.IsNaN(_axis.LogBase))
                    {
                        CreateLabels(start, labs, delta, vals, strs);
                    }
                    else
                    {
                        CreateLogLabels(_actualMin, _actualMax, _axis.MajorUnit, vals, strs, true);
                    }
                }
                #endregion

                labs = Math.Min(vals.Count, strs.Count);

                #region grid and ticks
                double hTick = _TICK_HEIGHT, sign = 1.0; // _TICK_HEIGHT, +1 / -1 / 0

                ChartTickMarkType tick = _axis.MajorTickMarks;

                if (tick == ChartTickMarkType.Outside) sign = 1.0;
                else if (tick == ChartTickMarkType.Inside) sign = -1.0;
                else if (tick == ChartTickMarkType.Cross) sign = 0.0;

                double hi = 0.5 * (sign - 1) * hTick;
                double ho = 0.5 * (1 + sign) * hTick;

                int align = GetLabelAlign(isVert);

                // grid and tick style
                _Style stlGrid = ((IStyleProvider)_axis).GetStyle("MajorGrid");

                engine.SetFill(stlLabel.Stroke);
                engine.SetFont(stlLabel.Font as C1Font);

                //Render labels and grid and ticks.
                for (int i = 0; i < labs; i++)
                {
                    double theVal = vals[i];
                    string text = strs[i];
                    // Unlike Render, there is no dynamic-hide check and no label-loading event on
                    // the polar path.
                    bool willRenderLabel = _axis.Labels && text != null;
                    if (willRenderLabel && isCategory && _axis.MajorUnit > 0 && i % _axis.MajorUnit != 0)
                    {
                        willRenderLabel = false;
                    }

                    if (theVal >= min && theVal <= max) // show inside
                    {
                        bool hasToRenderGrid = _axis.MajorGrid;

                        if (isVert) // vertical, left = min, right = direct
                        {
                            double py = Convert(theVal);
                            // The radial distance is the centre's y minus the converted y, so a
                            // value's distance from the centre matches its height above the centre
                            // on the Y mapping.
                            double py2 = radarChart.Center.Y - py;

                            if (hasToRenderGrid)
                            {
                                engine.SetStroke(stlGrid.Stroke);
                                engine.SetStrokeThickness(stlGrid.StrokeThickness);
                                engine.SetStrokePattern(stlGrid.StrokePattern);
                                // The fill is cleared so the grid ring is only stroked.
                                engine.SetFill((object)null);
                                // Polar charts get circles; other radar charts get a polygon whose
                                // corners sit at the X axis values' angles.
                                if (isPolar)
                                {
                                    engine.DrawEllipse(radarChart.Center.X, radarChart.Center.Y, py2, py2);
                                }
                                else
                                {
                                    List<double> values = radarChart.AxisX.GetValues();
                                    if (values != null && values.Count > 1)
                                    {
                                        for (int i1 = 0; i1 < values.Count; i1++)
                                        {
                                            // Each edge joins the previous value's angle to the
                                            // current one; index 0 wraps to the last value,
                                            // closing the polygon.
                                            double angle1 = GetAngle(radarChart, values[i1 == 0 ? (values.Count - 1) : (i1 - 1)]);
                                            double angle2 = GetAngle(radarChart, values[i1]);
                                            engine.DrawLine(py2 * Math.Cos(angle1) + radarCenter.X, py2 * Math.Sin(angle1) + radarCenter.Y, py2 * Math.Cos(angle2) + radarCenter.X, py2 * Math.Sin(angle2) + radarCenter.Y);
                                        }
                                    }
                                }
                            }

                            // ticks
                            engine.SetStrokePattern((double[])null);
                            engine.SetStroke(stlLabel.Stroke);
                            engine.SetStrokeThickness(stlLabel.StrokeThickness);

                            // StartAngle in degrees, turned to radians and shifted by -π/2, so a
                            // start angle of 0 points straight up on screen.
                            double angle = radarChart.StartAngle * Math.PI / 180 - Math.PI / 2;
                            double z2 = py2 * Math.Cos(angle) + radarCenter.X;
                            double w2 = py2 * Math.Sin(angle) + radarCenter.Y;

                            if (isNear)
                            {
                                if (tick != ChartTickMarkType.None)
                                {
                                    // Ticks run perpendicular to the spoke along (-sin, cos); for
                                    // the upward spoke that is horizontal, offset by hi and ho.
                                    engine.DrawLine(z2 - hi * Math.Sin(angle), w2 + hi * Math.Cos(angle), z2 - ho * Math.Sin(angle), w2 + ho * Math.Cos(angle));
                                }
                                if (willRenderLabel)
                                {
                                    engine.SetFill(stlLabel.Stroke);

                                    // The anchor uses z2 for x and py for y; with StartAngle 0, w2
                                    // equals py, so the label sits left of the tick.
                                    _Point pt_v = new _Point(
                                        z2 - ho - _TICK_LABEL_DISTANCE, py);

                                    if (laba > 0)
                                    {
                                        if (laba == 90)
                                        {
                                            // At exactly ±90 degrees the x shift by the label gap
                                            // is taken back before the rotated text is drawn.
                                            pt_v.X = pt_v.X + _TICK_LABEL_DISTANCE;
                                            RenderUtils.RenderRotatedText(engine, text, pt_v, 1, 2, pt_v, laba);
                                        }
                                        else
                                        {
                                            RenderUtils.RenderRotatedText(engine, text, pt_v, 2, 1, pt_v, laba);
                                        }
                                    }
                                    else if (laba < 0)
                                    {
                                        if (laba == -90)
                                        {
                                            pt_v.X = pt_v.X + _TICK_LABEL_DISTANCE;
                                            RenderUtils.RenderRotatedText(engine, text, pt_v, 1, 0, pt_v, laba);
                                        }
                                        else
                                        {
                                            RenderUtils.RenderRotatedText(engine, text, pt_v, 2, 1, pt_v, laba);
                                        }
                                    }
                                    else
                                    {
                                        RenderLabel(engine, theVal, text, pt_v, 2, align);
                                    }
                                }
                            }
                            else
                            {
                                if (tick != ChartTickMarkType.None)
                                {
                                    engine.DrawLine(_axrect.Left + hi, py, _axrect.Left + ho, py);
                                }

                                if (willRenderLabel)
                                {
                                    engine.SetFill(stlLabel.Stroke);

                                    _Point pt_v = new _Point(
                                       _axrect.Left + ho + _TICK_LABEL_DISTANCE, py);

                                    if (laba > 0)
                                    {
                                        if (laba == 90)
                                        {
                                            RenderUtils.RenderRotatedText(engine, text, pt_v, 1, 0, pt_v, laba);
                                        }
                                        else
                                        {
                                            RenderUtils.RenderRotatedText(engine, text, pt_v, 0, 1, pt_v, laba);
                                        }
                                    }
                                    else if (laba < 0)
                                    {
                                        if (laba == -90)
                                        {
                                            RenderUtils.RenderRotatedText(engine, text, pt_v, 1, 2, pt_v, laba);
                                        }
                                        else
                                        {
                                            RenderUtils.RenderRotatedText(engine, text, pt_v, 0, 1, pt_v, laba);
                                        }
                                    }
                                    else
                                    {
                                        RenderLabel(engine, theVal, text, pt_v, 0, align);
                                    }
                                }
                            }
                        }
                        else // horizontal, left = min, right = max
                        {
                            // Each value's angle comes from the radar chart's own angle
                            // conversion.
                            double valAngle = GetAngle(radarChart, theVal);
                            double labelRadius = radarRadius + _TICK_LABEL_DISTANCE;
                            double cos = Math.Cos(valAngle);
                            double sin = Math.Sin(valAngle);
                            double labelX = labelRadius * cos + radarCenter.X;
                            double labelY = labelRadius * sin + radarCenter.Y;
                            // px only serves to suppress labels whose mapping is NaN or infinite.
                            double px = Convert(theVal);
                            if (double.IsNaN(px) || double.IsInfinity(px))
                            {
                                willRenderLabel = false;
                            }
                            if (hasToRenderGrid)
                            {
                                double gridX = radarRadius * cos + radarCenter.X;
                                double gridY = radarRadius * sin + radarCenter.Y;
                                engine.SetStroke(stlGrid.Stroke);
                                engine.SetStrokeThickness(stlGrid.StrokeThickness);
                                engine.SetStrokePattern(stlGrid.StrokePattern);
                                engine.DrawLine(radarCenter.X, radarCenter.Y, gridX, gridY);
                            }

                            // ticks
                            engine.SetStrokePattern((double[])null);
                            engine.SetStroke(stlLabel.Stroke);
                            engine.SetStrokeThickness(stlLabel.StrokeThickness);

                            if (tick != ChartTickMarkType.None)
                            {
                                // Ticks run outward along the value's ray from radius + hi to
                                // radius + ho.
                                double innerRadius = radarRadius + hi;
                                double outerRadius = radarRadius + ho;

                                double x1 = innerRadius * cos + radarCenter.X;
                                double y1 = innerRadius * sin + radarCenter.Y;
                                double x2 = outerRadius * cos + radarCenter.X;
                                double y2 = outerRadius * sin + radarCenter.Y;
                                engine.DrawLine(x1, y1, x2, y2);
                            }
                            if (willRenderLabel)
                            {
                                engine.SetFill(stlLabel.Stroke);
                                var pt_h = new _Point(labelX, labelY);
                                // The text is aligned to extend away from the chart, depending on
                                // which side of the centre the angle points to.
                                _Point labelAlign = GetPolarLabelAlign(valAngle * 180.0 / Math.PI);
                                RenderLabel(engine, theVal, text, pt_h, (int)labelAlign.X, (int)labelAlign.Y);
                            }
                        }
                    } // within valid range
                }
                #endregion
            }

            // axis line and title
            if (this._axis.AxisLine)
            {

                engine.SetStroke(stlLabel.Stroke);
                engine.SetStrokeThickness(stlLabel.StrokeThickness);
                engine.SetStrokePattern(stlLabel.StrokePattern);
                engine.SetFill((object)null);
                // The radial axis line is a single spoke at the start angle; the angular axis line
                // is the rim, drawn as a circle or as a polygon that skips edges with a NaN angle.
                if (isVert)
                {
                    double angle = radarChart.StartAngle * Math.PI / 180 - Math.PI / 2;
                    double lineX = radarRadius * Math.Cos(angle) + radarCenter.X;
                    double lineY = radarRadius * Math.Sin(angle) + radarCenter.Y;
                    engine.DrawLine(radarCenter.X, radarCenter.Y, lineX, lineY);
                }
                else
                {
                    if (isPolar)
                    {
                        engine.DrawEllipse(radarCenter.X, radarCenter.Y, radarRadius, radarRadius);
                    }
                    else
                    {
                        List<double> values = radarChart.AxisX.GetValues();
                        if (values != null && values.Count > 1)
                        {
                            for (int i = 0; i < values.Count; i++)
                            {
                                double angle1 = GetAngle(radarChart, values[i == 0 ? (values.Count - 1) : (i - 1)]);
                                double angle2 = GetAngle(radarChart, values[i]);
                                if (!double.IsNaN(angle1) && !double.IsNaN(angle2))
                                {
                                    engine.DrawLine(radarRadius * Math.Cos(angle1) + radarCenter.X, radarRadius * Math.Sin(angle1) + radarCenter.Y, radarRadius * Math.Cos(angle2) + radarCenter.X, radarRadius * Math.Sin(angle2) + radarCenter.Y);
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
        /// Maps a direction in degrees to alignment codes: X is 0 right of centre, 2 left of centre
        /// and 1 straight up or down; Y is 2 at -90 (top), 0 at 90 (bottom) and 1 elsewhere. At 0
        /// degrees this gives (0, 1), so text starts at the anchor and grows outward.
        /// </summary>
        private _Point GetPolarLabelAlign(double angle)
        {
            // Only one ±360 correction is made, bringing inputs between -540 and 540 into
            // -180..180.
            if (angle < -180)
            {
                angle += 360;
            }
            else
            {
                if (angle > 180)
                {
                    angle -= 360;
                }
            }
            _Point point;
            point = new _Point();
            if (angle == -90)
            {
                point.Y = 2;
            }
            else
            {
                if (angle == 90)
                {
                    point.Y = 0;
                }
                else
                {
                    point.Y = 1;
                }
            }
            if (Math.Abs(angle) < 90)
            {
                point.X = -1;
            }
            else
            {
                if (Math.Abs(angle) > 90)
                {
                    point.X = 1;
                }
            }
            // Shifting -1/0/1 by one yields the alignment codes 0, 1 and 2.
            point.X += 1;
            return point;
        }

        private bool DrawRotatedLabel(IRenderEngine engine, string s, _Point lpt, double angle, bool isNear)
        {
            Size size = engine.MeasureString(s);
            // The overlap box is the text turned upright: Height + 2 wide and Width tall, anchored
            // at the label point.
            _Rect rect = new _Rect(lpt.X, lpt.Y, size.Height + 2, size.Width);
            // Show always draws; None draws only when nothing stored intersects; any other
            // OverlappingLabels value draws nothing on this path.
            bool flag = _axis.OverlappingLabels == ChartOverlappingLabels.Show || ((_axis.OverlappingLabels == ChartOverlappingLabels.None) && TestIntersection(rect));
            if (flag)
            {
                _rects.Add(rect);
                if (angle != 90 && angle != -90)
                {
                    if (isNear)
                    {
                        // Slanted labels move away from the axis by half the text height times
                        // |sin a|: 12 pixel text at -45 degrees moves about 4.24 pixels, down when
                        // near and up when far.
                        lpt.Y += ((0.5 * size.Height) * Math.Abs(Math.Sin(angle * Math.PI / 180)));
                    }
                    else
                    {
                        lpt.Y -= ((0.5 * size.Height) * Math.Abs(Math.Sin(angle * Math.PI / 180)));
                    }
                }
                // Near side: positive angles anchor code 0 and negative angles code 2; the far
                // side is mirrored; vertical alignment is always centred.
                int align = isNear ? (angle > 0 ? 0 : 2) : (angle > 0 ? 2 : 0);
                RenderUtils.RenderRotatedText(engine, s, lpt, align, 1, lpt, angle);
            }
            return flag;
        }

        /// <summary>
        /// Get LabelAlign value with consideration of LabelAlignment value from axis.
        /// </summary>
        /// <param name="isVert"></param>
        /// <returns></returns>
        private int GetLabelAlign(bool isVert)
        {
            // Starts centred (1); only alignment values that match the axis orientation change it,
            // so e.g. Left on a vertical axis stays centred.
            int align = 1;
            AxisLabelAlignment labelAlign = _axis.LabelAlignment;
            if (labelAlign != AxisLabelAlignment.Center)
            {
                if (isVert)
                {
                    if (labelAlign == AxisLabelAlignment.Top)
                        align = 0;
                    else if (labelAlign == AxisLabelAlignment.Bottom)
                        align = 2;
                }
                else
                {
                    if (labelAlign == AxisLabelAlignment.Left)
                        align = 0;
                    else if (labelAlign == AxisLabelAlignment.Right)
                        align = 2;
                }
            }
            return align;
        }
        #endregion

        #region data conversion

        internal string FormatValue(double value)
        {
            // Time values are OLE Automation dates turned into DateTime and printed with Format,
            // or with the default time format when Format is empty.
            if (isTime)
            {
                // Modification may be needed with Display Format
                string fmt = string.IsNullOrEmpty(_axis.Format) ? _defFmtTime : _axis.Format;

                return DataUtils.FromOADate(value).ToString(fmt);
            }
            else
            {
                if (string.IsNullOrEmpty(_axis.Format))
                {
                    if (_axis.LogBase == Math.E)
                    {
                        // On a natural-log axis without Format, non-positive values print empty
                        // and others print "e " plus the natural log, e.g. about 20.09 prints "e
                        // 3" plus any rounding digits.
                        if (!(value > 0)) return "";
                        return string.Format("e {0}", Math.Log(value));
                    }
                    else return value.ToString("0.##");
                }
                else
                {
                    // Formats containing d, D, x or X anywhere cast to int first, truncating: 7.9
                    // with "D3" prints "007".
                    if (_axis.Format.Contains("d") || _axis.Format.Contains("D") ||
                        _axis.Format.Contains("x") || _axis.Format.Contains("X"))
                        return ((int)value).ToString(_axis.Format);
                    else return value.ToString(_axis.Format);
                }
            }
        }

        private void UpdateConvert()
        {
            // A custom mapping wins and bypasses the coefficients; otherwise val0 and k are
            // recomputed from GetMin/GetMax and the current _axrect.
            if (_customConvert != null)
            {
                _convertFunc = CustomConvertWrapper;
            }
            else
            {
                double min = _axis.GetMin();
                double max = _axis.GetMax();

                // Equal limits give k = 0 and val0 = 0, so every value maps to pixel 0 and
                // division by zero is avoided.
                if (min == max)
                {
                    val0 = 0;
                    k = 0;
                    _convertFunc = ConvertRegular;
                }
                else
                {
                    // parameters for converting
                    double x0 = _axrect.Left;
                    double w = _axrect.Width;
                    double y0 = _axrect.Top;
                    double h = _axrect.Height;
                    AxisType at = _axis.AxisType;
                    double logBase = _axis.LogBase;

                    #region calculation
                    // A NaN or non-positive LogBase means linear; any positive base selects the
                    // log mapping.
                    if (double.IsNaN(logBase) || logBase <= 0) // regular
                    {
                        //modified for: summary #6076
                        if (_axis.Reversed)
                        {
                            if (at == AxisType.Y)
                            {
                                // k = (val - val0) / (max - min);
                                // k = (y0 - py) / h
                                k = h / (max - min);
                                val0 = y0 - (min * h / (max - min));
                            }
                            else
                            {
                                // k = (px - val0) / (max - min);
                                // k = (px - (val0 - (min * w / (max - min)))) / w
                                k = -w / (max - min);
                                val0 = x0 + w + (min * w / (max - min));
                            }
                        }
                        else
                        {
                            if (at == AxisType.Y)
                            {
                                // k = (val - val0) / (max - min);
                                // k = (py - y0) / h;
                                k = -h / (max - min);
                                // Unreversed Y grows upward: top 20, height 300, range 0..100
                                // gives k = -3 and val0 = 320, so 100 maps to 20 and 0 maps to
                                // 320.
                                val0 = y0 + h + (min * h / (max - min));
                            }
                            else
                            {
                                // k = (px - val0) / (max - min);
                                // k = (px - x0) / w
                                k = w / (max - min);
                                // Unreversed X: left 100, width 400, range 0..10 gives k = 40 and
                                // val0 = 100, so value 5 maps to 300.
                                val0 = x0 - (min * w / (max - min));
                            }
                        }
                        _convertFunc = ConvertRegular;
                    }
                    else
                    {
                        // convert values

                        // val = log(val, base), min = log(min, base), max = log(max, base)

                        double span = Math.Log(max / min);

                        //modified for: summary #6076
                        if (_axis.Reversed)
                        {
                            if (at == AxisType.Y)
                            {
                                // val = val0 + k * log(val)
                                k = h / span;
                                val0 = y0 - k * Math.Log(min);
                            }
                            else
                            {
                                // val = val0 + k * log(val)
                                k = -w / span;
                                val0 = x0 + w - k * Math.Log(min);
                            }
                        }
                        else
                        {
                            if (at == AxisType.Y)
                            {
                                // val = val0 + k * log(val)
                                k = -h / span;
                                val0 = y0 + h - k * Math.Log(min);
                            }
                            else
                            {
                                // val = val0 + k * log(val)
                                k = w / span;
                                // Unreversed X with left 0, width 300, range 1..1000: k = 300 / ln
                                // 1000 ≈ 43.4 and val0 = 0, so 10 maps to 100.
                                val0 = x0 - k * Math.Log(min);
                            }
                        }
                        _convertFunc = ConvertLog;
                    }
                    #endregion
                }
            }
        }

        private double ConvertRegular(double val)
        {
            return val0 + k * val;
        }

        private double ConvertLog(double val)
        {
            // ln is undefined for non-positive values, so they are pinned to the axis rectangle's
            // bottom edge.
            if (val <= 0)
            {
                return AxisRect.Bottom;
            }
            return val0 + k * Math.Log(val);
        }

        /// <summary>
        /// convert from value to coordinate
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public double Convert(double val)
        {
            // Which mapping runs depends on the last UpdateConvert call.
            return _convertFunc(val);
        }

        /// <summary>
        /// Convert from coordinate to value
        /// </summary>
        public double ConvertBack(double val)
        {
            // Equal actual limits return 0 rather than dividing by a zero span.
            if (_actualMax == _actualMin)
                return 0;

            if (_customConvertBack != null)
            {
                // The custom inverse gets only the coordinate; the other two arguments are always
                // 0.
                return _customConvertBack(val, 0, 0);
            }

            // The inverse works from the actual limits: for an unreversed X axis with left 100,
            // width 400 and range 0..10, pixel 300 gives 0 + 200 * 10 / 400 = 5.
            double x0 = _axrect.Left;
            double w = _axrect.Width;

            double y0 = _axrect.Top;
            double h = _axrect.Height;
            double span = _actualMax - _actualMin;
            double logBase = _axis.LogBase;
            AxisType at = _axis.AxisType;

            // A NaN or non-positive LogBase takes the linear inverse, as in UpdateConvert.
            if (double.IsNaN(logBase) || logBase <= 0)
            {
                //modified for: summary #6076
                if (_axis.Reversed)
                {
                    if (at == AxisType.Y)
                    {
                        return _actualMin + (val - y0) * span / h;
                    }
                    else
                    {
                        return _actualMin + ((x0 + w) - val) * span / w;
                    }

                }
                else
                {
                    if (at == AxisType.Y)
                    {
                        return _actualMax - (val - y0) * span / h;
                    }
                    else
                    {
                        return _actualMin + (val - x0) * span / w;
                    }
                }
            }
            else
            {
                // pos is the 0..1 fraction along the axis from the minimum end, flipped for
                // reversed axes and for unreversed Y, whose minimum is at the bottom.
                double pos = 0;

                //modified for: summary #6076
                if (_axis.Reversed)
                {
                    if (at == AxisType.Y)
                    {
                        pos = (val - y0) / h;
                    }
                    else
                    {
                        pos = 1 - ((val - x0) / w);
                    }
                }
                else
                {
                    if (at == AxisType.Y)
                    {
                        pos = 1 - ((val - y0) / h);
                    }
                    else
                    {
                        pos = (val - x0) / w;
                    }
                }

                // Interpolates in log space; the base cancels, so range 1..1000 with pos 1/3 gives
                // 10.
                double res = Math.Pow(logBase,
                    (Math.Log(_actualMin) + (Math.Log(_actualMax) - Math.Log(_actualMin)) * pos) / Math.Log(logBase));

                return res;
            }
        }

        /// <summary>
        /// Update Actual Limits
        /// </summary>
        /// <param name="dataType"></param>
        /// <param name="dataMin"></param>
        /// <param name="dataMax"></param>
        /// <param name="labels"></param>
        /// <param name="values"></param>
        public void UpdateActualLimits(DataType? dataType, double dataMin, double dataMax,
            List<string> labels = null, List<double> values = null)
        {
            double min = _axis.GetMin();
            double max = _axis.GetMax();

            // Only DataType.Date turns on time handling; a null data type means numeric.
            isTime = dataType == DataType.Date;

            ChartAxis a = _axis as ChartAxis;

            // Explicit Min and Max override the data limits when DataUtils deems them valid.
            _actualMin = DataUtils.IsValid(_axis.Min) ? _axis.Min : dataMin;
            _actualMax = DataUtils.IsValid(_axis.Max) ? _axis.Max : dataMax;
            // The raw data range is kept on the ChartAxis for ApplyScaleAndScrollPosition and
            // ScrollTo.
            a._actualDataMin = dataMin;    // backup for zoom/pan implementation
            a._actualDataMax = dataMax;

            // The angular axis of a polar chart always spans 0..360 degrees.
            if (IsPolar())
            {
                _actualMin = 0;
                _actualMax = 360;
            }

            // A zero-width range is widened by half a unit each way: 5..5 becomes 4.5..5.5.
            if (_actualMin == _actualMax)
            {
                _actualMin -= 0.5;
                _actualMax += 0.5;
            }
            double logBase = _axis.LogBase;
            // For log axes a non-positive minimum becomes 1, and a maximum below it becomes
            // minimum + 1, so logs stay defined.
            if (logBase > 0)
            {
                double logBaseValue = Math.Log(logBase);
                if (_actualMin <= 0)
                {
                    _actualMin = 1;
                }
                if (_actualMax < _actualMin)
                {
                    _actualMax = _actualMin + 1;
                }
            }

            if (isTime)
            {
                _defFmtTime = TimeUtils.GetTimeDefaultFormat(_actualMax, _actualMin);
            }

            // apply scale if needed
            ApplyScaleAndScrollPosition(a, ((ChartAxis)_axis).Scale, ((ChartAxis)_axis).ScrollPosition);

            // custom labels replace the data labels
            Dictionary<double, string> custLabels = _axis.CustomLabels;
            // Custom labels replace the data labels, in the dictionary's enumeration order. Both
            // lists are cleared and refilled in place, so references to them held elsewhere stay
            // current.
            if (custLabels != null)
            {
                _lbls.Clear();
                _values.Clear();
                foreach (KeyValuePair<double, string> el in custLabels)
                {
                    _lbls.Add(el.Value);
                    _values.Add(el.Key);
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

        private void ApplyScaleAndScrollPosition(ChartAxis axis, double scale, double scrollPosition)
        {
            // Works on a candidate window tmpAMin..tmpAMax, writes Scale, ScrollPosition and
            // DisplayedRange back to the axis, and commits the window to _actualMin/_actualMax at
            // the end.
            double tmpAMin = _actualMin;
            double tmpAMax = _actualMax;

            // Scale is clamped to 0..1 here; values from the other axis below are not clamped.
            if (scale < 0)
                scale = 0;
            if (scale > 1)
                scale = 1;

            FlexChart fc = (FlexChart)axis.Chart;
            ChartAxis xAxis = fc.AxisX;
            ChartAxis yAxis = fc.AxisY;
            // On rotated charts an axis takes scale and scroll from the other axis whenever that
            // axis's ScrollPosition is not NaN.
            if (fc.Rotated)
            {
                if (axis.AxisType == AxisType.X && !double.IsNaN(yAxis.ScrollPosition))
                {
                    scrollPosition = yAxis.ScrollPosition;
                    scale = yAxis.Scale;
                }
                if (axis.AxisType == AxisType.Y && !double.IsNaN(xAxis.ScrollPosition))
                {
                    scrollPosition = xAxis.ScrollPosition;
                    scale = xAxis.Scale;
                }
            }
            // Scale 0 or 1 means no zoom. Otherwise, for data 0..100, scale 0.25 and scroll 0.5:
            // the window is 25 wide and the offset is 100 * 0.75 * 0.5 = 37.5, giving 37.5..62.5.
            if (scale != 0 && scale != 1)
            {
                tmpAMin = axis._actualDataMin;
                tmpAMax = axis._actualDataMin + (axis._actualDataMax - axis._actualDataMin) * scale;

                if (scrollPosition < 0)
                    scrollPosition = 0;
                if (scrollPosition > 1)
                    scrollPosition = 1;
                double tmp = 0;
                if (scrollPosition >= 0 && scrollPosition <= 1)
                {
                    tmp = ((axis._actualDataMax - axis._actualDataMin)) * (1 - scale) * scrollPosition;
                }
                tmpAMin += tmp;
                tmpAMax += tmp;
            }

            // A new DisplayedRange sets the window width from the current start, capped at the
            // data maximum. Data 0..100, start 0, range 20 gives 0..20 with Scale 0.2 and
            // ScrollPosition 0 / 80 = 0.
            if (!double.IsNaN(axis.DisplayedRange) && axis.DisplayedRange != preDisplayedRange)
            {

                if (tmpAMin + axis.DisplayedRange <= axis._actualDataMax)
                {
                    tmpAMax = tmpAMin + axis.DisplayedRange;
                }
                else
                {
                    tmpAMax = axis._actualDataMax;
                }
                axis.Scale = (tmpAMax - tmpAMin) / (axis._actualDataMax - axis._actualDataMin);
                axis.ScrollPosition = (tmpAMin - axis._actualDataMin) / (axis._actualDataMax - axis._actualDataMin - (tmpAMax - tmpAMin));
                preDisplayedRange = axis.DisplayedRange;
            }
            else if (axis.DisplayedRange == preDisplayedRange)
            {
                axis.DisplayedRange = preDisplayedRange = tmpAMax - tmpAMin;
            }

            // An explicit Min inside the data range clamps the start. A Min changed since the last
            // pass (BackUpMin) forces the start to Min; otherwise an active gesture whose window
            // starts above Min keeps the gesture's window.
            if (!double.IsNaN(axis.Min) && axis.Min > axis._actualDataMin && axis.Min < axis._actualDataMax)
            {
                if (tmpAMin < axis.Min)
                {
                    tmpAMin = axis.Min;
                }
                if (axis.Min != axis.BackUpMin)
                {
                    tmpAMin = axis.Min;
                }
                else if (axis.actualMin > axis.Min && axis.IsGesture == true)
                {
                    tmpAMin = axis.actualMin;
                    tmpAMax = axis.actualMax;
                }

                // Scale and ScrollPosition are recomputed so later passes reproduce this window.
                axis.DisplayedRange = preDisplayedRange = tmpAMax - tmpAMin;
                axis.Scale = (tmpAMax - tmpAMin) / (axis._actualDataMax - axis._actualDataMin);
                axis.ScrollPosition = (tmpAMin - axis._actualDataMin) / (axis._actualDataMax - axis._actualDataMin - (tmpAMax - tmpAMin));
            }
            else if (!double.IsNaN(axis.Min) && axis.Min < axis._actualDataMin)
            {
                tmpAMin = axis.Min;
                if (axis.actualMin > axis.Min && axis.IsGesture == true)
                {
                    tmpAMin = axis.actualMin;
                    tmpAMax = axis.actualMax;
                }
            }

            // The same rules apply to Max at the upper end.
            if (!double.IsNaN(axis.Max) && axis.Max > axis._actualDataMin && axis.Max < axis._actualDataMax)
            {
                if (tmpAMax > axis.Max)
                {
                    tmpAMax = axis.Max;
                }
                if (axis.Max != axis.BackUpMax)
                {
                    tmpAMax = axis.Max;
                }
                else if (axis.actualMax < axis.Max && axis.IsGesture == true)
                {
                    tmpAMax = axis.actualMax;
                    tmpAMin = axis.actualMin;
                }
                axis.DisplayedRange = preDisplayedRange = tmpAMax - tmpAMin;
                axis.Scale = (tmpAMax - tmpAMin) / (axis._actualDataMax - axis._actualDataMin);
                axis.ScrollPosition = (tmpAMin - axis._actualDataMin) / (axis._actualDataMax - axis._actualDataMin - (tmpAMax - tmpAMin));
            }
            else if (!double.IsNaN(axis.Max) && axis.Max > axis._actualDataMax)
            {
                tmpAMax = axis.Max;
                if (axis.actualMax < axis.Max && axis.IsGesture == true)
                {
                    tmpAMax = axis.actualMax;
                    tmpAMin = axis.actualMin;
                }
            }

            // Only an X axis whose candidate window collapsed to 0..0 keeps its previous limits.
            if (axis.AxisType != AxisType.X || tmpAMin != 0 || tmpAMax != 0)
            {
                _actualMin = tmpAMin;
                _actualMax = tmpAMax;
            }
            // Recording the current Min/Max lets the next pass spot a change; clearing IsGesture
            // limits a gesture's effect to one pass.
            axis.BackUpMin = axis.Min;
            axis.BackUpMax = axis.Max;
            axis.IsGesture = false;
        }

        /// <summary>
        /// Set Axis scroll to the specified position for datavalue param
        /// </summary>
        /// <param name="dataValue"></param>
        /// <param name="position"></param>
        internal void ScrollTo(double dataValue, AxisScrollPosition position)
        {
            ChartAxis axis = _axis as ChartAxis;
            // Nothing happens when the data range is unknown or the axis is not zoomed (Scale 1).
            if ((double.IsNaN(axis._actualDataMin) && double.IsNaN(axis._actualDataMax))
            || axis.Scale == 1)
                return;
            double spanDisplayed = _actualMax - _actualMin;
            // spanData is how far the window can travel: data width minus window width.
            double spanData = axis._actualDataMax - axis._actualDataMin - spanDisplayed;
            double newMin = 0;
            if (dataValue < axis._actualDataMin)
                dataValue = axis._actualDataMin;
            if (dataValue > axis._actualDataMax)
                dataValue = axis._actualDataMax;
            // newMin is the window start's offset from the data minimum. For data 0..100 with a 20
            // wide window, Center at 50 gives 40, and ScrollPosition 40 / 80 = 0.5.
            if (position == AxisScrollPosition.Center)
                newMin = dataValue - axis._actualDataMin - spanDisplayed / 2;
            if (position == AxisScrollPosition.Max)
                newMin = dataValue - axis._actualDataMin - spanDisplayed;
            if (position == AxisScrollPosition.Min)
                newMin = dataValue - axis._actualDataMin;
            // Only the lower end is clamped here; on the next layout pass, while Scale is strictly
            // between 0 and 1, ApplyScaleAndScrollPosition clamps ScrollPosition to 0..1.
            if (newMin < 0)
                newMin = 0;
            axis.ScrollPosition = newMin / spanData;
            (_axis.Chart as FlexChart).Refresh();
        }

        /// <summary>
        /// Set Axis scroll to the specified position for datetime param
        /// </summary>
        /// <param name="dateTime"></param>
        /// <param name="position"></param>
        internal void ScrollTo(DateTime dateTime, AxisScrollPosition position)
        {
            // Dates are stored as OLE Automation values, the same numbers time axes use.
            double val = DataUtils.ToOADate(dateTime);
            ScrollTo(val, position);
        }

        #endregion

        #region label creation

        private void CreateLabels(double start, int len, double delta,
            List<double> vals, List<string> lbls)
        {
            for (int l = 0; l < len; l++)
            {
                // Rounding to 14 decimals removes accumulated floating error, e.g. 0.1 * 3 =
                // 0.30000000000000004 becomes 0.3 before formatting.
                double val = Math.Round(start + delta * l, 14);
                string lab = FormatValue(val);
                vals.Add(val);
                lbls.Add(lab);
            }
        }

        private void CreateTimeLabels(double start, int len, List<double> vals, List<string> lbls)
        {
            double timeStart = _actualMin;
            double timeEnd = _actualMax;

            DateTime dtStart = DataUtils.FromOADate(_actualMin);
            DateTime dtEnd = DataUtils.FromOADate(_actualMax);

            string format = _axis.Format;

            // Get the number of labels, Get the approximate span per label
            double labelN = GetAnnoNumber(_axis.AxisType == AxisType.Y);
            if (labelN > 12)
                labelN = 12;
            TimeSpan approxSpan = TimeSpan.FromDays((_actualMax - _actualMin) / labelN);

            // Check for custom major unit set, Use it.
            bool isDefaultMajor = double.IsNaN(_axis.MajorUnit) || _axis.MajorUnit <= 0;

            // Automatic units are rounded by TimeUtils to a nice time span; an explicit MajorUnit
            // is taken as days.
            TimeSpan spanDate = isDefaultMajor ? TimeUtils.NiceTimeSpan(approxSpan, format) : TimeSpan.FromDays(_axis.MajorUnit);

            if (string.IsNullOrEmpty(format))
                format = _defFmtTime;

            // Set time to start from a whole number
            long ticks = spanDate.Ticks;

            // The start is rounded down and the end up to the span when TimeUtils returns a
            // number; NaN keeps the raw limit.
            double startRounded = TimeUtils.RoundTime(timeStart, spanDate.TotalDays, false);
            if (!double.IsNaN(startRounded))
                timeStart = startRounded;

            double endRounded = TimeUtils.RoundTime(timeEnd, spanDate.TotalDays, true);
            if (!double.IsNaN(endRounded))
                timeEnd = endRounded;

            // Got Label for years
            DateTime startDateTime = DataUtils.FromOADate(timeStart);
            // Automatic spans of 365 days or more step from 1 January of the start year, or the
            // next year if that lies before the start, in whole years: 730 days steps 2 years.
            if (spanDate.TotalDays >= 365 && isDefaultMajor)
            {
                startDateTime = new DateTime(dtStart.Year, 1, 1);
                if (startDateTime < dtStart)
                    startDateTime = startDateTime.AddYears(1);

                int yearSpan = (int)(spanDate.TotalDays / 365.0);
                for (DateTime tmp = startDateTime; tmp <= dtEnd; tmp = tmp.AddYears(yearSpan))
                {
                    double val = DataUtils.ToOADate(tmp);
                    vals.Add(val);
                    lbls.Add(FormatValue(val));
                }

                return;
            }

            // Got Label for months
            if (spanDate.TotalDays >= 30 && isDefaultMajor)
            {
                startDateTime = new DateTime(dtStart.Year, dtStart.Month, 1);
                if (startDateTime < dtStart)
                    startDateTime = startDateTime.AddMonths(1);

                int monthSpan = (int)(spanDate.TotalDays / 30.0);
                for (DateTime tmp = startDateTime; tmp <= dtEnd; tmp = tmp.AddMonths(monthSpan))
                {
                    double val = DataUtils.ToOADate(tmp);
                    vals.Add(val);
                    lbls.Add(FormatValue(val));
                }

                return;
            }

            // Got Label for other cases, skipping whole spans before the start
            DateTime first = startDateTime;
            long gap = (dtStart - first).Ticks;
            if (gap > ticks)
                first = first.AddTicks(gap / ticks * ticks);

            for (DateTime tmp = first; tmp <= dtEnd; tmp = tmp.AddTicks(ticks))
            {
                if (tmp >= dtStart)
                {
                    double val = DataUtils.ToOADate(tmp);
                    vals.Add(val);
                    lbls.Add(FormatValue(val));
                }
            }
        }

        private void CreateLogLabels(double min, double max, double unit,
            List<double> vals, List<string> lbls, bool isLabels)
        {
            // iteration for exponential series
            // checked issue #46750
            double logBase = _axis.LogBase;
            // Exponents are taken in the axis base: base 10 and range 3..2000 give exponents 0
            // through 4.
            double logVal = Math.Log(logBase);
            double min2 = Math.Floor(Math.Log(min) / logVal);
            double max2 = Math.Ceiling(Math.Log(max) / logVal);

            // targ is the step within each power of the base; a positive unit replaces it and
            // turns off in-between values, and anything below the base is raised to the base.
            double targ = logBase;
            bool midMinor = true;
            if (unit > 0)
            {
                midMinor = false;
                targ = unit;
            }
            if (targ < logBase)
            {
                targ = logBase;
            }

            double num = (max2 - min2 + 1) * logBase / targ; // approx #of labels
            int skip = 1;

            // When labels are wanted and about num labels exceed the n that fit, whole exponents
            // are skipped: num 12 with n 5 gives skip floor(3.4) = 3.
            if (isLabels)
            {
                double n = GetAnnoNumber(IsVertical());

                if (num > n)
                {
                    skip = (int)Math.Floor(num / n + 1.0);
                }
                else
                {
                    if (midMinor)
                    {
                        // With few labels the in-between step shrinks to a fifth of the base, so
                        // base 10 yields 1, 3, 5, 7 and 9 times each power.
                        if (num <= 0.2 * n)
                        {
                            targ = 0.2 * logBase;
                        }
                        else if (num <= 0.1 * n)
                        {
                            targ = 0.1 * logBase;
                        }
                    }
                }
            }

            // draw grid and tick marks
            for (double e = min2; e <= max2; e += skip)
            {
                if (midMinor)
                {
                    double baseVal = Math.Pow(logBase, e);
                    // With targ equal to the base, only s = 0 passes, so only the powers
                    // themselves are produced.
                    for (int s = 0; s * targ < logBase - 1; s++)
                    {
                        double val1 = baseVal * (1 + s * targ);
                        if (val1 >= min && val1 <= max)
                        {
                            if (s == 0)
                            {
                                // Each power itself is inserted at the front and the in-between
                                // values appended, so the list is not in ascending order.
                                vals.Insert(0, val1);
                                if (lbls != null)
                                    lbls.Insert(0, FormatValue(val1));
                            }
                            else
                            {
                                vals.Add(val1);
                                if (lbls != null)
                                    lbls.Add(FormatValue(val1));
                            }
                        }
                    }
                }
                else
                {
                    // With an explicit unit, values are powers of the unit over the base's
                    // exponent range: unit 100 over exponents 0..4 gives 1, 100, 10000 and so on,
                    // kept within min..max.
                    double val = Math.Pow(targ, e);
                    if (val >= min && val <= max)
                    {
                        vals.Add(val);
                        if (lbls != null)
                            lbls.Add(FormatValue(val));
                    }
                }
            }
        }

        private void CreateMinors(IRenderEngine engine, List<double> vals, bool isVert, bool isNear, bool isCategory)
        {
            // At least two majors are needed to infer a spacing.
            if (vals != null && vals.Count > 1)
            {
                // Got Delta calculations
                double majorDelta = _axis.MajorUnit;
                // Spacing is the positive MajorUnit, else the gap between the first two majors;
                // the minor step is a positive MinorUnit, else half of that.
                double delta = double.IsNaN(majorDelta) || majorDelta <= 0 ? vals[1] - vals[0] : majorDelta;

                double minorDelta = double.IsNaN(_axis.MinorUnit) || _axis.MinorUnit <= 0 ? delta * 0.5 : _axis.MinorUnit;

                List<double> minors = new List<double>(); // all minor list

                // Walks down from the first major to _actualMin, then up to _actualMax, skipping
                // exact major values. Majors 0, 10, 20 with range 0..25 and step 5 yield 5 and 15.
                for (double minor = vals[0]; ; minor -= minorDelta)
                {
                    if (minor <= _actualMin || minors.Count >= MAX_MINOR)
                    {
                        break;
                    }
                    if (vals.IndexOf(minor) == -1)
                        minors.Add(minor);
                }

                for (double minor = vals[0] + minorDelta; ; minor += minorDelta)
                {
                    if (minor >= _actualMax || minors.Count >= MAX_MINOR)
                    {
                        break;
                    }
                    if (vals.IndexOf(minor) == -1)
                    {
                        minors.Add(minor);
                    }
                    else
                    {
                        //Extra code for formated date has minor, check issue #101580
                        if (isCategory && !double.IsNaN(majorDelta) && minor % majorDelta != 0)
                        {
                            minors.Add(minor);
                        }
                    }
                }
                RenderMinors(engine, minors, isVert, isNear);
            }
        }

        private void RenderMinors(IRenderEngine engine, List<double> ticks, bool isVert, bool isNear)
        {
            // tick location setting
            double h = 4, sign = 1.0;
            double hi, ho;

            ChartTickMarkType minorTick = _axis.MinorTickMarks;
            bool needRenderTick = true;
            if (minorTick == ChartTickMarkType.Outside)
            {
                sign = 1.0;
            }
            else if (minorTick == ChartTickMarkType.Inside)
            {
                sign = -1.0;
            }
            else if (minorTick == ChartTickMarkType.Cross)
            {
                sign = 0.0;
            }
            else
            {
                needRenderTick = false;
            }
            hi = 0.5 * (sign - 1) * h;
            ho = 0.5 * (1 + sign) * h;

            int i, n = ticks != null ? ticks.Count : 0;
            bool minorGrid = _axis.MinorGrid;
            _Rect plot = _plotrect;

            // Get ticks and gridline style
            _Style stlTick = (_axis as IStyleProvider).GetStyle();
            _Style stlGrid = ((IStyleProvider)_axis).GetStyle("MinorGrid");

            // render
            if (isVert)
            {
                for (i = 0; i < n; i++)
                {
                    double py = Convert(ticks[i]);

                    if (needRenderTick)
                    {
                        engine.SetStrokePattern((double[])null);
                        engine.SetStroke(stlTick.Stroke);
                        engine.SetStrokeThickness(stlTick.StrokeThickness);

                        if (isNear)
                        {
                            engine.DrawLine(
                                _axrect.Right - hi, py,
                                _axrect.Right - ho, py);
                        }
                        else
                        {
                            engine.DrawLine(
                                _axrect.Left + hi, py,
                                _axrect.Left + ho, py);
                        }
                    }

                    if (minorGrid)
                    {
                        engine.SetStroke(stlGrid.Stroke);
                        engine.SetStrokeThickness(stlGrid.StrokeThickness);
                        engine.SetStrokePattern(stlGrid.StrokePattern);

                        engine.DrawLine(plot.Left, py, plot.Right, py);
                    }
                }
            }
            else
            {
                for (i = 0; i < n; i++)
                {
                    double px = Convert(ticks[i]);

                    if (needRenderTick)
                    {
                        engine.SetStrokePattern((double[])null);
                        engine.SetStroke(stlTick.Stroke);
                        engine.SetStrokeThickness(stlTick.StrokeThickness);

                        if (isNear)
                        {
                            engine.DrawLine(
                                px, _axrect.Top + hi,
                                px, _axrect.Top + ho);
                        }
                        else
                        {
                            engine.DrawLine(
                                px, _axrect.Bottom - hi,
                                px, _axrect.Bottom - ho);
                        }
                    }

                    if (minorGrid)
                    {
                        engine.SetStroke(stlGrid.Stroke);
                        engine.SetStrokeThickness(stlGrid.StrokeThickness);
                        engine.SetStrokePattern(stlGrid.StrokePattern);
                        engine.DrawLine(px, plot.Top, px, plot.Bottom);
                    }
                }
            }
        }

        private bool RenderLabel(IRenderEngine engine, double val, string text, _Point pos, int ha, int va)
        {
            bool rendered = false;
            if (!string.IsNullOrEmpty(text))
            {
                // With OverlappingLabels None, TestIntersection is handed to RenderText; a
                // rectangle with zero width is treated as not drawn.
                _Rect rect =
                    (_axis.OverlappingLabels == ChartOverlappingLabels.None) ?
                    RenderUtils.RenderText(engine, text, pos, ha,
                        va, null, null, TestIntersection) :
                    RenderUtils.RenderText(engine, text, pos, ha,
                        va, null, null, null);

                if (rect.Width > 0)
                {
                    // The stored box is widened: [L, L + W] becomes [L + 2, L + W + 6], which
                    // keeps a little extra space after each label.
                    rect.Left += 2;
                    rect.Width += 4;
                    _rects.Add(rect);
                    rendered = true;
                }
            }
            return rendered;
        }

        private bool TestIntersection(_Rect rect)
        {
            // Returns true when the box touches no stored label, i.e. it is free to draw.
            for (int i = _rects.Count, j = 0; j < i; j++)
            {
                if (_rects[j].Intersect(rect))
                {
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region auto-calculation
        /// <summary>
        /// Check axis overlapped
        /// </summary>
        private bool IsOverlapped(IRenderEngine engine, double w)
        {
            // Uses the stored values only when their count matches the labels; otherwise positions
            // are indices.
            List<string> strs = _lbls;

            if (strs != null && strs.Count > 0)
            {
                int n = strs.Count;
                // quick test : first label and last label
                List<double> vals = _values != null && _values.Count == n ? _values : null;
                double lastVal = 0;

                for (int i = 0; i < n; i++)
                {
                    // calc position
                    double v = vals != null ? vals[i] : i;

                    if (v >= _actualMin && v <= _actualMax)
                    {
                        // measure axis words
                        double px = w * (v - _actualMin) / (_actualMax - _actualMin);
                        Size size = engine.MeasureString(strs[i]);

                        if (i > 0 && Math.Abs(px - lastVal) < size.Width + _TICK_LABEL_DISTANCE * 3)
                        {
                            return true;
                        }

                        // lastVal starts at 0, so the first in-range label with index above 0 is
                        // compared against position 0.
                        lastVal = px;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Calculate Major Unit
        /// </summary>
        /// <returns></returns>
        private double CalcMajorUnit()
        {
            // A positive MajorUnit is used as is; otherwise the unit is derived from the actual
            // span and the label count that fits.
            double majorUnit = _axis.MajorUnit;

            if (double.IsNaN(majorUnit) || majorUnit <= 0)
            {
                double span = _actualMax - _actualMin;
                int prec = (int)NicePrecision(span);
                double delta = span / GetAnnoNumber(_axis.AxisType == AxisType.Y);

                // snap to zero, precision
                majorUnit = NiceNumber(2 * delta, -prec, true);
                if (majorUnit < delta)
                    majorUnit = NiceNumber(delta, -prec + 1, false);
                if (majorUnit < delta)
                    majorUnit = NiceTickNumber(delta);
            }
            return majorUnit;
        }

        private double NiceTickNumber(double x)
        {
            // Rounds the magnitude up to 1, 2, 5 or 10 times a power of ten: 0.037 becomes 0.05;
            // the sign is dropped.
            if (x == 0)
            {
                return x;
            }

            if (x < 0)
            {
                x = -x;
            }

            double exp = Math.Floor(Math.Log10(x));
            double f = x / Math.Pow(10, exp);

            double f1 = 10.0;
            if (f <= 1.0)
            {
                f1 = 1.0;
            }
            else if (f <= 2.0)
            {
                f1 = 2.0;
            }
            else if (f <= 5.0)
            {
                f1 = 5.0;
            }
            return f1 * Math.Pow(10.0, exp);
        }

        private double GetAnnoNumber(bool isVert)
        {
            // How many labels fit along the axis: length divided by the label extent, at least 1
            // and at most 10; 10 when sizes are unknown. A 400 pixel axis with 60 pixel labels
            // gives 6.
            double w = isVert ? _annoSize.Height : _annoSize.Width;
            double cx = isVert ? _axrect.Height : _axrect.Width;

            if (w > 0 && cx > 0)
            {
                double n = Math.Floor(cx / w);
                if (n <= 0)
                    n = 1;

                return Math.Min(n, 10);
            }

            return 10;
        }

        private double NicePrecision(double range)
        {
            // Returns a digit count from the range's magnitude, with 0 for empty or NaN ranges.
            // Range 100 gives -1 and range 5 gives 0.
            if (range <= 0 || double.IsNaN(range))
                return 0;

            double log = Math.Log10(range);
            double prec;

            if (log >= 0)
                prec = Math.Floor(log);
            else
                prec = Math.Ceiling(log);

            if (range / Math.Pow(10, prec) < 3)
            {
                prec = -prec + 1;
                if (range / Math.Pow(10, prec) < 3)
                    prec++;
            }

            return prec;
        }

        private double NiceNumber(double x, double exp, bool round)
        {
            // The exponent comes from the caller, so f is not normalised and can exceed 10, which
            // yields 10. Rounding mode snaps at 1.5, 3, 4.5 and 7 to 1, 2, 4 and 5, else 10;
            // otherwise f rounds up to 1, 2, 5 or 10. NiceNumber(35, 1, true) gives 40.
            if (x == 0)
            {
                return x;
            }

            if (x < 0)
            {
                x = -x;
            }

            double f = x / Math.Pow(10, exp);

            double f1 = 10.0;
            if (round)
            {
                if (f < 1.5) f1 = 1.0;
                else if (f < 3.0) f1 = 2.0;
                else if (f < 4.5) f1 = 4.0;
                else if (f < 7.0) f1 = 5.0;
            }
            else
            {
                if (f <= 1.0) f1 = 1.0;
                else if (f <= 2.0) f1 = 2.0;
                else if (f <= 5.0) f1 = 5.0;
            }

            return f1 * Math.Pow(10.0, exp);
        }

        private bool IsPolar()
        {
            // Only the X axis of a radar chart that reports IsPolar counts.
            return _axis.AxisType == AxisType.X && _axis.Chart is IRadarChart && (_axis.Chart as IRadarChart).IsPolar;
        }

        internal void SetCustomConversion(Func<double, double, double, double> convert, Func<double, double, double, double> convertBack)
        {
            // The forward function takes effect at the next UpdateConvert (Layout); ConvertBack
            // uses the inverse straight away.
            _customConvert = convert;
            _customConvertBack = convertBack;
        }

        internal List<double> GetValues()
        {
            // Without stored values, category indices are returned in a new list; otherwise the
            // live _values list itself is returned.
            if (_values.Count == 0 && _lbls.Count > 0)
            {
                List<double> vals = new List<double>();
                for (int i = 0; i < _lbls.Count; i++)
                {
                    vals.Add(i);
                }
                return vals;
            }
            else
            {
                return _values;
            }
        }

        double CustomConvertWrapper(double val)
        {
            // X axes pass their left and right edges; a reversed axis is mirrored, so with Left
            // 100 and Right 500 a result of 150 becomes 450.
            if (_axis.AxisType == AxisType.X)
            {
                if (_axis.Reversed)
                {
                    return _axrect.Left + _axrect.Right - _customConvert(val, _axrect.Left, _axrect.Right);
                }
                else
                {
                    return _customConvert(val, _axrect.Left, _axrect.Right);
                }
            }
            else
            {
                if (_axis.Reversed)
                {
                    // Y axes pass their top and height rather than bottom; reversing mirrors the
                    // result as Bottom minus it.
                    return _axrect.Bottom - _customConvert(val, _axrect.Top, _axrect.Height);
                }
                else
                {
                    return _customConvert(val, _axrect.Top, _axrect.Height);
                }
            }
        }
        #endregion
    }
}
