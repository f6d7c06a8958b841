namespace C1.Web.Mvc.Fluent
{
  /// <summary>
  /// Provides a builder class for ChartTooltip.
  /// </summary>
  public class ChartTooltipBuilder
		: TooltipBaseBuilder<ChartTooltip,ChartTooltipBuilder>
  	
  {
		/// <summary>
		/// Initializes an instance of the ChartTooltipBuilder class.
		/// </summary>
    /// <param name="obj">Underlying ChartTooltip object.</param>
    public ChartTooltipBuilder(ChartTooltip obj) : base(obj)
    {
    }
    /// <summary>
    /// Sets <see cref = "ChartTooltip.Content"/> and returns self instance.
    /// </summary>
    public ChartTooltipBuilder Content(string value)
    {
      // The content string is passed through as given; an empty or null value is stored unchanged.
      Object.Content = value;
      return this;
    }
    /// <summary>
    /// Sets <see cref = "ChartTooltip.Threshold"/> and returns self instance.
    /// </summary>
    public ChartTooltipBuilder Threshold(int value)
    {
      // The threshold is an int and is not checked for negative values in this builder.
      Object.Threshold = value;
      return this;
    }
  }
}
