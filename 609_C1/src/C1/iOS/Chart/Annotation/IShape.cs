using UIKit;
using CoreGraphics;

namespace C1.iOS.Chart.Annotation
{
	/// <summary>
	/// The base interface for all shape objects in the Annotation Layer.
	/// </summary>
	public interface IShape : IAnnotationBase
	{
		/// <summary>
		/// Gets or sets the text displayed with the <see cref="IShape"/> object.
		/// </summary>
		string Content { get; set; }

		/// <summary>
		/// Gets or sets a <see cref="ChartStyle"/> that enables setting the style declaratively.
		/// </summary>
		ChartStyle ContentStyle { get; set; }

	}
}
