using C1.Web.Mvc.Chart;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc.Fluent
{
  /// <summary>
  /// Provides a builder class for ExtraMapLayer.
  /// </summary>
  /// <typeparam name="TControl">The type of the underlying control.</typeparam>
  /// <typeparam name="TBuilder">The type of the builder.</typeparam>
  public abstract class ExtraMapLayerBuilder<T,TControl,TBuilder>
		: MapLayerBaseBuilder<T,TControl,TBuilder>
    where TControl : ExtraMapLayer<T>
    where TBuilder : ExtraMapLayerBuilder<T,TControl,TBuilder>
  	
  {
		/// <summary>
		/// Initializes an instance of the ExtraMapLayerBuilder class.
		/// </summary>
    /// <param name="obj">Underlying ExtraMapLayer object.</param>
    protected ExtraMapLayerBuilder(TControl obj) : base(obj)
    {
    }

  }
}
