using C1.Web.Mvc.Chart;
namespace C1.Web.Mvc.Fluent
{
  /// <summary>
  /// Provides a builder class for Ellipse.
  /// </summary>
  public class EllipseBuilder
		: ShapeBuilder<Ellipse,EllipseBuilder>
  	
  {
		/// <summary>
		/// Initializes an instance of the EllipseBuilder class.
		/// </summary>
    /// <param name="obj">Underlying Ellipse object.</param>
    public EllipseBuilder(Ellipse obj) : base(obj)
    {
    }
    /// <summary>
    /// Sets <see cref = "Ellipse.Height"/> and returns self instance.
    /// </summary>
    public EllipseBuilder Height(float value)
    {
      // Height and width are stored separately; nothing here keeps the two in proportion or
      // rejects non-positive values.
      Object.Height = value;
      return this;
    }
    /// <summary>
    /// Sets <see cref = "Ellipse.Width"/> and returns self instance.
    /// </summary>
    public EllipseBuilder Width(float value)
    {
      Object.Width = value;
      return this;
    }
  }
}
