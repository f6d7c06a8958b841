namespace C1.Web.Mvc.Fluent
{
  /// <summary>
  /// Provides a builder class for ManualGridTile.
  /// </summary>
  public class ManualGridTileBuilder
		: GridTileBuilder<ManualGridTile,ManualGridTileBuilder>
  	
  {
		/// <summary>
		/// Initializes an instance of the ManualGridTileBuilder class.
		/// </summary>
    /// <param name="obj">Underlying ManualGridTile object.</param>
    public ManualGridTileBuilder(ManualGridTile obj) : base(obj)
    {
    }
    /// <summary>
    /// Sets <see cref = "ManualGridTile.Column"/> and returns self instance.
    /// </summary>
    public ManualGridTileBuilder Column(int value)
    {
      // The column and row positions are ints and are not bounds-checked here.
      Object.Column = value;
      return this;
    }
    /// <summary>
    /// Sets <see cref = "ManualGridTile.Row"/> and returns self instance.
    /// </summary>
    public ManualGridTileBuilder Row(int value)
    {
      Object.Row = value;
      return this;
    }
  }
}
