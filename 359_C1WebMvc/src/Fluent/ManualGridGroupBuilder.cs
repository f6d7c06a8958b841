/*
 * Configures one ManualGrid group: its Children callback appends ManualGridTile items to the
 * group's Children list, each wrapped in a ManualGridTileBuilder.
 */
namespace C1.Web.Mvc.Fluent
{
    public class ManualGridGroupBuilder : GroupBuilder<ManualGridGroup, ManualGridGroupBuilder>
    {
        public ManualGridGroupBuilder Children(System.Action<ListItemFactory<ManualGridTile, ManualGridTileBuilder>> builder)
        {
            // The factory wraps Object.Children itself, so repeated Children calls keep appending
            // tiles to the same list.
            builder(new ListItemFactory<ManualGridTile, ManualGridTileBuilder>(Object.Children, () => new ManualGridTile(), c => new ManualGridTileBuilder(c)));
            return this;
        }

        public ManualGridGroupBuilder(ManualGridGroup obj) : base(obj) { }
    }
}
