using C1.Xamarin.Forms.Core;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Chart.Annotation
{
    /// <summary>
    ///  Represents an annotation of text shape.
    /// </summary>
    public class Text : AnnotationBase, IText
    {
        /// <summary>
        /// Identifies the <see cref="Text.Content"/> dependency property.
        /// </summary>
        public static readonly BindableProperty ContentProperty =
            BindablePropertyEx.Register<Text, string>(nameof(Content),
                string.Empty);
        /// <summary>
        /// Initializes a new instance of the <see cref="Text"/> class.
        /// </summary>
        public Text()
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="Text"/> class.
        /// </summary>
        public Text(string value)
        {
            // Content on Text is registered without a callback, so unlike Shape.Content, changing
            // it does not invalidate the chart.
            this.Content = value;
        }
        /// <summary>
        /// Gets or sets the text for the annotation.
        /// </summary>
        public string Content
        {
            get => (string)GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }
    }
}
