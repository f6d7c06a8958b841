namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// The base of the tile builders (written from the builders that derive from it, which override its size limits).
    /// </summary>
    public abstract class TileBuilder<TControl, TBuilder> : BaseBuilder<TControl, TBuilder>
        where TControl : Tile
        where TBuilder : TileBuilder<TControl, TBuilder>
    {
        protected TileBuilder(TControl obj)
            : base(obj)
        {
        }

        /// <summary>
        /// Sets the greatest width the tile can be resized to.
        /// </summary>
        public virtual TBuilder MaxResizeWidth(int value)
        {
            Object.MaxResizeWidth = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the greatest height the tile can be resized to.
        /// </summary>
        public virtual TBuilder MaxResizeHeight(int value)
        {
            Object.MaxResizeHeight = value;
            return this as TBuilder;
        }
    }
}
