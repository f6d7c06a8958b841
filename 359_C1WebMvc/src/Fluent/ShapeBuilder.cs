using C1.Web.Mvc.Chart;
namespace C1.Web.Mvc.Fluent
{
  /// <summary>
  /// Provides a builder class for Shape.
  /// </summary>
  /// <typeparam name="TControl">The type of the underlying control.</typeparam>
  /// <typeparam name="TBuilder">The type of the builder.</typeparam>
  public abstract class ShapeBuilder<TControl,TBuilder>
		: AnnotationBaseBuilder<TControl,TBuilder>
    where TControl : Shape
    where TBuilder : ShapeBuilder<TControl,TBuilder>
  	
  {
		/// <summary>
		/// Initializes an instance of the ShapeBuilder class.
		/// </summary>
    /// <param name="obj">Underlying Shape object.</param>
    protected ShapeBuilder(TControl obj) : base(obj)
    {
    }
    /// <summary>
    /// Sets <see cref = "Shape.Content"/> and returns self instance.
    /// </summary>
    public TBuilder Content(string value)
    {
      // Every shape inherits this content setter; it returns TBuilder so shape-specific setters
      // remain chainable.
      Object.Content = value;
      return this as TBuilder;
    }
  }
}
