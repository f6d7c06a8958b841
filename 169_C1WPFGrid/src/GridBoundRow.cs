using C1.DataCollection;

namespace C1.WPF.Grid
{
    /// <summary>
    /// Represents a bound row of the <see cref="C1GridControl"/>.
    /// </summary>
    public class GridBoundRow : GridRow
    {
        /// <summary>
        /// Provides a <see cref="GridBoundRow"/> with an underlying data item.
        /// </summary>
        /// <param name="collection">The underlying collection.</param>
        /// <param name="dataIndex">The index in the underlying collection that this <see cref="GridBoundRow"/> gets data from.</param>
        public GridBoundRow(IDataCollection<object> collection, int dataIndex) : base(collection, dataIndex)
        {
            // Custom cells stay enabled only for this exact type. Derived row types such as the
            // filter row get false here and must opt in themselves.
            AllowCustomCells = GetType() == typeof(GridBoundRow);
        }

        /// <summary>
        /// Provides a <see cref="GridBoundRow"/> with an underlying data item.
        /// </summary>
        /// <param name="dataItem">The underlying data item.</param>
        [System.Obsolete("Use GridRow instead.")]
        public GridBoundRow(object dataItem) : base(dataItem)
        {
            // Same exact-type check as the other constructor, so subclasses never inherit
            // custom-cell support by default.
            AllowCustomCells = GetType() == typeof(GridBoundRow);
        }
    }
}
