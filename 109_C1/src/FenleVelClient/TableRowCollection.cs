using System.Drawing.Design;
using C1.FenleVelClient;

namespace C1.FenleVelClient
{
    /// <summary>
    /// Represents the collection of rows of a table.
    /// </summary>
    internal class TableRowCollection : TableVectorCollection
    {

        /// <summary>
        /// public class constructor
        /// </summary>
        internal TableRowCollection() {}

        internal TableRowCollection(RenderTable owner) : base(owner)
        {
        }

        protected override void OnCellsRemoved(int ordinal, int range)
        {
            // Rows map to the second pair of coordinates; the first pair (0, 0) leaves columns
            // untouched.
            Cells.n(0, 0, ordinal, range);
        }
        protected override void OnUserGroupsRemoved(int ordinal, int range)
        {
            UserGroups.f(0, 0, ordinal, range);
        }

        protected override int GetCellVectorCount()
        {
            // The row extent of cells is the height of their bounding size.
            return Cells.ap().Height;
        }
        protected override int GetUserGroupVectorCount()
        {
            return UserGroups.j().Height;
        }

        protected override TableVector CreateVector(int ordinal)
        {
            return new TableRow(this, ordinal);
        }

        protected override void OnCellsInserted(int ordinal, int range)
        {
            Cells.o(0, 0, ordinal, range);
        }

        protected override void OnUserGroupsInserted(int ordinal, int range)
        {
            UserGroups.g(0, 0, ordinal, range);
        }

        /// <summary>
        /// Gets the <see cref="TableSizingModeEnum"/> of the <see cref="RenderTable"/> object.
        /// </summary>
        /// <returns><see cref="TableSizingModeEnum"/></returns>
        protected internal override TableSizingModeEnum GetRenderTableSizingMode()
        {
            if ((Owner.RowSizingMode != TableSizingModeEnum.Default))
            {
                return Owner.RowSizingMode;
            }

            // Rows default to Auto sizing when the table's mode is Default.
            return TableSizingModeEnum.Auto;
        }

        /// <summary>
        /// Returns the <see cref="TableRow" /> with the specified ordinal if it exists, otherwise <c>null</c>.
        /// </summary>
        /// <returns></returns>
        public TableRow LookupRow(int ordinal)
        {
            return (TableRow) base.Lookup(ordinal);
        }

        /// <summary>
        /// Returns a collection of row groups in a table.
        /// </summary>
        /// <returns>A <see cref="TableVectorGroupCollection" /> object.</returns>
        public override TableVectorGroupCollection Groups { get { return Owner.RowGroups; } }

        /// <summary>
        /// This indexer creates the row if it is missing; use LookupRow to read without adding one.
        /// </summary>
        public new TableRow this[int ordinal] { get { return (TableRow)GetByOrdinal(ordinal); } }
    }
}
