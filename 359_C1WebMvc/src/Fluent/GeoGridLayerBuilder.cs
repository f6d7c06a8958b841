using C1.Web.Mvc.Chart;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc.Fluent
{
  /// <summary>
  /// Provides a builder class for GeoGridLayer.
  /// </summary>
  public class GeoGridLayerBuilder<T>
		: ExtraMapLayerBuilder<T,GeoGridLayer<T>,GeoGridLayerBuilder<T>>
  	
  {
		/// <summary>
		/// Initializes an instance of the GeoGridLayerBuilder class.
		/// </summary>
    /// <param name="obj">Underlying GeoGridLayer object.</param>
    public GeoGridLayerBuilder(GeoGridLayer<T> obj) : base(obj)
    {
    }

  }
}
