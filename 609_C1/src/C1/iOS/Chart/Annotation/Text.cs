using UIKit;
using Foundation;
using C1.iOS.Core;
using CoreGraphics;

namespace C1.iOS.Chart.Annotation
{
    /// <summary>
    /// Represents a text label shown with <see cref="FlexChart"/>.
    /// </summary>
    public class Text : AnnotationBase, IText
    {
        /// <summary>
        /// Identifies the <see cref="Content"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ContentProperty =
            DependencyPropertyEx.Register<Text, string>(p => p.Content, string.Empty);


        /// <summary>
        /// Text does not override GetSize, so its measurement comes from AnnotationBase.
        /// </summary>
        public Text() : base()
        {
        }

        /// <summary>
        /// The base parameterless constructor still runs implicitly. Content defaults to an empty
        /// string.
        /// </summary>
        public Text(string value)
        {
            Content = value;
        }

        /// <summary>
        /// Gets or sets the text displayed with the <see cref="Text"/> annotation object.
        /// </summary>
        public string Content
        {
            get { return (string)GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }


	}
}
