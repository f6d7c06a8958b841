namespace C1.iOS.Chart.Annotation
{
	/// <summary>
	/// Defines a square in the <see cref="AnnotationLayer"/>.
	/// </summary>
	public interface ISquare : IShape
	{
		/// <summary>
		/// Gets or sets the width of the <see cref="ISquare"/>.
		/// </summary>
		double Length { get; set; }
	} 
}
