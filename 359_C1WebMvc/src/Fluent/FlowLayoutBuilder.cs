/*
 * Configures a FlowLayout: Items appends FlowTile entries to the layout's Items list, and
 * Direction sets the flow direction value.
 */
namespace C1.Web.Mvc.Fluent
{
    public class FlowLayoutBuilder : LayoutBaseBuilder<FlowLayout, FlowLayoutBuilder>
    {
        public FlowLayoutBuilder Items(System.Action<ListItemFactory<FlowTile, FlowTileBuilder>> builder)
        {
            // Tiles are created with new FlowTile() and appended in the order the callback adds
            // them.
            builder(new ListItemFactory<FlowTile, FlowTileBuilder>(Object.Items, () => new FlowTile(), c => new FlowTileBuilder(c)));
            return this;
        }

        public FlowLayoutBuilder(FlowLayout component) : base(component) { }

        public FlowLayoutBuilder Direction(FlowDirection value)
        {
            Object.Direction = value;
            return this;
        }

    }
}
