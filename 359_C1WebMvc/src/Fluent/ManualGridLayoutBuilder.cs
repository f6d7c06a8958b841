/*
 * Configures a ManualGrid layout: Items appends ManualGridGroup entries to the layout's Items
 * list, and the grid spacing and orientation setters come from GridLayoutBuilder.
 */
namespace C1.Web.Mvc.Fluent
{
    public class ManualGridLayoutBuilder : GridLayoutBuilder<ManualGridLayout, ManualGridLayoutBuilder>
    {
        public ManualGridLayoutBuilder Items(System.Action<ListItemFactory<ManualGridGroup, ManualGridGroupBuilder>> builder)
        {
            // Each group is created with new ManualGridGroup() and handed to a
            // ManualGridGroupBuilder, whose Children call then fills that group's tiles.
            builder(new ListItemFactory<ManualGridGroup, ManualGridGroupBuilder>(Object.Items, () => new ManualGridGroup(), c => new ManualGridGroupBuilder(c)));
            return this;
        }

        public ManualGridLayoutBuilder(ManualGridLayout component) : base(component) { }
    }
}
