/*
 * Configures one AutoGrid group: its Children callback appends AutoGridTile items to the group's
 * Children list, each wrapped in an AutoGridTileBuilder.
 */
namespace C1.Web.Mvc.Fluent
{
    public class AutoGridGroupBuilder : GroupBuilder<AutoGridGroup, AutoGridGroupBuilder>
    {
        public AutoGridGroupBuilder Children(System.Action<ListItemFactory<AutoGridTile, AutoGridTileBuilder>> builder)
        {
            // The factory wraps Object.Children itself, so repeated Children calls keep appending
            // tiles to the same list.
            builder(new ListItemFactory<AutoGridTile, AutoGridTileBuilder>(Object.Children, () => new AutoGridTile(), c => new AutoGridTileBuilder(c)));
            return this;
        }

        public AutoGridGroupBuilder(AutoGridGroup obj) : base(obj) { }
    }
}
