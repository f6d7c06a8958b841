namespace C1.Web.Mvc.Fluent
{
  /// <summary>
  /// Provides a builder class for GridTile.
  /// </summary>
  /// <typeparam name="TControl">The type of the underlying control.</typeparam>
  /// <typeparam name="TBuilder">The type of the builder.</typeparam>
  public abstract class GridTileBuilder<TControl,TBuilder>
		: TileBuilder<TControl,TBuilder>
    where TControl : GridTile
    where TBuilder : GridTileBuilder<TControl,TBuilder>
  	
  {
		/// <summary>
		/// Initializes an instance of the GridTileBuilder class.
		/// </summary>
    /// <param name="obj">Underlying GridTile object.</param>
    protected GridTileBuilder(TControl obj) : base(obj)
    {
    }
    /// <summary>
    /// Sets <see cref = "GridTile.AllowResize"/> and returns self instance.
    /// </summary>
    public TBuilder AllowResize(bool value)
    {
      // These members return TBuilder so that the auto and manual tile builders can keep chaining
      // their own setters.
      Object.AllowResize = value;
      return this as TBuilder;
    }
    /// <summary>
    /// Sets <see cref = "GridTile.ColumnSpan"/> and returns self instance.
    /// </summary>
    public TBuilder ColumnSpan(int value)
    {
      // The spans are ints and are not checked for zero or negative values in this builder.
      Object.ColumnSpan = value;
      return this as TBuilder;
    }
    /// <summary>
    /// Sets <see cref = "GridTile.RowSpan"/> and returns self instance.
    /// </summary>
    public TBuilder RowSpan(int value)
    {
      Object.RowSpan = value;
      return this as TBuilder;
    }
  }
}
