using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using C1.Win.Chart;

namespace DorviRo
{
    /// <summary>
    /// What an axis of a Cartesian or radar chart computes and draws: its actual range (the axis' Min and Max,
    /// else the data's, rounded out to whole major units for a value axis), the conversion between values and
    /// pixels over the plot rectangle (linear or logarithmic, reversed as asked), the labels at its major units
    /// (numbers and dates formatted by the axis' Format, categories by their names, custom labels), its size,
    /// and the drawing of its line, tick marks, labels, grid lines and title. Written from its callers (Axis,
    /// ChartRenderer's layout).
    /// </summary>
    internal class AxisRenderer
    {
        private const double LabelGap = 2, TitleGap = 4;
        private readonly IAxis _axis;
        private double _min = double.NaN, _max = double.NaN;
        private DataType? _dataType;
        private List<string> _labels;
        private List<double> _values;
        private double _majorUnit;
        private _Rect _axisRect, _plotRect;
        private Func<double, double, double, double> _convert, _convertBack;

        public AxisRenderer(IAxis axis)
        {
            _axis = axis;
        }

        public double ActualMin { get { return _min; } }

        public double ActualMax { get { return _max; } }

        public List<IEnumerable<DoubleRange>> AxisGroupedLabels { get; set; }

        public Dictionary<double, string> CustomLabels { get; set; }

        public ChartType? ChartType { get; set; }

        /// <summary>The size of the largest label, measured by GetHeight.</summary>
        public _Size AnnoSize { get; set; }

        public _Rect AxisRect { get { return _axisRect; } }

        private bool IsVertical
        {
            get
            {
                var pos = _axis.Position;
                if (pos == Position.Left || pos == Position.Right)
                    return true;
                if (pos == Position.Top || pos == Position.Bottom)
                    return false;
                bool rotated = _axis.Chart != null && _axis.Chart.IsRotated();
                return (_axis.AxisType == AxisType.Y) != rotated;
            }
        }

        private bool IsLog
        {
            get { return _axis.LogBase > 0 && _axis.LogBase != 1 && _min > 0 && _max > 0; }
        }

        public void SetCustomConversion(Func<double, double, double, double> convert, Func<double, double, double, double> convertBack)
        {
            _convert = convert;
            _convertBack = convertBack;
        }

        public void UpdateActualLimits(DataType? dataType, double dataMin, double dataMax, List<string> labels, List<double> values)
        {
            _dataType = dataType;
            _labels = labels;
            _values = values;
            double min = !double.IsNaN(_axis.Min) ? _axis.Min : dataMin;
            double max = !double.IsNaN(_axis.Max) ? _axis.Max : dataMax;
            if (double.IsNaN(min) || double.IsNaN(max))
            {
                _min = _max = double.NaN;
                return;
            }
            if (min == max)
            {
                min -= 0.5;
                max += 0.5;
            }
            bool categories = labels != null && labels.Count > 0;
            _majorUnit = _axis.MajorUnit > 0 ? _axis.MajorUnit : categories ? 1 : NiceUnit((max - min) / 8);
            // a value axis widens to whole major units; an X axis keeps its data's range
            if (!categories && _axis.AxisType == AxisType.Y && _axis.LogBase <= 0)
            {
                if (double.IsNaN(_axis.Min))
                    min = Math.Floor(min / _majorUnit) * _majorUnit;
                if (double.IsNaN(_axis.Max))
                    max = Math.Ceiling(max / _majorUnit) * _majorUnit;
            }
            _min = min;
            _max = max;
        }

        // 1, 2 or 5 times a power of ten, at least the given step
        private static double NiceUnit(double step)
        {
            if (!(step > 0) || double.IsInfinity(step))
                return 1;
            double p = Math.Pow(10, Math.Floor(Math.Log10(step)));
            double f = step / p;
            return (f <= 1 ? 1 : f <= 2 ? 2 : f <= 5 ? 5 : 10) * p;
        }

        public void Layout(_Rect axisRect, _Rect plotRect)
        {
            // a vertical axis comes as (left, top, length, thickness)
            _axisRect = IsVertical ? new _Rect(axisRect.Left, axisRect.Top, axisRect.Height, axisRect.Width) : axisRect;
            _plotRect = plotRect;
        }

        public double Convert(double val)
        {
            bool vertical = IsVertical;
            double start = vertical ? _plotRect.Bottom : _plotRect.Left;
            double end = vertical ? _plotRect.Top : _plotRect.Right;
            if (_axis.Reversed)
            {
                double t = start;
                start = end;
                end = t;
            }
            if (_convert != null)
                return _convert(val, start, end);
            double r = Ratio(val);
            return start + r * (end - start);
        }

        public double ConvertBack(double val)
        {
            bool vertical = IsVertical;
            double start = vertical ? _plotRect.Bottom : _plotRect.Left;
            double end = vertical ? _plotRect.Top : _plotRect.Right;
            if (_axis.Reversed)
            {
                double t = start;
                start = end;
                end = t;
            }
            if (_convertBack != null)
                return _convertBack(val, start, end);
            if (end == start)
                return double.NaN;
            double r = (val - start) / (end - start);
            if (IsLog)
            {
                double lb = Math.Log(_axis.LogBase);
                double lmin = Math.Log(_min) / lb, lmax = Math.Log(_max) / lb;
                return Math.Pow(_axis.LogBase, lmin + r * (lmax - lmin));
            }
            return _min + r * (_max - _min);
        }

        // the position of a value within the range, 0 at the minimum and 1 at the maximum
        private double Ratio(double val)
        {
            if (IsLog)
            {
                double lb = Math.Log(_axis.LogBase);
                double lmin = Math.Log(_min) / lb, lmax = Math.Log(_max) / lb;
                return (Math.Log(val) / lb - lmin) / (lmax - lmin);
            }
            return (val - _min) / (_max - _min);
        }

        /// <summary>
        /// The values at which the axis has labels and major tick marks.
        /// </summary>
        public List<double> GetValues()
        {
            var result = new List<double>();
            if (double.IsNaN(_min) || double.IsNaN(_max) || !(_majorUnit > 0))
                return result;
            if (CustomLabels != null && CustomLabels.Count > 0)
                return CustomLabels.Keys.Where(v => v >= _min && v <= _max).OrderBy(v => v).ToList();
            if (IsLog)
            {
                double b = _axis.LogBase;
                for (double v = Math.Pow(b, Math.Floor(Math.Log(_min) / Math.Log(b))); v <= _max * (1 + 1e-9); v *= b)
                    if (v >= _min * (1 - 1e-9))
                        result.Add(v);
                return result;
            }
            double first = Math.Ceiling(_min / _majorUnit - 1e-9) * _majorUnit;
            for (int i = 0; ; i++)
            {
                double v = first + i * _majorUnit;
                if (v > _max + 1e-9 * _majorUnit || i > 1000)
                    break;
                result.Add(Math.Round(v, 10));
            }
            return result;
        }

        public string FormatValue(double value)
        {
            string text;
            if (CustomLabels != null && CustomLabels.TryGetValue(value, out text))
                return text;
            if (_labels != null && _labels.Count > 0)
            {
                int i = (int)Math.Round(value);
                return Math.Abs(value - i) < 1e-9 && i >= 0 && i < _labels.Count ? _labels[i] : "";
            }
            string fmt = _axis.Format;
            if (_dataType == DataType.Date)
            {
                var d = DateTime.FromOADate(value);
                return string.IsNullOrEmpty(fmt) ? d.ToString("d", CultureInfo.CurrentCulture) : d.ToString(fmt, CultureInfo.CurrentCulture);
            }
            return string.IsNullOrEmpty(fmt) ? value.ToString(CultureInfo.CurrentCulture) : value.ToString(fmt, CultureInfo.CurrentCulture);
        }

        private double TickLength
        {
            get { return _axis.MajorTickMarks == TickMark.None ? 0 : Math.Max(0, _axis.TickLength > 0 ? _axis.TickLength : 5); }
        }

        /// <summary>
        /// The thickness the axis needs beside the plot: tick marks, labels and title.
        /// </summary>
        public double GetHeight(IRenderEngine engine, double maxWidth)
        {
            if (double.IsNaN(_min) || double.IsNaN(_max))
                return 0;
            var style = ((IStyleProvider)_axis).GetStyle(null);
            if (style != null && style.Font != null)
                engine.SetFont(style.Font);
            double w = 0, h = 0;
            if (_axis.Labels)
            {
                foreach (var v in GetValues())
                {
                    var sz = engine.MeasureString(FormatValue(v));
                    w = Math.Max(w, sz.Width);
                    h = Math.Max(h, sz.Height);
                }
            }
            AnnoSize = new _Size(w, h);
            double size = (_axis.MajorTickMarks == TickMark.Outside || _axis.MajorTickMarks == TickMark.Cross ? TickLength : 0)
                + (_axis.Labels ? LabelGap + (IsVertical ? w : h) : 0);
            if (!string.IsNullOrEmpty(_axis.Title))
            {
                var ts = ((IStyleProvider)_axis).GetStyle("Title");
                if (ts != null && ts.Font != null)
                    engine.SetFont(ts.Font);
                size += TitleGap + engine.MeasureString(_axis.Title).Height;
            }
            return size;
        }

        public void Render(IRenderEngine engine)
        {
            if (double.IsNaN(_min) || double.IsNaN(_max) || _axis.Position == Position.None)
                return;
            var sp = (IStyleProvider)_axis;
            var style = sp.GetStyle(null);
            bool vertical = IsVertical;
            var values = GetValues();
            // the axis lies along the plot edge next to its area: left of or under the plot unless it is beyond
            bool far = vertical ? _axisRect.Left >= _plotRect.Left + 0.5 * _plotRect.Width : _axisRect.Top < _plotRect.Top + 0.5 * _plotRect.Height;
            double edge = vertical ? (far ? _axisRect.Left : _axisRect.Right) : (far ? _axisRect.Bottom : _axisRect.Top);
            double dir = far ? -1 : 1; // towards the labels: +1 away from the plot on the left/bottom side

            // grid lines across the plot
            if (_axis.MajorGrid)
            {
                ApplyStroke(engine, sp.GetStyle("MajorGrid"));
                foreach (var v in values)
                {
                    double p = Convert(v);
                    if (vertical)
                        engine.DrawLine(_plotRect.Left, p, _plotRect.Right, p);
                    else
                        engine.DrawLine(p, _plotRect.Top, p, _plotRect.Bottom);
                }
            }

            ApplyStroke(engine, style);
            if (_axis.AxisLine)
            {
                if (vertical)
                    engine.DrawLine(edge, _plotRect.Top, edge, _plotRect.Bottom);
                else
                    engine.DrawLine(_plotRect.Left, edge, _plotRect.Right, edge);
            }

            double tl = TickLength;
            double t0 = _axis.MajorTickMarks == TickMark.Inside ? 0 : tl, t1 = _axis.MajorTickMarks == TickMark.Outside ? 0 : tl;
            foreach (var v in values)
            {
                double p = Convert(v);
                if (tl > 0)
                {
                    if (vertical)
                        engine.DrawLine(edge - dir * t0, p, edge + dir * t1, p);
                    else
                        engine.DrawLine(p, edge + dir * t0, p, edge - dir * t1);
                }
            }

            double offset = (_axis.MajorTickMarks == TickMark.Outside || _axis.MajorTickMarks == TickMark.Cross ? tl : 0) + LabelGap;
            if (_axis.Labels)
            {
                if (style != null)
                {
                    engine.SetFont(style.Font);
                    engine.SetFill(style.Stroke);
                }
                foreach (var v in values)
                {
                    double p = Convert(v);
                    string text = FormatValue(v);
                    if (string.IsNullOrEmpty(text))
                        continue;
                    if (vertical)
                        RenderUtils.RenderText(engine, text, new _Point(edge - dir * offset, p), far ? 0 : 2, 1, null, null, null);
                    else
                        RenderUtils.RenderText(engine, text, new _Point(p, edge + dir * offset), 1, far ? 2 : 0, null, null, null);
                }
            }

            if (!string.IsNullOrEmpty(_axis.Title))
            {
                var ts = sp.GetStyle("Title") ?? style;
                if (ts != null)
                {
                    engine.SetFont(ts.Font);
                    engine.SetFill(ts.Stroke);
                }
                var sz = engine.MeasureString(_axis.Title);
                double labels = _axis.Labels ? (vertical ? AnnoSize.Width : AnnoSize.Height) : 0;
                double d = offset + labels + TitleGap;
                if (vertical)
                {
                    double x = edge - dir * (d + 0.5 * sz.Height);
                    double y = _plotRect.Top + 0.5 * _plotRect.Height;
                    engine.DrawStringRotated(_axis.Title, new _Point(x - 0.5 * sz.Width, y - 0.5 * sz.Height), new _Point(x, y), far ? 90 : -90);
                }
                else
                    RenderUtils.RenderText(engine, _axis.Title, new _Point(_plotRect.Left + 0.5 * _plotRect.Width, edge + dir * d), 1, far ? 2 : 0, null, null, null);
            }
        }

        /// <summary>
        /// A radar chart's axis: the X axis draws a spoke and a label for each category around the circle, the Y
        /// axis its grid as circles (polygons for a radar) at its major units and its labels up the first spoke.
        /// </summary>
        public void RenderPolar(IRenderEngine engine, IRadarChart radar)
        {
            if (double.IsNaN(_min) || double.IsNaN(_max))
                return;
            var sp = (IStyleProvider)_axis;
            var style = sp.GetStyle(null);
            var c = radar.Center;
            double r = radar.Radius;
            if (_axis.AxisType == AxisType.X)
            {
                ApplyStroke(engine, _axis.MajorGrid ? sp.GetStyle("MajorGrid") : style);
                var values = GetValues();
                if (style != null)
                    engine.SetFont(style.Font);
                foreach (var v in values)
                {
                    double a = radar.ConvertAngle(v);
                    double x = c.X + r * Math.Cos(a), y = c.Y + r * Math.Sin(a);
                    engine.DrawLine(c.X, c.Y, x, y);
                    if (_axis.Labels)
                    {
                        if (style != null)
                            engine.SetFill(style.Stroke);
                        double lx = c.X + (r + LabelGap) * Math.Cos(a), ly = c.Y + (r + LabelGap) * Math.Sin(a);
                        int ha = Math.Abs(Math.Cos(a)) < 0.1 ? 1 : Math.Cos(a) > 0 ? 0 : 2;
                        int va = Math.Abs(Math.Sin(a)) < 0.1 ? 1 : Math.Sin(a) > 0 ? 0 : 2;
                        RenderUtils.RenderText(engine, FormatValue(v), new _Point(lx, ly), ha, va, null, null, null);
                    }
                }
            }
            else
            {
                // the value axis runs from the centre out
                _plotRect = new _Rect(c.X, c.Y - r, r, r);
                var values = GetValues();
                // the grid circles first (unfilled), then the labels in the text colour
                ApplyStroke(engine, _axis.MajorGrid ? sp.GetStyle("MajorGrid") : style);
                if (_axis.MajorGrid)
                    foreach (var v in values)
                    {
                        double rr = Math.Abs(c.Y - Convert(v));
                        engine.DrawEllipse(c.X, c.Y, rr, rr);
                    }
                if (_axis.Labels)
                {
                    if (style != null)
                    {
                        engine.SetFont(style.Font);
                        engine.SetFill(style.Stroke);
                    }
                    foreach (var v in values)
                    {
                        double rr = Math.Abs(c.Y - Convert(v));
                        RenderUtils.RenderText(engine, FormatValue(v), new _Point(c.X - LabelGap, c.Y - rr), 2, 1, null, null, null);
                    }
                    engine.SetFill(null);
                }
            }
        }

        private static void ApplyStroke(IRenderEngine engine, _Style style)
        {
            if (style == null)
                return;
            engine.SetStroke(style.Stroke);
            engine.SetStrokeThickness(style.StrokeThickness > 0 ? style.StrokeThickness : 1);
            engine.SetStrokePattern(style.StrokePattern);
            engine.SetFill(null);
        }
    }
}
