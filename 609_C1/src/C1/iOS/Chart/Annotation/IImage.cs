using UIKit;

namespace C1.iOS.Chart.Annotation
{
	/// <summary>
	/// Represents an image in the annotation layer.
	/// </summary>
	public interface IImage: IAnnotationBase
	{
		/// <summary>
		/// Typed as object. Image keeps the value only if it is a UIImage; any other value clears
		/// the source.
		/// </summary>
		object SourceImage { get; set; }
	}
}
