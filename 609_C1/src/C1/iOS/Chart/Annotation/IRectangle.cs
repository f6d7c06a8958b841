namespace C1.iOS.Chart.Annotation
{
	/// <summary>
	/// Defines a rectangle in the <see cref="AnnotationLayer"/>.
	/// </summary>
	public interface IRectangle : IShape
	{
		/// <summary>
		/// Gets or sets the width of the <see cref="IRectangle"/>.
		/// </summary>
		double Width { get; set; }

		/// <summary>
		/// Gets or sets the height of the <see cref="IRectangle"/>.
		/// </summary>
		double Height { get; set; }
	} 
}
