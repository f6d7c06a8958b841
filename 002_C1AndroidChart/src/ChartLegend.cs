/*
 * Holds a chart's legend settings and hands measuring, drawing and hit testing to a renderer that
 * the owning chart creates for it. Position and orientation resolve automatic values when read:
 * Auto gives the right side in landscape outside design time and the bottom otherwise, and an
 * unset orientation follows the resolved position. Changing a property to a new value asks the
 * chart to redraw. Styles are read from and written to the chart's legend style properties, with
 * the chart's own style as the fallback.
 */
using Android.Graphics;
using C1.Android.Core;

namespace C1.Android.Chart
{
    internal class ChartLegend : IChartLegend, IStyleProvider
    {
        LegendRenderer _renderer;
        ChartBase _chart;
        ChartPositionType _position = ChartPositionType.Auto;
        string _title;
        Orientation _orientation;

        /// <summary>
        /// The renderer is created here from the chart, so GetPosition, GetDesiredSize, Render and
        /// HitTest all go through it, and every change is reported back to this chart.
        /// </summary>
        internal ChartLegend(ChartBase chart)
        {
            _chart = chart;
            _renderer = chart.CreateLegendRenderer(this);
        }

        public ChartLegend()
        {
        }

        public ChartPositionType Position
        {
            // Auto is resolved on every read rather than stored, so rotating the device changes
            // the returned side without setting the property again.
            get { 
                if (_position == ChartPositionType.Auto)
                {
                    if (!ViewEx.IsDesignTime(_chart) && DeviceEx.DeviceOrientation == DeviceOrientation.Landscape)
                    {
                        // we perfer the right legend in these cases
                        return ChartPositionType.Right;
                    }

                    return ChartPositionType.Bottom;
                }
                else
                {
                    return _position; 
                }
            }
            set { if (_position != value) { _position = value; Invalidate(); } }
        }

        public string Title
        {
            get { return _title; }
            set { if (_title != value) { _title = value; Invalidate(); } }
        }

        public Orientation Orientation
        {
            get
            {
                // The enum's default value stands for automatic; the check reads Position, so it
                // sees the resolved side, e.g. Auto in landscape gives Right and thus Vertical.
                if (_orientation == default(Orientation))
                {
                    // when orientation is auto, decide according to the legend's position.
                    if (Position == ChartPositionType.Right || Position == default(ChartPositionType))
                        return Orientation.Vertical;
                    return Orientation.Horizontal;
                }
                return _orientation;
            }
            set
            {
                if (_orientation != value)
                {
                    _orientation = value;
                    Invalidate();
                }
            }
        }

        public ChartPositionType GetPosition(double w, double h)
        {
            return _renderer.GetPosition(w, h);
        }

        public _Size GetDesiredSize(IRenderEngine engine, double w, double h)
        {
            return _renderer.GetDesiredSize(engine, w, h);
        }

        public void Render(IRenderEngine engine, ChartPositionType pos, _Rect rect)
        {
            _renderer.Render(engine, pos, rect);
        }

        public int HitTest(double x, double y)
        {
            return _renderer.HitTest(new _Point(x, y));
        }

        public _Style GetStyle(string name = null)
        {
            // The chart style is the base: "Title" combines LegendTitleStyle, or else LegendStyle,
            // over it; "Item" combines LegendItemStyle over it; any other name returns LegendStyle
            // alone, uncombined, when it is set.
            var style = ((IStyleProvider)_chart).GetStyle(null);
            if (name == "Title")
            {
                _Style o = null;
                if (_chart.LegendTitleStyle == null)
                    o = _chart.LegendStyle == null ? style : _chart.LegendStyle.ToStyle().Combine(style);
                else
                    o = _chart.LegendTitleStyle.ToStyle().Combine(style);
                return o;                
            }
            else
            {
                if (name == "Item")
                {
                    if (_chart.LegendItemStyle != null)
                    {
                        var legendItemStyle = _chart.LegendItemStyle.ToStyle();
                        return legendItemStyle.Combine(style);
                    }
                    return style;
                }
                if (_chart.LegendStyle != null)
                {
                    var legendItemStyle = _chart.LegendStyle.ToStyle();
                    return legendItemStyle;
                }
            }
            return style;
        }

        void IStyleProvider.SetStyle(_Style style, string name)
        {
            // A null style clears the chart property; every name other than "Title", including
            // "Item", writes LegendStyle.
            ChartStyle chartStyle = (style != null ? new ChartStyle(style) : null);
            if (name == "Title")
                _chart.LegendTitleStyle = chartStyle;
            else
                _chart.LegendStyle = chartStyle;
        }

        void Invalidate()
        {
            // A legend built with the parameterless constructor has no chart, so a change only
            // updates the field.
            if (_chart != null)
                _chart.Invalidate();
        }
    }
}
