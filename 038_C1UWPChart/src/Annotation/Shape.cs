using System.Linq.Expressions;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Xaml;
using C1.UWP.Core;

namespace C1.UWP.Chart.Annotation
{
    /// <summary>
    /// Represents a shape annotation.
    /// </summary>
    public abstract class Shape : AnnotationBase, IShape
    {
        #region ** fields

        /// <summary>
        /// Identifies the <see cref="Content"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ContentProperty = DependencyPropertyEx.Register<Shape, string>(
            p => p.Content, string.Empty, null, (s, o, n) => { s.OnPropertyChanged(); });

        /// <summary>
        /// Identifies the <see cref="ContentStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ContentStyleProperty = DependencyPropertyEx.Register<Shape, ChartStyle>(
           p => p.ContentStyle, null);

        #endregion

        #region ** constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Shape"/> class.
        /// </summary>
        public Shape()
            : base()
        {
            // The default content style only fills with the theme background. Text stroke and font
            // come from the merge in GetStyle.
            ContentStyle = new ChartStyle { Fill = ColorEx.ThemeBackgroundColor };
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Shape"/> class.
        /// </summary>
        /// <param name="value">Content</param>
        public Shape(string value)
            : this()
        {
            // Chains to this() first, so ContentStyle is already set when Content is assigned.
            Content = value;
        }

        #endregion

        #region ** properties

        /// <summary>
        /// Gets or sets the text to be drawn in the center of the rectangle.
        /// </summary>
        public string Content
        {
            get { return (string)GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style that the user want to set for the text.
        /// </summary>
        public ChartStyle ContentStyle
        {
            get { return (ChartStyle)GetValue(ContentStyleProperty); }
            set { SetValue(ContentStyleProperty, value); }
        }

        #endregion

        #region ** IStyleProvider

        _Style IStyleProvider.GetStyle(string name)
        {
            // This thickness-1 default applies only when AnnotationStyle is null, because a
            // non-null style replaces it entirely.
            _Style style = new _Style() { StrokeThickness = 1 };
            if (AnnotationStyle != null)
                style = AnnotationStyle.ToStyle();
            // Chart-level values are combined in after the annotation's own style.
            style = style.Combine(((IStyleProvider)Chart).GetStyle(null));

            if (name == "Content")
            {
                _Style style2 = new _Style();
                if (ContentStyle != null)
                {
                    style2 = ContentStyle.ToStyle();
                }
                // For "Content", the content style is combined with the merged annotation style.
                return style2.Combine(style);
            }

            return style;
        }

        void IStyleProvider.SetStyle(_Style style, string name)
        {
            // A null style clears the named property instead of making an empty style.
            ChartStyle s = style != null ? new ChartStyle(style) : null;
            if (name == "Content")
                ContentStyle = s;
            else
                AnnotationStyle = s;
        }

        #endregion
    }
}
