namespace C1.Web.Mvc.Fluent
{
  /// <summary>
  /// Provides a builder class for PlotArea.
  /// </summary>
  public class PlotAreaBuilder
		: BaseBuilder<PlotArea,PlotAreaBuilder>
  	
  {
		/// <summary>
		/// Initializes an instance of the PlotAreaBuilder class.
		/// </summary>
    /// <param name="obj">Underlying PlotArea object.</param>
    public PlotAreaBuilder(PlotArea obj) : base(obj)
    {
    }
    /// <summary>
    /// Sets <see cref = "PlotArea.Column"/> and returns self instance.
    /// </summary>
    public PlotAreaBuilder Column(int value)
    {
      // Column and row are ints and are not bounds-checked here.
      Object.Column = value;
      return this;
    }
    /// <summary>
    /// Sets <see cref = "PlotArea.Row"/> and returns self instance.
    /// </summary>
    public PlotAreaBuilder Row(int value)
    {
      Object.Row = value;
      return this;
    }
    /// <summary>
    /// Sets <see cref = "PlotArea.Width"/> and returns self instance.
    /// </summary>
    public PlotAreaBuilder Width(string value)
    {
      // Width and height are strings, so units or percentages pass through unchanged.
      Object.Width = value;
      return this;
    }
    /// <summary>
    /// Sets <see cref = "PlotArea.Height"/> and returns self instance.
    /// </summary>
    public PlotAreaBuilder Height(string value)
    {
      Object.Height = value;
      return this;
    }
    /// <summary>
    /// Sets <see cref = "PlotArea.Style"/> and returns self instance.
    /// </summary>
    public PlotAreaBuilder Style(System.Action<SVGStyleBuilder> build)
    {
      // The callback edits the plot area's existing style object in place.
      build(new SVGStyleBuilder(Object.Style));
      return this;
    }
    /// <summary>
    /// Sets <see cref = "PlotArea.Name"/> and returns self instance.
    /// </summary>
    public PlotAreaBuilder Name(string value)
    {
      // The name is stored as given, with no uniqueness check.
      Object.Name = value;
      return this;
    }
  }
}
