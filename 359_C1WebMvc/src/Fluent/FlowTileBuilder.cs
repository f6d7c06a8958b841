namespace C1.Web.Mvc.Fluent
{
  /// <summary>
  /// Provides a builder class for FlowTile.
  /// </summary>
  public class FlowTileBuilder
		: TileBuilder<FlowTile,FlowTileBuilder>
  	
  {
		/// <summary>
		/// Initializes an instance of the FlowTileBuilder class.
		/// </summary>
    /// <param name="obj">Underlying FlowTile object.</param>
    public FlowTileBuilder(FlowTile obj) : base(obj)
    {
    }
    /// <summary>
    /// Sets <see cref = "FlowTile.AllowResize"/> and returns self instance.
    /// </summary>
    public FlowTileBuilder AllowResize(bool value)
    {
      // Width and height are nullable; passing null clears the explicit size.
      Object.AllowResize = value;
      return this;
    }
    /// <summary>
    /// Sets <see cref = "FlowTile.Width"/> and returns self instance.
    /// </summary>
    public FlowTileBuilder Width(int? value)
    {
      Object.Width = value;
      return this;
    }
    /// <summary>
    /// Sets <see cref = "FlowTile.Height"/> and returns self instance.
    /// </summary>
    public FlowTileBuilder Height(int? value)
    {
      Object.Height = value;
      return this;
    }
  }
}
