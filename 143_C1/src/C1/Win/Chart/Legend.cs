using System;
using DorviRo;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;

namespace C1.Win.Chart
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Legend : ILegend, IStyleProvider
    {
        private LegendRenderer _renderer;
        private FlexChartBase _chart;

        internal Legend(FlexChartBase chart)
        {
            _chart = chart;
            // The renderer comes from the chart, so sizing, drawing and hit-testing depend on the
            // chart type that owns this legend.
            _renderer = chart.CreateLegendRenderer(this);

            // Any change to the body, title or group header style refreshes the chart, just as the
            // setters below do.
            _style.PropertyChanged += (s, e) => Invalidate();
            _tstyle.PropertyChanged += (s, e) => Invalidate();
            _ghstyle.PropertyChanged += (s, e) => Invalidate();

            // Tree maps start with no legend. This only sets the starting value, so Position can
            // still be changed later.
            if (_chart is ITreeMap)
            {
                _position = Position.None;
            }
        }

        Position _position = Position.Right;
        /// <summary>
        /// Gets or sets a value that indicates the position of the legend.
        /// </summary>
        public Position Position
        {
            get
            {
                return _position;
            }
            set
            {
                // The equality check keeps a redraw from running when the same value is assigned
                // again. The other setters follow the same pattern.
                if (_position != value)
                {
                    _position = value;
                    Invalidate();
                }
            }
        }

        ChartStyle _style = new ChartStyle();
        /// <summary>
        /// Gets a <see cref="ChartStyle"/> used to draw the legend.
        /// </summary>
        public ChartStyle Style
        {
            get
            {
                return _style;
            }
        }

        ChartStyle _ghstyle = new ChartStyle();
        /// <summary>
        /// Gets a <see cref="ChartStyle"/> used to draw the group header in the legend.
        /// </summary>
        public ChartStyle GroupHeaderStyle
        {
            get
            {
                return _ghstyle;
            }
        }

        ChartStyle _tstyle = new ChartStyle();
        /// <summary>
        /// Gets a <see cref="ChartStyle"/> used to draw the title of the legend.
        /// </summary>
        public ChartStyle TitleStyle
        {
            get
            {
                return _tstyle;
            }
        }

        string _title;
        /// <summary>
        /// Gets or sets the text displayed in the legend's title.
        /// </summary>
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

        Orientation _orientation;
        /// <summary>
        /// Gets or sets a value that indicates whether the legend items are
        /// arranged horizontally or vertically in the legend.
        /// </summary>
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

        bool _reversed;
        /// <summary>
        /// Gets or sets a value indicating whether the legend order is reversed.
        /// </summary>
        public bool Reversed
        {
            get
            {
                return _reversed;
            }
            set
            {
                if (_reversed != value)
                {
                    _reversed = value;
                    Invalidate();
                }
            }
        }

        int _itemMaxWidth;
        /// <summary>
        /// Gets or sets maximum width of legend item.
        /// </summary>
        public int ItemMaxWidth
        {
            get
            {
                return _itemMaxWidth;
            }
            set
            {
                if (_itemMaxWidth != value)
                {
                    _itemMaxWidth = value;
                    // This setter and TextWrapping call the chart's Invalidate directly instead of
                    // the private Invalidate, which calls Refresh.
                    _chart.Invalidate();
                }
            }
        }

        TextWrapping _textWrapping;
        /// <summary>
        /// Gets or sets a value indicating whether need to wrap long legend labels.
        /// </summary>
        public TextWrapping TextWrapping
        {
            get
            {
                return _textWrapping;
            }
            set
            {
                if (_textWrapping != value)
                {
                    _textWrapping = value;
                    _chart.Invalidate();
                }
            }
        }

        /// <summary>
        /// These ILegend members pass straight to the renderer. The legend only holds settings.
        /// </summary>
        Position ILegend.GetPosition(double w, double h)
        {
            return _renderer.GetPosition(w, h);
        }

        _Size ILegend.GetDesiredSize(IRenderEngine engine, double w, double h)
        {
            return _renderer.GetDesiredSize(engine, w, h);
        }

        /// <summary>
        /// The rectangle the legend was last drawn in (the chart designer's glyph reads it by reflection).
        /// </summary>
        internal _Rect Rect { get; private set; }

        void ILegend.Render(IRenderEngine engine, Position pos, _Rect rect)
        {
            Rect = rect;
            _renderer.Render(engine, pos, rect);
        }

        int ILegend.HitTest(double x, double y)
        {
            // The renderer takes a _Point, so the separate coordinates are packed into one here.
            return _renderer.HitTest(new _Point(x, y));
        }

        /// <summary>
        /// Names starting with "_" return only the legend's own style for "_Title", "_GroupHeader"
        /// or "_", and null for any other such name. Any other name, null included, gets a merged
        /// style instead.
        /// </summary>
        _Style IStyleProvider.GetStyle(string name)
        {
            _Style style = null;
            if (name != null && name.StartsWith("_"))
            {
                if (name == "_Title")
                {
                    style = TitleStyle.ToStyle();
                }
                else if (name == "_GroupHeader")
                {
                    style = GroupHeaderStyle.ToStyle();
                }
                else if (name == "_")
                {
                    style = Style.ToStyle();
                }
            }
            else
            {
                // Base style built from the body Style's font, fill, stroke and stroke width. It
                // is used for every name that does not start with "_".
                _Style sty = new _Style()
                {
                    Font = Style.Font,
                    Fill = Style.Fill,
                    Stroke = Style.Stroke,
                    StrokeThickness = Style.StrokeWidth
                };
                _Style gsty = ((IStyleProvider)_chart).GetStyle(null);

                if (name == "Title")
                {
                    // Combine order puts the title style first, then the legend body, then the
                    // chart-wide style from the chart's own provider.
                    return TitleStyle.ToStyle().Combine(sty).Combine(gsty);
                }
                else if (name == "GroupHeader")
                {
                    return GroupHeaderStyle.ToStyle().Combine(sty).Combine(gsty);
                }
                // Plain names other than "Title" and "GroupHeader" get the body style combined
                // with the chart-wide style.
                style = sty.Combine(gsty);
            }
            return style;
        }

        void IStyleProvider.SetStyle(_Style style, string name)
        {
            // Only names starting with "_" can be set. A null style is replaced by an empty _Style
            // before it is copied into the matching ChartStyle. An unmatched "_" name is ignored.
            if (name != null && name.StartsWith("_"))
            {
                if (style == null)
                {
                    style = new _Style();
                }

                if (name == "_Title")
                {
                    TitleStyle.FromStyle(style);
                }
                else if (name == "_GroupHeader")
                {
                    GroupHeaderStyle.FromStyle(style);
                }
                else if (name == "_")
                {
                    Style.FromStyle(style);
                }
            }
            else
            {
                // Plain names and null always throw, so a caller cannot set the merged styles that
                // GetStyle builds.
                throw new NotImplementedException();
            }
        }

        private void Invalidate()
        {
            _chart.Refresh();
        }
    }
}
