namespace C1.Web.Mvc.Fluent
{
  /// <summary>
  /// Provides a builder class for BreakEvenStyles.
  /// </summary>
  public class BreakEvenStylesBuilder
		: BaseBuilder<BreakEvenStyles,BreakEvenStylesBuilder>
  	
  {
		/// <summary>
		/// Initializes an instance of the BreakEvenStylesBuilder class.
		/// </summary>
    /// <param name="obj">Underlying BreakEvenStyles object.</param>
    public BreakEvenStylesBuilder(BreakEvenStyles obj) : base(obj)
    {
    }
    /// <summary>
    /// Sets <see cref = "BreakEvenStyles.FixedCost"/> and returns self instance.
    /// </summary>
    public BreakEvenStylesBuilder FixedCost(System.Action<SVGStyleBuilder> build)
    {
      // Each segment style wraps the same object that the chart holds, so changes made in the
      // callback apply directly to it.
      build(new SVGStyleBuilder(Object.FixedCost));
      return this;
    }
    /// <summary>
    /// Sets <see cref = "BreakEvenStyles.VariableCost"/> and returns self instance.
    /// </summary>
    public BreakEvenStylesBuilder VariableCost(System.Action<SVGStyleBuilder> build)
    {
      build(new SVGStyleBuilder(Object.VariableCost));
      return this;
    }
    /// <summary>
    /// Sets <see cref = "BreakEvenStyles.TotalCost"/> and returns self instance.
    /// </summary>
    public BreakEvenStylesBuilder TotalCost(System.Action<SVGStyleBuilder> build)
    {
      build(new SVGStyleBuilder(Object.TotalCost));
      return this;
    }
    /// <summary>
    /// Sets <see cref = "BreakEvenStyles.SalesRevenue"/> and returns self instance.
    /// </summary>
    public BreakEvenStylesBuilder SalesRevenue(System.Action<SVGStyleBuilder> build)
    {
      // Every line or area of the break-even chart has its own style object, and each one is
      // configured independently of the others.
      build(new SVGStyleBuilder(Object.SalesRevenue));
      return this;
    }
    /// <summary>
    /// Sets <see cref = "BreakEvenStyles.SafetyMargin"/> and returns self instance.
    /// </summary>
    public BreakEvenStylesBuilder SafetyMargin(System.Action<SVGStyleBuilder> build)
    {
      build(new SVGStyleBuilder(Object.SafetyMargin));
      return this;
    }
    /// <summary>
    /// Sets <see cref = "BreakEvenStyles.MarginalProfit"/> and returns self instance.
    /// </summary>
    public BreakEvenStylesBuilder MarginalProfit(System.Action<SVGStyleBuilder> build)
    {
      build(new SVGStyleBuilder(Object.MarginalProfit));
      return this;
    }
    /// <summary>
    /// Sets <see cref = "BreakEvenStyles.BreakEven"/> and returns self instance.
    /// </summary>
    public BreakEvenStylesBuilder BreakEven(System.Action<SVGStyleBuilder> build)
    {
      // Calling a setter again with a new callback adds to the previous settings instead of
      // resetting that style.
      build(new SVGStyleBuilder(Object.BreakEven));
      return this;
    }
  }
}
