using Android.Graphics;
using C1.Android.Core;

namespace C1.Android.Chart
{
    /// <summary>
    /// Represents base class of <see cref="ChartDataLabel"/> and <see cref="PieDataLabel"/>.
    /// </summary>
    public abstract class DataLabelBase : IDependencyObject, IStyleProvider
    {
        /// <summary>
        /// Set only by the owning chart; while null, property changes update state without
        /// redrawing anything.
        /// </summary>
        ChartBase _chart;

        /// <summary>
        /// Identifies the <see cref="Content"/> dependency property. 
        /// </summary>
        public static readonly DependencyProperty ContentProperty = DependencyPropertyEx.Register<DataLabelBase, string>("Content", "",
            null,
            (s, o, n) =>
            {
                // Content changes only repaint; they never trigger a layout pass, unlike the
                // position and overlap properties of subclasses.
                s.Invalidate();
            }
        );

        /// <summary>
        /// Identifies the <see cref="Border"/> dependency property. 
        /// </summary>
        public static readonly DependencyProperty BorderProperty = DependencyPropertyEx.Register<DataLabelBase, bool>("Border", false,
            null,
            (s, o, n) =>
            {
                s.Invalidate();
            }
        );

        /// <summary>
        /// Identifies the <see cref="ConnectingLine"/> dependency property. 
        /// </summary>
        public static readonly DependencyProperty ConnectingLineProperty = DependencyPropertyEx.Register<DataLabelBase, bool>("ConnectingLine", false,
            null,
            (s, o, n) =>
            {
                s.Invalidate();
            }
        );

        /// <summary>
        /// Identifies the <see cref="Offset"/> dependency property. 
        /// </summary>
        public static readonly DependencyProperty OffsetProperty = DependencyPropertyEx.Register<DataLabelBase, int>("Offset", 0,
            null,
            (s, o, n) =>
            {
                s.Invalidate();
            }
        );

        /// <summary>
        /// Identifies the <see cref="Style"/> dependency property. 
        /// </summary>
        public static readonly DependencyProperty StyleProperty = DependencyPropertyEx.Register<ChartDataLabel, ChartStyle>("Style", null, null, null);

        /// <summary>
        /// Identifies the <see cref="BorderStyle"/> dependency property. 
        /// </summary>
        public static readonly DependencyProperty BorderStyleProperty = DependencyPropertyEx.Register<ChartDataLabel, ChartStyle>("BorderStyle", null, null, null);

        /// <summary>
        /// Gets or sets the content of the Label to be displayed when using automatic labels. 
        /// </summary>
        public string Content
        {
            get { return (string)GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        /// <summary>
        /// Gets or sets value indicates whether label border is shown.
        /// </summary>
        public bool Border
        {
            get { return (bool)GetValue(BorderProperty); }
            set { SetValue(BorderProperty, value); }
        }

        /// <summary>
        /// Gets or sets value that indicates whether the connecting line is shown if offset of data label is not zero.
        /// </summary>
        public bool ConnectingLine
        {
            get { return (bool)GetValue(ConnectingLineProperty); }
            set { SetValue(ConnectingLineProperty, value); }
        }

        /// <summary>
        /// Gets or sets value that indicates the offset from the position of label.
        /// </summary>
        public int Offset
        {
            get { return (int)GetValue(OffsetProperty); }
            set { SetValue(OffsetProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style for data labels.
        /// </summary>
        public ChartStyle Style
        {
            get { return (ChartStyle)GetValue(StyleProperty); }
            set { SetValue(StyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style for border of data labels.
        /// </summary>
        public ChartStyle BorderStyle
        {
            get { return (ChartStyle)GetValue(BorderStyleProperty); }
            set { SetValue(BorderStyleProperty, value); }
        }

        internal ChartBase Chart
        {
            get { return _chart; }
            set { _chart = value; }
        }

        /// <summary>
        /// Both styles start as empty ChartStyle instances rather than null, so GetStyle normally
        /// takes the ToStyle paths; SetStyle with null can still clear them.
        /// </summary>
        protected DataLabelBase()
        {
            Style = new ChartStyle();
            BorderStyle = new ChartStyle();
        }

        protected void SetValue(DependencyProperty dp, object value)
        {
            // The third argument is passed as true on every set made through these wrappers.
            dp.SetValue(this, value, true);
        }

        protected object GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }

        protected void Invalidate()
        {
            if (Chart != null)
                Chart.Invalidate();
        }

        /// <summary>
        /// Custom data labels need a full layout pass because their size affects placement;
        /// otherwise a repaint is enough and cheaper.
        /// </summary>
        protected void InvalidateDataLabel()
        {
            if (Chart != null)
            {
                // update chart.
                if (Chart.HasCustomDataLabel())
                {
                    // need to update layout for custom data labels
                    Chart.InvalidateLayout();
                }
                else
                {
                    // we don't need to update layout
                    Chart.Invalidate();
                }
            }
        }

        /// <summary>
        /// Resolution order for "Border": BorderStyle first, then Style fills gaps, then the
        /// chart's default style. Any other name resolves Style over the chart default.
        /// </summary>
        _Style IStyleProvider.GetStyle(string name)
        {
            if (name == "Border")
            {
                var style = new _Style();
                if (BorderStyle != null)
                    style = BorderStyle.ToStyle();
                if (Style != null)
                {
                    style.Combine(Style.ToStyle());
                    // A zero thickness counts as unset, so the label Style's thickness is used
                    // when BorderStyle gives none.
                    if (style.StrokeThickness == 0)
                    {
                        style.StrokeThickness = Style.StrokeThickness;
                    }
                }
                // Borders always get a visible stroke: with both styles at 0, thickness becomes 1.
                if (style.StrokeThickness == 0)
                    style.StrokeThickness = 1;
                // Throws if Chart has not been assigned, because _chart is dereferenced without a
                // null check.
                return style.Combine(((IStyleProvider)_chart).GetStyle(null));
            }

            // The thickness of 1 applies only when Style is null; a non-null Style replaces this
            // object entirely, including its thickness.
            var style1 = new _Style() { StrokeThickness = 1 };
            if (Style != null)
                style1 = Style.ToStyle();
            return style1.Combine(((IStyleProvider)_chart).GetStyle(null));
        }

        void IStyleProvider.SetStyle(_Style style, string name)
        {
            // A null style clears the stored ChartStyle instead of wrapping an empty one.
            var chartStyle = (style != null ? new ChartStyle(style) : null);
            if (name == "Border")
            {
                BorderStyle = chartStyle;
                return;
            }
            Style = chartStyle;
        }
    }
}
