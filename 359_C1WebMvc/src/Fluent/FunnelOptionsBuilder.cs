using C1.Web.Mvc.Chart;

namespace C1.Web.Mvc.Fluent
{
  /// <summary>
  /// Provides a builder class for FunnelOptions.
  /// </summary>
  public class FunnelOptionsBuilder
		: BaseBuilder<FunnelOptions,FunnelOptionsBuilder>
  	
  {
		/// <summary>
		/// Initializes an instance of the FunnelOptionsBuilder class.
		/// </summary>
    /// <param name="obj">Underlying FunnelOptions object.</param>
    public FunnelOptionsBuilder(FunnelOptions obj) : base(obj)
    {
    }
    /// <summary>
    /// Sets <see cref = "FunnelOptions.NeckWidth"/> and returns self instance.
    /// </summary>
    public FunnelOptionsBuilder NeckWidth(float value)
    {
      // Neck width and height are floats with no range check here.
      Object.NeckWidth = value;
      return this;
    }
    /// <summary>
    /// Sets <see cref = "FunnelOptions.NeckHeight"/> and returns self instance.
    /// </summary>
    public FunnelOptionsBuilder NeckHeight(float value)
    {
      Object.NeckHeight = value;
      return this;
    }
    /// <summary>
    /// Sets <see cref = "FunnelOptions.Type"/> and returns self instance.
    /// </summary>
    public FunnelOptionsBuilder Type(FunnelType value)
    {
      // The funnel type is stored only; how it is drawn is left to the control.
      Object.Type = value;
      return this;
    }
  }
}
