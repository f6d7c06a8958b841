/*
 * Holds a chart legend's position, title and orientation. Changing any of them redraws the owning
 * chart. Size, placement, drawing and hit testing are passed to a renderer that the chart creates
 * for this legend. Styles are resolved from the chart's legend, legend-title and legend-item
 * styles, with the chart's own style as the fallback.
 */
using C1.iOS.Core;
using UIKit;
using CoreGraphics;

namespace C1.iOS.Chart
{
    class ChartLegend : IChartLegend, IStyleProvider
    {
        LegendRenderer _renderer;
        ChartBase _chart;
        string _title;
        ChartPositionType _position = ChartPositionType.Right;
        Orientation _orientation;

        /// <summary>
        /// The renderer is created here by the chart. The parameterless constructor leaves both the
        /// chart and the renderer null, so GetPosition, GetDesiredSize, Render, HitTest and
        /// GetStyle need an instance built through this constructor.
        /// </summary>
        internal ChartLegend(ChartBase chart)
        {
            _chart = chart;
            _renderer = chart.CreateLegendRenderer(this);
        }

        public ChartLegend()
        { }

        public ChartPositionType Position
        {
            get
            {
                return _position;
            }
            set
            {
                if (_position != value)
                {
                    _position = value;
                    Invalidate();
                }
            }
        }

        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                if (_title != value)
                {
                    _title = value;
                    Invalidate();
                }
            }
        }

        public Orientation Orientation
        {
            get
            {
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

        /// <summary>
        /// "Title" prefers the title style and falls back to the legend style. "Item" uses the item
        /// style. Any other name uses the legend style. When a specific style is missing, the
        /// chart's own style is returned.
        /// </summary>
        public _Style GetStyle(string name = null)
        {
            _Style chartStyle = ((IStyleProvider)_chart).GetStyle(null);
            if (name == "Title")
            {
                _Style result = null;
                ChartStyle legendTitleStyle = _chart.LegendTitleStyle;
                ChartStyle legendStyle = _chart.LegendStyle;
                if (legendTitleStyle == null)
                {
                    // With no title style, the legend style is combined with the chart style. If
                    // neither is set, the plain chart style is used.
                    result = (legendStyle != null) ? legendStyle.ToStyle().Combine(chartStyle) : chartStyle;
                }
                else
                {
                    result = legendTitleStyle.ToStyle().Combine(chartStyle);
                }                
                return result; 
            }
            else if (name == "Item")
            {
                if (_chart.LegendItemStyle != null)
                    return _chart.LegendItemStyle.ToStyle().Combine(chartStyle);
                else
                    return chartStyle;
            }
            else
            {
                // This default branch returns the legend style on its own, without combining it
                // with the chart style as the other branches do.
                if (_chart.LegendStyle != null)
                    return _chart.LegendStyle.ToStyle();
                else
                    return chartStyle;
            }
        }

        /// <summary>
        /// "Title" writes the title style, and any other name, including "Item", writes the legend
        /// style. A null style clears the one chosen.
        /// </summary>
        void IStyleProvider.SetStyle(_Style style, string name)
        {
            var legendStyle = (style != null) ? new ChartStyle(style) : null;
            if (name == "Title")
                _chart.LegendTitleStyle = legendStyle;
            else
                _chart.LegendStyle = legendStyle;
        }

        /// <summary>
        /// A legend that is not attached to a chart only stores the new value.
        /// </summary>
        void Invalidate()
        {
            if (_chart != null)
                _chart.Invalidate();
        }
    }
}
