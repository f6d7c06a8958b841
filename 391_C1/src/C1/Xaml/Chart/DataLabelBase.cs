using DorviRo;
using Windows.UI.Text;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.Chart
{
    /// <summary>
    /// Defines style and behavior of the data labels, such as their font, alignment and overlapping.
    /// </summary>
    public abstract class DataLabelBase : DependencyObject, IStyleProvider
    {
        /// <summary>
        /// Identifies the <see cref="Style"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StyleProperty = DependencyProperty.Register(
            "Style", typeof(ChartStyle), typeof(DataLabel), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="BorderStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BorderStyleProperty = DependencyProperty.Register(
            "BorderStyle", typeof(ChartStyle), typeof(DataLabel), new PropertyMetadata(null));

        /// <summary>
        /// These plain fields bypass the dependency property system, so they cannot be data-bound
        /// or styled. Each setter redraws only on an actual change.
        /// </summary>
        private string _content;
        private bool _border;
        private bool _connectingLine;
        private int _offset;
        private FlexChartBase _chart;

        protected DataLabelBase()
        {
            // Every label starts with an empty ChartStyle, so Style is non-null unless it is
            // explicitly cleared.
            Style = new ChartStyle();
        }
        /// <summary>
        /// Gets or sets the content of the data label.
        /// </summary> 
        /// <remarks>
        /// When this property is not set with a value, <see cref="P:ContentOptions"/> property affects the content of the data label. 
        /// The default content of the data label is Y value of the data point. When the <see cref="P:ContentOptions"/> property is set to ContentOptions.XYValues,
        /// X and Y are combined to form the content. When the <see cref="P:ContentOptions"/> property is set to BubbleSize only in case the series is 
        /// <see cref="P:Bubble"/> type and for any other type of series, the Y value  will be applied.
        /// </remarks>
        public string Content
        {
            get
            {
                return _content;
            }

            set
            {
                if (_content != value)
                {
                    _content = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a border should be displayed around the data label.
        /// </summary>
        public bool Border
        {
            get
            {
                return _border;
            }

            set
            {
                if (_border != value)
                {
                    _border = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether to display the connecting line between the data label and its point. 
        /// </summary>
        public bool ConnectingLine
        {
            get
            {
                return _connectingLine;
            }

            set
            {
                if (_connectingLine != value)
                {
                    _connectingLine = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the offset of the displayed labels
        /// </summary>
        public int Offset
        {
            get
            {
                return _offset;
            }
            set
            {
                if (_offset != value)
                {
                    _offset = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the style of the labels.
        /// </summary>
        public ChartStyle Style
        {
            get
            {
                return (ChartStyle)GetValue(StyleProperty);
            }
            set
            {
                SetValue(StyleProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the style of the border.
        /// </summary>
        public ChartStyle BorderStyle
        {
            get
            {
                return (ChartStyle)GetValue(BorderStyleProperty);
            }
            set
            {
                SetValue(BorderStyleProperty, value);
            }
        }

        internal FlexChartBase Chart
        {
            get
            {
                return _chart;
            }
            set
            {
                _chart = value;
            }
        }

        /// <summary>
        /// A no-op until a chart assigns itself through Chart.
        /// </summary>
        protected void Invalidate()
        {
            if (Chart != null)
            {
                Chart.Invalidate();
            }
        }

        /// <summary>
        /// The "Border" style is layered as border style, then label style, then chart style. Any
        /// zero thickness falls back to the label's thickness and then to 1. Any other name uses
        /// the label style over the chart style.
        /// </summary>
        _Style IStyleProvider.GetStyle(string name)
        {
            if (name == "Border")
            {
                var s = new _Style();

                if (BorderStyle != null)
                {
                    s = BorderStyle.ToStyle();
                }

                if (Style != null)
                {
                    s.Combine(Style.ToStyle());
                    // Combine does not supply a thickness of 0, so the label's own thickness is
                    // copied across explicitly.
                    if (s.StrokeThickness == 0)
                    {
                        s.StrokeThickness = Style.StrokeThickness;
                    }
                }

                if (s.StrokeThickness == 0)
                {
                    s.StrokeThickness = 1;
                }

                if (_chart != null)
                {
                    return s.Combine(((IStyleProvider)_chart).GetStyle(null));
                }

                return s;
            }
            else
            {
                // The default thickness of 1 applies only when Style is null. Otherwise ToStyle's
                // value replaces the whole object.
                var s = new _Style()
                {
                    StrokeThickness = 1
                };

                if (Style != null)
                {
                    s = Style.ToStyle();
                }

                if (_chart != null)
                {
                    return ChartStyle.Combine(s, ((IStyleProvider)_chart).GetStyle(null));
                }

                return s;
            }
        }

        /// <summary>
        /// A null style clears the property instead of creating an empty ChartStyle.
        /// </summary>
        void IStyleProvider.SetStyle(_Style style, string name)
        {
            var styleobj = style != null ? new ChartStyle(style) : null;
            if (name == "Border")
            {
                BorderStyle = styleobj;
            }
            else
            {
                Style = styleobj;
            }
        }
    }
}
