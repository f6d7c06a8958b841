/*
 * An abstract base for annotations that carry a text Content with its own ContentStyle alongside
 * the shape's Style. Its IStyleProvider implementation picks between the two styles by name and
 * merges the chosen one with the style the chart returns for a null name. For that reason Chart
 * must be set before styles are read.
 */
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.Chart.Annotation
{
    public abstract partial class Shape : AnnotationBase, DorviRo.Annotation.IShape
    {
        #region Dependency Property Handling
        public string Content
        {
            get { return (string)GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        public static readonly DependencyProperty ContentProperty =
        DependencyProperty.Register("Content", typeof(string), typeof(C1.Xaml.Chart.Annotation.Shape), new PropertyMetadata(string.Empty));



        public ChartStyle ContentStyle
        {
            get { return (ChartStyle)GetValue(ContentStyleProperty); }
            set { SetValue(ContentStyleProperty, value); }
        }

        public static readonly DependencyProperty ContentStyleProperty =
          DependencyProperty.Register("ContentStyle", typeof(ChartStyle), typeof(C1.Xaml.Chart.Annotation.Shape), new PropertyMetadata(null));
        #endregion Dependency Property Handling
        public Shape() : base()
        {
        }
        public Shape(string value)
        {
            this.Content = value;
        }

        #region IStyleProvider Members
        DorviRo._Style DorviRo.IStyleProvider.GetStyle(string name)
        {
            // The name "Content" selects the text style; any other name, null included, selects
            // the shape style.
            if (name == "Content")
            {
                var s = new DorviRo._Style();
                if (ContentStyle != null)
                {
                    s = ContentStyle.ToStyle();
                }
                return s.Combine(((DorviRo.IStyleProvider)Chart).GetStyle(null));
            }
            else
            {
                // The StrokeThickness of 1 applies only while Style is null, because a set Style
                // replaces this object entirely.
                var s = new DorviRo._Style() { StrokeThickness = 1 };
                if (Style != null)
                {
                    s = Style.ToStyle();
                }
                return s.Combine(((DorviRo.IStyleProvider)Chart).GetStyle(null));
            }

        }

        void DorviRo.IStyleProvider.SetStyle(DorviRo._Style style, string name)
        {
            // A null style clears the targeted property instead of wrapping null, and the same
            // name rule as GetStyle decides which property that is.
            var cs = style != null ? new ChartStyle(style) : null;

            if (name == "Content")
            {
                ContentStyle = cs;
                return;
            }
            Style = cs;
        }

        #endregion IStyleProvider Members
    }
}
