using C1.Web.Mvc.Chart;
namespace C1.Web.Mvc.Fluent
{
  /// <summary>
  /// Provides a builder class for Square.
  /// </summary>
  public class SquareBuilder
		: ShapeBuilder<Square,SquareBuilder>
  	
  {
		/// <summary>
		/// Initializes an instance of the SquareBuilder class.
		/// </summary>
    /// <param name="obj">Underlying Square object.</param>
    public SquareBuilder(Square obj) : base(obj)
    {
    }
    /// <summary>
    /// Sets <see cref = "Square.Length"/> and returns self instance.
    /// </summary>
    public SquareBuilder Length(float value)
    {
      // The length is a float and is not validated here.
      Object.Length = value;
      return this;
    }
  }
}
