/*
 * Configures an AutoGrid layout: Items appends AutoGridGroup entries to the layout's Items list,
 * and the grid spacing and orientation setters come from GridLayoutBuilder.
 */
namespace C1.Web.Mvc.Fluent
{
    public class AutoGridLayoutBuilder : GridLayoutBuilder<AutoGridLayout, AutoGridLayoutBuilder>
    {
        public AutoGridLayoutBuilder Items(System.Action<ListItemFactory<AutoGridGroup, AutoGridGroupBuilder>> builder)
        {
            // Each group is created with new AutoGridGroup() and handed to an
            // AutoGridGroupBuilder, whose Children call then fills that group's tiles.
            builder(new ListItemFactory<AutoGridGroup, AutoGridGroupBuilder>(Object.Items, () => new AutoGridGroup(), c => new AutoGridGroupBuilder(c)));
            return this;
        }

        public AutoGridLayoutBuilder(AutoGridLayout component) : base(component) { }
    }
}
