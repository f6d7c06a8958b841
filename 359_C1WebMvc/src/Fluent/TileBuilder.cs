namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// The base of the tile builders (written from the builders that derive from it).
    /// </summary>
    public abstract class TileBuilder<TControl, TBuilder> : BaseBuilder<TControl, TBuilder>
        where TControl : Tile
        where TBuilder : TileBuilder<TControl, TBuilder>
    {
        protected TileBuilder(TControl obj)
            : base(obj)
        {
        }
    }
}
