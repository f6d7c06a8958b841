using C1.UWP.Core;
using Windows.UI.Xaml;

namespace C1.UWP.Chart.Annotation
{
    /// <summary>
    /// Represents a text annotation.
    /// </summary>
    public class Text : AnnotationBase, IText
    {

        #region ** fields

        /// <summary>
        /// Identifies the <see cref="Content"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ContentProperty = DependencyPropertyEx.Register<Text, string>(
            p => p.Content, string.Empty);

        #endregion

        #region ** constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Text"/> class.
        /// </summary>
        public Text()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Text"/> class.
        /// </summary>
        /// <param name="value">The content to draw in the text box.</param>
        public Text(string value)
        {
            // This constructor does not call base() explicitly, but C# still runs the
            // parameterless base constructor.
            Content = value;
        }

        #endregion

        #region ** properties

        /// <summary>
        /// Gets or sets the text to be drawn.
        /// </summary>
        public string Content
        {
            get { return (string)GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        #endregion
    }
}
