/*
 * Holds the legend's position, title and orientation for a chart, and resolves their Auto values
 * each time they are read. Orientation follows the resolved Position, which in turn follows the
 * device orientation. Setters ask the owning chart to redraw only when the stored value actually
 * changes. GetStyle builds title, item and legend styles by combining the chart's legend styles
 * with the chart's own base style.
 */
using C1.Xamarin.Forms.Core;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Chart
{
    internal class ChartLegend : IChartLegend, IStyleProvider
    {
        // fields
        private ChartBase _chart;
        private string _title;
        private Orientation _orientation;
        private ChartPositionType _position = ChartPositionType.Auto;

        /// <summary>
        /// Ties the legend to the chart whose styles it reads and whose redraw it triggers.
        /// </summary>
        internal ChartLegend(ChartBase chart)
        {
            _chart = chart;
        }

        /// <summary>
        /// Leaves the chart null, so Invalidate does nothing for a legend built this way.
        /// </summary>
        public ChartLegend()
        {
        }

        /// <summary>
        /// Specifies how the legend should be positioned.
        /// </summary>
        public ChartPositionType Position
        {
            get
            {
                // Auto is resolved on every read and never stored: a portrait device gives Right,
                // and any other orientation gives Bottom.
                if (_position == ChartPositionType.Auto)
                {
                    return DeviceEx.DeviceOrientation == DeviceOrientation.Portrait ? ChartPositionType.Right : ChartPositionType.Bottom;
                }
                return _position;
            }
            set
            {
                // Compares against the stored value, not the resolved one, so switching from Auto
                // to Right still redraws even when Auto already resolved to Right.
                if (_position != value)
                {
                    _position = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Specifies the title of the chart's Legend.
        /// When <see cref="string.Empty"/> or null, no title is drawn.
        /// </summary>
        public string Title
        {
            get { return _title; }
            set
            {
                if (_title != value)
                {
                    _title = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Indicates whether the <see cref="ChartLegend"/> and its <see cref="ChartLegend"/> 
        /// are displayed horizontally or vertically.
        /// </summary>
        public Orientation Orientation
        {
            get
            {
                // Auto follows the resolved Position. For example, Auto in landscape resolves to
                // Bottom and so gives Horizontal, while Right or Left give Vertical.
                if (_orientation == Orientation.Auto)
                {
                    return (Position == ChartPositionType.Right || Position == ChartPositionType.Left)
                    ? Orientation.Vertical
                    : Orientation.Horizontal;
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

        #region
        public _Style GetStyle(string name = null)
        {
            // The chart's base style is the fallback for every name.
            _Style style = ((IStyleProvider)_chart).GetStyle(null);

            if (name == "Title")
            {
                _Style titleStyle = null;
                ChartStyle extendedTitleStyle = _chart.LegendTitleStyle;
                ChartStyle extendedStyle = _chart.LegendStyle;

                // Without a title style, the title uses the legend style combined with the base
                // style, or the base style alone when neither is set.
                if (extendedTitleStyle == null)
                {
                    titleStyle = extendedStyle == null? style :  extendedStyle.ToStyle().Combine(style);
                }
                else
                {
                    titleStyle = extendedTitleStyle.ToStyle().Combine(style);
                }
                return titleStyle;
            }

            _Style itemStyle = null;
            if(name == "Item")
            {
                if (_chart.LegendItemStyle != null)
                {
                    itemStyle = _chart.LegendItemStyle.ToStyle();
                    _Style ret = itemStyle.Combine(style);
                    return ret;
                }
                else
                {
                    return style;
                }
            }
                       
            // Any other name, including null, returns the legend style on its own, without
            // combining it with the base style.
            _Style legendStyle = null;
            if (_chart.LegendStyle != null)
            {
                legendStyle = _chart.LegendStyle.ToStyle();
                return legendStyle;
            }

            return style;
        }

        /// <summary>
        /// Only "Title" writes the title style; any other name, "Item" included, writes
        /// LegendStyle. A null style clears the target.
        /// </summary>
        void IStyleProvider.SetStyle(_Style style, string name)
        {
            var cs = style != null ? new ChartStyle(style) : null;

            if (name == "Title")
            {
                _chart.LegendTitleStyle = cs;
            }
            else
            {
                _chart.LegendStyle = cs;
            }
        }
        #endregion

        /// <summary>
        /// Only redraws when the legend is attached to a chart.
        /// </summary>
        private void Invalidate()
        {
            if(_chart != null)
            {
                _chart.Invalidate();
            }
        }
    }
}
