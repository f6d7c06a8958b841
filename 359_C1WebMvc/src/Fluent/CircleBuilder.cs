using C1.Web.Mvc.Chart;
namespace C1.Web.Mvc.Fluent
{
  /// <summary>
  /// Provides a builder class for Circle.
  /// </summary>
  public class CircleBuilder
		: ShapeBuilder<Circle,CircleBuilder>
  	
  {
		/// <summary>
		/// Initializes an instance of the CircleBuilder class.
		/// </summary>
    /// <param name="obj">Underlying Circle object.</param>
    public CircleBuilder(Circle obj) : base(obj)
    {
    }
    /// <summary>
    /// Sets <see cref = "Circle.Radius"/> and returns self instance.
    /// </summary>
    public CircleBuilder Radius(float value)
    {
      // The radius is not validated; zero or negative values reach the control as given.
      Object.Radius = value;
      return this;
    }
  }
}
