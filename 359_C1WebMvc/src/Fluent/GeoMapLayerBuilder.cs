using C1.Web.Mvc.Chart;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc.Fluent
{
  /// <summary>
  /// Provides a builder class for GeoMapLayer.
  /// </summary>
  public class GeoMapLayerBuilder<T>
		: ExtraMapLayerBuilder<T,GeoMapLayer<T>,GeoMapLayerBuilder<T>>
  	
  {
		/// <summary>
		/// Initializes an instance of the GeoMapLayerBuilder class.
		/// </summary>
    /// <param name="obj">Underlying GeoMapLayer object.</param>
    public GeoMapLayerBuilder(GeoMapLayer<T> obj) : base(obj)
    {
    }
    /// <summary>
    /// Sets <see cref = "GeoMapLayer.ItemFormatter"/> and returns self instance.
    /// </summary>
    public GeoMapLayerBuilder<T> ItemFormatter(string value)
    {
      // The item formatter is stored as a string naming client code.
      Object.ItemFormatter = value;
      return this;
    }
    /// <summary>
    /// Sets <see cref = "GeoMapLayer.SymbolSize"/> and returns self instance.
    /// </summary>
    public GeoMapLayerBuilder<T> SymbolSize(int value)
    {
      // The symbol size is an int and is not validated here.
      Object.SymbolSize = value;
      return this;
    }
  }
}
