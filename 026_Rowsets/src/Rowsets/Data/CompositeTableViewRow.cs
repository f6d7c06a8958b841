namespace C1.Data
{
	/// <summary>
	/// Represents a single row of a composite table view.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class CompositeTableViewRow : DataItem
	{
		/// <summary>
		/// Internal, so only this assembly creates rows; arguments pass unchanged to DataItem.
		/// </summary>
		internal CompositeTableViewRow(RowsetBase rowset, StorageDataRow storageRow, C1DataRow dataRow) : base(rowset, storageRow, dataRow)
		{}
	}
}
