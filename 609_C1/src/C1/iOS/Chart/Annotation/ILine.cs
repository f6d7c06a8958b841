using CoreGraphics;

namespace C1.iOS.Chart.Annotation
{
	/// <summary>
	/// Defines a line in the <see cref="AnnotationLayer"/>.
	/// </summary>
	public interface ILine : IShape
	{
		/// <summary>
		/// Gets or sets the start point of the <see cref="ILine"/>.
		/// </summary>
		_Point Start { get; set; }

		/// <summary>
		/// Gets or sets the end point of the <see cref="ILine"/>.
		/// </summary>
		_Point End { get; set; }
	} 
}
