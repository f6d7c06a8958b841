using C1.Web.Mvc.Chart;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc.Fluent
{
  /// <summary>
  /// Provides a builder class for ScatterMapLayer.
  /// </summary>
  public class ScatterMapLayerBuilder<T>
		: ExtraMapLayerBuilder<T,ScatterMapLayer<T>,ScatterMapLayerBuilder<T>>
  	
  {
		/// <summary>
		/// Initializes an instance of the ScatterMapLayerBuilder class.
		/// </summary>
    /// <param name="obj">Underlying ScatterMapLayer object.</param>
    public ScatterMapLayerBuilder(ScatterMapLayer<T> obj) : base(obj)
    {
    }
    /// <summary>
    /// Sets <see cref = "ScatterMapLayer.SymbolSize"/> and returns self instance.
    /// </summary>
    public ScatterMapLayerBuilder<T> SymbolSize(int value)
    {
      // SymbolSize and the min and max sizes are set separately; nothing here enforces that min is
      // less than or equal to max.
      Object.SymbolSize = value;
      return this;
    }
    /// <summary>
    /// Sets <see cref = "ScatterMapLayer.SymbolMinSize"/> and returns self instance.
    /// </summary>
    public ScatterMapLayerBuilder<T> SymbolMinSize(int value)
    {
      Object.SymbolMinSize = value;
      return this;
    }
    /// <summary>
    /// Sets <see cref = "ScatterMapLayer.SymbolMaxSize"/> and returns self instance.
    /// </summary>
    public ScatterMapLayerBuilder<T> SymbolMaxSize(int value)
    {
      Object.SymbolMaxSize = value;
      return this;
    }
    /// <summary>
    /// Sets <see cref = "ScatterMapLayer.Binding"/> and returns self instance.
    /// </summary>
    public ScatterMapLayerBuilder<T> Binding(string value)
    {
      // The binding is a free-text property path and is not checked here.
      Object.Binding = value;
      return this;
    }
  }
}
