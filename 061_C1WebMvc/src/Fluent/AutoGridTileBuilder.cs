namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Defines a builder for the <see cref="AutoGridTile"/> object.
    /// </summary>
	public class AutoGridTileBuilder : GridTileBuilder<AutoGridTile, AutoGridTileBuilder>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AutoGridTileBuilder"/> class.
        /// </summary>
        /// <param name="obj">The <see cref="AutoGridTile"/> object to be extended.</param>
        public AutoGridTileBuilder(AutoGridTile obj) : base(obj) { }
    }
}
