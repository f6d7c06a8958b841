using C1.Web.Mvc.Chart;

namespace C1.Web.Mvc.Fluent
{
  /// <summary>
  /// Provides a builder class for ChartLegend.
  /// </summary>
  public class ChartLegendBuilder
		: BaseBuilder<ChartLegend,ChartLegendBuilder>
  	
  {
		/// <summary>
		/// Initializes an instance of the ChartLegendBuilder class.
		/// </summary>
    /// <param name="obj">Underlying ChartLegend object.</param>
    public ChartLegendBuilder(ChartLegend obj) : base(obj)
    {
    }
    /// <summary>
    /// Sets <see cref = "ChartLegend.Position"/> and returns self instance.
    /// </summary>
    public virtual ChartLegendBuilder Position(Position value)
    {
      // Position and orientation are virtual, so a derived legend builder can restrict or remap
      // them.
      Object.Position = value;
      return this;
    }
    /// <summary>
    /// Sets <see cref = "ChartLegend.Title"/> and returns self instance.
    /// </summary>
    public ChartLegendBuilder Title(string value)
    {
      Object.Title = value;
      return this;
    }
    /// <summary>
    /// Sets <see cref = "ChartLegend.TitleAlign"/> and returns self instance.
    /// </summary>
    public ChartLegendBuilder TitleAlign(string value)
    {
      // The title alignment is free text and is not checked against a fixed set of values.
      Object.TitleAlign = value;
      return this;
    }
    /// <summary>
    /// Sets <see cref = "ChartLegend.Orientation"/> and returns self instance.
    /// </summary>
    public virtual ChartLegendBuilder Orientation(LegendOrientation value)
    {
      Object.Orientation = value;
      return this;
    }
    /// <summary>
    /// Sets <see cref = "ChartLegend.MaxSize"/> and returns self instance.
    /// </summary>
    public virtual ChartLegendBuilder MaxSize(string value)
    {
      // The maximum size is a string, so it can carry units.
      Object.MaxSize = value;
      return this;
    }
  }
}
