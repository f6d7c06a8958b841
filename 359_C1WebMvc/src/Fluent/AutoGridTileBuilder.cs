namespace C1.Web.Mvc.Fluent
{
  /// <summary>
  /// Provides a builder class for AutoGridTile.
  /// </summary>
  public class AutoGridTileBuilder
		: GridTileBuilder<AutoGridTile,AutoGridTileBuilder>
  	
  {
		/// <summary>
		/// Initializes an instance of the AutoGridTileBuilder class.
		/// </summary>
    /// <param name="obj">Underlying AutoGridTile object.</param>
    public AutoGridTileBuilder(AutoGridTile obj) : base(obj)
    {
    }

  }
}
