using C1.Web.Mvc.Chart;
namespace C1.Web.Mvc.Fluent
{
  /// <summary>
  /// Provides a builder class for Rectangle.
  /// </summary>
  public class RectangleBuilder
		: ShapeBuilder<Rectangle,RectangleBuilder>
  	
  {
		/// <summary>
		/// Initializes an instance of the RectangleBuilder class.
		/// </summary>
    /// <param name="obj">Underlying Rectangle object.</param>
    public RectangleBuilder(Rectangle obj) : base(obj)
    {
    }
    /// <summary>
    /// Sets <see cref = "Rectangle.Height"/> and returns self instance.
    /// </summary>
    public RectangleBuilder Height(float value)
    {
      // Height and width are floats and are not validated here.
      Object.Height = value;
      return this;
    }
    /// <summary>
    /// Sets <see cref = "Rectangle.Width"/> and returns self instance.
    /// </summary>
    public RectangleBuilder Width(float value)
    {
      Object.Width = value;
      return this;
    }
  }
}
