using C1.Xamarin.Forms.Core;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Chart.Annotation
{
    /// <summary>
    /// Defines the base class for all annotations.
    /// </summary>
    public abstract class AnnotationBase : View, IAnnotationBase, IStyleProvider, IAnnotationBase2, IDependencyObject
    {
        /// <summary>
        /// Identifies the <see cref="AnnotationBase.Attachment"/> dependency property.
        /// </summary>
        public static readonly BindableProperty AttachmentProperty =
            BindablePropertyEx.Register<AnnotationBase, AnnotationAttachment>(nameof(Attachment),
                AnnotationAttachment.Absolute,
                (s, o, n) => { s.OnPropertyChanged(); },
                null);
        /// <summary>
        /// Identifies the <see cref="AnnotationBase.Location"/> dependency property.
        /// </summary>
        public static readonly BindableProperty LocationProperty =
            BindablePropertyEx.Register<AnnotationBase, Point>(nameof(Location),
                new Point(),
                (s, o, n) => { s.OnPropertyChanged(); },
                null);
        /// <summary>
        /// Identifies the <see cref="AnnotationBase.PointIndex"/> dependency property.
        /// </summary>
        public static readonly BindableProperty PointIndexProperty =
            BindablePropertyEx.Register<AnnotationBase, int>(nameof(PointIndex),
                0,
                (s, o, n) => {  s.OnPropertyChanged(); },
                null);
        /// <summary>
        /// Identifies the <see cref="AnnotationBase.Position"/> dependency property.
        /// </summary>
        public static readonly BindableProperty PositionProperty =
            BindablePropertyEx.Register<AnnotationBase, AnnotationPosition>(nameof(Position),
                AnnotationPosition.Center,
                (s, o, n) => {  s.OnPropertyChanged(); },
                null);
        /// <summary>
        /// Identifies the <see cref="AnnotationBase.SeriesIndex"/> dependency property.
        /// </summary>
        public static readonly BindableProperty SeriesIndexProperty =
            BindablePropertyEx.Register<AnnotationBase, int>(nameof(SeriesIndex),
                0,
                (s, o, n) => { s.OnPropertyChanged(); },
                null);
        /// <summary>
        /// Identifies the <see cref="AnnotationBase.TooltipText"/> dependency property.
        /// </summary>
        public static readonly BindableProperty TooltipTextProperty =
            BindablePropertyEx.Register<AnnotationBase, string>(nameof(TooltipText),
                string.Empty,
                (s, o, n) => { s.OnPropertyChanged(); },
                null);
        /// <summary>
        /// Identifies the <see cref="AnnotationBase.AnnotationStyle"/> dependency property.
        /// </summary>
        public static readonly BindableProperty AnnotationStyleProperty =
            BindablePropertyEx.Register<AnnotationBase, ChartStyle>(nameof(AnnotationStyle),
                null,
                (s, o, n) => { s.OnPropertyChanged(); },
                null);
        private ChartBase _chart;

        /// <summary>
        /// Gets or sets the annotation layer.
        /// </summary>
        public AnnotationLayer AnnotationLayer { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AnnotationBase" /> class.
        /// </summary>
        public AnnotationBase()
        {
            // Location is set explicitly even though the property default is already the origin.
            this.Location = new Point(0, 0);
            // Every annotation starts with its own style filled with the theme background, so
            // GetStyle normally takes the AnnotationStyle branch rather than the thickness-1
            // default.
            AnnotationStyle = new ChartStyle()
            {
                Fill = ThemeEx.BackgroundColor
            };
        }
        /// <summary>
        /// Gets or sets a value that defines how the annotation is attached to the plot.
        /// </summary>
        public AnnotationAttachment Attachment
        {
            get => (AnnotationAttachment)GetValue(AttachmentProperty);
            set => SetValue(AttachmentProperty, value);
        }
        /// <summary>
        /// Gets or sets the x and y location where the object is to be attached.
        /// </summary>
        public Point Location
        {
            get => (Point)GetValue(LocationProperty);
            set => SetValue(LocationProperty, value);
        }
        /// <summary>
        /// Gets or sets the index of the data point to which this annotation is attached.
        /// </summary>
        public int PointIndex
        {
            get => (int)GetValue(PointIndexProperty);
            set => SetValue(PointIndexProperty, value);
        }
        /// <summary>
        /// Gets or sets a value that determines where to draw relative to <see cref="AnnotationBase.Location"/>.
        /// </summary>
        public AnnotationPosition Position
        {
            get => (AnnotationPosition)GetValue(PositionProperty);
            set => SetValue(PositionProperty, value);
        }
        /// <summary>
        /// Gets or sets the index of the <see cref="ChartBase.Series"/> to which this annotation is attached.
        /// </summary>
        public int SeriesIndex
        {
            get => (int)GetValue(SeriesIndexProperty);
            set => SetValue(SeriesIndexProperty, value);
        }
        /// <summary>
        /// Gets or sets the text displayed in the <see cref="ChartTooltip"/>, if the annotation has a SeriesIndex set.
        /// </summary>
        public string TooltipText
        {
            get => (string)GetValue(TooltipTextProperty);
            set => SetValue(TooltipTextProperty, value);
        }
        /// <summary>
        /// Gets or sets a <see cref="ChartStyle"/> used to customize this annotation.
        /// </summary>
        public ChartStyle AnnotationStyle
        {
            get => (ChartStyle)GetValue(AnnotationStyleProperty);
            set => SetValue(AnnotationStyleProperty, value);
        }
        /// <summary>
        /// This is set by AnnotationLayer when the annotation is added to a layer that has a chart,
        /// or when the layer's chart is assigned. Until then it is null, and OnPropertyChanged does
        /// nothing.
        /// </summary>
        internal ChartBase Chart
        {
            get
            {
                return this._chart;
            }
            set
            {
                this._chart = value;
            }
        }
        _Point IAnnotationBase.Location
        {
            get
            {
                return new _Point(this.Location.X, this.Location.Y);
            }
            set
            {
                this.Location = new Point(value.X, value.Y);
            }
        }
        /// <summary>
        /// The thickness-1 default is used only when AnnotationStyle is null. Otherwise it is
        /// replaced whole by the converted AnnotationStyle. The result is then combined with the
        /// chart's style once a chart is attached; until then only the annotation's own style is
        /// returned.
        /// </summary>
        _Style IStyleProvider.GetStyle(string name)
        {
            var style = new _Style { StrokeThickness = 1 };

            if (AnnotationStyle != null)
            {
                style = AnnotationStyle.ToStyle();
            }

            return this._chart == null ? style : style.Combine(((IStyleProvider)this._chart).GetStyle());
        }

        /// <summary>
        /// The name argument is ignored here. A null style clears AnnotationStyle rather than
        /// restoring the themed default.
        /// </summary>
        void IStyleProvider.SetStyle(_Style style, string name)
        {
            ChartStyle chartStyle = style != null ? new ChartStyle(style) : null;
            AnnotationStyle = chartStyle;
        }
        /// <summary>
        /// This lets the interface reach the protected virtual, so subclasses override GetSize once
        /// and both paths see it.
        /// </summary>
        _Size IAnnotationBase.GetSize()
        {
            return this.GetSize();
        }
        /// <summary>
        /// Gets the size of the annotation.
        /// </summary>
        protected virtual _Size GetSize()
        {
            return new _Size();
        }
        /// <summary>
        /// Invalidates the chart when property changed.
        /// </summary>
        protected void OnPropertyChanged()
        {
            if (Chart is FlexChart chart)
            {
                chart.Invalidate();
            }
        }
    }
}
