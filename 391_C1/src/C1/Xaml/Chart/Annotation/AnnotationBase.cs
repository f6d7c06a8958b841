using DorviRo.Annotation;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.Chart.Annotation
{
    /// <summary>
    /// Base for all annotations.
    /// </summary>
    public abstract class AnnotationBase : DependencyObject, DorviRo.Annotation.IAnnotationBase, DorviRo.IStyleProvider
    {
        #region ** fields

        /// <summary>
        /// Identifies the <see cref="Attachment"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AttachmentProperty =
            DependencyProperty.Register("Attachment", typeof(AnnotationAttachment), typeof(AnnotationBase), new PropertyMetadata(AnnotationAttachment.Absolute));
        /// <summary>
        /// Identifies the <see cref="Location"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LocationProperty =
            DependencyProperty.Register("Location", typeof(Point), typeof(AnnotationBase), new PropertyMetadata(null));
        /// <summary>
        /// Identifies the <see cref="PointIndex"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PointIndexProperty =
            DependencyProperty.Register("PointIndex", typeof(int), typeof(AnnotationBase), new PropertyMetadata(0));
        /// <summary>
        /// Identifies the <see cref="Position"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PositionProperty =
            DependencyProperty.Register("Position", typeof(AnnotationPosition), typeof(AnnotationBase), new PropertyMetadata(AnnotationPosition.Center));
        /// <summary>
        /// Identifies the <see cref="SeriesIndex"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SeriesIndexProperty =
            DependencyProperty.Register("SeriesIndex", typeof(int), typeof(AnnotationBase), new PropertyMetadata(0));
        /// <summary>
        /// Identifies the <see cref="TooltipText"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TooltipTextProperty =
            DependencyProperty.Register("TooltipText", typeof(string), typeof(AnnotationBase), new PropertyMetadata(string.Empty));
        /// <summary>
        /// Identifies the <see cref="Style"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StyleProperty =
            DependencyProperty.Register("Style", typeof(ChartStyle), typeof(AnnotationBase), new PropertyMetadata(null));

        /// <summary>
        /// Set by AnnotationLayer when the annotation is added or the layer's chart changes;
        /// GetStyle needs it.
        /// </summary>
        private FlexChartBase _chart;
        #endregion

        #region ** ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="AnnotationBase"/> class.
        /// </summary>
        public AnnotationBase()
        {
            Location = new Point(0, 0);
            // Each instance gets its own default black fill, so changing one annotation's style
            // does not affect another.
            Style = new ChartStyle() { Fill = new SolidColorBrush(Colors.Black) };
        }

        #endregion

        #region ** Properties

        /// <summary>
        /// Gets or sets the mode of point coordinates for providing value-coordinate or absolute coordinate.
        /// </summary>
        public AnnotationAttachment Attachment
        {
            get { return (AnnotationAttachment)GetValue(AttachmentProperty); }
            set { SetValue(AttachmentProperty, value); }
        }
        /// <summary>
        /// Gets or sets the point coordinates of the annotation.
        /// This 2-dimensional point has value coordinates for two axes (if <see cref="Attachment"/>is <c>Relative</c>) or 
        /// 2-dimensional coordinates (if <see cref="Attachment"/> is <c>Absolute</c>).
        /// </summary>
        public Point Location
        {
            get { return (Point)GetValue(LocationProperty); }
            set { SetValue(LocationProperty, value); }
        }
        /// <summary>
        /// Gets or sets index of data point that location should be attached to (if <see cref="Attachment"/> is not <c>Absolute</c>).
        /// </summary>
        public int PointIndex
        {
            get { return (int)GetValue(PointIndexProperty); }
            set { SetValue(PointIndexProperty, value); }
        }
        /// <summary>
        /// Gets or sets position of the annotation relative to the <see cref="Location"/> property.
        /// </summary>
        public AnnotationPosition Position
        {
            get { return (AnnotationPosition)GetValue(PositionProperty); }
            set { SetValue(PositionProperty, value); }
        }
        /// <summary>
        /// Gets or sets the index of series the data point belongs to (if <see cref="Attachment"/> is not <c>Absolute</c>).
        /// If series is not specified default value fo zero makes sense but index of data point must be provided instead.
        /// </summary>
        public int SeriesIndex
        {
            get { return (int)GetValue(SeriesIndexProperty); }
            set { SetValue(SeriesIndexProperty, value); }
        }

        public string TooltipText
        {
            get { return (string)GetValue(TooltipTextProperty); }
            set { SetValue(TooltipTextProperty, value); }
        }

        /// <summary>
        /// Gets or sets the visual propertes of the annotation.
        /// </summary>
        public ChartStyle Style
        {
            get { return (ChartStyle)GetValue(StyleProperty); }
            set { SetValue(StyleProperty, value); }
        }

        internal FlexChartBase Chart { get => _chart; set => _chart = value; }

        /// <summary>
        /// Bridges between the XAML Point and the chart engine's point type in both directions.
        /// </summary>
        DorviRo._Point DorviRo.Annotation.IAnnotationBase.Location
        {
            get { return new DorviRo._Point(this.Location.X, Location.Y); }
            set { Location = new Point(value.X, value.Y); }
        }
        #endregion

        /// <summary>
        /// The annotation's style is combined with the chart's base style; without a Style, a 1px
        /// stroke default is used.
        /// </summary>
        DorviRo._Style DorviRo.IStyleProvider.GetStyle(string name)
        {
            var s = new DorviRo._Style() { StrokeThickness = 1 };
            if (this.Style != null)
            {
                s = this.Style.ToStyle();
            }
            // Requires Chart to be set; an annotation that is not attached to a layer with a chart
            // has no base style.
            return s.Combine(((DorviRo.IStyleProvider)_chart).GetStyle(null));
        }

        void DorviRo.IStyleProvider.SetStyle(DorviRo._Style style, string name)
        {
            // A null engine style clears Style rather than creating an empty ChartStyle.
            ChartStyle st = style != null ? new ChartStyle(style) : null;
            this.Style = st;
        }

        DorviRo._Size DorviRo.Annotation.IAnnotationBase.GetSize()
        {
            return GetSize();
        }

        /// <summary>
        /// The base annotation has no extent; shapes override this to report their own size.
        /// </summary>
        protected virtual DorviRo._Size GetSize()
        {
            return new DorviRo._Size();
        }

        DorviRo._Rect DorviRo.Annotation.IAnnotationBase.Bounds => Bounds;

        double DorviRo.Annotation.IAnnotationBase.Distance(double x, double y) => Distance(x, y);

        /// <summary>
        /// MaxValue means the base annotation never counts as the nearest hit.
        /// </summary>
        protected virtual double Distance(double x, double y)
        {
            return double.MaxValue;
        }

        protected virtual DorviRo._Rect Bounds => new DorviRo._Rect();
    }
}
