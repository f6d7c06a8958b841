/*
 * Shared setters for the grid layouts (AutoGridLayoutBuilder and ManualGridLayoutBuilder),
 * covering cell size, spacing, group spacing, row or column limit and orientation.
 */
namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// TBuilder is the concrete derived builder, which lets these inherited setters return the
    /// derived type so chains can go on with its own methods such as Items.
    /// </summary>
    public abstract class GridLayoutBuilder<TControl, TBuilder> : LayoutBaseBuilder<TControl, TBuilder> where TControl : GridLayout where TBuilder : GridLayoutBuilder<TControl, TBuilder>
    {

        protected GridLayoutBuilder(TControl service) : base(service) { }

        public TBuilder CellSize(int value)
        {
            Object.CellSize = value;
            // The cast gives back this builder as the derived type; it works because each derived
            // class here names itself as TBuilder.
            return this as TBuilder;
        }

        public TBuilder CellSpacing(int value)
        {
            Object.CellSpacing = value;
            return this as TBuilder;
        }

        public TBuilder GroupSpacing(int value)
        {
            Object.GroupSpacing = value;
            return this as TBuilder;
        }

        /// <summary>
        /// The value is stored as given; no range check is made here, so zero or a negative count
        /// reaches the control unchanged.
        /// </summary>
        public TBuilder MaxRowsOrColumns(int value)
        {
            Object.MaxRowsOrColumns = value;
            return this as TBuilder;
        }

        public TBuilder Orientation(LayoutOrientation value)
        {
            Object.Orientation = value;
            return this as TBuilder;
        }
    }
}
