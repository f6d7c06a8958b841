using C1.Web.Mvc.Chart;
namespace C1.Web.Mvc.Fluent
{
  /// <summary>
  /// Provides a builder class for Line.
  /// </summary>
  public class LineBuilder
		: ShapeBuilder<Line,LineBuilder>
  	
  {
		/// <summary>
		/// Initializes an instance of the LineBuilder class.
		/// </summary>
    /// <param name="obj">Underlying Line object.</param>
    public LineBuilder(Line obj) : base(obj)
    {
    }
    /// <summary>
    /// Sets <see cref = "Line.Start"/> and returns self instance.
    /// </summary>
    public LineBuilder Start(DataPoint value)
    {
      // The start and end points are stored by reference to the given DataPoint, and null is not
      // rejected.
      Object.Start = value;
      return this;
    }
    /// <summary>
    /// Sets <see cref = "Line.End"/> and returns self instance.
    /// </summary>
    public LineBuilder End(DataPoint value)
    {
      Object.End = value;
      return this;
    }
  }
}
