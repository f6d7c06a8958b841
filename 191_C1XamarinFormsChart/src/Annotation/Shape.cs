using C1.Xamarin.Forms.Core;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Chart.Annotation
{
    /// <summary>
    /// Represents the base class for all annotation shapes.
    /// </summary>
    public abstract class Shape : AnnotationBase, IShape, IStyleProvider
    {
        /// <summary>
        /// Identifies the <see cref="Shape.Content"/> dependency property.
        /// </summary>
        public static readonly BindableProperty ContentProperty =
            BindablePropertyEx.Register<Shape, string>(nameof(Content),
                string.Empty,
                (s, o, n) => { s.OnPropertyChanged(); },
                null);

        /// <summary>
        /// Identifies the <see cref="Shape.ContentStyle"/> dependency property.
        /// </summary>
        public static readonly BindableProperty ContentStyleProperty =
            BindablePropertyEx.Register<Shape, ChartStyle>(nameof(ContentStyle),
                null);
        /// <summary>
        /// Initializes a new instance of the <see cref="Shape" /> class.
        /// </summary>
        public Shape()
        {
            ContentStyle = new ChartStyle()
            {
                Fill = ThemeEx.BackgroundColor,
            };
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="Shape" /> class.
        /// </summary>
        public Shape(string value) : this()
        {
            this.Content = value;
        }
        /// <summary>
        /// Gets or sets the annotation's content.
        /// </summary>
        public string Content
        {
            get => (string)GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }
        /// <summary>
        /// Gets or sets a <see cref="ChartStyle"/> used to customize the content of this
        /// <see cref="Shape"/> annotation.
        /// </summary>
        public ChartStyle ContentStyle
        {
            get => (ChartStyle)GetValue(ContentStyleProperty);
            set => SetValue(ContentStyleProperty, value);
        }
        /// <summary>
        /// The shape style is built first, the same way as the base style. For the "Content" name,
        /// ContentStyle is then combined with that shape style, so content can inherit stroke and
        /// fill it does not set. Any other name, null included, returns the shape style.
        /// </summary>
        _Style IStyleProvider.GetStyle(string name)
        {
            var style = new _Style() { StrokeThickness = 1 };

            if (AnnotationStyle != null)
            {
                style = AnnotationStyle.ToStyle();
            }

            style = Chart == null ? style : style.Combine(((IStyleProvider)Chart).GetStyle(null));

            if (name == "Content")
            {
                var contentStyle = new _Style();
                if (ContentStyle != null)
                {
                    contentStyle = ContentStyle.ToStyle();
                }
                return contentStyle.Combine(style);
            }
            return style;
        }

        /// <summary>
        /// Only the exact name "Content" targets ContentStyle. Any other name writes
        /// AnnotationStyle. A null style clears the chosen property.
        /// </summary>
        void IStyleProvider.SetStyle(_Style style, string name)
        {
            ChartStyle chartStyle = style != null ? new ChartStyle(style) : null;

            if (name == "Content")
            {
                ContentStyle = chartStyle;
                return;
            }
            AnnotationStyle = chartStyle;
        }
    }
}
