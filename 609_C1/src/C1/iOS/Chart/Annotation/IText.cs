using UIKit;
using Foundation;
using CoreGraphics;

namespace C1.iOS.Chart.Annotation
{
    /// <summary>
    /// Represents a text label shown with <see cref="FlexChart"/>.
    /// </summary>
    public interface IText : IAnnotationBase
    {
        /// <summary>
        /// Gets or sets the text displayed with the <see cref="IText"/> annotation object.
        /// </summary>
        string Content { get; set; }
    }
}
