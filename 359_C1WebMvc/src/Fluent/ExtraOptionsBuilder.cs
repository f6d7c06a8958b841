namespace C1.Web.Mvc.Fluent
{
  /// <summary>
  /// Provides a builder class for ExtraOptions.
  /// </summary>
  public class ExtraOptionsBuilder
		: BaseBuilder<ExtraOptions,ExtraOptionsBuilder>
  	
  {
		/// <summary>
		/// Initializes an instance of the ExtraOptionsBuilder class.
		/// </summary>
    /// <param name="obj">Underlying ExtraOptions object.</param>
    public ExtraOptionsBuilder(ExtraOptions obj) : base(obj)
    {
    }
    /// <summary>
    /// Sets <see cref = "ExtraOptions.BubbleMaxSize"/> and returns self instance.
    /// </summary>
    public ExtraOptionsBuilder BubbleMaxSize(int value)
    {
      // The minimum and maximum bubble sizes are set separately; nothing here ensures min is not
      // greater than max.
      Object.BubbleMaxSize = value;
      return this;
    }
    /// <summary>
    /// Sets <see cref = "ExtraOptions.BubbleMinSize"/> and returns self instance.
    /// </summary>
    public ExtraOptionsBuilder BubbleMinSize(int value)
    {
      Object.BubbleMinSize = value;
      return this;
    }
    /// <summary>
    /// Sets <see cref = "ExtraOptions.GroupWidth"/> and returns self instance.
    /// </summary>
    public ExtraOptionsBuilder GroupWidth(string value)
    {
      // The group width is a string here, unlike the float used in BoxWhisker.
      Object.GroupWidth = value;
      return this;
    }
    /// <summary>
    /// Sets <see cref = "ExtraOptions.Funnel"/> and returns self instance.
    /// </summary>
    public ExtraOptionsBuilder Funnel(System.Action<FunnelOptionsBuilder> build)
    {
      // Funnel and step options are edited through their existing nested objects.
      build(new FunnelOptionsBuilder(Object.Funnel));
      return this;
    }
    /// <summary>
    /// Sets <see cref = "ExtraOptions.Step"/> and returns self instance.
    /// </summary>
    public ExtraOptionsBuilder Step(System.Action<StepOptionsBuilder> build)
    {
      build(new StepOptionsBuilder(Object.Step));
      return this;
    }
  }
}
