using System.Drawing.Design;
using C1.FenleVelClient;

namespace C1.FenleVelClient
{
    /// <summary>
    /// Represents the collection of columns of a table.
    /// </summary>
    internal class TableColCollection : TableVectorCollection
    {

        /// <summary>
        /// public class constructor
        /// </summary>
        internal TableColCollection() {}

        internal TableColCollection(RenderTable owner) : base(owner)
        {
        }

        protected override void OnCellsRemoved(int ordinal, int range)
        {
            // Columns map to the first pair of coordinates; the zero second pair leaves rows
            // untouched.
            Cells.n(ordinal, range, 0, 0);
        }
        protected override void OnUserGroupsRemoved(int ordinal, int range)
        {
            UserGroups.f(ordinal, range, 0, 0);
        }

        protected override int GetCellVectorCount()
        {
            // The column extent of cells is the width of their bounding size.
            return Cells.ap().Width;
        }
        protected override int GetUserGroupVectorCount()
        {
            return UserGroups.j().Width;
        }

        protected override TableVector CreateVector(int ordinal)
        {
            return new TableCol(this, ordinal);
        }

        protected override void OnCellsInserted(int ordinal, int range)
        {
            Cells.o(ordinal, range, 0, 0);
        }

        protected override void OnUserGroupsInserted(int ordinal, int range)
        {
            UserGroups.g(ordinal, range, 0, 0);
        }

        /// <summary>
        /// Gets the <see cref="TableSizingModeEnum"/> of the <see cref="RenderTable"/> object.
        /// </summary>
        /// <returns><see cref="TableSizingModeEnum"/></returns>
        protected internal override TableSizingModeEnum GetRenderTableSizingMode()
        {
            if ((Owner.ColumnSizingMode != TableSizingModeEnum.Default))
            {
                return Owner.ColumnSizingMode;
            }

            // Columns default to Fixed sizing, unlike rows, which default to Auto.
            return TableSizingModeEnum.Fixed;
        }
        /// <summary>
        /// Returns the <see cref="TableCol" /> with the specified ordinal if it exists, otherwise <c>null</c>.
        /// </summary>
        /// <returns></returns>
        public TableCol LookupCol(int ordinal)
        {
            return (TableCol) base.Lookup(ordinal);
        }

        /// <summary>
        /// This indexer creates the column if it is missing; use LookupCol to read without adding
        /// one.
        /// </summary>
        public new TableCol this[int ordinal] { get { return (TableCol)GetByOrdinal(ordinal); } }

        /// <summary>
        /// Returns a collection of column groups in a table.
        /// </summary>
        /// <returns>A <see cref="TableVectorGroupCollection" /> object.</returns>
        public override TableVectorGroupCollection Groups { get { return Owner.ColGroups; } }
    }
}
