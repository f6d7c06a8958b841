/*
 * Base for row actions aimed at one column of a rowset, given by its index in the rowset's field
 * list, where -1 means no column.
 */
namespace C1.Data
{
    internal abstract class ColumnAction : RowItemAction
    {
        #region Fields, Properties, Constructors
        protected int columnIndex;

        internal ColumnAction(DataItem item, int columnIndex, ResizeMode phase) : base(item, phase)
        {
            this.columnIndex = columnIndex;
        }

        internal ColumnAction(RowsetBase rowset, int columnIndex, ResizeMode phase) : base(rowset, phase)
        {
            this.columnIndex = columnIndex;
        }
        #endregion

        #region Orientation
        /// <summary>
        /// Reports one affected column when an index is set and none for -1.
        /// </summary>
        internal override int ColumnCount()
        {
            if (columnIndex != -1)
            {
                return 1;
            }
            return 0;
        }
        #endregion

        #region Ops
        /// <summary>
        /// Looks the field up by the stored columnIndex.
        /// </summary>
        internal override RowsetField GetColumn(int index)
        {
            return rowset.GetFieldList().a(columnIndex);
        }
        #endregion

        #region Accessors for Properties
        internal int ColumnIndex()
        {
            return columnIndex;
        }
        #endregion
    }
}
